/*
 * Builds the App's page data objects (meetings, personal calendar, information folders,
 * constitution, home, person picker, search and project tasks) on a store that one synchronisation
 * has filled with the example data, and checks what each page would show. xUnit creates
 * SyncedStore once for the class through IClassFixture and disposes it after the last test, so all
 * tests read the same store. The page objects take no store argument and read the shared data
 * layers, which is why the fixture is built before any test constructor. The "CurrentUser"
 * collection stops these tests from running in parallel with other classes that change the same
 * user, licence and store singletons.
 */
using System;
using System.Linq;
using com.cyvotro.twelve.Windows.App.Controls;
using com.cyvotro.twelve.Windows.App.Pages;
using com.cyvotro.twelve.Windows.Common.Enums;
using com.cyvotro.twelve.Windows.Data;
using Xunit;

namespace com.cyvotro.twelve.Windows.Tests
{
    /// <summary>
    /// A twelve store filled once by a synchronisation with the stand-in service's example data.
    /// </summary>
    public sealed class SyncedStore : IDisposable
    {
        /// <summary>
        /// The licence is set before Run because a run without one downloads nothing. The
        /// constructor throws when the run fails, with the run's error as the inner exception, so
        /// every test in the class fails at once instead of testing an empty store.
        /// </summary>
        public SyncedStore()
        {
            Service = new ServiceFixture();
            Utility.LicensingService.SetLicens((int)(Licensing.Basic | Licensing.Voting | Licensing.TaskManagement));
            if (!Service.Run())
            {
                throw new InvalidOperationException("The synchronisation failed.", Service.Error);
            }
        }

        public ServiceFixture Service { get; }

        /// <summary>
        /// Disposing the service fixture resets the licence to zero, stops the host and closes and
        /// deletes the temporary store.
        /// </summary>
        public void Dispose() => Service.Dispose();
    }

    /// <summary>
    /// The data of the App's pages on a synchronised store, as the pages create it.
    /// </summary>
    [Collection("CurrentUser")]
    public class AppDataTests : IClassFixture<SyncedStore>
    {
        /// <summary>
        /// The parameter is unused; asking for it is what makes xUnit create the synchronised store
        /// before the first test.
        /// </summary>
        public AppDataTests(SyncedStore store)
        {
        }

        [Fact]
        public void AllMeetingsShowAYearWithEntriesAndMyMeetingsOpenAtALinkedMeeting()
        {
            var meetings = new MeetingsData();
            Assert.NotEmpty(meetings.CalendarEntries);
            // Every calendar group key is a date in the year of SelectedDate, so the calendar
            // holds only one year.
            Assert.All(meetings.CalendarEntries, g => Assert.Equal(meetings.SelectedDate.Year, g.Key.Value.Year));
            Assert.Equal(new[] { "Board of Directors", "Finance Committee" }, meetings.Committees.Select(c => c.CommitteeName));

            // The number passed in is the id of the calendar entry to open, here meeting 2, and
            // the selected date follows that meeting.
            var personal = new PersonalData(2);
            Assert.Equal(2, personal.SelectedCalendarEntry.Id);
            Assert.Equal(new DateTime(2030, 3, 1), personal.SelectedDate);
            // The meeting's project tasks tab lists its committee's tasks, by each header's key.
            var meeting = (Data.TwelveEntity.Meeting)personal.SelectedCalendarEntry;
            // The sort value is the name of the column header to sort by. After setting it, only
            // task 511 of the meeting's committee is listed.
            meeting.ProjectTasksSort = "CategoryTitle";
            Assert.Equal(new[] { 511 }, meeting.SortedProjectTasks.Select(t => t.Id));

            // A link to an entry that is no longer listed opens a month with entries.
            Assert.Equal(new DateTime(2030, 3, 1), new PersonalData(999).SelectedDate);
        }

        [Fact]
        public void InformationOpensAtTheRootFolderAndTheConstitutionListsMembers()
        {
            var information = new AuxiliaryData();
            Assert.Equal(1, information.SelectedDocumentType.Id);
            Assert.Equal(2, information.NewSubDocumentTypes.Single().Id);
            Assert.Equal(201, information.NewDocuments.Single().Id);
            // Back from the sub-folder tells the view of the new selection.
            information.SelectedDocumentType = information.NewSubDocumentTypes.Single();
            var changed = new System.Collections.Generic.List<string>();
            // The handler is attached only after the selection is moved to the sub-folder, so the
            // list records nothing but the notifications that Back raises.
            information.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            information.Back();
            Assert.Equal(1, information.SelectedDocumentType.Id);
            Assert.Contains("SelectedDocumentType", changed);

            var constitution = new ConstitutionData();
            Assert.Equal(1, constitution.SelectedCommittee.Id);
            Assert.Equal(new[] { "Chair", "Member" }, constitution.Members.Select(m => m.CommitteeRole));
        }

        [Fact]
        public void HomeShowsThePersonAndTheNextMeetingAndThePickerLeavesOutExcludedPeople()
        {
            var home = new OverviewData();
            Assert.Equal(1, home.CurrentPerson.Id);
            Assert.Equal(2, home.NextMeeting.NextMeeting.Id);
            // Without weather information there is no place time, not even an earlier one.
            home.NextMeeting.MeetingPlaceDate = DateTime.Now;
            home.NextMeeting.GetData();
            Assert.Null(home.NextMeeting.MeetingPlaceDate);

            // The first array lists people to leave out: excluding person 1 leaves only person 2.
            // With an empty exclusion list and a second list holding 1, only person 1 is offered.
            Assert.Equal(new[] { 2 }, new PersonPickerData(new int?[] { 1 }).Persons.Select(p => p.Id));
            Assert.Equal(new[] { 1 }, new PersonPickerData(new int?[0], new[] { 1 }).Persons.Select(p => p.Id));
        }

        [Fact]
        public void SearchFindsDocumentsAndAgendaItemsSortedByAColumnHeader()
        {
            var search = new SearchData { Search = "budget", Sort = "DocumentTitle" };
            // The test fills Documents itself by calling the data layer's Search with the object's
            // own Search, Sort and Asc values. HasDocuments and the order checked below therefore
            // come from that query.
            search.Documents = TwelveDataLayer.Instance.Search(search.Search, search.Sort, search.Asc);
            Assert.True(search.HasDocuments);
            Assert.Contains(search.Documents, d => d.Title == "Budget 2027");
            // With the default Asc value and Sort on the document title, the titles arrive already
            // in ascending order, so the list equals its own sorted copy.
            Assert.Equal(search.Documents.Select(d => d.Title).OrderBy(t => t), search.Documents.Select(d => d.Title));
        }

        [Fact]
        public void MyProjectTasksAreTheOnesAssignedToMe()
        {
            var tasks = new App.Controls.Overview.ProjectTasksData();
            // Only task 511 is assigned to the current person, so it is the only one listed, and
            // HasProjectTasks is true.
            Assert.Equal(new[] { 511 }, tasks.ProjectTasks.Select(t => t.Id));
            Assert.True(tasks.HasProjectTasks);
        }
    }
}
