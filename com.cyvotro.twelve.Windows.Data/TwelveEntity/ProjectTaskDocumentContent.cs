/*
 * Maps a projecttaskdocumentcontent row, the content side of a project task document, carrying its
 * own key and the Id of the document it belongs to; its setters skip unchanged values and
 * otherwise report the change by name.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    [Table("projecttaskdocumentcontent")]
    public class ProjectTaskDocumentContent : DocumentContentBase
    {
        private int id;
        private int idProjectTaskDocument;


        /// <summary>
        /// SQLite.CodeFirst's Autoincrement lets the database assign this key on insert.
        /// </summary>
        [SQLite.CodeFirst.Autoincrement]
        [Column("idprojecttaskdocumentcontent")]
        [Key]
        public override int Id
        {
            get { return id; }
            set
            {
                if (id == value) return;

                id = value;
                OnPropertyChanged("Id");
            }
        }

        [Column("idprojecttaskdocument")]
        public int IdProjectTaskDocument
        {
            get { return idProjectTaskDocument; }
            set
            {
                if (idProjectTaskDocument == value) return;

                idProjectTaskDocument = value;
                OnPropertyChanged("IdProjectTaskDocument");
            }
        }

        

        public ProjectTaskDocumentContent()
        {
        }
    }
}
