using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using System;
using System.Data.Entity;

namespace com.cyvotro.twelve.Windows.Sync.TwelveServiceReference {

	/// <summary>
	/// One received committee, stored as a Committee under the server id; acknowledged as
	/// "Committee".
	/// </summary>
	public partial class CommitteeType : ISaveableTwelveServiceType<Committee> {

		public DbSet<Committee> Items => TwelveDataLayer.Instance.CommitteesSet;

		public int InternalId => Id;

		public string ListName => "Committee";

		/// <summary>
		/// Copies the received columns; the icon arrives as Base64.
		/// </summary>
		public void Update(Committee item, Version version, bool force = false) {
			item.CommitteeName = CommitteeName;
			item.CommitteeShort = CommitteeShort;
			item.SortOrder = SortOrder;
			item.BackgroundColor = BackgroundColor;
			item.TextColor = TextColor;
			item.ShowInConstitution = ShowInConstitution;
			item.CommitteeIcon = string.IsNullOrEmpty(CommitteeIcon) ? null : Convert.FromBase64String(CommitteeIcon);
		}

		public void Refresh(Committee item) => item.Refresh();

		/// <summary>
		/// Committees are the columns of the meetings page and the constitution.
		/// </summary>
		public static void Refresh() {
			TwelveDataLayer.Instance.OnPropertyChanged("OrderedCommittees");
			TwelveDataLayer.Instance.OnPropertyChanged("ConstitutionCommittees");
			TwelveDataLayer.Instance.OnPropertyChanged("FilteredMeetings");
		}
	}
}
