// Stand-in for the Windows Runtime XAML media elements (Windows.UI.Xaml.Controls). Nothing is
// rendered here: the elements keep what they are given and their playback state, so that it can
// be read back.
using System.Collections.Generic;
using Windows.Foundation.Collections;
using Windows.Media.Capture;
using Windows.Media.Effects;
using Windows.Storage.Streams;
using Windows.UI.Xaml.Media;

namespace Windows.UI.Xaml.Media
{
    public enum MediaElementState
    {
        Closed = 0,
        Playing = 3,
        Paused = 4,
        Stopped = 5,
    }
}

namespace Windows.UI.Xaml.Controls
{
    public sealed class CaptureElement
    {
        public MediaCapture Source { get; set; }
    }

    /// <summary>
    /// Closed until a source is set, then Stopped; Play, Pause and Stop move between Playing,
    /// Paused and Stopped.
    /// </summary>
    public sealed class MediaElement
    {
        private readonly List<VideoEffectDefinition> effects = new List<VideoEffectDefinition>();

        public MediaElementState CurrentState { get; private set; }

        public double PlaybackRate { get; set; } = 1;

        public double DefaultPlaybackRate { get; set; } = 1;

        /// <summary>
        /// Stand-in only: the stream and MIME type given to SetSource.
        /// </summary>
        public IRandomAccessStream SourceStream { get; private set; }

        public string SourceMimeType { get; private set; }

        /// <summary>
        /// Stand-in only: the effects now on the element, in the order they were added.
        /// </summary>
        public IReadOnlyList<VideoEffectDefinition> VideoEffects
        {
            get { return effects.AsReadOnly(); }
        }

        public void SetSource(IRandomAccessStream stream, string mimeType)
        {
            SourceStream = stream;
            SourceMimeType = mimeType;
            CurrentState = MediaElementState.Stopped;
        }

        public void Play()
        {
            if (SourceStream != null)
            {
                CurrentState = MediaElementState.Playing;
            }
        }

        public void Pause()
        {
            if (SourceStream != null)
            {
                CurrentState = MediaElementState.Paused;
            }
        }

        public void Stop()
        {
            if (SourceStream != null)
            {
                CurrentState = MediaElementState.Stopped;
            }
        }

        public void AddVideoEffect(string effectID, bool effectOptional, PropertySet effectConfiguration)
        {
            effects.Add(new VideoEffectDefinition(effectID, effectConfiguration));
        }

        public void RemoveAllEffects()
        {
            effects.Clear();
        }
    }
}
