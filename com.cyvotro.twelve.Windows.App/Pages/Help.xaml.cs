using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using com.cyvotro.twelve.Windows.App.Controls;
using com.cyvotro.twelve.Windows.App.Properties;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.Helper;
using com.cyvotro.twelve.Windows.Sync;
using com.cyvotro.twelve.Windows.Utility;
using FirstFloor.ModernUI.Presentation;
using FirstFloor.ModernUI.Windows.Controls;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Diagnostics;

namespace com.cyvotro.twelve.Windows.App.Pages
{
	/// <summary>
	/// Logique d'interaction pour Help.xaml
	/// </summary>
	public partial class Help
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Help"/> class.
		/// </summary>
		public Help()
		{
			InitializeComponent();
		}

		#region Functions

		/// <summary>
		/// Pages the initialized.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		internal override void PageInitialized(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Pages the loaded.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		internal override void PageLoaded(object sender, RoutedEventArgs e)
		{
			// Nothing is built while the page is unloading.
			if (IsUnloading)
				return;

			// A new HelpData on every load refreshes the figures. The initializer runs the setters
			// after the constructor, and because both flags start false, setting true loads the
			// tenant contacts and database figures. A false value leaves the constructor defaults
			// in place.
			DataContext = new HelpData
			{
				IsSelected = TenantDataLayer.Instance.CurrentTenant != null,
				IsInitialized = TwelveDataLayer.IsInitialized
			};
		}

		/// <summary>
		/// Navigates the specified sender.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private void Navigate(object sender, RequestNavigateEventArgs e)
		{
			// The link opens through the shell's default handler for its scheme, such as a mail
			// client. Handled stops the Hyperlink from trying to navigate the page itself.
			// AbsoluteUri throws for a relative URI, so the bound values must be absolute.
			Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
			e.Handled = true;
		}

		/// <summary>
		/// Shows the help guide.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private void ShowQuickReferenceGuide(object sender, RoutedEventArgs e)
		{
			// The guide is looked up as "QuickReferenceGuide_" plus the current language, and
			// falls back to the default language's resource when none exists.
			byte[] data = (byte[])(Properties.Resources.ResourceManager.GetObject("QuickReferenceGuide_" + Translations.Language) ?? Properties.Resources.ResourceManager.GetObject("QuickReferenceGuide_" + Translations.DefaultLanguage));

			// When the page is hosted inside a ModernDialog, that dialog owns the viewer so it
			// opens above it.
			Viewer.OpenViewer(data, Parent is ModernDialog ? (Window)Parent : ParentWindow, false, true, true);
		}

		#endregion //Functions
	}

	/// <summary>
	/// Help data.
	/// </summary>
	public class HelpData : INotifyPropertyChanged
	{
		#region Fields
		
		private bool _isInitialized;
		private bool _isSelected;

		private string _supportCaption;
		private string _supportEmail;
		private string _supportPhone;
		private string _secretariatCaption;
		private string _secretariatEmail;
		private string _secretariatPhone;
		private string _databaseVersion;
		private long _databaseSize;
		private int _documentCount;
		private DateTime? _lastSyncDate;
		private bool? _lastSyncComplete;

		#endregion //Fields

		#region Properties

		/// <summary>
		/// Gets the application version.
		/// </summary>
		/// <value>The application version.</value>
		public string ApplicationVersion { get { return CurrentEnvironment.AssemblyVersion.ToString();} }

		#endregion //Properties

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="HelpData"/> class.
		/// </summary>
		public HelpData()
		{
			// These defaults come from translations and application settings and remain when no
			// tenant is selected. The secretariat fields stay null in that case.
			_supportCaption = Data.Helper.Translations.Instance.LabelCaptionSupport;
			_supportEmail = Settings.Default.TechnicalSupportMail;
			_supportPhone = Settings.Default.TechnicalSupportPhone;
		}

		#endregion //Constructors
		
		#region INotity Members
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// The setters pass their names explicitly, so CallerMemberName only applies to calls that
		/// omit the name.
		/// </summary>
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
		    // The handler is copied first so that a subscriber removed between the null check and
		    // the call cannot cause a null invocation.
		    var handler = PropertyChanged;
		    if (handler != null)
		        handler(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion //INotifyProperty Members

		#region Properties

		/// <summary>
		/// Gets or sets a value indicating whether this instance is selected.
		/// </summary>
		/// <value><c>true</c> if this instance is selected; otherwise, <c>false</c>.</value>
		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				// Tenant contacts are loaded only on a change to true. Setting true again does not
				// reload them.
				if (_isSelected == value) return;
				_isSelected = value;
				
				OnPropertyChanged("IsSelected");

				// CurrentTenant must be set here. PageLoaded passes true only when it is not null.
				if (_isSelected)
				{
					// Tenant values replace the constructor defaults even when they are null or
					// empty.
					SupportCaption = TenantDataLayer.Instance.CurrentTenant.SupportCaption;
					SupportEmail = TenantDataLayer.Instance.CurrentTenant.SupportEmail;
					SupportPhone = TenantDataLayer.Instance.CurrentTenant.SupportPhone;
					SecretariatCaption = TenantDataLayer.Instance.CurrentTenant.SecretariatCaption;
					SecretariatEmail = TenantDataLayer.Instance.CurrentTenant.SecretariatEmail;
					SecretariatPhone = TenantDataLayer.Instance.CurrentTenant.SecretariatPhone;
				}
			}
		}

		/// <summary>
		/// Gets or sets the support caption.
		/// </summary>
		/// <value>The support caption.</value>
		public string SupportCaption
		{
			get { return _supportCaption; }
			set
			{
				// The comparison is ordinal and case-sensitive. Two nulls count as equal, so no
				// change event is raised.
				if (string.Equals(_supportCaption, value, StringComparison.Ordinal))
					return;
				_supportCaption = value;
				
				OnPropertyChanged("SupportCaption");
			}
		}

		/// <summary>
		/// Gets or sets the support email.
		/// </summary>
		/// <value>The support email.</value>
		public string SupportEmail
		{
			get { return _supportEmail; }
			set
			{
				if (string.Equals(_supportEmail, value, StringComparison.Ordinal))
					return;
				_supportEmail = value;
				
				OnPropertyChanged("SupportEmail");
			}
		}

		/// <summary>
		/// Gets or sets the support phone.
		/// </summary>
		/// <value>The support phone.</value>
		public string SupportPhone
		{
			get { return _supportPhone; }
			set
			{
				if (string.Equals(_supportPhone, value, StringComparison.Ordinal))
					return;
				_supportPhone = value;
				
				OnPropertyChanged("SupportPhone");
			}
		}

		/// <summary>
		/// Gets or sets the secretariat caption.
		/// </summary>
		/// <value>The secretariat caption.</value>
		public string SecretariatCaption
		{
			get { return _secretariatCaption; }
			set
			{
				if (string.Equals(_secretariatCaption, value, StringComparison.Ordinal)) 
					return;
				_secretariatCaption = value;
				
				OnPropertyChanged("SecretariatCaption");
			}
		}

		/// <summary>
		/// Gets or sets the secretariat email.
		/// </summary>
		/// <value>The secretariat email.</value>
		public string SecretariatEmail
		{
			get { return _secretariatEmail; }
			set
			{
				if (string.Equals(_secretariatEmail, value, StringComparison.Ordinal)) 
					return;
				_secretariatEmail = value;
				
				OnPropertyChanged("SecretariatEmail");
			}
		}

		/// <summary>
		/// Gets or sets the secretariat phone.
		/// </summary>
		/// <value>The secretariat phone.</value>
		public string SecretariatPhone
		{
			get { return _secretariatPhone; }
			set
			{
				if (string.Equals(_secretariatPhone, value, StringComparison.Ordinal)) 
					return;
				_secretariatPhone = value;
				
				OnPropertyChanged("SecretariatPhone");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this data.
		/// </summary>
		/// <value><c>true</c> if this data; otherwise, <c>false</c>.</value>
		public bool IsInitialized
		{
			get { return _isInitialized; }
			set
			{
				if (_isInitialized == value) return;
				_isInitialized = value;
				OnPropertyChanged("IsInitialized");

				// The database figures are read once, on the change to true, and are not refreshed
				// while the value stays true.
				if (_isInitialized)
				{
					DatabaseVersion = Data.Helper.SystemParameters.Instance.Version.ToString();
					DatabaseSize = TwelveDataLayer.Instance.DatabaseSize;
					DocumentCount = TwelveDataLayer.Instance.DocumentCount;
					LastSyncDate = TwelveServiceLayer.Instance.LastSyncDate;
					LastSyncComplete = TwelveServiceLayer.Instance.LastSyncComplete;
				}
			}
		}

		/// <summary>
		/// Gets or sets the database version.
		/// </summary>
		/// <value>The database version.</value>
		public string DatabaseVersion
		{
			get { return _databaseVersion; }
			set
			{
				if (string.Equals(_databaseVersion, value, StringComparison.Ordinal)) 
					return;
				_databaseVersion = value;
				
				OnPropertyChanged("DatabaseVersion");
			}
		}

		/// <summary>
		/// Gets or sets the size of the database.
		/// </summary>
		/// <value>The size of the database.</value>
		public long DatabaseSize
		{
			get { return _databaseSize; }
			set
			{
				if (_databaseSize == value)
					return;
				_databaseSize = value;
				
				OnPropertyChanged("DatabaseSize");
			}
		}

		/// <summary>
		/// Gets or sets the document count.
		/// </summary>
		/// <value>The document count.</value>
		public int DocumentCount
		{
			get { return _documentCount; }
			set
			{
				if (_documentCount == value) 
					return;
				_documentCount = value;
				
				OnPropertyChanged("DocumentCount");
			}
		}

		/// <summary>
		/// Gets or sets the last sync date.
		/// </summary>
		/// <value>The last sync date.</value>
		public DateTime? LastSyncDate
		{
			get { return _lastSyncDate; }
			set
			{
				// Nullable equality treats two nulls as equal, and a null compared with a date as
				// different.
				if (_lastSyncDate == value)
					return;
				_lastSyncDate = value;
				
				OnPropertyChanged("LastSyncDate");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [last sync complete].
		/// </summary>
		/// <value><c>null</c> if [last sync complete] contains no value, <c>true</c> if [last sync complete]; otherwise, <c>false</c>.</value>
		public bool? LastSyncComplete
		{
			get { return _lastSyncComplete; }
			set
			{
				if (_lastSyncComplete == value) 
					return;
				_lastSyncComplete = value;
				
				OnPropertyChanged("LastSyncComplete");
			}
		}

		#endregion //Properties
	}
}
