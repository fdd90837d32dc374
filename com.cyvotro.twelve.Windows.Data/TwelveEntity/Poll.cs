/*
 * Maps a poll row to an entity whose setters raise change notifications both for themselves and
 * for every computed property that reads them, so bound views refresh values such as VoterIds,
 * Information or PollStatus. The constructor starts the child collections as empty sets, so
 * computed members can query them before anything is loaded. UpdateStatus works out a status from
 * the begin and end dates and the current user's votes on each poll item. It writes that status
 * and saves through the data layer only when it differs from the stored one. Content and
 * annotations come from the linked PollContent through BaseDocumentContent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using com.cyvotro.twelve.Windows.Data.Helper;
using com.cyvotro.twelve.Windows.Security;

namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
	[Table("poll")]
	public class Poll : DocumentBase, ICalendarEntry
	{
		public Poll()
		{
			PollDocuments = new HashSet<PollDocument>();
			PollItems = new HashSet<PollItem>();
			PollVotes = new HashSet<PollVote>();
			Bookmarks = new HashSet<Bookmark>();
		}

		private int _idPoll;
		/// <summary>
		/// The key is not generated by the database, so the caller must set Id before the row is
		/// inserted.
		/// </summary>
		[Key]
		[Column("idpoll")]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public override int Id
		{
			get { return _idPoll; }
			set
			{
				// Returning early on an equal value keeps unchanged assignments from raising
				// change notifications.
				if (_idPoll == value) return;
				_idPoll = value;
				OnPropertyChanged("Id");
			}
		}

		private DateTime? _beginDate;
		/// <summary>
		/// beginning of poll information phase
		/// </summary>
		[Column("begindate")]
		[Index]
		public DateTime? BeginDate
		{
			get { return _beginDate; }
			set
			{
				if (_beginDate == value) return;
				_beginDate = value;
				OnPropertyChanged("BeginDate");
			}
		}

		/// <summary>
		/// date (for legacy databases)
		/// </summary>
		public DateTime? Date { get { return CalendarDate; } }

        public bool IsMeeting { get { return false; } }

        public bool IsPoll { get { return true; } }

        private DateTime? _endDate;
		/// <summary>
		/// end of poll information phase
		/// </summary>
		[Column("enddate")]
		[Index]
		public DateTime? EndDate
		{
			get { return _endDate; }
			set
			{
				if (_endDate == value) return;
				_endDate = value;
				OnPropertyChanged("EndDate");
			}
		}

		private DateTime? _calendarDate;
		/// <summary>
		/// calendar date
		/// </summary>
		[Column("calendardate")]
		public DateTime? CalendarDate
		{
			get { return _calendarDate; }
			set
			{
				if (_calendarDate == value) return;
				_calendarDate = value;
				// Date and SearchDate both return CalendarDate, so their notifications must be
				// raised here as well.
				OnPropertyChanged("Date");
				OnPropertyChanged("SearchDate");
                OnPropertyChanged("CalendarDate");
			}
		}

		private string _description;
		[Column("description")]
		public string Description
		{
			get { return _description; }
			set
			{
				if (_description == value) return;
				_description = value;
				OnPropertyChanged("Description");
			}
		}

		private bool? _isSecret;
		[Column("issecret")]
		public bool? IsSecret
		{
			get { return _isSecret; }
			set
			{
				if (_isSecret == value) return;
				_isSecret = value;
				// IsSecretValue reads IsSecret, so it is notified too.
				OnPropertyChanged("IsSecretValue");
				OnPropertyChanged("IsSecret");
			}
		}

		private int _idCommittee;
		/// <summary>
		/// speaking committee
		/// </summary>
		[Column("idcommittee")]
		public int IdCommittee
		{
			get { return _idCommittee; }
			set
			{
				if (_idCommittee == value) return;
				_idCommittee = value;
				OnPropertyChanged("IdCommittee");
			}
		}

		private string _documentName;
		[Column("documentname")]
		public string DocumentName
		{
			get { return _documentName; }
			set
			{
				if (_documentName == value) return;
				_documentName = value;
				// Information returns DocumentName, so it is notified together with it.
				OnPropertyChanged("Information");
				OnPropertyChanged("DocumentName");
			}
		}

		private int? _status;
		[Column("status")]
		public int? Status
		{
			get { return _status; }
			set
			{
				if (_status == value) return;
				_status = value;
				// PollStatus is computed from Status by a cast, so it is notified on every change.
				OnPropertyChanged("PollStatus");
				OnPropertyChanged("Status");
			}
		}

		private string _voters;
		/// <example>2;3;4;7;11;15;23;</example>
		/// <remarks>;-separated list of person ids</remarks>
		[Column("voters")]
		public string Voters
		{
			get { return _voters; }
			set
			{
				if (_voters == value) return;
				_voters = value;
				OnPropertyChanged("VoterIds");
				OnPropertyChanged("Voters");
			}
		}

		/// <summary>
		/// Empty entries are dropped, so "2;3;4;" yields 2, 3 and 4; Voters must be non-null when
		/// this is read, and parsing runs lazily, so a non-numeric entry throws only when the
		/// sequence is enumerated.
		/// </summary>
		public IEnumerable<int> VoterIds { get { return Voters.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse); } }

		private Committee _committee;
		[ForeignKey("idcommittee")]
		public virtual Committee Committee
		{
			get { return _committee; }
			set
			{
				if (Equals(_committee, value)) return;
				_committee = value;
				OnPropertyChanged("Committee");
			}
		}

		private ICollection<PollDocument> _pollDocuments;
		public virtual ICollection<PollDocument> PollDocuments
		{
			get { return _pollDocuments; }
			set
			{
				if (Equals(_pollDocuments, value)) return;
				_pollDocuments = value;
                // Each name raised here belongs to a member that reads PollDocuments, including
                // HasBookmarks and HasAnnotations, which also check the documents.
                OnPropertyChanged("HasPollDocuments");
                OnPropertyChanged("UnreadPollDocuments");
                OnPropertyChanged("HasUnreadPollDocuments");
                OnPropertyChanged("ShowBadgeNew");
                OnPropertyChanged("OrderedPollDocuments");
                OnPropertyChanged("AnyShowInOverview");
                OnPropertyChanged("HasBookmarks");
				OnPropertyChanged("HasAnnotations");
				OnPropertyChanged("PollDocuments");
			}
		}

		private ICollection<PollItem> _pollItems;
		public virtual ICollection<PollItem> PollItems
		{
			get { return _pollItems; }
			set
			{
				if (Equals(_pollItems, value)) return;
				_pollItems = value;
				OnPropertyChanged("SortedPollItems");
				OnPropertyChanged("PollItems");
			}
		}

		private ICollection<PollVote> _pollVotes;
		public virtual ICollection<PollVote> PollVotes
		{
			get { return _pollVotes; }
			set
			{
				if (Equals(_pollVotes, value)) return;
				_pollVotes = value;
				OnPropertyChanged("PollVotes");
			}
		}

		private ICollection<Bookmark> _bookmarks;
		public virtual ICollection<Bookmark> Bookmarks
		{
			get { return _bookmarks; }
			set
			{
				if (Equals(_bookmarks, value)) return;
				_bookmarks = value;
				// BaseBookmarks returns Bookmarks, so both are notified.
				OnPropertyChanged("BaseBookmarks");
				OnPropertyChanged("Bookmarks");
			}
		}

		public override ICollection<Bookmark> BaseBookmarks { get { return Bookmarks; } }

		public override string Information { get { return DocumentName; } }

		public override string Type { get { return Translations.Instance.LabelPoll; } }

		public override DateTime? SearchDate { get { return CalendarDate; } }

		/// <summary>
		/// Because nullable comparisons are false when a side is null, a null EndDate never counts
		/// as ended, and the open branch needs both dates set; otherwise the status stays
		/// NotStarted. A vote counts only if it belongs to the current user and its decision is
		/// yes, no or abstention. The later assignments win, so Complete overrides NotSubmitted,
		/// which overrides Incomplete. With three items and counted votes on two, one of them never
		/// transferred, the result is NotSubmitted. With no counted votes the status stays Open.
		/// With zero items, All is true, so the status is Complete.
		/// </summary>
		public void UpdateStatus()
		{
			var newStatus = PollStatus.NotStarted;
			if (EndDate < DateTime.Now)
				newStatus = PollStatus.Ended;
			else if (BeginDate < DateTime.Now && EndDate > DateTime.Now)
			{
				newStatus = PollStatus.Open;
				var completed = PollItems.All(pi => pi.PollVotes.Any(v => v.IdPerson == CurrentUser.Instance.PersonId && (v.Decision == "yes" || v.Decision == "no" || v.Decision == "abstention")));
				var incomplete = !completed && PollItems.Any(pi => pi.PollVotes.Any(v => v.IdPerson == CurrentUser.Instance.PersonId && (v.Decision == "yes" || v.Decision == "no" || v.Decision == "abstention")));
				// Complete also needs every item to have a counted vote that was transferred at or
				// after its decision date.
				var complete = completed && PollItems.All(pi => pi.PollVotes.Any(v => v.IdPerson == CurrentUser.Instance.PersonId && (v.Decision == "yes" || v.Decision == "no" || v.Decision == "abstention") && v.TransferDate != null && v.TransferDate >= v.DecisionDate));
				var notSubmitted = !complete && PollItems.Any(pi => pi.PollVotes.Any(v => v.IdPerson == CurrentUser.Instance.PersonId && (v.Decision == "yes" || v.Decision == "no" || v.Decision == "abstention") && (v.TransferDate == null || v.TransferDate != null && v.TransferDate < v.DecisionDate)));
				if (incomplete) newStatus = PollStatus.Incomplete;
				if (notSubmitted) newStatus = PollStatus.NotSubmitted;
				if (complete) newStatus = PollStatus.Complete;
			}

			// A null Status never equals the int, so a null stored status is written even when the
			// new status is NotStarted.
			if (Status == (int)newStatus) return; // no changes

			Status = (int)newStatus;


			// Setting Status above raises the PollStatus and Status notifications before the
			// change is persisted.
			TwelveDataLayer.Instance.SaveChanges();
		}

		public PollStatus PollStatus
		{
			get
			{
				// A null Status reads as NotStarted.
				return Status.HasValue ? (PollStatus)(Status.Value) : PollStatus.NotStarted;
			}
		}

		public IOrderedEnumerable<PollItem> SortedPollItems { get { return PollItems.OrderBy(p => p.SortOrder); } }

        public bool HasPollDocuments { get { return PollDocuments.Any(); } }

        /// <summary>
        /// A document counts as unread while it has no ViewDate.
        /// </summary>
        public int UnreadPollDocuments { get { return PollDocuments.Count(d => !d.ViewDate.HasValue); } }

        public bool HasUnreadPollDocuments { get { return UnreadPollDocuments > 0; } }

        /// <summary>
        /// True only when no poll document is unread and the poll's own ViewDate is unset.
        /// </summary>
        public bool ShowBadgeNew { get { return (!HasUnreadPollDocuments) && !ViewDate.HasValue; } }

        public IEnumerable<PollDocument> OrderedPollDocuments { get { return PollDocuments.OrderBy(p => p.SortOrder).ThenBy(p => p.Title); } }

        /// <summary>
        /// Comparing with true treats a null ShowInOverview as false.
        /// </summary>
        public bool AnyShowInOverview { get { return ShowInOverview == true || PollDocuments.Any(p => p.ShowInOverview == true); } }

        public override bool HasBookmarks { get { return BaseBookmarks.Any() || PollDocuments.Any(p => p.HasBookmarks); } }

        public bool IsSecretValue { get { return IsSecret == true; } }

		/// <summary>
		/// PollContent must be loaded here, because AnnotationData is read through it without a
		/// null check; an empty array counts as no annotations.
		/// </summary>
		public override bool HasAnnotations { get { return (BaseDocumentContent.AnnotationData != null && BaseDocumentContent.AnnotationData.Length > 0) || PollDocuments.Any(p => p.HasAnnotations); } }

		/// <summary>
		/// Only raises notifications and reloads no data.
		/// </summary>
		public override void Refresh()
		{
			OnPropertyChanged("UnreadDocuments");
			OnPropertyChanged("HasUnreadDocuments");
			OnPropertyChanged("HasNoUnreadDocuments");
		}

		public override DocumentContentBase BaseDocumentContent
		{
			get { return PollContent; }
		}

		private int _idPollContent;
		/// <summary>
		/// This column is the foreign key that the PollContent navigation property resolves
		/// through.
		/// </summary>
		[Column("idpollcontent")]
		public int IdPollContent
		{
			get { return _idPollContent; }
			set
			{
				if (_idPollContent == value) return;
				_idPollContent = value;
				OnPropertyChanged("IdPollContent");
			}
		}

		private PollContent _pollContent;
		[ForeignKey("idpollcontent")]
		public virtual PollContent PollContent
		{
			get { return _pollContent; }
			set
			{
				if (Equals(_pollContent, value)) return;
				_pollContent = value;
				// BaseDocumentContent returns PollContent, so it is notified as well.
				OnPropertyChanged("BaseDocumentContent");
				OnPropertyChanged("PollContent");
			}
		}
	}
}
