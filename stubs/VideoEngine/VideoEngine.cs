// Stand-in for the video engine (an nVLC-style wrapper over a native media library): a player
// factory, a media made from a path and a video player. It decodes and draws nothing. The player
// keeps its state, a clock for the time played and a volume; the media's length is read through
// the MediaInfo stand-in (Debian's libmediainfo). The end of the media is reported when the clock
// passes the length, an error when the media has no video or audio track. A stored RAR or a zip
// is read from inside, its first file through SharpCompress, as the engine's archive access does;
// an http URL through the default proxy.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading;
using Declarations;
using Declarations.Events;
using Declarations.Media;
using Declarations.Players;
using SharpCompress.Archives;

namespace Declarations
{
    public interface IMediaPlayerFactory
    {
        T CreateMedia<T>(string input) where T : IMedia;
        T CreatePlayer<T>() where T : IPlayer;
    }
}

namespace Declarations.Media
{
    public interface IMedia
    {
    }
}

namespace Declarations.Events
{
    /// <summary>
    /// Raised on a thread of the engine, not on the UI thread.
    /// </summary>
    public interface IMediaPlayerEvents
    {
        event EventHandler MediaEnded;
        event EventHandler PlayerEncounteredError;
    }
}

namespace Declarations.Players
{
    public interface IPlayer : IDisposable
    {
        void Open(IMedia media);
        void Play();
        void Pause();
        void Stop();
        /// <summary>Fraction 0..1 of the length.</summary>
        float Position { get; set; }
        /// <summary>Milliseconds played.</summary>
        long Time { get; set; }
        /// <summary>Milliseconds, 0 when unknown.</summary>
        long Length { get; }
        /// <summary>0..100.</summary>
        int Volume { get; set; }
        IMediaPlayerEvents Events { get; }
    }

    public partial interface IVideoPlayer : IPlayer
    {
    }
}

namespace Implementation
{
    public class MediaPlayerFactory : IMediaPlayerFactory
    {
        public T CreateMedia<T>(string input) where T : IMedia
        {
            return (T)(object)(input.StartsWith("dvd://") ? new DvdMedia(input) : new BasicMedia(input));
        }

        public T CreatePlayer<T>() where T : IPlayer
        {
            return (T)(object)new VideoPlayer();
        }
    }

    partial class BasicMedia : IMedia
    {
        internal bool playable;
        internal long length;
        internal int width, height;

        internal BasicMedia(string input)
        {
            Input = input;
            MediaInfo mi = new MediaInfo();
            if (input.StartsWith("http://") || input.StartsWith("https://"))
            {
                if (!openUrl(mi, input))
                    return;
            }
            else if (mi.Open(input) == 0)
                return;
            // An archive plays from inside, as the engine's archive access reads a stored RAR or
            // a zip: its first file is the media.
            string format = mi.Get(StreamKind.General, 0, "Format");
            if (format == "RAR" || format == "ZIP")
                openEntry(mi, input);
            playable = mi.Count_Get(StreamKind.Video) + mi.Count_Get(StreamKind.Audio) > 0;
            double ms;
            if (double.TryParse(mi.Get(StreamKind.General, 0, "Duration"), NumberStyles.Float, CultureInfo.InvariantCulture, out ms))
                length = (long)ms;
            int.TryParse(mi.Get(StreamKind.Video, 0, "Width"), out width);
            int.TryParse(mi.Get(StreamKind.Video, 0, "Height"), out height);
            mi.Close();
        }

        static void openEntry(MediaInfo mi, string input)
        {
            using (IArchive archive = ArchiveFactory.Open(input))
            {
                IArchiveEntry entry = archive.Entries.FirstOrDefault(e => !e.IsDirectory);
                mi.Close();
                if (entry != null)
                    mi.Open(() => entry.OpenEntryStream(), entry.Size);
            }
        }

        // A URL is read as the engine streams it, through the default proxy: a new request for
        // each jump back. False when it cannot be had.
        static bool openUrl(MediaInfo mi, string url)
        {
            try
            {
                long length;
                using (WebResponse first = WebRequest.Create(url).GetResponse())
                    length = first.ContentLength;
                return mi.Open(() => WebRequest.Create(url).GetResponse().GetResponseStream(), length) != 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        internal readonly string Input;
    }

    partial class VideoPlayer : IVideoPlayer, IMediaPlayerEvents
    {
        readonly object sync = new object();
        readonly Stopwatch clock = new Stopwatch();
        readonly Timer watch;
        BasicMedia media;
        long baseTime;
        int volume = 100;

        public event EventHandler MediaEnded;
        public event EventHandler PlayerEncounteredError;

        internal VideoPlayer()
        {
            watch = new Timer(check, null, Timeout.Infinite, Timeout.Infinite);
        }

        public IMediaPlayerEvents Events { get { return this; } }

        public void Open(IMedia media)
        {
            Stop();
            this.media = (BasicMedia)media;
        }

        public void Play()
        {
            lock (sync)
            {
                if (media == null)
                    return;
                if (!media.playable)
                {
                    ThreadPool.QueueUserWorkItem(delegate { raise(PlayerEncounteredError); });
                    return;
                }
                clock.Start();
                watch.Change(100, 100);
            }
        }

        public void Pause()
        {
            lock (sync)
                clock.Stop();
        }

        public void Stop()
        {
            lock (sync)
            {
                clock.Reset();
                baseTime = 0;
                watch.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        public long Length
        {
            get { return media == null ? 0 : media.length; }
        }

        public long Time
        {
            get
            {
                lock (sync)
                    return Math.Min(baseTime + clock.ElapsedMilliseconds, Length);
            }
            set
            {
                lock (sync)
                {
                    baseTime = Math.Max(0, Math.Min(value, Length));
                    bool running = clock.IsRunning;
                    clock.Reset();
                    if (running)
                        clock.Start();
                }
            }
        }

        public float Position
        {
            get { return Length > 0 ? (float)Time / Length : 0; }
            set { Time = (long)(value * Length); }
        }

        public int Volume
        {
            get { return volume; }
            set { volume = Math.Max(0, Math.Min(100, value)); }
        }

        // The end is reached when the clock passes the length; the clock then stands at the end.
        void check(object state)
        {
            lock (sync)
            {
                if (!clock.IsRunning || Length <= 0 || baseTime + clock.ElapsedMilliseconds < Length)
                    return;
                clock.Stop();
                watch.Change(Timeout.Infinite, Timeout.Infinite);
            }
            raise(MediaEnded);
        }

        void raise(EventHandler handler)
        {
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            watch.Dispose();
        }
    }
}
