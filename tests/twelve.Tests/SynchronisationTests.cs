/*
 * Runs the App's synchronisation against a service hosted in this process. Each test creates its
 * own ServiceFixture, and with it a new store, host and service layer, so no data passes between
 * tests. Licences are set before a run because they decide what is fetched and sent, and the
 * fixture's Dispose resets them to zero. Run with a start action such as RunPoll or RunAnnotation
 * runs just that part. Between runs the tests change the host's data directly (edit a title, end a
 * poll, delete a document or task) to check how local changes the service refuses are kept.
 */
using System;
using System.Linq;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.Helper;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Sync;
using com.cyvotro.twelve.Windows.Utility;
using Xunit;

namespace com.cyvotro.twelve.Windows.Tests
{
    /// <summary>
    /// The collection keeps these tests from running in parallel with others that use the same
    /// user, licence and store singletons.
    /// </summary>
    [Collection("CurrentUser")]
    public class SynchronisationTests
    {
        [Fact]
        public void AFullRunFillsAnEmptyStoreAndASecondRunPicksUpChanges()
        {
            using (var service = new ServiceFixture())
            {
                LicensingService.SetLicens((int)Common.Enums.Licensing.Basic);
                // The run's error is passed as the assertion message, so a failure shows why the
                // run ended.
                Assert.True(service.Run(), service.Error?.ToString());

                var layer = TwelveDataLayer.Instance;
                // The counts are those of the example data: two committees, two people, two
                // meetings and three agenda items.
                Assert.Equal(2, layer.CommitteesSet.Count());
                Assert.Equal(2, layer.PeopleSet.Count());
                Assert.Equal(2, layer.MeetingsSet.Count());
                Assert.Equal(3, layer.AgendasSet.Count());
                var document = layer.DocumentsSet.Single(d => d.Id == 101);
                // The first four bytes read "%PDF", which shows that the document's content was
                // downloaded and not only its record.
                Assert.StartsWith("%PDF", System.Text.Encoding.ASCII.GetString(document.DocumentContent.DocumentBlob, 0, 4));
                Assert.Equal(1, layer.InformationDocumentsSet.Count());
                var root = layer.InformationDocumentTypes.Single();
                Assert.Equal(201, root.InformationDocuments.Single().Id);
                Assert.Equal(2, layer.SubDocumentTypes(root.Id).Single().Id);
                // The visible name comes from the service and is written to the current tenant,
                // not to the twelve store.
                Assert.Equal("Example Ltd", TenantDataLayer.Instance.CurrentTenant.VisibleName);
                Assert.True(SystemParameters.Instance.LastSyncComplete);
                Assert.Equal(1, layer.CurrentPerson.Id);

                var meeting = service.Host.Data.Find("Meeting", 2).As<Sync.TwelveServiceReference.MeetingType>();
                meeting.Title = "Board meeting April";
                // The revision is raised together with the title, so the edited meeting reads as
                // changed to the second run, which must then bring the new title into the store.
                service.Host.Data.Find("Meeting", 2).Revision++;
                Assert.True(service.Run(), service.Error?.ToString());
                Assert.Equal("Board meeting April", TwelveDataLayer.Instance.MeetingsSet.Single(m => m.Id == 2).Title);
            }
        }

        [Fact]
        public void AWrongPasswordRaisesTheUnauthorizedEvent()
        {
            // The fixture logs in with a wrong password, so the service rejects the run.
            using (var service = new ServiceFixture("wrong"))
            {
                LicensingService.SetLicens((int)Common.Enums.Licensing.Basic);
                Assert.False(service.Run());
                Assert.True(service.Unauthorized, service.Error?.ToString());
                // After the rejected run the store holds no committees.
                Assert.False(TwelveDataLayer.Instance.CommitteesSet.Any());
            }
        }

        [Fact]
        public void VotesAnnotationsAndANewPasswordGoBackToTheService()
        {
            using (var service = new ServiceFixture())
            {
                LicensingService.SetLicens((int)(Common.Enums.Licensing.Basic | Common.Enums.Licensing.Voting));
                Assert.True(service.Run(), service.Error?.ToString());
                // The forms login token of the service layer is one the host issued.
                Assert.Contains(TwelveServiceLayer.Instance.FormsLoginToken, service.Host.Data.Tokens.Keys);
                var layer = TwelveDataLayer.Instance;
                Assert.Equal(2, layer.PollItemsSet.Count());

                // The negative ids -1 and -2 keep the two local votes apart when they are looked
                // up after the runs.
                layer.PollVotesSet.Add(new PollVote { Id = -1, IdPoll = 401, IdPollItem = 412, IdPerson = 1, Decision = "no", Comment = "too early", DecisionDate = DateTime.Now });
                var content = layer.DocumentsSet.Single(d => d.Id == 101).DocumentContent;
                content.AnnotationData = new byte[] { 1, 2, 3 };
                content.AnnotationChanged = true;
                layer.SaveChanges();

                Assert.True(service.Run(s => s.RunPoll()), service.Error?.ToString());
                var vote = service.Host.Data.Get<Sync.TwelveServiceReference.PollVoteType>().Single(v => v.PollItemId == 412 && v.PersonId == 1);
                Assert.Equal("no", vote.Decision);
                // A vote the service accepted gets a TransferDate.
                Assert.NotNull(layer.PollVotesSet.Single(v => v.Id == -1).TransferDate);

                // The poll ends: the service refuses a further vote, which stays to be sent.
                service.Host.Data.Find("Poll", 401).As<Sync.TwelveServiceReference.PollType>().EndDate = DateTime.Now.AddDays(-1);
                layer.PollVotesSet.Add(new PollVote { Id = -2, IdPoll = 401, IdPollItem = 411, IdPerson = 1, Decision = "yes", DecisionDate = DateTime.Now });
                layer.SaveChanges();
                Assert.True(service.Run(s => s.RunPoll()), service.Error?.ToString());
                // A vote the ended poll refused keeps a null TransferDate, so it stays to be sent.
                Assert.Null(layer.PollVotesSet.Single(v => v.Id == -2).TransferDate);

                Assert.True(service.Run(s => s.RunAnnotation()), service.Error?.ToString());
                // The host stores the annotation under the user and the key "Document/101".
                Assert.Equal("AQID", service.Host.Data.FindUser("anna").Annotations["Document/101"]);
                // Once the annotation is sent, AnnotationChanged is cleared.
                Assert.False(layer.DocumentsSet.Single(d => d.Id == 101).DocumentContent.AnnotationChanged);

                // The document is gone from the service: the annotation it refuses stays to be sent.
                service.Host.Data.Find("Document", 101).Deleted = true;
                content.AnnotationData = new byte[] { 4, 5, 6 };
                content.AnnotationChanged = true;
                layer.SaveChanges();
                Assert.True(service.Run(s => s.RunAnnotation()), service.Error?.ToString());
                // The run itself succeeds; only the refused annotation keeps its flag.
                Assert.True(content.AnnotationChanged);

                // The password change is sent straight through the service layer and the host
                // stores the new password for anna.
                Assert.True(TwelveServiceLayer.Instance.ChangePassword("new secret").Success);
                Assert.Equal("new secret", service.Host.Data.FindUser("anna").Password);
            }
        }

        [Fact]
        public void AnUnreachableServiceIsOfflineAndTheRunEndsInError()
        {
            using (var service = new ServiceFixture())
            {
                // IsOnline is true while the host runs and false once it is stopped.
                Assert.True(TwelveServiceLayer.IsOnline(service.Host.Address.ToString()));
                service.Host.Stop();
                Assert.False(TwelveServiceLayer.IsOnline(service.Host.Address.ToString()));

                var certificate = TwelveDataLayer.Instance.Certificates;
                // The service layer is set up again against the stopped host with a ten-second
                // timeout, so the run fails faster than with the fixture's sixty seconds.
                TwelveServiceLayer.Initialize(service.Host.Address.ToString(), TimeSpan.FromSeconds(10), 3, false, true, certificate.ClientIdentity, certificate.ClientCertificate, certificate.ClientPassword);
                LicensingService.SetLicens((int)Common.Enums.Licensing.Basic);
                Assert.False(service.Run());
                // The failed run reports an UnavailableException as its error.
                Assert.IsType<UnavailableException>(service.Error);
            }
        }

        [Fact]
        public void WithoutALicenceARunDownloadsNothing()
        {
            using (var service = new ServiceFixture())
            {
                // Without a licence the run still completes without error, but it fetches no
                // committees and leaves the tenant's visible name null.
                Assert.True(service.Run(), service.Error?.ToString());
                Assert.False(TwelveDataLayer.Instance.CommitteesSet.Any());
                Assert.Null(TenantDataLayer.Instance.CurrentTenant.VisibleName);
            }
        }

        [Fact]
        public void MinutesAndTasksGoBackAndADocumentIsReloadedInFull()
        {
            using (var service = new ServiceFixture())
            {
                LicensingService.SetLicens((int)(Common.Enums.Licensing.Basic | Common.Enums.Licensing.MeetingMinutes | Common.Enums.Licensing.TaskManagement));
                Assert.True(service.Run(), service.Error?.ToString());
                var layer = TwelveDataLayer.Instance;
                Assert.Equal(new DateTime(2030, 12, 31), TwelveServiceLayer.Instance.GetPasswordExpireDate());

                var agenda = layer.AgendasSet.Single(a => a.Id == 12);
                agenda.Minutes = "Approved";
                agenda.PostVoteResult = "5:0";
                // Minutes, vote result and task title are only sent when their change flags are
                // set, so HasChanges and Changed are set before saving.
                agenda.HasChanges = true;
                var task = layer.ProjectTasksSet.Single(t => t.Id == 511);
                task.Title = "Prepare the budget 2027";
                task.Changed = true;
                layer.SaveChanges();

                // RunAgendaType sends the agenda changes, the host holds the new minutes and vote
                // result, and HasChanges is cleared.
                Assert.True(service.Run(s => s.RunAgendaType()), service.Error?.ToString());
                var written = service.Host.Data.Find("Agenda", 12).As<Sync.TwelveServiceReference.AgendaType>();
                Assert.Equal("Approved", written.Minutes);
                Assert.Equal("5:0", written.PostVoteResult);
                Assert.False(agenda.HasChanges);

                Assert.True(service.Run(s => s.RunProjectTask()), service.Error?.ToString());
                Assert.Equal("Prepare the budget 2027", service.Host.Data.Find("ProjectTask", 511).As<Sync.TwelveServiceReference.ProjectTaskType>().Title);

                // The task is gone from the service: the change it refuses stays to be sent.
                service.Host.Data.Find("ProjectTask", 511).Deleted = true;
                task.Title = "Prepare the budget 2028";
                task.Changed = true;
                layer.SaveChanges();
                Assert.True(service.Run(s => s.RunProjectTask()), service.Error?.ToString());
                // Changed stays true because the service refused the change to the deleted task.
                Assert.True(task.Changed);

                var document = layer.DocumentsSet.Single(d => d.Id == 101);
                var original = document.DocumentContent.DocumentBlob;
                // The stored blob is overwritten with a single byte, so only a reload from the
                // service can bring back the original content.
                document.DocumentContent.DocumentBlob = new byte[] { 0 };
                layer.SaveChanges();
                TwelveServiceLayer.Instance.ReloadDocument(document);
                Assert.Equal(original, layer.DocumentsSet.Single(d => d.Id == 101).DocumentContent.DocumentBlob);
            }
        }

        [Fact]
        public void HandwrittenNotesAndCollaborationDocumentsGoBack()
        {
            using (var service = new ServiceFixture())
            {
                LicensingService.SetLicens((int)(Common.Enums.Licensing.Basic | Common.Enums.Licensing.FeedbackAndCollaboration));
                Assert.True(service.Run(), service.Error?.ToString());
                var layer = TwelveDataLayer.Instance;
                var pdf = layer.DocumentsSet.Single(d => d.Id == 101).DocumentContent.DocumentBlob;

                // The handwritten note reuses the downloaded PDF and is marked with HasChanges so
                // the next run sends it.
                var note = new AgendaPersonDocumentType { AgendaId = 12, DocumentGuid = "note-1", DocumentName = "note", PhysicalType = ".pdf", DocumentBlob = pdf, HasChanges = true };
                layer.AgendaPersonDocumentTypesSet.Add(note);
                var collaboration = new CollaborationDocument { Title = "Budget remarks", PhysicalType = ".pdf", CollaborationGuid = "c-1", IdSenderPerson = 1, CollaborationDocumentContent = new CollaborationDocumentContent { DocumentBlob = pdf } };
                collaboration.Collaborations.Add(new Collaboration { IdRecipientPerson = 2, CollaborationGuid = "c-1" });
                layer.CollaborationDocumentsSet.Add(collaboration);
                // Saved first so that collaboration.Id holds the store's key before the queue
                // entry refers to it.
                layer.SaveChanges();
                // PersonIdGuid joins the recipient's id and the collaboration GUID with a
                // semicolon, 2 and "c-1" here.
                layer.CollaborationQueuesSet.Add(new CollaborationQueue { IdCollaborationDocument = collaboration.Id, PersonIdGuid = "2;c-1", Operation = "insert", ObjectType = "Collaboration" });
                layer.SaveChanges();

                Assert.True(service.Run(s => s.RunAgendaPersonDocumentType()), service.Error?.ToString());
                Assert.False(note.HasChanges);
                // The host holds exactly one note with this GUID, and its id equals the note's id
                // in the store.
                Assert.Single(service.Host.Data.Get<Sync.TwelveServiceReference.AgendaPersonDocumentType>(), d => d.DocumentGuid == "note-1" && d.Id == note.Id);

                Assert.True(service.Run(s => s.RunCollaboration()), service.Error?.ToString());
                // The run empties the collaboration queue, and the collaboration gets a SyncDate.
                Assert.Empty(layer.CollaborationQueuesSet.ToList());
                Assert.Single(service.Host.Data.Get<Sync.TwelveServiceReference.CollaborationDocumentType>(), d => d.Title == "Budget remarks");
                Assert.NotNull(layer.CollaborationsSet.Single().SyncDate);
            }
        }
    }
}
