/// <summary>
///  Service using XML-RPC format
/// </summary>
[CookComputing.XmlRpc.XmlRpcUrlAttribute("http://ext.last.fm/1.0/webclient/xmlrpc.php")]
public interface IStateName : CookComputing.XmlRpc.IXmlRpcProxy {
  
  /// <remarks/>
  [CookComputing.XmlRpc.XmlRpcMethodAttribute("getSession")]
  string[] GetSession();
}
