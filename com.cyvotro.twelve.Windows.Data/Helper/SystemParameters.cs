using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Utility;

namespace com.cyvotro.twelve.Windows.Data.Helper
{
	/// <summary>
	/// Typed access to the rows of the twelve database's systemparameter table
	/// (<see cref="TwelveDataLayer.SystemParametersSet"/>), found by their name (case-insensitive).
	/// </summary>
	/// <remarks>
	/// <para>
	/// Rows kept by this client (seeded by TwelveInitializer): lastsyncdate, lastsyncdatecomplete,
	/// lastlogsend (dates in the invariant "u" format, DateTime.MinValue meaning never),
	/// lastsynccomplete ("True"/"False") and version (the assembly version the database was
	/// created with).
	/// </para>
	/// <para>
	/// All other rows come from the server's system parameters, under the lower-case name of the
	/// property (for example "usemoduletaskmanagement"). Yes/no values are true for "yes" or
	/// "true" in any case and false otherwise; numbers are invariant integers; visiblescreens is
	/// a list of screen keys separated by ',' or ';'.
	/// </para>
	/// <para>
	/// Reading never throws: a missing row, an unreadable value or a database that is not open
	/// gives the default named on the property (false, null, 0 or empty). Setting writes the row,
	/// adds it when missing, and saves at once; it does nothing while the database is not open.
	/// </para>
	/// </remarks>
	public class SystemParameters : INotifyPropertyChanged
	{
		/// <summary>
		/// The screens shown when the server sends no visiblescreens.
		/// </summary>
		private static readonly string[] AllScreens =
			{ "Home", "MyMeetings", "AllMeetings", "InformationDocuments", "Constitution", "Search", "Voting", "Help" };

		private static SystemParameters _instance;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The instance, created on first access.
		/// </summary>
		public static SystemParameters Instance => _instance ?? (_instance = new SystemParameters());

		private SystemParameters()
		{
		}

		/// <summary>
		/// Tells every listener that all parameters may have changed, for example after a sync
		/// stored new server parameters or after another tenant's database was opened. Nothing is
		/// cached, so the next read sees the rows as they are. The instance is kept, so handlers
		/// attached to <see cref="PropertyChanged"/> stay attached.
		/// </summary>
		public static void Reset()
		{
			_instance?.OnAllPropertiesChanged();
		}

		#region Kept by this client

		/// <summary>
		/// Gets or sets the start of the last sync (row "lastsyncdate"); null before the first.
		/// </summary>
		public DateTime? LastSyncDate
		{
			get { return GetDate("lastsyncdate"); }
			set { SetValue("lastsyncdate", FormatDate(value)); }
		}

		/// <summary>
		/// Gets or sets the start of the last sync that completed (row "lastsyncdatecomplete");
		/// null before the first.
		/// </summary>
		public DateTime? LastCompleteSyncDate
		{
			get { return GetDate("lastsyncdatecomplete"); }
			set { SetValue("lastsyncdatecomplete", FormatDate(value)); }
		}

		/// <summary>
		/// Gets or sets whether the last sync completed (row "lastsynccomplete"); null when the row
		/// is missing.
		/// </summary>
		public bool? LastSyncComplete
		{
			get
			{
				string value = GetValue("lastsynccomplete");
				return string.IsNullOrWhiteSpace(value) ? (bool?)null : IsTrue(value);
			}
			set { SetValue("lastsynccomplete", value?.ToString()); }
		}

		/// <summary>
		/// Gets or sets when the log was last sent (row "lastlogsend"); DateTime.MinValue for
		/// never.
		/// </summary>
		public DateTime LastLogSend
		{
			get { return GetDate("lastlogsend") ?? DateTime.MinValue; }
			set { SetValue("lastlogsend", FormatDate(value)); }
		}

		/// <summary>
		/// Gets the version the database was created with (row "version"); 0.0 when unknown.
		/// </summary>
		public Version Version
		{
			get
			{
				Version version;
				return Version.TryParse(GetValue("version"), out version) ? version : new Version(0, 0);
			}
		}

		#endregion // Kept by this client

		#region From the server

		/// <summary>
		/// Gets the licence flags (parameter "license"); 0 when missing.
		/// </summary>
		public int License => GetInt("license", 0);

		/// <summary>
		/// Gets whether the task management module is used (parameter "usemoduletaskmanagement").
		/// </summary>
		public bool UseModuleTaskManagement => GetBool("usemoduletaskmanagement");

		/// <summary>
		/// Gets whether the user may change the password (parameter "enableresetpassword").
		/// </summary>
		public bool EnableResetPassword => GetBool("enableresetpassword");

		/// <summary>
		/// Gets whether downloaded documents skip the checksum test (parameter
		/// "disabledocumentchecksumtest").
		/// </summary>
		public bool DisableDocumentChecksumTest => GetBool("disabledocumentchecksumtest");

		/// <summary>
		/// Gets whether annotations are sent back to the server (parameter "syncbackannotations").
		/// </summary>
		public bool SyncBackAnnotations => GetBool("syncbackannotations");

		/// <summary>
		/// Gets the retention limit: meetings and polls that ended before it are removed by the
		/// sync. The server parameter "retentionperiod" gives the number of days to keep; the limit
		/// is now minus that many days. A missing, invalid or non-positive number gives
		/// DateTime.MinValue, so nothing is removed.
		/// </summary>
		public DateTime RetentionPeriod
		{
			get
			{
				int days = GetInt("retentionperiod", 0);
				return days > 0 ? DateTime.Now.AddDays(-days) : DateTime.MinValue;
			}
		}

		/// <summary>
		/// Gets whether the voting screen is shown (parameter "showvoting").
		/// </summary>
		public bool ShowVoting => GetBool("showvoting");

		/// <summary>
		/// Gets whether the constitution screen is shown (parameter "showconstitution").
		/// </summary>
		public bool ShowConstitution => GetBool("showconstitution");

		/// <summary>
		/// Gets whether the information documents screen is shown (parameter "showinformation").
		/// </summary>
		public bool ShowInformation => GetBool("showinformation");

		/// <summary>
		/// Gets the keys of the screens shown in the menu, in menu order (parameter
		/// "visiblescreens", keys separated by ',' or ';'). Keys: Home, MyMeetings, AllMeetings,
		/// InformationDocuments, Constitution, Search, Voting, Help. Without the parameter all of
		/// them, in that order.
		/// </summary>
		public string[] VisibleScreens
		{
			get
			{
				string value = GetValue("visiblescreens");
				if (string.IsNullOrWhiteSpace(value))
				{
					return (string[])AllScreens.Clone();
				}
				return value.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
					.Select(s => s.Trim())
					.Where(s => s.Length > 0)
					.ToArray();
			}
		}

		/// <summary>
		/// Gets the idle time in minutes after which the user is logged out (parameter
		/// "logoutduration"). A missing, invalid or non-positive number gives int.MaxValue, that is
		/// never.
		/// </summary>
		public int LogoutDuration
		{
			get
			{
				int minutes = GetInt("logoutduration", 0);
				return minutes > 0 ? minutes : int.MaxValue;
			}
		}

		/// <summary>
		/// Gets whether a password change skips the server (parameter "suppresspasswordchangeinad").
		/// </summary>
		public bool SuppressPasswordChangeInAD => GetBool("suppresspasswordchangeinad");

		/// <summary>
		/// Gets where logs are sent (parameter "supportlocation"); empty when missing.
		/// </summary>
		public string SupportLocation => GetText("supportlocation");

		/// <summary>
		/// Gets the kind of <see cref="SupportLocation"/>: "sp", "spo" or other for HTTP (parameter
		/// "supportlocationtype"); empty when missing.
		/// </summary>
		public string SupportLocationType => GetText("supportlocationtype");

		/// <summary>
		/// Gets the user name for <see cref="SupportLocation"/> (parameter "supportusername").
		/// </summary>
		public string SupportUsername => GetText("supportusername");

		/// <summary>
		/// Gets the password for <see cref="SupportLocation"/> (parameter "supportpassword").
		/// </summary>
		public string SupportPassword => GetText("supportpassword");

		/// <summary>
		/// Gets whether the App warns before the password expires (parameter
		/// "checkpasswordexpirationdate").
		/// </summary>
		public bool CheckPasswordExpirationDate => GetBool("checkpasswordexpirationdate");

		/// <summary>
		/// Gets how many days before the expiry the App warns (parameter
		/// "checkpasswordexpirationleadtimeindays"); 0 when missing.
		/// </summary>
		public int CheckPasswordExpirationLeadTimeInDays => GetInt("checkpasswordexpirationleadtimeindays", 0);

		/// <summary>
		/// Gets the accent colour, for example "#1BA1E2" (parameter "accentcolor"); empty when
		/// missing.
		/// </summary>
		public string AccentColor => GetText("accentcolor");

		/// <summary>
		/// Gets the text colour, for example "#D1D1D1" (parameter "textcolor"); empty when missing.
		/// </summary>
		public string TextColor => GetText("textcolor");

		/// <summary>
		/// Gets whether documents can be shared for collaboration (parameter "showcollaboration").
		/// </summary>
		public bool ShowCollaboration => GetBool("showcollaboration");

		/// <summary>
		/// Gets whether documents to be signed are shown (parameter "showdigitalsignatures").
		/// </summary>
		public bool ShowDigitalSignatures => GetBool("showdigitalsignatures");

		/// <summary>
		/// Gets whether the meetings can be exported to Outlook (parameter "enablecalendarexport").
		/// </summary>
		public bool EnableCalendarExport => GetBool("enablecalendarexport");

		/// <summary>
		/// Gets whether My Meetings skips months without entries (parameter "skipemptymonths").
		/// </summary>
		public bool SkipEmptyMonths => GetBool("skipemptymonths");

		/// <summary>
		/// Gets whether files can be added to agenda items (parameter "useagendadocumentupload").
		/// </summary>
		public bool UseAgendaDocumentUpload => GetBool("useagendadocumentupload");

		/// <summary>
		/// Gets whether the home page shows the weather at the next meeting's place (parameter
		/// "enableweatherinformation"); null when missing.
		/// </summary>
		public bool? EnableWeatherInformation => GetValue("enableweatherinformation") == null ? (bool?)null : GetBool("enableweatherinformation");

		/// <summary>
		/// Gets the background and text colours of the date column of All Meetings (parameters
		/// "calendardatecolumnbackgroundcolor" and "calendardatecolumntextcolor"); empty when missing.
		/// </summary>
		public string CalendarDateColumnBackgroundColor => GetText("calendardatecolumnbackgroundcolor");

		public string CalendarDateColumnTextColor => GetText("calendardatecolumntextcolor");

		/// <summary>
		/// Gets the PDF template of handwritten notes, the attachment of parameter
		/// "handwrittennotestemplate"; empty when missing.
		/// </summary>
		public byte[] HandwrittenNotesTemplate => (TwelveDataLayer.IsInitialized ? Find("handwrittennotestemplate")?.Attachment : null) ?? new byte[0];

		#endregion // From the server

		#region Rows

		/// <summary>
		/// Finds a row by name, ignoring case; null when there is none.
		/// </summary>
		private static SystemParameter Find(string name)
		{
			return TwelveDataLayer.Instance.SystemParametersSet.FirstOrDefault(p => p.Name.ToLower() == name);
		}

		/// <summary>
		/// Reads the value of a row; null when the row is missing, the database is not open or the
		/// read fails.
		/// </summary>
		private static string GetValue(string name)
		{
			if (!TwelveDataLayer.IsInitialized)
			{
				return null;
			}
			try
			{
				return Find(name)?.Value;
			}
			catch (Exception ex)
			{
				Logger.Instance.Log(Level.Warning, "SystemParameters.GetValue", ex, "Reading {0} failed.", name);
				return null;
			}
		}

		/// <summary>
		/// Writes the value of a row, adding the row when missing, saves, and raises
		/// <see cref="PropertyChanged"/> for the calling property. New rows get an Id below all
		/// existing ones, out of the way of the positive Ids of server rows.
		/// </summary>
		private void SetValue(string name, string value, [CallerMemberName] string propertyName = null)
		{
			if (!TwelveDataLayer.IsInitialized)
			{
				Logger.Instance.Log(Level.Warning, "SystemParameters.SetValue", "Database not open, {0} not written.", name);
				return;
			}
			SystemParameter row = Find(name);
			if (row == null)
			{
				int lowestId = TwelveDataLayer.Instance.SystemParametersSet.Select(p => (int?)p.Id).Min() ?? 0;
				row = new SystemParameter { Id = Math.Min(lowestId, 0) - 1, Name = name };
				TwelveDataLayer.Instance.SystemParametersSet.Add(row);
			}
			row.Value = value;
			TwelveDataLayer.Instance.SaveChanges();
			OnPropertyChanged(propertyName);
		}

		private static string GetText(string name)
		{
			return GetValue(name) ?? string.Empty;
		}

		private static bool GetBool(string name)
		{
			return IsTrue(GetValue(name));
		}

		private static int GetInt(string name, int defaultValue)
		{
			int value;
			return int.TryParse(GetValue(name)?.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value)
				? value
				: defaultValue;
		}

		/// <summary>
		/// Reads a date in the invariant "u" format (other invariant formats are accepted too);
		/// null when missing, unreadable or DateTime.MinValue.
		/// </summary>
		private static DateTime? GetDate(string name)
		{
			string value = GetValue(name)?.Trim();
			DateTime date;
			if (!DateTime.TryParseExact(value, "u", CultureInfo.InvariantCulture, DateTimeStyles.None, out date) &&
				!DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
			{
				return null;
			}
			return date == DateTime.MinValue ? (DateTime?)null : date;
		}

		/// <summary>
		/// Writes a date in the invariant "u" format; null is written as DateTime.MinValue.
		/// </summary>
		private static string FormatDate(DateTime? date)
		{
			return (date ?? DateTime.MinValue).ToString("u", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// "yes" and "true", in any case and with surrounding blanks, are true; all else is false.
		/// </summary>
		private static bool IsTrue(string value)
		{
			value = value?.Trim();
			return string.Equals(value, "yes", StringComparison.OrdinalIgnoreCase) ||
				string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
		}

		#endregion // Rows

		/// <summary>
		/// Raises <see cref="PropertyChanged"/> once for each public property, so listeners that
		/// watch single names (the App watches License, ShowVoting, AccentColor, TextColor) hear it.
		/// </summary>
		private void OnAllPropertiesChanged()
		{
			foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				OnPropertyChanged(property.Name);
			}
		}

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
