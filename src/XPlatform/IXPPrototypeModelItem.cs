/*
 * Model contract that adds an image reference to the id and title.
 */
namespace VallaNia.XPlatform 
{
	public interface IXPPrototypeModelItem : IXPModel
	{
		string ImageValue { get; }
	}
}
