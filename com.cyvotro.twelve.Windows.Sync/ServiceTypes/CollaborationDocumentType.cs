using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using System;
using System.Data.Entity;

namespace com.cyvotro.twelve.Windows.Sync.TwelveServiceReference {

	/// <summary>
	/// One received collaboration document (a document for feedback or an answer), stored as a
	/// CollaborationDocument; acknowledged as "CollaborationDocument". Items is also read directly
	/// when a collaboration is sent.
	/// </summary>
	public partial class CollaborationDocumentType : ISaveableTwelveServiceType<CollaborationDocument>, ISynchronizableDocumentBaseType<CollaborationDocument> {

		public DbSet<CollaborationDocument> Items => TwelveDataLayer.Instance.CollaborationDocumentsSet;

		public int InternalId => Id;

		public string ListName => "CollaborationDocument";

		/// <summary>
		/// SenderPersonId arrives as text and OriginalCollaborationId 0 means none. The links of
		/// answers to their collaborations are made afterwards by
		/// TwelveDataLayer.CalculateCollaborationDocuments.
		/// </summary>
		public void Update(CollaborationDocument item, Version version, bool force = false) {
			if (item.CollaborationDocumentContent == null) item.CollaborationDocumentContent = new CollaborationDocumentContent { IdCollaborationDocument = item.Id };
			item.CollaborationGuid = CollaborationGUID;
			item.IsAnswers = IsAnswers;
			item.OriginalCollaborationId = OriginalCollaborationId == 0 ? (int?)null : OriginalCollaborationId;
			item.IdSenderPerson = int.TryParse(SenderPersonId, out var sender) ? sender : (int?)null;
			SynchronizableDocumentBaseTypeExtensions.Update(this, item, version, force);
			if (DueDate == DateTime.MinValue) item.DueDate = null;
		}

		public void Refresh(CollaborationDocument item) => item.Refresh();

		public static void Refresh() {
			TwelveDataLayer.Instance.OnPropertyChanged("OrderedCollaborationDocuments");
			TwelveDataLayer.Instance.OnPropertyChanged("OrderedCollaborationRequests");
			TwelveDataLayer.Instance.OnPropertyChanged("UnreadCollaborationDocuments");
			TwelveDataLayer.Instance.OnPropertyChanged("UnreadAnswers");
		}
	}
}
