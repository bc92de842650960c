using System;
using System.IO;
using System.Net.Http;
using System.Threading;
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

	/// <summary>
	/// Loads XML over HTTP or from a file. Every load is a fresh one; the services keep the cache.
	/// </summary>
	public class XPXMLLoader : IXPXMLLoader
	{
		private HttpClient client = new HttpClient();
		private CancellationTokenSource pending = new CancellationTokenSource();

		public XDocument LoadFromWeb (string url, bool forceLoad)
		{
			using (Stream stream = client.GetStreamAsync(url).GetAwaiter().GetResult())
			{
				return XDocument.Load(stream);
			}
		}

		public XDocument LoadFromFile (string filename, bool forceLoad)
		{
			return XDocument.Load(filename);
		}

		/// <summary>
		/// Does not block: del is called once the fetch ends, with success false on any failure, a
		/// cancel included.
		/// </summary>
		public async void AsyncLoadFromWeb (string url, bool forceLoad, AysncDownloadDoneDelegate del)
		{
			XPXMLAsyncDownloadResult result = new XPXMLAsyncDownloadResult();
			try
			{
				HttpResponseMessage response = await client.GetAsync(url, pending.Token);
				response.EnsureSuccessStatusCode();
				string text = await response.Content.ReadAsStringAsync();
				result.doc = new XPXDocumentDisposable { xDocument = XDocument.Parse(text) };
				result.success = true;
			}
			catch (Exception)
			{
				result.success = false;
			}
			del(result);
		}

		public void CancelRequest ()
		{
			pending.Cancel();
			pending = new CancellationTokenSource();
		}
	}

}
