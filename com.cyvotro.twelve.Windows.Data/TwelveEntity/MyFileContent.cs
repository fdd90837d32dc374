/*
 * Holds a file's content in the myfilecontent table, extending DocumentContentBase. Unlike MyFile,
 * its key is numbered by the database through the SQLite.CodeFirst Autoincrement attribute.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SQLite.CodeFirst;

namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    [Table("myfilecontent")]
    public class MyFileContent : DocumentContentBase
    {
        private int _id;
        [Column("idmyfilecontent")]
        [Autoincrement]
        [Key]
        public override int Id
        {
            get { return _id; }
            set
            {
                if (_id == value) return;
                _id = value;
                OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// Stores a MyFile id, while MyFile keeps IdMyFileContent; no navigation here links the
        /// two.
        /// </summary>
        private int _idMyFile;
        [Column("idmyfile")]
        public int IdMyFile
        {
            get { return _idMyFile; }
            set
            {
                if (_idMyFile == value) return;
                _idMyFile = value;
                OnPropertyChanged("IdMyFile");
            }
        }
    }
}
