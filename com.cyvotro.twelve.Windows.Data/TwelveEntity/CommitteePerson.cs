/*
 * Maps one row of the committeeperson table, linking a committee to a person with a role, a
 * display order, a constitution flag and a task permission string. Every setter compares the new
 * value with the stored one and returns early if they match, so OnPropertyChanged from
 * TwelveEntityBase fires only on real changes. Committee reads these rows: ConstitutionPeople
 * filters and sorts them by ShowInConstitution and SortOrder, and ProjectTaskPermission picks the
 * row whose IdPerson matches the current person and reads its TaskPermission.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    /// <summary>
    /// Model class for committeeperson table.
    /// </summary>
    [Table("committeeperson")]
    public class CommitteePerson : TwelveEntityBase
    {
        /// <summary>
        /// Class constructor.
        /// </summary>
        public CommitteePerson()
        {
        }

        #region Properties

        /// <summary>
        /// The key comes from idcommitteemember and is marked DatabaseGeneratedOption.None, so the
        /// database does not generate it and the caller must assign it before the row is inserted.
        /// </summary>
        private int _id;

        /// <summary>
        /// Gets or sets the Id value.
        /// </summary>
        [Key, Column("idcommitteemember"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public override int Id
        {
            get { return _id; }
            set
            {
                if (_id == value)
                {
                    return;
                }

                _id = value;
                OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// This holds the same idcommittee column that the Committee navigation property names in
        /// its ForeignKey attribute.
        /// </summary>
        private int _idCommittee;

        /// <summary>
        /// Gets or sets the IdCommittee value.
        /// </summary>
        [Column("idcommittee")]
        public int IdCommittee
        {
            get { return _idCommittee; }
            set
            {
                if (_idCommittee == value)
                {
                    return;
                }

                _idCommittee = value;
                OnPropertyChanged("IdCommittee");
            }
        }

        /// <summary>
        /// Committee.ProjectTaskPermission matches this value against the current person's Id with
        /// FirstOrDefault, so if one person has several rows in a committee, only the first one
        /// found is used.
        /// </summary>
        private int _idPerson;

        /// <summary>
        /// Gets or sets the IdPerson value.
        /// </summary>
        [Column("idperson")]
        public int IdPerson
        {
            get { return _idPerson; }
            set
            {
                if (_idPerson == value) { return; }
                _idPerson = value;
                OnPropertyChanged("IdPerson");
            }
        }

        private string _committeeRole;

        /// <summary>
        /// Gets or sets the CommitteeRole value.
        /// </summary>
        [Column("committeerole")]
        public string CommitteeRole
        {
            get { return _committeeRole; }
            set
            {
                if (string.Equals(_committeeRole, value, StringComparison.Ordinal))
                {
                    return;
                }

                _committeeRole = value;
                OnPropertyChanged("CommitteeRole");
            }
        }

        /// <summary>
        /// Committee.ConstitutionPeople orders by this value, and in LINQ to Objects an ascending
        /// OrderBy puts null before any number, so an unsorted member is listed first.
        /// </summary>
        private int? _sortOrder;

        /// <summary>
        /// Gets or sets the SortOrder value.
        /// </summary>
        [Index, Column("sortorder")]
        public int? SortOrder
        {
            get { return _sortOrder; }
            set
            {
                // Nullable.Equals treats two nulls as equal, so setting null over null raises no
                // notification.
                if (Nullable.Equals(_sortOrder, value))
                {
                    return;
                }

                _sortOrder = value;
                OnPropertyChanged("SortOrder");
            }
        }

        /// <summary>
        /// Committee.ConstitutionPeople keeps only rows where this is exactly true, so both null
        /// and false hide the member.
        /// </summary>
        private bool? _showInConstitution;

        /// <summary>
        /// Gets or sets the ShowInConstitution value.
        /// </summary>
        [Index, Column("showinconstitution")]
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

        private Committee _committee;

        /// <summary>
        /// Gets or sets the Committee value.
        /// </summary>
        [ForeignKey("idcommittee")]
        public virtual Committee Committee
        {
            get { return _committee; }
            set
            {
                if (Equals(_committee, value))
                {
                    return;
                }

                _committee = value;
                OnPropertyChanged("Committee");
            }
        }

        private Person _person;

        /// <summary>
        /// Gets or sets the Person value.
        /// </summary>
        [ForeignKey("idperson")]
        public virtual Person Person
        {
            get { return _person; }
            set
            {
                if (Equals(_person,value )){
                    return;
                }

                _person = value;
                OnPropertyChanged("Person");
            }
        }

        /// <summary>
        /// Committee checks this string with case-sensitive Contains for "Read", "Write", "Create"
        /// and "Delete", and only when the task management module is enabled. For example,
        /// "Read,Write" grants read and write but not create or delete, and null counts as an empty
        /// string.
        /// </summary>
        private string _taskPermission;

        /// <summary>
        /// Gets or sets the project task permissions value.
        /// </summary>
        [Column("taskpermission")]
        public string TaskPermission
        {
            get { return _taskPermission; }
            set
            {
                if (string.Equals(_taskPermission, value, StringComparison.Ordinal))
                {
                    return;
                }

                // Only "TaskPermission" is raised here. Committee's HasProjectTaskPermission
                // properties are re-notified only when its whole CommitteePeople collection is
                // replaced.
                _taskPermission = value;
                OnPropertyChanged("TaskPermission");
            }
        }

        #endregion
    }
}
