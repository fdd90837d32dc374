// Stand-in for the Outlook interop assembly (Microsoft.Office.Interop.Outlook), written for this
// project. It is NOT the real assembly: the items are an in-memory list of appointments.
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>The items of a folder.</summary>
    public class Items
    {
        private readonly MAPIFolder _owner;
        private readonly List<AppointmentItem> _items = new List<AppointmentItem>();

        internal Items(MAPIFolder owner)
        {
            _owner = owner;
        }

        /// <summary>The number of saved items.</summary>
        public int Count
        {
            get { lock (MAPIFolder.Sync) return _items.Count; }
        }

        /// <summary>An item by its 1-based position.</summary>
        public object this[object Index]
        {
            get
            {
                lock (MAPIFolder.Sync)
                {
                    if (!(Index is int position) || position < 1 || position > _items.Count)
                    {
                        throw new COMException("item index out of range: " + Index);
                    }
                    return _items[position - 1];
                }
            }
        }

        /// <summary>
        /// Creates a new appointment in this folder. Like in Outlook, it is stored only once it is
        /// saved.
        /// </summary>
        public object Add(object Type)
        {
            if (Type != null && !(Type is Missing) && !Equals(Type, OlItemType.olAppointmentItem) && !Equals(Type, (int)OlItemType.olAppointmentItem))
            {
                throw new COMException("the stand-in creates appointments only, not " + Type);
            }
            lock (MAPIFolder.Sync)
            {
                _owner.CheckNotDeleted();
                return new AppointmentItem(this);
            }
        }

        internal void Store(AppointmentItem item)
        {
            _owner.CheckNotDeleted();
            if (!_items.Contains(item))
            {
                _items.Add(item);
            }
        }

        internal bool Remove(AppointmentItem item)
        {
            return _items.Remove(item);
        }

        internal void Clear()
        {
            _items.Clear();
        }
    }
}
