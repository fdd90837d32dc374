using System;

namespace com.cyvotro.twelve.Windows.Utility
{
    /// <summary>
    /// forecast of one day at a place, one row of the App's forecast
    /// </summary>
    public class ForecastDay
    {
        /// <summary>
        /// the day, in the place's calendar (time of day 00:00)
        /// </summary>
        public DateTime Date { get; internal set; }

        /// <summary>
        /// highest temperature in °C
        /// </summary>
        public double HighC { get; internal set; }

        /// <summary>
        /// lowest temperature in °C
        /// </summary>
        public double LowC { get; internal set; }

        /// <summary>
        /// the weather in words, in the client's language (e.g. "Chance of Rain")
        /// </summary>
        public string Conditions { get; internal set; }

        /// <summary>
        /// address of an image of the weather
        /// </summary>
        public string IconUrl { get; internal set; }
    }
}
