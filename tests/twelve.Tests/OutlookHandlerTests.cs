/*
 * Drives OutlookHandler the way a meetings export does: it empties an existing tenant calendar,
 * fills it with timed and all-day appointments, and finally removes the calendar. Each block opens
 * its own handler in a using statement. The calendar name carries a new GUID, so a calendar left
 * by another run cannot be confused with this one.
 */
using System;
using System.Linq;
using com.cyvotro.twelve.Windows.Utility;
using Microsoft.Office.Interop.Outlook;
using Xunit;

namespace com.cyvotro.twelve.Windows.Tests
{
    [Collection("CurrentUser")]
    public class OutlookHandlerTests
    {
        [Fact]
        public void ExportReplacesTheTenantCalendarAndRemoveDeletesIt()
        {
            var name = "Tenant " + Guid.NewGuid().ToString("N");
            var day = DateTime.Today.AddDays(3);
            // The first pass creates the calendar and the second finds it, so CalendarCreated must
            // be false on run 0 and true on run 1. Because the second pass also ends with exactly
            // three items, it shows that RemoveAppointments removed the first pass's items.
            for (int run = 0; run < 2; run++)
            {
                // As Meetings.Export: empty an existing calendar, then fill it.
                using (var oh = new OutlookHandler())
                {
                    Assert.Equal(run == 1, oh.CalendarCreated(name));
                    if (oh.CalendarCreated(name)) oh.RemoveAppointments(oh.GetCalendar(name));
                    var calendar = oh.GetCalendar(name);
                    oh.AddAppointment(calendar, day.AddHours(9), day.AddHours(11), "Board", "1. Budget", "Room 1", "Board");
                    oh.AddAppointment(calendar, day.AddHours(14), day.AddHours(15), "Finance", null, "Room 2", "Finance");
                    // The all-day appointment is given 8:00, yet its start is midnight of that day
                    // and its end midnight of the next day, as checked below.
                    oh.AddAllDayAppointment(calendar, day.AddHours(8), "Poll", "Vote", "", "Poll");

                    // Items is read by index from 1 to Count, matching the one-based indexing of
                    // the Outlook collection.
                    var items = Enumerable.Range(1, calendar.Items.Count).Select(i => (AppointmentItem)calendar.Items[i]).ToList();
                    // The subjects are sorted before the comparison, so the test does not depend
                    // on the order Outlook returns the items in.
                    Assert.Equal(new[] { "Board", "Finance", "Poll" }, items.Select(a => a.Subject).OrderBy(s => s));
                    var board = items.Single(a => a.Subject == "Board");
                    Assert.Equal(day.AddHours(11), board.End);
                    Assert.Equal("Room 1", board.Location);
                    var poll = items.Single(a => a.AllDayEvent);
                    Assert.Equal(day, poll.Start);
                    Assert.Equal(day.AddDays(1), poll.End);
                    Assert.Equal("Poll", poll.Categories);
                }
            }

            using (var oh = new OutlookHandler())
            {
                oh.RemoveCalendar(name);
                Assert.False(oh.CalendarCreated(name));
                // Removing the calendar again after it is gone must not throw.
                oh.RemoveCalendar(name);
            }
        }
    }
}
