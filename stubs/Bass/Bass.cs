// Stand-in for the audio engine (the Un4seen BASS wrapper) and its visualisation add-on. It
// decodes, plays and draws nothing. A channel keeps its state, a clock for the time played and a
// volume; a file's length, sample rate and channels are read through the MediaInfo stand-in
// (Debian's libmediainfo). Positions are in bytes of 16-bit samples at the file's rate. A file
// with a video track is refused, as the engine plays audio only; so is a URL stream whose start
// is not audio. A URL stream is downloaded to a temporary file and stalls until its first part
// has arrived.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading;

namespace Un4seen.Bass
{
    public enum BASSInit
    {
        BASS_DEVICE_DEFAULT = 0
    }

    public enum BASSFlag
    {
        BASS_DEFAULT = 0
    }

    public enum BASSAttribute
    {
        BASS_ATTRIB_VOL = 2
    }

    public enum BASSActive
    {
        BASS_ACTIVE_STOPPED = 0,
        BASS_ACTIVE_PLAYING = 1,
        BASS_ACTIVE_STALLED = 2,
        BASS_ACTIVE_PAUSED = 3
    }

    public static partial class Bass
    {
        static bool init;
        static int lastHandle;
        static readonly Dictionary<int, Channel> channels = new Dictionary<int, Channel>();

        public static bool BASS_Init(int device, int freq, BASSInit flags, IntPtr win)
        {
            init = true;
            return true;
        }

        /// <summary>
        /// Returns the new channel's handle, or 0 when the file is not audio the engine can play.
        /// </summary>
        public static int BASS_StreamCreateFile(string file, long offset, long length, BASSFlag flags)
        {
            Channel c = new Channel();
            if (!init || !c.read(file))
                return 0;
            return add(c);
        }

        /// <summary>
        /// Connects to an http or ftp URL, reads its start and downloads the rest in the
        /// background; 0 when that fails or the start is not audio the engine can play.
        /// </summary>
        public static int BASS_StreamCreateURL(string url, int offset, BASSFlag flags)
        {
            Uri uri;
            if (!init || !Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https" && uri.Scheme != "ftp"))
                return 0;
            Channel c = new Channel();
            try
            {
                if (!c.download(WebRequest.Create(uri).GetResponse()))
                    return 0;
            }
            catch (Exception)
            {
                return 0;
            }
            return add(c);
        }

        public static bool BASS_StreamFree(int handle)
        {
            Channel c = get(handle);
            if (c == null)
                return false;
            lock (channels)
                channels.Remove(handle);
            c.free();
            return true;
        }

        public static bool BASS_ChannelPlay(int handle, bool restart)
        {
            Channel c = get(handle);
            if (c == null)
                return false;
            c.play(restart);
            return true;
        }

        public static bool BASS_ChannelPause(int handle)
        {
            Channel c = get(handle);
            if (c == null)
                return false;
            c.pause();
            return true;
        }

        public static bool BASS_ChannelStop(int handle)
        {
            Channel c = get(handle);
            if (c == null)
                return false;
            c.stop();
            return true;
        }

        public static BASSActive BASS_ChannelIsActive(int handle)
        {
            Channel c = get(handle);
            return c == null ? BASSActive.BASS_ACTIVE_STOPPED : c.active();
        }

        /// <summary>The position in bytes.</summary>
        public static long BASS_ChannelGetPosition(int handle)
        {
            Channel c = get(handle);
            return c == null ? -1 : c.bytes(c.time());
        }

        /// <summary>Moves to a position in seconds.</summary>
        public static bool BASS_ChannelSetPosition(int handle, double seconds)
        {
            Channel c = get(handle);
            if (c == null || seconds < 0)
                return false;
            c.seek((long)(seconds * 1000));
            return true;
        }

        /// <summary>The length in bytes.</summary>
        public static long BASS_ChannelGetLength(int handle)
        {
            Channel c = get(handle);
            return c == null ? -1 : c.bytes(c.length);
        }

        public static double BASS_ChannelBytes2Seconds(int handle, long pos)
        {
            Channel c = get(handle);
            return c == null || pos < 0 ? -1 : (double)pos / c.bytesPerSecond;
        }

        /// <summary>The volume is 0..1.</summary>
        public static bool BASS_ChannelSetAttribute(int handle, BASSAttribute attrib, float value)
        {
            Channel c = get(handle);
            if (c == null)
                return false;
            c.volume = Math.Max(0, Math.Min(1, value));
            return true;
        }

        static int add(Channel c)
        {
            lock (channels)
            {
                channels[++lastHandle] = c;
                return lastHandle;
            }
        }

        static Channel get(int handle)
        {
            Channel c;
            lock (channels)
                channels.TryGetValue(handle, out c);
            return c;
        }
    }

    class Channel
    {
        // A URL stream plays once this much of it has arrived, or all of it.
        const int firstPart = 64 * 1024;

        readonly Stopwatch clock = new Stopwatch();
        long baseTime;
        internal bool playing;
        internal long length;
        internal int bytesPerSecond = 44100 * 2 * 2;
        internal float volume = 1;
        string tempFile;
        bool stalled, failed;
        volatile bool freed;

        internal bool read(string file)
        {
            MediaInfo mi = new MediaInfo();
            if (mi.Open(file) == 0)
                return false;
            bool audio = mi.Count_Get(StreamKind.Audio) > 0 && mi.Count_Get(StreamKind.Video) == 0;
            double ms;
            int rate, chans;
            if (double.TryParse(mi.Get(StreamKind.General, 0, "Duration"), NumberStyles.Float, CultureInfo.InvariantCulture, out ms))
                length = (long)ms;
            if (int.TryParse(mi.Get(StreamKind.Audio, 0, "SamplingRate"), out rate) && int.TryParse(mi.Get(StreamKind.Audio, 0, "Channel(s)"), out chans))
                bytesPerSecond = rate * chans * 2;
            mi.Close();
            return audio;
        }

        /// <summary>
        /// Reads the start of the response; false, and the response closed, when MediaInfo does
        /// not take it for audio. Otherwise the download goes on in the background.
        /// </summary>
        internal bool download(WebResponse response)
        {
            Stream from = response.GetResponseStream();
            byte[] start = new byte[firstPart];
            int begun = 0, m;
            while (begun < firstPart && (m = from.Read(start, begun, firstPart - begun)) > 0)
                begun += m;
            MediaInfo mi = new MediaInfo();
            mi.Open(() => new MemoryStream(start, 0, begun), response.ContentLength > 0 ? response.ContentLength : begun);
            bool audio = mi.Count_Get(StreamKind.Audio) > 0 && mi.Count_Get(StreamKind.Video) == 0;
            mi.Close();
            if (!audio)
            {
                response.Close();
                return false;
            }
            tempFile = Path.GetTempFileName();
            stalled = true;
            Thread t = new Thread(delegate()
            {
                long got = begun;
                bool ready = false;
                try
                {
                    using (from)
                    using (FileStream to = new FileStream(tempFile, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                    {
                        to.Write(start, 0, begun);
                        byte[] buffer = new byte[8192];
                        int n;
                        while (!freed && (n = from.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            to.Write(buffer, 0, n);
                            got += n;
                            if (!ready && got >= firstPart)
                            {
                                to.Flush();
                                ready = true;
                                arrived();
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
                response.Close();
                // the length is read again from the whole download
                if (!freed)
                    arrived();
            });
            t.IsBackground = true;
            t.Start();
            return true;
        }

        void arrived()
        {
            lock (this)
            {
                failed = !read(tempFile);
                stalled = false;
                if (playing)
                    clock.Start();
            }
        }

        internal void free()
        {
            freed = true;
            pause();
            if (tempFile != null)
                try { File.Delete(tempFile); } catch (Exception) { }
        }

        internal void play(bool restart)
        {
            lock (this)
            {
                if (restart)
                    seek(0);
                playing = true;
                if (!stalled)
                    clock.Start();
            }
        }

        internal void pause()
        {
            lock (this)
                clock.Stop();
        }

        internal void stop()
        {
            lock (this)
            {
                clock.Stop();
                playing = false;
            }
        }

        internal long time()
        {
            lock (this)
                return Math.Min(baseTime + clock.ElapsedMilliseconds, length);
        }

        internal void seek(long ms)
        {
            lock (this)
            {
                baseTime = Math.Min(ms, length);
                bool running = clock.IsRunning;
                clock.Reset();
                if (running)
                    clock.Start();
            }
        }

        internal long bytes(long ms)
        {
            // whole 16-bit samples of every channel
            return ms * bytesPerSecond / 1000 / 4 * 4;
        }

        internal BASSActive active()
        {
            lock (this)
            {
                if (!playing || failed || (!stalled && time() >= length))
                    return BASSActive.BASS_ACTIVE_STOPPED;
                if (stalled)
                    return BASSActive.BASS_ACTIVE_STALLED;
                return clock.IsRunning ? BASSActive.BASS_ACTIVE_PLAYING : BASSActive.BASS_ACTIVE_PAUSED;
            }
        }
    }
}

namespace Un4seen.Bass.AddOn.Vis
{
    /// <summary>
    /// Sonique visualisation plug-ins: made from a file or folder (BassAddOns.cs); nothing is drawn.
    /// </summary>
    public static partial class BassVis
    {
        public static bool BASS_SONIQUEVIS_Render(int handle, int channel, IntPtr hdc)
        {
            return plugins.ContainsKey(handle) && Bass.BASS_ChannelIsActive(channel) != BASSActive.BASS_ACTIVE_STOPPED;
        }

        public static bool BASS_SONIQUEVIS_Resize(int handle, int width, int height)
        {
            return plugins.ContainsKey(handle);
        }
    }
}
