// Stand-in for the Windows Runtime colour types (Windows.UI): a colour is four bytes, and Colors
// holds the named colours the library and its host use.
namespace Windows.UI
{
    public struct Color
    {
        public byte A;
        public byte R;
        public byte G;
        public byte B;

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }
    }

    public static class Colors
    {
        public static Color Black
        {
            get { return Color.FromArgb(255, 0, 0, 0); }
        }

        public static Color Red
        {
            get { return Color.FromArgb(255, 255, 0, 0); }
        }
    }
}
