using System;

namespace Dorvorio.SubtitleEdit.Logic
{
    /// <summary>
    /// One subtitle cue: its text, lines separated by new lines, shown from StartTime to EndTime.
    /// </summary>
    public class Paragraph
    {
        public int Number { get; set; }
        public string Text { get; set; }
        public TimeCode StartTime { get; private set; }
        public TimeCode EndTime { get; private set; }

        public Paragraph(TimeCode startTime, TimeCode endTime, string text)
        {
            StartTime = startTime;
            EndTime = endTime;
            Text = text;
        }

        /// <summary>
        /// Copies the times as well, so shifting the copy leaves the original where it was.
        /// </summary>
        public Paragraph(Paragraph paragraph)
            : this(copy(paragraph.StartTime), copy(paragraph.EndTime), paragraph.Text)
        {
            Number = paragraph.Number;
        }

        private static TimeCode copy(TimeCode time)
        {
            TimeCode timeCode = new TimeCode(TimeSpan.Zero);
            timeCode.AddTime(time.TotalMilliseconds);
            return timeCode;
        }
    }
}
