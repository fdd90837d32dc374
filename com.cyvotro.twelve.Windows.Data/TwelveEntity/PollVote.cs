/*
 * Maps one person's vote on one poll item to the pollvote table. It stores keys to the item, the
 * poll and the person beside their navigations, plus the decision string, a comment and two dates.
 * Each setter compares first and raises a notification only for its own property on a real change.
 * PollItem reads Decision to count results, but nothing here notifies the owning PollItem. Its
 * computed tallies therefore do not announce that a vote has changed.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System;

namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    [Table("pollvote")]
    public class PollVote : TwelveEntityBase
    {
        #region Private Members

        private Int32 _id;
        private Int32 _spId;
        private Int32 _idPollItem;
        private Int32 _idPoll;
        private Int32 _idPerson;
        private String _decision;
        private Nullable<DateTime> _decisionDate;
        private String _comment;
        private Nullable<DateTime> _transferDate;

        #endregion // Private Members
        #region Interface
        
        /// <summary>
        /// Because of DatabaseGeneratedOption.None, the caller supplies the key, and it must be
        /// unique in the table.
        /// </summary>
        [Key]
        [Column("idpollvote")]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public override Int32 Id
        {
            get { return _id; }
            set
            {
                if (_id == value)
                    return;
                _id = value;
                OnPropertyChanged("Id");
            }
        }
        
        [Column("spid")]
        public Int32 SpId
        {
            get { return _spId; }
            set
            {
                if (_spId == value)
                    return;
                _spId = value;
                OnPropertyChanged("SpId");
            }
        }
        
        [Column("idpollitem")]
        public Int32 IdPollItem
        {
            get { return _idPollItem; }
            set
            {
                if (_idPollItem == value)
                    return;
                _idPollItem = value;
                OnPropertyChanged("IdPollItem");
            }
        }
        
        /// <summary>
        /// Stored independently of IdPollItem. No code in this class checks it against the owning
        /// item's IdPoll.
        /// </summary>
        [Column("idpoll")]
        public Int32 IdPoll
        {
            get { return _idPoll; }
            set
            {
                if (_idPoll == value)
                    return;
                _idPoll = value;
                OnPropertyChanged("IdPoll");
            }
        }
        
        [Column("idperson")]
        public Int32 IdPerson
        {
            get { return _idPerson; }
            set
            {
                if (_idPerson == value)
                    return;
                _idPerson = value;
                OnPropertyChanged("IdPerson");
            }
        }
        
        /// <summary>
        /// PollItem recognises exactly "yes", "no" and "abstention", case-sensitive. Any other
        /// value, including null, puts this vote into its no-vote group.
        /// </summary>
        [Column("decision")]
        public String Decision
        {
            get { return _decision; }
            set
            {
                if (string.Equals(_decision, value, StringComparison.Ordinal))
                    return;
                _decision = value;
                OnPropertyChanged("Decision");
            }
        }
        
        [Column("decisiondate")]
        public Nullable<DateTime> DecisionDate
        {
            get { return _decisionDate; }
            set
            {
                // Equals on boxed nullable DateTime values compares the values, so assigning the
                // same instant again raises nothing.
                if (Equals(_decisionDate, value))
                    return;
                _decisionDate = value;
                OnPropertyChanged("DecisionDate");
            }
        }
        
        [Column("comment")]
        public String Comment
        {
            get { return _comment; }
            set
            {
                if (string.Equals(_comment, value, StringComparison.Ordinal))
                    return;
                _comment = value;
                OnPropertyChanged("Comment");
            }
        }
        
        [Column("transferdate")]
        public Nullable<DateTime> TransferDate
        {
            get { return _transferDate; }
            set
            {
                if (Equals(_transferDate, value))
                    return;
                _transferDate = value;
                OnPropertyChanged("TransferDate");
            }
        }

        /// <summary>
        /// PollItem sorts its vote lists by Person.SortOrder, so this navigation must be loaded for
        /// votes that fall into the yes, no or abstention lists.
        /// </summary>
        [ForeignKey("idperson")]
        public virtual Person Person
        {
            get { return _person; }
            set
            {
                if (Equals(_person, value))
                    return;
                _person = value;
                OnPropertyChanged("Person");
            }
        }
        private Person _person;

        /// <summary>
        /// Its setter notifies only this vote, unlike PollItem.Poll, which also announces the
        /// computed results.
        /// </summary>
        [ForeignKey("idpoll")]
        public virtual Poll Poll
        {
            get { return _poll; }
            set
            {
                if (Equals(_poll, value))
                    return;
                _poll = value;
                OnPropertyChanged("Poll");
            }
        }
        private Poll _poll;

        /// <summary>
        /// Back-reference to the item whose PollVotes collection lists this vote. Setting it does
        /// not add the vote to that collection.
        /// </summary>
        [ForeignKey("idpollitem")]
        public virtual PollItem PollItem
        {
            get { return _pollItem; }
            set
            {
                if (Equals(_pollItem, value))
                    return;
                _pollItem = value;
                OnPropertyChanged("PollItem");
            }
        }
        private PollItem _pollItem;

        #endregion // Interface
    }
}
