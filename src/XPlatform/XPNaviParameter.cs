/*
 * Navigation argument with a key and value that can also carry a filter, a nav item or a model
 * instance. Both constructors start Filter as empty and navItem as null.
 */
namespace VallaNia.XPlatform 
{	
	public class XPNaviParameter
	{	
		public string Key { get; set; }	
		public string Value { get; set; }
		public string Filter { get; set; }
		public XPNavItem navItem { get; set; }
		public IXPModel ModelInstance { get; set; }
		public XPNaviParameter() { 
			navItem = null; 
			Filter = "";
		}

		public XPNaviParameter(string @key) : this()
		{
			Key = @key;
			Value = "";
			ModelInstance = null;
			Filter = "";
		}
	}
}
