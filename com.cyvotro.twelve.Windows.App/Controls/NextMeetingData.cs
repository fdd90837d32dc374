/*
 * Keeps the next meeting from the data layer, along with the current time and weather at its
 * place, as bindable properties. GetData reads the meeting. When weather is enabled and the
 * meeting has a service location, it starts an asynchronous location lookup on the Wunderground
 * instance. That instance's PropertyChanged events drive the rest: a found location sets the place
 * time and requests conditions, conditions fill in temperature, text and icon, and an error clears
 * the place time and shows the message. Each property setter raises a change notification only
 * when the value actually changes.
 */
using System;
using System.ComponentModel;
using System.Net;
using com.cyvotro.twelve.Windows.App.Pages;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.Helper;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Utility;

namespace com.cyvotro.twelve.Windows.App.Controls {
	public class NextMeetingData : PageBaseData {
		#region Variables

		private Wunderground _wunderground;
		private Meeting _nextMeeting;
		private DateTime? _meetingPlaceDate;
		private string _meetingPlaceError;
		private string _meetingPlaceWeather;
		private string _meetingPlaceWeatherImage;
		private string _meetingPlaceWeatherText;
		private DateTime _localTime;

		#endregion

		#region Constructor

		public NextMeetingData() {
			_wunderground = new Wunderground(Translations.Instance.Language.ToString());
			// Subscribed before GetData runs, so the results of the lookup started there are not
			// missed.
			Wunderground.PropertyChanged += WundergroundPropertyChanged;

			GetData();
		}

		#endregion

		#region Event-Handler

		public override void DataPropertyChanged(object sender, PropertyChangedEventArgs e) {
			if (e.PropertyName == "NextMeeting") {
				// Reloads when the meeting changes, which also restarts the weather lookup for the
				// new place.
				GetData();
			}

			base.DataPropertyChanged(sender, e);
		}

		#endregion

		#region Database-Functions

		public override void GetData() {
			try {
				NextMeeting = TwelveDataLayer.Instance.NextMeeting;

				// The null-conditional covers the case of no next meeting, which then falls to the
				// else branch and clears the place time and error.
				if (SystemParameters.Instance.EnableWeatherInformation == true && !string.IsNullOrEmpty(NextMeeting?.WeatherServiceLocation)) {
					Wunderground.BeginGetLocation(NextMeeting.WeatherServiceLocation);
				} else {
					// Without weather or a location there is no place time to keep.
					MeetingPlaceError = "";
					MeetingPlaceDate = null;
				}
			} catch( WebException webex ) {
				Logger.Instance.Log(Level.Warn, "NextMeetingData.GetData", webex, "Error in Forecast.");
				MeetingPlaceDate = null;
				MeetingPlaceError = " ";
			} catch (Exception ex) {
				Logger.Instance.Log(Level.Warn, "NextMeetingData.GetData", ex, "Error in Data Property Changed.");
			}
		}

		#endregion

		#region Private-Functions

		private void WundergroundPropertyChanged(object sender, PropertyChangedEventArgs e) {
			switch (e.PropertyName) {
				case "Error":
					MeetingPlaceDate = null;
					MeetingPlaceError = Wunderground.Exception.Message;
					break;

				case "Location":
					MeetingPlaceError = null;

					// A null location leaves no time zone to convert into, so the time is cleared
					// and no conditions are requested.
					if (Wunderground.Location != null) {
						try {
							// The place time is taken once, at the moment the location arrives,
							// and is not advanced here.
							MeetingPlaceDate = TimeZoneInfo.ConvertTime(DateTime.Now, Wunderground.Location.TimeZoneInfo);
							Wunderground.BeginGetConditions(Wunderground.Location);
						} catch (Exception) {
							MeetingPlaceError = "";
							MeetingPlaceDate = null;
						}
					} else MeetingPlaceDate = null;
					break;

				case "Conditions":
					// Math.Round rounds halves to even by default, so a reading of 22.5 shows as
					// 22 °C and 23.5 as 24 °C.
					MeetingPlaceWeather = $"{Math.Round(Wunderground.Conditions.CurrentObservation.TempC)} °C";
					MeetingPlaceWeatherText = Wunderground.Conditions.CurrentObservation.Weather;
					MeetingPlaceWeatherImage = Wunderground.Conditions.CurrentObservation.IconUrl;

					break;
			}
		}

		#endregion

		#region Properties

		public Wunderground Wunderground {
			get { return _wunderground; }
			set {
				// Equals compares by value, so assigning the same value again raises no
				// notification.
				if (Equals(_wunderground, value)) return;
				_wunderground = value;
				OnPropertyChanged("Wunderground");
			}
		}

		public Meeting NextMeeting {
			get { return _nextMeeting; }
			set {
				if (Equals(_nextMeeting, value)) return;
				_nextMeeting = value;
				OnPropertyChanged("NextMeeting");
			}
		}

		public DateTime? MeetingPlaceDate {
			get { return _meetingPlaceDate; }
			set {
				if (Equals(_meetingPlaceDate, value)) return;
				_meetingPlaceDate = value;
				OnPropertyChanged("MeetingPlaceDate");
			}
		}

		public string MeetingPlaceError {
			get { return _meetingPlaceError; }
			set {
				if (Equals(_meetingPlaceError, value)) return;
				_meetingPlaceError = value;
				OnPropertyChanged("MeetingPlaceError");
			}
		}

		public string MeetingPlaceWeather {
			get { return _meetingPlaceWeather; }
			set {
				if (Equals(_meetingPlaceWeather, value)) return;
				_meetingPlaceWeather = value;
				OnPropertyChanged("MeetingPlaceWeather");
			}
		}

		public string MeetingPlaceWeatherImage {
			get { return _meetingPlaceWeatherImage; }
			set {
				if (Equals(_meetingPlaceWeatherImage, value)) return;
				_meetingPlaceWeatherImage = value;
				OnPropertyChanged("MeetingPlaceWeatherImage");
			}
		}

		public string MeetingPlaceWeatherText {
			get { return _meetingPlaceWeatherText; }
			set {
				if (Equals(_meetingPlaceWeatherText, value)) return;
				_meetingPlaceWeatherText = value;
				OnPropertyChanged("MeetingPlaceWeatherText");
			}
		}

		/// <summary>
		/// Gives the standard name of the local time zone, even while daylight saving time is in
		/// effect.
		/// </summary>
		public string YourHome => TimeZone.CurrentTimeZone.StandardName;

		public DateTime LocalTime {
			get { return _localTime; }
			set {
				if (Equals(_localTime, value)) return;
				_localTime = value;
				OnPropertyChanged("LocalTime");
			}
		}

		#endregion
	}
}
