/*
 * Outcome of an async XML fetch: a success flag and the wrapped document.
 */
namespace VallaNia.XPlatform
{
	public class XPXMLAsyncDownloadResult
	{
		public bool success;
		public XPXDocumentDisposable doc;
	}
}
