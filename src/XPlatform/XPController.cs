/*
 * Serves as the base for controllers that load a model through an XPService and hand it to views.
 * AsyncLoad stores the completion delegate, builds the service through the subclass's makeService,
 * and starts the service call with OnEndServiceCall as the callback. If no service was created,
 * OnEndServiceCall runs at once with a null service and ServiceNotCreatedByController. Subclasses
 * fill their model in OnEndServiceCall and then invoke loadDone. The TryInt, TryString and
 * TryDateTime helpers read an optional child element and fall back to a default.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace VallaNia.XPlatform {
    public abstract class XPController {
        public XPService service;
        public LoadDoneDelegate loadDone;
        public delegate void LoadDoneDelegate(bool result);

        public abstract object GetModel();           // typ should be object cause results could be a model or a custom object (or structure) result
        public abstract IXPModel GetModelMaster();
        public virtual XPPrototypeModel GeneratePrototypeModel() { return null;}

        public abstract int       GetModelEntryCount();
        public abstract IXPModel  GetModelEntryAt(int position);

        public void CreateService(List<XPNaviParameter> paramtrs) {
            service = makeService(paramtrs);
        }

        protected abstract XPService makeService(List<XPNaviParameter> paramtrs);
        public abstract void OnEndServiceCall(XPService service, XPService.ResultCode result);

        public void AsyncLoad(List<XPNaviParameter> parameters, LoadDoneDelegate loadDoneDel) {
            // loadDone has to be set before the service call starts, because OnEndServiceCall
            // invokes it and can run immediately in the else branch below.
            loadDone = loadDoneDel;
            CreateService(parameters);
            if (service != null) {
                service.BeginAsyncServiceCall(parameters, OnEndServiceCall);
            } else {
                OnEndServiceCall(service,XPService.ResultCode.ServiceNotCreatedByController);
            }
        }

        /// <summary>
        /// Returns the text after the last dot, e.g. "VallaNia.XPlatform.XPController" gives
        /// "XPController".
        /// </summary>
        public virtual string ClassName() {
            string full = GetType().ToString();
            if (full.Contains(".")) {
                // For a nested type GetType().ToString() separates the outer and inner names with
                // '+', so the text after the last dot still includes the outer class, for example
                // "Outer+Inner".
                var nameStartAt = full.LastIndexOf(".");
                return full.Substring(nameStartAt + 1);
            }
            return full;
        }

        public int TryInt(XElement x, string name,int defaultValue) {
            if (x == null)
                return defaultValue;
            if (x.Element(name) != null) {
                int intValue;
                // Non-numeric text such as "abc", or a number outside the int range, yields the
                // default instead of throwing.
                if (int.TryParse(x.Element(name).Value, out intValue)) {
                    return intValue;
                }
                return defaultValue;
            }
            return defaultValue;
        }

        public string TryString(XElement x, string name, string defaultValue) {
            if (x == null)
                return defaultValue;
            if (x.Element(name) != null) {
                // An element that is present but empty returns an empty string, not the default.
                return x.Element(name).Value;
            }
            return defaultValue;
        }

        public DateTime TryDateTime(XElement x, string name, DateTime defaultValue) {
            if (x == null)
                return defaultValue;
            if (x.Element(name) == null)
                return defaultValue;
            DateTime dateValue;
            // Parsing uses the current culture, so the same text can parse to a different date, or
            // fail, under other regional settings.
            if (DateTime.TryParse(x.Element(name).Value, out dateValue)) {
                return dateValue;
            }
            return defaultValue;
        }
    }
}
