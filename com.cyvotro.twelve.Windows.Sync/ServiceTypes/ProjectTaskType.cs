using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using System;
using System.Data.Entity;
using System.Linq;

namespace com.cyvotro.twelve.Windows.Sync.TwelveServiceReference {

	/// <summary>
	/// One received project task, stored as a ProjectTask whose Id and WebServiceId are the server
	/// id (ProjectTaskId); acknowledged as "ProjectTask".
	/// </summary>
	public partial class ProjectTaskType : ISaveableTwelveServiceType<ProjectTask> {

		public DbSet<ProjectTask> Items => TwelveDataLayer.Instance.ProjectTasksSet;

		public int InternalId => ProjectTaskId;

		public string ListName => "ProjectTask";

		/// <summary>
		/// Copies the received columns; DateTime.MinValue from the server means no date, and a
		/// local view date is only replaced by a later one. The assignees arrive as separate
		/// ProjectTaskPersonStatus rows, so AssignedToPersonIds is not stored.
		/// </summary>
		public void Update(ProjectTask item, Version version, bool force = false) {
			item.WebServiceId = ProjectTaskId;
			item.ProjectTaskGuid = ProjectTaskGUID;
			item.Title = Title;
			item.Description = Description;
			item.Priority = Priority;
			item.Status = Status;
			item.StartDate = StartDate == DateTime.MinValue ? (DateTime?)null : StartDate;
			item.DueDate = DueDate == DateTime.MinValue ? (DateTime?)null : DueDate;
			var viewDate = ViewDate == DateTime.MinValue ? (DateTime?)null : ViewDate;
			if (!item.ViewDate.HasValue || (viewDate.HasValue && viewDate > item.ViewDate)) item.ViewDate = viewDate;
			item.IdProjectTaskCategory = ProjectTaskCategoryId;
			item.IdProjectTaskCommitteeOwner = ProjectTaskCommitteeOwnerID;
			item.IdProjectTaskCommitteeRelated = ProjectTaskCommitteeRelatedID;
			item.IdProjectTaskInitiator = ProjectTaskInitiatorId;
			item.IdMeeting = MeetingId;
			item.SyncDate = DateTime.Now;
			ReplaceLocalCopies(item);
		}

		/// <summary>
		/// A task created here keeps its negative local Id after WriteProjectTask stored the server
		/// id in WebServiceId. When the service sends it back, the received row takes over its
		/// person statuses and documents and the local row goes, so the task is not listed twice
		/// and later rows find it under the server id.
		/// </summary>
		private void ReplaceLocalCopies(ProjectTask item) {
			var data = TwelveDataLayer.Instance;
			var id = ProjectTaskId;
			foreach (var local in data.ProjectTasksSet.Where(t => t.WebServiceId == id && t.Id != id).ToList()) {
				var localId = local.Id;
				foreach (var status in data.ProjectTaskPersonStatusSet.Where(s => s.IdProjectTask == localId).ToList()) {
					status.ProjectTask = item;
					status.IdProjectTask = id;
				}
				foreach (var document in data.ProjectTaskDocumentsSet.Where(d => d.IdProjectTask == localId).ToList()) {
					document.ProjectTask = item;
					document.IdProjectTask = id;
				}
				data.ProjectTasksSet.Remove(local);
			}
		}

		public void Refresh(ProjectTask item) => item.Refresh();

		public static void Refresh() {
			TwelveDataLayer.Instance.OnPropertyChanged("FilteredProjectTasks");
			TwelveDataLayer.Instance.OnPropertyChanged("AssignedProjectTasks");
			TwelveDataLayer.Instance.OnPropertyChanged("UnreadProjectTasks");
		}
	}
}
