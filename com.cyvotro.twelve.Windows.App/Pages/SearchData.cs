/*
 * Holds a search page's query text, sort key, sort direction and result list, and each setter
 * calls OnPropertyChanged only when it receives a different value.
 */
using System.Collections.Generic;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;

namespace com.cyvotro.twelve.Windows.App.Pages
{
    public class SearchData : PageBaseData
    {
        private string _search;
        private string _sort;
        private bool _asc;
        private List<ISearchable> _documents;

        /// <summary>
        /// Starts in ascending order on the "Title" key, while the search text and document list
        /// start out null.
        /// </summary>
        public SearchData()
        {
            _sort = "Title";
            _asc = true;
        }

        public string Search
        {
            set
            {
                if (string.Equals(_search, value))
                {
                    return;
                }
                _search = value;
                OnPropertyChanged("Search");
            }
            get { return _search; }
        }
        public string Sort { 
            set
            {
                if (string.Equals(_sort, value))
                {
                    return;
                }
                _sort = value;
                OnPropertyChanged("Sort");
            }
            get { return _sort; }
        }
        public bool Asc { 
            set
            {
                if (_asc == value)
                {
                    return;
                }
                _asc = value;
                OnPropertyChanged("Asc");
            }
            get { return _asc; }
        }

        public List<ISearchable> Documents
        {
            get { return _documents; }
            set
            {
                // Equals compares List instances by reference, so assigning a new list with the
                // same items still notifies. HasDocuments is announced too because it is computed
                // from this list.
                if (Equals(_documents, value))
                {
                    return;
                }
                _documents = value;
                OnPropertyChanged("HasDocuments");
                OnPropertyChanged("Documents");
            }
        }

        public bool HasDocuments
        {
            // A null list and an empty list both count as having no documents.
            get { return Documents != null && Documents.Count > 0; }
        }

        public override void GetData()
        {
        }

    }
}
