/*
 * Forecast control whose Data reads its DataContext as ForecastData and throws when the
 * DataContext has another type. HighlightedDate is a plain auto-property with no change
 * notification.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using com.cyvotro.twelve.Windows.App.Controls;
using com.cyvotro.twelve.Windows.Utility.Extensions;

namespace com.cyvotro.twelve.Windows.App.Controls
{
    public partial class Forecast
    {
        public ForecastData Data
        {
            get { return (ForecastData) DataContext; }
        }

        public DateTime? HighlightedDate { get; set; }

        public Forecast()
        {
            InitializeComponent();
        }
    }
}
