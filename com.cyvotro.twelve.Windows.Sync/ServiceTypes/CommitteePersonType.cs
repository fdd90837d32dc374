using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using System;
using System.Data.Entity;

namespace com.cyvotro.twelve.Windows.Sync.TwelveServiceReference {

	/// <summary>
	/// One received committee membership, stored as a CommitteePerson under the server id;
	/// acknowledged as "CommitteePerson".
	/// </summary>
	public partial class CommitteePersonType : ISaveableTwelveServiceType<CommitteePerson> {

		public DbSet<CommitteePerson> Items => TwelveDataLayer.Instance.CommitteePeopleSet;

		public int InternalId => Id;

		public string ListName => "CommitteePerson";

		public void Update(CommitteePerson item, Version version, bool force = false) {
			item.IdCommittee = IdCommittee;
			item.IdPerson = IdPerson;
			item.CommitteeRole = CommitteeRole;
			item.SortOrder = SortOrder;
			item.ShowInConstitution = ShowInConstitution;
			item.TaskPermission = TaskPermission;
		}

		public void Refresh(CommitteePerson item) => item.Refresh();

		/// <summary>
		/// Memberships decide the constitution and which meetings are personal.
		/// </summary>
		public static void Refresh() {
			TwelveDataLayer.Instance.OnPropertyChanged("ConstitutionCommittees");
			TwelveDataLayer.Instance.OnPropertyChanged("PersonalMeetings");
			TwelveDataLayer.Instance.OnPropertyChanged("NextMeeting");
		}
	}
}
