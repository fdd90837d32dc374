using System.Collections.Generic;
using System.Linq;

namespace com.cyvotro.twelve.Windows.Data.Service
{
    /// <summary>
    /// Counts the unread information documents (no ViewDate) per document type, for the badges of
    /// the folder tree. A folder's count includes the documents of all its sub-folders
    /// (DocumentType.ParentDocumentType), so a folder holding only sub-folders still shows what is
    /// unread below it.
    /// The counts are computed in one pass by Init and kept until the next Init; GetCount only
    /// reads them. Callers run Init before they announce new counts (DocumentType.Refresh, the
    /// information page's GetData). GetCount runs Init itself when nothing has been computed yet
    /// or the twelve store has been reopened since.
    /// </summary>
    public static class InformationDocumentService
    {
        #region Attributes

        private static readonly object SyncRoot = new object();

        /// <summary>
        /// Unread count per document type id, sub-folders included.
        /// </summary>
        private static Dictionary<int, int> _counts;

        /// <summary>
        /// The store the counts were computed from.
        /// </summary>
        private static TwelveDataLayer _source;

        #endregion

        #region Methods

        /// <summary>
        /// Recomputes the unread counts of every document type from the twelve store.
        /// </summary>
        public static void Init()
        {
            var dataLayer = TwelveDataLayer.Instance;

            // Unread documents per type, counted by the database.
            var unreadPerType = dataLayer.InformationDocumentsSet
                .Where(d => d.ViewDate == null)
                .GroupBy(d => d.IdDocumentType)
                .Select(g => new { IdDocumentType = g.Key, Count = g.Count() })
                .ToList()
                .ToDictionary(x => x.IdDocumentType, x => x.Count);

            var types = dataLayer.DocumentTypesSet
                .Select(t => new { t.Id, t.ParentDocumentType })
                .ToList();

            var children = types
                .Where(t => t.ParentDocumentType.HasValue)
                .GroupBy(t => t.ParentDocumentType.Value)
                .ToDictionary(g => g.Key, g => g.Select(t => t.Id).ToList());

            var counts = new Dictionary<int, int>();
            foreach (var type in types)
            {
                counts[type.Id] = CountWithSubTypes(type.Id, unreadPerType, children, new HashSet<int>());
            }

            lock (SyncRoot)
            {
                _counts = counts;
                _source = dataLayer;
            }
        }

        /// <summary>
        /// Number of unread information documents of the document type and all its sub-types; 0 for
        /// an unknown type.
        /// </summary>
        public static int GetCount(int idDocumentType)
        {
            Dictionary<int, int> counts;
            lock (SyncRoot)
            {
                counts = _counts;
                if (counts == null || !ReferenceEquals(_source, TwelveDataLayer.Instance))
                {
                    counts = null;
                }
            }

            if (counts == null)
            {
                Init();
                lock (SyncRoot)
                {
                    counts = _counts;
                }
            }

            int count;
            return counts.TryGetValue(idDocumentType, out count) ? count : 0;
        }

        /// <summary>
        /// Own unread documents plus those of every sub-type. The visited set stops a parent chain
        /// that loops back on itself.
        /// </summary>
        private static int CountWithSubTypes(int idDocumentType, IDictionary<int, int> unreadPerType, IDictionary<int, List<int>> children, ISet<int> visited)
        {
            if (!visited.Add(idDocumentType))
            {
                return 0;
            }

            int count;
            unreadPerType.TryGetValue(idDocumentType, out count);

            List<int> subTypes;
            if (children.TryGetValue(idDocumentType, out subTypes))
            {
                foreach (var subType in subTypes)
                {
                    count += CountWithSubTypes(subType, unreadPerType, children, visited);
                }
            }

            return count;
        }

        #endregion
    }
}
