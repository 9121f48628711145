// Stand-in for XML-RPC.NET's XmlRpcStruct: an XML-RPC <struct>, member name to value.
using System.Collections;

namespace CookComputing.XmlRpc
{
    public class XmlRpcStruct : Hashtable
    {
    }
}
