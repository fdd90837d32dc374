using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using com.cyvotro.twelve.Windows.Data.Helper;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;

namespace com.cyvotro.twelve.Windows.Data
{
	/// <summary>
	/// The lists and counters the pages read. Every list is read from the store when it is asked
	/// for and handed out as a finished list, so a page can enumerate it as often as it likes, and
	/// filter it with properties that are not stored, without going back to the database.
	/// PropertyChanged with the member's name tells the pages to read it again.
	/// </summary>
	/// <remarks>
	/// "Filtered" is what the user may see: meetings and polls that have not passed the retention
	/// period (SystemParameters.RetentionPeriod; the synchronisation deletes them later), and
	/// project tasks that are not deleted. "Personal" narrows that to the committees the current
	/// person is a member of. "Unread" is what has no ViewDate yet.
	/// </remarks>
	public partial class TwelveDataLayer
	{
		#region Helpers

		/// <summary>
		/// Id of the current person; null while the person is not known.
		/// </summary>
		private int? CurrentPersonId => CurrentPerson?.Id;

		/// <summary>
		/// Meetings and polls that ended before this moment are past the retention period.
		/// </summary>
		private static DateTime Retention => SystemParameters.Instance.RetentionPeriod;

		/// <summary>
		/// Meetings within the retention period; a meeting without an end date stays.
		/// </summary>
		private IQueryable<Meeting> FilteredMeetingsQuery
		{
			get
			{
				var retention = Retention;
				return _context.Meetings.Where(m => m.EndDate == null || m.EndDate >= retention);
			}
		}

		/// <summary>
		/// Filtered meetings of the committees the current person is a member of; none while the
		/// person is not known.
		/// </summary>
		private IQueryable<Meeting> PersonalMeetingsQuery
		{
			get
			{
				var personId = CurrentPersonId;
				return FilteredMeetingsQuery.Where(m => personId != null && m.Committee.CommitteePeople.Any(cp => cp.IdPerson == personId));
			}
		}

		/// <summary>
		/// Polls within the retention period; a poll without an end date stays.
		/// </summary>
		private IQueryable<Poll> FilteredPollsQuery
		{
			get
			{
				var retention = Retention;
				return _context.Polls.Where(p => p.EndDate == null || p.EndDate >= retention);
			}
		}

		/// <summary>
		/// Collaboration documents received from others for feedback: neither an answer nor a
		/// document the current person sent out (which has recipients, or is still being
		/// addressed by the person).
		/// </summary>
		private IQueryable<CollaborationDocument> ReceivedCollaborationDocumentsQuery
		{
			get
			{
				var personId = CurrentPersonId;
				return _context.CollaborationDocuments.Where(d => d.IsAnswers != true && !d.Collaborations.Any() && (personId == null || d.IdSenderPerson != personId));
			}
		}

		/// <summary>
		/// Project tasks, not deleted, with a live assignment to the current person.
		/// </summary>
		private IQueryable<ProjectTask> AssignedProjectTasksQuery
		{
			get
			{
				var personId = CurrentPersonId;
				return _context.ProjectTasks.Where(t => !t.Deleted && personId != null && t.ProjectTaskPersonStatus.Any(s => !s.Deleted && s.IdAssignedToPerson == personId));
			}
		}

		#endregion

		#region Meetings and committees

		/// <summary>
		/// Meetings within the retention period, by begin date. Meetings page (MeetingsData), which
		/// narrows them to committees shown in the constitution.
		/// </summary>
		public IEnumerable<Meeting> FilteredMeetings => FilteredMeetingsQuery.OrderBy(m => m.BeginDate).ToList();

		/// <summary>
		/// Filtered meetings of the committees the current person is a member of, by begin date.
		/// Personal page (PersonalData), the Outlook export (Meetings page).
		/// </summary>
		public IEnumerable<Meeting> PersonalMeetings => PersonalMeetingsQuery.OrderBy(m => m.BeginDate).ToList();

		/// <summary>
		/// The current person's next meeting: the first personal meeting that has not ended yet (one
		/// without an end date counts until the end of its day); null when there is none. Home page
		/// (NextMeetingData).
		/// </summary>
		public Meeting NextMeeting
		{
			get
			{
				var now = DateTime.Now;
				var today = DateTime.Today;
				return PersonalMeetingsQuery
					.Where(m => m.EndDate >= now || m.EndDate == null && m.BeginDate >= today)
					.OrderBy(m => m.BeginDate)
					.FirstOrDefault();
			}
		}

		/// <summary>
		/// Committees shown in the constitution, by sort order and name: the columns of the
		/// meetings page (MeetingsData), whose meetings are narrowed to the same committees.
		/// </summary>
		public IEnumerable<Committee> OrderedCommittees => _context.Committees
			.Where(c => c.ShowInConstitution == true)
			.OrderBy(c => c.SortOrder)
			.ThenBy(c => c.CommitteeName)
			.ToList();

		/// <summary>
		/// Committees shown in the constitution that have members to show there
		/// (Committee.ConstitutionPeople), by sort order and name. Constitution page
		/// (ConstitutionData).
		/// </summary>
		public IEnumerable<Committee> ConstitutionCommittees => _context.Committees
			.Where(c => c.ShowInConstitution == true && c.CommitteePeople.Any(cp => cp.ShowInConstitution == true))
			.OrderBy(c => c.SortOrder)
			.ThenBy(c => c.CommitteeName)
			.ToList();

		/// <summary>
		/// Documents of the filtered meetings, by meeting begin date, sort order and title. Raised
		/// by the synchronisation and "mark all as read".
		/// </summary>
		public IEnumerable<Document> FilteredDocuments => FilteredMeetingsQuery
			.SelectMany(m => m.Documents)
			.OrderBy(d => d.Meeting.BeginDate)
			.ThenBy(d => d.SortOrder)
			.ThenBy(d => d.Title)
			.ToList();

		/// <summary>
		/// Personal files of the filtered meetings, by meeting begin date, sort order and title.
		/// Raised by the synchronisation and "mark all as read".
		/// </summary>
		public IEnumerable<MyFile> FilteredMyFiles => FilteredMeetingsQuery
			.SelectMany(m => m.MyFiles)
			.OrderBy(f => f.Meeting.BeginDate)
			.ThenBy(f => f.SortOrder)
			.ThenBy(f => f.Title)
			.ToList();

		#endregion

		#region Polls

		/// <summary>
		/// Polls within the retention period, by calendar date. Calendar of the meetings and
		/// personal pages, the voting counter (MainWindow.UpdateCounter).
		/// </summary>
		public IEnumerable<Poll> FilteredPolls => FilteredPollsQuery.OrderBy(p => p.CalendarDate).ThenBy(p => p.Title).ToList();

		/// <summary>
		/// The filtered polls, newest calendar date first, as a voting list shows them. Raised by
		/// the synchronisation, the poll viewer and "mark all as read".
		/// </summary>
		public IEnumerable<Poll> OrderedPolls => FilteredPollsQuery.OrderByDescending(p => p.CalendarDate).ThenBy(p => p.Title).ToList();

		/// <summary>
		/// Documents of the filtered polls, by poll, sort order and title. Raised by the
		/// synchronisation, the poll viewer and "mark all as read".
		/// </summary>
		public IEnumerable<PollDocument> FilteredPollDocuments => FilteredPollsQuery
			.SelectMany(p => p.PollDocuments)
			.OrderBy(d => d.IdPoll)
			.ThenBy(d => d.SortOrder)
			.ThenBy(d => d.Title)
			.ToList();

		#endregion

		#region Information documents

		/// <summary>
		/// The root folders of the information documents (ParentDocumentType 0) that hold
		/// documents or sub-folders, by sort order and name. Information page (AuxiliaryData, Auxiliary).
		/// </summary>
		public IEnumerable<DocumentType> InformationDocumentTypes
		{
			get
			{
				var types = _context.DocumentTypes;
				return types
					.Where(t => t.ParentDocumentType == 0 && (t.InformationDocuments.Any() || types.Any(c => c.ParentDocumentType == t.Id)))
					.OrderBy(t => t.SortOrder)
					.ThenBy(t => t.DisplayText)
					.ToList();
			}
		}

		/// <summary>
		/// The sub-folders of the folder parentId, by sort order and name; none for null.
		/// Information page (AuxiliaryData.NewSubDocumentTypes).
		/// </summary>
		public IEnumerable<DocumentType> SubDocumentTypes(int? parentId)
		{
			if (parentId == null)
			{
				return new List<DocumentType>();
			}
			return _context.DocumentTypes
				.Where(t => t.ParentDocumentType == parentId)
				.OrderBy(t => t.SortOrder)
				.ThenBy(t => t.DisplayText)
				.ToList();
		}

		/// <summary>
		/// The information documents in the folder documentTypeId, by sort order and title; none
		/// for null. Information page (AuxiliaryData.NewDocuments).
		/// </summary>
		public IEnumerable<InformationDocument> SubInformationDocuments(int? documentTypeId)
		{
			if (documentTypeId == null)
			{
				return new List<InformationDocument>();
			}
			return _context.InformationDocuments
				.Where(d => d.IdDocumentType == documentTypeId)
				.OrderBy(d => d.SortOrder)
				.ThenBy(d => d.Title)
				.ToList();
		}

		#endregion

		#region Annotations overview

		/// <summary>
		/// Filtered meetings with a document or personal file in the annotations overview, by
		/// begin date: the same rule as Meeting.DocumentsWithAnnotationBookmark and
		/// MyFilesWithAnnotationBookmark (annotated or bookmarked and shown in the overview, or a
		/// flagged document). Home page (AnnotationsData).
		/// </summary>
		public IEnumerable<Meeting> MeetingsWithAnnotations
		{
			get
			{
				var meetings = FilteredMeetingsQuery;
				// The database picks the candidates; whether annotation data is non-empty is checked
				// on the entities.
				var documents = meetings.SelectMany(m => m.Documents)
					.Where(d => d.IsFlag == true || d.ShowInOverview == true && (d.DocumentContent.AnnotationData != null || d.Bookmarks.Any()))
					.ToList()
					.Where(d => (d.HasAnnotations || d.HasBookmarks) && d.ShowInOverview == true || d.IsFlag == true)
					.Select(d => d.Meeting);
				var files = meetings.SelectMany(m => m.MyFiles)
					.Where(f => f.ShowInOverview == true && (f.MyFileContent.AnnotationData != null || f.Bookmarks.Any()))
					.ToList()
					.Where(f => f.HasAnnotations || f.HasBookmarks)
					.Select(f => f.Meeting);
				return documents.Concat(files).Distinct().OrderBy(m => m.BeginDate).ToList();
			}
		}

		/// <summary>
		/// Information documents in the annotations overview, by title: annotated or bookmarked
		/// and shown in the overview, or flagged. Home page (AnnotationsData).
		/// </summary>
		public IEnumerable<InformationDocument> InformationDocumentsWithAnnotations => _context.InformationDocuments
			.Where(d => d.IsFlag == true || d.ShowInOverview == true && (d.InformationDocumentContent.AnnotationData != null || d.Bookmarks.Any()))
			.ToList()
			.Where(d => (d.HasAnnotations || d.HasBookmarks) && d.ShowInOverview == true || d.IsFlag == true)
			.OrderBy(d => d.Title)
			.ToList();

		/// <summary>
		/// Filtered polls in the annotations overview, by calendar date: the poll or one of its
		/// documents is shown in the overview (Poll.AnyShowInOverview), and the poll or one of its
		/// documents is annotated or bookmarked. Home page (AnnotationsData).
		/// </summary>
		public IEnumerable<Poll> PollsWithAnnotations => FilteredPollsQuery
			.Where(p => p.ShowInOverview == true || p.PollDocuments.Any(d => d.ShowInOverview == true))
			.ToList()
			.Where(p => p.AnyShowInOverview && (p.HasAnnotations || p.HasBookmarks))
			.OrderBy(p => p.CalendarDate)
			.ToList();

		#endregion

		#region Tasks overview

		/// <summary>
		/// Documents to sign, by due date (none last) and title. Home page (TasksData).
		/// </summary>
		public IEnumerable<SignatureDocument> OrderedSignatureDocuments => _context.SignatureDocuments
			.OrderBy(d => d.DueDate == null ? 1 : 0)
			.ThenBy(d => d.DueDate)
			.ThenBy(d => d.Title)
			.ToList();

		/// <summary>
		/// Task documents, by due date (none last) and title. Home page (TasksData).
		/// </summary>
		public IEnumerable<TaskDocument> OrderedTaskDocuments => _context.TaskDocuments
			.OrderBy(d => d.DueDate == null ? 1 : 0)
			.ThenBy(d => d.DueDate)
			.ThenBy(d => d.Title)
			.ToList();

		/// <summary>
		/// Collaboration documents received from others for feedback (not answers, not sent by the
		/// current person), by due date (none last) and title. Home page (TasksData); they open in
		/// the viewer and are sent back with annotations.
		/// </summary>
		public IEnumerable<CollaborationDocument> OrderedCollaborationDocuments => ReceivedCollaborationDocumentsQuery
			.OrderBy(d => d.DueDate == null ? 1 : 0)
			.ThenBy(d => d.DueDate)
			.ThenBy(d => d.Title)
			.ToList();

		/// <summary>
		/// Collaboration documents the current person sent out, i.e. those with recipients, by
		/// title. Home page (TasksData); they open the collaboration dialog with the answers.
		/// </summary>
		public IEnumerable<CollaborationDocument> OrderedCollaborationRequests => _context.CollaborationDocuments
			.Where(d => d.IsAnswers != true && d.Collaborations.Any())
			.OrderBy(d => d.Title)
			.ToList();

		#endregion

		#region Project tasks

		/// <summary>
		/// Project tasks that are not deleted, by due date.
		/// </summary>
		public IEnumerable<ProjectTask> FilteredProjectTasks => _context.ProjectTasks
			.Where(t => !t.Deleted)
			.OrderBy(t => t.DueDate)
			.ToList();

		/// <summary>
		/// Project tasks (not deleted) assigned to the current person, by due date. Home page
		/// (ProjectTasksData), which sorts them again by the column chosen.
		/// </summary>
		public IEnumerable<ProjectTask> AssignedProjectTasks => AssignedProjectTasksQuery.OrderBy(t => t.DueDate).ToList();

		/// <summary>
		/// Assigned project tasks not opened yet, by due date.
		/// </summary>
		public IEnumerable<ProjectTask> UnreadProjectTasks => AssignedProjectTasksQuery
			.Where(t => t.ViewDate == null)
			.OrderBy(t => t.DueDate)
			.ToList();

		#endregion

		#region Unread

		/// <summary>
		/// Unread documents of the filtered meetings. "Mark all as read" (MainWindow).
		/// </summary>
		public IEnumerable<Document> UnreadDocuments => FilteredMeetingsQuery.SelectMany(m => m.Documents).Where(d => d.ViewDate == null).ToList();

		/// <summary>
		/// Unread information documents. Counter of the information page and "mark all as read"
		/// (MainWindow).
		/// </summary>
		public IEnumerable<InformationDocument> UnreadInformationDocuments => _context.InformationDocuments.Where(d => d.ViewDate == null).ToList();

		/// <summary>
		/// Unread personal files of the filtered meetings. "Mark all as read" (MainWindow).
		/// </summary>
		public IEnumerable<MyFile> UnreadMyFiles => FilteredMeetingsQuery.SelectMany(m => m.MyFiles).Where(f => f.ViewDate == null).ToList();

		/// <summary>
		/// Filtered polls not opened yet. "Mark all as read" (MainWindow).
		/// </summary>
		public IEnumerable<Poll> UnreadPolls => FilteredPollsQuery.Where(p => p.ViewDate == null).ToList();

		/// <summary>
		/// Unread documents of the filtered polls. "Mark all as read" (MainWindow).
		/// </summary>
		public IEnumerable<PollDocument> UnreadPollDocuments => FilteredPollsQuery.SelectMany(p => p.PollDocuments).Where(d => d.ViewDate == null).ToList();

		/// <summary>
		/// Unread documents to sign. "Mark all as read" (MainWindow).
		/// </summary>
		public IEnumerable<SignatureDocument> UnreadSignatureDocuments => _context.SignatureDocuments.Where(d => d.ViewDate == null).ToList();

		/// <summary>
		/// Unread task documents. "Mark all as read" (MainWindow).
		/// </summary>
		public IEnumerable<TaskDocument> UnreadTaskDocuments => _context.TaskDocuments.Where(d => d.ViewDate == null).ToList();

		/// <summary>
		/// Unread collaboration documents received for feedback (see OrderedCollaborationDocuments).
		/// "Mark all as read" (MainWindow).
		/// </summary>
		public IEnumerable<CollaborationDocument> UnreadCollaborationDocuments => ReceivedCollaborationDocumentsQuery.Where(d => d.ViewDate == null).ToList();

		/// <summary>
		/// Unread answers to the current person's collaboration requests. "Mark all as read"
		/// (MainWindow).
		/// </summary>
		public IEnumerable<CollaborationDocument> UnreadAnswers => _context.CollaborationDocuments.Where(d => d.IsAnswers == true && d.ViewDate == null).ToList();

		/// <summary>
		/// Number of unread documents and personal files of the personal meetings (the sum of
		/// Meeting.UnreadDocuments). Counter of the personal page (MainWindow.UpdateCounter).
		/// </summary>
		public int UnreadDocumentsPersonalMeetingsCount
		{
			get
			{
				var meetings = PersonalMeetingsQuery;
				return meetings.SelectMany(m => m.Documents).Count(d => d.ViewDate == null)
					+ meetings.SelectMany(m => m.MyFiles).Count(f => f.ViewDate == null);
			}
		}

		#endregion

		#region Search

		/// <summary>
		/// Documents of every kind and agenda items whose title or text content contains text
		/// (for agenda items: title or description), ignoring case (the database folds ASCII
		/// letters only), sorted by the column sort ("Title" or "DocumentTitle", "Information",
		/// "SearchDate", "Type", "ViewDate"; others sort by title) and then by title. An empty
		/// text finds nothing. Search page, on a worker thread.
		/// </summary>
		public List<ISearchable> Search(string text, string sort, bool asc)
		{
			var results = new List<ISearchable>();
			if (string.IsNullOrWhiteSpace(text))
			{
				return results;
			}
			var s = text.Trim().ToLower();
			var meetings = FilteredMeetingsQuery;
			var polls = FilteredPollsQuery;

			results.AddRange(meetings.SelectMany(m => m.Documents).Where(d => d.Title.ToLower().Contains(s) || d.DocumentContent.Content.ToLower().Contains(s)).ToList());
			results.AddRange(meetings.SelectMany(m => m.MyFiles).Where(d => d.Title.ToLower().Contains(s) || d.MyFileContent.Content.ToLower().Contains(s)).ToList());
			results.AddRange(meetings.SelectMany(m => m.Agendas).Where(a => a.Title.ToLower().Contains(s) || a.Description.ToLower().Contains(s)).ToList());
			results.AddRange(_context.InformationDocuments.Where(d => d.Title.ToLower().Contains(s) || d.InformationDocumentContent.Content.ToLower().Contains(s)).ToList());
			results.AddRange(polls.Where(p => p.Title.ToLower().Contains(s) || p.Description.ToLower().Contains(s) || p.PollContent.Content.ToLower().Contains(s)).ToList());
			results.AddRange(polls.SelectMany(p => p.PollDocuments).Where(d => d.Title.ToLower().Contains(s) || d.PollDocumentContent.Content.ToLower().Contains(s)).ToList());
			results.AddRange(_context.SignatureDocuments.Where(d => d.Title.ToLower().Contains(s) || d.SignatureDocumentContent.Content.ToLower().Contains(s)).ToList());
			results.AddRange(_context.TaskDocuments.Where(d => d.Title.ToLower().Contains(s) || d.TaskDocumentContent.Content.ToLower().Contains(s)).ToList());
			results.AddRange(_context.CollaborationDocuments.Where(d => d.Title.ToLower().Contains(s) || d.CollaborationDocumentContent.Content.ToLower().Contains(s)).ToList());
			results.AddRange(_context.ProjectTaskDocuments.Where(d => !d.Deleted && !d.ProjectTask.Deleted && (d.Title.ToLower().Contains(s) || d.ProjectTaskDocumentContent.Content.ToLower().Contains(s))).ToList());

			Func<ISearchable, object> key;
			switch (sort)
			{
				case "Information":
					key = r => r.Information;
					break;
				case "SearchDate":
					key = r => r.SearchDate;
					break;
				case "Type":
					key = r => r.Type;
					break;
				case "ViewDate":
					key = r => r.ViewDate;
					break;
				default:
					key = r => r.Title;
					break;
			}
			var sorted = asc ? results.OrderBy(key) : results.OrderByDescending(key);
			return sorted.ThenBy(r => r.Title).ToList();
		}

		#endregion

		#region Maintenance

		/// <summary>
		/// Number of documents of every kind in the store. Help page.
		/// </summary>
		public int DocumentCount => _context.Documents.Count()
			+ _context.InformationDocuments.Count()
			+ _context.MyFiles.Count()
			+ _context.Polls.Count()
			+ _context.PollDocuments.Count()
			+ _context.SignatureDocuments.Count()
			+ _context.TaskDocuments.Count()
			+ _context.CollaborationDocuments.Count()
			+ _context.ProjectTaskDocuments.Count();

		/// <summary>
		/// Path of the store's file, from the connection string.
		/// </summary>
		private string DatabasePath => new SQLiteConnectionStringBuilder(_context.Database.Connection.ConnectionString).DataSource;

		/// <summary>
		/// Size in bytes of the store's file; 0 when it can't be found. Help page.
		/// </summary>
		public long DatabaseSize
		{
			get
			{
				var path = DatabasePath;
				return !string.IsNullOrEmpty(path) && File.Exists(path) ? new FileInfo(path).Length : 0;
			}
		}

		/// <summary>
		/// The store's part of the support log (twelve_db.log of "send log", MainWindow): a report
		/// of the store (file, size, version, sync state, rows per kind) and the collaboration queue
		/// entries still waiting to be sent. The model has no log table, and the program's own log
		/// file is sent separately. Never throws: a failing part is reported as a line.
		/// </summary>
		public IEnumerable<string> GetAppLogs()
		{
			var lines = new List<string>();
			try
			{
				var parameters = SystemParameters.Instance;
				lines.Add(string.Format(CultureInfo.InvariantCulture, "{0} twelve store {1}", FormatLogDate(DateTime.Now), DatabasePath));
				lines.Add(string.Format(CultureInfo.InvariantCulture, "size {0} bytes, version {1}", DatabaseSize, parameters.Version));
				lines.Add(string.Format(CultureInfo.InvariantCulture, "last sync {0}, last complete sync {1}, last sync complete {2}",
					FormatLogDate(parameters.LastSyncDate), FormatLogDate(parameters.LastCompleteSyncDate), parameters.LastSyncComplete?.ToString() ?? "unknown"));
				lines.Add(string.Format(CultureInfo.InvariantCulture, "committees {0}, people {1}, meetings {2}, agendas {3}, documents {4}, personal files {5}, information documents {6}",
					_context.Committees.Count(), _context.People.Count(), _context.Meetings.Count(), _context.Agendas.Count(), _context.Documents.Count(), _context.MyFiles.Count(), _context.InformationDocuments.Count()));
				lines.Add(string.Format(CultureInfo.InvariantCulture, "polls {0}, poll documents {1}, signature documents {2}, task documents {3}, collaboration documents {4}, project tasks {5}, project task documents {6}",
					_context.Polls.Count(), _context.PollDocuments.Count(), _context.SignatureDocuments.Count(), _context.TaskDocuments.Count(), _context.CollaborationDocuments.Count(), _context.ProjectTasks.Count(), _context.ProjectTaskDocuments.Count()));
				foreach (var queue in _context.CollaborationQueues.OrderBy(q => q.Id).ToList())
				{
					lines.Add(string.Format(CultureInfo.InvariantCulture, "queue {0}: {1} {2}, document {3}, transmission error {4}",
						queue.Id, queue.ObjectType, queue.Operation, queue.IdCollaborationDocument, queue.TransmissionError));
				}
			}
			catch (Exception ex)
			{
				lines.Add("error: " + ex.Message);
			}
			return lines;
		}

		/// <summary>
		/// Local time as "yyyy-MM-dd HH:mm:ss"; "never" for none.
		/// </summary>
		private static string FormatLogDate(DateTime? date)
		{
			return date?.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) ?? "never";
		}

		/// <summary>
		/// Called after the support log was sent. GetAppLogs reports the store as it is and keeps no
		/// entries, so there is nothing to clear.
		/// </summary>
		public void ClearAppLogs()
		{
		}

		#endregion
	}
}
