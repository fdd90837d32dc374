/*
 * Adds synchronization columns to DocumentBase: a sync-back date and a due date, a comment, and
 * three indexed flags for pending send-back, read state and transmission error. Each setter
 * compares the new value with the stored field first and calls OnPropertyChanged only when they
 * differ, so assigning the same value twice raises nothing. The three flags carry Index
 * attributes, so queries that filter on them can use database indexes.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    
    public abstract class SynchronizableDocumentBase : DocumentBase
    {
        #region Attributes
        private DateTime? _SyncBackDate;

        private DateTime? _DueDate;

        private string _Comment;

        private bool _NeedsSendBack;

        private bool _IsRead;

        private bool _TransmissionError;
        #endregion


        #region Properties

        [Column("syncbackdate")]
        public DateTime? SyncBackDate
        {
            get { return _SyncBackDate; }
            set
            {
                // Nullable.Equals counts two nulls as equal and compares the dates when both have
                // values, so going from null to a date counts as a change.
                if (Nullable.Equals(_SyncBackDate, value))
                {
                    return;
                }
                _SyncBackDate = value;
                OnPropertyChanged("SyncBackDate");
            }
        }

        /// <summary>
        /// The property is named DueDate but maps to the taskduedate column.
        /// </summary>
        [Column("taskduedate")]
        public DateTime? DueDate
        {
            get { return _DueDate; }
            set
            {
                if (Nullable.Equals(_DueDate, value))
                {
                    return;
                }
                _DueDate = value;
                OnPropertyChanged("DueDate");
            }
        }

        [Column("comment")]
        public string Comment
        {
            get { return _Comment; }
            set
            {
                // Ordinal comparison is case-sensitive, so changing "a" to "A" notifies, and null
                // against an empty string also counts as a change.
                if (string.Equals(_Comment, value, StringComparison.Ordinal))
                {
                    return;
                }
                _Comment = value;
                OnPropertyChanged("Comment");
            }
        }

        [Index]
        [Column("needssendback")]
        public bool NeedsSendBack
        {
            get { return _NeedsSendBack; }
            set
            {
                if (_NeedsSendBack == value)
                {
                    return;
                }
                _NeedsSendBack = value;
                OnPropertyChanged("NeedsSendBack");
            }
        }

        [Column("isread")]
        [Index]
        public bool IsRead
        {
            get { return _IsRead; }
            set
            {
                if (_IsRead == value)
                {
                    return;
                }
                _IsRead = value;
                OnPropertyChanged("IsRead");
            }
        }

        [Index]
        [Column("transmissionerror")]
        public bool TransmissionError
        {
            get { return _TransmissionError; }
            set
            {
                if (_TransmissionError == value)
                {
                    return;
                }
                _TransmissionError = value;
                OnPropertyChanged("TransmissionError");
            }
        }
        #endregion


    }
}
