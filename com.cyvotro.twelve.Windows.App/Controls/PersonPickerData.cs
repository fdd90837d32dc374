using System.Collections.Generic;
using System.Linq;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;

namespace com.cyvotro.twelve.Windows.App.Controls
{
    /// <summary>
    /// The people a person picker offers: everybody in the store by name, less the excluded ids,
    /// and only the included ids when those are given.
    /// </summary>
    public class PersonPickerData
    {
        public PersonPickerData(IEnumerable<int?> exclude, IEnumerable<int> include = null)
        {
            var excluded = new HashSet<int?>(exclude ?? Enumerable.Empty<int?>());
            var included = include == null ? null : new HashSet<int>(include);
            Persons = TwelveDataLayer.Instance.PeopleSet.ToList()
                .Where(p => !excluded.Contains(p.Id) && (included == null || included.Contains(p.Id)))
                .OrderBy(p => p.Lastname).ThenBy(p => p.Firstname)
                .ToList();
        }

        public List<Person> Persons { get; }
    }
}
