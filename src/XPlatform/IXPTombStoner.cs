/*
 * Contract for saving state and loading it back.
 */
namespace VallaNia.XPlatform 
{
	public interface IXPTombStoner 
	{
		void Save();	
		void Load();	
	}

}
