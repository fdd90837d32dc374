// Stand-in for the Outlook interop assembly (Microsoft.Office.Interop.Outlook), written for this
// project. It is NOT the real assembly: an appointment is a plain object in its folder's list.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>A calendar entry.</summary>
    public class AppointmentItem
    {
        private readonly Items _items;
        private bool _deleted;

        internal AppointmentItem(Items items)
        {
            _items = items;
            // Outlook starts a new appointment at the next half hour, lasting 30 minutes.
            var now = DateTime.Now;
            Start = now.Date.AddMinutes((now.Hour * 60 + now.Minute) / 30 * 30 + 30);
            End = Start.AddMinutes(30);
        }

        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        public string Subject { get; set; } = string.Empty;

        public string Body { get; set; } = string.Empty;

        public string Location { get; set; } = string.Empty;

        /// <summary>Category names, separated by commas.</summary>
        public string Categories { get; set; } = string.Empty;

        public bool AllDayEvent { get; set; }

        /// <summary>Stores the appointment in its folder (again, if it is stored already).</summary>
        public void Save()
        {
            lock (MAPIFolder.Sync)
            {
                if (_deleted)
                {
                    throw new COMException("the item has been deleted");
                }
                _items.Store(this);
            }
        }

        /// <summary>Removes the appointment from its folder.</summary>
        public void Delete()
        {
            lock (MAPIFolder.Sync)
            {
                if (_deleted)
                {
                    throw new COMException("the item has been deleted");
                }
                _items.Remove(this);
                _deleted = true;
            }
        }
    }
}
