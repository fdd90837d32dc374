/*
 * Extends the document field contract with DueDate and Comment, and restricts T to
 * SynchronizableDocumentBase entities.
 */
using System;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;

namespace com.cyvotro.twelve.Windows.Sync
{
    public interface ISynchronizableDocumentBaseType<T> : IDocumentBaseType<T> where T : SynchronizableDocumentBase
    {
        // Synchronisable Data
        DateTime DueDate { get; set; }
        string Comment { get; set; }
    }
}
