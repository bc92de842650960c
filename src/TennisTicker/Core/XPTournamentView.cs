/*
 * Placeholder view for the tournament nav item. CreateInstance records the item and returns a
 * fresh view bound to it; InitAndRun and ReActivated do nothing.
 */
using VallaNia.XPlatform;
using VallaNia.TennisTicker.Core.Controller;

namespace VallaNia.TennisTicker.Core 
{
	public class XPTournamentView : IXPView 
	{
		public XPNavItem MyNavItem {get;private set;}
		
		public IXPView CreateInstance (XPNavItem nItem)
		{
			MyNavItem = nItem;
			return new XPTournamentView{MyNavItem = nItem};
		}

		public string ClassName ()
		{
			return "XPTournamentView";
		}

		public void InitAndRun ()
		{		
		}

		public void ReActivated ()
		{
		}
	}
}
