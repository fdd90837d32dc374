using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using System;
using System.Data.Entity;

namespace com.cyvotro.twelve.Windows.Sync.TwelveServiceReference {

	/// <summary>
	/// One received agenda item, stored as an Agenda under the server id; acknowledged as
	/// "Agenda". AgendaId is the external id that WriteAgenda sends back.
	/// </summary>
	public partial class AgendaType : ISaveableTwelveServiceType<Agenda> {

		public DbSet<Agenda> Items => TwelveDataLayer.Instance.AgendasSet;

		public int InternalId => Id;

		public string ListName => "Agenda";

		/// <summary>
		/// Copies the received columns; an AgendaId of 0 means none. Agendas are downloaded
		/// before WriteAgenda runs, so while HasChanges is set the vote results, minutes and notes
		/// edited here are kept for that write.
		/// </summary>
		public void Update(Agenda item, Version version, bool force = false) {
			item.AgendaId = AgendaId == 0 ? (int?)null : AgendaId;
			item.IdMeeting = IdMeeting;
			item.AgendaOrder = AgendaOrder;
			item.Title = Title;
			item.Description = Description;
			item.Duration = Duration;
			item.StartTime = StartTime;
			item.EndTime = EndTime;
			item.IsHeading = IsHeading;
			item.IsBreak = IsBreak;
			item.SortOrder = SortOrder;
			item.Presenter = Presenter;
			item.AgendaTypeShort = AgendaTypeShort;
			item.AgendaTypeVote = AgendaTypeVote;
			if (!item.HasChanges) {
				item.PreVoteResult = PreVoteResult;
				item.PostVoteResult = PostVoteResult;
				item.Minutes = Minutes;
				item.AgendaNotes = AgendaNotes;
			}
		}

		public void Refresh(Agenda item) => item.Refresh();

		/// <summary>
		/// Agenda items are shown inside the meetings.
		/// </summary>
		public static void Refresh() {
			TwelveDataLayer.Instance.OnPropertyChanged("FilteredMeetings");
			TwelveDataLayer.Instance.OnPropertyChanged("PersonalMeetings");
		}
	}
}
