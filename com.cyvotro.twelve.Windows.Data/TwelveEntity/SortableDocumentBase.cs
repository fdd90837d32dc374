/*
 * Adds a nullable, indexed sortorder column to DocumentBase for derived document types. The setter
 * compares with object.Equals, where null equals null, and notifies only on a change.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
   
    public abstract class SortableDocumentBase : DocumentBase
    {
        #region Attributes
        private int? _SortOrder;
        #endregion

        #region Properties
        [Index]
        [Column("sortorder")]
        public int? SortOrder
        {
            get { return _SortOrder; }
            set
            {
                if (Equals(_SortOrder, value))
                {
                    return;
                }
                _SortOrder = value;
                OnPropertyChanged("SortOrder");
            }
        }
        #endregion
    }
}
