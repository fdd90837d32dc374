using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using System;
using System.Data.Entity;

namespace com.cyvotro.twelve.Windows.Sync.TwelveServiceReference {

	/// <summary>
	/// One received poll vote, stored as a PollVote under the server id; acknowledged as
	/// "PollVote". SpId is the id WritePollVote gets back, kept beside it.
	/// </summary>
	public partial class PollVoteType : ISaveableTwelveServiceType<PollVote> {

		public DbSet<PollVote> Items => TwelveDataLayer.Instance.PollVotesSet;

		public int InternalId => Id;

		public string ListName => "PollVote";

		/// <summary>
		/// DateTime.MinValue from the server means no date. Votes are downloaded before
		/// WritePollVotes runs, so a decision made here and not yet transferred (no transfer date,
		/// or one before the decision) is kept for that write.
		/// </summary>
		public void Update(PollVote item, Version version, bool force = false) {
			item.SpId = SpId;
			item.IdPollItem = PollItemId;
			item.IdPoll = PollId;
			item.IdPerson = PersonId;
			var pending = item.DecisionDate.HasValue && (!item.TransferDate.HasValue || item.TransferDate < item.DecisionDate);
			if (!pending) {
				item.Decision = Decision;
				item.DecisionDate = DecisionDate == DateTime.MinValue ? (DateTime?)null : DecisionDate;
				item.Comment = Comment;
				item.TransferDate = TransferDate == DateTime.MinValue ? (DateTime?)null : TransferDate;
			}
		}

		public void Refresh(PollVote item) => item.Refresh();

		/// <summary>
		/// Votes decide the poll results; the caller recalculates the poll status first.
		/// </summary>
		public static void Refresh() {
			TwelveDataLayer.Instance.OnPropertyChanged("FilteredPolls");
			TwelveDataLayer.Instance.OnPropertyChanged("OrderedPolls");
		}
	}
}
