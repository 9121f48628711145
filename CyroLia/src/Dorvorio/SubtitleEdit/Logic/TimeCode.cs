using System;

namespace Dorvorio.SubtitleEdit.Logic
{
    /// <summary>
    /// A point on a subtitle's time line, kept in milliseconds. Shifting may take it below zero;
    /// the parts then hold the size and ToString puts a minus sign in front.
    /// </summary>
    public class TimeCode
    {
        private double _totalMilliseconds;

        public TimeCode(TimeSpan timeSpan)
        {
            _totalMilliseconds = timeSpan.TotalMilliseconds;
        }

        public double TotalMilliseconds
        {
            get { return _totalMilliseconds; }
        }

        // The parts are taken from the size rounded to whole milliseconds, so hours go past 23.
        private long Whole
        {
            get { return (long)Math.Round(Math.Abs(_totalMilliseconds)); }
        }

        public int Hours
        {
            get { return (int)(Whole / 3600000); }
        }

        public int Minutes
        {
            get { return (int)(Whole / 60000 % 60); }
        }

        public int Seconds
        {
            get { return (int)(Whole / 1000 % 60); }
        }

        public int Milliseconds
        {
            get { return (int)(Whole % 1000); }
        }

        /// <summary>
        /// Moves the time by the given milliseconds; a negative value moves it earlier.
        /// </summary>
        public void AddTime(double milliseconds)
        {
            _totalMilliseconds += milliseconds;
        }

        /// <summary>
        /// "hh:mm:ss,fff", as SubRip writes it, e.g. "00:01:02,500"; "-00:00:01,500" below zero.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}{1:00}:{2:00}:{3:00},{4:000}", _totalMilliseconds < 0 && Whole > 0 ? "-" : "", Hours, Minutes, Seconds, Milliseconds);
        }
    }
}
