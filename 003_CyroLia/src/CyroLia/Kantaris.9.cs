using System;

namespace CyroLia
{
    // Streams, tracks, aspect, crop and chapters of what plays, and the disc drives.
    public partial class Kantaris
    {
        /// <summary>
        /// Hears the video's next audio track, after the last the first again.
        /// </summary>
        private void cycleAudio() {
            System.Collections.ArrayList streams = outputWindow.getAudioStreamsinVideo();
            if (streams.Count == 0)
                return;
            audioIndex = (audioIndex + 1) % streams.Count;
            outputWindow.setAudioStream(audioIndex);
        }

        /// <summary>
        /// Shows the video's next subtitle track, after the last the first again; none is shown
        /// at first, so the first press shows the first track.
        /// </summary>
        private void cycleSubtitles() {
            System.Collections.ArrayList subs = outputWindow.getSubinVideo();
            if (subs.Count == 0)
                return;
            subIndex %= subs.Count;
            outputWindow.setSubTrack(subIndex);
            subIndex++;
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
