using System;
using System.Drawing;

namespace System.Windows.Forms
{
    /// <summary>
    /// An entry of an ImageCombo: its text, the index of its image in the combo's ImageList (-1 for
    /// none) and its own text colour (Transparent means the combo's colour).
    /// </summary>
    public class ImageComboItem
    {
        public string Text = "";
        public int ImageIndex = -1;
        public Color ForeColor = Color.FromKnownColor(KnownColor.Transparent);

        // The combo's edit area shows the selected item through ToString.
        public override string ToString()
        {
            return Text;
        }
    }
}
