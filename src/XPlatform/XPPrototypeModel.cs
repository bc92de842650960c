/*
 * Groups one master model item with its list of detail items.
 */
using System.Collections.Generic;

namespace VallaNia.XPlatform 
{
	public class XPPrototypeModel
	{
		public IXPPrototypeModelItem master;
		public List<IXPPrototypeModelItem> details;
	}
}
