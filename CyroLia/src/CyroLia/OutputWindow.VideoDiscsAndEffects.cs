using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PlayUtilities;
using Declarations.Players;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Cd;
using Un4seen.Bass.AddOn.Vis;

namespace CyroLia
{
    // Video size, aspect, crop, chapters, DVD navigation, audio CD, equalizer and visualizations.
    public partial class OutputWindow
    {
        // The video area (backPanel) fills the window while stretched to fit; otherwise it is the
        // video's picture times sizeFactor, centred above the panels along the bottom.
        private bool stretchedToFit = true;
        private double sizeFactor = 1;
        private bool sizing;
        internal VisualizationControl vis = new VisualizationControl();
        // The folder of the visualizations, one folder each, as the main form lists them.
        internal string visPath = Application.StartupPath + "\\Vis\\";
        // The equalizer's bands on the music channel, one effect a band.
        private int[] eqEffects = new int[0];

        /// <summary>
        /// Called by the constructor: the adjustment and equalizer panels along the bottom, the
        /// visualization over the video area, and their events.
        /// </summary>
        private void initVideo()
        {
            BackColor = Color.Black;
            videoProperties.Dock = DockStyle.Bottom;
            videoProperties.Visible = false;
            Controls.Add(videoProperties);
            equalizer.Dock = DockStyle.Bottom;
            equalizer.Visible = false;
            Controls.Add(equalizer);
            vis.Dock = DockStyle.Fill;
            vis.Visible = false;
            backPanel.Controls.Add(vis);

            videoProperties.BrightnessEvent += new VideoProperties.BrightnessEventDelegate(videoProperties_BrightnessEvent);
            videoProperties.ContrastEvent += new VideoProperties.ContrastEventDelegate(videoProperties_ContrastEvent);
            videoProperties.HueEvent += new VideoProperties.HueEventDelegate(videoProperties_HueEvent);
            videoProperties.SaturationEvent += new VideoProperties.SaturationEventDelegate(videoProperties_SaturationEvent);
            foreach (EQSlider slider in equalizer.sliders)
                slider.ValueChanged += new EventHandler(equalizer_ValueChanged);
            PlayEvent += new PlayEventDelegate(OutputWindow_PlayEvent);
            Layout += new LayoutEventHandler(OutputWindow_Layout);
        }

        /// <summary>
        /// New media: music gets the equalizer's bands and the chosen visualization, video its size.
        /// </summary>
        private void OutputWindow_PlayEvent(object sender, EventArgs e)
        {
            eqEffects = new int[equalizer.sliders.Length];
            if (stream != 0)
            {
                for (int i = 0; i < eqEffects.Length; i++)
                {
                    eqEffects[i] = Bass.BASS_ChannelSetFX(stream, BASSFXType.BASS_FX_DX8_PARAMEQ, 0);
                    setBand(i);
                }
            }
            vis._stream = stream;
            vis.Visible = vis.plugin != 0 && stream != 0;
            updateVideoSize();
        }

        private void OutputWindow_Layout(object sender, LayoutEventArgs e)
        {
            updateVideoSize();
        }

        internal void setVideoSize(double factor)
        {
            stretchedToFit = false;
            sizeFactor = factor;
            updateVideoSize();
        }

        internal void videoStretchedToFit()
        {
            stretchedToFit = true;
            updateVideoSize();
        }

        /// <summary>
        /// Lays out the video area: the window's space while stretched to fit or while no video
        /// with a known picture plays, otherwise the picture's size times the factor, centred.
        /// </summary>
        internal void updateVideoSize()
        {
            if (sizing)
                return;
            sizing = true;
            Size size = videoSize(videoPlayer.VideoWidth, videoPlayer.VideoHeight, sizeFactor);
            if (stretchedToFit || stream != 0 || mediaState == MediaState.IDLE || size.IsEmpty)
            {
                if (backPanel.Dock != DockStyle.Fill)
                {
                    backPanel.Dock = DockStyle.Fill;
                    backPanel.BringToFront();
                }
            }
            else
            {
                Rectangle area = ClientRectangle;
                foreach (Control c in Controls)
                    if (c != backPanel && c.Visible && c.Dock == DockStyle.Bottom)
                        area.Height -= c.Height;
                backPanel.Dock = DockStyle.None;
                // behind the panels, which stay on top of a picture larger than the window
                backPanel.SendToBack();
                backPanel.Bounds = new Rectangle(area.X + (area.Width - size.Width) / 2, area.Y + (area.Height - size.Height) / 2, size.Width, size.Height);
            }
            sizing = false;
            // placed again from the final bounds: while they are set the panel's screen place is the old one
            backPanel_SizeChanged(backPanel, EventArgs.Empty);
        }

        /// <summary>
        /// The picture's size times the factor, rounded; empty when the picture's size is unknown.
        /// </summary>
        private static Size videoSize(int width, int height, double factor)
        {
            if (width <= 0 || height <= 0)
                return Size.Empty;
            return new Size((int)Math.Round(width * factor), (int)Math.Round(height * factor));
        }

        /// <summary>
        /// "w:h"; any other text (Standard) leaves the video's own aspect ratio.
        /// </summary>
        internal void setAspectRatio(string ratio)
        {
            videoPlayer.AspectRatio = ratio.Contains(":") ? ratio : "";
        }

        /// <summary>
        /// Crops the picture to "w:h"; any other text (Standard) shows it whole.
        /// </summary>
        internal void setCrop(string ratio)
        {
            videoPlayer.CropGeometry = ratio.Contains(":") ? ratio : "";
        }

        // The adjustments are 0..1 with 0.5 leaving the picture as it is: brightness, contrast and
        // saturation 0..2, hue -180..180 degrees.
        private void videoProperties_BrightnessEvent(object sender, EventArgs e)
        {
            videoPlayer.Adjust.Enabled = true;
            videoPlayer.Adjust.Brightness = (float)(videoProperties.brightnessProcentage * 2);
        }

        private void videoProperties_ContrastEvent(object sender, EventArgs e)
        {
            videoPlayer.Adjust.Enabled = true;
            videoPlayer.Adjust.Contrast = (float)(videoProperties.contrastProcentage * 2);
        }

        private void videoProperties_HueEvent(object sender, EventArgs e)
        {
            videoPlayer.Adjust.Enabled = true;
            videoPlayer.Adjust.Hue = (float)((videoProperties.hueProcentage - 0.5) * 360);
        }

        private void videoProperties_SaturationEvent(object sender, EventArgs e)
        {
            videoPlayer.Adjust.Enabled = true;
            videoPlayer.Adjust.Saturation = (float)(videoProperties.saturationProcentage * 2);
        }

        /// <summary>
        /// The chapters of the DVD that plays; other media have none.
        /// </summary>
        internal int getChapters()
        {
            return playingDVD ? videoPlayer.ChapterCount : 0;
        }

        internal void setChapter(int index)
        {
            videoPlayer.Chapter = index;
        }

        internal void DvdNavUp()
        {
            dvdNavigate(NavigationMode.Up);
        }

        internal void DvdNavDown()
        {
            dvdNavigate(NavigationMode.Down);
        }

        internal void DvdNavLeft()
        {
            dvdNavigate(NavigationMode.Left);
        }

        internal void DvdNavRight()
        {
            dvdNavigate(NavigationMode.Right);
        }

        internal void DvdNavActivate()
        {
            dvdNavigate(NavigationMode.Activate);
        }

        private void dvdNavigate(NavigationMode mode)
        {
            if (playingDVD)
                videoPlayer.Navigate(mode);
        }

        /// <summary>
        /// The root folders of the disc drives.
        /// </summary>
        internal string[] getDiscDrives()
        {
            List<string> roots = new List<string>();
            string root;
            while ((root = BassCd.BASS_CD_GetDriveRoot(roots.Count)) != null)
                roots.Add(root);
            return roots.ToArray();
        }

        /// <summary>
        /// The audio engine's number of the drive at the root ("X:\"), when it holds an audio CD;
        /// -1 otherwise.
        /// </summary>
        internal int getAudioCDDrive(string drive)
        {
            string[] roots = getDiscDrives();
            for (int i = 0; i < roots.Length; i++)
            {
                if (string.Equals(roots[i].TrimEnd('\\', '/'), drive.TrimEnd('\\', '/'), StringComparison.OrdinalIgnoreCase) && BassCd.BASS_CD_GetTracks(i) > 0)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// The track files (.cda) of the audio CD in the drive.
        /// </summary>
        internal string[] getCDTracks(int drive)
        {
            List<string> tracks = new List<string>();
            string file;
            while ((file = BassCd.BASS_CD_GetTrackFile(drive, tracks.Count)) != null)
                tracks.Add(file);
            return tracks.ToArray();
        }

        /// <summary>
        /// The track of the drive's CD that the file is, or -1.
        /// </summary>
        internal int getCDTrack(int drive, string filename)
        {
            string[] tracks = getCDTracks(drive);
            for (int i = 0; i < tracks.Length; i++)
                if (string.Equals(tracks[i], filename, StringComparison.OrdinalIgnoreCase))
                    return i;
            return -1;
        }

        /// <summary>
        /// Plays a track of the audio CD in the drive as music.
        /// </summary>
        internal void loadCD(PlayItem item, int drive, int track)
        {
            stopMedia();
            stream = BassCd.BASS_CD_StreamCreate(drive, track, BASSFlag.BASS_DEFAULT);
            if (stream == 0)
            {
                mediaState = MediaState.IDLE;
                return;
            }
            playItem = item;
            musicInfoPanel.setItem(item, "");
            Bass.BASS_ChannelSetAttribute(stream, BASSAttribute.BASS_ATTRIB_VOL, volume / 100f);
            Bass.BASS_ChannelPlay(stream, false);
            mediaState = MediaState.MUSICPLAYING;
            if (MusicInfoEvent != null)
                MusicInfoEvent(this, item);
            mediaStarted();
        }

        internal void showEqualizer()
        {
            equalizer.Show();
        }

        private void equalizer_ValueChanged(object sender, EventArgs e)
        {
            setBand(Array.IndexOf(equalizer.sliders, sender));
        }

        // Gives the band's effect on the music channel the slider's gain in dB.
        private void setBand(int band)
        {
            if (band < 0 || band >= eqEffects.Length || eqEffects[band] == 0)
                return;
            Bass.BASS_FXSetParameters(eqEffects[band], new BASS_DX8_PARAMEQ(Equalizer.centers[band], 12f, equalizer.sliders[band].Value));
        }

        /// <summary>
        /// Starts the visualization in the folder of that name under Vis beside the program on the
        /// music; a name without a folder there (Disable) leaves none running.
        /// </summary>
        internal void SelectVis(string name)
        {
            clearVis();
            int plugin = BassVis.BASS_SONIQUEVIS_CreateVis(visPath + name, "", backPanel.Width, backPanel.Height);
            if (plugin == 0)
                return;
            vis.plugin = plugin;
            vis._stream = stream;
            vis.Visible = stream != 0;
            vis.start();
        }

        internal void clearVis()
        {
            vis.stop();
            vis.Hide();
            if (vis.plugin != 0)
                BassVis.BASS_SONIQUEVIS_Free(vis.plugin);
            vis.plugin = 0;
        }
    }
}
