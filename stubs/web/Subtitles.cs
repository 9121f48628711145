// Web stand-in, subtitle service: XML-RPC at www.opensubtitles.org/xml-rpc, answered from the .srt
// files in data/subtitles. data/subtitles/index.txt has a line per file (tab-separated):
//   <file.srt>  <movie hash, 16 hex digits>  <movie byte size>  <language id, e.g. eng>  <movie name>
// where the hash (the 64-bit sum of the first and last 64 KiB, taken as little-endian longs, plus
// the size) and the size are those of the video the file was written for. Methods:
//   LogIn(user, pass, lang, agent)  {token, status "200 OK", seconds}
//   SearchSubtitles(token, [ {moviehash, moviebytesize[, sublanguageid]} or {query[, sublanguageid]} ... ])
//                                   {status, data: [ {IDSubtitleFile, SubFileName, MovieName, MovieHash,
//                                    MovieByteSize, SubLanguageID, SubFormat, SubSize} ... ], seconds}
//   DownloadSubtitles(token, [IDSubtitleFile ...])
//                                   {status, data: [ {idsubtitlefile, data: base64 of the gzipped file} ... ], seconds}
// A bad token gives status "401 Unauthorized"; an unknown method a fault.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;
using CookComputing.XmlRpc;

namespace WebStandIn
{
    public class Subtitles
    {
        class Sub
        {
            public string Id, File, Hash, Size, Lang, Movie;
        }

        readonly string dir;
        readonly HashSet<string> tokens = new HashSet<string>();

        public Subtitles(string dir)
        {
            this.dir = dir;
        }

        List<Sub> Index()
        {
            List<Sub> list = new List<Sub>();
            string index = Path.Combine(dir, "index.txt");
            if (File.Exists(index))
                foreach (string line in File.ReadAllLines(index))
                {
                    string[] f = line.Split('\t');
                    if (line.StartsWith("#") || f.Length < 5 || !File.Exists(Path.Combine(dir, f[0])))
                        continue;
                    list.Add(new Sub { Id = (list.Count + 1).ToString(), File = f[0], Hash = f[1].ToLowerInvariant(), Size = f[2], Lang = f[3], Movie = f[4] });
                }
            return list;
        }

        public Reply Call(byte[] body)
        {
            Stopwatch watch = Stopwatch.StartNew();
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.XmlResolver = null;
            doc.Load(new MemoryStream(body));
            string method = doc.DocumentElement["methodName"].InnerText.Trim();
            List<object> args = new List<object>();
            XmlElement ps = doc.DocumentElement["params"];
            if (ps != null)
                foreach (XmlElement p in XmlRpcValue.Elements(ps))
                    args.Add(XmlRpcValue.Read(p["value"]));
            XmlRpcStruct result = new XmlRpcStruct();
            lock (tokens)
            {
                if (method == "LogIn" && args.Count == 4)
                {
                    string token = Guid.NewGuid().ToString("N").Substring(0, 26);
                    tokens.Add(token);
                    result["token"] = token;
                    result["status"] = "200 OK";
                }
                else if ((method == "SearchSubtitles" || method == "DownloadSubtitles") && args.Count == 2 && args[1] is object[])
                {
                    if (!tokens.Contains(args[0] as string ?? ""))
                        result["status"] = "401 Unauthorized";
                    else
                    {
                        result["status"] = "200 OK";
                        result["data"] = method == "SearchSubtitles" ? Search((object[])args[1]) : Fetch((object[])args[1]);
                    }
                }
                else
                    return Response(w =>
                    {
                        XmlRpcStruct fault = new XmlRpcStruct();
                        fault["faultCode"] = 1;
                        fault["faultString"] = "unknown method or wrong parameters: " + method;
                        w.WriteStartElement("fault");
                        XmlRpcValue.Write(w, fault);
                        w.WriteEndElement();
                    });
            }
            result["seconds"] = watch.Elapsed.TotalSeconds;
            return Response(w =>
            {
                w.WriteStartElement("params");
                w.WriteStartElement("param");
                XmlRpcValue.Write(w, result);
                w.WriteEndElement();
                w.WriteEndElement();
            });
        }

        static Reply Response(Action<XmlWriter> write)
        {
            MemoryStream ms = new MemoryStream();
            using (XmlWriter w = XmlWriter.Create(ms, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                w.WriteStartElement("methodResponse");
                write(w);
                w.WriteEndElement();
            }
            return Reply.Xml(ms.ToArray());
        }

        /// <summary>Rows for every file that matches one of the queries (by hash and size, or by words of its name).</summary>
        object[] Search(object[] queries)
        {
            List<object> rows = new List<object>();
            foreach (Sub s in Index())
                foreach (object o in queries)
                {
                    Hashtable q = o as Hashtable;
                    if (q == null || !Matches(s, q))
                        continue;
                    XmlRpcStruct r = new XmlRpcStruct();
                    r["IDSubtitleFile"] = s.Id;
                    r["SubFileName"] = s.File;
                    r["MovieName"] = s.Movie;
                    r["MovieHash"] = s.Hash;
                    r["MovieByteSize"] = s.Size;
                    r["SubLanguageID"] = s.Lang;
                    r["SubFormat"] = Path.GetExtension(s.File).TrimStart('.').ToLowerInvariant();
                    r["SubSize"] = new FileInfo(Path.Combine(dir, s.File)).Length.ToString();
                    rows.Add(r);
                    break;
                }
            return rows.ToArray();
        }

        static bool Matches(Sub s, Hashtable q)
        {
            string langs = Text(q["sublanguageid"]);
            if (langs != "" && langs != "all" && Array.IndexOf(langs.Split(','), s.Lang) < 0)
                return false;
            string hash = Text(q["moviehash"]).ToLowerInvariant();
            if (hash != "")
                return hash == s.Hash && Text(q["moviebytesize"]) == s.Size;
            string query = Text(q["query"]).ToLowerInvariant();
            if (query.Trim() == "")
                return false;
            string name = (s.Movie + " " + s.File).ToLowerInvariant();
            foreach (string word in query.Split(new char[] { ' ', '.', '_', '-' }, StringSplitOptions.RemoveEmptyEntries))
                if (!name.Contains(word))
                    return false;
            return true;
        }

        /// <summary>A query value as text; a size sent as a double or int reads as its integer.</summary>
        static string Text(object v)
        {
            if (v is double || v is int || v is long)
                return Convert.ToInt64(v).ToString(CultureInfo.InvariantCulture);
            return v == null ? "" : v.ToString().Trim();
        }

        object[] Fetch(object[] ids)
        {
            List<object> rows = new List<object>();
            foreach (Sub s in Index())
                if (Array.IndexOf(ids, s.Id) >= 0 || Array.IndexOf(ids, (object)int.Parse(s.Id)) >= 0)
                {
                    XmlRpcStruct r = new XmlRpcStruct();
                    r["idsubtitlefile"] = s.Id;
                    r["data"] = Convert.ToBase64String(Gzip(s));
                    rows.Add(r);
                }
            return rows.ToArray();
        }

        byte[] Gzip(Sub s)
        {
            MemoryStream ms = new MemoryStream();
            using (GZipStream gz = new GZipStream(ms, CompressionMode.Compress))
            {
                byte[] b = File.ReadAllBytes(Path.Combine(dir, s.File));
                gz.Write(b, 0, b.Length);
            }
            return ms.ToArray();
        }
    }
}
