/*
 * Contract for views created per navigation item, with hooks for start and reactivation.
 */
namespace VallaNia.XPlatform
{
	public interface IXPView
	{
		IXPView CreateInstance (XPNavItem nItem);
		string ClassName();
		void InitAndRun();
		void ReActivated();
	}

}
