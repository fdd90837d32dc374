/*
 * Builds a year-long calendar of meetings, plus polls when voting is shown, from the shared data
 * layer, grouped by date for the meetings page. Setting SelectedDate runs GetData, which rebuilds
 * the entries and the flags that say whether earlier or later years have any. The constructor
 * starts at January 1 of the current year and moves forward one year at a time while the year is
 * empty and a later one has entries. Changes in the data layer to meetings, polls or committee
 * order refresh the matching list, and data-layer errors are logged rather than thrown.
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
    public class MeetingsData : PageBaseData
    {
        private DateTime _selectedDate;
        private List<Committee> _committees;
        private IEnumerable<IGrouping<DateTime?, ICalendarEntry>> _calendarEntries;
        private bool _hasnextcalendarentries;
        private bool _hasprevcalendarentries;

        public MeetingsData()
        {
            // Setting the property runs GetData, which sets the two flags this loop tests.
            // Example: today in 2024 with the first meeting in 2026 steps 2024 → 2025 → 2026, then
            // stops because 2026 has entries. If no later entry exists, the loop ends on an empty
            // year.
            SelectedDate = new DateTime(DateTime.Today.Year, 1, 1);
            while(!HasCalendarEntries && HasNextCalendarEntries)
                SelectedDate = SelectedDate.AddYears(1);
            GetCommittees();
        }

        public override void DataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change to meetings or polls rebuilds the entries, and a new committee order
            // reloads Committees. The base handler still runs in both cases.
            if(e.PropertyName == "FilteredMeetings" || e.PropertyName == "FilteredPolls")
                GetData();
            else if(e.PropertyName == "OrderedCommittees")
                GetCommittees();
            base.DataPropertyChanged(sender, e);
        }

        public DateTime SelectedDate
        {
            get { return _selectedDate; }
            set
            {
                // Setting the same date again returns here, so the data is not reloaded.
                if(Equals(_selectedDate, value))
                    return;
                _selectedDate = value;
                // SelectedDateEnd is derived from SelectedDate, so bindings on it must be told as
                // well.
                OnPropertyChanged("SelectedDateEnd");
                OnPropertyChanged();
                GetData();
            }
        }

        private void GetCommittees()
        {
            try
            {
                Committees =
                    TwelveDataLayer.Instance.OrderedCommittees.ToList();
            }
            catch(Exception ex)
            {
                Logger.Instance.Log(Level.Error,
                    "MeetingsData.GetCommittees", ex, "Error in Data Property Changed.");
            }
        }

        public override void GetData()
        {
            try
            {
                // For a 2024 selection, nextdate is 2025-01-01 00:00 and prevdate is 2023-12-31
                // 23:59. These are the edges of the neighbouring years.
                var nextdate = SelectedDate.AddYears(1);
                var prevdate = SelectedDateEnd.AddYears(-1);
                // Only meetings whose committee has ShowInConstitution count, both here and in the
                // next/previous flags. The range includes both ends of the year.
                IEnumerable<ICalendarEntry> meetings = TwelveDataLayer.Instance.FilteredMeetings
                    .Where(m => m.Committee.ShowInConstitution == true)
                    .Where(m => m.BeginDate >= SelectedDate && m.BeginDate <= SelectedDateEnd)
                    .OrderBy(m => m.BeginDate);
                HasNextCalendarEntries =
                    TwelveDataLayer.Instance.FilteredMeetings.Where(m => m.Committee.ShowInConstitution == true)
                        .Any(m => m.BeginDate >= nextdate);
                HasPrevCalendarEntries =
                    TwelveDataLayer.Instance.FilteredMeetings.Where(m => m.Committee.ShowInConstitution == true)
                        .Any(m => m.BeginDate <= prevdate);
                if(SystemParameters.Instance.ShowVoting)
                {
                    var polls = TwelveDataLayer.Instance.FilteredPolls
                        .Where(p => p.CalendarDate >= SelectedDate && p.CalendarDate <= SelectedDateEnd)
                        .OrderBy(p => p.CalendarDate);

                    // Meetings and polls are merged and sorted by Date, then grouped. This gives
                    // one group per date in ascending order, and entries with a null Date sort
                    // first and share one group.
                    CalendarEntries =
                        meetings.Concat<ICalendarEntry>(polls)
                            .OrderBy(c => c.Date)
                            .GroupBy(c => c.Date);

                    // Polls can only turn a flag on, never clear one that meetings set. Unlike
                    // meetings, polls are not filtered by committee.
                    HasNextCalendarEntries = HasNextCalendarEntries ||
                        TwelveDataLayer.Instance.FilteredPolls.Any(p => p.CalendarDate >= nextdate);
                    HasPrevCalendarEntries = HasPrevCalendarEntries ||
                        TwelveDataLayer.Instance.FilteredPolls.Any(p => p.CalendarDate <= prevdate);
                }
                else
                {
                    CalendarEntries =
                        meetings.OrderBy(c => c.Date)
                            .GroupBy(c => c.Date);
                }
            }
            catch(Exception ex)
            {
                Logger.Instance.Log(Level.Error,
                    "MeetingsData.GetData", ex, "Error in Data Property Changed.");
            }
        }

        public DateTime SelectedDateEnd
        {
            // Last minute of the selected year, e.g. 2024-01-01 gives 2024-12-31 23:59.
            get { return SelectedDate.AddYears(1).AddMinutes(-1); }
        }

        public List<Committee> Committees
        {
            get { return _committees; }
            set
            {
                if(Equals(_committees, value))
                    return;
                _committees = value;
                OnPropertyChanged();
            }
        }

        public IEnumerable<IGrouping<DateTime?, ICalendarEntry>> CalendarEntries
        {
            get
            {
                return _calendarEntries;
            }
            set
            {
                if(Equals(_calendarEntries, value))
                    return;
                _calendarEntries = value;
                // HasCalendarEntries is computed from this value, so its change is raised too.
                OnPropertyChanged("HasCalendarEntries");
                OnPropertyChanged();
            }
        }

        public bool HasCalendarEntries
        {
            // Any() runs the grouped query again on each read.
            get { return CalendarEntries != null && CalendarEntries.Any(); }
        }

        public bool HasNextCalendarEntries
        {
            get { return _hasnextcalendarentries; }
            set
            {
                if(_hasnextcalendarentries == value)
                    return;
                _hasnextcalendarentries = value;
                OnPropertyChanged();
            }
        }

        public bool HasPrevCalendarEntries
        {
            get { return _hasprevcalendarentries; }
            set
            {
                if(_hasprevcalendarentries == value)
                    return;
                _hasprevcalendarentries = value;
                OnPropertyChanged();
            }
        }
    }
}
