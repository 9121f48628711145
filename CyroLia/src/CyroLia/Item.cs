using System.Drawing;

namespace CyroLia
{
    /// <summary>
    /// One row of a kantarisList. PlaylistGDI draws artist on the left and time in the right
    /// column; rows with an image also draw downloads, rating and trackTitle in columns.
    /// </summary>
    public class Item
    {
        public string artist;
        public string trackTitle;
        public string time;
        public string downloads;
        public string rating;
        public Image image;
        // The default text colour, the one PlaylistGDI.markPositions resets rows to.
        public Color color = Color.FromArgb(137, 143, 162);
        public bool playing;
        public bool selected;
        // Set by PlaylistGDI.SelectedItems to the row's position.
        public int Index;

        public Item(string artist, string trackTitle, string time)
        {
            this.artist = artist;
            this.trackTitle = trackTitle;
            this.time = time;
        }
    }
}
