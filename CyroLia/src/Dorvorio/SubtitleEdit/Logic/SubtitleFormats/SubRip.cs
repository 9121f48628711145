using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Dorvorio.SubtitleEdit.Logic.SubtitleFormats
{
    /// <summary>
    /// SubRip (.srt): blocks of a number line, a "00:01:02,500 --> 00:01:04,000" line and the text
    /// lines, each block ended by a blank line.
    /// </summary>
    public class SubRip : SubtitleFormat
    {
        // A dot is taken for the comma; whatever follows the second time (a position) is ignored.
        private static readonly Regex timeLine = new Regex(@"^(\d+):(\d+):(\d+)[,.](\d+)\s*-->\s*(\d+):(\d+):(\d+)[,.](\d+)");
        private static readonly Regex numberLine = new Regex(@"^\d+$");

        public override string Extension
        {
            get { return ".srt"; }
        }

        public override string Name
        {
            get { return "SubRip"; }
        }

        public override bool HasLineNumber
        {
            get { return true; }
        }

        public override bool IsTimeBased
        {
            get { return true; }
        }

        public override string ToText(Subtitle subtitle, string title)
        {
            StringBuilder sb = new StringBuilder();
            foreach (Paragraph p in subtitle.Paragraphs)
            {
                string text = p.Text.Replace("\r\n", "\n").Replace("\n", "\r\n");
                sb.Append(p.Number + "\r\n" + p.StartTime + " --> " + p.EndTime + "\r\n" + text + "\r\n\r\n");
            }
            return sb.ToString();
        }

        /// <summary>
        /// A time line starts a cue and the text lines after it join it up to a blank line. A line
        /// outside a cue that is not its number counts as an error.
        /// </summary>
        public override void LoadSubtitle(Subtitle subtitle, List<string> lines)
        {
            _errorCount = 0;
            Paragraph p = null;
            foreach (string s in lines)
            {
                string line = s.Trim();
                Match match = timeLine.Match(line);
                if (match.Success)
                {
                    p = new Paragraph(GetTimeCode(match, 1), GetTimeCode(match, 5), "");
                    subtitle.Paragraphs.Add(p);
                }
                else if (line.Length == 0)
                {
                    p = null;
                }
                else if (p != null)
                {
                    p.Text = p.Text.Length == 0 ? line : p.Text + Environment.NewLine + line;
                }
                else if (!numberLine.IsMatch(line))
                {
                    _errorCount++;
                }
            }
            subtitle.Renumber(1);
        }

        // The fraction is read as a decimal fraction of a second: ",5" is 500 ms.
        private TimeCode GetTimeCode(Match match, int group)
        {
            string fraction = (match.Groups[group + 3].Value + "00").Substring(0, 3);
            TimeSpan ts = new TimeSpan(0, int.Parse(match.Groups[group].Value), int.Parse(match.Groups[group + 1].Value), int.Parse(match.Groups[group + 2].Value), int.Parse(fraction));
            return new TimeCode(ts);
        }
    }
}
