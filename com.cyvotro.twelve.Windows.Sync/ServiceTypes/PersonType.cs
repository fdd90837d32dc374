using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using System;
using System.Data.Entity;

namespace com.cyvotro.twelve.Windows.Sync.TwelveServiceReference {

	/// <summary>
	/// One received person, stored as a Person under the server id; acknowledged as "Person".
	/// </summary>
	public partial class PersonType : ISaveableTwelveServiceType<Person> {

		public DbSet<Person> Items => TwelveDataLayer.Instance.PeopleSet;

		public int InternalId => Id;

		public string ListName => "Person";

		/// <summary>
		/// Copies the received columns; the portrait arrives as Base64.
		/// </summary>
		public void Update(Person item, Version version, bool force = false) {
			item.Lastname = Lastname;
			item.Firstname = Firstname;
			item.UniqueId = UniqueId;
			item.PersonTitle = PersonTitle;
			item.EmailExternal = EmailExternal;
			item.EmailInternal = EmailInternal;
			item.Company = Company;
			item.Address = Address;
			item.Phone = Phone;
			item.Fax = Fax;
			item.MobileNumber = MobileNumber;
			item.AppleId = AppleId;
			item.SortOrder = SortOrder;
			item.ShowInAddressList = ShowInAddressList;
			item.Portrait = string.IsNullOrEmpty(Portrait) ? null : Convert.FromBase64String(Portrait);
		}

		public void Refresh(Person item) => item.Refresh();

		/// <summary>
		/// Persons show up as the current person and as committee members.
		/// </summary>
		public static void Refresh() {
			TwelveDataLayer.Instance.OnPropertyChanged("CurrentPerson");
			TwelveDataLayer.Instance.OnPropertyChanged("ConstitutionCommittees");
		}
	}
}
