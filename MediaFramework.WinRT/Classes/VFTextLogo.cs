using VisioForge.MediaFramework.WinRT.Classes.D2DTypes;

namespace VisioForge.MediaFramework.WinRT.Classes
{
    /// <summary>
    /// A plain settings holder for a text overlay. Colours, modes and sizes are raw ints, and their
    /// meaning is decided by whatever code renders the overlay.
    /// </summary>
    internal class VFTextLogo
    {
        public VFTextLogo()
        {
            
        }

        /// <summary>
        /// Preview and Capture are separate flags, so an overlay can show on screen only, in the
        /// recording only, or in both.
        /// </summary>
        public bool Preview; // preview mode on/off

        public bool Capture; // capture mode on/off (create recording)

        public bool AdditionalParameters; // Use additional parameters?

        public int X; // X

        public int Y; // Y

        public bool TransparentBg; // Transparent background

        public int FontSize; // Font size

        public Windows.UI.Color FontColor;

        public FontWeight FontWeight; // font weight

        public FontStyle FontStyle; // font style

        public FontStretch FontStretch; // font stretch

        public TextAlignment TextAlignment; // text alignment

        public ParagraphAlignment ParagraphAlignment; // paragraph alignment

        public WordWrapping WordWrapping; // word wrapping

        public ReadingDirection ReadingDirection; // reading direction

        public int BGColor; // background color

        public int RectWidth; // rect width

        public int RectHeight; // rect height

        public int RotationMode; // rotation

        public int FlipMode; // flip mode

        public int Transp; // transparency

        public bool Gradient; // use gradient?

        public int GradientMode; // gradient mode

        public int GradientColor1; // gradient color 1

        public int GradientColor2; // gradient color 2

        public int BorderMode; // border mode

        public int InnerBorderColor; // inner border color

        public int OuterBorderColor; // outer border color

        public int InnerBorderSize; // inner border size

        public int OuterBorderSize; // outer border size

        public bool BGShape; // show bg shape

        public int BGShapeType; // bg shape type

        /// <summary>
        /// Position and size of the optional background shape, used when BGShape is true.
        /// </summary>
        public int BGShapeX; // X
        public int BGShapeY; // Y
        public int BGShapeWidth; // width
        public int BGShapeHeight; // height
        public int BGShapeColor; // color

        public string Text; // text 

        public string FontFamily; // font family

        /// <summary>
        /// When true, DateMask formats the current date, which the renderer presumably uses in
        /// place of or with Text.
        /// </summary>
        public bool DateMode; // show date?

        public string DateMask; // date mask
    }
}
