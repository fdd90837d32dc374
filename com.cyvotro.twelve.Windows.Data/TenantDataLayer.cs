using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Entity;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using com.cyvotro.twelve.Windows.Data.TenantEntity;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Data.Helper;
using com.cyvotro.twelve.Windows.Utility;
using Logger = com.cyvotro.twelve.Windows.Utility.Logger;
using Path = com.cyvotro.twelve.Windows.Utility.Path;

namespace com.cyvotro.twelve.Windows.Data
{
	public class TenantDataLayer : BaseDataLayer, IDisposable
	{
		private static TenantDataLayer _instance;
		private TenantContext _context;
		private Tenant _currentTenant;

		/// <summary>
		/// Created on first access. Dispose clears this field, so the next access builds a fresh
		/// instance and reopens the store.
		/// </summary>
		public static TenantDataLayer Instance => _instance ?? (_instance = new TenantDataLayer());

		private TenantDataLayer()
		{
			Context.PropertyChanged += ContextPropertyChanged;
		}

		private void ContextPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged(e.PropertyName);
		}

		/// <summary>
		/// Builds the context on first use and upgrades the schema before anything else can query
		/// it.
		/// </summary>
		private TenantContext Context
		{
			get
			{
				try
				{
					if (_context != null)
					{
						return _context;
					}
					var csb = new SQLiteConnectionStringBuilder
					{
						DataSource = Path.TenantDatabase,
						Password = Password.TenantKey
					};
					// This must be assigned before UpdateDatabase runs, because the upgrade calls
					// back into this getter and has to get this same context back.
					_context = new TenantContext(new SQLiteConnection(csb.ConnectionString));

					UpdateDatabase();
					return _context;
				}
				catch (Exception ex)
				{
					Logger.Instance.Log(Level.Fatal, nameof(TenantContext), ex);
					throw ex;
				}
			}
		}

		private void UpdateDatabase()
		{
			Version applicationVersion = CurrentEnvironment.AssemblyVersion;

			long databaseVersion = GetDatabaseVersion();

			var targetVersion = new Version("1.0.2");
			if (databaseVersion < 1 && applicationVersion >= targetVersion)
			{
				ExecuteUpdateScript(targetVersion.ToString());
			}

			targetVersion = new Version("1.0.7");
			if (databaseVersion < 2 && applicationVersion >= targetVersion)
			{
				ExecuteUpdateScript(targetVersion.ToString());
			}

			targetVersion = new Version("1.3.0");
			if (databaseVersion < 3 && applicationVersion >= targetVersion)
			{
				ExecuteUpdateScript(targetVersion.ToString());
			}

			targetVersion = new Version("1.4.0");
			if (databaseVersion < 4 && applicationVersion >= targetVersion)
			{
				ExecuteUpdateScript(targetVersion.ToString());
			}

			targetVersion = new Version("1.7.5");
			if (databaseVersion < 5 && applicationVersion >= targetVersion)
			{
				ExecuteUpdateScript(targetVersion.ToString());
			}

			targetVersion = new Version("1.8.6");
			if (databaseVersion < 6 && applicationVersion >= targetVersion)
			{
				ExecuteUpdateScript(targetVersion.ToString());
			}

			targetVersion = new Version("1.13.6");
			if (databaseVersion < 7 && applicationVersion >= targetVersion)
			{
				ExecuteUpdateScript(targetVersion.ToString());
			}

			targetVersion = new Version("1.15.4");
			if (databaseVersion < 8 && applicationVersion >= targetVersion)
			{
				ExecuteUpdateScript(targetVersion.ToString());
			}
		}

		private long GetDatabaseVersion()
		{
			try
			{
				Tenants.First();
			}
			catch 
			{
				// ignored
			}

			SQLiteConnection connection = (SQLiteConnection) Context.Database.Connection;
			if (connection.State != ConnectionState.Open)
			{
				connection.Open();
			}
			using (var command = new SQLiteCommand("PRAGMA user_version", connection))
			{
				// SQLite returns integers as Int64, hence the cast to long.
				return (long)command.ExecuteScalar();
			}
		}

		private void ExecuteUpdateScript(string version)
		{
			Assembly assembly = Assembly.GetExecutingAssembly();
			// For example, "1.3.0" resolves to the embedded resource ...Update-1.3.0.sql.
			string script = $"com.cyvotro.twelve.Windows.Data.Update.Update-{version}.sql";

			using (Stream stream = assembly.GetManifestResourceStream(script))
			{
				// A version with no embedded script is skipped without error.
				if (stream == null) return;
				using (var reader = new StreamReader(stream))
				{
					string result = reader.ReadToEnd();
					
					SQLiteConnection connection = (SQLiteConnection) Context.Database.Connection;
					if (connection.State != ConnectionState.Open)
					{
						connection.Open();
					}
					using (var command = new SQLiteCommand(result, connection))
					{
						command.ExecuteNonQuery();
					}
				}
			}
		}

		public int SaveChanges()
		{
			return Context.SaveChanges();
		}

		public Tenant CurrentTenant
		{
			get { return _currentTenant; }
			set
			{
				if (Equals(_currentTenant, value))
				{
					return;
				}
				_currentTenant = value;
				OnPropertyChanged();
			}
		}

		public DbSet<Tenant> Tenants => Context.Tenants;

		public IEnumerable<Tenant> ProvisionedTenants => Context.Tenants.Where(t => t.ProvisioningComplete == true);

		public Tenant FirstTenant => Context.Tenants.First(t => t.ProvisioningComplete == true);

		public Tenant GetTenant(long id)
		{
			return Context.Tenants.First(t => t.Id == id);
		}

		public Tenant GetTenant(string name, string username, bool create = false)
		{
			// The username matches as given or after a domain, so "BOARD\anna" is found by "anna".
			Tenant tenant = Context.Tenants.FirstOrDefault(t => t.Name == name && (t.Username == username || t.Username.EndsWith("\\" + username)));

			if (tenant != null || create == false)
			{
				return tenant;
			}

			// The new tenant is only added to the context, and is written when SaveChanges is
			// called.
			tenant = Context.Tenants.Create();
			tenant.Name = name;
			tenant.Username = username;
			tenant.WrongPasswordCount = 0;
			tenant.AllowedLoginAttempts = 5;
			tenant.AccentColor = "#1BA1E2";
			tenant.TextColor = "#D1D1D1";
			tenant.PushServiceEndpoint = "wss://pushservice.example/PushService/PushService.svc";

			Context.Tenants.Add(tenant);

			return tenant;
		}

		public DbSet<Translation> Translations => Context.Translations;

		public string PushServiceEndpoints =>
			string.Join("|", ProvisionedTenants.Where(t => !String.IsNullOrEmpty(t.PushServiceEndpoint)).Select(t => t.PushServiceEndpoint).Distinct());

		/// <summary>
		/// Names are matched case-insensitively. Every case except "translations" writes to
		/// CurrentTenant, so CurrentTenant must be set first. Unknown names change nothing and skip
		/// the save.
		/// </summary>
		public void UpdateSystemParameter(SystemParameter item)
		{
			var save = true;
			switch (item.Name.ToLower())
			{
				case "customervisiblename":
					CurrentTenant.VisibleName = item.Value;
					break;
				case "loginhelptext":
					CurrentTenant.LoginHelpText = item.Value;
					break;
				case "loginwelcomemessage":
					CurrentTenant.LoginWelcome = item.Value;
					break;
				case "blueline":
					CurrentTenant.BlueLine = item.Attachment;
					break;
				case "accentcolor":
					CurrentTenant.AccentColor = item.Value;
					break;
				case "loginaccentcolor":
					CurrentTenant.LoginAccentColor = item.Value;
					break;
				case "textcolor":
					CurrentTenant.TextColor = item.Value;
					break;
				case "logintextcolor":
					CurrentTenant.LoginTextColor = item.Value;
					break;
				case "documentnametextcolor":
					CurrentTenant.DocumentTextColor = item.Value;
					break;
				case "customerlogo":
					CurrentTenant.Icon = item.Attachment;
					break;
				case "customerlogohomescreen":
					CurrentTenant.IconHomeScreen = item.Attachment;
					break;
				case "customerbackgroundhomescreen":
					CurrentTenant.BackgroundHomeScreen = item.Attachment;
					break;
				case "supportcaption":
					CurrentTenant.SupportCaption = item.Value;
					break;
				case "supportphone":
					CurrentTenant.SupportPhone = item.Value;
					break;
				case "supportemail":
					CurrentTenant.SupportEmail = item.Value;
					break;
				case "secretariatcaption":
					CurrentTenant.SecretariatCaption = item.Value;
					break;
				case "secretariatphone":
					CurrentTenant.SecretariatPhone = item.Value;
					break;
				case "secretariatemail":
					CurrentTenant.SecretariatEmail = item.Value;
					break;
				case "windowspushserviceendpoint":
					CurrentTenant.PushServiceEndpoint = item.Value;
					break;
				case "enablecalendarexport":
					// "yes" gives true. "no" or blank gives false. Any other value goes to
					// Boolean.Parse, which throws unless the value is true or false.
					CurrentTenant.EnableCalendarExport = (item.Value.ToLower().Equals("yes")) || !string.IsNullOrWhiteSpace(item.Value) && !item.Value.ToLower().Equals("no") && Boolean.Parse(item.Value) == true;
					break;
				case "translations":
					Helper.Translations.Instance.UpdateTranslations(item.Attachment);
					break;
				case "allowedloginattempts":
					int maxAttempts;
					// A non-numeric value falls back to 5, the same default used when a tenant is
					// created.
					CurrentTenant.AllowedLoginAttempts = int.TryParse(item.Value, out maxAttempts) ? maxAttempts : 5;
					break;
				default:
					save = false;
					break;
			}

			if (save)
			{
				SaveChanges();
			}
		}

		public void Drop()
		{
			// Deletes the database file, but the context stays cached.
			Context.Database.Delete();
		}

		/// <summary>
		/// Does nothing unless dispose is true.
		/// </summary>
		public static void Dispose(bool dispose)
		{
			if (!dispose)
			{
				return;
			}

			_instance?.Dispose();
			_instance = null;
		}

		public new void Dispose()
		{
			CurrentTenant = null;
			// The connection is closed before the context is disposed. Clearing the fields lets
			// Instance start again from scratch.
			_context?.Database.Connection.Close();
			_context?.Database.Connection.Dispose();
			_context?.Dispose();
			_context = null;
			_instance = null;
		}
	}
}
