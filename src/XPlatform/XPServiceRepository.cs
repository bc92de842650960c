/*
 * Keys services by short class name so they can be stubbed by name and supplied later.
 * CheckConsistency throws on the first name still without a service.
 */
using System;
using System.Collections.Generic;

namespace VallaNia.XPlatform
{
    public class XPServiceRepository : Dictionary<string, XPService>
    {

        public void RegisterServiceStub(string ServiceClassName)
        {
            if (!this.ContainsKey(ServiceClassName))
                this.Add(ServiceClassName, null);
            else
                this[ServiceClassName] = null;
        }

        /// <summary>
        /// The key comes from the service's own ClassName, and a service registered under an
        /// existing name replaces the earlier one.
        /// </summary>
        public void RegisterService(XPService ctrl)
        {
            string s = ctrl.ClassName();
            if (!this.ContainsKey(s))
                this.Add(s, ctrl);
            else
                this[s] = ctrl;
        }

        public void CheckConsistency()
        {
            foreach (var n in this.Keys)
            {
                if (this[n] == null)
                {
                    throw new Exception(string.Format("Service with class name '{0}' not implemented", n));
                }
            }
        }

    }
}
