using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    /// <summary>
    /// Base of the content rows of every document kind (DocumentContent, MyFileContent,
    /// PollContent, ...). Each subclass has its own table, key and back-reference to its document;
    /// the columns below are repeated in every one of those tables. A document reaches its content
    /// through DocumentBase.BaseDocumentContent.
    /// </summary>
    public abstract class DocumentContentBase : EntityBase
    {
        #region Attributes

        private byte[] _documentBlob;

        private byte[] _annotationData;

        private byte[] _initialAnnotationData;

        private bool _annotationChanged;

        private string _checksumMd5;

        private string _content;

        #endregion

        #region Properties

        /// <summary>
        /// The document itself (for a PDF, saved without annotations when they were extracted).
        /// </summary>
        [Column("documentblob")]
        public byte[] DocumentBlob
        {
            get { return _documentBlob; }
            set
            {
                // Arrays compare by reference, so a new array with the same bytes still raises a
                // change notification.
                if (Equals(_documentBlob, value))
                {
                    return;
                }
                _documentBlob = value;
                OnPropertyChanged("DocumentBlob");
            }
        }

        /// <summary>
        /// The user's annotations as FDF data; null or empty when there are none.
        /// </summary>
        [Column("annotationdata")]
        public byte[] AnnotationData
        {
            get { return _annotationData; }
            set
            {
                if (Equals(_annotationData, value))
                {
                    return;
                }
                _annotationData = value;
                OnPropertyChanged("AnnotationData");
            }
        }

        /// <summary>
        /// The annotations the document arrived with, as FDF data. They are merged into the
        /// document when it is first shown and cleared once the user's annotations are saved.
        /// </summary>
        [Column("initialannotationdata")]
        public byte[] InitialAnnotationData
        {
            get { return _initialAnnotationData; }
            set
            {
                if (Equals(_initialAnnotationData, value))
                {
                    return;
                }
                _initialAnnotationData = value;
                OnPropertyChanged("InitialAnnotationData");
            }
        }

        /// <summary>
        /// Set when AnnotationData was changed locally and still has to be sent to the server.
        /// The synchronisation filters on it in queries, so it is a mapped column.
        /// </summary>
        [Column("annotationchanged")]
        public bool AnnotationChanged
        {
            get { return _annotationChanged; }
            set
            {
                if (_annotationChanged == value)
                {
                    return;
                }
                _annotationChanged = value;
                OnPropertyChanged("AnnotationChanged");
            }
        }

        /// <summary>
        /// Base64 text of the MD5 hash of DocumentBlob.
        /// </summary>
        [Column("checksummd5")]
        public string ChecksumMd5
        {
            get { return _checksumMd5; }
            set
            {
                if (string.Equals(_checksumMd5, value, StringComparison.Ordinal))
                {
                    return;
                }
                _checksumMd5 = value;
                OnPropertyChanged("ChecksumMd5");
            }
        }

        /// <summary>
        /// Text content of the document as sent by the server (UTF-8 decoded), used for searching.
        /// </summary>
        [Column("content")]
        public string Content
        {
            get { return _content; }
            set
            {
                if (string.Equals(_content, value, StringComparison.Ordinal))
                {
                    return;
                }
                _content = value;
                OnPropertyChanged("Content");
            }
        }

        #endregion
    }
}
