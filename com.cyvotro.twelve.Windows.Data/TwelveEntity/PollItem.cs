/*
 * Maps one question of a poll to the pollitem table, together with its votes and a minimum
 * participation in percent. Stored properties raise a change notification only when the new value
 * really differs. The results (participation, validity, decision and the vote lists) are computed
 * again on every read from PollVotes and Poll. That is why the setters of MinimumVotesInPercent,
 * Poll and PollVotes also announce each computed property that reads them. Decision builds on
 * Validity, and Validity compares the two percentage properties.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using System;
using System.Collections.Generic;
using System.Linq;
using com.cyvotro.twelve.Windows.Common.Enums;

namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    [Table("pollitem")]
    public class PollItem : TwelveEntityBase
    {
        #region Private Members

        private Int32 _id;
        private Int32 _idPoll;
        private String _question;
        private String _detail;
        private Nullable<Int32> _minimumVotesInPercent;
        private Nullable<Int32> _sortOrder;

        #endregion // Private Members

        #region Ctor

        /// <summary>
        /// Starts with an empty vote set so the counting properties work on a new item. Assigning
        /// through the property also raises its notifications.
        /// </summary>
        public PollItem()
        {
            PollVotes = new HashSet<PollVote>();
        }

        #endregion // Ctor

        #region Interface

        /// <summary>
        /// DatabaseGeneratedOption.None means the database does not create the key, so the caller
        /// must assign a distinct Id before saving.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Column("idpollitem")]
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

        [Column("question")]
        public String Question
        {
            get { return _question; }
            set
            {
                // Ordinal comparison treats a change of case as a change, and assigning null over
                // null raises nothing.
                if (string.Equals(_question, value, StringComparison.Ordinal))
                    return;
                _question = value;
                OnPropertyChanged("Question");
            }
        }

        [Column("detail")]
        public String Detail
        {
            get { return _detail; }
            set
            {
                if (string.Equals(_detail, value, StringComparison.Ordinal))
                    return;
                _detail = value;
                OnPropertyChanged("Detail");
            }
        }

        [Column("minimumvotesinpercent")]
        public Nullable<Int32> MinimumVotesInPercent
        {
            get { return _minimumVotesInPercent; }
            set
            {
                // Equals on two boxed nullables compares their values, so null to null and 40 to
                // 40 both return early.
                if (Equals(_minimumVotesInPercent, value))
                    return;
                _minimumVotesInPercent = value;
                // RequiredVotesInPercent, Validity and Decision all read this value, so their
                // bindings are told to refresh before the property itself.
                OnPropertyChanged("RequiredVotesInPercent");
                OnPropertyChanged("Validity");
                OnPropertyChanged("Decision");
                OnPropertyChanged("MinimumVotesInPercent");
            }
        }

        /// <summary>
        /// Returns a fraction, not a percent: a minimum of 50 gives 0.5. A null minimum stays null
        /// through the lifted division.
        /// </summary>
        public Nullable<Double> RequiredVotesInPercent
        {
            get
            {
                return MinimumVotesInPercent / 100.0;
            }
        }

        public Nullable<Double> ParticipatedVotesInPercent
        {
            get
            {
                // The Decision checks are exact and case-sensitive. Example: 3 of 4 votes are yes,
                // no or abstention, so the result is 3 / 4.0 = 0.75. The result always has a
                // value. With no votes, 0 / 0.0 gives NaN, which makes every comparison in
                // Validity false.
                return PollVotes.Count(v => v.Decision == "yes" || v.Decision == "no" || v.Decision == "abstention") / (Double)PollVotes.Count;
            }
        }

        /// <summary>
        /// Reads Poll.PollStatus, so Poll must be set. Example with a minimum of 50: while the poll
        /// runs, 0.25 &lt; 0.5 gives NotValidYet and 0.75 gives Valid. After the poll has ended,
        /// 0.25 gives NotValid. A null minimum makes both lifted comparisons false, so the result
        /// is NotValid.
        /// </summary>
        public PollItemValidity Validity
        {
            get
            {
                // Nicht-gültig, wenn die "Stimmenmindestzahl" noch nicht erreicht ist und die Abstimmung nicht beendet ist.
                if (Poll.PollStatus != PollStatus.Ended)
                    if (ParticipatedVotesInPercent < RequiredVotesInPercent && ParticipatedVotesInPercent.HasValue && RequiredVotesInPercent.HasValue)
                        return PollItemValidity.NotValidYet;

                // Gültig, wenn die "Stimmenmindestzahl" erreicht wurde.
                if (ParticipatedVotesInPercent >= RequiredVotesInPercent)
                    return PollItemValidity.Valid;

                // Nicht-gültig, in jedem anderen Fall.
                return PollItemValidity.NotValid;
            }
        }

        /// <summary>
        /// Example: the poll has ended, the minimum is 50, and the 4 votes are 2 yes, 1 no and 1
        /// with no recognised Decision. Participation is 0.75, so Validity is Valid, and 2 &gt; 1
        /// gives Yes. Abstentions count toward participation but not toward the outcome.
        /// </summary>
        public Common.Enums.PollItemDecision Decision
        {
            get
            {
                // Wenn die Abstimmung noch nicht abgeschlossen ist.
                if (Poll.PollStatus != PollStatus.Ended)
                    return Common.Enums.PollItemDecision.OnGoing;

                // Wenn die "Stimmenmindestzahl" nicht erreicht wurde.
                if (Validity == PollItemValidity.NotValid)
                    return Common.Enums.PollItemDecision.NotValid;

                // Ermitteln der JA- und NEIN-Stimmen.
                var numberOfYesVotes   = YesPollVotes. Count();
                var numberOfNoVotes    = NoPollVotes.  Count();

                // Berechnen des Ergebnisses.
                if (numberOfYesVotes > numberOfNoVotes)
                    return Common.Enums.PollItemDecision.Yes;
                // A tie gives Undecided, including 0 yes against 0 no when only abstentions were
                // cast.
                if (numberOfYesVotes == numberOfNoVotes)
                    return Common.Enums.PollItemDecision.Undecided;
                if (numberOfYesVotes < numberOfNoVotes)
                    return Common.Enums.PollItemDecision.No;
                
                return Common.Enums.PollItemDecision.OnGoing;
            }
        }

        /// <summary>
        /// The Index attribute adds a non-unique index. Lifted == treats null and null as equal, so
        /// no event is raised.
        /// </summary>
        [Column("sortorder")]
        [Index]
        public Nullable<Int32> SortOrder
        {
            get { return _sortOrder; }
            set
            {
                if (_sortOrder == value)
                    return;
                _sortOrder = value;
                OnPropertyChanged("SortOrder");
            }
        }

        /// <summary>
        /// Validity and Decision dereference this navigation, so they need it loaded. That is why
        /// they are announced whenever it is replaced.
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
                OnPropertyChanged("Validity");
                OnPropertyChanged("Decision");
                OnPropertyChanged("Poll");
            }
        }
        private Poll _poll;

        /// <summary>
        /// Only replacing the whole collection raises these notifications. Adding a vote to the
        /// existing set, or removing one, raises nothing from this class.
        /// </summary>
        public virtual ICollection<PollVote> PollVotes
        {
            get { return _pollVotes; }
            set
            {
                if (Equals(_pollVotes, value))
                    return;
                _pollVotes = value;
                OnPropertyChanged("ParticipatedVotesInPercent");
                OnPropertyChanged("Validity");
                OnPropertyChanged("Decision");
                OnPropertyChanged("YesPollVotes");
                OnPropertyChanged("NoPollVotes");
                OnPropertyChanged("AbstentionPollVotes");
                OnPropertyChanged("NoVotePollVotes");
                OnPropertyChanged("PersonalVote");
                OnPropertyChanged("PollVotes");
            }
        }
        private ICollection<PollVote> _pollVotes;

        public IEnumerable<PollVote> YesPollVotes
        {
            // Deferred query that is evaluated again on every enumeration. Sorting reads
            // Person.SortOrder, so each yes vote needs its Person loaded.
            get { return PollVotes.Where(v => v.Decision == "yes").OrderBy(v => v.Person.SortOrder); }
        }

        public IEnumerable<PollVote> NoPollVotes
        {
            get { return PollVotes.Where(v => v.Decision == "no").OrderBy(v => v.Person.SortOrder); }
        }

        public IEnumerable<PollVote> AbstentionPollVotes
        {
            get { return PollVotes.Where(v => v.Decision == "abstention").OrderBy(v => v.Person.SortOrder); }
        }

        public IEnumerable<PollVote> NoVotePollVotes
        {
            // This group holds every Decision outside the three recognised strings, including
            // null. The ?. lets votes without a loaded Person through the sort.
            get { return PollVotes.Where(v => v.Decision != "yes" && v.Decision != "no" && v.Decision != "abstention").OrderBy(v => v.Person?.SortOrder); }
        }

        public PollVote PersonalVote
        {
            get
            {
                // Returns the current person's vote, the first match if there are several, or null
                // if there is none. Needs TwelveDataLayer.Instance.CurrentPerson to be set.
                return PollVotes.FirstOrDefault(v => v.IdPerson == TwelveDataLayer.Instance.CurrentPerson.Id);
            }
        }

        #endregion // Interface
    }
}
