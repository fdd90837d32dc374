using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using System;
using System.Data.Entity;

namespace com.cyvotro.twelve.Windows.Sync.TwelveServiceReference {

	/// <summary>
	/// One received poll item (question), stored as a PollItem under the server id; acknowledged
	/// as "PollItem".
	/// </summary>
	public partial class PollItemType : ISaveableTwelveServiceType<PollItem> {

		public DbSet<PollItem> Items => TwelveDataLayer.Instance.PollItemsSet;

		public int InternalId => Id;

		public string ListName => "PollItem";

		/// <summary>
		/// A minimum of 0 is kept as 0: a null minimum would make the item never valid.
		/// </summary>
		public void Update(PollItem item, Version version, bool force = false) {
			item.IdPoll = IdPoll;
			item.Question = Question;
			item.Detail = Detail;
			item.MinimumVotesInPercent = MinimumVotesInPercent;
			item.SortOrder = SortOrder;
		}

		public void Refresh(PollItem item) => item.Refresh();

		/// <summary>
		/// Poll items are shown inside the polls.
		/// </summary>
		public static void Refresh() {
			TwelveDataLayer.Instance.OnPropertyChanged("FilteredPolls");
			TwelveDataLayer.Instance.OnPropertyChanged("OrderedPolls");
		}
	}
}
