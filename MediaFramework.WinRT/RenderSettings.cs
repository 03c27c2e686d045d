namespace VisioForge.MediaFramework.WinRT
{
    using VisioForge.MediaFramework.WinRT.Classes.D2DTypes;

    /// <summary>
    /// The render settings.
    /// </summary>
    internal class RenderSettings
    {
        /// <summary>
        /// A value indicating whether preview is enabled.
        /// </summary>
        public bool IsPreviewEnabled;

        /// <summary>
        /// A value indicating whether overlay is enabled.
        /// </summary>
        public bool IsOverlayEnabled;

        /// <summary>
        /// A value indicating whether scaling is enabled.
        /// </summary>
        public bool IsScalingEnabled;

        /// <summary>
        /// The brightness.
        /// </summary>
        public int Brightness;

        /// <summary>
        /// The contrast.
        /// </summary>
        public int Contrast;

        /// <summary>
        /// A value indicating whether the image is mirrored.
        /// </summary>
        public bool IsMirrored;

        /// <summary>
        /// The rotation.
        /// </summary>
        public int Rotation;

        /// <summary>
        /// The font color.
        /// </summary>
        public Windows.UI.Color FontColor;

        /// <summary>
        /// The effect.
        /// </summary>
        public FontWeight Effect;

        /// <summary>
        /// The scale.
        /// </summary>
        public FontStyle Scale;

        /// <summary>
        /// The color transform.
        /// </summary>
        public FontStretch ColorTransform;

        /// <summary>
        /// The crop.
        /// </summary>
        public TextAlignment Crop;

        /// <summary>
        /// The overlay.
        /// </summary>
        public ParagraphAlignment Overlay;

        /// <summary>
        /// The filter.
        /// </summary>
        public WordWrapping Filter;

        /// <summary>
        /// The blend.
        /// </summary>
        public ReadingDirection Blend;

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
        /// The title.
        /// </summary>
        public string Title;

        /// <summary>
        /// The caption.
        /// </summary>
        public string Caption;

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
