using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace com.cyvotro.twelve.Windows.Utility
{
    /// <summary>
    /// exports calendar entries to Outlook, into one calendar per tenant
    /// </summary>
    /// <remarks>
    /// The tenant calendars are subfolders of the default calendar of the Outlook profile,
    /// named after the tenant (names compare case-insensitively, as Outlook folder names do).
    /// Outlook is driven through its COM interop API. Every COM object this class receives is
    /// released again, at the latest by Dispose; Outlook itself is not closed, because the user
    /// may have it open. Not thread-safe: one instance serves one thread at a time.
    /// </remarks>
    public class OutlookHandler : IDisposable
    {
        /// <summary>
        /// the running Outlook (started by COM if needed)
        /// </summary>
        Outlook.Application _application;

        /// <summary>
        /// the MAPI session of the current profile
        /// </summary>
        Outlook.NameSpace _session;

        /// <summary>
        /// the default calendar, parent of the tenant calendars
        /// </summary>
        Outlook.MAPIFolder _defaultCalendar;

        /// <summary>
        /// calendars returned by GetCalendar; the caller keeps using them, so they are released
        /// only by Dispose
        /// </summary>
        readonly List<Outlook.MAPIFolder> _calendars = new List<Outlook.MAPIFolder>();

        bool _disposed;

        /// <summary>
        /// connects to Outlook and opens the default calendar of its profile
        /// </summary>
        /// <exception cref="InvalidOperationException">Outlook is not installed, cannot be started
        /// or has no calendar; the inner exception tells why</exception>
        public OutlookHandler()
        {
            try
            {
                _application = new Outlook.Application();
                _session = _application.GetNamespace("MAPI");
                _defaultCalendar = _session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderCalendar);
            }
            catch (Exception ex)
            {
                Dispose();
                throw new InvalidOperationException("Outlook is not available: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// tells whether the calendar with the given name exists
        /// </summary>
        /// <param name="name">calendar name (the tenant's display name)</param>
        /// <returns></returns>
        public bool CalendarCreated(string name)
        {
            CheckUsable(name);
            var calendar = FindCalendar(name);
            Release(calendar);
            return calendar != null;
        }

        /// <summary>
        /// returns the calendar with the given name, creating it if it does not exist
        /// </summary>
        /// <remarks>
        /// The folder stays valid until this handler is disposed.
        /// </remarks>
        /// <param name="name">calendar name (the tenant's display name)</param>
        /// <returns></returns>
        public Outlook.MAPIFolder GetCalendar(string name)
        {
            CheckUsable(name);
            var calendar = FindCalendar(name);
            if (calendar == null)
            {
                Outlook.Folders folders = null;
                try
                {
                    folders = _defaultCalendar.Folders;
                    calendar = folders.Add(name, Outlook.OlDefaultFolders.olFolderCalendar);
                }
                finally
                {
                    Release(folders);
                }
            }
            _calendars.Add(calendar);
            return calendar;
        }

        /// <summary>
        /// deletes every appointment of a calendar; the calendar itself stays
        /// </summary>
        /// <param name="calendar">a calendar returned by GetCalendar</param>
        public void RemoveAppointments(Outlook.MAPIFolder calendar)
        {
            CheckUsable(calendar);
            Outlook.Items items = null;
            try
            {
                items = calendar.Items;
                // Backwards, so that deleting an item does not move the ones still to visit.
                for (int i = items.Count; i >= 1; i--)
                {
                    object item = items[i];
                    try
                    {
                        if (item is Outlook.AppointmentItem appointment)
                        {
                            appointment.Delete();
                        }
                    }
                    finally
                    {
                        Release(item);
                    }
                }
            }
            finally
            {
                Release(items);
            }
        }

        /// <summary>
        /// adds an appointment with a start and end time to a calendar
        /// </summary>
        /// <remarks>
        /// An end before the start is replaced by the start. Null texts are stored as empty.
        /// </remarks>
        /// <param name="calendar">a calendar returned by GetCalendar</param>
        /// <param name="start">begin (local time)</param>
        /// <param name="end">end (local time)</param>
        /// <param name="subject"></param>
        /// <param name="body"></param>
        /// <param name="location"></param>
        /// <param name="category">Outlook category; Outlook splits it at its list separator</param>
        public void AddAppointment(Outlook.MAPIFolder calendar, DateTime start, DateTime end, string subject, string body, string location, string category)
        {
            CheckUsable(calendar);
            SaveAppointment(calendar, false, start, end < start ? start : end, subject, body, location, category);
        }

        /// <summary>
        /// adds an all-day appointment to a calendar
        /// </summary>
        /// <param name="calendar">a calendar returned by GetCalendar</param>
        /// <param name="day">the day; its time of day is ignored</param>
        /// <param name="subject"></param>
        /// <param name="body"></param>
        /// <param name="location"></param>
        /// <param name="category">Outlook category; Outlook splits it at its list separator</param>
        public void AddAllDayAppointment(Outlook.MAPIFolder calendar, DateTime day, string subject, string body, string location, string category)
        {
            CheckUsable(calendar);
            SaveAppointment(calendar, true, day.Date, day.Date.AddDays(1), subject, body, location, category);
        }

        /// <summary>
        /// deletes the calendar with the given name together with its appointments; does nothing
        /// if it does not exist
        /// </summary>
        /// <param name="name">calendar name (the tenant's display name)</param>
        public void RemoveCalendar(string name)
        {
            CheckUsable(name);
            var calendar = FindCalendar(name);
            if (calendar == null) return;
            try
            {
                calendar.Delete();
            }
            finally
            {
                Release(calendar);
            }
        }

        /// <summary>
        /// releases every COM object held; Outlook keeps running
        /// </summary>
        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            foreach (var calendar in _calendars)
            {
                Release(calendar);
            }
            _calendars.Clear();
            Release(_defaultCalendar);
            Release(_session);
            Release(_application);
            _defaultCalendar = null;
            _session = null;
            _application = null;
        }

        /// <summary>
        /// creates, fills and saves one appointment
        /// </summary>
        void SaveAppointment(Outlook.MAPIFolder calendar, bool allDay, DateTime start, DateTime end, string subject, string body, string location, string category)
        {
            Outlook.Items items = null;
            Outlook.AppointmentItem appointment = null;
            try
            {
                items = calendar.Items;
                appointment = (Outlook.AppointmentItem)items.Add(Outlook.OlItemType.olAppointmentItem);
                appointment.AllDayEvent = allDay;
                // Start first: Outlook moves the end along when the start changes.
                appointment.Start = start;
                appointment.End = end;
                appointment.Subject = subject ?? string.Empty;
                appointment.Body = body ?? string.Empty;
                appointment.Location = location ?? string.Empty;
                appointment.Categories = category ?? string.Empty;
                appointment.Save();
            }
            finally
            {
                Release(appointment);
                Release(items);
            }
        }

        /// <summary>
        /// the subfolder of the default calendar with the given name, or null; the caller releases it
        /// </summary>
        Outlook.MAPIFolder FindCalendar(string name)
        {
            Outlook.Folders folders = null;
            try
            {
                folders = _defaultCalendar.Folders;
                int count = folders.Count;
                for (int i = 1; i <= count; i++)
                {
                    var folder = folders[i];
                    if (string.Equals(folder.Name, name, StringComparison.OrdinalIgnoreCase))
                    {
                        return folder;
                    }
                    Release(folder);
                }
                return null;
            }
            finally
            {
                Release(folders);
            }
        }

        void CheckUsable(string name)
        {
            CheckNotDisposed();
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("A calendar needs a name.", nameof(name));
            }
        }

        void CheckUsable(Outlook.MAPIFolder calendar)
        {
            CheckNotDisposed();
            if (calendar == null)
            {
                throw new ArgumentNullException(nameof(calendar));
            }
        }

        void CheckNotDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(nameof(OutlookHandler));
            }
        }

        /// <summary>
        /// releases a COM object; other objects (null included) are left alone
        /// </summary>
        static void Release(object comObject)
        {
            if (comObject != null && Marshal.IsComObject(comObject))
            {
                Marshal.ReleaseComObject(comObject);
            }
        }
    }
}
