/*
 * Copies one received personal file into its local MyFile row. Update sets the content row,
 * meeting and sort order, then passes the shared document fields to
 * DocumentBaseTypeExtensions.Update. The static Refresh raises change notices for the personal
 * file lists and counters.
 */
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using System;
using System.Data.Entity;

namespace com.cyvotro.twelve.Windows.Sync.TwelveServiceReference {

	/// <summary>
	/// One received personal file, stored as a MyFile under the server id; acknowledged as
	/// "MyFiles".
	/// </summary>
	public partial class MyFilesType : ISaveableTwelveServiceType<MyFile>, ISortableDocumentBaseType<MyFile> {

		public DbSet<MyFile> Items => TwelveDataLayer.Instance.MyFilesSet;

		public int InternalId => Id;

		public string ListName => "MyFiles";

		public void Update(MyFile item, Version version, bool force = false) {
			// A row without content gets one keyed by its own Id, so the content row exists before
			// DocumentBaseTypeExtensions.Update runs.
			if (item.MyFileContent == null) item.MyFileContent = new MyFileContent { IdMyFile = item.Id };
			item.IdMeeting = IdMeeting;
			item.SortOrder = SortOrder;
			DocumentBaseTypeExtensions.Update(this, item, version, force);
		}

		public void Refresh(MyFile item) => item.Refresh();

		public static void Refresh() {
			TwelveDataLayer.Instance.OnPropertyChanged("FilteredMyFiles");
			TwelveDataLayer.Instance.OnPropertyChanged("UnreadMyFiles");
			TwelveDataLayer.Instance.OnPropertyChanged("UnreadDocumentsPersonalMeetingsCount");
		}
	}
}
