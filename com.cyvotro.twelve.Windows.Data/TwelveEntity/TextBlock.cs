/*
 * Maps a named block of text to the textblock table as a name and value pair. Its setters raise a
 * change notification only when the value actually differs.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using System;

namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    [Table("textblock")]
    public class TextBlock : TwelveEntityBase
    {
        #region Private Members

        private Int32 _id;
        private String _name;
        private String _value;

        #endregion // Private Members
        #region Ctor

        public TextBlock()
        {
        }

        #endregion // Ctor
        #region Interface

        /// <summary>
        /// Ids come from the caller, since the database is told not to generate them.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Column("idtextblock")]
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

        [Column("textblockname")]
        [Index]
        public String Name
        {
            get { return _name; }
            set
            {
                if (string.Equals(_name, value, StringComparison.Ordinal))
                    return;
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        [Column("textblockvalue")]
        public String Value
        {
            get { return _value; }
            set
            {
                // Ordinal, case-sensitive comparison, so null to null and identical text both skip
                // the notification.
                if (string.Equals(_value, value, StringComparison.Ordinal))
                    return;
                _value = value;
                OnPropertyChanged("Value");
            }
        }

        #endregion // Interface
    }
}
