using System.Xml.Linq;
using VallaNia.MultiPlatform;
using VallaNia.XPlatform;

namespace VallaNia.XPlatform 
{
	/// <summary>
	/// Called once an async XML download finishes.
	/// </summary>
	public delegate void AysncDownloadDoneDelegate(XPXMLAsyncDownloadResult e);
	/// <summary>
	/// Loads XML from the web or a file; forceLoad asks for a fresh load.
	/// </summary>
	public interface IXPXMLLoader
	{
		XDocument LoadFromWeb (string url, bool forceLoad);

		XDocument LoadFromFile (string filename, bool forceLoad);

		void AsyncLoadFromWeb (string url, bool forceLoad, AysncDownloadDoneDelegate del);

		void CancelRequest ();
	}

}
