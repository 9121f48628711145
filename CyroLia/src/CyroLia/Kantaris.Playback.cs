using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using CyroLia.GUI;

namespace CyroLia
{
    // Playback: the transport, opening files and folders, drag and drop, and the info panels.
    public partial class Kantaris
    {
        // Seconds that jump ahead and jump back move.
        private const int jumpStep = 10;
        // What a folder search puts in the playlist: the media files of the open dialog's filter.
        private static readonly string[] mediaExtensions = { ".asf", ".avi", ".a52", ".aac", ".ac3", ".dts",
            ".divx", ".dv", ".flac", ".flv", ".gxf", ".m1v", ".m2v", ".m2ts", ".m4a", ".m4p", ".m4v", ".mkv",
            ".mov", ".mp1", ".mp2", ".mp3", ".mp4", ".mpeg", ".mpg", ".mts", ".mxf", ".oga", ".ogg", ".ogm",
            ".ogv", ".ogx", ".ps", ".rm", ".rmvb", ".ts", ".vob", ".wmv", ".mka", ".mod", ".oma", ".spx",
            ".wav", ".wma", ".xm", ".mid", ".midi" };
        // The info button is on: the info panel stays shown.
        private bool infoShown;
        // The playlist index where the files of the running folder search start.
        private int folderIndex;

        /// <summary>
        /// Resumes what is paused; with nothing playing, plays the playlist's current track.
        /// </summary>
        private void play() {
            if (outputWindow.mediaState == OutputWindow.MediaState.PAUSED)
            {
                outputWindow.resume();
                controlPanel.playState = ControlPanel.ButtonState.ACTIVE;
                timerUpdate.Start();
                updateControls();
            }
            else if (!outputWindow.IsPlaying())
            {
                if (!playlistcontrol1.isEmpty())
                {
                    playlistcontrol1.playIndex(playlistcontrol1.getCurrentIndex());
                }
                else
                {
                    controlPanel.playState = ControlPanel.ButtonState.STANDARD;
                    updateControls();
                }
            }
        }

        /// <summary>
        /// The update timer runs on: paused media counts as playing, so no track is skipped.
        /// </summary>
        private void pause() {
            outputWindow.pause();
            controlPanel.playState = ControlPanel.ButtonState.STANDARD;
            updateControls();
        }

        /// <summary>
        /// Stops playback and resets the progress and times; the title stays.
        /// </summary>
        private void stop() {
            timerUpdate.Stop();
            outputWindow.stop();
            outputWindow.removeSub();
            outputWindow.clearVis();
            controlPanel.playState = ControlPanel.ButtonState.STANDARD;
            controlPanel.setProgress(0);
            controlPanel.timePText = string.Format("{0:#0.00}", 0.0);
            controlPanel.timeRText = "";
            updateControls();
            outputWindow.ContextMenuStrip = contextMenuStrip;
            tabsControl.playState = TabsControl.PlayState.IDLE;
            stopToolStripMenuItem.Enabled = false;
            nextToolStripMenuItem.Enabled = false;
            previousToolStripMenuItem.Enabled = false;
            jumpAheadToolStripMenuItem.Enabled = false;
            jumpBackToolStripMenuItem.Enabled = false;
            tabsControl.Invalidate();
        }

        private void skipForward() {
            playlistcontrol1.nextTrack();
        }

        private void skipBackward() {
            playlistcontrol1.prevTrack();
        }

        private void fastforward() {
            outputWindow.jump(jumpStep);
        }

        private void rewind() {
            outputWindow.jump(-jumpStep);
        }

        private void playlistToggle() {
            if (splitContainer.Panel2Collapsed)
                playlistShow();
            else
                playlistHide();
        }

        private void infoToggle() {
            if (infoShown)
            {
                controlPanel.infoState = ControlPanel.ButtonState.STANDARD;
                controlPanel_HideInfoEvent(this, EventArgs.Empty);
            }
            else
            {
                controlPanel.infoState = ControlPanel.ButtonState.ACTIVE;
                controlPanel_ShowInfoEvent(this, EventArgs.Empty);
            }
            updateControls();
        }

        private void updateControls() {
            controlPanel.Invalidate();
        }

        private void openFolder() {
            fileForm = new FileForm();
            fileForm.Show();
            fileForm.TopMost = true;
            // A cancelled dialog returns null.
            string path = fileForm.openFolder();
            fileForm.Close();
            if (fullScreen)
            {
                TopMost = true;
            }
            if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
                searchFolder(path);
        }

        /// <summary>
        /// Puts the media files under the folder in the playlist, searched in the background.
        /// </summary>
        private void searchFolder(string path) {
            if (dirSearch.IsBusy)
                return;
            dirPath = path;
            folderIndex = playlistcontrol1.count;
            dirSearch.WorkerReportsProgress = true;
            dirSearch.RunWorkerAsync(path);
        }

        private void dirSearch_DoWork(object sender, DoWorkEventArgs e) {
            List<string> files = new List<string>();
            foreach (string file in Directory.GetFiles((string)e.Argument, "*", SearchOption.AllDirectories))
            {
                if (Array.IndexOf(mediaExtensions, Path.GetExtension(file).ToLower()) >= 0)
                    files.Add(file);
            }
            files.Sort(StringComparer.OrdinalIgnoreCase);
            foreach (string file in files)
                dirSearch.ReportProgress(0, file);
        }

        private void dirSearch_ProgressChanged(object sender, ProgressChangedEventArgs e) {
            playlistcontrol1.add((string)e.UserState);
        }

        /// <summary>
        /// Shows the playlist and, as fileHandler does for a file, plays the folder's first file
        /// when the list already had tracks (into an empty list the first add plays it).
        /// </summary>
        private void dirSearch_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            playlistcontrol1.updateList();
            playlistcontrol1.updateTags();
            playlistShow();
            if (folderIndex > 0 && playlistcontrol1.count > folderIndex)
                playlistcontrol1.playIndex(folderIndex);
        }

        private void controlPanel_SeekChange(object sender, double position) {
            outputWindow.seek(position);
        }

        private void controlPanel_VolumeChange(object sender, int volume) {
            outputWindow.setVolume(volume);
        }

        private void controlPanel_PlayEvent(object sender, EventArgs e) {
            play();
        }

        private void controlPanel_PauseEvent(object sender, EventArgs e) {
            pause();
        }

        private void controlPanel_StopEvent(object sender, EventArgs e) {
            stop();
        }

        private void controlPanel_SkipForward(object sender, EventArgs e) {
            skipForward();
        }

        private void controlPanel_SkipBackward(object sender, EventArgs e) {
            skipBackward();
        }

        private void controlPanel_fastForward(object sender, EventArgs e) {
            fastforward();
        }

        private void controlPanel_rewind(object sender, EventArgs e) {
            rewind();
        }

        private void controlPanel_ShowPlaylist(object sender, EventArgs e) {
            playlistShow();
        }

        private void controlPanel_HidePlaylist(object sender, EventArgs e) {
            playlistHide();
        }

        private void controlPanel_ShowInfoEvent(object sender, EventArgs e) {
            infoShown = true;
            outputWindow.showInfo();
        }

        private void controlPanel_HideInfoEvent(object sender, EventArgs e) {
            infoShown = false;
            outputWindow.hideInfo();
        }

        /// <summary>
        /// Playback started: its title shows, the update timer runs, the play button shows pause,
        /// and the info panel of what plays shows for the info timer's while.
        /// </summary>
        private void outputWindow_PlayEvent(object sender, EventArgs e) {
            controlPanel.titleText = outputWindow.playItem.title;
            controlPanel.playState = ControlPanel.ButtonState.ACTIVE;
            updateControls();
            timerUpdate.Start();
            timerMusicInfo.Stop();
            timerVideoInfo.Stop();
            outputWindow.showInfo();
            if (outputWindow.mediaState == OutputWindow.MediaState.VIDEOPLAYING)
            {
                timerVideoInfo.Start();
                // The video's own subtitle and audio tracks go into their menus.
                videoUpdate();
            }
            else
                timerMusicInfo.Start();
        }

        private void Kantaris_DragEnter(object sender, DragEventArgs e) {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
        }

        private void Kantaris_DragDrop(object sender, DragEventArgs e) {
            string[] paths = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            if (paths != null)
                openArguments(paths);
        }

        private void timerMusicInfo_Tick(object sender, EventArgs e) {
            timerMusicInfo.Stop();
            if (!infoShown)
                outputWindow.musicInfoPanel.Hide();
        }

        private void timerVideoInfo_Tick(object sender, EventArgs e) {
            timerVideoInfo.Stop();
            if (!infoShown)
                outputWindow.videoInfoPanel.Hide();
        }
    }
}
