/*
 * Rebuilds the capture effect chain and decides, from a license key, whether an "Unregistered
 * version!" text logo is forced onto the video. The key passed to SetLicenseKey is stored and only
 * read when Video_Effects_Update_ runs, where ChkStrStd validates it through Chk (whole-key
 * checksum) and GetSDByte (per-field bytes derived from a seed). After that check, text logos,
 * image logos and each shader effect are turned into property sets and registered separately for
 * the preview and record streams.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Windows.Devices.Enumeration;
using Windows.Foundation;
using Windows.Media;
using Windows.Media.Capture;
using Windows.Media.Devices;
using Windows.Media.MediaProperties;
using Windows.Storage;
using Windows.UI.Xaml.Controls;

namespace VisioForge.MediaFramework.WinRT.VideoCapture
{
    using Windows.Foundation.Collections;
    using Windows.UI;

    using VisioForge.MediaFramework.WinRT.Classes;
    using VisioForge.MediaFramework.WinRT.Types;
    using VisioForge.MediaFramework.WinRT.Classes.D2DTypes;

    public sealed partial class VFVideoCapture : IVFVideoCaptureClass
    {
        /// <summary>
        /// Raw key as given by the caller; it is validated lazily on every effects update, so a new
        /// key only takes effect after the next update.
        /// </summary>
        private string FLicenseKey;

        public void SetLicenseKey(string license)
        {
            this.FLicenseKey = license;
        }

        /// <summary>
        /// Derives one expected key byte from the seed; the casts keep only the low 8 bits of the
        /// result.
        /// </summary>
        private static byte GetSDByte(long seed, byte a, byte b, byte c)
        {
            try
            {
                // Reduces a to a shift of 0..24 and b to 0..2; for example 71 becomes 21 (odd, so
                // the AND branch) and 79 becomes 4 (even, so the OR branch).
                a %= 25;
                b %= 3;

                if ((a % 2) == 0)
                {
                    return (byte)(((seed >> a) & 0xff) ^ ((seed >> b) | c));
                }

                return (byte)(((seed >> a) & 0xff) ^ ((seed >> b) & c));
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Two-accumulator checksum over the characters, returned as four uppercase hex digits with
        /// a in the high byte and b in the low byte; for "A" (65), b = 175+65 = 240, a = 86+240 =
        /// 326-255 = 71, giving 0x47F0, "47F0".
        /// </summary>
        private static string GetSDByteStr(string s)
        {
            try
            {
                ushort a = 86;
                ushort b = 175;

                unchecked
                {
                    if (s.Length > 0)
                    {
                        for (int i = 0; i < s.Length; i++)
                        {
                            b += (byte)s[i];

                            // Subtracting 255 instead of wrapping keeps each accumulator near the
                            // byte range after each addition.
                            if (b > 255)
                            {
                                b -= 255;
                            }

                            a += b;
                            if (a > 255)
                            {
                                a -= 255;
                            }
                        }
                    }
                }

                unchecked
                {
                    // Shifts a into the high byte; the ushort cast drops anything above 16 bits.
                    var hash = (ushort)((a << 8) + b);
                    return hash.ToString("x4").ToUpperInvariant();
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Accepts only keys that are 24 characters once dashes are removed and case is folded,
        /// where the last four characters equal the checksum of the first twenty.
        /// </summary>
        private static bool Chk(string key)
        {
            try
            {
                string k = key.Replace("-", string.Empty).ToUpper();

                if (k.Length != 24)
                {
                    return false;
                }

                // Characters 20 to 23 hold the checksum and are removed so that only the first
                // twenty are hashed.
                string cs = k.Substring(20, 4);
                k = k.Remove(20, 4);

                return cs == GetSDByteStr(k);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns 0 for a valid key, 1 when the checksum fails or anything throws (a null key
        /// included), and 3 when the checksum passes but a seed-derived field does not match.
        /// </summary>
        private static int ChkStrStd(string s)
        {
            int res = 1;

            try
            {
                if (!Chk(s))
                {
                    return res;
                }

                string k = s.Replace("-", string.Empty).ToUpper();

                // From here on, any failed step reports 3, which separates a well-formed key from
                // a wrong one.
                res = 3;
                long seed;

                try
                {
                    // The first eight characters are parsed as a hex seed; if they are not hex,
                    // the result is 3.
                    seed = Convert.ToInt32("0x" + k.Substring(0, 8), 16);
                }
                catch
                {
                    return res;
                }

                // check edition digit
                string currs = k.Substring(10, 2);
                // Each check compares a two-character slice against the derived byte written as
                // two uppercase hex digits.
                byte correctb = GetSDByte(seed, 1, 75, 71);
                if (currs != correctb.ToString("X2"))
                {
                    return res;
                }

                // check activation count digit
                currs = k.Substring(12, 2);
                correctb = GetSDByte(seed, 71, 22, 11);
                if (currs != correctb.ToString("X2"))
                {
                    return res;
                }

                // check hardware key
                currs = k.Substring(16, 2);
                correctb = GetSDByte(seed, 173, 14, 10);
                if (currs != correctb.ToString("X2").ToUpper())
                {
                    return res;
                }

                // Second hardware pair, characters 18 and 19, derived with its own parameters.
                currs = k.Substring(18, 2);
                correctb = GetSDByte(seed, 79, 111, 217);
                if (currs != correctb.ToString("X2").ToUpper())
                {
                    return res;
                }

                // Reached only when the checksum and all four derived pairs match.
                res = 0;
            }
            catch
            {
                res = 1;
            }

            return res;
        }
        /// <summary>
        /// Removes every effect from both streams and then re-adds them from current state, so it
        /// can be called again after any logo or effect change.
        /// </summary>
        private async Task Video_Effects_Update_()
        {
            if (mediaCapture == null)
            {
                return;
            }

            // clear video preview
            await mediaCapture.ClearEffectsAsync(MediaStreamType.VideoPreview);

            // clear video capture
            await mediaCapture.ClearEffectsAsync(MediaStreamType.VideoRecord);

            // Any nonzero result, whether 1 or 3, adds the watermark before the logo sets are
            // built, so it is gathered together with the other text logos.
            if (ChkStrStd(this.FLicenseKey) > 0)
	        {
                this.Video_Effects_Add_TextLogo(true, true, 50, 50, "Unregistered version!", "Arial", 40, Colors.Red);
	        }

            // add text logos
            var transformTextProperties_Preview = new PropertySet();
            var transformTextProperties_Capture = new PropertySet();

            // false fills the preview set and true fills the record set, letting each logo target
            // either stream.
            AddTextLogos(false, ref transformTextProperties_Preview);
            AddTextLogos(true, ref transformTextProperties_Capture);

            // A set is non-empty whenever any text logo exists, because text_logos_count is always
            // written. The effect is therefore registered even if no logo matched this stream.
            if (transformTextProperties_Preview.Count > 0)
            {
                await mediaCapture.AddEffectAsync(MediaStreamType.VideoPreview, "VisioForge_VideoEffects.VideoEffects", transformTextProperties_Preview);
            }

            if (transformTextProperties_Capture.Count > 0)
            {
                await mediaCapture.AddEffectAsync(MediaStreamType.VideoRecord, "VisioForge_VideoEffects.VideoEffects", transformTextProperties_Capture);
            }

            // add image logos
            var imageLogoProperties_Preview = new PropertySet();
            var imageLogoProperties_Capture = new PropertySet();

            AddImageLogos(false, ref imageLogoProperties_Preview);
            AddImageLogos(true, ref imageLogoProperties_Capture);

            if (imageLogoProperties_Preview.Count > 0)
            {
                await mediaCapture.AddEffectAsync(MediaStreamType.VideoPreview, "VisioForge_VideoEffects.VideoEffects", imageLogoProperties_Preview);
            }

            if (imageLogoProperties_Capture.Count > 0)
            {
                await mediaCapture.AddEffectAsync(MediaStreamType.VideoRecord, "VisioForge_VideoEffects.VideoEffects", imageLogoProperties_Capture);
            }


            // Each video effect gets its own pair of shader instances, so effects are registered
            // one after another rather than merged into one set.
            foreach (VFVideoEffect item in FVideoEffects)
            {
                var transformProperties_Preview = new PropertySet();
                var transformProperties_Capture = new PropertySet();

                AddVideoEffect(false, ref transformProperties_Preview, item);
                AddVideoEffect(true, ref transformProperties_Capture, item);

                // add video effects
                if (transformProperties_Preview.Count > 0)
                {
                    await mediaCapture.AddEffectAsync(MediaStreamType.VideoPreview, "VisioForge_Shaders.Shaders", transformProperties_Preview);
                }

                if (transformProperties_Capture.Count > 0)
                {
                    await mediaCapture.AddEffectAsync(MediaStreamType.VideoRecord, "VisioForge_Shaders.Shaders", transformProperties_Capture);
                }
            }
        }
    }
}
