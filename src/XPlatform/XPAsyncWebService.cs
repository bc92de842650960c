/*
 * Base for services that load an XML document over the web. BeginAsyncServiceCall stores the
 * completion delegate, builds the address through the subclass's CreateCallURL and asks the shared
 * XML loader in XPApp.store for the document. AysncDownloadDone then fills result, refreshes the
 * cache entry for that address and reports back. A nested base class runs the same handshake for
 * XML text produced in code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace VallaNia.XPlatform
{
    public abstract class XPAsyncWebService : XPService
    {
        protected HttpClient client { get; private set; }

        public XPAsyncWebService()
            :base()
        {
            this.BaseUrl = XPApp.GetBaseUrlForServices();
            this.client = new HttpClient();
        }

        /// <summary>
        /// Subclasses turn the pattern and parameters into the address that is loaded, which also
        /// serves as the cache key.
        /// </summary>
        protected abstract string CreateCallURL(string pattern, List<XPNaviParameter> parameter);

        public string CreateCallURL(List<XPNaviParameter> parameter)
        {
            return this.CreateCallURL(this.UrlPattern, parameter);
        }

        public string BaseUrl { get; set; }

        public string UrlPattern { get; set; }

        /// <summary>
        /// Kept so the completion handler reads and writes the cache under the same address that
        /// was requested.
        /// </summary>
        private string callUrl;

        public override void BeginAsyncServiceCall(List<XPNaviParameter> parameter, 
            XPService.OnEndServiceCallDelegate onEndService)
        {
            base.BeginAsyncServiceCall(parameter, onEndService);

            callUrl = this.CreateCallURL(parameter);

            XPApp.store.xmlLoader.AsyncLoadFromWeb(callUrl, true, this.AysncDownloadDone);
        }

        private void AysncDownloadDone(XPXMLAsyncDownloadResult e)
        {
            if (e.success)
            {
                // save result for further use 
                this.result = e.doc.xDocument;
                // and cache it for the near future
                XPCacheItem c = new XPCacheItem(e.doc);
                c.IsMarkedForDispose = true;
                XPApp.store.cache.SetOrReplaceItem(callUrl, c);
                // pass the result to the application
                onEndDelegate(this, XPService.ResultCode.Successful);
            }
            else
            {
                // On failure, result becomes the cached document for this address if there is one
                // and otherwise stays null. TimedOut is reported in both cases, so callers check
                // result for null.
                this.result = null;

                if (XPApp.store.cache.ContainsKey(callUrl))
                {
                    XPCacheItem cc = XPApp.store.cache[callUrl];

                    XPXDocumentDisposable d = (XPXDocumentDisposable)cc.Item;
                    this.result = d.xDocument;
                }
                onEndDelegate(this, XPService.ResultCode.TimedOut);
            }
        }

        /// <summary>
        /// Loads UrlPattern directly with this instance's HttpClient, without CreateCallURL or the
        /// cache. A non-success status throws HttpRequestException.
        /// </summary>
        public async Task<XDocument> GetAsync() {
            HttpResponseMessage response = await client.GetAsync(UrlPattern);
            response.EnsureSuccessStatusCode();
            Stream stream = await response.Content.ReadAsStreamAsync();
            using (stream)
            {
                return XDocument.Load(stream);
            }
        }

        /// <summary>
        /// Nested base for services whose XML comes from GetStaticContent. Parsing is synchronous,
        /// so the delegate runs before BeginAsyncServiceCall returns, and malformed text throws
        /// XmlException.
        /// </summary>
        public abstract class XPAsyncStaticService : XPService
        {
            

            protected abstract string GetStaticContent(List<XPNaviParameter> parameter);

            protected XPAsyncStaticService()
            {
            }
            public override void BeginAsyncServiceCall(List<XPNaviParameter> parameter, XPService.OnEndServiceCallDelegate onEndService)
            {
                base.BeginAsyncServiceCall(parameter, onEndService);

                string staticContent = this.GetStaticContent(parameter);
                this.result = XDocument.Parse(staticContent);

                onEndService(this, XPService.ResultCode.Successful);
            }

        }
    }
}
