using com.cyvotro.twelve.Windows.Data;
using System;
using System.Data.Entity;
using Document = com.cyvotro.twelve.Windows.Data.TwelveEntity.Document;
using DocumentContent = com.cyvotro.twelve.Windows.Data.TwelveEntity.DocumentContent;

namespace com.cyvotro.twelve.Windows.Sync.TwelveServiceReference {

	/// <summary>
	/// One received meeting document (the WCF DocumentType, not the entity DocumentType), stored
	/// as a Document under the server id; acknowledged as "Document".
	/// </summary>
	public partial class DocumentType : ISaveableTwelveServiceType<Document>, ISortableDocumentBaseType<Document> {

		public DbSet<Document> Items => TwelveDataLayer.Instance.DocumentsSet;

		public int InternalId => Id;

		public string ListName => "Document";

		/// <summary>
		/// An IdAgenda of 0 means the document belongs to no agenda item.
		/// </summary>
		public void Update(Document item, Version version, bool force = false) {
			if (item.DocumentContent == null) item.DocumentContent = new DocumentContent { IdDocument = item.Id };
			item.IdMeeting = IdMeeting;
			item.IdDocumentType = IdDocumentType;
			item.IdAgenda = IdAgenda == 0 ? (int?)null : IdAgenda;
			item.SortOrder = SortOrder;
			DocumentBaseTypeExtensions.Update(this, item, version, force);
		}

		public void Refresh(Document item) => item.Refresh();

		public static void Refresh() {
			TwelveDataLayer.Instance.OnPropertyChanged("FilteredDocuments");
			TwelveDataLayer.Instance.OnPropertyChanged("UnreadDocuments");
			TwelveDataLayer.Instance.OnPropertyChanged("UnreadDocumentsPersonalMeetingsCount");
		}
	}
}
