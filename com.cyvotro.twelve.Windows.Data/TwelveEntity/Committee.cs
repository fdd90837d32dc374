using com.cyvotro.twelve.Windows.Data.Helper;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Collections.Generic;

namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    /// <summary>
    /// Model class for committee table.
    /// </summary>
    [Table("committee")]
    public class Committee : TwelveEntityBase
    {
        /// <summary>
        /// Class constructor.
        /// </summary>
        public Committee()
        {
            // Collections start empty so that ConstitutionPeople and ProjectTaskPermission can
            // enumerate CommitteePeople without a null check on a new committee.
            this.CommitteePeople = new HashSet<CommitteePerson>();
            Meetings = new HashSet<Meeting>();
            Polls = new HashSet<Poll>();
            ProjectTasks = new HashSet<ProjectTask>();
        }

        #region Properties

        /// <summary>
        /// Keys come from outside, not from the database, because the Id column is marked
        /// DatabaseGeneratedOption.None.
        /// </summary>
        private int _id;

        /// <summary>
        /// Gets or sets the Id value.
        /// </summary>
        [Key, Column("idcommittee"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public override int Id
        {
            get { return _id; }
            set
            {
                // Assigning the same value raises no PropertyChanged, so bound screens only
                // refresh on a real change.
                if (_id == value)
                {
                    return;
                }

                _id = value;
                OnPropertyChanged("Id");
            }
        }

        private string _committeeName;

        /// <summary>
        /// Gets or sets the CommitteeName value.
        /// </summary>
        [Column("committeename")]
        public string CommitteeName
        {
            get { return _committeeName; }
            set
            {
                // The comparison is ordinal and case-sensitive, so a change of letter case counts
                // as a change and raises PropertyChanged.
                if (string.Equals(_committeeName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _committeeName = value;
                OnPropertyChanged("CommitteeName");
            }
        }

        private string _committeeShort;

        /// <summary>
        /// Gets or sets the CommitteeShort value.
        /// </summary>
        [Column("committeeshort")]
        public string CommitteeShort
        {
            get { return _committeeShort; }
            set
            {
                if (string.Equals(_committeeShort, value, StringComparison.Ordinal))
                {
                    return;
                }

                _committeeShort = value;
                OnPropertyChanged("CommitteeShort");
            }
        }

        private int? _sortOrder;

        /// <summary>
        /// Gets or sets the SortOrder value.
        /// </summary>
        [Column("sortorder")]
        public int? SortOrder
        {
            get { return _sortOrder; }
            set
            {
                if (Nullable.Equals(_sortOrder, value))
                {
                    return;
                }

                _sortOrder = value;
                OnPropertyChanged("SortOrder");
            }
        }

        private string _backgroundColor;

        /// <summary>
        /// Gets or sets the BackgroundColor value.
        /// </summary>
        [Column("backgroundcolor")]
        public string BackgroundColor
        {
            get { return _backgroundColor; }
            set
            {
                if (string.Equals(_backgroundColor, value, StringComparison.Ordinal))
                {
                    return;
                }

                _backgroundColor = value;
                OnPropertyChanged("BackgroundColor");
            }
        }

        private string _textColor;

        /// <summary>
        /// Gets or sets the TextColor value.
        /// </summary>
        [Column("textcolor")]
        public string TextColor
        {
            get { return _textColor; }
            set
            {
                if (string.Equals(_textColor, value, StringComparison.Ordinal))
                {
                    return;
                }

                _textColor = value;
                OnPropertyChanged("TextColor");
            }
        }

        private bool? _showInConstitution;

        /// <summary>
        /// Gets or sets the ShowInConstitution value.
        /// </summary>
        [Column("showinconstitution")]
        public bool? ShowInConstitution
        {
            get { return _showInConstitution; }
            set
            {
                if (Nullable.Equals(_showInConstitution, value))
                {
                    return;
                }

                _showInConstitution = value;
                OnPropertyChanged("ShowInConstitution");
            }
        }

        private byte[] _committeeIcon;

        /// <summary>
        /// Gets or sets the CommitteeIcon value.
        /// </summary>
        [Column("committeeicon")]
        public byte[] CommitteeIcon
        {
            get { return _committeeIcon; }
            set
            {
                // Equals on a byte array compares references, so assigning a new array with
                // identical bytes still raises PropertyChanged.
                if (Equals(_committeeIcon, value))
                {
                    return;
                }

                _committeeIcon = value;
                OnPropertyChanged("CommitteeIcon");
            }
        }

        private ICollection<CommitteePerson> _committeePeople;

        /// <summary>
        /// Gets or sets the CommitteePeople value.
        /// </summary>
        public virtual ICollection<CommitteePerson> CommitteePeople
        {
            get { return _committeePeople; }
            set
            {
                // Only replacing the collection raises these notifications; adding or removing
                // members inside the existing collection does not.
                if (Equals(_committeePeople, value))
                {
                    return;
                }

                _committeePeople = value;

                // Every property derived from CommitteePeople is announced here, because none of
                // them has a setter of its own that could notify.
                OnPropertyChanged("ConstitutionPeople");

                OnPropertyChanged("ProjectTaskPermission");
                OnPropertyChanged("HasProjectTaskPermissionRead");
                OnPropertyChanged("HasProjectTaskPermissionWrite");
                OnPropertyChanged("HasProjectTaskPermissionCreate");
                OnPropertyChanged("HasProjectTaskPermissionDelete");

                // The collection itself is announced last, after all values derived from it.
                OnPropertyChanged("CommitteePeople");
            }
        }

        private ICollection<Meeting> _committeeMeetings;

        /// <summary>
        /// Gets or sets the Meetings value.
        /// </summary>
        public virtual ICollection<Meeting> Meetings
        {
            get { return _committeeMeetings; }
            set
            {
                if (Equals(_committeeMeetings, value))
                {
                    return;
                }

                _committeeMeetings = value;
                OnPropertyChanged("Meetings");
            }
        }

        private ICollection<Poll> _polls;

        /// <summary>
        /// Gets or sets the Polls value.
        /// </summary>
        public virtual ICollection<Poll> Polls
        {
            get { return _polls; }
            set
            {
                if (Equals(_polls, value))
                {
                    return;
                }

                _polls = value;
                OnPropertyChanged("Polls");
            }
        }

        private ICollection<ProjectTask> _tasks;

        /// <summary>
        /// Gets or sets the ProjectTasks value.
        /// </summary>
        public virtual ICollection<ProjectTask> ProjectTasks
        {
            get { return _tasks; }
            set
            {
                if (Equals(_tasks, value))
                {
                    return;
                }

                _tasks = value;
                OnPropertyChanged("ProjectTasks");
            }
        }

        /// <summary>
        /// Returns all entries in CommitteePeople, where ShowInConstitution is true, ordered by SortOrder.
        /// </summary>
        public IEnumerable<CommitteePerson> ConstitutionPeople
        {
            get
            {
                // Members whose ShowInConstitution is null or false are left out. In OrderBy, null
                // SortOrder values sort before any number, so members without an order come first.
                return CommitteePeople.Where(cp => cp.ShowInConstitution == true).OrderBy(cp => cp.SortOrder);
            }
        }

        /// <summary>
        /// Returns the TaskPermission of the current Person. If no permission is granted, an empty string will be returned.
        /// </summary>
        public string ProjectTaskPermission
        {
            get
            {
                // TwelveDataLayer.Instance.CurrentPerson must be set before this is read,
                // otherwise this line throws. Only the first membership entry for the current
                // person is used.
                var entry = CommitteePeople.FirstOrDefault(p => p.IdPerson == TwelveDataLayer.Instance.CurrentPerson.Id);
                // A missing membership and a null TaskPermission both give an empty string, so the
                // Contains checks below are never called on null.
                return entry == null ? "" : entry.TaskPermission ?? "";
            }
        }

        /// <summary>
        /// Returns whether user has permission to read tasks of committee
        /// </summary>
        public bool HasProjectTaskPermissionRead
        {
            // Contains is a case-sensitive substring test on the whole permission text. For
            // example, "Read,Write" grants Read and Write but not Create, and "read" grants
            // nothing. When the task management module is off, this returns false whatever the
            // permission text says.
            get { return SystemParameters.Instance.UseModuleTaskManagement && this.ProjectTaskPermission.Contains("Read"); }
        }

        /// <summary>
        /// Returns whether user has permission to write tasks of committee
        /// </summary>
        public bool HasProjectTaskPermissionWrite
        {
            get { return SystemParameters.Instance.UseModuleTaskManagement && this.ProjectTaskPermission.Contains("Write"); }
        }

        /// <summary>
        /// Returns whether user has permission to create new tasks for the committee
        /// </summary>
        public bool HasProjectTaskPermissionCreate
        {
            get { return SystemParameters.Instance.UseModuleTaskManagement && this.ProjectTaskPermission.Contains("Create"); }
        }

        /// <summary>
        /// Returns whether user has permission to delete tasks of committee
        /// </summary>
        public bool HasProjectTaskPermissionDelete
        {
            get { return SystemParameters.Instance.UseModuleTaskManagement && this.ProjectTaskPermission.Contains("Delete"); }
        }
        #endregion
    }
}
