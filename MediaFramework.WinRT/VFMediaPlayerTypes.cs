/*
 * Defines plain data structs for image frames, image logos and effect parameters. ImageFrame and
 * ImageLogo pair a pixel byte buffer with its width and height. MediaPlayerHost fills an
 * ImageLogo's position, size and buffer and passes them to the overlay effect. EffectParameters
 * groups every setting an effect might use into one layout, with MarshalAs attributes for interop.
 */
using System;
using System.Runtime.InteropServices;
using VisioForge.MediaFramework.WinRT.Classes;

namespace VisioForge.MediaFramework.WinRT
{
    internal struct ImageFrame
    {
        public uint Width;
        public uint Height;

        public byte[] Buffer;
    }

    internal struct ImageLogo
    {
        public bool Preview;
        public bool Capture;

        public uint X;
        public uint Y;

        public byte[] Buffer;

        public uint Width;
        public uint Height;
    }

    internal struct EffectParameters
    {
        public VideoEffect EffectType;
        public int Flags;

        public long StartTime;
        public long EndTime;

        /// <summary>
        /// Marshalled as a 4-byte Win32 BOOL rather than a 1-byte value.
        /// </summary>
        [MarshalAs(UnmanagedType.Bool)]
        public bool IsEnabled;

        public int Brightness;
        public int Contrast;
        public int Saturation;

        public double Amount;
        public double Gain;

        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
        public int Width;
        public int Height;
        public int Mode;
        public int Quality;
        public int Sharpness;
        public int Hue;
        public int Angle;

        /// <summary>
        /// The nested settings structs are marshalled inline as structures.
        /// </summary>
        [MarshalAs(UnmanagedType.Struct)]
        public RenderSettings TextLogoSettings;

        [MarshalAs(UnmanagedType.Struct)]
        public ImageLogo LogoImageSettings;

        [MarshalAs(UnmanagedType.Struct)]
        public VFDenoiseCAST Denoise;

        [MarshalAs(UnmanagedType.Struct)]
        public VFDeintBlend Deinterlace;

        [MarshalAs(UnmanagedType.Struct)]
        public VFZoom Zoom;

        [MarshalAs(UnmanagedType.Struct)]
        public VFPan Pan;
    }
}
