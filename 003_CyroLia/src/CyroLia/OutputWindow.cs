using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using PlayUtilities;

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

        public OutputWindow()
        {
            backPanel.Dock = DockStyle.Fill;
            backPanel.BackColor = Color.Black;
            Controls.Add(backPanel);
        }

        internal void load(PlayItem item)
        {
        }

        internal void playVideo(PlayItem item)
        {
        }

        internal bool IsPlaying()
        {
            return false;
        }

        internal long getTotalTime()
        {
            return 0;
        }

        internal long elapsedTime()
        {
            return 0;
        }

        internal double FixTimespan(double seconds)
        {
            return 0;
        }

        internal void setContextMenu(bool menuOpen)
        {
        }
    }
}
