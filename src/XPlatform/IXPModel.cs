/*
 * Minimal model contract: an id and a title, both as strings.
 */
namespace VallaNia.XPlatform 
{
	public interface IXPModel
	{
		string IdValue { get; }
		string TitleValue { get; }
	}
}
