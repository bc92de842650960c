/*
 * Placeholder view for the country nav item. CreateInstance records the item on itself and returns
 * a fresh view bound to it; InitAndRun and ReActivated do nothing.
 */
using VallaNia.XPlatform;
using VallaNia.TennisTicker.Core.Controller;

namespace VallaNia.TennisTicker.Core 
{
	public class XPCountryView : IXPView 
	{
		public XPNavItem MyNavItem {get;private set;}
		
		public IXPView CreateInstance (XPNavItem nItem)
		{
			MyNavItem = nItem;
			return new XPCountryView{MyNavItem = nItem};
		}

		public string ClassName ()
		{
			return "XPCountryView";
		}

		public void InitAndRun ()
		{		
		}

		public void ReActivated ()
		{
		}
	}
}
