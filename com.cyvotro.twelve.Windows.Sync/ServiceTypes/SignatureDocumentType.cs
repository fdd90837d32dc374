using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using System;
using System.Data.Entity;

namespace com.cyvotro.twelve.Windows.Sync.TwelveServiceReference {

	/// <summary>
	/// One received signature document, stored as a SignatureDocument under the server id;
	/// acknowledged as "SignatureDocument". Items is also read directly when a signed document is
	/// sent back.
	/// </summary>
	public partial class SignatureDocumentType : ISaveableTwelveServiceType<SignatureDocument>, ISynchronizableDocumentBaseType<SignatureDocument> {

		public DbSet<SignatureDocument> Items => TwelveDataLayer.Instance.SignatureDocumentsSet;

		/// <summary>
		/// SignatureDocumentId, which the send-back fills with the local id; Id when the server
		/// leaves it 0.
		/// </summary>
		public int InternalId => SignatureDocumentId != 0 ? SignatureDocumentId : Id;

		public string ListName => "SignatureDocument";

		/// <summary>
		/// A due date of DateTime.MinValue means none.
		/// </summary>
		public void Update(SignatureDocument item, Version version, bool force = false) {
			if (item.SignatureDocumentContent == null) item.SignatureDocumentContent = new SignatureDocumentContent { IdSignatureDocument = item.Id };
			SynchronizableDocumentBaseTypeExtensions.Update(this, item, version, force);
			if (DueDate == DateTime.MinValue) item.DueDate = null;
		}

		public void Refresh(SignatureDocument item) => item.Refresh();

		public static void Refresh() {
			TwelveDataLayer.Instance.OnPropertyChanged("OrderedSignatureDocuments");
			TwelveDataLayer.Instance.OnPropertyChanged("UnreadSignatureDocuments");
		}
	}
}
