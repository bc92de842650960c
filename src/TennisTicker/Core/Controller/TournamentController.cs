/*
 * Loads the tournaments for one event category and exposes them as a list model to the XPlatform
 * framework. The category arrives as the "eventcat" navigation parameter and becomes the list's
 * master. Both loading paths go through makeService, which clears the list first, and then
 * FillModelFromXdoc, which appends tournaments whose eventcatid matches the master's IdValue. The
 * callback path (OnEndServiceCall) reports completion through loadDone. The awaitable path
 * (GetAsync) adds a localized placeholder entry when nothing matched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using VallaNia.XPlatform;
using VallaNia.TennisTicker.Core.Services;
using VallaNia.TennisTicker.Core.Model;
using System.Threading.Tasks;

namespace VallaNia.TennisTicker.Core.Controller
{

    public class TournamentController : XPController
    {
        public TournamentList Model;

        /// <summary>
        /// The master is taken from the "eventcat" entry of the navigation parameters; makeService
        /// later casts it to EventCategory, so that entry must hold one.
        /// </summary>
        public TournamentController(List<XPNaviParameter> paramtrs)
            : base()
        {
            Model = new TournamentList();
            Model.master = XPApp.GetParamModelInstance(paramtrs, "eventcat");
        }

        /// <summary>
        /// this method have to be overwritten by an controller with list model
        /// </summary>
        protected override XPService makeService(List<XPNaviParameter> p)
        {
            // Clearing here empties the shared list before every load, so the AddRange in
            // FillModelFromXdoc never piles results onto an earlier load.
            Model.Clear();
            TournamentService serv = new TournamentService();

            EventCategory ec = ((EventCategory)Model.master);
            // An empty category URL leaves the service's own default UrlPattern in place; any
            // other value overrides it.
            if (ec.urlTournamentOrLeagueService != "")
            {
                serv.UrlPattern = ec.urlTournamentOrLeagueService;
            }

            return serv;
        }

        public override void OnEndServiceCall(XPService service, XPService.ResultCode result)
        {
            // A null document skips filling but still signals completion, with the success flag
            // taken only from the result code.
            XDocument loaded = service.result;

            if (loaded != null)
            {
                FillModelFromXdoc(loaded);
            }

            loadDone(result == XPService.ResultCode.Successful);
        }

        private void FillModelFromXdoc(XDocument loaded)
        {
            // Only tournament elements whose eventcatid text equals the master's IdValue are kept;
            // elements of other categories in the same feed are dropped.
            var items = from item in
                            loaded.Descendants("tournament")
                        where item.Element("eventcatid").Value == Model.master.IdValue
                        select item;

            // Each field falls back to a default when read through TryString or TryInt; a missing
            // tournid gives -1. The query is deferred and runs inside AddRange.
            var items2 = from item in items
                         select new Tournament
                         {
                             EventCatId = TryString(item, "eventcatid", ""),
                             Text = TryString(item, "combotext", ""),
                             Location = TryString(item, "venue", ""),
                             Title = TryString(item, "labeltext", ""),
                             TournamentUrl = TryString(item, "logolink", ""),
                             iconUrl = TryString(item, "eventicon", ""),
                             urlMatchService = TryString(item, "urlMatchService", ""),
                             TournamentId = TryInt(item, "tournid", -1)
                         };

            // Appends rather than replaces; the clearing happens earlier in makeService.
            Model.AddRange(items2);
        }

        public override Object GetModel()
        {
            return Model;
        }

        public override IXPModel GetModelMaster() {
            if (Model == null)
                return null;
            return Model.master;
        }

        public override int GetModelEntryCount()
        {
            return Model.Count();
        }

        public override IXPModel GetModelEntryAt(int position)
        {
            return Model[position];
        }

        public override XPPrototypeModel GeneratePrototypeModel()
        {
            //the prototype model is the model that the framework support generically 
            //for the application. Every controller have to supply the application with
            //an model this way in order to display the model data in the UI.
            XPPrototypeModel proto = new XPPrototypeModel();
            // The prototype has no master; its details hold the same Tournament objects as the
            // model, not copies.
            proto.master = null;
            proto.details = new List<IXPPrototypeModelItem>();
            foreach (Tournament m in Model)
            {
                //the all elements of module model have to realize the interface IXPModel
                proto.details.Add(m);
            }
            return proto;
        }

        public async Task<TournamentList> GetAsync(List<XPNaviParameter> p)
        {
            // Going through makeService clears Model and applies the category URL, exactly as the
            // framework-driven load does.
            TournamentService serv = (TournamentService)this.makeService(p);
            XDocument result = await serv.GetAsync();

            if (result != null)
            {
                FillModelFromXdoc(result);
            }

            // An empty result still yields one entry, so the UI shows a message instead of a blank
            // list. Its TournamentId of 0 sets it apart from real tournaments and from the -1
            // fallback.
            if (Model.Count == 0)
            {
                string msg = XPApp.store.localizer.GetLocalizedString("currently_no_tournaments_in_live_score");
                Model.Add(new Tournament() { TournamentId = 0, Text = msg });
            }

            // Returns the controller's own list instance, so later loads through this controller
            // change what the caller holds.
            return Model;
        }
    }
}
