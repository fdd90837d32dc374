/*
 * Updates a synchronizable document by applying the shared document update and its checksum checks
 * first, then copying the due date and comment.
 */
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Sync.TwelveServiceReference;
using System;

namespace com.cyvotro.twelve.Windows.Sync {

    public static class SynchronizableDocumentBaseTypeExtensions {

		public static void Update<T>(this ISynchronizableDocumentBaseType<T> data, T item, Version version, bool force = false) where T : SynchronizableDocumentBase {
			(data as IDocumentBaseType<T>).Update(item, version, force);
			item.DueDate = data.DueDate;
			item.Comment = data.Comment;
		}
	}
}
