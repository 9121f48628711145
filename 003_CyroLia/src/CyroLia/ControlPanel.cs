using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyroLia
{
    /// <summary>
    /// The skinned bottom panel: transport buttons, seek and volume bars, the track title and the
    /// two times. Skin rectangles are in the skin's coordinates and are mapped relative to the
    /// background rectangle.
    /// </summary>
    public class ControlPanel : UserControl
    {
        internal enum ButtonState
        {
            STANDARD = 0,
            HOVER = 1,
            PRESSED = 2,
            ACTIVE = 3,
            ACTIVEHOVER = 4,
            ACTIVEPRESSED = 5
        }

        public delegate void OpenEventDelegate(object sender, EventArgs e);
        public event OpenEventDelegate OpenEvent;
        public delegate void SeekChangeDelegate(object sender, double position);
        public event SeekChangeDelegate SeekChange;
        public delegate void VolumeChangeDelegate(object sender, int volume);
        public event VolumeChangeDelegate VolumeChange;
        public delegate void ShowPlaylistDelegate(object sender, EventArgs e);
        public event ShowPlaylistDelegate ShowPlaylist;
        public delegate void HidePlaylistDelegate(object sender, EventArgs e);
        public event HidePlaylistDelegate HidePlaylist;
        public delegate void PlayEventDelegate(object sender, EventArgs e);
        public event PlayEventDelegate PlayEvent;
        public delegate void PauseEventDelegate(object sender, EventArgs e);
        public event PauseEventDelegate PauseEvent;
        public delegate void StopEventDelegate(object sender, EventArgs e);
        public event StopEventDelegate StopEvent;
        public delegate void SkipForwardDelegate(object sender, EventArgs e);
        public event SkipForwardDelegate SkipForward;
        public delegate void SkipBackwardDelegate(object sender, EventArgs e);
        public event SkipBackwardDelegate SkipBackward;
        public delegate void ShowInfoEventDelegate(object sender, EventArgs e);
        public event ShowInfoEventDelegate ShowInfoEvent;
        public delegate void HideInfoEventDelegate(object sender, EventArgs e);
        public event HideInfoEventDelegate HideInfoEvent;
        public delegate void ShowSettingsEventDelegate(object sender, EventArgs e);
        public event ShowSettingsEventDelegate ShowSettingsEvent;
        public delegate void fastForwardDelegate(object sender, EventArgs e);
        public event fastForwardDelegate fastForward;
        public delegate void rewindDelegate(object sender, EventArgs e);
        public event rewindDelegate rewind;

        internal Image deco1Image = new Bitmap(1, 1);
        internal Image deco2Image = new Bitmap(1, 1);
        internal Image dragImage = new Bitmap(1, 1);
        internal Image ejectHImage = new Bitmap(1, 1);
        internal Image ejectImage = new Bitmap(1, 1);
        internal Image ejectPImage = new Bitmap(1, 1);
        internal Image fastforwardHImage = new Bitmap(1, 1);
        internal Image fastforwardImage = new Bitmap(1, 1);
        internal Image fastforwardPImage = new Bitmap(1, 1);
        internal Image infoAHImage = new Bitmap(1, 1);
        internal Image infoAImage = new Bitmap(1, 1);
        internal Image infoAPImage = new Bitmap(1, 1);
        internal Image infoHImage = new Bitmap(1, 1);
        internal Image infoImage = new Bitmap(1, 1);
        internal Image infoPImage = new Bitmap(1, 1);
        internal Image muteIconImage = new Bitmap(1, 1);
        internal Image playAHImage = new Bitmap(1, 1);
        internal Image playAImage = new Bitmap(1, 1);
        internal Image playAPImage = new Bitmap(1, 1);
        internal Image playHImage = new Bitmap(1, 1);
        internal Image playImage = new Bitmap(1, 1);
        internal Image playPImage = new Bitmap(1, 1);
        internal Image playlistAHImage = new Bitmap(1, 1);
        internal Image playlistAImage = new Bitmap(1, 1);
        internal Image playlistAPImage = new Bitmap(1, 1);
        internal Image playlistHImage = new Bitmap(1, 1);
        internal Image playlistImage = new Bitmap(1, 1);
        internal Image playlistPImage = new Bitmap(1, 1);
        internal Image rewindHImage = new Bitmap(1, 1);
        internal Image rewindImage = new Bitmap(1, 1);
        internal Image rewindPImage = new Bitmap(1, 1);
        internal Image sSplitterImage = new Bitmap(1, 1);
        internal Image screenBackImage = new Bitmap(1, 1);
        internal Image screenBackLeft = new Bitmap(1, 1);
        internal Image screenBackMiddle = new Bitmap(1, 1);
        internal Image screenBackRight = new Bitmap(1, 1);
        internal Image seekBack = new Bitmap(1, 1);
        internal Image seekHandle = new Bitmap(1, 1);
        internal Image seekLBack = new Bitmap(1, 1);
        internal Image seekRBack = new Bitmap(1, 1);
        internal Image seekleftprog = new Bitmap(1, 1);
        internal Image seekprogress = new Bitmap(1, 1);
        internal Image settingsAHImage = new Bitmap(1, 1);
        internal Image settingsAImage = new Bitmap(1, 1);
        internal Image settingsAPImage = new Bitmap(1, 1);
        internal Image settingsHImage = new Bitmap(1, 1);
        internal Image settingsImage = new Bitmap(1, 1);
        internal Image settingsPImage = new Bitmap(1, 1);
        internal Image skipBHImage = new Bitmap(1, 1);
        internal Image skipBImage = new Bitmap(1, 1);
        internal Image skipBPImage = new Bitmap(1, 1);
        internal Image skipFHImage = new Bitmap(1, 1);
        internal Image skipFImage = new Bitmap(1, 1);
        internal Image skipFPImage = new Bitmap(1, 1);
        internal Image stopHImage = new Bitmap(1, 1);
        internal Image stopImage = new Bitmap(1, 1);
        internal Image stopPImage = new Bitmap(1, 1);
        internal Image volback = new Bitmap(1, 1);
        internal Image volbback = new Bitmap(1, 1);
        internal Image volhandle = new Bitmap(1, 1);
        internal Image volleftprog = new Bitmap(1, 1);
        internal Image volprogress = new Bitmap(1, 1);
        internal Image voltback = new Bitmap(1, 1);
        internal Image volumeImage = new Bitmap(1, 1);

        internal Rectangle deco1Rect;
        internal Rectangle deco2Rect;
        internal Rectangle dragRect;
        internal Rectangle ejectHRect;
        internal Rectangle ejectPRect;
        internal Rectangle ejectRect;
        internal Rectangle fastforwardHRect;
        internal Rectangle fastforwardPRect;
        internal Rectangle fastforwardRect;
        internal Rectangle infoAHRect;
        internal Rectangle infoAPRect;
        internal Rectangle infoARect;
        internal Rectangle infoHRect;
        internal Rectangle infoPRect;
        internal Rectangle infoRect;
        internal Rectangle muteIconRect;
        internal Rectangle playAHRect;
        internal Rectangle playAPRect;
        internal Rectangle playARect;
        internal Rectangle playHRect;
        internal Rectangle playPRect;
        internal Rectangle playRect;
        internal Rectangle playlistAHRect;
        internal Rectangle playlistAPRect;
        internal Rectangle playlistARect;
        internal Rectangle playlistHRect;
        internal Rectangle playlistPRect;
        internal Rectangle playlistRect;
        internal Rectangle rewindHRect;
        internal Rectangle rewindPRect;
        internal Rectangle rewindRect;
        internal Rectangle sSplitterRect;
        internal Rectangle screenBackRect;
        internal Rectangle seekBackRect;
        internal Rectangle seekHandleRect;
        internal Rectangle seekprogressRect;
        internal Rectangle settingsAHRect;
        internal Rectangle settingsAPRect;
        internal Rectangle settingsARect;
        internal Rectangle settingsHRect;
        internal Rectangle settingsPRect;
        internal Rectangle settingsRect;
        internal Rectangle skipBHRect;
        internal Rectangle skipBPRect;
        internal Rectangle skipBRect;
        internal Rectangle skipFHRect;
        internal Rectangle skipFPRect;
        internal Rectangle skipFRect;
        internal Rectangle stopHRect;
        internal Rectangle stopPRect;
        internal Rectangle stopRect;
        internal Rectangle timePRect;
        internal Rectangle timeRRect;
        internal Rectangle titleRect;
        internal Rectangle volBackRect;
        internal Rectangle volumeHandleRect;
        internal Rectangle volumeProgressRect;
        internal Rectangle volumeRect;

        internal Font timePFont = new Font("Arial", 11, FontStyle.Bold, GraphicsUnit.Pixel);
        internal Font timeRFont = new Font("Arial", 11, FontStyle.Bold, GraphicsUnit.Pixel);
        internal Font titleFont = new Font("Arial", 11, FontStyle.Bold, GraphicsUnit.Pixel);

        internal string titleText = "";
        internal string timePText = "";
        internal string timeRText = "";
        internal ButtonState playlistState = ButtonState.STANDARD;
        internal ButtonState ejectState = ButtonState.STANDARD;
        internal ButtonState playState = ButtonState.STANDARD;

        Image backImage = new Bitmap(1, 1);
        Rectangle backRect;

        public ControlPanel()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        internal void setBackground(Bitmap image, Rectangle rect)
        {
            backImage = image;
            backRect = rect;
            Invalidate();
        }

        internal void setFullscreen(bool full)
        {
        }

        internal void setProgress(double progress)
        {
        }

        internal void volumeChange(int change)
        {
        }
    }
}
