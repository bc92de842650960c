/*
 * Loads the country list from the XML document that CountryService returns and exposes it through
 * the XPController accessors. There are two load paths. The base class's AsyncLoad calls
 * makeService and later OnEndServiceCall, while GetAsync awaits the service directly. Both paths
 * replace Model in makeService and fill it through FillModelFromXdoc. The accessors then read
 * Model, which has no master, so GetModelMaster returns null.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using System.Threading.Tasks;
using VallaNia.TennisTicker.Core.Model;
using VallaNia.TennisTicker.Core.Services;

namespace VallaNia.TennisTicker.Core.Controller {
    public class CountryController : VallaNia.XPlatform.XPController {

        public CountryList Model;

        protected override XPlatform.XPService makeService(List<XPlatform.XPNaviParameter> paramtrs) {
            // A fresh list is made on every service creation, so a repeated load replaces the
            // earlier entries instead of appending to them.
            Model = new CountryList();
            return new CountryService();
        }

        public override void OnEndServiceCall(XPlatform.XPService service, XPlatform.XPService.ResultCode result) {
            if (result == XPlatform.XPService.ResultCode.Successful) {
                var res = service.result;
                // Model is filled before loadDone runs, so the callback sees the complete list; on
                // failure the result document is never read and Model stays empty.
                FillModelFromXdoc(res);
                loadDone(true);
            } else {
                loadDone(false);
            }
        }


        private void FillModelFromXdoc(XDocument loaded) {
            // fullName, urlFlagSmall and iocCode are read through .Value directly, so each country
            // element is expected to carry them; urlHeader, urlWeb and badge fall back to an empty
            // string. The query is lazy and only runs when AddRange enumerates it.
            var countries = loaded.Descendants("country").Select(item =>
                new Country {
                    fullName = item.Element("fullName").Value
                    ,urlFlagSmall = item.Element("urlFlagSmall").Value
                    ,iocCode = item.Element("iocCode").Value
                    ,urlHeader = item.Element("urlHeader") != null ? item.Element("urlHeader").Value : string.Empty
                    ,urlWeb = item.Element("urlWeb") != null ? item.Element("urlWeb").Value : string.Empty
                    ,badge = item.Element("badge") != null ? item.Element("badge").Value : string.Empty
                });
            Model.AddRange(countries);
        }

        #region implements XPController
        public override object GetModel() {
            return Model;
        }

        public override VallaNia.XPlatform.IXPModel GetModelMaster() {
            return null;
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
            // Each country goes straight into details, which relies on Country being usable as an
            // IXPPrototypeModelItem.
            foreach (var c in Model) {
                pm.details.Add(c);
            }
            return pm;
        }
        #endregion 

        public async Task<CountryList> GetAsync(List<VallaNia.XPlatform.XPNaviParameter> p) {
            var cs = ((CountryService)makeService(p));
            var loaded = await cs.GetAsync();
            // A null document leaves Model as the empty list that makeService has just created,
            // and that empty list is returned.
            if (loaded != null) {
                FillModelFromXdoc(loaded);
            }
            return Model;
        }

    }
}
