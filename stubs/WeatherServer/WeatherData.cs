// Stand-in for the weather service (Weather Underground API v1 shape), written for this project.
// The places it knows, loaded from a plain XML data file (see Load and README.txt); nothing is
// written back and nothing changes while the server runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace WeatherServer
{
    /// <summary>Weather in words per language, with an icon.</summary>
    public class WeatherText
    {
        /// <summary>Two-letter language code → text; "" for a text without language.</summary>
        public Dictionary<string, string> Texts { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public string Icon { get; set; }
        public string IconUrl { get; set; }

        /// <summary>The text in that language, else the one without language, else English, else the first.</summary>
        public string Text(string language)
        {
            string text;
            if (language != null && Texts.TryGetValue(language, out text)) return text;
            if (Texts.TryGetValue("", out text) || Texts.TryGetValue("en", out text)) return text;
            return Texts.Values.FirstOrDefault() ?? "";
        }
    }

    /// <summary>Current weather of a place.</summary>
    public class WeatherCurrent : WeatherText
    {
        public double TempC { get; set; }
    }

    /// <summary>Forecast of one day: a fixed date, or a number of days after today at the place.</summary>
    public class WeatherDay : WeatherText
    {
        public DateTime? Date { get; set; }
        public int Offset { get; set; }
        public double HighC { get; set; }
        public double LowC { get; set; }

        public DateTime DateFrom(DateTime today) => Date ?? today.AddDays(Offset);
    }

    /// <summary>One place the service knows.</summary>
    public class WeatherPlace
    {
        /// <summary>Canonical query, e.g. "Germany/Berlin".</summary>
        public string Query { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        /// <summary>IANA time zone id, e.g. "Europe/Berlin".</summary>
        public string TimeZone { get; set; }
        /// <summary>Windows time zone id, e.g. "W. Europe Standard Time" (optional).</summary>
        public string WindowsTimeZone { get; set; }
        public WeatherCurrent Current { get; set; }
        public List<WeatherDay> Days { get; } = new List<WeatherDay>();

        /// <summary>The place's time zone as this system knows it (IANA id, then Windows id); null when neither is known.</summary>
        public TimeZoneInfo FindTimeZone()
        {
            foreach (var id in new[] { TimeZone, WindowsTimeZone })
            {
                if (string.IsNullOrWhiteSpace(id)) continue;
                try
                {
                    return TimeZoneInfo.FindSystemTimeZoneById(id);
                }
                catch (Exception ex) when (ex is TimeZoneNotFoundException || ex is InvalidTimeZoneException)
                {
                }
            }
            return null;
        }

        /// <summary>Now at the place (this machine's time when its zone is unknown here).</summary>
        public DateTimeOffset Now()
        {
            var zone = FindTimeZone();
            return zone == null ? DateTimeOffset.Now : TimeZoneInfo.ConvertTime(DateTimeOffset.Now, zone);
        }
    }

    /// <summary>All places of the data file.</summary>
    public class WeatherData
    {
        public List<WeatherPlace> Places { get; } = new List<WeatherPlace>();

        /// <summary>
        /// Places matching a query: its Query, "City" or "Country/City", ignoring case, and with
        /// '_' the same as ' '. Several places may match a bare city name.
        /// </summary>
        public List<WeatherPlace> Find(string query)
        {
            var wanted = Normalize(query);
            return Places.Where(p => Normalize(p.Query) == wanted || Normalize(p.City) == wanted
                                     || Normalize(p.Country + "/" + p.City) == wanted).ToList();
        }

        static string Normalize(string value)
        {
            return (value ?? "").Replace('_', ' ').Trim().Trim('/').ToLowerInvariant();
        }

        /// <summary>
        /// Reads the data file:
        /// &lt;Weather&gt;
        ///   &lt;Place Query="Germany/Berlin" City="Berlin" Country="Germany" TimeZone="Europe/Berlin" WindowsTimeZone="W. Europe Standard Time"&gt;
        ///     &lt;Current TempC="22.5" Icon="partlycloudy" IconUrl="..."&gt;&lt;Text Lang="en"&gt;Partly Cloudy&lt;/Text&gt;...&lt;/Current&gt;
        ///     &lt;Day Offset="0" HighC="24" LowC="13" Icon="..." IconUrl="..."&gt;&lt;Text Lang="en"&gt;...&lt;/Text&gt;&lt;/Day&gt;
        ///     &lt;Day Date="2026-06-03" .../&gt;
        ///   &lt;/Place&gt;
        /// &lt;/Weather&gt;
        /// </summary>
        public static WeatherData Load(string file)
        {
            var data = new WeatherData();
            foreach (var element in XDocument.Load(file).Root.Elements("Place"))
            {
                var place = new WeatherPlace
                {
                    Query = Required(element, "Query"),
                    City = (string)element.Attribute("City") ?? "",
                    Country = (string)element.Attribute("Country") ?? "",
                    TimeZone = Required(element, "TimeZone"),
                    WindowsTimeZone = (string)element.Attribute("WindowsTimeZone")
                };
                var current = element.Element("Current");
                if (current != null)
                {
                    place.Current = ReadText(current, new WeatherCurrent { TempC = Number(current, "TempC") });
                }
                foreach (var day in element.Elements("Day"))
                {
                    var date = (string)day.Attribute("Date");
                    place.Days.Add(ReadText(day, new WeatherDay
                    {
                        Date = date == null ? (DateTime?)null : DateTime.ParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture),
                        Offset = (int?)day.Attribute("Offset") ?? 0,
                        HighC = Number(day, "HighC"),
                        LowC = Number(day, "LowC")
                    }));
                }
                data.Places.Add(place);
            }
            return data;
        }

        static T ReadText<T>(XElement element, T text) where T : WeatherText
        {
            text.Icon = (string)element.Attribute("Icon");
            text.IconUrl = (string)element.Attribute("IconUrl");
            foreach (var t in element.Elements("Text"))
            {
                text.Texts[(string)t.Attribute("Lang") ?? ""] = t.Value.Trim();
            }
            return text;
        }

        static string Required(XElement element, string name)
        {
            var value = (string)element.Attribute(name);
            if (string.IsNullOrWhiteSpace(value)) throw new FormatException(element.Name + " without " + name + ": " + element);
            return value;
        }

        static double Number(XElement element, string name)
        {
            return double.Parse(Required(element, name), NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
