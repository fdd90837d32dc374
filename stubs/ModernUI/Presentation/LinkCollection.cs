// Part of a stand-in for FirstFloor.ModernUI: an observable list of links.

using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FirstFloor.ModernUI.Presentation
{
    /// <summary>
    /// An observable collection of <see cref="Link"/>.
    /// </summary>
    public class LinkCollection : ObservableCollection<Link>
    {
        public LinkCollection()
        {
        }

        public LinkCollection(IEnumerable<Link> links)
            : base(links)
        {
        }
    }
}
