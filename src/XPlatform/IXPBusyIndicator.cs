/*
 * Contract for showing a busy state for a context and clearing it.
 */
namespace VallaNia.XPlatform 
{
	public interface IXPBusyIndicator 
	{
		void Busy( object ctx );	
		void Done();	
	}

}
