using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using System;
using System.Data.Entity;

namespace com.cyvotro.twelve.Windows.Sync.TwelveServiceReference {

	/// <summary>
	/// One received poll document, stored as a PollDocument under the server id; acknowledged as
	/// "PollDocument".
	/// </summary>
	public partial class PollDocumentType : ISaveableTwelveServiceType<PollDocument>, IDocumentBaseType<PollDocument> {

		public DbSet<PollDocument> Items => TwelveDataLayer.Instance.PollDocumentsSet;

		public int InternalId => Id;

		public string ListName => "PollDocument";

		/// <summary>
		/// PollDocument is not a SortableDocumentBase, so its own SortOrder is set here.
		/// </summary>
		public void Update(PollDocument item, Version version, bool force = false) {
			if (item.PollDocumentContent == null) item.PollDocumentContent = new PollDocumentContent { IdPollDocument = item.Id };
			item.IdPoll = IdPoll;
			item.SortOrder = SortOrder;
			DocumentBaseTypeExtensions.Update(this, item, version, force);
		}

		public void Refresh(PollDocument item) => item.Refresh();

		/// <summary>
		/// Poll documents also change the unread badges of their polls.
		/// </summary>
		public static void Refresh() {
			TwelveDataLayer.Instance.OnPropertyChanged("FilteredPollDocuments");
			TwelveDataLayer.Instance.OnPropertyChanged("UnreadPollDocuments");
			TwelveDataLayer.Instance.OnPropertyChanged("FilteredPolls");
			TwelveDataLayer.Instance.OnPropertyChanged("OrderedPolls");
		}
	}
}
