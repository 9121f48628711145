// Stand-in for the XML-RPC.NET client: XmlRpcProxyGen.Create<T>() gives an object implementing the
// interface T; each call posts an XML-RPC methodCall to the interface's XmlRpcUrl through
// WebRequest, so the default proxy (http_proxy under Mono) applies, and decodes the
// methodResponse. A fault is thrown as an exception whose message holds its code and text.
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Xml;

namespace CookComputing.XmlRpc
{
    /// <summary>Base of every proxy interface.</summary>
    public interface IXmlRpcProxy
    {
    }

    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class)]
    public class XmlRpcUrlAttribute : Attribute
    {
        public XmlRpcUrlAttribute(string uri) { Uri = uri; }
        public string Uri { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class XmlRpcMethodAttribute : Attribute
    {
        public XmlRpcMethodAttribute(string method) { Method = method; }
        public string Method { get; private set; }
    }

    public static class XmlRpcProxyGen
    {
        public static T Create<T>()
        {
            // Here the proxy is a remoting transparent proxy whose URL is fixed from the
            // interface's XmlRpcUrl attribute when it is made. XML-RPC.NET instead emits a class
            // derived from XmlRpcClientProtocol, whose Url, Timeout and Proxy can be changed
            // through IXmlRpcProxy, which stays empty in this stub.
            return (T)new ClientProxy(typeof(T)).GetTransparentProxy();
        }

        class ClientProxy : RealProxy
        {
            readonly string url;

            internal ClientProxy(Type type) : base(type)
            {
                XmlRpcUrlAttribute a = (XmlRpcUrlAttribute)Attribute.GetCustomAttribute(type, typeof(XmlRpcUrlAttribute));
                if (a != null)
                    url = a.Uri;
            }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                MethodInfo mi = (MethodInfo)call.MethodBase;
                try
                {
                    object ret;
                    if (mi.DeclaringType == typeof(object))
                        ret = mi.Name == "GetType" ? (object)GetProxiedType() : mi.Invoke(this, call.Args);
                    else
                        ret = ToType(Post(mi, call.Args), mi.ReturnType);
                    return new ReturnMessage(ret, null, 0, call.LogicalCallContext, call);
                }
                catch (Exception e)
                {
                    return new ReturnMessage(e is TargetInvocationException ? e.InnerException : e, call);
                }
            }

            object Post(MethodInfo mi, object[] args)
            {
                XmlRpcMethodAttribute ma = (XmlRpcMethodAttribute)Attribute.GetCustomAttribute(mi, typeof(XmlRpcMethodAttribute));
                string name = ma != null && !string.IsNullOrEmpty(ma.Method) ? ma.Method : mi.Name;
                MemoryStream body = new MemoryStream();
                using (XmlWriter w = XmlWriter.Create(body, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
                {
                    w.WriteStartElement("methodCall");
                    w.WriteElementString("methodName", name);
                    w.WriteStartElement("params");
                    foreach (object a in args)
                    {
                        w.WriteStartElement("param");
                        XmlRpcValue.Write(w, a);
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                    w.WriteEndElement();
                }
                WebRequest req = WebRequest.Create(url);
                req.Method = "POST";
                req.ContentType = "text/xml";
                req.ContentLength = body.Length;
                using (Stream s = req.GetRequestStream())
                    body.WriteTo(s);
                XmlDocument doc = new XmlDocument();
                doc.PreserveWhitespace = true;
                doc.XmlResolver = null;
                using (WebResponse resp = req.GetResponse())
                using (Stream s = resp.GetResponseStream())
                    doc.Load(s);
                XmlElement root = doc.DocumentElement;
                if (root == null || root.Name != "methodResponse")
                    throw new XmlException("not an XML-RPC methodResponse");
                XmlElement fault = root["fault"];
                if (fault != null)
                {
                    XmlRpcStruct f = XmlRpcValue.Read(fault["value"]) as XmlRpcStruct;
                    object code = f == null ? null : f["faultCode"];
                    object text = f == null ? null : f["faultString"];
                    // XML-RPC.NET throws an XmlRpcFaultException with FaultCode and FaultString
                    // properties, but this stub throws a plain Exception, so a caller can tell a
                    // fault only by its message.
                    throw new Exception("XML-RPC fault " + code + ": " + text);
                }
                XmlElement p = root["params"] == null ? null : root["params"]["param"];
                return p == null ? null : XmlRpcValue.Read(p["value"]);
            }

            /// <summary>Fits a decoded value to the method's return type (e.g. object[] to string[]).</summary>
            static object ToType(object v, Type t)
            {
                if (t == typeof(void) || v == null || t.IsInstanceOfType(v))
                    return v;
                if (t.IsArray && v is object[])
                {
                    object[] src = (object[])v;
                    Array a = Array.CreateInstance(t.GetElementType(), src.Length);
                    for (int i = 0; i < src.Length; i++)
                        a.SetValue(ToType(src[i], t.GetElementType()), i);
                    return a;
                }
                return Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }
}
