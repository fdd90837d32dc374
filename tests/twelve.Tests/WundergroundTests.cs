/*
 * Tests Wunderground against a WeatherHost loaded from an XML file in the repository and listening
 * on the loopback port set in the test configuration. Each Begin call returns at once, and its
 * result is reported through PropertyChanged. The event handler queues the property names, and
 * Next waits up to 20 seconds for each one, so the asserts run in the order of the calls. A
 * lookup, conditions, forecast and an unknown place are checked in turn, and the host is stopped
 * in a finally block.
 */
using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.IO;
using com.cyvotro.twelve.Windows.Utility;
using WeatherServer;
using Xunit;

namespace com.cyvotro.twelve.Windows.Tests
{
    [Collection("CurrentUser")]
    public class WundergroundTests
    {
        [Fact]
        public void PlaceGivesTimeZoneWeatherAndForecastAndAnUnknownPlaceAnError()
        {
            // Walks up from the test binaries until the folder holding twelve.sln is found, which
            // is the repository root.
            var root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(System.IO.Path.Combine(root, "twelve.sln"))) root = System.IO.Path.GetDirectoryName(root);
            // The test configuration points WeatherServiceUrl at a loopback port; the stand-in is hosted there.
            var address = new Uri(ConfigurationManager.AppSettings["WeatherServiceUrl"]);
            var host = new WeatherHost(WeatherData.Load(System.IO.Path.Combine(root, "stubs", "WeatherServer", "example", "weather.xml")));
            host.Start(address.Port);
            try
            {
                // Built with "German", so the condition texts below come back in German.
                var weather = new Wunderground("German");
                var changes = new BlockingCollection<string>();
                weather.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);
                weather.BeginGetLocation("Germany/Berlin");
                Assert.Equal("Location", Next(changes));
                var zone = weather.Location.TimeZoneInfo;
                // An offset of +1 hour in January and +2 hours in July shows that the time zone
                // applies daylight saving time.
                Assert.Equal(TimeSpan.FromHours(1), zone.GetUtcOffset(new DateTime(2026, 1, 15, 12, 0, 0, DateTimeKind.Utc)));
                Assert.Equal(TimeSpan.FromHours(2), zone.GetUtcOffset(new DateTime(2026, 7, 15, 12, 0, 0, DateTimeKind.Utc)));

                weather.BeginGetConditions(weather.Location);
                Assert.Equal("Conditions", Next(changes));
                var now = weather.Conditions.CurrentObservation;
                Assert.Equal(new object[] { 22.5, "Teilweise bewölkt", "https://icons.example.com/weather/partlycloudy.png" }, new object[] { now.TempC, now.Weather, now.IconUrl });

                weather.BeginGetForecast(weather.Location);
                Assert.Equal("Forecast", Next(changes));
                var days = weather.Forecast.ForecastDetail.SimpleForecast.ForecastDays;
                Assert.Equal(4, days.Count);
                // Day 1 is tomorrow's date in the place's own time zone, not in local time.
                Assert.Equal(TimeZoneInfo.ConvertTime(DateTime.Now, zone).Date.AddDays(1), days[1].Date);
                Assert.Equal(new object[] { 19.0, 11.0, "Regen" }, new object[] { days[1].HighC, days[1].LowC, days[1].Conditions });

                // An unknown place raises "Error" and sets Exception to the service's message.
                weather.BeginGetLocation("Atlantis");
                Assert.Equal("Error", Next(changes));
                Assert.Equal("No cities match your search query", weather.Exception.Message);
            }
            finally
            {
                host.Stop();
            }
        }

        private static string Next(BlockingCollection<string> changes)
        {
            // TryTake with a timeout makes a missing event fail the test with this message, so the
            // test does not hang.
            Assert.True(changes.TryTake(out var name, TimeSpan.FromSeconds(20)), "no property change within 20 s");
            return name;
        }
    }
}
