/*
 * Checks the subtitle library that the player loads its cues with, plus the player's time-offset
 * box. A SubRip file with a UTF-8 byte order mark is loaded, queried for the cue at given times,
 * and written back unchanged. An XML timed-text file is detected by its content, and its
 * fractional seconds survive a write-and-read round trip. TimeUpDown is tested for parsing signed
 * and fractional text and for stepping. `write` puts raw bytes into a uniquely named temp file.
 */
using System;
using System.IO;
using Dorvorio.SubtitleEdit.Logic;
using Dorvorio.SubtitleEdit.Logic.SubtitleFormats;
using Xunit;

namespace CyroLia.Tests {
    public class SubtitleTests {
        /// <summary>
        /// Two cues: 1.0–2.5 s, and 3.0 s to 01:02:03,004, which is 3723004 ms. The second cue has
        /// two text lines and an italic tag.
        /// </summary>
        const string srt = "1\r\n00:00:01,000 --> 00:00:02,500\r\nHello\r\n\r\n" +
            "2\r\n00:00:03,000 --> 01:02:03,004\r\n<i>Two</i>\r\nlines\r\n\r\n";

        static string write(string name, byte[] bytes) {
            // A Guid prefix keeps files from separate runs apart, and the given name stays at the
            // end so the file keeps its extension.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + name);
            File.WriteAllBytes(path, bytes);
            return path;
        }

        [Fact]
        public void SubRipFileShowsItsLinesAtTheirTimesAndWritesBack() {
            // As SyncPanel saves it: UTF-8 with a byte order mark.
            string path = write(".srt", System.Text.Encoding.UTF8.GetPreamble());
            // The text is appended after the byte order mark, as in a file the sync panel saves.
            File.AppendAllText(path, srt);
            var sub = new Subtitle();
            Assert.IsType<SubRip>(sub.LoadSubtitle(path));
            // 999 ms is before any cue, giving −1. 1000 is the first cue's start, so starts are
            // inclusive. 2500 is its end, and it still gives −1 because the gap up to 3000
            // follows.
            Assert.Equal(-1, sub.GetIndex(999));
            Assert.Equal(0, sub.GetIndex(1000));
            Assert.Equal(-1, sub.GetIndex(2500));
            // 3723003 is 1 ms before the second cue's end, so it still falls inside the cue.
            Assert.Equal(1, sub.GetIndex(3723003));
            Assert.Equal("<i>Two</i>" + Environment.NewLine + "lines", sub.Paragraphs[1].Text);
            // Writing back with SubRip reproduces the input exactly, CRLF line breaks and italic
            // tag included.
            Assert.Equal(srt, sub.ToText(new SubRip()));
        }

        [Fact]
        public void BbcIPlayerFileIsTakenByItsFormat() {
            string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><tt xmlns=\"http://www.w3.org/2006/10/ttaf1\"><body><div>" +
                "<p begin=\"00:00:01.250\" end=\"00:00:03.000\">Hi<br />there</p></div></body></tt>";
            var sub = new Subtitle();
            // The format is chosen from the file's content. "00:00:01.250" becomes 1250 ms, and
            // the br element becomes a line break.
            Assert.Equal("BBC iPlayer", sub.LoadSubtitle(write(".xml", System.Text.Encoding.UTF8.GetBytes(xml))).Name);
            Assert.Equal(1250, sub.Paragraphs[0].StartTime.TotalMilliseconds);
            Assert.Equal("Hi" + Environment.NewLine + "there", sub.Paragraphs[0].Text);
        }

        [Fact]
        public void BbcIPlayerTimesKeepTheirFractionOfASecond() {
            var sub = new Subtitle();
            // 50 ms and 1500 ms, chosen so that both times have a fraction of a second to write.
            sub.Paragraphs.Add(new Paragraph(new TimeCode(TimeSpan.FromMilliseconds(50)), new TimeCode(TimeSpan.FromMilliseconds(1500)), "Hi"));
            string xml = sub.ToText(new BbcIPlayer());
            Assert.Contains("begin=\"00:00:00.050\"", xml);
            Assert.Contains("end=\"00:00:01.500\"", xml);
            // Two or one fraction digits are tenths and hundredths of a second.
            xml = xml.Replace("00:00:00.050", "00:00:00.05").Replace("00:00:01.500", "00:00:01.5");
            var read = new Subtitle();
            Assert.Equal("BBC iPlayer", read.LoadSubtitle(write(".xml", System.Text.Encoding.UTF8.GetBytes(xml))).Name);
            // ".05" reads back as 50 ms and ".5" as 500 ms, giving 1500 for the end time.
            Assert.Equal(50, read.Paragraphs[0].StartTime.TotalMilliseconds);
            Assert.Equal(1500, read.Paragraphs[0].EndTime.TotalMilliseconds);
        }

        [Fact]
        public void TypedOffsetIsReadWithSignAndFraction() {
            var box = new TimeUpDown();
            box.Text = "-2,5";
            // Sign and a comma fraction are both accepted: "-2,5" is −2.5 s.
            Assert.Equal(-2500, box.GetTotalMilliseconds());
            box.Text = "00:01:02.030";
            // Full clock form: 1 min 2 s 30 ms = 60000 + 2000 + 30 = 62030.
            Assert.Equal(62030, box.GetTotalMilliseconds());
            box.Text = "soon";
            // Text that is not a time yields null rather than zero.
            Assert.Null(box.GetTotalMilliseconds());
            box.SetTotalMilliseconds(-1500);
            Assert.Equal("-00:00:01,500", box.Text);
            box.UpButton();
            // One step up adds 100 ms: −1500 becomes −1400.
            Assert.Equal(-1400, box.GetTotalMilliseconds());
        }
    }
}
