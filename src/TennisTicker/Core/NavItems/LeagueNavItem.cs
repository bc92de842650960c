/*
 * Describes the league step of the navigation: the base class clones it through CreateInstance
 * with the current parameters, gets a LeagueController for its data and the XPLeagueView that
 * shows it, and tags it "league", so the "tie" tag returned for action 0 picks the next step.
 */
using VallaNia.TennisTicker.Core.Controller;
using VallaNia.TennisTicker.Core.Model;
using VallaNia.XPlatform;
using System.Collections.Generic;

namespace VallaNia.TennisTicker.Core.NavItems
{
    /// <summary>
    /// Navigation item for the league level; forward navigation always leads to ties.
    /// </summary>
    public class LeagueNavItem : XPNavItemWithTags
    {
        public LeagueNavItem()
            : base()
        {

        }
        public LeagueNavItem(List<XPNaviParameter> paramtrs)
            : base(paramtrs)
        {

        }

        /// <summary>
        /// Gives the base a new item of this same type for the given parameters, so each navigation
        /// step can get its own league item.
        /// </summary>
        public override XPNavItem CreateInstance(List<XPNaviParameter> paramtrs)
        {
            return new LeagueNavItem(paramtrs);
        }

        protected override XPController makeController(List<XPNaviParameter> paramtrs)
        {
            return new LeagueController(paramtrs);
        }

        public override string GetViewName(List<XPNaviParameter> paramtrs)
        {
            return "XPLeagueView";
        }

        public override string GetMasterTag()
        {
            return "league";
        }

        /// <summary>
        /// Only action 0 exists; other values throw IndexOutOfRangeException.
        /// </summary>
        public override string GetDetailTagForAction(int action, int sel)
        {
            string[] details = new string[]{
                "tie"
            };

            // The selected row sel plays no part here: every row of a league leads to the tie
            // level.
            return details[action];
        }
    }
}
