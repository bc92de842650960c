/*
 * Describes the tournament step of the navigation: the base class clones it through CreateInstance
 * with the current parameters, gets a TournamentController for its data and the XPTournamentView
 * that shows it, and tags it "tournament", with "match" as the tag for action 0.
 */
using VallaNia.TennisTicker.Core.Controller;
using VallaNia.TennisTicker.Core.Model;
using VallaNia.XPlatform;
using System.Collections.Generic;

namespace VallaNia.TennisTicker.Core.NavItems
{
    /// <summary>
    /// Navigation item for the tournament level; like ties, it leads straight to matches.
    /// </summary>
    public class TournamentNavItem : XPNavItemWithTags
    {
        public TournamentNavItem()
            : base()
        {

        }
        public TournamentNavItem(List<XPNaviParameter> paramtrs)
            : base(paramtrs)
        {

        }

        /// <summary>
        /// Gives the base a new item of this same type for the given parameters, so each navigation
        /// step can get its own tournament item.
        /// </summary>
        public override XPNavItem CreateInstance(List<XPNaviParameter> paramtrs)
        {
            return new TournamentNavItem(paramtrs);
        }

        protected override XPController makeController(List<XPNaviParameter> paramtrs)
        {
            return new TournamentController(paramtrs);
        }

        public override string GetViewName(List<XPNaviParameter> paramtrs)
        {
            return "XPTournamentView";
        }

        public override string GetMasterTag()
        {
            return "tournament";
        }

        /// <summary>
        /// Only action 0 exists; other values throw IndexOutOfRangeException.
        /// </summary>
        public override string GetDetailTagForAction(int action, int sel)
        {
            string[] details = new string[]{
                "match"
            };

            // The selected row sel plays no part here, so a tournament has no tie level between it
            // and its matches.
            return details[action];
        }
    }
}
