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

	/// <summary>
	/// Each query holds moviehash and moviebytesize, or query (words of the name), and may hold
	/// sublanguageid. The reply's "data" lists one struct per subtitle file found.
	/// </summary>
	[XmlRpcMethod("SearchSubtitles")]
	XmlRpcStruct SearchSubtitles(string token, XmlRpcStruct[] queries);

	/// <summary>
	/// The reply's "data" lists, per IDSubtitleFile asked for, "idsubtitlefile" and "data", the
	/// file gzipped and in base64.
	/// </summary>
	[XmlRpcMethod("DownloadSubtitles")]
	XmlRpcStruct DownloadSubtitles(string token, string[] idsubtitlefiles);
}
