/*
 * Loads Match.xml from the application's base URL. The address never depends on the navigation
 * parameters, and every CreateInstance call returns a separate service with its own HttpClient.
 */
using VallaNia.TennisTicker.Core.Model;
using VallaNia.XPlatform;
using System.Collections.Generic;

namespace VallaNia.TennisTicker.Core.Services
{
    public class MatchService : XPAsyncWebService
    {
        public MatchService()
            :base()
        {
            UrlPattern = BaseUrl + "/Match.xml";
        }
        

        protected override string CreateCallURL(string pattern, List<XPNaviParameter> parameter)
        {
            return pattern;
        }

        public override XPService CreateInstance(XPController controller, List<XPNaviParameter> parameters)
        {
            return new MatchService() { };
        }
    }
}
