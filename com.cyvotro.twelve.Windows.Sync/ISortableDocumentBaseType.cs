/*
 * Adds a settable SortOrder to the IDocumentBaseType fields, for SortableDocumentBase entities.
 */
using com.cyvotro.twelve.Windows.Data.TwelveEntity;

namespace com.cyvotro.twelve.Windows.Sync
{
    public interface ISortableDocumentBaseType<T> : IDocumentBaseType<T> where T : SortableDocumentBase
    {
        int SortOrder { get; set; }
    }
}
