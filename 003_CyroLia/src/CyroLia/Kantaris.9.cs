using System;

namespace CyroLia
{
    // Streams, tracks, aspect, crop and chapters of what plays, and the disc drives.
    public partial class Kantaris
    {
        private void cycleAudio() {
        }

        private void cycleSubtitles() {
        }

        private void cycleAspect() {
        }

        private void cycleCrop() {
        }

        private void cropModesClicked(object sender, EventArgs e) {
        }

        private void chaptersClicked(object sender, EventArgs e) {
        }

        private void openDVD() {
        }

        private void openCD() {
        }

        private void audioCD(int drive) {
        }
    }
}
