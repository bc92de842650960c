/*
 * Holds an XDocument; Dispose only clears the reference and frees nothing else.
 */
using System;
using System.Xml.Linq;

namespace VallaNia.XPlatform 
{
	public class XPXDocumentDisposable : System.IDisposable
	{
		public System.Xml.Linq.XDocument xDocument { get; set; }
		public void Dispose()
		{
			this.xDocument = null;
		}
	}
}
