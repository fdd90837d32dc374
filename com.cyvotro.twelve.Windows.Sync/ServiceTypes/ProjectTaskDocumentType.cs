using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using System;
using System.Data.Entity;
using System.Linq;

namespace com.cyvotro.twelve.Windows.Sync.TwelveServiceReference {

	/// <summary>
	/// One received project task document, stored as a ProjectTaskDocument whose Id and
	/// WebServiceId are the server id; acknowledged as "ProjectTaskDocument".
	/// </summary>
	public partial class ProjectTaskDocumentType : ISaveableTwelveServiceType<ProjectTaskDocument>, IDocumentBaseType<ProjectTaskDocument> {

		public DbSet<ProjectTaskDocument> Items => TwelveDataLayer.Instance.ProjectTaskDocumentsSet;

		/// <summary>
		/// ProjectTaskDocumentId, the server id the write-back also sends; Id when the server
		/// leaves it 0.
		/// </summary>
		public int InternalId => ProjectTaskDocumentId != 0 ? ProjectTaskDocumentId : Id;

		public string ListName => "ProjectTaskDocument";

		/// <summary>
		/// ProjectTaskId is the server id of the task: a task created here keeps its local id and
		/// holds the server id in WebServiceId, so that one is preferred.
		/// </summary>
		public void Update(ProjectTaskDocument item, Version version, bool force = false) {
			if (item.ProjectTaskDocumentContent == null) item.ProjectTaskDocumentContent = new ProjectTaskDocumentContent { IdProjectTaskDocument = item.Id };
			var taskId = ProjectTaskId;
			item.IdProjectTask = TwelveDataLayer.Instance.ProjectTasksSet.Where(t => t.WebServiceId == taskId).Select(t => (int?)t.Id).FirstOrDefault() ?? taskId;
			item.WebServiceId = InternalId;
			item.DocumentGuid = DocumentGUID;
			item.ProjectTaskGuid = ProjectTaskGUID;
			item.IdUploadByPerson = UploadByPersonId;
			item.UploadDate = UploadDate;
			item.FileName = FileName;
			DocumentBaseTypeExtensions.Update(this, item, version, force);
		}

		public void Refresh(ProjectTaskDocument item) => item.Refresh();

		/// <summary>
		/// Project task documents are shown through their tasks.
		/// </summary>
		public static void Refresh() {
			TwelveDataLayer.Instance.OnPropertyChanged("FilteredProjectTasks");
			TwelveDataLayer.Instance.OnPropertyChanged("AssignedProjectTasks");
		}
	}
}
