// Part of the XML-RPC.NET stand-in: writes and reads XML-RPC <value> elements. Also linked into
// the web stand-in (stubs/web), which answers XML-RPC calls with it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace CookComputing.XmlRpc
{
    internal static class XmlRpcValue
    {
        const string DateFormat = "yyyyMMdd'T'HH':'mm':'ss";

        /// <summary>Writes one value as &lt;value&gt;...&lt;/value&gt;.</summary>
        internal static void Write(XmlWriter w, object v)
        {
            w.WriteStartElement("value");
            if (v == null)
                w.WriteElementString("nil", "");
            else if (v is string)
                w.WriteElementString("string", (string)v);
            else if (v is int || v is short || v is byte)
                w.WriteElementString("i4", Convert.ToString(v, CultureInfo.InvariantCulture));
            else if (v is long)
                w.WriteElementString("i8", Convert.ToString(v, CultureInfo.InvariantCulture));
            else if (v is bool)
                w.WriteElementString("boolean", (bool)v ? "1" : "0");
            else if (v is double || v is float || v is decimal)
                w.WriteElementString("double", Convert.ToDouble(v).ToString("R", CultureInfo.InvariantCulture));
            else if (v is DateTime)
                w.WriteElementString("dateTime.iso8601", ((DateTime)v).ToString(DateFormat, CultureInfo.InvariantCulture));
            else if (v is byte[])
                w.WriteElementString("base64", Convert.ToBase64String((byte[])v));
            else if (v is IDictionary)
            {
                w.WriteStartElement("struct");
                foreach (DictionaryEntry e in (IDictionary)v)
                {
                    w.WriteStartElement("member");
                    w.WriteElementString("name", e.Key.ToString());
                    Write(w, e.Value);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            else if (v is IEnumerable)
            {
                w.WriteStartElement("array");
                w.WriteStartElement("data");
                foreach (object o in (IEnumerable)v)
                    Write(w, o);
                w.WriteEndElement();
                w.WriteEndElement();
            }
            else
                throw new ArgumentException("XML-RPC cannot carry a " + v.GetType().Name);
            w.WriteEndElement();
        }

        /// <summary>Reads a &lt;value&gt; element: struct gives XmlRpcStruct, array gives object[].</summary>
        internal static object Read(XmlElement value)
        {
            XmlElement t = null;
            foreach (XmlElement c in Elements(value)) { t = c; break; }
            // A value with no type element is a string.
            if (t == null)
                return value.InnerText;
            string s = t.InnerText;
            switch (t.Name)
            {
                case "string": return s;
                case "i4":
                case "int": return int.Parse(s.Trim(), CultureInfo.InvariantCulture);
                case "i8": return long.Parse(s.Trim(), CultureInfo.InvariantCulture);
                case "boolean": return s.Trim() == "1";
                case "double": return double.Parse(s.Trim(), CultureInfo.InvariantCulture);
                case "base64": return Convert.FromBase64String(s.Trim());
                case "dateTime.iso8601": return DateTime.ParseExact(s.Trim(), DateFormat, CultureInfo.InvariantCulture);
                case "nil": return null;
                case "struct":
                    XmlRpcStruct st = new XmlRpcStruct();
                    foreach (XmlElement m in Elements(t))
                        st[m["name"].InnerText] = Read(m["value"]);
                    return st;
                case "array":
                    List<object> list = new List<object>();
                    XmlElement data = t["data"];
                    if (data != null)
                        foreach (XmlElement v in Elements(data))
                            list.Add(Read(v));
                    return list.ToArray();
            }
            throw new FormatException("unknown XML-RPC type " + t.Name);
        }

        /// <summary>The element children of a node (whitespace between them is kept by the reader).</summary>
        internal static IEnumerable<XmlElement> Elements(XmlNode n)
        {
            foreach (XmlNode c in n.ChildNodes)
                if (c is XmlElement)
                    yield return (XmlElement)c;
        }
    }
}
