/*
 * Plain data types shared by the media framework: an enum naming the video effects, structs
 * holding raw image pixels and logo placement, and parameter bundles for zoom, pan, deinterlace
 * blending and denoising. None of them has behavior of its own; other code fills and reads their
 * public fields.
 */
using System;

namespace VisioForge.MediaFramework.WinRT.Classes
{
    /// <summary>
    /// The player casts a member to int when it sends an effect, so declaration order sets the
    /// numbers: Brightness is 0 and Blur is 9.
    /// </summary>
    public enum EffectType
    {
        Brightness,
        Contrast,
        Saturation,
        Invert,
        Grayscale,
        Sharp,
        Sepia,
        Posterize,
        Emboss,
        Blur
    }

    internal struct ImageData
    {
        public uint Width;
        public uint Height;
        public byte[] Buffer;
    }

    /// <summary>
    /// The player sends X, Y, Width, Height and Buffer to the effect for each logo; Preview and
    /// Capture are not among the values it sends.
    /// </summary>
    internal struct VFImageLogo
    {
        public bool Preview;
        public bool Capture;

        public uint X;
        public uint Y;

        public byte[] Buffer;
        public uint Width;
        public uint Height;
    }

    public struct VFZoom
    {
        public double zoomX;
        public double zoomY;
        public int shiftX;
        public int shiftY;
    }

    public struct VFPan
    {
        public int startX;
        public int startY;
        public int startWidth;
        public int startHeight;
        public int stopX;
        public int stopY;
        public int stopWidth;
        public int stopHeight;
    }

    public struct VFDeintBlend
    {
        public int BlendThresh1;
        public int BlendThresh2;

        public double BlendConstants1;
        public double BlendConstants2;
    }

    public struct VFDenoiseCAST
    {
        public int TemporalDifferenceThreshold;
        public int NumberOfMotionPixelsThreshold;
        public int StrongEdgeThreshold;
        public int BlockWidth;
        public int BlockHeight;

        public int EdgePixelWeight;
        public int NonEdgePixelWeight;
        public int GaussianThresholdY;
        public int GaussianThresholdUV;

        public int HistoryWeight;
    }
}
