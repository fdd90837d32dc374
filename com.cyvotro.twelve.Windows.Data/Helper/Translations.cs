using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using com.cyvotro.twelve.Windows.Data.TenantEntity;
using com.cyvotro.twelve.Windows.Utility;

namespace com.cyvotro.twelve.Windows.Data.Helper
{
	/// <summary>
	/// The texts of the user interface, taken from the translations of the current tenant
	/// (<see cref="TenantDataLayer.CurrentTenant"/>).
	/// </summary>
	/// <remarks>
	/// <para>
	/// Each text property returns the text of the tenant's translation whose Control equals the
	/// property name, in the current <see cref="Language"/> (its two-letter code, see
	/// <see cref="LanguageHelper.GetCultureInfo"/>); failing that in the
	/// <see cref="DefaultLanguage"/>; failing that the English text written in this class. Without
	/// a current tenant the English text is returned.
	/// </para>
	/// <para>
	/// The server sends the translations as the attachment of its system parameter
	/// "translations" (<see cref="UpdateTranslations"/>). The attachment is UTF-8 text (a byte
	/// order mark is allowed) with one translation per line:
	/// <code>language;screen;control;text</code>
	/// language is a two-letter code ("de", "en", "fr"), screen names the screen the text is
	/// shown on (informational only), control is the property name (for example LabelPoll), and
	/// text is everything after the third ';', so it may itself contain ';'. The two characters
	/// \n in the text stand for a line break. Fields are trimmed. Empty lines and lines starting
	/// with '#' are skipped, and so are lines with fewer than three ';'. The Id of each
	/// translation is its line number (counted from 1); when a control appears twice for the same
	/// language, the later line wins. Example:
	/// <code>
	/// # language;screen;control;text
	/// de;Poll;LabelPoll;Abstimmung
	/// en;Poll;LabelPoll;Poll
	/// </code>
	/// </para>
	/// </remarks>
	public class Translations : INotifyPropertyChanged
	{
		private static Translations _instance;

		private readonly object _lock = new object();
		private Languages _language;
		private Tenant _loadedTenant;
		private Dictionary<string, string> _texts;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The instance, created on first access.
		/// </summary>
		public static Translations Instance => _instance ?? (_instance = new Translations());

		/// <summary>
		/// The language is taken from the UI culture of the creating thread, which the App sets
		/// from its language setting at startup.
		/// </summary>
		private Translations()
		{
			_language = LanguageHelper.GetLanguage(CultureInfo.CurrentUICulture);
		}

		/// <summary>
		/// Makes the next read load the texts again, in the language of the calling thread's
		/// current UI culture, and tells every listener that all texts may have changed. The
		/// instance itself is kept, so handlers attached to <see cref="PropertyChanged"/> stay
		/// attached.
		/// </summary>
		public static void Reset()
		{
			Translations instance = _instance;
			if (instance == null)
			{
				return;
			}
			lock (instance._lock)
			{
				instance._language = LanguageHelper.GetLanguage(CultureInfo.CurrentUICulture);
				instance._texts = null;
				instance._loadedTenant = null;
			}
			instance.OnAllPropertiesChanged();
		}

		/// <summary>
		/// Gets or sets the language of the texts. It starts as the language of the current UI
		/// culture (System when that is neither German, English nor French).
		/// </summary>
		public Languages Language
		{
			get { return _language; }
			set
			{
				lock (_lock)
				{
					if (_language == value)
					{
						return;
					}
					_language = value;
					_texts = null;
				}
				OnAllPropertiesChanged();
			}
		}

		/// <summary>
		/// Gets the language whose texts are used when the current language has none.
		/// </summary>
		public Languages DefaultLanguage => LanguageHelper.DefaultLanguage;

		/// <summary>
		/// Replaces the translations of the current tenant with those in the attachment of the
		/// server's "translations" system parameter, and saves them. The format is described on
		/// this class. A null attachment, or no current tenant, changes nothing.
		/// </summary>
		/// <param name="attachment">The attachment: UTF-8 text, one translation per line.</param>
		public void UpdateTranslations(byte[] attachment)
		{
			if (attachment == null)
			{
				return;
			}
			Tenant tenant = TenantDataLayer.Instance.CurrentTenant;
			if (tenant == null)
			{
				Logger.Instance.Log(Level.Warning, "Translations.UpdateTranslations", "No current tenant, translations skipped.");
				return;
			}

			List<Translation> translations = Parse(attachment, tenant.Id);

			// Old and new rows can share a key, so the old ones are deleted and saved first.
			var set = TenantDataLayer.Instance.Translations;
			set.RemoveRange(set.Where(t => t.IdTenant == tenant.Id).ToList());
			TenantDataLayer.Instance.SaveChanges();
			set.AddRange(translations);
			TenantDataLayer.Instance.SaveChanges();
			Logger.Instance.Log(Level.Info, "Translations.UpdateTranslations", "{0} translations saved.", translations.Count);

			lock (_lock)
			{
				_texts = null;
			}
			OnAllPropertiesChanged();
		}

		/// <summary>
		/// Reads the translations of an attachment in the format described on this class.
		/// </summary>
		internal static List<Translation> Parse(byte[] attachment, int idTenant)
		{
			var translations = new List<Translation>();
			using (var reader = new StreamReader(new MemoryStream(attachment), Encoding.UTF8, true))
			{
				int lineNumber = 0;
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					lineNumber++;
					if (string.IsNullOrWhiteSpace(line) || line.TrimStart().StartsWith("#"))
					{
						continue;
					}
					string[] fields = line.Split(new[] { ';' }, 4);
					if (fields.Length < 4 || string.IsNullOrWhiteSpace(fields[0]) || string.IsNullOrWhiteSpace(fields[2]))
					{
						Logger.Instance.Log(Level.Warning, "Translations.Parse", "Line {0} skipped: {1}", lineNumber, line);
						continue;
					}
					translations.Add(new Translation
					{
						Id = lineNumber,
						IdTenant = idTenant,
						Language = fields[0].Trim().ToLowerInvariant(),
						Screen = fields[1].Trim(),
						Control = fields[2].Trim(),
						TranslatedText = fields[3].Trim().Replace("\\n", Environment.NewLine)
					});
				}
			}
			return translations;
		}

		/// <summary>
		/// Looks up the text of a control; see the class remarks.
		/// </summary>
		/// <param name="defaultText">The English text used when the tenant has none.</param>
		/// <param name="control">The control, by default the name of the calling property.</param>
		private string Get(string defaultText, [CallerMemberName] string control = null)
		{
			Tenant tenant;
			try
			{
				tenant = TenantDataLayer.Instance.CurrentTenant;
			}
			catch (Exception ex)
			{
				Logger.Instance.Log(Level.Warning, "Translations.Get", ex);
				return defaultText;
			}
			if (tenant == null || control == null)
			{
				return defaultText;
			}

			Dictionary<string, string> texts;
			lock (_lock)
			{
				if (_texts == null || !ReferenceEquals(_loadedTenant, tenant))
				{
					_texts = Load(tenant);
					_loadedTenant = tenant;
				}
				texts = _texts;
			}

			string text;
			return texts.TryGetValue(control, out text) ? text : defaultText;
		}

		/// <summary>
		/// Loads the texts of a tenant by control: those of the default language, overwritten by
		/// those of the current language. Empty texts are left out, so they fall back.
		/// </summary>
		private Dictionary<string, string> Load(Tenant tenant)
		{
			var texts = new Dictionary<string, string>(StringComparer.Ordinal);
			try
			{
				string language = LanguageHelper.GetCultureInfo(_language).TwoLetterISOLanguageName.ToLowerInvariant();
				string defaultLanguage = LanguageHelper.GetCultureInfo(DefaultLanguage).TwoLetterISOLanguageName.ToLowerInvariant();
				int idTenant = tenant.Id;
				List<Translation> rows = TenantDataLayer.Instance.Translations
					.Where(t => t.IdTenant == idTenant && (t.Language == language || t.Language == defaultLanguage))
					.ToList();
				foreach (Translation row in rows
					.Where(t => !string.IsNullOrEmpty(t.Control) && !string.IsNullOrEmpty(t.TranslatedText))
					.OrderBy(t => t.Language == language ? 1 : 0)
					.ThenBy(t => t.Id))
				{
					texts[row.Control] = row.TranslatedText;
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.Log(Level.Warning, "Translations.Load", ex);
			}
			return texts;
		}

		/// <summary>
		/// Raises <see cref="PropertyChanged"/> once for each public property, so listeners that
		/// watch a single name (the App's main window watches TabBarItemVoting) hear it too.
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

		#region Texts

		/// <summary>
		/// Type shown for an agenda item in search results.
		/// </summary>
		public string LabelCaptionAgenda => Get("Agenda");

		/// <summary>
		/// Caption of the group of personal files of a meeting.
		/// </summary>
		public string LabelCaptionMyFiles => Get("My files");

		/// <summary>
		/// Type shown for a collaboration document.
		/// </summary>
		public string LabelCollaborationDocument => Get("Collaboration document");

		/// <summary>
		/// Type shown for a personal file.
		/// </summary>
		public string LabelMyFile => Get("My file");

		/// <summary>
		/// Type shown for a poll and a poll document.
		/// </summary>
		public string LabelPoll => Get("Poll");

		/// <summary>
		/// Type shown for a signature document.
		/// </summary>
		public string LabelSignatureDocument => Get("Signature document");

		/// <summary>
		/// Type shown for a task document.
		/// </summary>
		public string LabelTaskDocument => Get("Task document");

		public string AlertButtonNo => Get("No");

		public string AlertButtonYes => Get("Yes");

		public string AlertConvertToPdfError => Get("The file could not be converted to PDF.");

		public string AlertTextPasswordChangeDetected => Get("Your password has been changed. Please enter the new password.");

		public string AlertTitlePasswordChangeDetected => Get("Password changed for");

		public string ButtonChangeMandate => Get("Change mandate");

		public string ButtonInformation => Get("Information");

		public string ButtonLogout => Get("Log out");

		public string ButtonMarkAsRead => Get("Mark all as read");

		public string ButtonResetMandate => Get("Reset mandate");

		public string ButtonSendLog => Get("Send log");

		public string ButtonStartProvisioning => Get("Add mandate");

		public string ButtonWipeData => Get("Wipe data");

		public string CaptionChangePassword => Get("Change password for");

		public string CaptionChangePasswordProposition => Get("Your password expires on");

		public string LabelAutoSyncOnStartup => Get("Synchronise automatically");

		public string LabelCaptionDataWiped => Get("Data wiped");

		public string LabelCaptionEmailSecretariat => Get("Email:");

		public string LabelCaptionEmailTechSupport => Get("Email:");

		public string LabelCaptionPhoneSecretariat => Get("Phone:");

		public string LabelCaptionPhoneTechSupport => Get("Phone:");

		public string LabelCaptionQuickReferenceGuide => Get("Quick reference guide");

		public string LabelCaptionSupport => Get("Technical support");

		public string LabelMessageDataWiped => Get("Too many wrong passwords: all data has been deleted from this device.");

		public string LabelMessageEmptyPasswords => Get("Please enter a password.");

		public string LabelMessageEmptyUsername => Get("Please enter a user name.");

		public string LabelMessageFourAttemptsLeft => Get("Wrong password. 4 attempts left.");

		public string LabelMessageLastAttempt => Get("Wrong password. Last attempt left.");

		public string LabelMessageMoreThanFourAttemptsLeft => Get("Wrong password.");

		public string LabelMessageOneAttemptLeft => Get("Wrong password. 1 attempt left.");

		public string LabelMessagePasswordsNotMatch => Get("The passwords do not match.");

		public string LabelMessageThreeAttemptsLeft => Get("Wrong password. 3 attempts left.");

		public string LabelMessageTwoAttemptsLeft => Get("Wrong password. 2 attempts left.");

		public string LanguageSystem => Get("System language");

		public string MessageBodyDocumentCorrupt => Get("The document is damaged and is downloaded again.");

		public string MessageBodyDocumentCorruptUnableToRestore => Get("The document is damaged and could not be restored.");

		public string MessageBodyLanguageChange => Get("The language changes when the program is started again.");

		public string MessageBodyLinkInvalid => Get("The link can't be opened.");

		public string MessageBodyOffline => Get("The service can't be reached. Check your network connection.");

		public string MessageBodyUnavailable => Get("The service is not available at the moment.");

		public string MessageBodyWarningAntiVirus => Get("No active virus protection was found on this device.");

		public string MessageBodyWarningBitlocker => Get("The drive of this device is not encrypted.");

		public string MessageBodyWipeData => Get("Delete all data of all mandates from this device?");

		public string MessageBodyWipeMandate => Get("Delete the data of this mandate and download it again?");

		public string MessageCancel => Get("Cancel");

		public string MessageChangePasswordError => Get("The password could not be changed.");

		public string MessageChangePasswordProposition => Get("Do you want to change your password now?");

		public string MessageChangePasswordStart => Get("Please enter your new password.");

		public string MessageChangePasswordSuccess => Get("The password has been changed.");

		public string MessageOk => Get("OK");

		public string MessageTitleDocumentCorrupt => Get("Damaged document");

		public string MessageTitleInfo => Get("Information");

		public string MessageTitleLanguageChange => Get("Language");

		public string MessageTitleOffline => Get("Offline");

		public string MessageTitleUnavailable => Get("Service unavailable");

		public string MessageTitleWarningAntiVirus => Get("Virus protection");

		public string MessageTitleWarningBitlocker => Get("Drive encryption");

		public string MessageTitleWipeData => Get("Wipe data");

		public string MessageTitleWipeMandate => Get("Reset mandate");

		public string NavigationBarPrefix => Get("Welcome to");

		public string NavigationBarSuffix => Get("Please log in.");

		public string SendLogComplete => Get("The log has been sent.");

		public string SendLogProcessing => Get("Sending the log...");

		public string TabBarItemAllMeetings => Get("All meetings");

		public string TabBarItemAuxiliary => Get("Information");

		public string TabBarItemConstitution => Get("Constitution");

		public string TabBarItemHelp => Get("Help");

		public string TabBarItemHome => Get("Home");

		public string TabBarItemMyMeetings => Get("My meetings");

		public string TabBarItemSearch => Get("Search");

		public string TabBarItemSettings => Get("Settings");

		public string TabBarItemVoting => Get("Voting");

		public string AddHandWrittenNotesButton => Get("Handwritten notes");

		public string AddPersonalFilesButton => Get("Add files");

		public string AddPersons => Get("Add persons");

		public string AgendaActionMinutes => Get("Minutes");

		public string AgendaActionNotesPen => Get("Handwritten notes");

		public string AgendaActionNotesTypeWriter => Get("Notes");

		public string AgendaVotingButton => Get("Vote");

		public string AlertTextDeleteCollaborationDocumentManual => Get("Delete this collaboration document?");

		public string AlertTextDeleteSignatureDocumentManual => Get("Delete this signature document?");

		public string AlertTextDeleteTaskDocument => Get("Delete this task document?");

		public string AlertTitleDeleteCollaborationDocumentManual => Get("Delete collaboration document");

		public string AlertTitleDeleteSignatureDocumentManual => Get("Delete signature document");

		public string AlertTitleDeleteTaskDocument => Get("Delete task document");

		public string ButtonCollaborateAuxiliary => Get("Collaborate");

		public string ButtonCollaborateMyMeetings => Get("Collaborate");

		public string ButtonDeleteCollaboration => Get("Delete");

		public string ButtonDeleteHomeAnnotationsAndBookmarks => Get("Remove");

		public string ButtonDeleteHomeTasks => Get("Remove");

		public string ButtonExport => Get("Export to Outlook");

		public string ButtonFlagAuxiliary => Get("Flag");

		public string ButtonFlagMyMeetings => Get("Flag");

		public string ButtonFlagSearch => Get("Flag");

		public string ButtonRemove => Get("Remove");

		public string ButtonSave => Get("Save");

		public string ButtonSendBack => Get("Send back");

		public string CloseButton => Get("Close");

		public string IncorrectFilesDialogHeader => Get("File not accepted");

		public string IncorrectFilesDialogText => Get("Only PDF files and images (BMP, JPEG, GIF, TIFF, PNG) can be added.");

		public string LabelCaptionAgendaVotingDialogTitle => Get("Vote");

		public string LabelDate => Get("Date");

		public string MessageBodyCalendarClean => Get("The calendar has been removed from Outlook.");

		public string MessageBodyCalendarExport => Get("The meetings have been exported to Outlook.");

		public string MessageTitleCalendarExport => Get("Calendar");

		public string NavigationBarAuxiliaryDocumentTypes => Get("Folders");

		public string NavigationBarDocuments => Get("Documents");

		public string NavigationBarNewEvent => Get("New task");

		public string NavigationBarWeatherForecast => Get("Weather forecast");

		public string PlaceholderDuration => Get("Duration");

		public string PlaceholderStartDate => Get("Start date");

		#endregion // Texts
	}
}
