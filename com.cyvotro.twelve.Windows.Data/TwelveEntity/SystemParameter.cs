/*
 * Maps a named system setting to the systemparameter table, holding a string value and an optional
 * binary attachment. Each setter compares first and raises a change notification only when the
 * value differs.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using System;

namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    [Table("systemparameter")]
    public class SystemParameter : TwelveEntityBase
    {
        #region Private Members

        private Int32 _id;
        private String _name;
        private String _value;
        private Byte[] _attachment;

        #endregion // Private Members

        #region Ctor

        public SystemParameter()
        {
        }

        #endregion // Ctor

        #region Interface

        /// <summary>
        /// The key is supplied by the caller, because the database does not generate it.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Column("idsystemparameter")]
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

        [Column("systemparametername")]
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

        [Column("systemparametervalue")]
        public String Value
        {
            get { return _value; }
            set
            {
                // Ordinal comparison means a change of case alone counts as a new value.
                if (string.Equals(_value, value, StringComparison.Ordinal))
                    return;
                _value = value;
                OnPropertyChanged("Value");
            }
        }

        [Column("systemparameterattachment")]
        public Byte[] Attachment
        {
            get { return _attachment; }
            set
            {
                // Arrays compare by reference here. A new array with identical bytes still raises
                // Attachment, but changing bytes inside the current array raises nothing.
                if (Equals(_attachment, value))
                    return;
                _attachment = value;
                OnPropertyChanged("Attachment");
            }
        }

        #endregion // Interface
    }
}
