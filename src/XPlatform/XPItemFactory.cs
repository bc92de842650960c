/*
 * Base for app setup. Subclasses register nav items, navigation paths, services and message
 * strings into the repositories they are given.
 */
namespace VallaNia.XPlatform 
{
	public abstract class XPItemFactory
	{
		public abstract void RegisterNavItemsInRepository(XPNavItemRepository repository);
		public abstract void RegisterNavPaths(XPNavItemPaths paths);
		public abstract void RegisterServices(XPServiceRepository services);
		public abstract void RegisterStrings();
	}
}
