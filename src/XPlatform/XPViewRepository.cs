/*
 * Holds views by class name. CheckConsistency makes sure every stubbed view was supplied and every
 * view name requested by a registered nav item is present.
 */
using System;
using System.Collections.Generic;

namespace VallaNia.XPlatform
{
    public class XPViewRepository : Dictionary<string, IXPView>
    {

        public void RegisterViewStub(string ViewClassName)
        {
            if (!this.ContainsKey(ViewClassName))
                this.Add(ViewClassName, null);
            else
                this[ViewClassName] = null;
        }

        public void RegisterView(IXPView view)
        {
            string s = view.ClassName();
            if (!this.ContainsKey(s))
                this.Add(s, view);
            else
                this[s] = view;
        }

        public void CheckConsistency(XPNavItemRepository nirep)
        {
            foreach (var n in this.Keys)
            {
                if (this[n] == null)
                {
                    throw new Exception(string.Format("View with class name '{0}' not implemented", n));
                }
            }
            // Check the NavItemRepository:
            // Get all the NavItems and CHECK whether the view name we need is also registered in here
            foreach (var n in nirep.Keys)
            {
                // Nav items are asked for their view name with null parameters, and an empty name
                // means no view is required. For example, a CountryNavItem entry requires
                // "XPCountryView" to be a key here.
                string t = nirep[n].GetViewName(null);
                if (t.Length > 0)
                {
                    if (!this.ContainsKey(t))
                    {
                        throw new Exception(string.Format("View with class name '{0}' is referenced but not registered", t));
                    }
                }
            }
        }

    }
}
