/*
 * Exposes a list of forecast days for binding, filled from a Wunderground source rather than by
 * GetData, which does nothing. Assigning the Wunderground property subscribes to its change
 * notifications and calls BeginGetForecast with the source's own Location. When the source later
 * raises "Forecast", the list is taken from its nested simple forecast; when it raises "Error",
 * the list becomes null.
 */
using System.Collections.Generic;
using System.ComponentModel;
using com.cyvotro.twelve.Windows.App.Pages;
using com.cyvotro.twelve.Windows.Utility;

namespace com.cyvotro.twelve.Windows.App.Controls
{
    public class ForecastData : PageBaseData
    {
        private List<ForecastDay> _forecastDays;
        private Wunderground _wunderground;

        public List<ForecastDay> ForecastDays
        {
            get { return _forecastDays; }
            set
            {
                // Assigning the same list again raises no change notification.
                if (Equals(_forecastDays, value))
                    return;
                _forecastDays = value;
                OnPropertyChanged("ForecastDays");
            }
        }

        public Wunderground Wunderground
        {
            get { return _wunderground; }
            set
            {
                if (Equals(_wunderground, value))
                    return;
                // Detaching the previous source stops it from overwriting ForecastDays after it
                // has been replaced.
                if (_wunderground != null)
                    _wunderground.PropertyChanged -= WundergroundPropertyChanged;
                _wunderground = value;
                if (_wunderground != null)
                {
                    _wunderground.PropertyChanged += WundergroundPropertyChanged;
                    // The handler is attached first, so a notification raised during this call is
                    // still handled.
                    _wunderground.BeginGetForecast(_wunderground.Location);
                }
                OnPropertyChanged("Wunderground");
            }
        }

        public override void GetData() { }

        private void WundergroundPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Error":
                    ForecastDays = null;
                    break;
                case "Forecast":
                    ForecastDays = Wunderground.Forecast.ForecastDetail.SimpleForecast.ForecastDays;
                    break;
            }
        }
    }
}
