using VisioForge.MediaFramework.WinRT.Classes.D2DTypes;
using Windows.Foundation;
using Windows.Graphics.Imaging;
using Windows.UI;

namespace VisioForge.MediaFramework.WinRT.Classes
{
    /// <summary>
    /// Settings for a text overlay; Preview and Capture choose whether it is drawn on the preview,
    /// the recording, or both.
    /// </summary>
    internal class VFTextLogo
    {
        public bool Preview;
        public bool Capture;
        public bool AdditionalParameters;
        public int X;
        public int Y;
        public bool TransparentBg;
        public int FontSize;
        public DWriteFontWeight FontWeight;
        public DWriteFontStyle FontStyle;
        public DWriteFontStretch FontStretch;
        public DWriteTextAlignment TextAlignment;
        public DWriteParagraphAlignment ParagraphAlignment;
        public DWriteWordWrapping WordWrapping;
        public DWriteReadingDirection ReadingDirection;
        /// <summary>
        /// Colours are packed into a single int each; this class does no conversion.
        /// </summary>
        public int BGColor;
        public int RectWidth;
        public int RectHeight;
        public int RotationMode;
        public int FlipMode;
        public int Transp;
        public bool Gradient;
        public int GradientMode;
        public int GradientColor1;
        public int GradientColor2;
        public int BorderMode;
        public int InnerBorderColor;
        public int OuterBorderColor;
        public int InnerBorderSize;
        public int OuterBorderSize;
        public bool BGShape;
        public int BGShapeType;
        public int BGShapeX;
        public int BGShapeY;
        public int BGShapeWidth;
        public int BGShapeHeight;
        public int BGShapeColor;
        public string Text;
        public string FontFamily;
        /// <summary>
        /// DateMode tells the renderer to draw a date formatted by DateMask.
        /// </summary>
        public bool DateMode;
        public string DateMask;
    }
}
