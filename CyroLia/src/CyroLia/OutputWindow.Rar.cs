using System;
using PlayUtilities;

namespace CyroLia
{
    // RAR archives opened as media.
    public partial class OutputWindow
    {
        // The archive being opened, kept while its dialog is up, and the item it came as.
        private RarControl rarControl;
        private PlayItem rarItem;

        /// <summary>
        /// Opens a .rar through RarControl and returns true; false for any other file. A stored
        /// archive plays from inside, as the video engine reads it; a compressed one is extracted
        /// with the RAR dialog, and RAREvent then hands the RarControl with the folder on.
        /// </summary>
        private bool openRar(PlayItem item)
        {
            if (!item.filename.ToLower().EndsWith(".rar"))
                return false;
            rarItem = item;
            rarControl = new RarControl();
            rarControl.NoExtractionEvent += new RarControl.NoExtractionEventDelegate(rarControl_NoExtractionEvent);
            rarControl.ExtractionCompleteEvent += new RarControl.ExtractionCompleteEventDelegate(rarControl_ExtractionCompleteEvent);
            rarControl.OpenRarFile(item.filename);
            return true;
        }

        private void rarControl_NoExtractionEvent(object sender, EventArgs e)
        {
            playVideo(new PlayItem() { filename = ((RarControl)sender).compressedFile, title = rarItem.title });
        }

        private void rarControl_ExtractionCompleteEvent(object sender, EventArgs e)
        {
            if (RAREvent != null)
                RAREvent(sender, null);
        }
    }
}
