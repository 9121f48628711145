using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using PlayUtilities;
using Declarations;
using Declarations.Media;
using Declarations.Players;
using Implementation;
using Un4seen.Bass;

namespace CyroLia
{
    /// <summary>
    /// The output area: plays media through the video and audio engines and hosts the info,
    /// adjustment, equalizer and subtitle panels over the picture.
    /// </summary>
    public partial class OutputWindow : UserControl
    {
        internal enum MediaState
        {
            IDLE = 0,
            VIDEOPLAYING = 1,
            MUSICPLAYING = 2,
            MUSICBUFFERING = 3,
            PAUSED = 4
        }

        public delegate void RAREventDelegate(object sender, DragEventArgs e);
        public event RAREventDelegate RAREvent;
        public delegate void PlayEventDelegate(object sender, EventArgs e);
        public event PlayEventDelegate PlayEvent;
        public delegate void MusicInfoEventDelegate(object sender, PlayItem e);
        public event MusicInfoEventDelegate MusicInfoEvent;
        public delegate void SubsEventDelegate(object sender, DragEventArgs e);
        public event SubsEventDelegate SubsEvent;

        internal MediaState mediaState = MediaState.IDLE;
        internal bool playingDVD;
        internal Panel backPanel = new Panel();
        internal VideoInfoPanel videoInfoPanel = new VideoInfoPanel();
        internal MusicInfoPanel musicInfoPanel = new MusicInfoPanel();
        internal VideoProperties videoProperties = new VideoProperties();
        internal Equalizer equalizer = new Equalizer();
        internal SubsPanel subsPanel = new SubsPanel();
        internal SyncPanel subSyncPanel = new SyncPanel();

        // Music plays on the audio engine's channel stream (0 when none), video on videoPlayer,
        // whose media is videoMedia. playItem is what plays or was played last.
        private IMediaPlayerFactory factory = new MediaPlayerFactory();
        internal IVideoPlayer videoPlayer;
        internal IMedia videoMedia;
        internal int stream;
        internal PlayItem playItem;
        private MediaState pausedState;
        private volatile bool videoEnded;
        private int volume = 100;

        public OutputWindow()
        {
            backPanel.Dock = DockStyle.Fill;
            backPanel.BackColor = Color.Black;
            Controls.Add(backPanel);
            // The info panels lie along the bottom of the picture; the skin sets their height.
            musicInfoPanel.Dock = DockStyle.Bottom;
            musicInfoPanel.Visible = false;
            Controls.Add(musicInfoPanel);
            videoInfoPanel.Dock = DockStyle.Bottom;
            videoInfoPanel.Visible = false;
            Controls.Add(videoInfoPanel);
            // Hidden until shown (a control that has no parent reads as visible, and the main
            // form's mouse wheel leaves the volume alone while these read visible).
            subsPanel.Visible = false;
            subSyncPanel.Visible = false;

            Bass.BASS_Init(-1, 44100, BASSInit.BASS_DEVICE_DEFAULT, IntPtr.Zero);
            videoPlayer = factory.CreatePlayer<IVideoPlayer>();
            // The engine raises these on its own thread: only a flag is set, IsPlaying reads it.
            videoPlayer.Events.MediaEnded += new EventHandler(videoPlayer_Ended);
            videoPlayer.Events.PlayerEncounteredError += new EventHandler(videoPlayer_Ended);
            initVideo();
            initSubs();
        }

        private void videoPlayer_Ended(object sender, EventArgs e)
        {
            videoEnded = true;
        }

        /// <summary>
        /// Plays music through the audio engine: a URL as a stream, which is MUSICBUFFERING until
        /// its first part has arrived, or a file. What the audio engine cannot open (a video, or a
        /// file it cannot read) goes to the video engine, which ends at once on a file it cannot
        /// read either; the main form then moves on to the next track.
        /// </summary>
        internal void load(PlayItem item)
        {
            stopMedia();
            if (openRar(item))
                return;
            if (item.filename.Contains("://"))
                stream = Bass.BASS_StreamCreateURL(item.filename, 0, BASSFlag.BASS_DEFAULT);
            else
                stream = Bass.BASS_StreamCreateFile(item.filename, 0, 0, BASSFlag.BASS_DEFAULT);
            if (stream == 0)
            {
                playVideo(item);
                return;
            }
            playItem = item;
            musicInfoPanel.setItem(item, readInfo(item, StreamKind.Audio));
            Bass.BASS_ChannelSetAttribute(stream, BASSAttribute.BASS_ATTRIB_VOL, volume / 100f);
            Bass.BASS_ChannelPlay(stream, false);
            mediaState = Bass.BASS_ChannelIsActive(stream) == BASSActive.BASS_ACTIVE_STALLED ? MediaState.MUSICBUFFERING : MediaState.MUSICPLAYING;
            if (MusicInfoEvent != null)
                MusicInfoEvent(this, item);
            mediaStarted();
        }

        internal void playVideo(PlayItem item)
        {
            stopMedia();
            playItem = item;
            playingDVD = item.filename.StartsWith("dvd://");
            videoInfoPanel.setItem(item, readInfo(item, StreamKind.Video));
            videoMedia = factory.CreateMedia<IMedia>(item.filename);
            videoPlayer.Open(videoMedia);
            videoPlayer.Volume = volume;
            videoEnded = false;
            videoPlayer.Play();
            mediaState = MediaState.VIDEOPLAYING;
            mediaStarted();
        }

        private void mediaStarted()
        {
            if (PlayEvent != null)
                PlayEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fills the artist, album and track the item lacks from the file's tags and returns a
        /// line of stats: format, then the sample rate and channels of music or the size of video.
        /// A stream or a disc has none.
        /// </summary>
        private string readInfo(PlayItem item, StreamKind kind)
        {
            MediaInfo mi = new MediaInfo();
            if (!System.IO.File.Exists(item.filename) || mi.Open(item.filename) == 0)
                return "";
            if (item.artist.Length == 0)
                item.artist = mi.Get(StreamKind.General, 0, "Performer");
            if (item.album.Length == 0)
                item.album = mi.Get(StreamKind.General, 0, "Album");
            if (item.track.Length == 0)
                item.track = mi.Get(StreamKind.General, 0, "Track");
            string format = mi.Get(StreamKind.General, 0, "Format");
            string a = mi.Get(kind, 0, kind == StreamKind.Audio ? "SamplingRate" : "Width");
            string b = mi.Get(kind, 0, kind == StreamKind.Audio ? "Channel(s)" : "Height");
            mi.Close();
            if (a.Length == 0)
                return format;
            return kind == StreamKind.Audio ? format + "  " + a + " Hz  " + b + " ch" : format + "  " + a + "x" + b;
        }

        /// <summary>
        /// True while media is loaded and has not ended, paused included; at the end the state
        /// turns IDLE. Music that waits for its stream turns MUSICBUFFERING, and MUSICPLAYING
        /// again when data comes.
        /// </summary>
        internal bool IsPlaying()
        {
            if (mediaState == MediaState.MUSICPLAYING || mediaState == MediaState.MUSICBUFFERING)
            {
                BASSActive active = Bass.BASS_ChannelIsActive(stream);
                if (active == BASSActive.BASS_ACTIVE_STOPPED)
                    mediaState = MediaState.IDLE;
                else
                    mediaState = active == BASSActive.BASS_ACTIVE_STALLED ? MediaState.MUSICBUFFERING : MediaState.MUSICPLAYING;
            }
            else if (mediaState == MediaState.VIDEOPLAYING && videoEnded)
            {
                mediaState = MediaState.IDLE;
            }
            return mediaState != MediaState.IDLE;
        }

        /// <summary>
        /// The length: milliseconds of video, seconds of music.
        /// </summary>
        internal long getTotalTime()
        {
            if (stream != 0)
                return (long)Bass.BASS_ChannelBytes2Seconds(stream, Bass.BASS_ChannelGetLength(stream));
            return videoPlayer.Length;
        }

        /// <summary>
        /// The time played: milliseconds of video, seconds of music.
        /// </summary>
        internal long elapsedTime()
        {
            if (stream != 0)
                return (long)Bass.BASS_ChannelBytes2Seconds(stream, Bass.BASS_ChannelGetPosition(stream));
            return videoPlayer.Time;
        }

        /// <summary>
        /// Seconds as minutes and seconds in one number for "{0:#0.00}": 125 gives 2.05.
        /// </summary>
        internal double FixTimespan(double seconds)
        {
            double s = Math.Floor(Math.Max(0, seconds));
            return Math.Floor(s / 60) + (s % 60) / 100;
        }

        internal void pause()
        {
            if (mediaState == MediaState.VIDEOPLAYING)
                videoPlayer.Pause();
            else if (mediaState == MediaState.MUSICPLAYING || mediaState == MediaState.MUSICBUFFERING)
                Bass.BASS_ChannelPause(stream);
            else
                return;
            pausedState = mediaState;
            mediaState = MediaState.PAUSED;
        }

        internal void resume()
        {
            if (mediaState != MediaState.PAUSED)
                return;
            if (pausedState == MediaState.VIDEOPLAYING)
                videoPlayer.Play();
            else
                Bass.BASS_ChannelPlay(stream, false);
            mediaState = pausedState;
        }

        internal void stop()
        {
            stopMedia();
            mediaState = MediaState.IDLE;
            playingDVD = false;
        }

        // Frees the music channel, stops the video and hides the info of what played.
        private void stopMedia()
        {
            if (stream != 0)
            {
                Bass.BASS_ChannelStop(stream);
                Bass.BASS_StreamFree(stream);
                stream = 0;
            }
            videoPlayer.Stop();
            hideInfo();
        }

        /// <summary>
        /// Moves to a fraction 0..1 of the length.
        /// </summary>
        internal void seek(double fraction)
        {
            if (stream != 0)
                Bass.BASS_ChannelSetPosition(stream, fraction * Bass.BASS_ChannelBytes2Seconds(stream, Bass.BASS_ChannelGetLength(stream)));
            else
                videoPlayer.Position = (float)fraction;
        }

        /// <summary>
        /// Jumps seconds ahead, or back when negative.
        /// </summary>
        internal void jump(int seconds)
        {
            if (stream != 0)
                Bass.BASS_ChannelSetPosition(stream, Math.Max(0, Bass.BASS_ChannelBytes2Seconds(stream, Bass.BASS_ChannelGetPosition(stream)) + seconds));
            else
                videoPlayer.Time = videoPlayer.Time + seconds * 1000;
        }

        /// <summary>
        /// The volume 0..100, kept for what plays next.
        /// </summary>
        internal void setVolume(int volume)
        {
            this.volume = Math.Max(0, Math.Min(100, volume));
            if (stream != 0)
                Bass.BASS_ChannelSetAttribute(stream, BASSAttribute.BASS_ATTRIB_VOL, this.volume / 100f);
            videoPlayer.Volume = this.volume;
        }

        /// <summary>
        /// Shows the info panel of what plays: music or video.
        /// </summary>
        internal void showInfo()
        {
            if (stream != 0)
                musicInfoPanel.Show();
            else if (mediaState != MediaState.IDLE)
                videoInfoPanel.Show();
        }

        internal void hideInfo()
        {
            musicInfoPanel.Hide();
            videoInfoPanel.Hide();
        }
    }
}
