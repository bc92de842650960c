/*
 * List item model that adds a second text line to an id and title.
 */
using VallaNia.XPlatform;

namespace VallaNia.TennisTicker.Core 
{
	public interface ITwoLineListItem : IXPModel
	{
		string TextValue2 { get; }
	}
}
