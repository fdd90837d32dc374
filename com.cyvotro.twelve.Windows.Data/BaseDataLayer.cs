using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using com.cyvotro.twelve.Windows.Data.TenantEntity;

namespace com.cyvotro.twelve.Windows.Data
{
	/// <summary>
	/// Base of the data layers, with the operations that span the tenant store and the current
	/// tenant's twelve store.
	/// </summary>
	public abstract class BaseDataLayer : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		public void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Closes the twelve store, and with all the tenant store too; without it the current
		/// tenant stays for the login page.
		/// </summary>
		public static void DisposeAll(bool all)
		{
			TwelveDataLayer.Dispose(true);
			if (all)
			{
				TenantDataLayer.Dispose(true);
			}
		}

		/// <summary>
		/// Deletes the current tenant's twelve store, so that the next login creates it anew.
		/// </summary>
		public static void Reset()
		{
			TwelveDataLayer.Dispose(true);
			var tenant = TenantDataLayer.Instance.CurrentTenant;
			if (tenant == null)
			{
				return;
			}
			DeleteStore(tenant);
			TenantDataLayer.Instance.SaveChanges();
		}

		/// <summary>
		/// Deletes every tenant's twelve store, and every tenant with its translations.
		/// </summary>
		public static void Wipe()
		{
			TwelveDataLayer.Dispose(true);
			var layer = TenantDataLayer.Instance;
			layer.CurrentTenant = null;
			foreach (var tenant in layer.Tenants.ToList())
			{
				DeleteStore(tenant);
			}
			layer.Translations.RemoveRange(layer.Translations.ToList());
			layer.Tenants.RemoveRange(layer.Tenants.ToList());
			layer.SaveChanges();
		}

		/// <summary>
		/// Keeps the twelve store's certificates in the current tenant, so that they outlive a
		/// reset of the store.
		/// </summary>
		public static void CopyCertificatesToTenant()
		{
			var tenant = TenantDataLayer.Instance.CurrentTenant;
			if (tenant == null || !TwelveDataLayer.IsInitialized)
			{
				return;
			}
			var certificates = TwelveDataLayer.Instance.Certificates;
			tenant.ClientIdentity = certificates.ClientIdentity;
			tenant.ClientPassword = certificates.ClientPassword;
			tenant.ClientCertificate = certificates.ClientCertificate;
			tenant.RootCa1 = certificates.RootCa1;
			tenant.RootCa2 = certificates.RootCa2;
			tenant.RootCa3 = certificates.RootCa3;
			TenantDataLayer.Instance.SaveChanges();
		}

		/// <summary>
		/// Puts the current tenant's certificates into the twelve store, where the service layer
		/// reads them.
		/// </summary>
		public static void CopyCertificatesToTwelve()
		{
			var tenant = TenantDataLayer.Instance.CurrentTenant;
			if (tenant == null || !TwelveDataLayer.IsInitialized)
			{
				return;
			}
			var certificates = TwelveDataLayer.Instance.Certificates;
			certificates.ClientIdentity = tenant.ClientIdentity;
			certificates.ClientPassword = tenant.ClientPassword;
			certificates.ClientCertificate = tenant.ClientCertificate;
			certificates.RootCa1 = tenant.RootCa1;
			certificates.RootCa2 = tenant.RootCa2;
			certificates.RootCa3 = tenant.RootCa3;
			TwelveDataLayer.Instance.SaveChanges();
		}

		private static void DeleteStore(Tenant tenant)
		{
			System.Data.SQLite.SQLiteConnection.ClearAllPools();
			if (!string.IsNullOrEmpty(tenant.DatabasePath) && File.Exists(tenant.DatabasePath))
			{
				File.Delete(tenant.DatabasePath);
			}
			tenant.DatabaseCreated = false;
		}
	}
}
