using com.cyvotro.twelve.Windows.Data;
using System;
using System.Data.Entity;
using AgendaPersonDocument = com.cyvotro.twelve.Windows.Data.TwelveEntity.AgendaPersonDocumentType;

namespace com.cyvotro.twelve.Windows.Sync.TwelveServiceReference {

	/// <summary>
	/// One received personal agenda document (handwritten notes), stored as a
	/// TwelveEntity.AgendaPersonDocumentType whose Id is the server id, as WriteAgendaPersonDocument
	/// leaves it; acknowledged as "AgendaPersonDocument".
	/// </summary>
	public partial class AgendaPersonDocumentType : ISaveableTwelveServiceType<AgendaPersonDocument> {

		public DbSet<AgendaPersonDocument> Items => TwelveDataLayer.Instance.AgendaPersonDocumentTypesSet;

		public int InternalId => Id;

		public string ListName => "AgendaPersonDocument";

		/// <summary>
		/// AgendaId is the local (= server) agenda id. AgendaId and DocumentGuid form the key, so
		/// they only change on a new row. These documents are downloaded before the write-back, so
		/// while HasChanges is set the local document is kept for that write. Title and PersonId
		/// have no column; IsFlag stays local.
		/// </summary>
		public void Update(AgendaPersonDocument item, Version version, bool force = false) {
			item.AgendaId = AgendaId;
			item.DocumentGuid = DocumentGuid;
			if (!item.HasChanges) {
				item.DocumentName = DocumentName;
				item.PhysicalType = PhysicalType;
				item.DocumentBlob = string.IsNullOrEmpty(DocumentBlob) ? null : Convert.FromBase64String(DocumentBlob);
			}
		}

		public void Refresh(AgendaPersonDocument item) => item.Refresh();
	}
}
