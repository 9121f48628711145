using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace CyroLia.Tests {
    [Collection("WinForms")]
    public class PlaylistTests {
        // What the rows show.
        static string[] titles(playlistcontrol pc) {
            return pc.kantarisList1.Items.Select(i => i.artist.Trim()).ToArray();
        }

        static string[] files(playlistcontrol pc) {
            return Enumerable.Range(0, pc.count).Select(i => { pc.playIndex(i); return pc.getCurrent().filename; }).ToArray();
        }

        [Fact]
        public void SavedM3uLoadsBackAndNamesBesideTheListResolve() {
            string dir = RarTests.folder();
            var pc = new playlistcontrol();
            string[] wavs = new[] { "a", "b", "c" }.Select(n => Path.Combine(dir, n + ".wav")).ToArray();
            foreach (string f in wavs) { File.WriteAllBytes(f, RarTests.wav(1)); pc.add(f); }
            pc.save(Path.Combine(dir, "list.m3u"));
            File.WriteAllText(Path.Combine(dir, "hand.m3u"), "#EXTM3U\n#EXTINF:1,Bee\nb.wav\n");
            var loaded = new playlistcontrol();
            loaded.load(Path.Combine(dir, "list.m3u"));
            loaded.load(Path.Combine(dir, "hand.m3u"));
            Assert.Equal(new[] { "a", "b", "c", "Bee" }, titles(loaded));
            Assert.Equal(wavs.Concat(new[] { wavs[1] }), files(loaded));
        }

        [Fact]
        public void PlaylistOpenedAsMediaIsReplacedByItsEntriesWithTitles() {
            string dir = RarTests.folder();
            string pls = Path.Combine(dir, "l.pls"), asx = Path.Combine(dir, "l.asx"), xspf = Path.Combine(dir, "l.xspf");
            File.WriteAllText(pls, "[playlist]\nFile1=http://127.0.0.1/one.mp3\nTitle1=One\nLength1=10\nFile2=/m/two.wav\nTitle2=Two\nNumberOfEntries=2\n");
            File.WriteAllText(asx, "<asx version=\"3.0\">\n<entry>\n<title>Three</title>\n<author>Band</author>\n<ref href=\"http://127.0.0.1/three.mp3\"/>\n</entry>\n</asx>\n");
            File.WriteAllText(xspf, "<?xml version=\"1.0\"?>\n<playlist version=\"1\" xmlns=\"http://xspf.org/ns/0/\"><trackList>" +
                "<track><location>file:///m/four.ogg</location><title>Four</title></track></trackList></playlist>");
            var pc = new playlistcontrol();
            // As the main form does for a playlist file opened as media: its row gives way to its entries.
            pc.add(pls);
            pc.updateList();
            pc.remove(pc.count - 1);
            pc.loadPLS(pls);
            pc.loadASX(File.ReadAllText(asx), false);
            pc.loadXSPF(xspf);
            Assert.Equal(new[] { "One", "Two", "Band - Three", "Four" }, titles(pc));
            Assert.Equal(new[] { "http://127.0.0.1/one.mp3", "/m/two.wav", "http://127.0.0.1/three.mp3", "file:///m/four.ogg" }, files(pc));
        }

        [Fact]
        public void TagPassReadsThePlayTimeOfAWav() {
            string f = Path.Combine(RarTests.folder(), "tone.wav");
            File.WriteAllBytes(f, RarTests.wav(3));
            var pc = new playlistcontrol();
            pc.add(f);
            pc.updateTags();
            for (int i = 0; i < 200 && pc.getCurrent().time == ""; i++) Thread.Sleep(50);
            Assert.Equal("0:03", pc.getCurrent().time);
        }
    }
}
