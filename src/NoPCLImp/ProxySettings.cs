using System.Net;

namespace NoPCLImp
{
	/// <summary>
	/// Proxy for the program's own web requests: the system proxy.
	/// </summary>
	public static class ProxySettings
	{
		public static IWebProxy Get() { return WebRequest.DefaultWebProxy; }
	}
}
