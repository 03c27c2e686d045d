// Stand-in for the Windows Runtime transcoder (Windows.Media.Transcoding). There is no codec here:
// a transcode checks its source and profile, reports progress up to 100, honours cancellation and
// writes a plain text record of what it would have produced into the output file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.Media.Effects;
using Windows.Media.MediaProperties;
using Windows.Storage;

namespace Windows.Media.Transcoding
{
    public enum TranscodeFailureReason
    {
        None = 0,
        Unknown = 1,
        InvalidProfile = 2,
        CodecNotFound = 3,
    }

    public sealed class MediaTranscoder
    {
        private readonly List<VideoEffectDefinition> effects = new List<VideoEffectDefinition>();

        public bool HardwareAccelerationEnabled { get; set; } = true;

        public TimeSpan TrimStartTime { get; set; }

        public TimeSpan TrimStopTime { get; set; }

        public void AddVideoEffect(string activatableClassId, bool effectRequired, PropertySet configuration)
        {
            effects.Add(new VideoEffectDefinition(activatableClassId, configuration));
        }

        public void ClearEffects()
        {
            effects.Clear();
        }

        /// <summary>
        /// Refuses a missing profile (InvalidProfile) and a source that is missing or empty
        /// (Unknown). The settings and effects are taken as they are now.
        /// </summary>
        public IAsyncOperation<PrepareTranscodeResult> PrepareFileTranscodeAsync(StorageFile source, StorageFile destination, MediaEncodingProfile profile)
        {
            var record = new StringBuilder("transcode\n");
            record.Append("source: " + (source == null ? "none" : source.Name + " (" + source.ContentType + ")") + "\n");
            if (profile != null)
            {
                record.Append(profile.Describe());
            }

            record.Append(string.Format(CultureInfo.InvariantCulture, "trim: {0} to {1}\n", TrimStartTime, TrimStopTime));
            record.Append("hardware acceleration: " + HardwareAccelerationEnabled + "\n");
            foreach (var effect in effects)
            {
                record.Append(effect);
            }

            return Task.Run(() =>
            {
                if (destination == null)
                {
                    throw new ArgumentNullException(nameof(destination));
                }

                var reason = profile == null ? TranscodeFailureReason.InvalidProfile
                    : source == null || !File.Exists(source.Path) || new FileInfo(source.Path).Length == 0 ? TranscodeFailureReason.Unknown
                    : TranscodeFailureReason.None;
                return new PrepareTranscodeResult(reason, destination, record.ToString());
            }).AsAsyncOperation();
        }
    }

    public sealed class PrepareTranscodeResult
    {
        private readonly StorageFile destination;

        private readonly string record;

        internal PrepareTranscodeResult(TranscodeFailureReason failureReason, StorageFile destination, string record)
        {
            FailureReason = failureReason;
            this.destination = destination;
            this.record = record;
        }

        public bool CanTranscode
        {
            get { return FailureReason == TranscodeFailureReason.None; }
        }

        public TranscodeFailureReason FailureReason { get; }

        /// <summary>
        /// Runs in ten steps, reporting 10 to 100 percent; the output is written after the last step.
        /// </summary>
        public IAsyncActionWithProgress<double> TranscodeAsync()
        {
            return new TaskActionWithProgress<double>(async (cancellationToken, progress) =>
            {
                if (!CanTranscode)
                {
                    throw new InvalidOperationException("The transcode was not prepared: " + FailureReason + ".");
                }

                for (int step = 1; step <= 10; step++)
                {
                    await Task.Delay(20, cancellationToken).ConfigureAwait(false);
                    progress?.Report(step * 10.0);
                }

                File.WriteAllText(destination.Path, record);
            });
        }
    }
}
