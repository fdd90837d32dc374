/*
 * Maps a meeting row, with its committee, documents, personal files, agendas and project tasks,
 * and presents it to bindings as a calendar entry. Every setter returns early when the value is
 * unchanged. It then raises change notifications for itself and for each computed property that
 * reads it, so views recompute groupings, counts and permission flags. Computed properties hold no
 * cache and query the collections on every read. Project task listings and permissions read
 * through Committee, which must be set before they are read. Refresh re-announces values that
 * depend on state inside child items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.SQLite;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using com.cyvotro.twelve.Windows.Data.Helper;

namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    [Table("meeting")]
    public class Meeting : TwelveEntityBase, ICalendarEntry
    {
        /// <summary>
        /// Collections start empty so the counting and grouping properties can call Any and Count
        /// without null checks; these assignments run through the setters and so already raise
        /// notifications.
        /// </summary>
        public Meeting()
        {
            Documents = new HashSet<Document>();
            MyFiles = new HashSet<MyFile>();
            Agendas = new HashSet<Agenda>();
            ProjectTasks = new HashSet<ProjectTask>();
            // The sort fields are set directly, skipping notification; DueDate is the property
            // name that SortedProjectTasks looks up by reflection, applied ascending by default.
            _projectTasksSort = "DueDate";
            _projectTasksAsc = true;
        }

        private int _id;
        /// <summary>
        /// The key is not generated by the database, so the caller must assign the meeting id
        /// before saving.
        /// </summary>
        [Key]
        [Column("idmeeting")]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public override int Id
        {
            get
            {
                return _id;
            }
            set
            {
                if (_id == value) return;
                _id = value;
                OnPropertyChanged("Id");
            }
        }

        private string _title;
        [Column("title")]
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                // Ordinal comparison treats a change of letter case as a change, while two nulls
                // count as equal and raise no notification.
                if (string.Equals(_title, value, StringComparison.Ordinal)) return;
                _title = value;
                OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// The calendar date is the begin date without its time, which is why the BeginDate setter
        /// also announces Date.
        /// </summary>
        public DateTime? Date => BeginDateNoTime;

        public bool IsMeeting => true;

        public bool IsPoll => false;

        private string _agenda;
        [Column("agenda")]
        public string Agenda
        {
            get
            {
                return _agenda;
            }
            set
            {
                if (string.Equals(_agenda, value, StringComparison.Ordinal)) return;
                _agenda = value;
                OnPropertyChanged("Agenda");
            }
        }

        private string _location;
        [Column("location")]
        public string Location
        {
            get
            {
                return _location;
            }
            set
            {
                if (string.Equals(_location, value, StringComparison.Ordinal)) return;
                _location = value;
                OnPropertyChanged("Location");
            }
        }

        private DateTime? _beginDate;
        [Column("begindate")]
        [Index]
        public DateTime? BeginDate
        {
            get
            {
                return _beginDate;
            }
            set
            {
                // Equals on the boxed nullable values compares the dates, with null equal only to
                // null.
                if (Equals(_beginDate, value)) return;
                _beginDate = value;
                // BeginDateNoTime and Date are derived from this field, so their notifications are
                // raised together with its own.
                OnPropertyChanged("BeginDateNoTime");
                OnPropertyChanged("Date");
                OnPropertyChanged("BeginDate");
            }
        }

        private DateTime? _endDate;
        [Column("enddate")]
        [Index]
        public DateTime? EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                if (Equals(_endDate, value)) return;
                _endDate = value;
                OnPropertyChanged("EndDate");
            }
        }

        /// <summary>
        /// The Committee navigation names this column in its ForeignKey attribute.
        /// </summary>
        private int _idCommittee;
        [Column("idcommittee")]
        public int IdCommittee
        {
            get
            {
                return _idCommittee;
            }
            set
            {
                if (_idCommittee == value) return;
                _idCommittee = value;
                OnPropertyChanged("IdCommittee");
            }
        }

        private string _multiDayMeetingTimes;
        [Column("multidaymeetingtimes")]
        public string MultiDayMeetingTimes
        {
            get
            {
                return _multiDayMeetingTimes;
            }
            set
            {
                if (string.Equals(_multiDayMeetingTimes, value, StringComparison.Ordinal)) return;
                _multiDayMeetingTimes = value;
                OnPropertyChanged("MultiDayMeetingTimes");
            }
        }

        private bool _isTripHeader;
        [Column("istripheader")]
        public bool IsTripHeader
        {
            get { return _isTripHeader; }
            set
            {
                if (_isTripHeader == value) return;
                _isTripHeader = value;
                OnPropertyChanged("IsTripHeader");
            }
        }

        private bool _isTripSession;
        [Column("istripsession")]
        public bool IsTripSession
        {
            get { return _isTripSession; }
            set
            {
                if (_isTripSession == value) return;
                _isTripSession = value;
                OnPropertyChanged("IsTripSession");
            }
        }

        private string _woeId;
        [Column("woeid")]
        public string WoeId
        {
            get { return _woeId; }
            set
            {
                if (string.Equals(_woeId, value, StringComparison.Ordinal)) return;
                _woeId = value;
                OnPropertyChanged("WoeId");
            }
        }

        private string _weatherServiceLocation;
        [Column("weatherservicelocation")]
        public string WeatherServiceLocation
        {
            get { return _weatherServiceLocation; }
            set
            {
                if (string.Equals(_weatherServiceLocation, value, StringComparison.Ordinal)) return;
                _weatherServiceLocation = value;
                OnPropertyChanged("WeatherServiceLocation");
            }
        }

        private Committee _committee;
        [ForeignKey("idcommittee")]
        public virtual Committee Committee
        {
            get { return _committee; }
            set
            {
                // All project task listings and permission flags read through Committee, so
                // replacing it announces each of them.
                if (Equals(_committee, value)) return;
                _committee = value;
                OnPropertyChanged("FilteredProjectTasks");
                OnPropertyChanged("HasProjectTasks");
                OnPropertyChanged("SortedProjectTasks");
                OnPropertyChanged("HasProjectTaskPermissionRead");
                OnPropertyChanged("HasProjectTaskPermissionWrite");
                OnPropertyChanged("HasProjectTaskPermissionCreate");
                OnPropertyChanged("HasProjectTaskPermissionDelete");
                OnPropertyChanged("Committee");
            }
        }

        private ICollection<Document> _documents;
        public virtual ICollection<Document> Documents
        {
            get
            {
                return _documents;
            }
            set
            {
                // Only replacing the collection object raises these notifications; adding or
                // removing items inside the existing collection does not, and assigning the same
                // instance again is skipped.
                if (Equals(_documents, value)) return;
                _documents = value;
                OnPropertyChanged("GroupedDocuments");
                OnPropertyChanged("HasNoUnreadDocuments");
                OnPropertyChanged("HasDocuments");
                OnPropertyChanged("HasAnyDocuments");
                OnPropertyChanged("UnreadDocuments");
                OnPropertyChanged("HasUnreadDocuments");
                OnPropertyChanged("DocumentsWithAnnotationBookmark");
                OnPropertyChanged("Documents");
            }
        }

        private ICollection<MyFile> _myFiles;
        public virtual ICollection<MyFile> MyFiles
        {
            get
            {
                return _myFiles;
            }
            set
            {
                if (Equals(_myFiles, value)) return;
                _myFiles = value;
                // The file collection feeds the combined document counts as well as its own
                // listings, so the shared unread and any-documents values are announced too.
                OnPropertyChanged("SortedMyFiles");
                OnPropertyChanged("HasMyFiles");
                OnPropertyChanged("HasAnyDocuments");
                OnPropertyChanged("UnreadDocuments");
                OnPropertyChanged("HasUnreadDocuments");
                OnPropertyChanged("HasNoUnreadDocuments");
                OnPropertyChanged("MyFilesWithAnnotationBookmark");
                OnPropertyChanged("MyFiles");
            }
        }

        private ICollection<Agenda> _agendas;
        public virtual ICollection<Agenda> Agendas
        {
            get { return _agendas; }
            set
            {
                if (Equals(_agendas, value)) return;
                _agendas = value;
                OnPropertyChanged("SortedAgendas");
                OnPropertyChanged("HasAgendas");
                OnPropertyChanged("Agendas");
            }
        }

        private ICollection<ProjectTask> _projectTasks;
        public virtual ICollection<ProjectTask> ProjectTasks
        {

            get
            {
                return _projectTasks;
            }
            set
            {
                // Only its own name is announced, because the task listings read the committee's
                // tasks, not this collection.
                if (Equals(_projectTasks, value)) return;
                _projectTasks = value;
                OnPropertyChanged("ProjectTasks");
            }
        }

        public DateTime? BeginDateNoTime
        {
            get
            {
                if (!BeginDate.HasValue)
                    return null;

                // Rebuilds the date from year, month and day alone, dropping the time; a begin at
                // 14:30 gives midnight of that same day.
                return new DateTime(BeginDate.Value.Year, BeginDate.Value.Month, BeginDate.Value.Day);
            }
        }

        public IEnumerable<Tuple<string, IEnumerable<Document>>> GroupedDocuments
        {
            get
            {
                // Only documents without an agenda are grouped. They are ordered by their type's
                // display order, then sort order, then display text, with a missing type counting
                // as 0, 0 and the empty text. Groups keep the order of their first member, so they
                // come out in type order, and types sharing a display text merge into one group.
                // Inside each group documents are re-sorted by their own sort order, then title.
                // Untyped documents form a group keyed by the empty text, placed first whenever
                // every typed document has a display order above 0.
                return Documents.Where(d => d.Agenda == null)
                    .OrderBy(d => d.DocumentType != null ? d.DocumentType.DisplaySortOrder : 0)
                    .ThenBy(d => d.DocumentType != null ? d.DocumentType.SortOrder : 0)
                    .ThenBy(d => d.DocumentType != null ? d.DocumentType.DisplayText : "")
                    .GroupBy(d => d.DocumentType != null ? d.DocumentType.DisplayText : "")
                    .Select(g => new Tuple<string, IEnumerable<Document>>(g.Key, g.OrderBy(d => d.SortOrder).ThenBy(d => d.Title)));
            }
        }

        public IEnumerable<Agenda> SortedAgendas
        {
            get
            {
                return Agendas.OrderBy(a => a.SortOrder).ThenBy(a => a.Title);
            }
        }

        public IEnumerable<Tuple<string, IEnumerable<MyFile>>> SortedMyFiles
        {
            get
            {
                // Always a single group, labelled with the translated caption and in the same
                // tuple shape as GroupedDocuments, even when there are no files.
                return new[]
                {
                    new Tuple<string, IEnumerable<MyFile>>(
                        Translations.Instance.LabelCaptionMyFiles,
                        MyFiles.OrderBy(f => f.SortOrder).ThenBy(f => f.Title))
                };
            }
        }

        public bool HasAnyDocuments { get { return HasDocuments || HasMyFiles; } }

        /// <summary>
        /// True only when at least one meeting document exists and nothing is unread; personal
        /// files count toward unread but cannot alone make this true, so no documents and two read
        /// files give false.
        /// </summary>
        public bool HasNoUnreadDocuments { get { return !HasUnreadDocuments && Documents.Any(); } }

        /// <summary>
        /// Documents attached to an agenda are left out here, although UnreadDocuments counts them.
        /// </summary>
        public bool HasDocuments { get { return Documents.Any(d => d.Agenda == null); } }

        public bool HasAgendas { get { return Agendas.Any(); } }

        public bool HasMyFiles { get { return MyFiles.Any(); } }

        public int UnreadDocuments
        {
            get
            {
                // A document or file counts as unread while its ViewDate is null; 3 documents with
                // 1 unviewed plus 2 unviewed files give 3.
                var count = Documents.Count(d => !d.ViewDate.HasValue);
                return count + MyFiles.Count(d => !d.ViewDate.HasValue);
            }
        }

        /// <summary>
        /// Because &amp;&amp; binds before ||, a flagged document is listed whatever its
        /// annotations, bookmarks or ShowInOverview; the others need an annotation or a bookmark
        /// and ShowInOverview. The result is copied into a new list on each read.
        /// </summary>
        public IEnumerable<Document> DocumentsWithAnnotationBookmark => Documents.Where(d => (d.HasAnnotations || d.Bookmarks.Any()) && d.ShowInOverview == true || d.IsFlag == true).ToList();

        /// <summary>
        /// Same rule as for documents but without the flag branch.
        /// </summary>
        public IEnumerable<MyFile> MyFilesWithAnnotationBookmark => MyFiles.Where(d => (d.HasAnnotations || d.Bookmarks.Any()) && d.ShowInOverview == true).ToList();

        public bool HasUnreadDocuments
        {
            get
            {
                return UnreadDocuments > 0;
            }
        }

        /// <summary>
        /// Not stored in the database; holds the name of a ProjectTask property that
        /// SortedProjectTasks reads by reflection.
        /// </summary>
        private string _projectTasksSort;
        [NotMapped]
        public string ProjectTasksSort
        {
            get { return _projectTasksSort; }
            set
            {
                if (string.Equals(_projectTasksSort, value, StringComparison.Ordinal)) return;
                _projectTasksSort = value;
                OnPropertyChanged("SortedProjectTasks");
                OnPropertyChanged("ProjectTasksSort");
            }
        }

        private bool _projectTasksAsc;
        [NotMapped]
        public bool ProjectTasksAsc
        {
            get { return _projectTasksAsc; }
            set
            {
                if (_projectTasksAsc == value) return;
                _projectTasksAsc = value;
                OnPropertyChanged("SortedProjectTasks");
                OnPropertyChanged("ProjectTasksAsc");
            }
        }

        public IEnumerable<ProjectTask> FilteredProjectTasks
        {
            // Tasks come from the committee, not from this meeting's ProjectTasks, and deleted
            // ones are left out; Committee must be set before this is read.
            get { return Committee.ProjectTasks.Where(p => !p.Deleted); }
        }

        public bool HasProjectTasks
        {
            get { return FilteredProjectTasks.Any(); }
        }

        public IEnumerable<ProjectTask> SortedProjectTasks
        {
            get
            {
                // The sort key is looked up by name on each task's runtime type on every
                // enumeration. If no property has that name, every key is null and the stable sort
                // keeps the filtered order. Otherwise the values are compared by the default
                // comparer, ascending unless ProjectTasksAsc is false.
                return !ProjectTasksAsc
                    ? FilteredProjectTasks.OrderByDescending(p => p.GetType().GetProperty(ProjectTasksSort)?.GetValue(p))
                    : FilteredProjectTasks.OrderBy(p => p.GetType().GetProperty(ProjectTasksSort)?.GetValue(p));
            }
        }

        public bool HasProjectTaskPermissionRead
        {
            get
            {
                // Each permission flag is read straight from the committee, so Committee must be
                // set; the Committee setter announces all four.
                return Committee.HasProjectTaskPermissionRead;
            }
        }

        public bool HasProjectTaskPermissionWrite
        {
            get
            {
                return Committee.HasProjectTaskPermissionWrite;
            }
        }

        public bool HasProjectTaskPermissionCreate
        {
            get
            {
                return Committee.HasProjectTaskPermissionCreate;
            }
        }

        public bool HasProjectTaskPermissionDelete
        {
            get
            {
                return Committee.HasProjectTaskPermissionDelete;
            }
        }

        public override void Refresh()
        {
            // Counts and task listings depend on state inside child items, such as ViewDate and
            // Deleted, which no setter here observes, so Refresh re-announces them on request.
            OnPropertyChanged("UnreadDocuments");
            OnPropertyChanged("HasUnreadDocuments");
            OnPropertyChanged("HasNoUnreadDocuments");
            OnPropertyChanged("HasProjectTasks");
            OnPropertyChanged("FilteredProjectTasks");
            OnPropertyChanged("SortedProjectTasks");
        }
    }
}
