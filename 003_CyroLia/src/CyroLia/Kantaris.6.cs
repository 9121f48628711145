using System;
using System.Windows.Forms;
using Microsoft.VisualBasic.ApplicationServices;

namespace CyroLia
{
    // The window: configuration, menus of the title bar, activation, fullscreen mouse and a
    // second launch.
    public partial class Kantaris
    {
        private void loadConfig() {
        }

        private void loadKeyMap() {
        }

        private void tabsControl_MenuPlayEvent(object sender, EventArgs e) {
        }

        private void tabsControl_MenuControlsEvent(object sender, EventArgs e) {
        }

        private void tabsControl_MenuAudioEvent(object sender, EventArgs e) {
        }

        private void tabsControl_MenuVideoEvent(object sender, EventArgs e) {
        }

        private void tabsControl_MenuSubtitlesEvent(object sender, EventArgs e) {
        }

        private void tabsControl_MenuEqualizerEvent(object sender, EventArgs e) {
        }

        private void tabsControl_MenuVisualizationEvent(object sender, EventArgs e) {
        }

        private void tabsControl_MenuHelpEvent(object sender, EventArgs e) {
        }

        private void tabsControl_MenuChaptersEvent(object sender, EventArgs e) {
        }

        private void controlPanel_ShowSettingsEvent(object sender, EventArgs e) {
        }

        private void settingsShow() {
        }

        private void opt_FormClosed(object sender, FormClosedEventArgs e) {
        }

        private void aboutShow() {
        }

        private void mouseCheck_Tick(object sender, EventArgs e) {
        }

        private void Kantaris_Activated(object sender, EventArgs e) {
        }

        private void Kantaris_Deactivate(object sender, EventArgs e) {
        }

        private void Kantaris_Shown(object sender, EventArgs e) {
        }

        private void Kantaris_LocationChanged(object sender, EventArgs e) {
        }

        private void controlPanel_VisibleChanged(object sender, EventArgs e) {
        }

        internal void NextInstance(StartupNextInstanceEventArgs e) {
        }
    }
}
