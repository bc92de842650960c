/*
 * Describes the tie step of the navigation: the base class clones it through CreateInstance with
 * the current parameters, gets a TieController for its data and the XPTieView that shows it, and
 * tags it "tie", so the "match" tag returned for action 0 picks the next step.
 */
using VallaNia.TennisTicker.Core.Controller;
using VallaNia.TennisTicker.Core.Model;
using VallaNia.XPlatform;
using System.Collections.Generic;

namespace VallaNia.TennisTicker.Core.NavItems
{
    /// <summary>
    /// Navigation item for the tie level; forward navigation always leads to matches.
    /// </summary>
    public class TieNavItem : XPNavItemWithTags
    {
        public TieNavItem()
            : base()
        {

        }
        public TieNavItem(List<XPNaviParameter> paramtrs)
            : base(paramtrs)
        {

        }

        /// <summary>
        /// Gives the base a new item of this same type for the given parameters, so each navigation
        /// step can get its own tie item.
        /// </summary>
        public override XPNavItem CreateInstance(List<XPNaviParameter> paramtrs)
        {
            return new TieNavItem(paramtrs);
        }

        protected override XPController makeController(List<XPNaviParameter> paramtrs)
        {
            return new TieController(paramtrs);
        }

        public override string GetViewName(List<XPNaviParameter> paramtrs)
        {
            return "XPTieView";
        }

        public override string GetMasterTag()
        {
            return "tie";
        }

        /// <summary>
        /// Only action 0 exists; other values throw IndexOutOfRangeException.
        /// </summary>
        public override string GetDetailTagForAction(int action, int sel)
        {
            string[] details = new string[]{
                "match"
            };

            // The selected row sel plays no part here: every row of a tie leads to the match
            // level.
            return details[action];
        }
    }
}
