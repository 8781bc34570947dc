using System.Net;

namespace VELBEVEX.Utils
{
	public static class AwesomeHttpEncoder
	{
		/// <summary>
		/// Turns HTML character references, such as "&amp;#8364;" in a store price, into their
		/// characters.
		/// </summary>
		public static string DecodeHtmlChars(string text)
		{
			return WebUtility.HtmlDecode(text);
		}
	}
}
