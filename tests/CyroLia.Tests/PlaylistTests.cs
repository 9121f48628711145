/*
 * Checks playlistcontrol's list handling without a form: saving and loading m3u files, the
 * background tag pass, moves and drag drops, ASX parsing and shuffle, along with ListScroller's
 * wheel. Stored tracks are read from the private tracksList field and shown rows from
 * kantarisList1's items, so a test can compare the stored order with what is displayed. The move,
 * drop, ASX and shuffle tests use file names that do not exist on disk, since they need no tags or
 * playback. Private handlers and fields are reached by reflection with the hidden flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PlayUtilities;
using Xunit;

namespace CyroLia.Tests {
    public class PlaylistTests {
        // What the rows show.
        static string[] titles(playlistcontrol pc) {
            // Row text is trimmed before it is compared.
            return pc.kantarisList1.Items.Select(i => i.artist.Trim()).ToArray();
        }

        static string[] files(playlistcontrol pc) {
            // Each playIndex call changes the current track, so calling this leaves the last track
            // current.
            return Enumerable.Range(0, pc.count).Select(i => { pc.playIndex(i); return pc.getCurrent().filename; }).ToArray();
        }

        [Fact]
        public void SavedM3uLoadsBackAndNamesBesideTheListResolve() {
            string dir = MediaFiles.Folder();
            var pc = new playlistcontrol();
            string[] wavs = new[] { "a", "b", "c" }.Select(n => MediaFiles.Wav(Path.Combine(dir, n + ".wav"), 1)).ToArray();
            foreach (string f in wavs) pc.add(f);
            pc.save(Path.Combine(dir, "list.m3u"));
            // The hand-written list names b.wav without a folder, and the test expects it to
            // resolve beside the list to wavs[1]. Its EXTINF title, Bee, is shown instead of the
            // file name.
            File.WriteAllText(Path.Combine(dir, "hand.m3u"), "#EXTM3U\n#EXTINF:1,Bee\nb.wav\n");
            var loaded = new playlistcontrol();
            loaded.load(Path.Combine(dir, "list.m3u"));
            // A second load appends to the first rather than replacing it, giving four tracks.
            loaded.load(Path.Combine(dir, "hand.m3u"));
            Assert.Equal(new[] { "a", "b", "c", "Bee" }, titles(loaded));
            Assert.Equal(wavs.Concat(new[] { wavs[1] }), files(loaded));
        }

        [Fact]
        public void TagPassReadsThePlayTimeOfAWav() {
            string f = MediaFiles.Wav(Path.Combine(MediaFiles.Folder(), "tone.wav"), 3);
            var pc = new playlistcontrol();
            pc.add(f);
            pc.updateTags();
            // The tag pass runs in the background, so this polls for up to 200 × 50 ms = 10 s for
            // the time to be filled in.
            for (int i = 0; i < 200 && pc.getCurrent().time == ""; i++) Thread.Sleep(50);
            Assert.Equal("0:03", pc.getCurrent().time);
        }

        const BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;

        static List<PlayItem> tracks(playlistcontrol pc) {
            return (List<PlayItem>)typeof(playlistcontrol).GetField("tracksList", hidden).GetValue(pc);
        }

        static void wheel(Control c, int delta) {
            // OnMouseWheel is protected on Control, so it is invoked through reflection. A delta
            // of -120 is one notch downward.
            typeof(Control).GetMethod("OnMouseWheel", hidden).Invoke(c, new object[] { new MouseEventArgs(MouseButtons.None, 0, 5, 5, delta) });
        }

        [Fact]
        public void ScrollerWheelIsIgnoredBeforeItIsDrawnAndNeverGivesANegativeRow() {
            var scroller = new ListScroller();
            var rows = new List<int>();
            scroller.UpdateEvent += rows.Add;
            wheel(scroller, -120);
            // Before drawScroller has run, a wheel turn raises no UpdateEvent.
            Assert.Empty(rows);
            // Three rows where eight fit: scrolling down stays at the first row.
            scroller.drawScroller(3, 8, 0, true);
            wheel(scroller, -120);
            // With three rows and room for eight, the last top row by subtraction would be 3 - 8 =
            // -5. The expected row is 0.
            Assert.Equal(new[] { 0 }, rows);
        }

        [Fact]
        public void MovingATrackFromAfterThePlayingOneToBeforeItKeepsItPlaying() {
            var pc = new playlistcontrol();
            foreach (string n in new[] { "a", "b", "c" }) pc.add(n + ".wav");
            pc.updateList();
            pc.playIndex(1);
            var played = new List<string>();
            pc.PlayEvent += (s, pi) => played.Add(pi.filename);
            // c moves from index 2 to index 0 while b plays at index 1, which pushes b to index 2.
            // b has to stay current, and c must not be played.
            pc.move(2, 0);
            Assert.Equal(new[] { "c.wav", "a.wav", "b.wav" }, tracks(pc).Select(t => t.filename));
            Assert.Equal("b.wav", pc.getCurrent().filename);
            Assert.DoesNotContain("c.wav", played);
        }

        [Fact]
        public void SelectedTracksDroppedAfterThemselvesLandBeforeTheDropRow() {
            var pc = new playlistcontrol();
            foreach (string n in new[] { "a", "b", "c" }) pc.add(n + ".wav");
            pc.updateList();
            MethodInfo drop = typeof(playlistcontrol).GetMethod("kantarisList1_DragEvent", hidden);
            // The last two of three dropped on the third.
            pc.kantarisList1.Items[1].selected = pc.kantarisList1.Items[2].selected = true;
            pc.kantarisList1.playlistGDI1.moveEndIndex = 2;
            // moveEndIndex is the drop row. Rows 1 and 2 dropped onto row 2 leave the order as it
            // was.
            drop.Invoke(pc, new object[] { null, EventArgs.Empty });
            Assert.Equal(new[] { "a", "b", "c" }, titles(pc));
            // The first dropped on the third.
            pc.kantarisList1.Items[0].selected = true;
            pc.kantarisList1.playlistGDI1.moveEndIndex = 2;
            // Row 0 dropped on row 2 lands before that row, giving b, a, c rather than putting a
            // after c.
            drop.Invoke(pc, new object[] { null, EventArgs.Empty });
            Assert.Equal(new[] { "b", "a", "c" }, titles(pc));
        }

        [Fact]
        public void TagPassTagsEveryTrackWhileTracksAreRemoved() {
            string dir = MediaFiles.Folder();
            var pc = new playlistcontrol();
            // Lengths of 1 and 2 seconds in turn, so a track given its neighbour's tags shows.
            for (int i = 0; i < 60; i++) pc.add(MediaFiles.Wav(Path.Combine(dir, i + ".wav"), 1 + i % 2));
            // Copies the PlayItem objects before the pass, so later checks go by object and not by
            // position in the changing list.
            PlayItem[] items = tracks(pc).ToArray();
            pc.updateTags();
            // Waits up to 400 × 5 ms for item 10 to be tagged, so that remove(0) lands while the
            // pass is under way.
            for (int i = 0; i < 400 && items[10].time == ""; i++) Thread.Sleep(5);
            pc.remove(0);
            for (int i = 0; i < 200 && items.Any(t => t.time == ""); i++) Thread.Sleep(50);
            // Item 0 expects "0:01" and item 1 "0:02". This includes the removed first track,
            // which is still held in the items array.
            Assert.Equal(items.Select((t, i) => "0:0" + (1 + i % 2)), items.Select(t => t.time));
        }

        [Fact]
        public void AsxWithUpperCaseTagsLoads() {
            var pc = new playlistcontrol();
            pc.loadASX("<ASX VERSION=\"3.0\">\n<ENTRY>\n<TITLE>Song</TITLE>\n<REF HREF=\"http://radio.example/a.mp3\"/>\n</ENTRY>\n</ASX>\n", false);
            Assert.Equal(new[] { "http://radio.example/a.mp3" }, tracks(pc).Select(t => t.filename));
            Assert.Equal(new[] { "Song" }, titles(pc));
        }

        [Fact]
        public void PreviousInShuffleAfterTracksWereAddedToAnEmptyList() {
            var pc = new playlistcontrol();
            // Shuffle is turned on while the list is empty, and only afterwards are three tracks
            // added.
            typeof(playlistcontrol).GetMethod("shuffleToolStripMenuItem_Click", hidden).Invoke(pc, new object[] { null, EventArgs.Empty });
            foreach (string n in new[] { "x", "y", "z" }) pc.add(n + ".wav");
            pc.updateList();
            Assert.True(pc.prevTrack());
            // The track chosen by going back has to be one of the listed tracks.
            Assert.Contains(pc.getCurrent(), tracks(pc));
        }
    }
}
