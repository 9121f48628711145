/*
 * One undo-history snapshot: a subtitle together with its file name, file modification time,
 * format name and description, stamped when created.
 */
using System;

namespace Dorvorio.SubtitleEdit.Logic
{
    public class HistoryItem
    {
        public int Index { get; set; }
        public DateTime TimeStamp { get; set; }
        public string Description { get; set; }
        public string FileName { get; set; }
        public DateTime FileModified { get; set; }
        public Subtitle Subtitle { get; set; }
        public string SubtitleFormatFriendlyName { get; set; }

        public HistoryItem(int index, Subtitle subtitle, string description, string fileName, DateTime fileModified, string subtitleFormatFriendlyName)
        {
            Index = index;
            // The local time this entry was created, separate from fileModified.
            TimeStamp = DateTime.Now;
            // A new Subtitle is constructed from the one passed in, rather than storing that
            // reference.
            Subtitle = new Subtitle(subtitle);
            Description = description;
            FileName = fileName;
            FileModified = fileModified;
            SubtitleFormatFriendlyName = subtitleFormatFriendlyName;
        }
    }
}
