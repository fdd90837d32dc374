// Stand-in for the weather service (Weather Underground API v1 shape), written for this project.
// An HttpListener on http://127.0.0.1:PORT/ answering
//   GET /{geolookup|conditions|forecast}[/lang:{code}]/q/{query}.xml
// from WeatherData, in the XML layout the App's Wunderground client reads (see README.txt).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace WeatherServer
{
    /// <summary>Serves one WeatherData on a loopback port until Stop.</summary>
    public class WeatherHost
    {
        public const int DefaultPort = 8090;

        private HttpListener _listener;
        private Thread _thread;

        public WeatherHost(WeatherData data)
        {
            Data = data;
        }

        public WeatherData Data { get; }

        /// <summary>Base address, e.g. "http://127.0.0.1:8090/"; null until Start.</summary>
        public string Address { get; private set; }

        /// <summary>One line per request goes here; null = silent.</summary>
        public TextWriter Log { get; set; }

        public void Start(int port)
        {
            Address = "http://127.0.0.1:" + port + "/";
            _listener = new HttpListener();
            _listener.Prefixes.Add(Address);
            _listener.Start();
            _thread = new Thread(Listen) { IsBackground = true, Name = "WeatherHost" };
            _thread.Start();
        }

        public void Stop()
        {
            var listener = _listener;
            _listener = null;
            if (listener == null) return;
            listener.Close();
            _thread?.Join(2000);
        }

        private void Listen()
        {
            var listener = _listener;
            while (listener != null && listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(state => Serve(context));
            }
        }

        private void Serve(HttpListenerContext context)
        {
            int status;
            string summary;
            XElement answer;
            var path = context.Request.Url.AbsolutePath;
            try
            {
                if (context.Request.HttpMethod != "GET")
                {
                    status = 405;
                    answer = Error("invalidmethod", "Only GET is served.");
                    summary = "only GET";
                }
                else if (path == "/")
                {
                    Reply(context, 200, "text/plain", Help());
                    Write("GET / -> 200 help");
                    return;
                }
                else
                {
                    answer = Answer(path, out status, out summary);
                }
            }
            catch (Exception ex)
            {
                status = 500;
                answer = Error("servererror", ex.Message);
                summary = ex.ToString();
            }
            var body = new XDeclaration("1.0", "utf-8", null) + Environment.NewLine + answer;
            Reply(context, status, "application/xml; charset=utf-8", body);
            Write("{0} {1} -> {2} {3}", context.Request.HttpMethod, Uri.UnescapeDataString(path), status, summary);
        }

        /// <summary>Parses "/feature[/lang:xx]/q/query.xml" and answers it.</summary>
        private XElement Answer(string path, out int status, out string summary)
        {
            // Paths here have no API-key segment, unlike the real Weather Underground API v1,
            // whose paths read /api/{key}/{feature}/q/{query} and which refuses a missing or wrong
            // key; so the feature is taken from the first segment.
            var parts = path.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToList();
            var q = parts.IndexOf("q");
            var lang = parts.Skip(1).Take(Math.Max(0, q - 1)).Where(p => p.StartsWith("lang:")).Select(p => p.Substring(5)).FirstOrDefault();
            var query = q < 0 ? "" : string.Join("/", parts.Skip(q + 1));
            // Only a ".xml" suffix is stripped and the answer is always XML, whereas the real
            // service also answers ".json"; a query ending in ".json" here keeps that suffix,
            // matches no place and gets the querynotfound error.
            if (query.EndsWith(".xml", StringComparison.OrdinalIgnoreCase)) query = query.Substring(0, query.Length - 4);
            var feature = parts[0];

            if (feature != "geolookup" && feature != "conditions" && feature != "forecast")
            {
                status = 400;
                summary = "unknown feature";
                return Error("unknownfeature", "Unknown feature \"" + feature + "\" (geolookup, conditions, forecast).");
            }
            if (q != 1 + (lang == null ? 0 : 1) || query.Trim('/').Length == 0)
            {
                status = 400;
                summary = "no query";
                return Error("invalidquery", "Expected /" + feature + "/lang:xx/q/place.xml.");
            }
            var places = Data.Find(query);
            if (places.Count == 0)
            {
                status = 404;
                summary = "no place \"" + query + "\"";
                return Error("querynotfound", "No cities match your search query");
            }
            if (places.Count > 1)
            {
                status = 404;
                summary = places.Count + " places";
                return Error("ambiguousquery", "Several places match your search query: " + string.Join(", ", places.Select(p => p.Query)));
            }
            var place = places[0];
            summary = place.Query + (lang == null ? "" : " " + lang);
            status = 200;
            switch (feature)
            {
                case "geolookup":
                    return new XElement("response", new XElement("location",
                        new XElement("query", place.Query),
                        new XElement("city", place.City),
                        new XElement("country", place.Country),
                        new XElement("tz_long", place.TimeZone),
                        place.WindowsTimeZone == null ? null : new XElement("tz_windows", place.WindowsTimeZone)));
                case "conditions":
                    if (place.Current == null)
                    {
                        status = 404;
                        summary += ": no current weather";
                        return Error("noconditions", "No current weather for " + place.Query);
                    }
                    return new XElement("response", new XElement("current_observation",
                        new XElement("display_location", new XElement("full", place.City + ", " + place.Country)),
                        new XElement("local_time", place.Now().ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture)),
                        new XElement("weather", place.Current.Text(lang)),
                        new XElement("temp_c", place.Current.TempC.ToString(CultureInfo.InvariantCulture)),
                        new XElement("icon", place.Current.Icon),
                        new XElement("icon_url", place.Current.IconUrl)));
                default:
                    var today = place.Now().Date;
                    var days = place.Days.Select(d => new { Date = d.DateFrom(today), Day = d })
                        .Where(d => d.Date >= today).OrderBy(d => d.Date).ToList();
                    summary += ": " + days.Count + " day(s)";
                    return new XElement("response", new XElement("forecast", new XElement("simpleforecast", new XElement("forecastdays",
                        days.Select(d => new XElement("forecastday",
                            new XElement("date", d.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)),
                            new XElement("high", new XElement("celsius", d.Day.HighC.ToString(CultureInfo.InvariantCulture))),
                            new XElement("low", new XElement("celsius", d.Day.LowC.ToString(CultureInfo.InvariantCulture))),
                            new XElement("conditions", d.Day.Text(lang)),
                            new XElement("icon", d.Day.Icon),
                            new XElement("icon_url", d.Day.IconUrl)))))));
            }
        }

        private static XElement Error(string type, string description)
        {
            return new XElement("response", new XElement("error", new XElement("type", type), new XElement("description", description)));
        }

        private string Help()
        {
            return "WeatherServer - stand-in for the weather service (Weather Underground API v1 shape).\n"
                   + "GET /{geolookup|conditions|forecast}/lang:{de|en|fr}/q/{place}.xml\n"
                   + "Places: " + string.Join(", ", Data.Places.Select(p => p.Query)) + "\n";
        }

        private static void Reply(HttpListenerContext context, int status, string contentType, string body)
        {
            var bytes = new UTF8Encoding(false).GetBytes(body);
            try
            {
                context.Response.StatusCode = status;
                context.Response.ContentType = contentType;
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception ex) when (ex is HttpListenerException || ex is IOException || ex is ObjectDisposedException)
            {
                // The client went away.
            }
        }

        private void Write(string format, params object[] values)
        {
            var log = Log;
            if (log == null) return;
            lock (log)
            {
                log.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + string.Format(format, values));
                log.Flush();
            }
        }
    }
}
