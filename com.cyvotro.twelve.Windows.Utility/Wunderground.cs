using System;
using System.ComponentModel;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml.Linq;

namespace com.cyvotro.twelve.Windows.Utility
{
    /// <summary>
    /// client of the weather service: the time zone, current weather and forecast of a meeting place
    /// </summary>
    /// <remarks>
    /// The service is shaped like the retired Weather Underground API v1. Its base address is the
    /// appSettings key <c>WeatherServiceUrl</c> (for example <c>http://127.0.0.1:8090/</c>, where
    /// stubs/WeatherServer listens); it is read on every call. Requests are plain GETs:
    /// <code>
    /// {WeatherServiceUrl}geolookup/lang:{language}/q/{query}.xml
    /// {WeatherServiceUrl}conditions/lang:{language}/q/{query}.xml
    /// {WeatherServiceUrl}forecast/lang:{language}/q/{query}.xml
    /// </code>
    /// The query is a place such as "Germany/Berlin", each part URL-escaped; conditions and forecast
    /// send the query the geolookup answered. The language is a two-letter code ("de", "en", "fr")
    /// the service picks its texts by. Answers are XML with the root <c>response</c>:
    /// <code>
    /// geolookup:  &lt;location&gt;&lt;query/&gt;&lt;city/&gt;&lt;country/&gt;&lt;tz_long/&gt;&lt;tz_windows/&gt;&lt;/location&gt;
    ///             tz_long is the IANA time zone id, tz_windows the Windows one (optional);
    ///             the first this system knows becomes the time zone
    /// conditions: &lt;current_observation&gt;&lt;weather/&gt;&lt;temp_c/&gt;&lt;icon_url/&gt;&lt;/current_observation&gt;
    /// forecast:   &lt;forecast&gt;&lt;simpleforecast&gt;&lt;forecastdays&gt;&lt;forecastday&gt;
    ///               &lt;date&gt;yyyy-MM-dd&lt;/date&gt;&lt;high&gt;&lt;celsius/&gt;&lt;/high&gt;&lt;low&gt;&lt;celsius/&gt;&lt;/low&gt;
    ///               &lt;conditions/&gt;&lt;icon_url/&gt;
    ///             &lt;/forecastday&gt;...&lt;/forecastdays&gt;&lt;/simpleforecast&gt;&lt;/forecast&gt;
    /// error:      &lt;error&gt;&lt;type/&gt;&lt;description/&gt;&lt;/error&gt; (any HTTP status, e.g. 404 with type
    ///             "querynotfound" for an unknown place)
    /// </code>
    /// Numbers use the invariant culture. Each Begin… call runs on the thread pool and raises its
    /// property change when the answer arrives, on the synchronization context of the caller
    /// (the UI thread in the App) or else on the pool thread. Any failure (service not configured,
    /// network, error answer, unknown time zone, malformed answer) sets <see cref="Exception"/> and
    /// then raises "Error"; the earlier results stay.
    /// </remarks>
    public class Wunderground : INotifyPropertyChanged
    {
        /// <summary>
        /// appSettings key of the service's base address
        /// </summary>
        const string ServiceUrlKey = "WeatherServiceUrl";

        readonly string _language;
        WeatherLocation _location;
        WeatherConditions _conditions;
        WeatherForecast _forecast;

        /// <summary>
        /// creates a client answering in the given language
        /// </summary>
        /// <param name="language">a language name as the App's Languages enum writes it ("German",
        /// "English", "French", "System", "Default") or a two-letter code</param>
        public Wunderground(string language)
        {
            _language = ToLanguageCode(language);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// place found by the last <see cref="BeginGetLocation"/>; raises "Location"
        /// </summary>
        public WeatherLocation Location
        {
            get { return _location; }
            private set
            {
                _location = value;
                OnPropertyChanged("Location");
            }
        }

        /// <summary>
        /// current weather answered by the last <see cref="BeginGetConditions"/>; raises "Conditions"
        /// </summary>
        public WeatherConditions Conditions
        {
            get { return _conditions; }
            private set
            {
                _conditions = value;
                OnPropertyChanged("Conditions");
            }
        }

        /// <summary>
        /// forecast answered by the last <see cref="BeginGetForecast"/>; raises "Forecast"
        /// </summary>
        public WeatherForecast Forecast
        {
            get { return _forecast; }
            private set
            {
                _forecast = value;
                OnPropertyChanged("Forecast");
            }
        }

        /// <summary>
        /// failure of the last call that failed; set before "Error" is raised
        /// </summary>
        public Exception Exception { get; private set; }

        /// <summary>
        /// looks a place up; raises "Location" with its time zone, or "Error"
        /// </summary>
        /// <param name="query">place as the meeting names it, e.g. "Germany/Berlin"</param>
        public void BeginGetLocation(string query)
        {
            Begin("geolookup", query, ParseLocation, value => Location = value);
        }

        /// <summary>
        /// asks for the current weather at a place; raises "Conditions", or "Error"
        /// </summary>
        /// <param name="location">a place answered by <see cref="BeginGetLocation"/></param>
        public void BeginGetConditions(WeatherLocation location)
        {
            Begin("conditions", location?.Query, ParseConditions, value => Conditions = value);
        }

        /// <summary>
        /// asks for the forecast of a place; raises "Forecast", or "Error"
        /// </summary>
        /// <param name="location">a place answered by <see cref="BeginGetLocation"/></param>
        public void BeginGetForecast(WeatherLocation location)
        {
            Begin("forecast", location?.Query, ParseForecast, value => Forecast = value);
        }

        /// <summary>
        /// fetches and parses an answer on the thread pool, then stores it (or the failure) on the
        /// caller's synchronization context
        /// </summary>
        void Begin<T>(string feature, string query, Func<XElement, T> parse, Action<T> store)
        {
            var context = SynchronizationContext.Current;
            ThreadPool.QueueUserWorkItem(state =>
            {
                Action done;
                try
                {
                    var value = parse(Request(feature, query));
                    done = () => store(value);
                }
                catch (Exception ex)
                {
                    Logger.Instance.Log(Level.Warn, "Wunderground." + feature, ex);
                    done = () =>
                    {
                        Exception = ex;
                        OnPropertyChanged("Error");
                    };
                }
                if (context != null) context.Post(s => done(), null);
                else done();
            });
        }

        /// <summary>
        /// sends one request and returns the root of the answer; an error answer is thrown as a
        /// WebException carrying the service's description
        /// </summary>
        XElement Request(string feature, string query)
        {
            var baseAddress = ConfigurationManager.AppSettings[ServiceUrlKey];
            if (string.IsNullOrWhiteSpace(baseAddress))
            {
                throw new ConfigurationErrorsException("The weather service is not configured (appSettings key " + ServiceUrlKey + " is missing or empty).");
            }
            if (string.IsNullOrWhiteSpace(query))
            {
                throw new ArgumentException("No place was given for the weather service.", nameof(query));
            }
            if (!baseAddress.EndsWith("/")) baseAddress += "/";
            var path = string.Join("/", query.Trim().Trim('/').Split('/').Select(Uri.EscapeDataString));
            var address = new Uri(new Uri(baseAddress), feature + "/lang:" + _language + "/q/" + path + ".xml");

            XElement answer;
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.UserAgent] = SecureWebClient.UserAgent;
                try
                {
                    answer = XDocument.Load(new MemoryStream(client.DownloadData(address))).Root;
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // An HTTP error status may still carry the service's error answer.
                    var error = ReadError(ex.Response);
                    if (error == null) throw;
                    answer = error;
                }
            }
            var errorElement = answer?.Element("error");
            if (errorElement != null)
            {
                throw new WebException((string)errorElement.Element("description") ?? (string)errorElement.Element("type") ?? "The weather service answered with an error.",
                    null, WebExceptionStatus.ProtocolError, null);
            }
            if (answer == null) throw new InvalidDataException("The weather service gave an empty answer.");
            return answer;
        }

        /// <summary>
        /// the root of an error answer, or null when the body is not one
        /// </summary>
        static XElement ReadError(WebResponse response)
        {
            try
            {
                using (var stream = response.GetResponseStream())
                {
                    var root = XDocument.Load(stream).Root;
                    return root?.Element("error") != null ? root : null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        static WeatherLocation ParseLocation(XElement answer)
        {
            var location = Required(answer, "location");
            var ids = new[] { (string)location.Element("tz_long"), (string)location.Element("tz_windows") }
                .Where(id => !string.IsNullOrWhiteSpace(id)).ToList();
            TimeZoneInfo timeZone = null;
            foreach (var id in ids)
            {
                try
                {
                    timeZone = TimeZoneInfo.FindSystemTimeZoneById(id.Trim());
                    break;
                }
                catch (Exception ex) when (ex is TimeZoneNotFoundException || ex is InvalidTimeZoneException)
                {
                }
            }
            if (timeZone == null)
            {
                throw new TimeZoneNotFoundException("The time zone of the place (" + string.Join(", ", ids) + ") is not known on this system.");
            }
            return new WeatherLocation { Query = (string)Required(location, "query"), TimeZoneInfo = timeZone };
        }

        static WeatherConditions ParseConditions(XElement answer)
        {
            var observation = Required(answer, "current_observation");
            return new WeatherConditions
            {
                CurrentObservation = new CurrentObservation
                {
                    TempC = Number(Required(observation, "temp_c")),
                    Weather = (string)observation.Element("weather"),
                    IconUrl = (string)observation.Element("icon_url")
                }
            };
        }

        static WeatherForecast ParseForecast(XElement answer)
        {
            var days = Required(Required(Required(answer, "forecast"), "simpleforecast"), "forecastdays")
                .Elements("forecastday")
                .Select(day => new ForecastDay
                {
                    Date = DateTime.ParseExact((string)Required(day, "date"), "yyyy-MM-dd", CultureInfo.InvariantCulture),
                    HighC = Number(Required(Required(day, "high"), "celsius")),
                    LowC = Number(Required(Required(day, "low"), "celsius")),
                    Conditions = (string)day.Element("conditions"),
                    IconUrl = (string)day.Element("icon_url")
                })
                .ToList();
            return new WeatherForecast { ForecastDetail = new ForecastDetail { SimpleForecast = new SimpleForecast { ForecastDays = days } } };
        }

        static XElement Required(XElement parent, string name)
        {
            return parent.Element(name) ?? throw new InvalidDataException("The weather service's answer has no " + name + " in " + parent.Name + ".");
        }

        static double Number(XElement element)
        {
            return double.Parse(element.Value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// two-letter code of a language name of the App ("German" → "de"); System is the UI
        /// language of this machine (English when that is the invariant culture), Default and an
        /// empty value English, and a code stays as it is
        /// </summary>
        static string ToLanguageCode(string language)
        {
            switch ((language ?? "").Trim().ToLowerInvariant())
            {
                case "german": return "de";
                case "french": return "fr";
                case "english":
                case "default":
                case "": return "en";
                case "system":
                    // The invariant culture's code is "iv".
                    var code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                    return code == "iv" ? "en" : code;
                default: return language.Trim().ToLowerInvariant();
            }
        }

        void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
