/*
 * Loads the leagues of one event category, which arrives as the "eventcat" navigation parameter
 * and becomes Model.master. makeService clears Model and, when the category supplies its own
 * league service address, points LeagueService at it. The XML result is then filtered down to the
 * leagues whose eventid equals the master's IdValue. Results reach Model either through the base
 * class's AsyncLoad callback or through GetAsync, which also adds a single localized message entry
 * when nothing matched.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using VallaNia.TennisTicker.Core.Model;
using VallaNia.TennisTicker.Core.Services;
using VallaNia.XPlatform;
using System.Threading.Tasks;

namespace VallaNia.TennisTicker.Core.Controller {
    public class LeagueController : VallaNia.XPlatform.XPController {

        public LeagueList Model;

        public LeagueController(List<XPNaviParameter> p) {
            Model = new LeagueList();
            // Model.master is set once here; makeService later reads it for the service address
            // and FillModelFromXdoc reads it for the eventid filter.
            Model.master = XPApp.GetParamModelInstance(p, "eventcat");
        }

        protected override XPlatform.XPService makeService(List<XPlatform.XPNaviParameter> p) {
            Model.Clear();
            var ls = new LeagueService();
            if (Model.master != null) {
                // The category's urlTournamentOrLeagueService replaces the service's default
                // UrlPattern only when it is non-empty; an empty string keeps the default.
                var ec = (Model.master as EventCategory);
                if (ec.urlTournamentOrLeagueService != "") {
                    ls.UrlPattern = ec.urlTournamentOrLeagueService;
                }
            }
            return ls;
        }

        public override void OnEndServiceCall(XPlatform.XPService service, XPlatform.XPService.ResultCode result) {
            // Unlike CountryController, a returned document is parsed even when the result code is
            // not Successful, while loadDone still reports only whether the call succeeded.
            var res = service.result;
            bool hasResult = result == XPlatform.XPService.ResultCode.Successful;
            if (res != null) {
                FillModelFromXdoc(res);
            }
            loadDone(hasResult);
        }

        private void FillModelFromXdoc(XDocument loaded) {
            // Only leagues whose eventid equals the master's IdValue are kept; for example, with
            // IdValue "7" a league whose eventid is "3" is dropped. The filter reads eventid and
            // Model.master directly, while the projected fields use TryString and default to empty
            // strings. The query runs when AddRange enumerates it.
            var l = loaded.Descendants("league")
                .Where(item => item.Element("eventid").Value == Model.master.IdValue)
                .Select(item => new League {
                    eventid = TryString(item,"eventid",""),  
                    fullName = TryString(item,"fullName",""),
                    imageUrl = TryString(item,"imageUrl",""),
                    promoImageUrl = TryString(item, "promoImageUrl", ""),
                    urlTieService = TryString(item, "urlTieService", ""),
                    ScoreUrl = TryString(item,"scoreUrl",""),
                    leagueId = TryString(item,"leagueId","")
                });
            Model.AddRange(l);
        }

        #region implements XPController
        public override object GetModel() {
            return Model;
        }

        public override IXPModel GetModelMaster() {
            return Model == null ? null : Model.master;
        }

        public override int GetModelEntryCount() {
            return Model.Count();
        }

        public override IXPModel GetModelEntryAt(int position) {
            return Model[position];
        }


        public override VallaNia.XPlatform.XPPrototypeModel GeneratePrototypeModel() {
            VallaNia.XPlatform.XPPrototypeModel pm = new VallaNia.XPlatform.XPPrototypeModel();
            // The prototype carries no master even though Model has one; only the leagues go into
            // details.
            pm.master = null;
            pm.details = new List<VallaNia.XPlatform.IXPPrototypeModelItem>();
            foreach (var c in Model) {
                pm.details.Add(c);
            }
            return pm;
        }
        #endregion 

        public async Task<LeagueList> GetAsync(List<VallaNia.XPlatform.XPNaviParameter> p) {
            var ls = ((LeagueService)makeService(p));
            var loaded = await ls.GetAsync();
            if (loaded != null) {
                FillModelFromXdoc(loaded);
            }
            // for xplatform backwards compatibility the following is required and may be called by the mobile controler stuffs
            if (Model.Count == 0) {   // i.e. "the League service did not find anything"
                // When nothing was loaded or nothing matched, one entry is added with an empty
                // leagueId and the localized message as fullName, so the list shows text instead
                // of being empty.
                var msg = XPApp.store.localizer.GetLocalizedString("currently_no_leagues_in_live_score");
                Model.Add(new League() { leagueId = string.Empty, fullName = msg });
            }
            return Model;
        }

    }
}
