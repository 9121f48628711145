using System.Collections.Generic;

namespace Dorvorio.SubtitleEdit.Logic.SubtitleFormats
{
    /// <summary>
    /// One subtitle file format: tells its files from others, reads them into a Subtitle and
    /// writes a Subtitle back.
    /// </summary>
    public abstract class SubtitleFormat
    {
        /// <summary>
        /// Cues or lines the last LoadSubtitle could not read.
        /// </summary>
        protected int _errorCount;

        /// <summary>
        /// The formats a file is tried with, in this order; fresh objects on every call.
        /// </summary>
        internal static List<SubtitleFormat> AllSubtitleFormats
        {
            get { return new List<SubtitleFormat> { new SubRip(), new BbcIPlayer() }; }
        }

        public abstract string Extension { get; }
        public abstract string Name { get; }
        public abstract bool HasLineNumber { get; }
        public abstract bool IsTimeBased { get; }

        /// <summary>
        /// The file is this format's when loading its lines gives more cues than errors.
        /// </summary>
        public virtual bool IsMine(List<string> lines)
        {
            Subtitle subtitle = new Subtitle();
            LoadSubtitle(subtitle, lines);
            return subtitle.Paragraphs.Count > _errorCount;
        }

        public abstract string ToText(Subtitle subtitle, string title);

        public abstract void LoadSubtitle(Subtitle subtitle, List<string> lines);
    }
}
