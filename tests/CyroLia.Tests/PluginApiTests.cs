/*
 * Checks PluginMain's play event and PlayItem's title rules. A nested subclass calls
 * raisePlayEvent, so the test can see that the handler gets the plugin as sender and the same item
 * instance.
 */
using System.Collections.Generic;
using PlayUtilities;
using PluginControl;
using Xunit;

namespace CyroLia.Tests {
    public class PluginApiTests {
        class PlayingPlugin : PluginMain {
            public void play(PlayItem pi) { raisePlayEvent(pi); }
        }

        [Fact]
        public void PlayRequestReachesTheHandlerWithItsItem() {
            var plugin = new PlayingPlugin();
            var seen = new List<PlayItem>();
            plugin.PlayEvent += (sender, pi) => { Assert.Same(plugin, sender); seen.Add(pi); };
            var item = new PlayItem { filename = "http://www.apple.com/t.mov", stream = true, buffer = true };
            plugin.play(item);
            Assert.Same(item, Assert.Single(seen));
        }

        [Fact]
        public void TitleFollowsArtistTrackThenTitleThenFileName() {
            var pi = new PlayItem { filename = "/m/a.wav" };
            // With nothing else set, the title falls back to the file name.
            Assert.Equal("/m/a.wav", pi.title);
            pi.title = "Set";
            Assert.Equal("Set", pi.title);
            pi.artist = "A";
            Assert.Equal("Set", pi.title);
            pi.track = "B";
            // A set title wins over an artist alone. Artist and track together give "artist -
            // track", and with the artist cleared the track stands alone.
            Assert.Equal("A - B", pi.title);
            pi.artist = "";
            Assert.Equal("B", pi.title);
        }
    }
}
