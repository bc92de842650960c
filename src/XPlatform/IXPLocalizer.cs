/*
 * Contract for reading localized resources by name as strings, numbers of several types, or raw
 * objects. One string overload also takes a fallback value.
 */
namespace VallaNia.XPlatform 
{
	public interface IXPLocalizer
    {
        string GetLocalizedString(string resname, string fallbackValue);
        string GetLocalizedString(string resname);
        int GetLocalizedInt(string resname);
        double GetLocalizedDouble(string resname);
		decimal GetLocalizedDecimal(string resname);
		float GetLocalizedFloat (string resname);
        object GetLocalizedValue (string resname);
    }
}
