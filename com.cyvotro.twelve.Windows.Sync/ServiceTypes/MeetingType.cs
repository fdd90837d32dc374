using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using System;
using System.Data.Entity;

namespace com.cyvotro.twelve.Windows.Sync.TwelveServiceReference {

	/// <summary>
	/// One received meeting, stored as a Meeting under the server id; acknowledged as "Meeting".
	/// </summary>
	public partial class MeetingType : ISaveableTwelveServiceType<Meeting> {

		public DbSet<Meeting> Items => TwelveDataLayer.Instance.MeetingsSet;

		public int InternalId => Id;

		public string ListName => "Meeting";

		/// <summary>
		/// Copies the received columns; DateTime.MinValue from the server means no date.
		/// </summary>
		public void Update(Meeting item, Version version, bool force = false) {
			item.Title = Title;
			item.Agenda = Agenda;
			item.Location = Location;
			item.BeginDate = BeginDate == DateTime.MinValue ? (DateTime?)null : BeginDate;
			item.EndDate = EndDate == DateTime.MinValue ? (DateTime?)null : EndDate;
			item.IdCommittee = IdCommittee;
			item.MultiDayMeetingTimes = MultiDayMeetingTimes;
			item.IsTripHeader = IsTripHeader;
			item.IsTripSession = IsTripSession;
			item.WoeId = WoeId;
			item.WeatherServiceLocation = WeatherServiceLocation;
		}

		public void Refresh(Meeting item) => item.Refresh();

		public static void Refresh() {
			TwelveDataLayer.Instance.OnPropertyChanged("FilteredMeetings");
			TwelveDataLayer.Instance.OnPropertyChanged("PersonalMeetings");
			TwelveDataLayer.Instance.OnPropertyChanged("NextMeeting");
		}
	}
}
