using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Dorvorio.SubtitleEdit.Logic;

namespace CyroLia
{
    /// <summary>
    /// Spin box for a time offset, shown and typed as [-]hh:mm:ss,fff (hours and minutes may be
    /// left out: "-2,5" is minus two and a half seconds). The arrows, the Up/Down keys and the
    /// wheel step it by a tenth of a second.
    /// </summary>
    public class TimeUpDown : UpDownBase
    {
        private static readonly Regex timeText = new Regex(@"^\s*([-+]?)\s*(?:(?:(\d+):)?(\d+):)?(\d+)(?:[,.](\d{1,3}))?\s*$");
        private const double step = 100;

        /// <summary>
        /// Shows the time; null empties the box.
        /// </summary>
        public TimeCode TimeCode
        {
            set { Text = value == null ? "" : value.ToString(); }
        }

        public void SetTotalMilliseconds(double milliseconds)
        {
            TimeCode = new TimeCode(TimeSpan.FromMilliseconds(milliseconds));
        }

        /// <summary>
        /// The typed offset in milliseconds, or null when the text is not a time.
        /// </summary>
        public double? GetTotalMilliseconds()
        {
            Match m = timeText.Match(Text);
            if (!m.Success)
                return null;
            double hours = m.Groups[2].Success ? double.Parse(m.Groups[2].Value) : 0;
            double minutes = m.Groups[3].Success ? double.Parse(m.Groups[3].Value) : 0;
            double ms = ((hours * 60 + minutes) * 60 + double.Parse(m.Groups[4].Value)) * 1000;
            if (m.Groups[5].Success)
                ms += double.Parse((m.Groups[5].Value + "00").Substring(0, 3));
            return m.Groups[1].Value == "-" ? -ms : ms;
        }

        public override void UpButton()
        {
            stepBy(step);
        }

        public override void DownButton()
        {
            stepBy(-step);
        }

        private void stepBy(double ms)
        {
            double? tt = GetTotalMilliseconds();
            SetTotalMilliseconds((tt.HasValue ? tt.Value : 0) + ms);
        }

        // The text is the value itself, so there is nothing to format.
        protected override void UpdateEditText()
        {
        }
    }
}
