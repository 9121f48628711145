/*
 * Reads and writes subtitles as TTAF1 timed-text XML, with one p element per paragraph inside the
 * first child of body. IsMine detects the format by the namespace string and a non-empty first
 * body child. LoadSubtitle turns each child of that element into a Paragraph from its begin and
 * end attributes and its text, and ToText builds the reverse from a fixed template.
 * ConvertToTimeString writes times as HH:MM:SS.mmm, and GetTimeCode reads them back. Entries that
 * fail to parse are counted in _errorCount instead of stopping the load.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;

namespace Dorvorio.SubtitleEdit.Logic.SubtitleFormats
{
    class BbcIPlayer : SubtitleFormat
    {
        public override string Extension
        {
            get { return ".xml"; }
        }

        public override string Name
        {
            get
            {
                return "BBC iPlayer";
            }
        }
        public override bool HasLineNumber
        {
            get { return false; }
        }

        public override bool IsTimeBased
        {
            get { return true; }
        }

        public override bool IsMine(List<string> lines)
        {
            StringBuilder sb = new StringBuilder();
            lines.ForEach(line => sb.AppendLine(line));
            // A cheap substring test runs before any XML parsing is attempted.
            string content = sb.ToString().Trim();
            if (content.Contains(@"http://www.w3.org/2006/10/ttaf1"))
            {
                XmlDocument xml = new XmlDocument();
                // No external resources are resolved while the text is loaded.
                xml.XmlResolver = null;
                try
                {
                    XmlNamespaceManager ns = new XmlNamespaceManager(xml.NameTable);
                    ns.AddNamespace("ttaf1", @"http://www.w3.org/2006/10/ttaf1");
                    ns.AddNamespace("ttp", "http://www.w3.org/2006/10/ttaf1#parameter");
                    ns.AddNamespace("tts", "http://www.w3.org/2006/10/ttaf1#style");
                    ns.AddNamespace("ttm", "http://www.w3.org/2006/10/ttaf1#metadata");
                    xml.LoadXml(content);
                    // The first child of body is expected to be the div holding the paragraphs. A
                    // missing body or div throws, which the catch turns into false, as it does for
                    // malformed XML.
                    return xml.DocumentElement.SelectSingleNode("//ttaf1:body", ns).FirstChild.ChildNodes.Count > 0;
                }
                catch (Exception exception)
                {
                    string s = exception.Message;
                    return false;
                }
            }
            return false;
        }
        private string ConvertToTimeString(TimeCode time)
        {
            // For 1 h 2 min 3 s 45 ms the result is "01:02:03.045".
            return string.Format("{0:00}:{1:00}:{2:00}.{3:000}", time.Hours, time.Minutes, time.Seconds, time.Milliseconds);
        }

        public override string ToText(Subtitle subtitle, string title)
        {
            // The template has one style, s0, an empty title and an empty div; paragraphs are
            // appended to that div.
            string first = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>" + Environment.NewLine +
"<tt xmlns=\"http://www.w3.org/2006/10/ttaf1\" xmlns:ttp=\"http://www.w3.org/2006/10/ttaf1#parameter\" ttp:timeBase=\"media\" xmlns:tts=\"http://www.w3.org/2006/10/ttaf1#style\" xml:lang=\"en\" xmlns:ttm=\"http://www.w3.org/2006/10/ttaf1#metadata\">" + Environment.NewLine +
"   <head>" + Environment.NewLine +
"       <metadata>" + Environment.NewLine +
"           <ttm:title></ttm:title>" + Environment.NewLine +
"      </metadata>" + Environment.NewLine +
"       <styling>" + Environment.NewLine +
"         <style id=\"s0\" tts:backgroundColor=\"black\" tts:fontStyle=\"normal\" tts:fontSize=\"16\" tts:fontFamily=\"sansSerif\" tts:color=\"white\" />" + Environment.NewLine +
"      </styling>" + Environment.NewLine +
"   </head>" + Environment.NewLine +
"   <body tts:textAlign=\"center\" style=\"s0\">" + Environment.NewLine +
"       <div />" + Environment.NewLine +
"   </body>" + Environment.NewLine +
"</tt>";
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(first);
            XmlNamespaceManager ns = new XmlNamespaceManager(xml.NameTable);
            ns.AddNamespace("ttaf1", @"http://www.w3.org/2006/10/ttaf1");
            ns.AddNamespace("ttp", "http://www.w3.org/2006/10/ttaf1#parameter");
            ns.AddNamespace("tts", "http://www.w3.org/2006/10/ttaf1#style");
            ns.AddNamespace("ttm", "http://www.w3.org/2006/10/ttaf1#metadata");
            // The head's first child is metadata, whose first child is ttm:title. Setting
            // InnerText escapes any markup in the title.
            xml.DocumentElement.SelectSingleNode("//ttaf1:head", ns).FirstChild.FirstChild.InnerText = title;
            XmlNode divNode = xml.DocumentElement.SelectSingleNode("//ttaf1:body", ns).FirstChild;
            int num = 0;
            foreach (Paragraph paragraph in subtitle.Paragraphs)
            {
                // Creating elements in the ttaf1 namespace lets them serialize without a prefix
                // under the default namespace.
                XmlNode node = xml.CreateElement("p", @"http://www.w3.org/2006/10/ttaf1");
                bool firstLine = true;
                // Tags are stripped, and text is split on CR and LF with empty pieces dropped, so
                // blank lines disappear. The remaining lines are joined by br elements, so
                // "A\r\n\r\nB" becomes A<br/>B.
                foreach (string line in Utilities.RemoveHtmlTags(paragraph.Text).Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
                {
                    if (!firstLine)
                    {
                        XmlNode newChild = xml.CreateElement("br", @"http://www.w3.org/2006/10/ttaf1");
                        node.AppendChild(newChild);
                    }
                    XmlNode text = xml.CreateTextNode(line);
                    node.AppendChild(text);
                    firstLine = false;
                }
                XmlAttribute begin = xml.CreateAttribute("begin");
                begin.InnerText = this.ConvertToTimeString(paragraph.StartTime);
                node.Attributes.Append(begin);
                XmlAttribute id = xml.CreateAttribute("id");
                // Ids run p0, p1 and so on by position in the list, not by the paragraphs' own
                // numbers.
                id.InnerText = @"p" + num.ToString();
                node.Attributes.Append(id);
                XmlAttribute end = xml.CreateAttribute("end");
                end.InnerText = this.ConvertToTimeString(paragraph.EndTime);
                node.Attributes.Append(end);
                divNode.AppendChild(node);
                num++;
            }
            MemoryStream stream = new MemoryStream();
            // The document is written as indented UTF-8 into memory, and those bytes are then
            // decoded back into the returned string.
            xml.Save(new XmlTextWriter(stream, Encoding.UTF8) { Formatting = Formatting.Indented });
            return Encoding.UTF8.GetString(stream.ToArray()).Trim();
        }

        public override void LoadSubtitle(Subtitle subtitle, List<string> lines)
        {
            // Errors from loading the XML or from a missing body or div propagate to the caller.
            // Only failures inside a single entry are counted.
            _errorCount = 0;
            StringBuilder sb = new StringBuilder();
            lines.ForEach(line => sb.AppendLine(line));
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(sb.ToString());
            XmlNamespaceManager ns = new XmlNamespaceManager(xml.NameTable);
            ns.AddNamespace("ttaf1", @"http://www.w3.org/2006/10/ttaf1");
            ns.AddNamespace("ttp", "http://www.w3.org/2006/10/ttaf1#parameter");
            ns.AddNamespace("tts", "http://www.w3.org/2006/10/ttaf1#style");
            ns.AddNamespace("ttm", "http://www.w3.org/2006/10/ttaf1#metadata");
            foreach (XmlNode node in xml.DocumentElement.SelectSingleNode("//ttaf1:body", ns).FirstChild.ChildNodes)
            {
                try
                {
                    StringBuilder sb2 = new StringBuilder();
                    foreach (XmlNode innerNode in node.ChildNodes)
                    {
                       string nodeName = innerNode.Name.ToString();
                       // A br child becomes a line break. Any other child, whether a text node or
                       // an element such as a span, contributes its InnerText.
                       if (nodeName == "br")
                       {
                           sb2.AppendLine();
                       }
                       else
                       {
                           sb2.Append(innerNode.InnerText);
                       }
                    }
                    // A missing begin or end attribute throws here, so the entry is skipped and
                    // counted in _errorCount.
                    string begin = node.Attributes["begin"].InnerText;
                    string end = node.Attributes["end"].InnerText;
                    subtitle.Paragraphs.Add(new Paragraph(GetTimeCode(begin), GetTimeCode(end), sb2.ToString()));
                }
                catch (Exception exception)
                {
                    string ex = exception.Message;
                    this._errorCount++;
                }
            }
            subtitle.Renumber(1);
        }

        private TimeCode GetTimeCode(string s)
        {
            // At least four fields are needed, with the fourth taken as the fraction of a second,
            // e.g. "00:01:02.5" and "00:01:02.500" give 1 min 2 s 500 ms. Fewer fields throw
            // IndexOutOfRangeException.
            string[] parts = s.Split(':', '.', ',');
            // The first field is taken as hours. The fraction is padded with "00" and cut to three
            // digits, so "02.1234" gives 123 ms. A non-numeric field throws FormatException, which
            // LoadSubtitle counts as an error.
            TimeSpan ts = new TimeSpan(0, int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]), int.Parse((parts[3] + "00").Substring(0, 3)));
            return new TimeCode(ts);
        }

    }
}
