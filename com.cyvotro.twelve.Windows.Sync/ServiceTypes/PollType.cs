using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using System;
using System.Data.Entity;

namespace com.cyvotro.twelve.Windows.Sync.TwelveServiceReference {

	/// <summary>
	/// One received poll, stored as a Poll under the server id; acknowledged as "Poll".
	/// </summary>
	public partial class PollType : ISaveableTwelveServiceType<Poll>, IDocumentBaseType<Poll> {

		public DbSet<Poll> Items => TwelveDataLayer.Instance.PollsSet;

		public int InternalId => Id;

		public string ListName => "Poll";

		/// <summary>
		/// Fills the poll columns, then the document fields. DateTime.MinValue from the server
		/// means no date, and missing voters an empty list (Poll.VoterIds splits it). The status is
		/// left to TwelveDataLayer.CalculatePollVotes.
		/// </summary>
		public void Update(Poll item, Version version, bool force = false) {
			if (item.PollContent == null) item.PollContent = new PollContent { IdPoll = item.Id };
			item.IdCommittee = IdCommittee;
			item.BeginDate = ToNullable(BeginDate);
			item.EndDate = ToNullable(EndDate);
			item.CalendarDate = ToNullable(CalendarDate);
			item.Description = Description;
			item.IsSecret = IsSecret;
			item.DocumentName = DocumentName;
			item.Voters = Voters ?? string.Empty;
			DocumentBaseTypeExtensions.Update(this, item, version, force);
		}

		public void Refresh(Poll item) => item.Refresh();

		/// <summary>
		/// Tells the App that the poll lists and counters may have changed.
		/// </summary>
		public static void Refresh() {
			TwelveDataLayer.Instance.OnPropertyChanged("FilteredPolls");
			TwelveDataLayer.Instance.OnPropertyChanged("OrderedPolls");
			TwelveDataLayer.Instance.OnPropertyChanged("UnreadPolls");
		}

		private static DateTime? ToNullable(DateTime value) => value == DateTime.MinValue ? (DateTime?)null : value;
	}
}
