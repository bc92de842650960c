namespace VallaNia.XPlatform 
{
	/// <summary>
	/// Item with id, title and image for prototype lists.
	/// </summary>
	public interface IXPPrototypeModelItem
	{
		string IdValue { get; }
		string TitleValue { get; }
		string ImageValue { get; }
	}
}
