/*
 * Maps a row of the collaborationqueue table that records one operation entry: a required
 * operation name, an object type, an optional document id, a person GUID string and two flags. The
 * class holds data only and contains no processing logic. Every setter uses an ordinal or value
 * equality guard and calls OnPropertyChanged only when the value really changes.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using SQLite.CodeFirst;
using com.cyvotro.twelve.Windows.Data.Helper;
using com.cyvotro.twelve.Windows.Security;

namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    [Table("collaborationqueue")]
    public class CollaborationQueue : TwelveEntityBase
    {


        /// <summary>
        /// An SQLite autoincrement key only ever increases on insert, so ordering queue rows by Id
        /// follows the order in which they were inserted.
        /// </summary>
        [Column("idcollaborationqueue")]
        [Key]
        [Autoincrement]
        public override int Id
        {
            get { return _idcollaborationqueue; }
            set
            {
                if (_idcollaborationqueue == value) return;
                _idcollaborationqueue = value;
                OnPropertyChanged("Id");
            }
        }
        
        /// <summary>
        /// This is nullable, so an entry need not refer to a document. With no navigation property
        /// or foreign key attribute, the id is not tied to a collaborationdocument row here.
        /// </summary>
        [Column("idcollaborationdocument")]
        public int? IdCollaborationDocument
        {
            get { return _idcollaborationdocument; }
            set
            {
                if (Equals(_idcollaborationdocument, value)) return;
                _idcollaborationdocument = value;
                OnPropertyChanged("IdCollaborationDocument");
            }
        }

        
        /// <summary>
        /// The GUID is kept as a string and compared ordinally, so text that differs only in letter
        /// case still counts as a change.
        /// </summary>
        [Column("personidguid")]
        public string PersonIdGuid
        {
            get { return _personidguid; }
            set
            {
                if (string.Equals(_personidguid, value, StringComparison.Ordinal)) return;
                _personidguid = value;
                OnPropertyChanged("PersonIdGuid");
            }
        }
        
        /// <summary>
        /// Required makes Entity Framework validation reject a null or empty Operation on save, and
        /// code-first creation makes the column NOT NULL.
        /// </summary>
        [Column("operation")]
        [Required()]
        public string Operation
        {
            get { return _operation; }

            set
            {
                if (string.Equals(_operation, value, StringComparison.Ordinal)) return;
                _operation = value;
                OnPropertyChanged("Operation");
            }
        }
        
        /// <summary>
        /// Both flags start as false on a new entry, because bool fields default to false and the
        /// setters run only when a value is assigned.
        /// </summary>
        [Column("isautodeleteonsuccess")]
        public bool IsAutoDeleteOnSuccess
        {
            get { return _isautodeleteonsuccess; }
            set
            {
                if (_isautodeleteonsuccess == value) return;
                _isautodeleteonsuccess = value;
                OnPropertyChanged("IsAutoDeleteOnSuccess");
            }
        }

        [Column("transmissionerror")]
        public bool TransmissionError
        {
            get { return _transmissionerror; }
            set
            {
                if (_transmissionerror == value) return;
                _transmissionerror = value;
                OnPropertyChanged("TransmissionError");
            }
        }

        [Column("objecttype")]
        public string ObjectType
        {
            get { return _objecttype; }
            set
            {
                if (string.Equals(_objecttype, value, StringComparison.Ordinal)) return;
                _objecttype = value;
                OnPropertyChanged("ObjectType");
            }
        }
        
        private int _idcollaborationqueue;
        
        private int? _idcollaborationdocument;

        
        private string _personidguid;
        
        private string _operation;

        
        private bool _isautodeleteonsuccess;
        
        private bool _transmissionerror;
        
        private string _objecttype;
    }
}
