/*
 * Maps the content row linked to a poll document in the polldocumentcontent table, with setters
 * that call OnPropertyChanged only on a real change.
 */
using System.ComponentModel.DataAnnotations.Schema;
using SQLite.CodeFirst;
using System.ComponentModel.DataAnnotations;

namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    [Table("polldocumentcontent")]
    public class PollDocumentContent : DocumentContentBase
    {
        #region Attributes
        int _Id;

        private int _IdPollDocument;
        #endregion

        #region Properties

        /// <summary>
        /// Unlike PollDocument, whose key the code assigns, this key is marked Autoincrement for
        /// SQLite.CodeFirst, so the database supplies it on insert.
        /// </summary>
        [Key]
        [Column("idpolldocumentcontent")]
        [Autoincrement]
        public override int Id
        {
            get { return _Id; }
            set
            {
                if (_Id == value)
                {
                    return;
                }
                _Id = value;
                OnPropertyChanged("Id");
            }
        }

        [Column("idpolldocument")]
        public int IdPollDocument
        {
            get { return _IdPollDocument; }
            set
            {
                if (_IdPollDocument == value)
                {
                    return;
                }
                _IdPollDocument = value;
                OnPropertyChanged("IdPollDocument");
            }
        }
        #endregion
    }
}
