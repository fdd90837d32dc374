/*
 * Shows the next meeting with a clock for the local time and one for the meeting place, both
 * refreshed each second by a dispatcher timer. It also opens the personal page and a weather
 * forecast dialog. The first data-context change creates the timer, so StartTimer and StopTimer do
 * nothing until then. One Forecast control is kept and reused by every weather dialog this control
 * opens.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using FirstFloor.ModernUI.Windows.Controls;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.Helper;
using com.cyvotro.twelve.Windows.Utility;

namespace com.cyvotro.twelve.Windows.App.Controls
{
  public partial class NextMeeting
  {
    #region Properties

    public NextMeetingData Data
    {
      get { return (NextMeetingData)DataContext; }
    }

    public System.Windows.Threading.DispatcherTimer Timer { get; set; }
    public Forecast Forecast { get; set; }

    #endregion


    #region Constructor

    public NextMeeting()
    {
      InitializeComponent();
    }

    #endregion


    #region Events

    private void ControlDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // A cleared data context has no clock to set.
      if (Data != null)
      {
        Data.LocalTime = DateTime.Now;
      }

      if (Timer == null) // First run
      {
        // This DispatcherTimer overload starts the timer at once, ticking every second at Normal
        // priority on this control's dispatcher. The null check keeps later data-context changes
        // from adding a second timer.
        Timer = new System.Windows.Threading.DispatcherTimer(new TimeSpan(0, 0, 1), System.Windows.Threading.DispatcherPriority.Normal, TimerCallback, Dispatcher);
      }
    }

    private void StartTimer(object sender, RoutedEventArgs e)
    {
      // The timer stopped when the control was removed runs again when it is shown again.
      Timer?.Start();
    }

    private void StopTimer(object sender, RoutedEventArgs e)
    {
      // A stopped timer no longer ticks for, or holds on to, a control that is not shown.
      Timer?.Stop();
    }

    private void TimerCallback(object sender, EventArgs eventArgs)
    {
      if (DataContext == null)
      {
        return;
      }

      try
      {
        // The meeting-place time is only moved forward once it has a value and a location is
        // known. The location's TimeZoneInfo turns the current local time into the meeting place's
        // time.
        if (Data.MeetingPlaceDate.HasValue && Data.Wunderground.Location != null)
        {
          Data.MeetingPlaceDate = TimeZoneInfo.ConvertTime(DateTime.Now, Data.Wunderground.Location.TimeZoneInfo);
        }
      }
      catch (Exception exception)
      {
        // A failed conversion is logged and skipped, so the local clock below is still updated on
        // this tick.
        Logger.Instance.Log(Level.Error, "NextMeeting.TimerCallback", exception);
      }

      Data.LocalTime = DateTime.Now;
    }

    private void ShowPersonal(object sender, RoutedEventArgs e)
    {
      var source = "Pages/Personal.xaml";
      if (((FrameworkElement)sender).DataContext != null)
      {
        // The entity's Id becomes the URI fragment, so an entity with Id 42 gives
        // "Pages/Personal.xaml#42". Without a data context the page opens with no fragment.
        source += "#" + ((EntityBase)((FrameworkElement)sender).DataContext).Id;
      }

      ParentWindow.ContentSource = new Uri(source, UriKind.Relative);
    }

    private void ShowWeather(object sender, RoutedEventArgs e)
    {
      // Any value other than true counts as weather turned off.
      if (SystemParameters.EnableWeatherInformation != true)
      {
        return;
      }

      if (!Data.MeetingPlaceDate.HasValue)
      {
        return;
      }

      // The Forecast control and its data are kept across openings; only the highlighted date and
      // the Wunderground source are replaced each time. Each dialog lets go of it when it closes.
      if (Forecast == null)
      {
        Forecast = new Forecast();
      }
      if (Forecast.DataContext == null)
      {
        Forecast.DataContext = new ForecastData();
      }
      Forecast.HighlightedDate = Data.NextMeeting.BeginDateNoTime;
      Forecast.Data.Wunderground = Data.Wunderground;

      var modalWindow = new ModernDialog
      {
        Title = Translations.NavigationBarWeatherForecast,
        Content = Forecast,
      };
      // Whenever its size changes, the dialog is clamped to the working area of the screen it is
      // on. Screen sizes are in device pixels, and dividing by TransformToDevice turns them into
      // WPF units. For example, a 2880 px wide working area at 150% scaling (M11 = 1.5) allows at
      // most 1920 units. An oversized dialog is pinned to that size and moved to the screen's left
      // or top edge.
      modalWindow.SizeChanged += (object o, SizeChangedEventArgs args) =>
        {
          var window = (Window)o;
          var helper = new WindowInteropHelper(window);
          var screen = System.Windows.Forms.Screen.FromHandle(helper.Handle);
          var hwndSource = (HwndSource)PresentationSource.FromVisual(window);
          if (hwndSource != null && hwndSource.CompositionTarget != null)
          {
            var matrix = hwndSource.CompositionTarget.TransformToDevice;

            var maxWidth = screen.WorkingArea.Width / matrix.M11;
            if (window.MinWidth > maxWidth || window.Width > maxWidth)
            {
              window.MinWidth = maxWidth;
              window.Width = maxWidth;
              window.MaxWidth = maxWidth;
              window.Left = screen.WorkingArea.Left / matrix.M11;
            }
            var maxHeight = screen.WorkingArea.Height / matrix.M22;
            if (window.MinHeight > maxHeight || window.Height > maxHeight)
            {
              window.MinHeight = maxHeight;
              window.Height = maxHeight;
              window.MaxHeight = maxHeight;
              window.Top = screen.WorkingArea.Top / matrix.M22;
            }
          }
        };
      var okButton = modalWindow.OkButton;
      okButton.Content = com.cyvotro.twelve.Windows.Data.Helper.Translations.Instance.MessageOk;

      // The dialog shows only the relabelled OK button.
      modalWindow.Buttons = new[] { okButton };
      modalWindow.ShowDialog();
      // A WPF element can be the content of only one parent at a time, so the shared Forecast must
      // be detached before another dialog can host it.
      modalWindow.Content = null;
    }
    #endregion
  }
}
