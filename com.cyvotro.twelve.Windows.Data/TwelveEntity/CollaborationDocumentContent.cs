/*
 * Maps the content row of a collaboration document: an autoincrement key plus
 * IdCollaborationDocument pointing back to the owning document, with everything else coming from
 * DocumentContentBase. Both setters skip OnPropertyChanged when the value is unchanged.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


using SQLite.CodeFirst;


namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    [Table("collaborationdocumentcontent")]
    public class CollaborationDocumentContent : DocumentContentBase
    {
        [Column("idcollaborationdocumentcontent")]
        [Key]
        [Autoincrement]
        public override int Id
        {
            get { return _idCollaborationDocumentContent; }
            set
            {
                if (_idCollaborationDocumentContent == value) return;
                _idCollaborationDocumentContent = value;
                OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// This is only a scalar id, with no navigation property. CollaborationDocument holds the
        /// reverse link through IdCollaborationDocumentContent.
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
        
        private int _idCollaborationDocumentContent;
        
        private int _idCollaborationDocument;
    }
}
