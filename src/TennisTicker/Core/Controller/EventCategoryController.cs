using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using VallaNia.TennisTicker.Core.Model;
using VallaNia.TennisTicker.Core.Services;
using VallaNia.XPlatform;
using System.Threading.Tasks;
using System;

namespace VallaNia.TennisTicker.Core.Controller {
    public class EventCategoryController : VallaNia.XPlatform.XPController {

        // note me: The controller hold the model and does this way store/load state (so no loss by view switch)
        public EventCategoryList Model;

        /// <summary>
        /// The master comes from the "country" navigation parameter and is kept across loads.
        /// </summary>
        public EventCategoryController(List<XPNaviParameter> p) {
            Model = new EventCategoryList();
            Model.master = XPApp.GetParamModelInstance(p, "country");
        }

        /// <summary>
        /// Clearing here makes every load replace the list instead of appending to it.
        /// </summary>
        protected override XPlatform.XPService makeService(List<XPlatform.XPNaviParameter> parameters) {
            Model.Clear();
            EventCategoryService ec_s = new EventCategoryService();
            if (parameters != null) {
                var ioc = parameters.Find(country => country.Key == "ioccode");
                if (ioc != null) {
                    // UrlPattern must hold a format placeholder for the IOC code; without an
                    // "ioccode" parameter the code comes from the country given as master.
                    ec_s.UrlPattern = string.Format(ec_s.UrlPattern, ioc.Value);
                } else if (Model.master != null) {
                    ec_s.UrlPattern = string.Format(ec_s.UrlPattern, Model.master.IdValue);
                }
            }
            return ec_s;
        }

        /// <summary>
        /// Parsing happens whenever a document exists, even if the call was not reported as
        /// successful.
        /// </summary>
        public override void OnEndServiceCall(XPlatform.XPService service, XPlatform.XPService.ResultCode result) {
            var res = service.result;
            bool hasResult = result == XPlatform.XPService.ResultCode.Successful;
            if (res != null) {
                FillModelFromXdoc(res);
            }
            loadDone(hasResult);
        }

        private void FillModelFromXdoc(XDocument loaded) {
            // iocCode from Parameter supplied model
            var iocCode = Model.master != null ? Model.master.IdValue : "";
            // iocCode and id are required and throw when absent; the rest fall back to "" or 0.
            var ec = loaded.Descendants("eventcategory").Select(item =>
               new EventCategory {
                   fullName = TryString( item,"fullname", "")     // Will be mostly so, but prior releases can have no fullname set in a category
                   ,urlFlagSmall = TryString(item,"urlFlagSmall","")
                   ,urlTournamentOrLeagueService = TryString(item,"urlTournamentOrLeagueService","")
                   ,iocCode = item.Element("iocCode").Value
                   ,id = item.Element("id").Value
                   ,isLeague = TryInt(item,"isLeague",0)
               });
            Model.AddRange(ec);
        }

        #region implements XPController
        public override object GetModel() {
            return Model;
        }

        public override VallaNia.XPlatform.IXPModel GetModelMaster() {
            return Model == null ? null : Model.master;
        }

        public override int GetModelEntryCount() {
            return Model.Count();
        }

        public override VallaNia.XPlatform.IXPModel GetModelEntryAt(int position) {
            return Model[position];
        }


        public override VallaNia.XPlatform.XPPrototypeModel GeneratePrototypeModel() {
            VallaNia.XPlatform.XPPrototypeModel pm = new VallaNia.XPlatform.XPPrototypeModel();
            pm.master = null;
            pm.details = new List<VallaNia.XPlatform.IXPPrototypeModelItem>();
            foreach (var c in Model) {
                pm.details.Add(c);
            }
            return pm;
        }
        #endregion 

        public async Task<EventCategoryList> GetAsync(List<VallaNia.XPlatform.XPNaviParameter> p) {
            var ecs = ((EventCategoryService)makeService(p));
            var loaded = await ecs.GetAsync();
            if (loaded != null) {
                FillModelFromXdoc(loaded);
            }
            // for xplatform backwards compatibility the following is required and may be called by the mobile controler stuffs
            if (Model.Count == 0) {   // i.e. "the EventCategory service did not find anything"
                var msg = XPApp.store.localizer.GetLocalizedString("currently_no_events_in_live_score");
                Model.Add(new EventCategory { id = string.Empty, fullName = msg });
            }
            return Model;
        }

    }
}
