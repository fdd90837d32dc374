using System;
using System.Collections.Generic;

namespace com.cyvotro.twelve.Windows.Utility
{
    /// <summary>
    /// place answered by the weather service's geolookup (<see cref="Wunderground.Location"/>)
    /// </summary>
    public class WeatherLocation
    {
        /// <summary>
        /// time zone of the place
        /// </summary>
        public TimeZoneInfo TimeZoneInfo { get; internal set; }

        /// <summary>
        /// the place as the service names it; conditions and forecast are asked for with it
        /// </summary>
        internal string Query { get; set; }
    }

    /// <summary>
    /// current weather at a place (<see cref="Wunderground.Conditions"/>)
    /// </summary>
    public class WeatherConditions
    {
        /// <summary>
        /// the latest observation
        /// </summary>
        public CurrentObservation CurrentObservation { get; internal set; }
    }

    /// <summary>
    /// one observation of the weather at a place
    /// </summary>
    public class CurrentObservation
    {
        /// <summary>
        /// temperature in °C
        /// </summary>
        public double TempC { get; internal set; }

        /// <summary>
        /// the weather in words, in the client's language (e.g. "Partly Cloudy")
        /// </summary>
        public string Weather { get; internal set; }

        /// <summary>
        /// address of an image of the weather
        /// </summary>
        public string IconUrl { get; internal set; }
    }

    /// <summary>
    /// forecast of a place (<see cref="Wunderground.Forecast"/>)
    /// </summary>
    public class WeatherForecast
    {
        /// <summary>
        /// the forecast itself
        /// </summary>
        public ForecastDetail ForecastDetail { get; internal set; }
    }

    /// <summary>
    /// forecast part of the answer
    /// </summary>
    public class ForecastDetail
    {
        /// <summary>
        /// the forecast day by day
        /// </summary>
        public SimpleForecast SimpleForecast { get; internal set; }
    }

    /// <summary>
    /// day-by-day forecast
    /// </summary>
    public class SimpleForecast
    {
        /// <summary>
        /// the days in the order the service gives them, today first
        /// </summary>
        public List<ForecastDay> ForecastDays { get; internal set; }
    }
}
