using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Dorvorio.SubtitleEdit.Logic.SubtitleFormats;

namespace Dorvorio.SubtitleEdit.Logic
{
    /// <summary>
    /// The cues of a subtitle in time order, loaded from a file in any format the project holds.
    /// </summary>
    public class Subtitle
    {
        public List<Paragraph> Paragraphs { get; private set; }

        public Subtitle()
        {
            Paragraphs = new List<Paragraph>();
        }

        /// <summary>
        /// A deep copy: shifting or removing lines of the copy leaves this subtitle as it was.
        /// </summary>
        public Subtitle(Subtitle subtitle)
            : this()
        {
            foreach (Paragraph paragraph in subtitle.Paragraphs)
                Paragraphs.Add(new Paragraph(paragraph));
        }

        /// <summary>
        /// Reads the file (UTF-8 or a byte order mark, else Windows-1252) and loads it with the
        /// first format whose IsMine takes its lines. Returns that format, or null when no format
        /// takes the file; the subtitle then has no lines.
        /// </summary>
        public SubtitleFormat LoadSubtitle(string fileName)
        {
            byte[] bytes = File.ReadAllBytes(fileName);
            string text;
            try
            {
                text = new StreamReader(new MemoryStream(bytes), new UTF8Encoding(false, true), true).ReadToEnd();
            }
            catch (DecoderFallbackException)
            {
                text = Encoding.GetEncoding(1252).GetString(bytes);
            }
            List<string> lines = new List<string>(text.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None));
            Paragraphs.Clear();
            foreach (SubtitleFormat format in SubtitleFormat.AllSubtitleFormats)
            {
                if (format.IsMine(lines))
                {
                    format.LoadSubtitle(this, lines);
                    return format;
                }
            }
            return null;
        }

        /// <summary>
        /// Index of the line shown at the given time (StartTime inclusive, EndTime exclusive), or
        /// -1 when none is.
        /// </summary>
        public int GetIndex(double totalMilliseconds)
        {
            for (int i = 0; i < Paragraphs.Count; i++)
            {
                if (Paragraphs[i].StartTime.TotalMilliseconds <= totalMilliseconds && totalMilliseconds < Paragraphs[i].EndTime.TotalMilliseconds)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Numbers the lines in order, the first one startNumber.
        /// </summary>
        public void Renumber(int startNumber)
        {
            foreach (Paragraph paragraph in Paragraphs)
                paragraph.Number = startNumber++;
        }

        /// <summary>
        /// The subtitle written in the given format; the lines are numbered from 1 first, so
        /// lines removed before do not leave gaps.
        /// </summary>
        public string ToText(SubtitleFormat format)
        {
            Renumber(1);
            return format.ToText(this, string.Empty);
        }
    }
}
