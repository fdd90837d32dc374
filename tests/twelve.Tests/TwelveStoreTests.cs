/*
 * Tests for the per-tenant twelve store, which TwelveDataLayer.Initialize opens for a tenant that
 * TenantDataLayer has registered. Initialize creates the database file, seeds its system
 * parameters and stores a wrapped key on the tenant. The tests cover reopening, a key wrapped with
 * another password, and BaseDataLayer's Reset, Wipe and certificate copying. Further tests check
 * how Translations, SystemParameters and the page queries read stored rows. OpenStore is the
 * common setup; Dispose(true) and Reset are used between steps so that later asserts read from
 * disk.
 */
using System;
using System.Linq;
using System.Text;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.Helper;
using com.cyvotro.twelve.Windows.Data.TenantEntity;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Security;
using Xunit;

namespace com.cyvotro.twelve.Windows.Tests
{
    [Collection("CurrentUser")]
    public class TwelveStoreTests : IDisposable
    {
        private readonly StoreFolder _folder = new StoreFolder();

        public void Dispose() => _folder.Dispose();

        /// <summary>
        /// A provisioned tenant whose twelve store is opened the way the login does it.
        /// </summary>
        internal static Tenant OpenStore()
        {
            // The tenant is marked provisioned and saved, then made current before Initialize,
            // matching the order the login uses.
            var tenant = TenantDataLayer.Instance.GetTenant("board", "anna", true);
            tenant.ProvisioningComplete = true;
            TenantDataLayer.Instance.SaveChanges();
            TenantDataLayer.Instance.CurrentTenant = tenant;
            // A null progress handler is allowed.
            TwelveDataLayer.Initialize(tenant, null);
            return tenant;
        }

        [Fact]
        public void InitializeCreatesASeededStoreWithAWrappedKeyAndReopensIt()
        {
            var progress = 0;
            var tenant = TenantDataLayer.Instance.GetTenant("board", "anna", true);
            TenantDataLayer.Instance.SaveChanges();
            // The handler counts progress events, and a fresh store raises exactly two.
            TwelveDataLayer.Initialize(tenant, (s, e) => progress++);

            Assert.True(TwelveDataLayer.IsInitialized);
            Assert.Equal(2, progress);
            Assert.True(tenant.DatabaseCreated);
            Assert.True(System.IO.File.Exists(tenant.DatabasePath));
            // The stored key is wrapped, and unwrapping it with "secret" must give 20 bytes.
            Assert.Equal(20, Encryption.Unprotect(tenant.DatabaseKey, "secret").Length);
            var names = TwelveDataLayer.Instance.SystemParametersSet.OrderBy(p => p.Id).Select(p => p.Name).ToList();
            // Ordered by Id, these five seeded parameters show the order in which they were
            // created.
            Assert.Equal(new[] { "version", "lastsyncdatecomplete", "lastsynccomplete", "lastsyncdate", "lastlogsend" }, names);
            Assert.NotNull(TwelveDataLayer.Instance.Certificates);
            Assert.Null(SystemParameters.Instance.LastSyncDate);
            Assert.False(SystemParameters.Instance.LastSyncComplete);

            var key = tenant.DatabaseKey;
            // This flag is written through SystemParameters, and the reopen below proves it was
            // persisted.
            SystemParameters.Instance.LastSyncComplete = true;
            TwelveDataLayer.Dispose(true);
            Assert.False(TwelveDataLayer.IsInitialized);

            TwelveDataLayer.Initialize(tenant, null);
            // Reopening reuses the existing wrapped key and does not generate a new one.
            Assert.Equal(key, tenant.DatabaseKey);
            Assert.True(SystemParameters.Instance.LastSyncComplete);
        }

        [Fact]
        public void AKeyWrappedWithAnotherPasswordAsksForANewStore()
        {
            var tenant = OpenStore();
            TwelveDataLayer.Dispose(true);
            // The user now has a different password, so the stored key can no longer be unwrapped.
            CurrentUser.Initialize("anna", "changed elsewhere", "BOARD", "UniqueId");

            // Initialize throws OutOfDateException with task InitDatabase.
            var error = Assert.Throws<TwelveDataLayer.OutOfDateException>(() => TwelveDataLayer.Initialize(tenant, null));
            Assert.Equal(TwelveDataLayer.OutOfDateException.OutOfDateTask.InitDatabase, error.Task);

            // Reset clears DatabaseCreated, after which Initialize builds a new store.
            BaseDataLayer.Reset();
            Assert.False(tenant.DatabaseCreated);
            TwelveDataLayer.Initialize(tenant, null);
            Assert.True(TwelveDataLayer.IsInitialized);
        }

        [Fact]
        public void TranslationsAndSystemParametersReadWhatIsStored()
        {
            OpenStore();
            // With nothing stored, the English default is returned.
            Assert.Equal("Poll", Translations.Instance.LabelPoll);
            Translations.Instance.Language = Languages.German;
            // The attachment holds semicolon-separated rows of language, screen, control and text,
            // with a header line that starts with '#'.
            TenantDataLayer.Instance.UpdateSystemParameter(new SystemParameter
            {
                Name = "translations",
                Attachment = Encoding.UTF8.GetBytes("# language;screen;control;text\nde;Poll;LabelPoll;Abstimmung\nen;Poll;LabelTaskDocument;Task\n")
            });
            Assert.Equal("Abstimmung", Translations.Instance.LabelPoll);
            // An English row is still returned while the language is German, because no German row
            // exists for that control.
            Assert.Equal("Task", Translations.Instance.LabelTaskDocument);
            // Only the two data rows are stored; the '#' header line is not counted.
            Assert.Equal(2, TenantDataLayer.Instance.Translations.Count());

            // Explicit Ids 40 and 41 keep these rows apart from the seeded parameters.
            TwelveDataLayer.Instance.SystemParametersSet.Add(new SystemParameter { Id = 40, Name = "usemoduletaskmanagement", Value = "Yes" });
            TwelveDataLayer.Instance.SystemParametersSet.Add(new SystemParameter { Id = 41, Name = "license", Value = "3" });
            TwelveDataLayer.Instance.SaveChanges();
            Assert.True(SystemParameters.Instance.UseModuleTaskManagement);
            Assert.Equal(3, SystemParameters.Instance.License);
            // A parameter that was never stored reads as false.
            Assert.False(SystemParameters.Instance.EnableResetPassword);
        }

        [Fact]
        public void CertificatesOutliveAResetAndWipeRemovesEverything()
        {
            var tenant = OpenStore();
            TwelveDataLayer.Instance.Certificates.ClientIdentity = "CN=anna";
            TwelveDataLayer.Instance.SaveChanges();
            // The certificates are copied to the tenant before Reset deletes the database file.
            BaseDataLayer.CopyCertificatesToTenant();
            BaseDataLayer.Reset();
            Assert.False(System.IO.File.Exists(tenant.DatabasePath));

            TwelveDataLayer.Initialize(tenant, null);
            // A new store starts with no identity until CopyCertificatesToTwelve brings the saved
            // one back.
            Assert.Null(TwelveDataLayer.Instance.Certificates.ClientIdentity);
            BaseDataLayer.CopyCertificatesToTwelve();
            Assert.Equal("CN=anna", TwelveDataLayer.Instance.Certificates.ClientIdentity);

            // Wipe closes the store, deletes its file and removes every tenant.
            BaseDataLayer.Wipe();
            Assert.False(TwelveDataLayer.IsInitialized);
            Assert.False(System.IO.File.Exists(tenant.DatabasePath));
            Assert.Empty(TenantDataLayer.Instance.Tenants.ToList());
        }

        [Fact]
        public void OpeningOrClosingAnAgendaRaisesWhatItShows()
        {
            var agenda = new Agenda { Description = "Budget" };
            var changes = new System.Collections.Generic.List<string>();
            agenda.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);
            // Each toggle of IsAgendaOpen raises ShowAllDocuments, so opening and then closing
            // gives two notifications.
            agenda.IsAgendaOpen = true;
            Assert.True(agenda.ShowAllDocuments);
            agenda.IsAgendaOpen = false;
            Assert.Equal(2, changes.Count(c => c == "ShowAllDocuments"));
        }

        [Fact]
        public void PageQueriesAnswerOnStoredMeetingsAndDocuments()
        {
            OpenStore();
            var layer = TwelveDataLayer.Instance;
            // Person 7 is a member of committee 1 only, so meetings 10 and 11 are personal and
            // meeting 12 in committee 2 is not.
            layer.PeopleSet.Add(new Person { Id = 7, Firstname = "Anna", Lastname = "Berg", UniqueId = "BOARD\\anna" });
            layer.CommitteesSet.Add(new Committee { Id = 1, CommitteeName = "Board", ShowInConstitution = true });
            layer.CommitteesSet.Add(new Committee { Id = 2, CommitteeName = "Audit", ShowInConstitution = true });
            layer.CommitteePeopleSet.Add(new CommitteePerson { Id = 1, IdCommittee = 1, IdPerson = 7, ShowInConstitution = true });
            layer.MeetingsSet.Add(new Meeting { Id = 10, Title = "Past", IdCommittee = 1, BeginDate = DateTime.Now.AddDays(-3), EndDate = DateTime.Now.AddDays(-3).AddHours(2) });
            layer.MeetingsSet.Add(new Meeting { Id = 11, Title = "Next", IdCommittee = 1, BeginDate = DateTime.Now.AddDays(2), EndDate = DateTime.Now.AddDays(2).AddHours(2) });
            layer.MeetingsSet.Add(new Meeting { Id = 12, Title = "Audit review", IdCommittee = 2, BeginDate = DateTime.Now.AddDays(1), EndDate = DateTime.Now.AddDays(1).AddHours(2) });
            layer.DocumentTypesSet.Add(new DocumentType { Id = 3, DisplayText = "Minutes" });
            layer.DocumentsSet.Add(new Document { Id = 20, Title = "Budget plan", IdMeeting = 11, IdDocumentType = 3, PhysicalType = ".pdf", DocumentContent = new DocumentContent() });
            layer.DocumentsSet.Add(new Document { Id = 21, Title = "Minutes", IdMeeting = 11, IdDocumentType = 3, PhysicalType = ".pdf", ViewDate = DateTime.Now, DocumentContent = new DocumentContent() });
            layer.DocumentsSet.Add(new Document { Id = 22, Title = "Audit budget", IdMeeting = 12, IdDocumentType = 3, PhysicalType = ".pdf", DocumentContent = new DocumentContent() });
            layer.SaveChanges();

            Assert.Equal(7, layer.CurrentPerson.Id);
            Assert.Equal(7, CurrentUser.Instance.PersonId);
            // Personal meetings come in begin-date order: 10 is three days ago and 11 is in two
            // days.
            Assert.Equal(new[] { 10, 11 }, layer.PersonalMeetings.Select(m => m.Id));
            // All meetings sorted by begin date: 10 is at -3 days, 12 at +1 and 11 at +2.
            Assert.Equal(new[] { 10, 12, 11 }, layer.FilteredMeetings.Select(m => m.Id));
            // The next meeting is 11, not the sooner 12, because 12 belongs to a committee person
            // 7 is not in.
            Assert.Equal(11, layer.NextMeeting.Id);
            // Documents without a ViewDate are unread: 20 and 22.
            Assert.Equal(new[] { 20, 22 }, layer.UnreadDocuments.Select(d => d.Id).OrderBy(i => i));
            // Of the two unread documents, only 20 belongs to a personal meeting.
            Assert.Equal(1, layer.UnreadDocumentsPersonalMeetingsCount);
            // Committee 2 has no members, so only committee 1 is listed.
            Assert.Equal(new[] { 1 }, layer.ConstitutionCommittees.Select(c => c.Id));
            // "budget" matches both titles whatever their case, and the results come back in the
            // order shown.
            Assert.Equal(new[] { "Audit budget", "Budget plan" }, layer.Search("budget", "Title", true).Select(d => ((DocumentBase)d).Title));
            Assert.Equal(3, layer.DocumentCount);
        }
    }
}
