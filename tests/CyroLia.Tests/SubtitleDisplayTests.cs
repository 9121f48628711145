/*
 * Drives the running main form through MainFormFixture to check how subtitles behave over a paused
 * video: cues appear at their times, the menu toggle and the overlay's stacking follow them,
 * offsets typed into or picked from the sync panel shift them, and the online search lists only
 * the files matching the playing video. The helpers reach the private SubDisplayer of the
 * OutputWindow by reflection. `shown` reports the overlay text, `waitFor` pumps the message loop
 * until a condition holds, and `playAt` waits for playback before pausing and seeking, so every
 * check starts from a known time. A last test pins the movie hash of a fixed byte pattern.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace CyroLia.Tests {
    public class SubtitleDisplayTests {
        /// <summary>
        /// Private instance members, used to read the displayer's fields that have no public
        /// accessor.
        /// </summary>
        const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;

        // The text over the video, null when none shows.
        static string shown(OutputWindow ow) {
            SubDisplayer d = (SubDisplayer)typeof(OutputWindow).GetField("subDisplayer", flags).GetValue(ow);
            // line2Text is read only when the private clearText flag is false; a set flag counts
            // as no text, whatever line2Text holds.
            return (bool)typeof(SubDisplayer).GetField("clearText", flags).GetValue(d) ? null : d.line2Text;
        }

        static void waitFor(MainFormFixture f, Func<bool> done) {
            // The condition is tested before each pump, so a condition already true costs no pump;
            // after 100 pumps the assertion below turns a timeout into a plain failure.
            for (int i = 0; i < 100 && !done(); i++)
                f.Pump();
            Assert.True(done());
        }

        // The video plays from the command line and is paused at ms.
        static OutputWindow playAt(MainFormFixture f, long ms) {
            var ow = f.Get<OutputWindow>("outputWindow");
            // Pause and seek are issued only once the player reports VIDEOPLAYING, so the test
            // never seeks a video that has not started.
            waitFor(f, () => ow.mediaState == OutputWindow.MediaState.VIDEOPLAYING);
            ow.pause();
            // Time is in milliseconds: 5000 puts the playhead inside the 4–6 s cue of the first
            // test, and 2000 inside the 1–3 s cue of the second.
            ow.videoPlayer.Time = ms;
            return ow;
        }

        [Fact]
        public void FileSubtitleShowsAtItsTimesTogglesAndFollowsTypedAndPickedOffsets() {
            string dir = MediaFiles.Folder();
            string video = MediaFiles.Avi(Path.Combine(dir, "film.avi"), 600, 10);
            string srt = Path.Combine(dir, "film.srt"), text = Path.Combine(dir, "notes.srt");
            // Two SubRip cues, "one" from 4 to 6 s and "two" from 6 to 8 s; a playhead at 5 s
            // falls in the first.
            File.WriteAllText(srt, "1\r\n00:00:04,000 --> 00:00:06,000\r\none\r\n\r\n2\r\n00:00:06,000 --> 00:00:08,000\r\ntwo\r\n");
            // A file with no cue lines, to show that an unreadable subtitle leaves nothing on
            // screen.
            File.WriteAllText(text, "not a subtitle\r\n");
            MainFormFixture.Run(f => {
                OutputWindow ow = playAt(f, 5000);
                var toggle = f.Get<ToolStripMenuItem>("toggleSubsToolStripMenuItem");
                string show = f.Get<string>("showSubtitles"), hide = f.Get<string>("hideSubtitles");

                // Loading the unreadable file keeps the toggle offering to show subtitles and puts
                // no text over the video.
                ow.setSubtitle(text);
                f.Pump();
                Assert.Equal(show, toggle.Text);
                Assert.Null(shown(ow));

                // A valid file makes the 5 s cue appear and switches the toggle to its hide
                // caption.
                ow.setSubtitle(srt);
                waitFor(f, () => shown(ow) == "one");
                Assert.Equal(hide, toggle.Text);
                // Each click flips the displayer's permHide flag along with the caption, and a
                // second click restores both.
                toggle.PerformClick();
                Assert.Equal(show, toggle.Text);
                Assert.True(((SubDisplayer)typeof(OutputWindow).GetField("subDisplayer", flags).GetValue(ow)).permHide);
                toggle.PerformClick();
                Assert.Equal(hide, toggle.Text);

                // An open menu of the form lies over the overlay, which is topmost again after.
                var overlay = (Form)typeof(SubDisplayer).GetField("alphaForm", flags).GetValue(typeof(OutputWindow).GetField("subDisplayer", flags).GetValue(ow));
                var menu = f.Get<ContextMenuStrip>("contextMenuStrip");
                menu.Show(f.Form, 10, 10);
                Assert.False(overlay.TopMost);
                menu.Close();
                // The pump lets the close of the menu be handled before TopMost is read again.
                f.Pump();
                Assert.True(overlay.TopMost);

                // A typed offset of +2 s shows the lines 2 s later: none at 5 s.
                f.Get<ToolStripMenuItem>("syncSubtitlesToolStripMenuItem").PerformClick();
                SyncPanel sync = ow.subSyncPanel;
                Assert.True(sync.Visible);
                TimeUpDown time = (TimeUpDown)typeof(SyncPanel).GetField("timeUpDown1", flags).GetValue(sync);
                // "2" is read as 2 seconds, the same way "-2,5" reads as -2500 ms in
                // SubtitleTests. Both cues then move 2 s later, to 6–8 s and 8–10 s, so nothing is
                // due at 5 s.
                time.Text = "2";
                System.Drawing.Rectangle button = sync.syncRect, back = sync.backRect;
                // The sync button's rectangle is moved from backRect's coordinates into the
                // panel's by subtracting backRect's origin, then shifted a further 20 px left
                // before its centre is clicked.
                f.Click(sync, MainFormFixture.Center(new System.Drawing.Rectangle(button.X - back.X - 20, button.Y - back.Y, button.Width, button.Height)));
                waitFor(f, () => shown(ow) == null);

                // Picking "two" (from 6 s) while 5 s plays: it shows now, 1 s earlier.
                sync.kantarisList1.setPlaying(new System.Drawing.Point(5, 25));
                // Cue "two" starts at 6000 while the playhead stands at 5000, so the picked offset
                // is 5000 − 6000 = −1000 and replaces the typed +2000; "two" then spans 5–7 s and
                // shows at once.
                Assert.Equal(-1000, time.GetTotalMilliseconds());
                waitFor(f, () => shown(ow) == "two");
            }, video);
            // The folder is removed only after Run has returned, once the form no longer holds the
            // video or subtitle files.
            Directory.Delete(dir, true);
        }

        [Fact]
        public void OnlineSearchListsTheFilesOfThePlayingVideoAndTheChosenOneShows() {
            string dir = MediaFiles.Folder();
            string video = MediaFiles.Avi(Path.Combine(dir, "clip.avi"), 600, 10);
            // The local web server serves dir, so the subtitle files and their index live under
            // its subtitles folder.
            Directory.CreateDirectory(Path.Combine(dir, "subtitles"));
            File.WriteAllText(Path.Combine(dir, "subtitles", "film.eng.srt"), "1\r\n00:00:01,000 --> 00:00:03,000\r\nHello\r\n");
            File.WriteAllText(Path.Combine(dir, "subtitles", "other.eng.srt"), "1\r\n00:00:01,000 --> 00:00:03,000\r\nOther\r\n");
            // Each index line holds, tab-separated: file name, hash, size, language and title.
            // Only the first line carries the hash and byte length of the playing video; the
            // second has a hash and a size of 1000 that match nothing here, so a search by this
            // video must leave it out.
            File.WriteAllText(Path.Combine(dir, "subtitles", "index.txt"),
                "film.eng.srt\t" + OutputWindow.movieHash(video) + "\t" + new FileInfo(video).Length + "\teng\tFilm\n" +
                "other.eng.srt\t0123456789abcdef\t1000\teng\tOther\n");
            var server = new WebStandIn.WebServer(dir);
            // The proxy is process-wide, so the old one is kept and restored in the finally block
            // even when the test fails.
            IWebProxy old = WebRequest.DefaultWebProxy;
            // The port returned by Start becomes the proxy port, so every web request of the
            // player goes to the local server.
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", server.Start(0));
            try {
                MainFormFixture.Run(f => {
                    // Paused at 2 s, inside the 1–3 s cue of the file that should be found.
                    OutputWindow ow = playAt(f, 2000);
                    f.Get<ToolStripMenuItem>("onlineSubtitlesToolStripMenuItem").PerformClick();
                    kantarisList list = ow.subsPanel.kantarisList1;
                    waitFor(f, () => list.Items.Count > 0);
                    // Assert.Single proves that the entry with the non-matching hash and size was
                    // filtered out.
                    Assert.Equal("film.eng.srt", Assert.Single(list.Items).trackTitle);
                    // Picking the listed row loads that file: its cue appears, and the search
                    // panel is hidden.
                    list.setPlaying(new System.Drawing.Point(5, 5));
                    waitFor(f, () => shown(ow) == "Hello");
                    Assert.False(ow.subsPanel.Visible);
                }, video);
            } finally {
                WebRequest.DefaultWebProxy = old;
                server.Stop();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void MovieHashIsTheSizePlusTheWordsOfTheFirstAndLast64KiB() {
            string path = Path.GetTempFileName();
            // 150001 bytes is more than 2 × 65536 = 131072, so a leading and a trailing 64 KiB
            // block of this file do not overlap; the odd length means the file does not end on a
            // whole 8-byte word.
            byte[] b = new byte[150001];
            for (int i = 0; i < b.Length; i++)
                b[i] = (byte)((i * 31 + 7) % 251);
            File.WriteAllBytes(path, b);
            Assert.Equal("c83cb221960da288", OutputWindow.movieHash(path));
            File.Delete(path);
        }
    }
}
