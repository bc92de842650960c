/*
 * List item model that adds a third text line to two-line items.
 */
using VallaNia.XPlatform;

namespace VallaNia.TennisTicker.Core 
{
	public interface IThreeLineListItem : ITwoLineListItem, IXPModel
	{
		string TextValue3 { get; }
	}
}
