using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using PlayUtilities;
using Xunit;

namespace CyroLia.Tests {
    public class StreamsTests {
        // Pumps the form until the condition holds or five seconds have passed.
        static void until(MainFormFixture f, Func<bool> done) {
            for (var sw = Stopwatch.StartNew(); !done() && sw.ElapsedMilliseconds < 5000; )
                f.Pump();
        }

        static string[] rows(playlistcontrol pc) {
            return pc.kantarisList1.Items.Select(i => i.artist.Trim()).ToArray();
        }

        [Fact]
        public void StreamPlaysAndABufferedOneIsCopiedToTheTempFolderAndPlaysFromThereWithItsFigure() {
            // The GUID in the name keeps the temp-folder copy's path unique, so a file left by an
            // earlier run cannot satisfy the checks.
            string data = MediaFiles.Folder(), name = "long" + Guid.NewGuid().ToString("N") + ".wav";
            Directory.CreateDirectory(Path.Combine(data, "media", "media.example"));
            string served = MediaFiles.Wav(Path.Combine(data, "media", "media.example", name), 40);
            MediaFiles.Avi(Path.Combine(data, "media", "media.example", "clip.avi"), 30, 10);
            var server = new WebStandIn.WebServer(data);
            IWebProxy old = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", server.Start(0));
            try {
                MainFormFixture.Run(f => {
                    var pc = f.Get<playlistcontrol>("playlistcontrol1");
                    var ow = f.Get<OutputWindow>("outputWindow");
                    string url = "http://media.example/" + name;
                    pc.add(new PlayItem() { filename = url, stream = true });
                    // The test expects that adding a stream to the idle player starts it playing.
                    until(f, () => ow.mediaState == OutputWindow.MediaState.MUSICPLAYING);
                    Assert.Equal(url, ow.playItem.filename);

                    // As the trailers plug-in asks: a buffered stream.
                    pc.add(new PlayItem() { filename = url, stream = true, buffer = true });
                    pc.playIndex(1);
                    // The buffered copy is expected in a kantaris folder under the system temp
                    // path, keeping the served file's name.
                    string copy = Path.Combine(Path.GetTempPath(), "kantaris", name);
                    // Waits until the item being played is the local copy rather than the URL.
                    until(f, () => ow.playItem.filename != url && ow.mediaState == OutputWindow.MediaState.MUSICPLAYING);
                    Assert.Equal(copy, Path.GetFullPath(ow.playItem.filename));
                    until(f, () => !f.Get<System.ComponentModel.BackgroundWorker>("bufferWorker").IsBusy);
                    // Compared only once bufferWorker is idle, so the copy is complete.
                    Assert.Equal(File.ReadAllBytes(served), File.ReadAllBytes(copy));
                    until(f, () => f.Get<ControlPanel>("controlPanel").titleText.StartsWith("buffering:"));
                    // The figure is the served file's length / 10485.76 / 10. For example, 1048576
                    // bytes gives 100, then 10, so "buffering:10". The expected text uses the
                    // double's default formatting, so the panel must format it the same way.
                    Assert.Equal("buffering:" + (new FileInfo(served).Length / 10485.76 / 10), f.Get<ControlPanel>("controlPanel").titleText);
                    // Deleting the copy keeps the temp folder from holding it for later runs.
                    File.Delete(copy);

                    // A video URL played at once goes to the video engine, which reads it.
                    pc.add(new PlayItem() { filename = "http://media.example/clip.avi", stream = true });
                    pc.playIndex(2);
                    until(f, () => ow.mediaState == OutputWindow.MediaState.VIDEOPLAYING && ow.elapsedTime() > 500);
                    Assert.Equal(OutputWindow.MediaState.VIDEOPLAYING, ow.mediaState);
                    Assert.Equal("http://media.example/clip.avi", ow.playItem.filename);
                    // The clip is expected to report a total length of 3000 ms.
                    Assert.Equal(3000, ow.getTotalTime());
                });
            } finally {
                WebRequest.DefaultWebProxy = old;
                server.Stop();
            }
        }

        [Fact]
        public void PlaylistFileOpenedAsMediaIsReplacedByItsEntries() {
            string dir = MediaFiles.Folder();
            string one = MediaFiles.Wav(Path.Combine(dir, "one.wav"), 1), two = MediaFiles.Wav(Path.Combine(dir, "two.wav"), 1);
            string pls = Path.Combine(dir, "l.pls"), asx = Path.Combine(dir, "l.asx"), xspf = Path.Combine(dir, "l.xspf");
            File.WriteAllText(pls, "[playlist]\nFile1=" + one + "\nTitle1=One\nNumberOfEntries=1\n");
            File.WriteAllText(asx, "<asx version=\"3.0\">\n<entry>\n<title>Two</title>\n<author>Band</author>\n<ref href=\"" + two + "\"/>\n</entry>\n</asx>\n");
            File.WriteAllText(xspf, "<?xml version=\"1.0\"?>\n<playlist version=\"1\" xmlns=\"http://xspf.org/ns/0/\"><trackList>" +
                "<track><location>file:///m/three.ogg</location><title>Three</title></track></trackList></playlist>");
            MainFormFixture.Run(f => {
                var pc = f.Get<playlistcontrol>("playlistcontrol1");
                // The first into an empty list, the others after it.
                foreach (string list in new[] { pls, asx, xspf })
                    f.Form.NextInstance(new Microsoft.VisualBasic.ApplicationServices.StartupNextInstanceEventArgs(new System.Collections.ObjectModel.ReadOnlyCollection<string>(new[] { list }), false));
                // The asx entry shows "author - title". The xspf track's file does not exist, but
                // its title is still listed.
                Assert.Equal(new[] { "One", "Band - Two", "Three" }, rows(pc));
                pc.playIndex(1);
                until(f, () => f.Get<OutputWindow>("outputWindow").mediaState == OutputWindow.MediaState.MUSICPLAYING);
                Assert.Equal(two, f.Get<OutputWindow>("outputWindow").playItem.filename);
            });
        }

        [Fact]
        public void StoredRarPlaysFromInsideCompressedOneIsExtractedAndPlayedAndKanIsUnzippedBeforePlaying() {
            string dir = MediaFiles.Folder();
            byte[] wav = WebStandIn.SampleMedia.Wav(8000, 1);
            string stored = Path.Combine(dir, "stored.rar"), packed = Path.Combine(dir, "packed.rar"), kan = Path.Combine(dir, "show.kan");
            // The last argument is false for the stored archive and true for the packed one.
            File.WriteAllBytes(stored, MediaFiles.Rar("a.wav", wav, false));
            File.WriteAllBytes(packed, MediaFiles.Rar("b.wav", wav, true));
            using (ZipArchive zip = new ZipArchive(File.Create(kan), ZipArchiveMode.Create))
                using (Stream s = zip.CreateEntry("show.wav").Open())
                    s.Write(wav, 0, wav.Length);
            MainFormFixture.Run(f => {
                var pc = f.Get<playlistcontrol>("playlistcontrol1");
                var ow = f.Get<OutputWindow>("outputWindow");
                pc.add(stored);
                until(f, () => ow.mediaState == OutputWindow.MediaState.VIDEOPLAYING);
                Assert.Equal(stored, ow.playItem.filename);
                // The stored archive plays with its own path as the file name, as video, with a
                // length of 1000 ms.
                Assert.Equal(1000, ow.getTotalTime());

                pc.add(packed);
                pc.updateList();
                pc.playIndex(1);
                f.Pump();
                // The packed archive opens a dialog, and the newest open RarDialog is taken as
                // that one.
                RarDialog dialog = Application.OpenForms.OfType<RarDialog>().Last();
                dialog.extract.PerformClick();
                until(f, () => ow.playItem.filename.EndsWith("b.wav"));
                // The wav is expected to be extracted into a folder named after the archive beside
                // it, and the row then reads "b".
                Assert.Equal(Path.Combine(dir, "packed", "b.wav"), Path.GetFullPath(ow.playItem.filename));
                Assert.Equal(new[] { "stored", "b" }, rows(pc));
                Assert.Equal(OutputWindow.MediaState.MUSICPLAYING, ow.mediaState);

                pc.add(kan);
                pc.updateList();
                pc.playIndex(2);
                // No pumping happens between playIndex and this check, so the .kan zip has to be
                // unpacked beside itself before playIndex returns.
                Assert.Equal(wav, File.ReadAllBytes(Path.Combine(dir, "show.wav")));
                Assert.Equal(kan, ow.playItem.filename);
                Assert.Equal(1000, ow.getTotalTime());
            });
        }

        [Fact]
        public void RepeatWrapsToTheFirstAndShuffleGoesThroughAListChangedSinceItWasOn() {
            var pc = new playlistcontrol();
            var menu = typeof(playlistcontrol).GetMethods(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            foreach (string n in new[] { "a", "b", "c" }) pc.add(n + ".wav");
            pc.updateList();
            pc.playIndex(2);
            // At the last track, with repeat off, there is no next track.
            Assert.False(pc.nextTrack());
            menu.Single(m => m.Name == "repeatToolStripMenuItem_Click").Invoke(pc, new object[] { null, EventArgs.Empty });
            Assert.True(pc.nextTrack());
            Assert.Equal("a.wav", pc.getCurrent().filename);

            menu.Single(m => m.Name == "shuffleToolStripMenuItem_Click").Invoke(pc, new object[] { null, EventArgs.Empty });
            // Shuffle is turned on first, and then the list is emptied and refilled with four
            // different tracks.
            pc.clear();
            foreach (string n in new[] { "x", "y", "z", "w" }) pc.add(n + ".wav");
            pc.updateList();
            // The order is made again with the new tracks, followed, and made anew at its end.
            Assert.True(pc.nextTrack());
            // Read after the first nextTrack, so it must hold the four new tracks and none of the
            // old ones.
            var order = (System.Collections.Generic.List<PlayItem>)typeof(playlistcontrol).GetField("shuffleList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(pc);
            Assert.Equal(new[] { "w.wav", "x.wav", "y.wav", "z.wav" }, order.Select(p => p.filename).OrderBy(p => p));
            // Starting after the current track's place in the order, each nextTrack has to return
            // exactly the next entry.
            for (int i = order.IndexOf(pc.getCurrent()) + 1; i < order.Count; i++) {
                Assert.True(pc.nextTrack());
                Assert.Same(order[i], pc.getCurrent());
            }
            Assert.True(pc.nextTrack());
        }

        [Fact]
        public void DamagedArchiveEndsExtractionWithAnErrorAndTheDialogCanTryAgain() {
            string dir = MediaFiles.Folder(), packed = Path.Combine(dir, "cut.rar");
            byte[] rar = MediaFiles.Rar("b.wav", WebStandIn.SampleMedia.Wav(8000, 1), true);
            // Cutting 2000 bytes from the end leaves a damaged archive.
            File.WriteAllBytes(packed, rar.Take(rar.Length - 2000).ToArray());
            var rc = new RarControl();
            int errors = 0, completed = 0;
            rc.ErrorEvent += (s, e) => errors++;
            rc.ExtractionCompleteEvent += (s, e) => completed++;
            rc.OpenRarFile(packed);
            RarDialog dialog = Application.OpenForms.OfType<RarDialog>().Last();
            try {
                dialog.extract.PerformClick();
                Assert.Equal(1, errors);
                Assert.Equal(0, completed);
                // After the error, the extract button and its group are enabled again, so another
                // attempt can be made.
                Assert.True(dialog.extract.Enabled && dialog.groupBox2.Enabled);
            } finally {
                // Closed in finally so that the dialog does not stay among the open forms after a
                // failure.
                dialog.Close();
            }
        }

        // Volume k (1-based) of a RAR 4 set of stored volumes written with ".partN.rar" names: the
        // archive header marks a volume (and the first one), the file header marks the parts
        // continued from and into the neighbours, and the end block says another volume follows.
        // A part's CRC is of its own data, the last one's of the whole file.
        static byte[] rarVolume(string name, byte[] data, int k, int n) {
            // Integer division gives contiguous slices that cover every byte. For 100 bytes and n
            // = 3: 0–33, 33–66 and 66–100.
            int from = data.Length * (k - 1) / n, to = data.Length * k / n;
            byte[] part = data.Skip(from).Take(to - from).ToArray();
            // The seven signature bytes start every volume, ahead of any block.
            var o = new System.Collections.Generic.List<byte> { 0x52, 0x61, 0x72, 0x21, 0x1a, 0x07, 0x00 };
            // The archive header's body is six zero bytes.
            rarBlock(o, 0x73, 0x0011 | (k == 1 ? 0x0100 : 0), new byte[6]);
            var h = new System.Collections.Generic.List<byte>();
            // The slice's length comes first, then the whole file's length.
            h.AddRange(BitConverter.GetBytes(part.Length));
            h.AddRange(BitConverter.GetBytes(data.Length));
            h.Add(0);
            // Cast to uint so that four bytes are written. Only the last volume's CRC covers the
            // whole data.
            h.AddRange(BitConverter.GetBytes((uint)rarCrc(k < n ? part : data)));
            h.AddRange(BitConverter.GetBytes(0x50210000));
            h.Add(20);
            h.Add(0x30);
            // The name length is written as two bytes, and the ASCII name follows it.
            h.AddRange(BitConverter.GetBytes((short)name.Length));
            h.AddRange(BitConverter.GetBytes(0x20));
            h.AddRange(System.Text.Encoding.ASCII.GetBytes(name));
            rarBlock(o, 0x74, 0x8000 | (k > 1 ? 0x01 : 0) | (k < n ? 0x02 : 0), h.ToArray());
            o.AddRange(part);
            rarBlock(o, 0x7b, 0x4000 | (k < n ? 0x01 : 0), new byte[0]);
            return o.ToArray();
        }

        /// <summary>
        /// Crc32 gives its value as a long, which the callers narrow.
        /// </summary>
        static long rarCrc(byte[] b) { var c = new ICSharpCode.SharpZipLib.Checksum.Crc32(); c.Update(b); return c.Value; }

        static void rarBlock(System.Collections.Generic.List<byte> o, byte type, int flags, byte[] rest) {
            var b = new System.Collections.Generic.List<byte> { type };
            b.AddRange(BitConverter.GetBytes((ushort)flags));
            // Seven bytes of fixed header: two for the CRC, one for the type, two for the flags
            // and two for the size. An empty rest, as in the end block, gives 7.
            b.AddRange(BitConverter.GetBytes((short)(7 + rest.Length)));
            b.AddRange(rest);
            // The low 16 bits of a CRC-32 over the block from its type byte onward are written in
            // front of the block.
            o.AddRange(BitConverter.GetBytes((short)rarCrc(b.ToArray())));
            o.AddRange(b);
        }

        [Fact]
        public void StoredVolumeSetIsHandedOnByItsFirstVolume() {
            string dir = MediaFiles.Folder();
            byte[] wav = WebStandIn.SampleMedia.Wav(8000, 1);
            string[] parts = Enumerable.Range(1, 3).Select(k => Path.Combine(dir, "clip.part" + k + ".rar")).ToArray();
            for (int k = 1; k <= 3; k++)
                File.WriteAllBytes(parts[k - 1], rarVolume("a.wav", wav, k, 3));
            // The set reads back whole.
            using (var archive = SharpCompress.Archives.Rar.RarArchive.Open(parts[0])) {
                var entry = archive.Entries.Single();
                var read = new MemoryStream();
                using (Stream s = entry.OpenEntryStream()) s.CopyTo(read);
                Assert.Equal(wav, read.ToArray());
            }
            var rc = new RarControl();
            string handed = null;
            // The test expects RarControl to raise NoExtractionEvent for a stored set, with
            // compressedFile pointing to the first volume.
            rc.NoExtractionEvent += (s, e) => handed = rc.compressedFile;
            rc.OpenRarFile(parts[0]);
            Assert.Equal(parts[0], handed);
        }

        [Fact]
        public void VolumeSetMissingAVolumeEndsExtractionWithAnError() {
            string dir = MediaFiles.Folder();
            byte[] wav = WebStandIn.SampleMedia.Wav(8000, 1);
            // Only volumes 1 and 3 are written, so the middle volume is absent.
            foreach (int k in new[] { 1, 3 })
                File.WriteAllBytes(Path.Combine(dir, "clip.part" + k + ".rar"), rarVolume("a.wav", wav, k, 3));
            var rc = new RarControl();
            int errors = 0, completed = 0;
            rc.ErrorEvent += (s, e) => errors++;
            rc.ExtractionCompleteEvent += (s, e) => completed++;
            rc.OpenRarFile(Path.Combine(dir, "clip.part1.rar"));
            RarDialog dialog = Application.OpenForms.OfType<RarDialog>().Last();
            try {
                dialog.extract.PerformClick();
                Assert.Equal(1, errors);
                Assert.Equal(0, completed);
            } finally {
                dialog.Close();
            }
        }
    }
}
