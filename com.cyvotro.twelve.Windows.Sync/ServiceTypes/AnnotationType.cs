namespace com.cyvotro.twelve.Windows.Sync.TwelveServiceReference {

	/// <summary>
	/// The answer of WriteAnnotation is checked by TwelveServiceLayer.CheckValid as an item: it
	/// passes when IsValid or GotItem is set.
	/// </summary>
	public partial class AnnotationType : ITwelveServiceItemType {
	}
}
