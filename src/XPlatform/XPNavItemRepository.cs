/*
 * Holds the navigation setup. XPNavItemRepository maps short class names to prototype nav items,
 * and XPNavItemPaths maps strings such as "/country/eventcat" to those names. To open a screen,
 * the path built from the parameter keys is looked up, and the prototype found by class name
 * creates a fresh item with the parameters. The new item then learns which parameter is its own,
 * and XPNavItemRepositoryItem wraps one prototype as a factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VallaNia.XPlatform
{
    public class XPNavItemRepositoryItem
    {
        private XPNavItem navItemCreator;

        public XPNavItemRepositoryItem(XPNavItem navItem)
        {
            this.navItemCreator = navItem;
        }

        public XPNavItem CreateNavItem(List<XPNaviParameter> paramtrs)
        {
            return this.navItemCreator.CreateInstance(paramtrs);
        }
    }

    public class XPNavItemRepository : Dictionary<string, XPNavItem>
    {
        public void RegisterNavItemStub(string NavItemClassName)
        {
            if (!this.ContainsKey(NavItemClassName))
                this.Add(NavItemClassName, null);
            else
                this[NavItemClassName] = null;
        }

        public void RegisterNavItem(XPNavItem navItem)
        {
            string s = navItem.ClassName();
            if (!this.ContainsKey(s))
                this.Add(s, navItem);
            else
                this[s] = navItem;
        }

        /// <summary>
        /// Throws with the missing name instead of a bare KeyNotFoundException; a name registered
        /// only as a stub returns null.
        /// </summary>
        public XPNavItem GetNavItemWithClassName(string cName)
        {
            if (this.ContainsKey(cName))
                return this[cName];
            else
                throw new Exception(string.Format("No NavItem with class name '{0}' in Repository", cName));
        }

        public void CheckConsistency() 
        {
            foreach (var n in this.Keys)
            {
                if (this[n] == null)
                {
                    throw new Exception(string.Format("NavItem with class name '{0}' not implemented", n));
                }
            }
        }
    }

    public class XPNavItemPaths : Dictionary<string, string>
    {
        /// <summary>
        /// Names are resolved against this repository only at CreateInstance time, so nav items may
        /// be registered after their paths.
        /// </summary>
        private XPNavItemRepository repository;

        public XPNavItemPaths(XPNavItemRepository rep)
        {
            this.repository = rep;
        }
        public void RegisterNavPath(string NavigationString, XPNavItem nItem)
        {
            this.RegisterNavPath(NavigationString, nItem.ClassName());
        }

        /// <summary>
        /// The class name is not checked against the repository here. Add throws ArgumentException
        /// for a path already registered.
        /// </summary>
        public void RegisterNavPath(string NavigationString, string navItemClassName)
        {
            if (!NavigationString.StartsWith("/"))
                throw new Exception("Navigation must start with /");
            if (NavigationString.Length == 1)
                throw new Exception("Navigation must not be '/'. First tag must be given!");
            this.Add(NavigationString, navItemClassName);
        }

        /// <summary>
        /// Returns null for an unknown path, and a known path whose class name is missing throws
        /// from GetNavItemWithClassName. parameterMark is the index of the last parameter, for
        /// example 2 for three parameters.
        /// </summary>
        public XPNavItem CreateInstance(string NavigationPath, List<XPNaviParameter> paramtrs)
        {
            if (this.ContainsKey(NavigationPath))
            {
                XPNavItem n = repository.GetNavItemWithClassName(this[NavigationPath]);
                XPNavItem ret = n.CreateInstance(paramtrs);
                ret.parameterMark = paramtrs.Count() - 1;
                return ret;
            }
            else
                return null;
        }

        /// <summary>
        /// Joins the parameter keys after a leading slash, so keys country and eventcat give
        /// "/country/eventcat". An empty list gives "/", which RegisterNavPath never accepts, so
        /// that path finds no item.
        /// </summary>
        public static string CompileNavigationPathFromParameters(List<XPNaviParameter> paramtrs)
        {
            string ret = "/";
            bool first = true;
            foreach (XPNaviParameter p in paramtrs)
            {
                if (!first)
                    ret += "/";
                ret += p.Key;
                first = false;
            }

            return ret;
        }

    }
}
