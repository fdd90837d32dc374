namespace com.cyvotro.twelve.Windows.Sync.TwelveServiceReference {

	public partial class VersionType {

		/// <summary>
		/// The version at the start of VersionCode, before the first space: "4.5.0 12/1/2026 ..."
		/// gives 4.5.0 and the fallback "2.0 1/1/1900 0:00:00 AM" gives 2.0. A missing or
		/// unreadable code counts as 2.0, the version assumed for a service without GetVersion.
		/// </summary>
		public System.Version Version {
			get {
				var code = (VersionCode ?? string.Empty).Trim().Split(' ')[0];
				System.Version version;
				return System.Version.TryParse(code, out version) ? version : new System.Version(2, 0);
			}
		}
	}
}
