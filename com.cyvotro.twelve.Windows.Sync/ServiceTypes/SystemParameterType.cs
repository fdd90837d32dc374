using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.Helper;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using System;
using System.Data.Entity;

namespace com.cyvotro.twelve.Windows.Sync.TwelveServiceReference {

	/// <summary>
	/// One received system parameter, stored as a SystemParameter under the server id (the
	/// client's own rows have ids of 0 and below); acknowledged as "SystemParameter".
	/// </summary>
	public partial class SystemParameterType : ISaveableTwelveServiceType<SystemParameter> {

		public DbSet<SystemParameter> Items => TwelveDataLayer.Instance.SystemParametersSet;

		public int InternalId => Id;

		public string ListName => "SystemParameter";

		/// <summary>
		/// Copies the row (the attachment arrives as Base64) and applies it to the current
		/// tenant, which keeps branding and contact parameters for the login screen.
		/// </summary>
		public void Update(SystemParameter item, Version version, bool force = false) {
			item.Name = Name;
			item.Value = Value;
			item.Attachment = string.IsNullOrEmpty(Attachment) ? null : Convert.FromBase64String(Attachment);
			if (TenantDataLayer.Instance.CurrentTenant != null && item.Name != null) TenantDataLayer.Instance.UpdateSystemParameter(item);
		}

		public void Refresh(SystemParameter item) => item.Refresh();

		/// <summary>
		/// Every typed parameter may have changed.
		/// </summary>
		public static void Refresh() {
			SystemParameters.Reset();
		}
	}
}
