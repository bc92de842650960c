/*
 * Platform-neutral contract for opening a URL or a file path.
 */
namespace VallaNia.TennisTicker.Core 
{
	public interface ILink
	{
		void OpenUrl (string url);
		void OpenFile (string path);
	}
}
