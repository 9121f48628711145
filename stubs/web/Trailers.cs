// Web stand-in, trailers feed (host www.apple.com), built from data/trailers/<folder>/, one folder a
// trailer: details.txt ("key: value" lines: title, studio, description, released, rating, director,
// genre (comma-separated), and optionally runtime, copyright), a poster.* image and one media file.
//   /trailers/home/xml/current.xml      the feed: <records><movieinfo id="folder"><info>title, runtime,
//                                       rating, studio, postdate, releasedate, copyright, director,
//                                       description</info><genre><name/>...</genre>
//                                       <poster><location>URL</location></poster>
//                                       <preview><large filesize="N">URL</large></preview></movieinfo>...
//   /trailers/<folder>/images/<poster>  the poster;  /trailers/<folder>/media/<file>  the trailer
// The player reads info's children by position (0 title, 2 rating, 5 release date, 6 the studio line,
// 7 director, 8 description), so copyright, when not given, repeats the studio.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace WebStandIn
{
    public class Trailers
    {
        const string Base = "http://www.apple.com/trailers/";
        readonly string dir;

        public Trailers(string dir)
        {
            this.dir = dir;
        }

        public Reply Handle(string path)
        {
            if (path == "/trailers/home/xml/current.xml")
                return Reply.Xml(Feed());
            string[] p = path.Split('/');
            if (p.Length != 5 || p[2] == "home" || (p[3] != "images" && p[3] != "media") || p[4] == "details.txt")
                return null;
            return Reply.FromFile(dir, p[2] + "/" + p[4]);
        }

        byte[] Feed()
        {
            MemoryStream ms = new MemoryStream();
            using (XmlWriter w = XmlWriter.Create(ms, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true }))
            {
                w.WriteStartElement("records");
                string[] folders = Directory.Exists(dir) ? Directory.GetDirectories(dir) : new string[0];
                Array.Sort(folders, StringComparer.Ordinal);
                foreach (string f in folders)
                {
                    string details = Path.Combine(f, "details.txt");
                    string poster = null, media = null;
                    foreach (string file in Directory.GetFiles(f))
                    {
                        string name = Path.GetFileName(file);
                        if (name.StartsWith("poster.", StringComparison.OrdinalIgnoreCase))
                            poster = name;
                        else if (name != "details.txt" && media == null)
                            media = name;
                    }
                    if (!File.Exists(details) || poster == null || media == null)
                        continue;
                    Dictionary<string, string> d = ReadDetails(details);
                    string folder = Path.GetFileName(f);
                    w.WriteStartElement("movieinfo");
                    w.WriteAttributeString("id", folder);
                    w.WriteStartElement("info");
                    w.WriteElementString("title", Get(d, "title"));
                    w.WriteElementString("runtime", Get(d, "runtime"));
                    w.WriteElementString("rating", Get(d, "rating"));
                    w.WriteElementString("studio", Get(d, "studio"));
                    w.WriteElementString("postdate", File.GetLastWriteTime(details).ToString("yyyy-MM-dd"));
                    w.WriteElementString("releasedate", Get(d, "released"));
                    w.WriteElementString("copyright", d.ContainsKey("copyright") ? d["copyright"] : Get(d, "studio"));
                    w.WriteElementString("director", Get(d, "director"));
                    w.WriteElementString("description", Get(d, "description"));
                    w.WriteEndElement();
                    w.WriteStartElement("genre");
                    foreach (string g in Get(d, "genre").Split(','))
                        if (g.Trim().Length > 0)
                            w.WriteElementString("name", g.Trim());
                    w.WriteEndElement();
                    w.WriteStartElement("poster");
                    w.WriteElementString("location", Base + Uri.EscapeDataString(folder) + "/images/" + Uri.EscapeDataString(poster));
                    w.WriteEndElement();
                    w.WriteStartElement("preview");
                    w.WriteStartElement("large");
                    w.WriteAttributeString("filesize", new FileInfo(Path.Combine(f, media)).Length.ToString());
                    w.WriteString(Base + Uri.EscapeDataString(folder) + "/media/" + Uri.EscapeDataString(media));
                    w.WriteEndElement();
                    w.WriteEndElement();
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            return ms.ToArray();
        }

        static Dictionary<string, string> ReadDetails(string path)
        {
            Dictionary<string, string> d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string line in File.ReadAllLines(path))
            {
                int colon = line.IndexOf(':');
                if (colon > 0)
                    d[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
            }
            return d;
        }

        static string Get(Dictionary<string, string> d, string key)
        {
            string v;
            return d.TryGetValue(key, out v) ? v : "";
        }
    }
}
