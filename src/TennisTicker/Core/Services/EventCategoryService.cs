/*
 * Fetches event categories from getEventCats.aspx under the application's base URL. CreateCallURL
 * returns the stored UrlPattern as it is, using neither its pattern argument nor the parameters,
 * and CreateInstance always builds a new service.
 */
using VallaNia.TennisTicker.Core.Model;
using VallaNia.XPlatform;
using System.Collections.Generic;

namespace VallaNia.TennisTicker.Core.Services
{
    public class EventCategoryService : XPAsyncWebService
    {
        public EventCategoryService() 
            : base()
        {
            UrlPattern = BaseUrl + "/getEventCats.aspx?ioc={0}";
        }

        protected override string CreateCallURL(string pattern, List<XPNaviParameter> parameter)
        {
            return this.UrlPattern;
        }

        public override XPService CreateInstance(XPController controller, List<XPNaviParameter> parameters)
        {
            return new EventCategoryService() { };
        }
    }
}
