/*
 * Placeholder view for the tie nav item. CreateInstance records the item and returns a fresh view
 * bound to it; the lifecycle hooks are empty.
 */
using VallaNia.XPlatform;
using VallaNia.TennisTicker.Core.Controller;

namespace VallaNia.TennisTicker.Core 
{
	public class XPTieView : IXPView 
	{
		public XPNavItem MyNavItem {get;private set;}
		
		public IXPView CreateInstance (XPNavItem nItem)
		{
			MyNavItem = nItem;
			return new XPTieView{MyNavItem = nItem};
		}

		public string ClassName ()
		{
			return "XPTieView";
		}

		public void InitAndRun ()
		{		
		}

		public void ReActivated ()
		{
		}
	}
}
