// Stand-in for the app maker's live-score web service: answers the core's requests from one XML
// data file, read afresh at every request, on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Xml.Linq;

namespace VallaNia.LiveScoreServer
{
    public class LiveScoreServer
    {
        private readonly string dataFile;
        private HttpListener listener;

        public LiveScoreServer(string dataFile)
        {
            this.dataFile = dataFile;
        }

        /// <summary>
        /// The base URL without a trailing slash, as the core's services append "/path" to it.
        /// </summary>
        public string BaseUrl { get; private set; }

        public void Start(int port)
        {
            BaseUrl = "http://127.0.0.1:" + port;
            listener = new HttpListener();
            listener.Prefixes.Add(BaseUrl + "/");
            listener.Start();
            Task.Run(Serve);
        }

        public void Stop()
        {
            listener.Close();
        }

        private async Task Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                XElement answer = Select(context.Request.Url);
                byte[] body = Encoding.UTF8.GetBytes(answer == null ? "not found" : answer.ToString());
                context.Response.StatusCode = answer == null ? 404 : 200;
                context.Response.ContentType = answer == null ? "text/plain" : "text/xml; charset=utf-8";
                context.Response.KeepAlive = false;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// The answer to a request, or null for an unknown path.
        /// </summary>
        private XElement Select(Uri url)
        {
            XElement data = XDocument.Load(dataFile).Root;
            var query = HttpUtility.ParseQueryString(url.Query);
            switch (url.AbsolutePath)
            {
                case "/getcountries.aspx":
                    return new XElement("countries", data.Elements("country"));
                case "/getEventCats.aspx":
                    return new XElement("eventcategories", Absolute(
                        data.Elements("eventcategory").Where(e => (string)e.Element("iocCode") == query["ioc"]),
                        "urlTournamentOrLeagueService"));
                case "/League.xml":
                    return new XElement("leagues", Absolute(data.Elements("league"), "urlTieService"));
                case "/Tournament.xml":
                    return new XElement("tournaments", Absolute(data.Elements("tournament"), "urlMatchService"));
                case "/Tie.xml":
                    return new XElement("ties", Absolute(data.Elements("tie"), "urlMatchService"));
                case "/livescoreservice.aspx":
                    return MatchFeed(data, query["tieId"], query["tournid"]);
            }
            return null;
        }

        /// <summary>
        /// The matches of one tie or one tournament, with the refresh interval.
        /// </summary>
        private static XElement MatchFeed(XElement data, string tieId, string tournid)
        {
            if (tieId == null && tournid == null)
                return null;
            var matches = data.Elements()
                .Where(e => e.Name == "match" || e.Name == "completed" || e.Name == "plan")
                .Where(e => tieId != null ? (string)e.Attribute("tieId") == tieId : (string)e.Attribute("tournid") == tournid);
            return new XElement("livescore", data.Element("config"), matches);
        }

        /// <summary>
        /// Copies of the elements whose service address, written relative to the server, is made
        /// absolute under its base URL; an empty one stays empty.
        /// </summary>
        private IEnumerable<XElement> Absolute(IEnumerable<XElement> elements, string serviceElement)
        {
            foreach (XElement e in elements)
            {
                var copy = new XElement(e);
                XElement service = copy.Element(serviceElement);
                if (service != null && service.Value.Length > 0)
                    service.Value = BaseUrl + "/" + service.Value;
                yield return copy;
            }
        }
    }
}
