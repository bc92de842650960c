/*
 * Describes the match list screen, built like the other tag-based items with a MatchController and
 * the view XPMatchView. Forward navigation opens no new screen here. It records the selection and,
 * for a finished match with a score card, hands the Match to whatever was assigned to
 * signalScoreCard.
 */
using VallaNia.TennisTicker.Core.Controller;
using VallaNia.TennisTicker.Core.Model;
using VallaNia.XPlatform;
using System.Collections.Generic;

namespace VallaNia.TennisTicker.Core.NavItems
{
    public class MatchNavItem : XPNavItemWithTags
    {
        public delegate void SignalScoreCardDisplayDelegate(Match m);
        /// <summary>
        /// Assigned by the hosting code to show a score card; while it is null, selecting a match
        /// only stores the selection.
        /// </summary>
        public SignalScoreCardDisplayDelegate signalScoreCard;

        public MatchNavItem()
            : base()
        {

        }
        public MatchNavItem(List<XPNaviParameter> paramtrs)
            : base(paramtrs)
        {

        }

        public override XPNavItem CreateInstance(List<XPNaviParameter> paramtrs)
        {
            return new MatchNavItem(paramtrs);
        }

        protected override XPController makeController(List<XPNaviParameter> paramtrs)
        {
            return new MatchController(paramtrs);
        }

        public override string GetViewName(List<XPNaviParameter> paramtrs)
        {
            return "XPMatchView";
        }

        public override string GetMasterTag()
        {
            return "match";
        }

        /// <summary>
        /// Only action 0 gives a tag, "scorecard"; any other action throws
        /// IndexOutOfRangeException.
        /// </summary>
        public override string GetDetailTagForAction(int action, int sel)
        {
            string[] details = new string[]{
                "scorecard"
            };

            return details[action];
        }

        /// <summary>
        /// Overrides forward navigation without calling the base version. A match that is Completed
        /// with scoreCardAvailable 2 fires the delegate, while one that is Completed with 0, or of
        /// any other type, changes only Selection.
        /// </summary>
        public override void NavigateForward(int action, int sel)
        {
            this.Selection = sel;
            Match match = (Match)this.controller.GetModelEntryAt(sel);
            if (match.matchType == MatchList.MatchType.Completed && match.scoreCardAvailable > 0)
            {
                if (this.signalScoreCard != null)
                {
                    this.signalScoreCard(match);
                }
            }
        }
    }
}
