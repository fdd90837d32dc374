using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using System;
using System.Data.Entity;

namespace com.cyvotro.twelve.Windows.Sync.TwelveServiceReference {

	/// <summary>
	/// One received information document, stored as an InformationDocument under the server id;
	/// acknowledged as "InformationDocument".
	/// </summary>
	public partial class InformationDocumentType : ISaveableTwelveServiceType<InformationDocument>, ISortableDocumentBaseType<InformationDocument> {

		public DbSet<InformationDocument> Items => TwelveDataLayer.Instance.InformationDocumentsSet;

		public int InternalId => Id;

		public string ListName => "InformationDocument";

		public void Update(InformationDocument item, Version version, bool force = false) {
			if (item.InformationDocumentContent == null) item.InformationDocumentContent = new InformationDocumentContent { IdInformationDocument = item.Id };
			item.IdDocumentType = IdDocumentType;
			item.SortOrder = SortOrder;
			DocumentBaseTypeExtensions.Update(this, item, version, force);
		}

		public void Refresh(InformationDocument item) => item.Refresh();

		/// <summary>
		/// Information documents are listed under their document types.
		/// </summary>
		public static void Refresh() {
			TwelveDataLayer.Instance.OnPropertyChanged("InformationDocumentTypes");
			TwelveDataLayer.Instance.OnPropertyChanged("UnreadInformationDocuments");
		}
	}
}
