// Web stand-in, plug-in server (host plugins.example), built from the plug-in zips in data/plugins:
//   /ReadData.php          the catalogue: <plugins><plugin><id/><name/><by/><description/><version/>
//                          <size/><image/><url/><icon/><rating/><downloads/></plugin>...</plugins>
//   /download.php?id=N     the zip of plug-in N (counted as a download); /files/<zip name> the same zip
//   /icon.php?id=N         icon.png from the zip;  /image.php?id=N  preview.png from the zip
// Name, author, description and version are the AssemblyTitle, AssemblyCompany, AssemblyDescription
// and assembly version of the *.kantaris inside the zip, read from its metadata without loading it.
// Zips of one name are one plug-in: the newest version is offered. Ids, downloads and ratings are
// kept in data/plugins/counters.txt (id, downloads, rating, name; tab-separated).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Text;
using System.Xml;

namespace WebStandIn
{
    public class Plugins
    {
        class Zip
        {
            public string Path, Name, By = "", Description = "";
            public Version Version;
            public bool Icon, Preview;
        }

        class Counter
        {
            public int Id, Downloads;
            public string Rating = "0";
        }

        readonly string dir;
        readonly object gate = new object();

        public Plugins(string dir)
        {
            this.dir = dir;
        }

        public Reply Handle(string path, string query)
        {
            lock (gate)
            {
                Dictionary<string, Counter> counters = ReadCounters();
                List<Zip> offered = Newest(counters);
                if (path == "/ReadData.php")
                    return Reply.Xml(Catalogue(offered, counters));
                Zip z = null;
                foreach (Zip o in offered)
                    if (path == "/files/" + System.IO.Path.GetFileName(o.Path) || Query(query, "id") == counters[o.Name].Id.ToString())
                        z = o;
                if (z == null)
                    return null;
                if (path == "/download.php" || path.StartsWith("/files/"))
                {
                    counters[z.Name].Downloads++;
                    WriteCounters(counters);
                    return new Reply { File = z.Path, ContentType = "application/zip" };
                }
                if (path == "/icon.php" && z.Icon)
                    return new Reply { ContentType = "image/png", Body = Entry(z.Path, "icon.png") };
                if (path == "/image.php" && z.Preview)
                    return new Reply { ContentType = "image/png", Body = Entry(z.Path, "preview.png") };
                return null;
            }
        }

        byte[] Catalogue(List<Zip> offered, Dictionary<string, Counter> counters)
        {
            MemoryStream ms = new MemoryStream();
            using (XmlWriter w = XmlWriter.Create(ms, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true }))
            {
                w.WriteStartElement("plugins");
                foreach (Zip z in offered)
                {
                    Counter c = counters[z.Name];
                    string id = c.Id.ToString();
                    w.WriteStartElement("plugin");
                    w.WriteElementString("id", id);
                    w.WriteElementString("name", z.Name);
                    w.WriteElementString("by", z.By);
                    w.WriteElementString("description", z.Description);
                    w.WriteElementString("version", VersionText(z.Version));
                    w.WriteElementString("size", (new FileInfo(z.Path).Length + 1023) / 1024 + " KB");
                    w.WriteElementString("image", z.Preview ? "http://plugins.example/image.php?id=" + id : "");
                    w.WriteElementString("url", "http://plugins.example/files/" + Uri.EscapeDataString(System.IO.Path.GetFileName(z.Path)));
                    w.WriteElementString("icon", z.Icon ? "http://plugins.example/icon.php?id=" + id : "");
                    w.WriteElementString("rating", c.Rating);
                    w.WriteElementString("downloads", c.Downloads.ToString());
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            return ms.ToArray();
        }

        /// <summary>"1.2" for 1.2.0.0: the player reads the version as a number.</summary>
        static string VersionText(Version v)
        {
            if (v.Revision > 0)
                return v.ToString(4);
            return v.Build > 0 ? v.ToString(3) : v.ToString(2);
        }

        /// <summary>The newest zip of each plug-in, in id order; new names get the next id.</summary>
        List<Zip> Newest(Dictionary<string, Counter> counters)
        {
            Dictionary<string, Zip> best = new Dictionary<string, Zip>();
            if (Directory.Exists(dir))
                foreach (string f in Directory.GetFiles(dir, "*.zip"))
                {
                    Zip z = Read(f);
                    Zip b;
                    if (z != null && (!best.TryGetValue(z.Name, out b) || z.Version > b.Version))
                        best[z.Name] = z;
                }
            List<Zip> list = new List<Zip>(best.Values);
            list.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
            bool added = false;
            foreach (Zip z in list)
                if (!counters.ContainsKey(z.Name))
                {
                    int max = 0;
                    foreach (Counter c in counters.Values)
                        max = Math.Max(max, c.Id);
                    counters[z.Name] = new Counter { Id = max + 1 };
                    added = true;
                }
            if (added)
                WriteCounters(counters);
            list.Sort((a, b) => counters[a.Name].Id.CompareTo(counters[b.Name].Id));
            return list;
        }

        /// <summary>What a zip holds, or null when it has no readable *.kantaris at its top.</summary>
        static Zip Read(string path)
        {
            try
            {
                using (ZipArchive za = ZipFile(path))
                {
                    Zip z = new Zip { Path = path };
                    byte[] asm = null;
                    foreach (ZipArchiveEntry e in za.Entries)
                    {
                        if (e.FullName == "icon.png") z.Icon = true;
                        if (e.FullName == "preview.png") z.Preview = true;
                        if (asm == null && e.FullName.IndexOf('/') < 0 && e.FullName.EndsWith(".kantaris", StringComparison.OrdinalIgnoreCase))
                            asm = ReadAll(e);
                    }
                    if (asm == null)
                        return null;
                    using (PEReader pe = new PEReader(new MemoryStream(asm)))
                    {
                        MetadataReader md = pe.GetMetadataReader();
                        AssemblyDefinition ad = md.GetAssemblyDefinition();
                        z.Name = md.GetString(ad.Name);
                        z.Version = ad.Version;
                        foreach (CustomAttributeHandle h in ad.GetCustomAttributes())
                        {
                            CustomAttribute ca = md.GetCustomAttribute(h);
                            string type = AttributeName(md, ca.Constructor);
                            if (type != "AssemblyTitleAttribute" && type != "AssemblyCompanyAttribute" && type != "AssemblyDescriptionAttribute")
                                continue;
                            BlobReader br = md.GetBlobReader(ca.Value);
                            if (br.ReadUInt16() != 1)
                                continue;
                            string value = br.ReadSerializedString() ?? "";
                            if (type == "AssemblyTitleAttribute" && value.Length > 0) z.Name = value;
                            if (type == "AssemblyCompanyAttribute") z.By = value;
                            if (type == "AssemblyDescriptionAttribute") z.Description = value;
                        }
                    }
                    return z;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("skipping " + path + ": " + e.Message);
                return null;
            }
        }

        static string AttributeName(MetadataReader md, EntityHandle ctor)
        {
            if (ctor.Kind == HandleKind.MemberReference)
            {
                EntityHandle parent = md.GetMemberReference((MemberReferenceHandle)ctor).Parent;
                if (parent.Kind == HandleKind.TypeReference)
                    return md.GetString(md.GetTypeReference((TypeReferenceHandle)parent).Name);
            }
            else if (ctor.Kind == HandleKind.MethodDefinition)
                return md.GetString(md.GetTypeDefinition(md.GetMethodDefinition((MethodDefinitionHandle)ctor).GetDeclaringType()).Name);
            return "";
        }

        static ZipArchive ZipFile(string path)
        {
            return new ZipArchive(File.OpenRead(path), ZipArchiveMode.Read);
        }

        static byte[] Entry(string path, string name)
        {
            using (ZipArchive za = ZipFile(path))
                return ReadAll(za.GetEntry(name));
        }

        static byte[] ReadAll(ZipArchiveEntry e)
        {
            MemoryStream ms = new MemoryStream();
            using (Stream s = e.Open())
                s.CopyTo(ms);
            return ms.ToArray();
        }

        static string Query(string query, string key)
        {
            foreach (string part in query.TrimStart('?').Split('&'))
                if (part.StartsWith(key + "="))
                    return Uri.UnescapeDataString(part.Substring(key.Length + 1));
            return null;
        }

        string CountersFile { get { return System.IO.Path.Combine(dir, "counters.txt"); } }

        Dictionary<string, Counter> ReadCounters()
        {
            Dictionary<string, Counter> d = new Dictionary<string, Counter>();
            if (File.Exists(CountersFile))
                foreach (string line in File.ReadAllLines(CountersFile))
                {
                    string[] f = line.Split('\t');
                    if (f.Length >= 4)
                        d[f[3]] = new Counter { Id = int.Parse(f[0]), Downloads = int.Parse(f[1]), Rating = f[2] };
                }
            return d;
        }

        void WriteCounters(Dictionary<string, Counter> counters)
        {
            Directory.CreateDirectory(dir);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, Counter> p in counters)
                lines.Add(p.Value.Id + "\t" + p.Value.Downloads + "\t" + p.Value.Rating + "\t" + p.Key);
            File.WriteAllLines(CountersFile, lines);
        }
    }
}
