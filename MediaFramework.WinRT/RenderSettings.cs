namespace VisioForge.MediaFramework.WinRT
{
    using VisioForge.MediaFramework.WinRT.Classes.D2DTypes;

    /// <summary>
    /// The settings of one text logo, as the capture engine, the player host and the editor queue it.
    /// </summary>
    internal class RenderSettings
    {
        /// <summary>
        /// A value indicating whether the logo is drawn on the preview.
        /// </summary>
        public bool Preview;

        /// <summary>
        /// A value indicating whether the logo is drawn on the capture.
        /// </summary>
        public bool Capture;

        /// <summary>
        /// A value indicating whether the font weight, style, stretch, alignment, wrapping and reading
        /// direction below are set.
        /// </summary>
        public bool AdditionalParameters;

        /// <summary>
        /// The X position.
        /// </summary>
        public int X;

        /// <summary>
        /// The Y position.
        /// </summary>
        public int Y;

        /// <summary>
        /// A value indicating whether the image is mirrored.
        /// </summary>
        public bool IsMirrored;

        /// <summary>
        /// The font size.
        /// </summary>
        public int FontSize;

        /// <summary>
        /// The font color.
        /// </summary>
        public Windows.UI.Color FontColor;

        /// <summary>
        /// The font weight.
        /// </summary>
        public FontWeight FontWeight;

        /// <summary>
        /// The font style.
        /// </summary>
        public FontStyle FontStyle;

        /// <summary>
        /// The font stretch.
        /// </summary>
        public FontStretch FontStretch;

        /// <summary>
        /// The text alignment.
        /// </summary>
        public TextAlignment TextAlignment;

        /// <summary>
        /// The paragraph alignment.
        /// </summary>
        public ParagraphAlignment ParagraphAlignment;

        /// <summary>
        /// The word wrapping.
        /// </summary>
        public WordWrapping WordWrapping;

        /// <summary>
        /// The reading direction.
        /// </summary>
        public ReadingDirection ReadingDirection;

        /// <summary>
        /// The crop left.
        /// </summary>
        public int CropLeft;

        /// <summary>
        /// The crop top.
        /// </summary>
        public int CropTop;

        /// <summary>
        /// The crop right.
        /// </summary>
        public int CropRight;

        /// <summary>
        /// The crop bottom.
        /// </summary>
        public int CropBottom;

        /// <summary>
        /// The output width.
        /// </summary>
        public int OutputWidth;

        /// <summary>
        /// The output height.
        /// </summary>
        public int OutputHeight;

        /// <summary>
        /// A value indicating whether full screen is used.
        /// </summary>
        public bool IsFullScreen;

        /// <summary>
        /// The volume.
        /// </summary>
        public int Volume;

        /// <summary>
        /// The saturation.
        /// </summary>
        public int Saturation;

        /// <summary>
        /// The hue.
        /// </summary>
        public int Hue;

        /// <summary>
        /// The gamma.
        /// </summary>
        public int Gamma;

        /// <summary>
        /// The sharpness.
        /// </summary>
        public int Sharpness;

        /// <summary>
        /// The noise reduction.
        /// </summary>
        public int NoiseReduction;

        /// <summary>
        /// The zoom.
        /// </summary>
        public int Zoom;

        /// <summary>
        /// The delay.
        /// </summary>
        public int Delay;

        /// <summary>
        /// A value indicating whether the video is interlaced.
        /// </summary>
        public bool IsInterlaced;

        /// <summary>
        /// The start frame.
        /// </summary>
        public int StartFrame;

        /// <summary>
        /// The end frame.
        /// </summary>
        public int EndFrame;

        /// <summary>
        /// The threshold.
        /// </summary>
        public int Threshold;

        /// <summary>
        /// The padding.
        /// </summary>
        public int Padding;

        /// <summary>
        /// The border.
        /// </summary>
        public int Border;

        /// <summary>
        /// The margin.
        /// </summary>
        public int Margin;

        /// <summary>
        /// The text.
        /// </summary>
        public string Text;

        /// <summary>
        /// The font family.
        /// </summary>
        public string FontFamily;

        /// <summary>
        /// A value indicating whether a watermark is drawn.
        /// </summary>
        public bool IsWatermarked;

        /// <summary>
        /// The watermark text.
        /// </summary>
        public string WatermarkText;
    }
}
