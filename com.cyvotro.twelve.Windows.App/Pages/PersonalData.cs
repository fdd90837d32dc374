/*
 * Builds a month view of the personal calendar: the meetings, plus the polls when voting is shown,
 * whose dates fall in the selected month, grouped by date, with flags telling whether entries
 * exist before or after that month. Setting SelectedDate rebuilds everything through GetData, and
 * DataPropertyChanged does the same when the meeting or poll lists change. GetData also keeps the
 * selected entry in step with the refreshed lists, or picks the month's first entry when none is
 * selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.Helper;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Utility;

namespace com.cyvotro.twelve.Windows.App.Pages
{
    public class PersonalData : PageBaseData
    {
        private DateTime _selectedDate;
        private ICalendarEntry _selectedCalendarEntry;
        private IEnumerable<IGrouping<DateTime?, ICalendarEntry>> _calendarEntries;
        private bool _hasNextCalendarEntries;
        private bool _hasPrevCalendarEntries;

        public PersonalData(int? id)
        {
            var selectedDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            if (id != null)
            {
                // The field is set directly, so no change notification is raised before the page
                // is bound. The month shown becomes the month containing this entry's date; an
                // entry that is no longer listed leaves the current month.
                this._selectedCalendarEntry = TwelveDataLayer.Instance.PersonalMeetings.FirstOrDefault(m => m.Id == id);
                if (this.SelectedCalendarEntry != null)
                {
                    selectedDate = new DateTime(this.SelectedCalendarEntry.Date.Value.Year, this.SelectedCalendarEntry.Date.Value.Month, 1);
                }
            }

            // The field starts as DateTime's default, so this assignment always differs and runs
            // GetData through the setter.
            this.SelectedDate = selectedDate;
            // Skips forward one month at a time past empty months while later entries exist; each
            // step reruns GetData, and the loop stops at the first month with entries or when
            // nothing lies beyond.
            while (this.HasCalendarEntries == false && this.HasNextCalendarEntries)
            {
                this.SelectedDate = this.SelectedDate.AddMonths(1);
            }
        }

        public override void DataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change to either source list rebuilds the view for the same month.
            if (e.PropertyName == "PersonalMeetings" || e.PropertyName == "FilteredPolls")
            {
                GetData();
            }
            base.DataPropertyChanged(sender, e);
        }

        public DateTime SelectedDate
        {
            get { return _selectedDate; }
            set
            {
                if (EqualityComparer<DateTime>.Default.Equals(_selectedDate, value)) return;
                _selectedDate = value;
                // SelectedDateEnd is derived from SelectedDate, so both notifications go out
                // before the view is rebuilt.
                this.OnPropertyChanged("SelectedDateEnd");
                this.OnPropertyChanged("SelectedDate");
                this.GetData();

            }
        }

        public override void GetData()
        {
            try
            {
                // nextdate is the start of the following month and prevdate is one minute before
                // the selected month's start, so the two Any checks count only entries outside the
                // month being shown.
                DateTime nextdate = this.SelectedDate.AddMonths(1);
                DateTime prevdate = this.SelectedDate.AddMinutes(-1);


                // Meetings are chosen by BeginDate, but they are ordered and grouped by Date
                // below.
                IEnumerable<ICalendarEntry> meetings = TwelveDataLayer.Instance.PersonalMeetings.Where(m => m.BeginDate >= this.SelectedDate && m.BeginDate <= this.SelectedDateEnd).OrderBy(m => m.BeginDate).ToList();
                this.HasNextCalendarEntries = TwelveDataLayer.Instance.PersonalMeetings.Any(m => m.BeginDate >= nextdate);
                this.HasPrevCalendarEntries = TwelveDataLayer.Instance.PersonalMeetings.Any(m => m.BeginDate <= prevdate);

                if (SystemParameters.Instance.ShowVoting)
                {
                    IEnumerable<ICalendarEntry> openPolls =
                        TwelveDataLayer.Instance.FilteredPolls.Where(
                            m => m.CalendarDate >= this.SelectedDate && m.CalendarDate <= this.SelectedDateEnd)
                            .OrderBy(p => p.CalendarDate).ToList();

                    // GroupBy keeps groups in first-appearance order, so sorting by Date first
                    // yields groups in date order. The result is a new query object on every call,
                    // so it never passes the setter's equality check.
                    this.CalendarEntries =
                        meetings.Concat(openPolls).OrderBy(c => c.Date).GroupBy(c => c.Date);
                    this.HasNextCalendarEntries = this.HasNextCalendarEntries ||
                                                  TwelveDataLayer.Instance.FilteredPolls.Any(
                                                      m => m.CalendarDate >= nextdate);
                    this.HasPrevCalendarEntries = this.HasPrevCalendarEntries ||
                                                  TwelveDataLayer.Instance.FilteredPolls.Any(
                                                      m => m.CalendarDate <= prevdate);
                }
                else
                {
                    this.CalendarEntries = meetings.OrderBy(c => c.Date).GroupBy(c => c.Date);
                }
                // A selected meeting or poll is replaced by the item with the same Id in the
                // refreshed list, or by null if it is gone, and it stays selected even outside the
                // shown month. With no selection, the first entry of the first date group is
                // taken, so a selection that became null is replaced on the next call.
                if (SelectedCalendarEntry is Meeting)
                {
                    SelectedCalendarEntry = TwelveDataLayer.Instance.PersonalMeetings.FirstOrDefault(m => m.Id == SelectedCalendarEntry.Id);
                }
                else if (SelectedCalendarEntry is Poll)
                {
                    SelectedCalendarEntry = TwelveDataLayer.Instance.FilteredPolls.FirstOrDefault(p => p.Id == SelectedCalendarEntry.Id);
                }
                else if (this.HasCalendarEntries)
                {
                    SelectedCalendarEntry = this.CalendarEntries.First().First();
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.Log(Level.Error, "Personal.GetData", exception, "Error in Data Property Changed.");
            }
        }

        /// <summary>
        /// The last minute of the selected month: with SelectedDate at midnight on the 1st, this is
        /// 23:59 on the month's last day.
        /// </summary>
        public DateTime SelectedDateEnd
        {
            get { return SelectedDate.AddMonths(1).AddMinutes(-1); }
        }

        public ICalendarEntry SelectedCalendarEntry
        {
            get { return _selectedCalendarEntry; }
            set
            {
                if (Equals(_selectedCalendarEntry, value)) return;
                _selectedCalendarEntry = value;
                this.OnPropertyChanged("SelectedCalendarEntry");
            }
        }

        public IEnumerable<IGrouping<DateTime?, ICalendarEntry>> CalendarEntries
        {
            get { return _calendarEntries; }
            set
            {
                if (Equals(_calendarEntries, value)) return;
                _calendarEntries = value;
                this.OnPropertyChanged("HasCalendarEntries");
                this.OnPropertyChanged("CalendarEntries");
            }
        }

        public bool HasCalendarEntries
        {
            get
            {
                // Enumerating CalendarEntries reruns the grouping query over the stored lists each
                // time.
                IEnumerable<IGrouping<DateTime?, ICalendarEntry>> entries = CalendarEntries;
                return entries != null && entries.Any();
            }
        }

        public bool HasNextCalendarEntries
        {
            get { return _hasNextCalendarEntries; }
            set
            {
                if (_hasNextCalendarEntries == value) return;
                _hasNextCalendarEntries = value;
                this.OnPropertyChanged("HasNextCalendarEntries");
            }
        }

        public bool HasPrevCalendarEntries
        {
            get { return _hasPrevCalendarEntries; }
            set
            {
                if (_hasPrevCalendarEntries == value) return;
                _hasPrevCalendarEntries = value;
                this.OnPropertyChanged("HasPrevCalendarEntries");
            }
        }
    }
}
