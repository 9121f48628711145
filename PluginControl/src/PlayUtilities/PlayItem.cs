/*
 * Holds one playable entry's metadata and state flags, and derives a display title from artist,
 * track, a stored title or the file name.
 */
using System.Drawing;

namespace PlayUtilities {
    public class PlayItem {
        public bool stream = false;
        public bool buffer = false;
        public bool check = false;
        public bool playing = false;
        string ptitle = "";
        public string artist = "";
        public string album = "";
        public string track = "";
        public string time = "";
        public string filename = "";
        public string description = "";     // description goes here
        public string subtitle = "";        // subtitle goes here
        public Bitmap cover;
        public bool isVideo = false;
        public string coverFileName = "";
        public string title {
            get {
                // The first non-empty source wins: artist and track are joined only when both are
                // set, e.g. artist "A" with track "B" gives "A - B", while artist "A" alone falls
                // through to the stored title and then filename.
                if (artist.Length > 0 && track.Length > 0) {
                    return artist + " - " + track;
                } else if (track.Length > 0) {
                    return track;
                } else if (ptitle.Length > 0) {
                    return ptitle;
                } else {
                    return filename;
                }
            }
            // Only fills the fallback, so a value set here is not read back while track is
            // non-empty.
            set {
                ptitle = value;
            }
        }

        public PlayItem() {
        }
    }
}
