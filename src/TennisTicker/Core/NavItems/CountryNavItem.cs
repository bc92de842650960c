/*
 * Describes the country screen for tag-based navigation. Each copy is built from a parameter list
 * and gets a parameterless CountryController and the view XPCountryView. It names "country" as its
 * own tag, and moving forward leads to the "eventcat" tag.
 */
using VallaNia.TennisTicker.Core.Controller;
using VallaNia.TennisTicker.Core.Model;
using VallaNia.XPlatform;
using System.Collections.Generic;

namespace VallaNia.TennisTicker.Core.NavItems
{
    public class CountryNavItem : XPNavItemWithTags
    {
        public CountryNavItem()
            : base()
        {

        }
        public CountryNavItem(List<XPNaviParameter> paramtrs)
            : base(paramtrs)
        {

        }

        public override XPNavItem CreateInstance(List<XPNaviParameter> paramtrs)
        {
            return new CountryNavItem(paramtrs);
        }

        protected override XPController makeController(List<XPNaviParameter> paramtrs)
        {
            return new CountryController();
        }

        public override string GetViewName(List<XPNaviParameter> paramtrs)
        {
            return "XPCountryView";
        }

        public override string GetMasterTag()
        {
            return "country";
        }

        /// <summary>
        /// Only action 0 maps to a tag. Any other action indexes past the one-element array and
        /// throws IndexOutOfRangeException, and sel plays no part.
        /// </summary>
        public override string GetDetailTagForAction(int action, int sel)
        {
            string[] details = new string[]{
                "eventcat"
            };

            return details[action];
        }
    }
}
