/*
 * Contract for one switch that turns pooling on or off.
 */
namespace VallaNia.TennisTicker.Core 
{
	public interface IPooling
	{
		bool EnablePooling { get; set; }
	}
}
