/*
 * Maps a signature document to the signaturedocument table and plugs it into
 * SynchronizableDocumentBase. It does this by overriding the base's bookmark, content, label,
 * information and search date members. The two base-typed members simply return this class's typed
 * navigations. Because of that, the setters of those navigations also raise the base member's
 * name, so bindings to either one refresh. Information is always empty and SearchDate is always
 * null for this type.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using System;
using System.Collections.Generic;
using com.cyvotro.twelve.Windows.Data.Helper;

namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    [Table("signaturedocument")]
    public class SignatureDocument : SynchronizableDocumentBase
    {
        #region Private Members

        private Int32 _id;

        #endregion // Private Members

        #region Ctor

        public SignatureDocument()
        {
            // Gives a new document an empty bookmark set, so BaseBookmarks is non-null before
            // anything is loaded.
            Bookmarks = new HashSet<Bookmark>();
        }

        #endregion // Ctor

        #region Interface

        /// <summary>
        /// DatabaseGeneratedOption.None leaves key assignment to the caller.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Column("idsignaturedocument")]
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

        public virtual ICollection<Bookmark> Bookmarks
        {
            get { return _bookmarks; }
            set
            {
                if (Equals(_bookmarks, value))
                    return;
                _bookmarks = value;
                // BaseBookmarks returns this same collection, so its listeners are told before the
                // property itself.
                OnPropertyChanged("BaseBookmarks");
                OnPropertyChanged("Bookmarks");
            }
        }
        private ICollection<Bookmark> _bookmarks;

        /// <summary>
        /// Exposes the typed Bookmarks collection through the base type. It is the same instance,
        /// not a copy.
        /// </summary>
        public override ICollection<Bookmark> BaseBookmarks
        {
            get { return Bookmarks; }
        }

        public override String Information
        {
            get { return string.Empty; }
        }

        public override String Type
        {
            // The label comes from the translation singleton on each read, so it follows whatever
            // language that object currently holds.
            get { return Translations.Instance.LabelSignatureDocument; }
        }

        public override Nullable<DateTime> SearchDate
        {
            // Always null, so this type carries no date for search.
            get { return null; }
        }

        public override DocumentContentBase BaseDocumentContent
        {
            // Returns the typed content navigation, so it is null until SignatureDocumentContent
            // is loaded or assigned.
            get { return SignatureDocumentContent; }
        }

        /// <summary>
        /// Foreign key column for the content row. Setting it does not change the navigation below,
        /// and the navigation does not change it.
        /// </summary>
        [Column("idsignaturedocumentcontent")]
        public Int32 IdSignatureDocumentContent
        {
            get { return _idSignatureDocumentContent; }
            set
            {
                if (_idSignatureDocumentContent == value)
                    return;
                _idSignatureDocumentContent = value;
                OnPropertyChanged("IdSignatureDocumentContent");
            }
        }
        private Int32 _idSignatureDocumentContent;

        [ForeignKey("idsignaturedocumentcontent")]
        public virtual SignatureDocumentContent SignatureDocumentContent
        {
            get { return _signatureDocumentContent; }
            set
            {
                if (Equals(_signatureDocumentContent, value))
                    return;
                _signatureDocumentContent = value;
                // BaseDocumentContent is computed from this navigation, so it is announced too.
                OnPropertyChanged("BaseDocumentContent");
                OnPropertyChanged("SignatureDocumentContent");
            }
        }
        private SignatureDocumentContent _signatureDocumentContent;

        #endregion // Interface
    }
}
