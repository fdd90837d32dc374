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
    [Collection("CurrentUser")]
    public class SynchronisationTests
    {
        [Fact]
        public void AFullRunFillsAnEmptyStoreAndASecondRunPicksUpChanges()
        {
            using (var service = new ServiceFixture())
            {
                LicensingService.SetLicens((int)Common.Enums.Licensing.Basic);
                Assert.True(service.Run(), service.Error?.ToString());

                var layer = TwelveDataLayer.Instance;
                Assert.Equal(2, layer.CommitteesSet.Count());
                Assert.Equal(2, layer.PeopleSet.Count());
                Assert.Equal(2, layer.MeetingsSet.Count());
                Assert.Equal(3, layer.AgendasSet.Count());
                var document = layer.DocumentsSet.Single(d => d.Id == 101);
                Assert.StartsWith("%PDF", System.Text.Encoding.ASCII.GetString(document.DocumentContent.DocumentBlob, 0, 4));
                Assert.Equal(1, layer.InformationDocumentsSet.Count());
                Assert.Equal("Example Ltd", TenantDataLayer.Instance.CurrentTenant.VisibleName);
                Assert.True(SystemParameters.Instance.LastSyncComplete);
                Assert.Equal(1, layer.CurrentPerson.Id);

                var meeting = service.Host.Data.Find("Meeting", 2).As<Sync.TwelveServiceReference.MeetingType>();
                meeting.Title = "Board meeting April";
                service.Host.Data.Find("Meeting", 2).Revision++;
                Assert.True(service.Run(), service.Error?.ToString());
                Assert.Equal("Board meeting April", TwelveDataLayer.Instance.MeetingsSet.Single(m => m.Id == 2).Title);
            }
        }

        [Fact]
        public void AWrongPasswordRaisesTheUnauthorizedEvent()
        {
            using (var service = new ServiceFixture("wrong"))
            {
                LicensingService.SetLicens((int)Common.Enums.Licensing.Basic);
                Assert.False(service.Run());
                Assert.True(service.Unauthorized, service.Error?.ToString());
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
                Assert.Contains(TwelveServiceLayer.Instance.FormsLoginToken, service.Host.Data.Tokens.Keys);
                var layer = TwelveDataLayer.Instance;
                Assert.Equal(2, layer.PollItemsSet.Count());

                layer.PollVotesSet.Add(new PollVote { Id = -1, IdPoll = 401, IdPollItem = 412, IdPerson = 1, Decision = "no", Comment = "too early", DecisionDate = DateTime.Now });
                var content = layer.DocumentsSet.Single(d => d.Id == 101).DocumentContent;
                content.AnnotationData = new byte[] { 1, 2, 3 };
                content.AnnotationChanged = true;
                layer.SaveChanges();

                Assert.True(service.Run(s => s.RunPoll()), service.Error?.ToString());
                var vote = service.Host.Data.Get<Sync.TwelveServiceReference.PollVoteType>().Single(v => v.PollItemId == 412 && v.PersonId == 1);
                Assert.Equal("no", vote.Decision);
                Assert.NotNull(layer.PollVotesSet.Single(v => v.Id == -1).TransferDate);

                // The poll ends: the service refuses a further vote, which stays to be sent.
                service.Host.Data.Find("Poll", 401).As<Sync.TwelveServiceReference.PollType>().EndDate = DateTime.Now.AddDays(-1);
                layer.PollVotesSet.Add(new PollVote { Id = -2, IdPoll = 401, IdPollItem = 411, IdPerson = 1, Decision = "yes", DecisionDate = DateTime.Now });
                layer.SaveChanges();
                Assert.True(service.Run(s => s.RunPoll()), service.Error?.ToString());
                Assert.Null(layer.PollVotesSet.Single(v => v.Id == -2).TransferDate);

                Assert.True(service.Run(s => s.RunAnnotation()), service.Error?.ToString());
                Assert.Equal("AQID", service.Host.Data.FindUser("anna").Annotations["Document/101"]);
                Assert.False(layer.DocumentsSet.Single(d => d.Id == 101).DocumentContent.AnnotationChanged);

                Assert.True(TwelveServiceLayer.Instance.ChangePassword("new secret").Success);
                Assert.Equal("new secret", service.Host.Data.FindUser("anna").Password);
            }
        }

        [Fact]
        public void AnUnreachableServiceIsOfflineAndTheRunEndsInError()
        {
            using (var service = new ServiceFixture())
            {
                Assert.True(TwelveServiceLayer.IsOnline(service.Host.Address.ToString()));
                service.Host.Stop();
                Assert.False(TwelveServiceLayer.IsOnline(service.Host.Address.ToString()));

                var certificate = TwelveDataLayer.Instance.Certificates;
                TwelveServiceLayer.Initialize(service.Host.Address.ToString(), TimeSpan.FromSeconds(10), 3, false, true, certificate.ClientIdentity, certificate.ClientCertificate, certificate.ClientPassword);
                LicensingService.SetLicens((int)Common.Enums.Licensing.Basic);
                Assert.False(service.Run());
                Assert.IsType<UnavailableException>(service.Error);
            }
        }

        [Fact]
        public void WithoutALicenceARunDownloadsNothing()
        {
            using (var service = new ServiceFixture())
            {
                Assert.True(service.Run(), service.Error?.ToString());
                Assert.False(TwelveDataLayer.Instance.CommitteesSet.Any());
                Assert.Null(TenantDataLayer.Instance.CurrentTenant.VisibleName);
            }
        }
    }
}
