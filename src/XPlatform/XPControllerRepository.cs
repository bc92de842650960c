/*
 * Maps a controller's short class name to its instance, so controllers can be listed by name first
 * and supplied later. CheckConsistency throws on the first name still mapped to null.
 */
using System;
using System.Collections.Generic;

namespace VallaNia.XPlatform
{
    public class XPControllerRepository : Dictionary<string, XPController>
    {

        /// <summary>
        /// A name that already exists is reset to null, so a stub registered after the real
        /// controller undoes that registration.
        /// </summary>
        public void RegisterControllerStub(string ControllerClassName)
        {
            if (!this.ContainsKey(ControllerClassName))
                this.Add(ControllerClassName, null);
            else
                this[ControllerClassName] = null;
        }

        public void RegisterController(XPController ctrl)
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
                    throw new Exception(string.Format("Controller with class name '{0}' not implemented", n));
                }
            }
        }

    }
}
