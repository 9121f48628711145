using CookComputing.XmlRpc;

/// <summary>
/// XML-RPC.NET generates the proxy at runtime, so each call posts to this URL unless the proxy's
/// Url is changed.
/// </summary>
[XmlRpcUrl("http://www.opensubtitles.org/xml-rpc")]
public interface IOpenSubtitles : IXmlRpcProxy {
	[XmlRpcMethod("ServerInfo")]
	XmlRpcStruct ServerInfo();

	[XmlRpcMethod("LogIn")]
	XmlRpcStruct LogIn(string username, string password, string language, string useragent);
}
