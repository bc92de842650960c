/*
 * Loads Tie.xml from the base URL given by XPApp, with the same address for every call.
 * CreateInstance returns a new service and ignores its arguments.
 */
using VallaNia.TennisTicker.Core.Model;
using VallaNia.XPlatform;
using System.Collections.Generic;

namespace VallaNia.TennisTicker.Core.Services
{
    public class TieService : XPAsyncWebService
    {
        public TieService()
            :base()
        {
            UrlPattern = BaseUrl + "/Tie.xml";
        }
        

        protected override string CreateCallURL(string pattern, List<XPNaviParameter> parameter)
        {
            return pattern;
        }

        public override XPService CreateInstance(XPController controller, List<XPNaviParameter> parameters)
        {
            return new TieService() { };
        }
    }
}
