using com.cyvotro.twelve.Windows.Data;
using System;
using System.Data.Entity;
using DocumentTypeEntity = com.cyvotro.twelve.Windows.Data.TwelveEntity.DocumentType;

namespace com.cyvotro.twelve.Windows.Sync.TwelveServiceReference {

	/// <summary>
	/// One received document type, stored as a TwelveEntity.DocumentType (not the WCF
	/// DocumentType, which carries meeting documents) under the server id; acknowledged as
	/// "DocumentType".
	/// </summary>
	public partial class DocumentTypeType : ISaveableTwelveServiceType<DocumentTypeEntity> {

		public DbSet<DocumentTypeEntity> Items => TwelveDataLayer.Instance.DocumentTypesSet;

		public int InternalId => Id;

		public string ListName => "DocumentType";

		/// <summary>
		/// Copies the received columns; the icon arrives as Base64 and a parent of 0 marks a root folder.
		/// IsItemTree is left to the tree update that follows the information documents.
		/// </summary>
		public void Update(DocumentTypeEntity item, Version version, bool force = false) {
			item.DisplayText = DisplayText;
			item.SortOrder = SortOrder;
			item.DisplaySortOrder = DisplaySortOrder;
			item.AllowAnnotations = AllowAnnotations;
			item.AllowPrinting = AllowPrinting;
			item.AllowSharing = AllowSharing;
			item.ParentDocumentType = ParentDocumentType;
			item.DocumentTypeIcon = string.IsNullOrEmpty(DocumentTypeIcon) ? null : Convert.FromBase64String(DocumentTypeIcon);
		}

		public void Refresh(DocumentTypeEntity item) => item.Refresh();

		/// <summary>
		/// Document types group the information documents and the meeting documents.
		/// </summary>
		public static void Refresh() {
			TwelveDataLayer.Instance.OnPropertyChanged("InformationDocumentTypes");
			TwelveDataLayer.Instance.OnPropertyChanged("FilteredDocuments");
		}
	}
}
