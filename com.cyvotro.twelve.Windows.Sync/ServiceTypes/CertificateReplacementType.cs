namespace com.cyvotro.twelve.Windows.Sync.TwelveServiceReference {

	/// <summary>
	/// Checked by TwelveServiceLayer.CheckValid through IsValid.
	/// </summary>
	public partial class CertificateReplacementType : ITwelveServiceType {
	}
}
