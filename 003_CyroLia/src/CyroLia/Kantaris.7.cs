using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyroLia
{
    // Playback: the transport, opening files and folders, drag and drop, and the info panels.
    public partial class Kantaris
    {
        private void play() {
        }

        private void pause() {
        }

        private void stop() {
        }

        private void skipForward() {
        }

        private void skipBackward() {
        }

        private void fastforward() {
        }

        private void rewind() {
        }

        private void playlistToggle() {
        }

        private void infoToggle() {
        }

        private void updateControls() {
        }

        private void openFolder() {
        }

        private void searchFolder(string path) {
        }

        private void controlPanel_SeekChange(object sender, double position) {
        }

        private void controlPanel_VolumeChange(object sender, int volume) {
        }

        private void controlPanel_PlayEvent(object sender, EventArgs e) {
        }

        private void controlPanel_PauseEvent(object sender, EventArgs e) {
        }

        private void controlPanel_StopEvent(object sender, EventArgs e) {
        }

        private void controlPanel_SkipForward(object sender, EventArgs e) {
        }

        private void controlPanel_SkipBackward(object sender, EventArgs e) {
        }

        private void controlPanel_fastForward(object sender, EventArgs e) {
        }

        private void controlPanel_rewind(object sender, EventArgs e) {
        }

        private void controlPanel_ShowPlaylist(object sender, EventArgs e) {
        }

        private void controlPanel_HidePlaylist(object sender, EventArgs e) {
        }

        private void controlPanel_ShowInfoEvent(object sender, EventArgs e) {
        }

        private void controlPanel_HideInfoEvent(object sender, EventArgs e) {
        }

        private void outputWindow_PlayEvent(object sender, EventArgs e) {
        }

        private void Kantaris_DragEnter(object sender, DragEventArgs e) {
        }

        private void Kantaris_DragDrop(object sender, DragEventArgs e) {
        }

        private void dirSearch_DoWork(object sender, DoWorkEventArgs e) {
        }

        private void dirSearch_ProgressChanged(object sender, ProgressChangedEventArgs e) {
        }

        private void dirSearch_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
        }

        private void timerMusicInfo_Tick(object sender, EventArgs e) {
        }

        private void timerVideoInfo_Tick(object sender, EventArgs e) {
        }
    }
}
