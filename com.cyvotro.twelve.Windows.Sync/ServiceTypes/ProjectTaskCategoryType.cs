using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using System;
using System.Data.Entity;

namespace com.cyvotro.twelve.Windows.Sync.TwelveServiceReference {

	/// <summary>
	/// One received project task category, stored as a ProjectTaskCategory under the server id;
	/// acknowledged as "ProjectTaskCategory".
	/// </summary>
	public partial class ProjectTaskCategoryType : ISaveableTwelveServiceType<ProjectTaskCategory> {

		public DbSet<ProjectTaskCategory> Items => TwelveDataLayer.Instance.ProjectTaskCategoriesSet;

		public int InternalId => Id;

		public string ListName => "ProjectTaskCategory";

		public void Update(ProjectTaskCategory item, Version version, bool force = false) {
			item.Title = Title;
		}

		public void Refresh(ProjectTaskCategory item) => item.Refresh();

		/// <summary>
		/// The task lists show and sort by the category title.
		/// </summary>
		public static void Refresh() {
			TwelveDataLayer.Instance.OnPropertyChanged("FilteredProjectTasks");
		}
	}
}
