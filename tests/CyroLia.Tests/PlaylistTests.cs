using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace CyroLia.Tests {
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
            string dir = MediaFiles.Folder();
            var pc = new playlistcontrol();
            string[] wavs = new[] { "a", "b", "c" }.Select(n => MediaFiles.Wav(Path.Combine(dir, n + ".wav"), 1)).ToArray();
            foreach (string f in wavs) pc.add(f);
            pc.save(Path.Combine(dir, "list.m3u"));
            File.WriteAllText(Path.Combine(dir, "hand.m3u"), "#EXTM3U\n#EXTINF:1,Bee\nb.wav\n");
            var loaded = new playlistcontrol();
            loaded.load(Path.Combine(dir, "list.m3u"));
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
            for (int i = 0; i < 200 && pc.getCurrent().time == ""; i++) Thread.Sleep(50);
            Assert.Equal("0:03", pc.getCurrent().time);
        }
    }
}
