using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using System;
using System.Data.Entity;

namespace com.cyvotro.twelve.Windows.Sync.TwelveServiceReference {

	/// <summary>
	/// One received task document, stored as a TaskDocument under the server id; acknowledged as
	/// "TaskDocument". Items is also read directly when a task document is sent back.
	/// </summary>
	public partial class TaskDocumentType : ISaveableTwelveServiceType<TaskDocument>, ISynchronizableDocumentBaseType<TaskDocument> {

		public DbSet<TaskDocument> Items => TwelveDataLayer.Instance.TaskDocumentsSet;

		/// <summary>
		/// TaskDocumentId, which the send-back fills with the local id; Id when the server leaves
		/// it 0.
		/// </summary>
		public int InternalId => TaskDocumentId != 0 ? TaskDocumentId : Id;

		public string ListName => "TaskDocument";

		/// <summary>
		/// A due date of DateTime.MinValue means none.
		/// </summary>
		public void Update(TaskDocument item, Version version, bool force = false) {
			if (item.TaskDocumentContent == null) item.TaskDocumentContent = new TaskDocumentContent { IdTaskDocument = item.Id };
			SynchronizableDocumentBaseTypeExtensions.Update(this, item, version, force);
			if (DueDate == DateTime.MinValue) item.DueDate = null;
		}

		public void Refresh(TaskDocument item) => item.Refresh();

		public static void Refresh() {
			TwelveDataLayer.Instance.OnPropertyChanged("OrderedTaskDocuments");
			TwelveDataLayer.Instance.OnPropertyChanged("UnreadTaskDocuments");
		}
	}
}
