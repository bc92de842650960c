/*
 * Base for every service. It holds the XML result of the last call and the delegate to run when
 * that call ends. Subclasses implement CreateInstance, so registered services act as prototypes
 * for new ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using VallaNia.XPlatform;

namespace VallaNia.XPlatform
{
    public abstract class XPService
    {
        public delegate void OnEndServiceCallDelegate(XPService service, XPService.ResultCode result);
        /// <summary>
        /// Successful is 0 and the other codes follow in order, 1 to 4.
        /// </summary>
        public enum ResultCode : int { Successful = 0, TimedOut, NotFound, GeneralError, ServiceNotCreatedByController }

        public XDocument result;

        public XPService.OnEndServiceCallDelegate onEndDelegate;

        public abstract XPService CreateInstance(XPController controller, List<XPNaviParameter> parameters);

        public XPService()
        {
        }

        /// <summary>
        /// Gives the short type name, which the repositories use as a key. Example:
        /// "VallaNia.TennisTicker.Core.Services.CountryService" gives "CountryService".
        /// </summary>
        public virtual string ClassName()
        {
            // A nested type's name joins its outer type with '+', so only the part after the last
            // '.' is kept, for example "Outer+Inner".
            string ret = this.GetType().ToString();
            if (ret.Contains("."))
            {
                int idx = ret.LastIndexOf(".");
                ret = ret.Substring(idx + 1);
            }
            return ret;
        }
        
        public virtual void BeginAsyncServiceCall(List<XPNaviParameter> parameter, 
            XPService.OnEndServiceCallDelegate onEndService)
        {
            // Only stores the delegate; subclasses call this first and then start the work
            // themselves.
            this.onEndDelegate = onEndService;

        }

    }
}
