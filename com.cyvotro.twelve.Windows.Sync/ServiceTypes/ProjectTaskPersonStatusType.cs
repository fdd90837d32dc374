using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using System;
using System.Data.Entity;
using System.Globalization;
using System.Linq;

namespace com.cyvotro.twelve.Windows.Sync.TwelveServiceReference {

	/// <summary>
	/// One received assignment status, stored as a ProjectTaskPersonStatus whose Id and
	/// WebServiceId are the server id (ProjectTaskPersonStatusId); acknowledged as
	/// "ProjectTaskPersonStatus".
	/// </summary>
	public partial class ProjectTaskPersonStatusType : ISaveableTwelveServiceType<ProjectTaskPersonStatus> {

		public DbSet<ProjectTaskPersonStatus> Items => TwelveDataLayer.Instance.ProjectTaskPersonStatusSet;

		public int InternalId => ProjectTaskPersonStatusId;

		public string ListName => "ProjectTaskPersonStatus";

		/// <summary>
		/// Copies the received columns. AssignedToPersonId is a person id as text (empty means
		/// nobody). ProjectTaskId is the server id of the task, matched through WebServiceId in
		/// case the task still has a local id. A row created here and sent back by the service
		/// replaces its local copy, as for the tasks.
		/// </summary>
		public void Update(ProjectTaskPersonStatus item, Version version, bool force = false) {
			var data = TwelveDataLayer.Instance;
			int person;
			var taskId = ProjectTaskId;
			var id = ProjectTaskPersonStatusId;
			item.WebServiceId = id;
			item.Title = Title;
			item.IdAssignedToPerson = int.TryParse(AssignedToPersonId, NumberStyles.Integer, CultureInfo.InvariantCulture, out person) ? person : (int?)null;
			item.IdProjectTaskCommitteeOwner = ProjectTaskCommitteeOwnerID;
			item.IdProjectTaskCommitteeRelated = ProjectTaskCommitteeRelatedID;
			item.IdProjectTaskInitiator = ProjectTaskInitiatorId;
			item.ProjectTaskGuid = ProjectTaskGUID;
			item.IdProjectTask = data.ProjectTasksSet.Where(t => t.WebServiceId == taskId).Select(t => (int?)t.Id).FirstOrDefault() ?? taskId;
			item.ReceivedDate = ReceivedDate;
			item.ReturnedDate = ReturnedDate;
			item.Status = Status;
			foreach (var local in data.ProjectTaskPersonStatusSet.Where(s => s.WebServiceId == id && s.Id != id).ToList()) data.ProjectTaskPersonStatusSet.Remove(local);
		}

		public void Refresh(ProjectTaskPersonStatus item) => item.Refresh();

		/// <summary>
		/// The statuses decide which tasks are assigned to the current person.
		/// </summary>
		public static void Refresh() {
			TwelveDataLayer.Instance.OnPropertyChanged("FilteredProjectTasks");
			TwelveDataLayer.Instance.OnPropertyChanged("AssignedProjectTasks");
			TwelveDataLayer.Instance.OnPropertyChanged("UnreadProjectTasks");
		}
	}
}
