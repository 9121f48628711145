using System;
using System.IO;
using System.Windows.Forms;
using PlayUtilities;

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

        /// <summary>
        /// The next aspect ratio of the menu, after the last Standard again.
        /// </summary>
        private void cycleAspect() {
            aspIndex = (aspIndex + 1) % aspectRatioToolStripMenuItem.DropDownItems.Count;
            aspectRatioClicked(aspectRatioToolStripMenuItem.DropDownItems[aspIndex], EventArgs.Empty);
        }

        /// <summary>
        /// The next crop mode of the menu, after the last Standard again.
        /// </summary>
        private void cycleCrop() {
            cropIndex = (cropIndex + 1) % cropModesToolStripMenuItem.DropDownItems.Count;
            cropModesClicked(cropModesToolStripMenuItem.DropDownItems[cropIndex], EventArgs.Empty);
        }

        private void cropModesClicked(object sender, EventArgs e) {
            ToolStripItem item = (ToolStripItem)sender;
            // As in aspectRatioClicked, a decimal ratio loses its point and gains "00": "2.35:1"
            // becomes "235:100".
            if (item.Text.Contains("."))
            {
                outputWindow.setCrop(item.Text.Replace(".", "") + "00");
            }
            else
            {
                outputWindow.setCrop(item.Text);
            }
        }

        private void chaptersClicked(object sender, EventArgs e) {
            ToolStripItem item = (ToolStripItem)sender;
            // The item can belong to either menu; its position is the chapter.
            int index = chaptersToolStripMenuItem.DropDownItems.IndexOf(item);
            if (index < 0)
            {
                index = chaptersContextMenuStrip.Items.IndexOf(item);
            }
            outputWindow.setChapter(index);
        }

        /// <summary>
        /// Plays the DVD in the first disc drive that holds one, as a drive picked in the playlist.
        /// </summary>
        private void openDVD() {
            foreach (string drive in outputWindow.getDiscDrives())
            {
                if (!Directory.Exists(drive))
                    continue;
                // Video_TS in any case, as Windows finds it (a disc has VIDEO_TS)
                foreach (string dir in Directory.GetDirectories(drive))
                {
                    if (Path.GetFileName(dir).Equals("Video_TS", StringComparison.OrdinalIgnoreCase))
                    {
                        outputWindow.load(new PlayItem() { filename = "dvd://" + drive.TrimEnd('\\', '/') });
                        outputWindow.backPanel.DoubleClick -= new System.EventHandler(this.outputWindow_DoubleClick);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Plays the audio CD in the first disc drive that holds one.
        /// </summary>
        private void openCD() {
            foreach (string drive in outputWindow.getDiscDrives())
            {
                int cdDrive = outputWindow.getAudioCDDrive(drive);
                if (cdDrive >= 0)
                {
                    audioCD(cdDrive);
                    return;
                }
            }
        }

        /// <summary>
        /// Plays the audio CD in the drive: the playlist's current track when it is one of the
        /// disc's (a .cda file picked in the list comes here), otherwise the disc's tracks join the
        /// playlist and its first plays.
        /// </summary>
        private void audioCD(int drive) {
            PlayItem current = playlistcontrol1.getCurrent();
            int track = current == null ? -1 : outputWindow.getCDTrack(drive, current.filename);
            if (track >= 0)
            {
                outputWindow.loadCD(current, drive, track);
                return;
            }
            string[] tracks = outputWindow.getCDTracks(drive);
            if (tracks.Length == 0)
                return;
            // The first file added to an empty list plays at once.
            bool empty = playlistcontrol1.isEmpty();
            int first = playlistcontrol1.count;
            for (int i = 0; i < tracks.Length; i++)
            {
                playlistcontrol1.add(new PlayItem() { filename = tracks[i], title = "Track " + (i + 1) });
            }
            playlistcontrol1.updateList();
            playlistShow();
            if (!empty)
                playlistcontrol1.playIndex(first);
            // The .cda path finds the drive from a path that starts "X:"; where a drive has no
            // letter the track is played here.
            current = playlistcontrol1.getCurrent();
            track = outputWindow.getCDTrack(drive, current.filename);
            if (outputWindow.playItem != current && track >= 0)
                outputWindow.loadCD(current, drive, track);
        }
    }
}
