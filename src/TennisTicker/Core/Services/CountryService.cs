/*
 * Fetches the country list from getcountries.aspx under the base URL that XPApp supplies.
 * Parameters never change the address, and each CreateInstance call gives a fresh service with its
 * own HttpClient.
 */
using VallaNia.TennisTicker.Core.Model;
using VallaNia.XPlatform;
using System.Collections.Generic;

namespace VallaNia.TennisTicker.Core.Services
{
    public class CountryService : XPAsyncWebService
    {
        public CountryService() 
            : base()
        {
            UrlPattern = BaseUrl + "/getcountries.aspx";
        }

        protected override string CreateCallURL(string pattern, List<XPNaviParameter> parameter)
        {
            return pattern;
        }

        public override XPService CreateInstance(XPController controller, List<XPNaviParameter> parameters)
        {
            return new CountryService() { };
        }
    }
}
