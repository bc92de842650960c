/*
 * Describes the event-category screen: copies made from a parameter list get an
 * EventCategoryController that receives the same parameters, and the view XPEventCategoryView. Its
 * forward tag depends on the loaded data rather than the action, so the controller's model must be
 * in place before GetDetailTagForAction runs.
 */
using VallaNia.TennisTicker.Core.Controller;
using VallaNia.TennisTicker.Core.Model;
using VallaNia.XPlatform;
using System.Collections.Generic;

namespace VallaNia.TennisTicker.Core.NavItems
{
    public class EventCategoryNavItem : XPNavItemWithTags
    {
        public EventCategoryNavItem()
            : base()
        {

        }
        public EventCategoryNavItem(List<XPNaviParameter> paramtrs)
            : base(paramtrs)
        {

        }

        public override XPNavItem CreateInstance(List<XPNaviParameter> paramtrs)
        {
            return new EventCategoryNavItem(paramtrs);
        }

        protected override XPController makeController(List<XPNaviParameter> paramtrs)
        {
            return new EventCategoryController(paramtrs);
        }

        public override string GetViewName(List<XPNaviParameter> paramtrs)
        {
            return "XPEventCategoryView";
        }

        public override string GetMasterTag()
        {
            return "eventcat";
        }

        /// <summary>
        /// The action is ignored and sel indexes the EventCategoryList model. For example, an entry
        /// with isLeague 1 leads to "league" and one with isLeague 0 leads to "tournament"; a model
        /// of another type makes the cast throw.
        /// </summary>
        public override string GetDetailTagForAction(int action, int sel)
        {
            EventCategoryList list = (EventCategoryList)this.controller.GetModel();
            if (list[sel].isLeague != 0)
                return "league";
            else
                return "tournament";
        }
    }
}
