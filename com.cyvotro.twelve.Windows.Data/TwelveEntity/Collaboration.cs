/*
 * Maps a collaboration row that links one CollaborationDocument, by IdCollaborationDocument, to an
 * optional recipient Person and an optional answer document. The row also carries a sync
 * timestamp, an origin table name and id, and an indexed GUID string. Each scalar id is paired
 * with a virtual navigation property of the matching type, so Entity Framework can load the
 * related entity through a proxy. These setters never copy an id into its navigation property or
 * back. Every setter returns without calling OnPropertyChanged when the new value equals the
 * stored one.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using SQLite.CodeFirst;


using com.cyvotro.twelve.Windows.Security;

namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    [Table("collaboration")]
    public class Collaboration : TwelveEntityBase
    {


        /// <summary>
        /// Autoincrement comes from SQLite.CodeFirst and makes SQLite generate the key on insert,
        /// so a new row can leave Id at zero until it is saved.
        /// </summary>
        [Column("idcollaboration")]
        [Key]
        [Autoincrement]
        public override int Id
        {
            get { return _idcollaboration; }
            set
            {
                if (_idcollaboration == value) return;
                _idcollaboration = value;
                OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// This is a non-nullable int, so every collaboration references a document. Unlike the
        /// recipient and answer ids, it cannot be left empty.
        /// </summary>
        [Column("idcollaborationdocument")]
        public int IdCollaborationDocument
        {
            get { return _idCollaborationDocument; }
            set
            {
                if (_idCollaborationDocument == value) return;
                _idCollaborationDocument = value;
                OnPropertyChanged("IdCollaborationDocument");
            }
        }

        
        [Column("idrecipientperson")]
        public int? IdRecipientPerson
        {
            get { return _idrecipientperson; }
            set
            {
                // Equals on int? boxes both values and compares them. Null against null counts as
                // equal, so clearing an already empty id raises nothing.
                if (Equals(_idrecipientperson, value)) return;
                _idrecipientperson = value;
                OnPropertyChanged("IdRecipientPerson");
            }
        }

        [Column("syncdate")]
        public DateTime? SyncDate
        {
            get { return _syncDate; }
            set
            {
                // The lifted == on DateTime? treats two nulls as equal and a null against a date
                // as different. When both have values, it compares ticks.
                if (_syncDate == value) return;
                _syncDate = value;
                OnPropertyChanged("SyncDate");
            }
        }

        [Column("origintable")]
        public string OriginTable
        {
            get { return _originTable; }
            set
            {
                if (String.Equals(_originTable, value, StringComparison.Ordinal)) return;
                _originTable = value;
                OnPropertyChanged("OriginTable");
            }
        }

        [Column("idorigintable")]
        public int? IdOriginTable
        {
            get { return _idOriginTable; }
            set
            {
                if (_idOriginTable == value) return;
                _idOriginTable = value;
                OnPropertyChanged("IdOriginTable");
            }
        }


        /// <summary>
        /// Index() from SQLite.CodeFirst creates an index on this column so that lookups by GUID
        /// avoid a table scan. As declared, the index does not reject duplicate values.
        /// </summary>
        [Column("collaborationguid"), Index()]
        public string CollaborationGuid
        {
            get { return _collaborationGuid; }
            set
            {
                // String == is ordinal, which matches the explicit ordinal comparison used for
                // OriginTable.
                if (_collaborationGuid == value) return;
                _collaborationGuid = value;
                OnPropertyChanged("CollaborationGuid");
            }
        }


        /// <summary>
        /// Virtual navigation properties let Entity Framework substitute a lazy-loading proxy.
        /// Equals here uses the entity's own equality, which is reference equality unless
        /// TwelveEntityBase overrides it.
        /// </summary>
        [ForeignKey("idcollaborationdocument")]
        public virtual CollaborationDocument CollaborationDocument
        {
            get { return _collaborationDocument; }
            set
            {
                if (Equals(_collaborationDocument, value)) return;
                _collaborationDocument = value;
                OnPropertyChanged("CollaborationDocument");
            }
        }

        [ForeignKey("idrecipientperson")]
        public virtual Person RecipientPerson
        {
            get { return _recipientPerson; }
            set
            {
                if (Equals(_recipientPerson, value)) return;
                _recipientPerson = value;
                OnPropertyChanged("RecipientPerson");
            }
        }

        
        [Column("idanswer")]
        public int? IdAnswer
        {
            get { return _idAnswer; }
            set
            {
                if (Equals(_idAnswer, value)) return;
                _idAnswer = value;
                OnPropertyChanged("IdAnswer");
            }
        }
        
        /// <summary>
        /// The answer is itself a CollaborationDocument row, referenced by IdAnswer.
        /// CollaborationDocument.Answers gathers these from its Collaborations collection.
        /// </summary>
        [ForeignKey("idanswer")]
        public virtual CollaborationDocument Answer
        {
            get { return _answer; }
            set
            {
                if (Equals(_answer, value))
                {
                    return;
                }
                _answer = value;
                OnPropertyChanged("Answer");
            }
        }
        
        private int _idcollaboration;
        
        private int _idCollaborationDocument;
        
        private int? _idrecipientperson;

        
        private DateTime? _syncDate;
        
        private string _originTable;
        
        private int? _idOriginTable;
        
        private string _collaborationGuid;

        private CollaborationDocument _collaborationDocument;

        private Person _recipientPerson;
        
        private int? _idAnswer;

        private CollaborationDocument _answer;
    }
}
