/*
 * Tests for the tenant store, each starting from a fresh StoreFolder and reaching the store
 * through the TenantDataLayer singleton. Each test changes tenants, saves, then calls
 * TenantDataLayer.Dispose(true) so that the next Instance access must read back what was written.
 * UserVersion opens its own SQLite connection to check the schema version stamped in the file.
 * Tests in the "CurrentUser" collection share state and so never run in parallel.
 */
using System;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using Xunit;

namespace com.cyvotro.twelve.Windows.Tests
{
    /// <summary>
    /// xUnit does not run tests in the same collection at the same time, which matters because
    /// TenantDataLayer.Instance and the store path are shared.
    /// </summary>
    [Collection("CurrentUser")]
    public class TenantStoreTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own StoreFolder, and
        /// Dispose releases it afterwards.
        /// </summary>
        private readonly StoreFolder _folder = new StoreFolder();

        public void Dispose() => _folder.Dispose();

        /// <summary>
        /// Reads SQLite's user_version header field straight from the file, bypassing the data
        /// layer, so the test sees what is actually stored.
        /// </summary>
        private static long UserVersion()
        {
            using (var connection = new SQLiteConnection("Data Source=" + Utility.Path.TenantDatabase))
            {
                connection.Open();
                return (long)new SQLiteCommand("PRAGMA user_version", connection).ExecuteScalar();
            }
        }

        [Fact]
        public void TenantCreatedByGetTenantSurvivesAReopen()
        {
            var tenant = TenantDataLayer.Instance.GetTenant("board", "anna", true);
            tenant.ServiceUrl = "https://127.0.0.1:8443/VRService.svc";
            TenantDataLayer.Instance.SaveChanges();
            Assert.Null(TenantDataLayer.Instance.GetTenant("board", "bob"));
            // A lookup for "nna" must not match "anna", so a partial name match is not accepted.
            Assert.Null(TenantDataLayer.Instance.GetTenant("board", "nna"));
            // A newly created store is expected to carry schema version 8.
            Assert.Equal(8, UserVersion());

            // The singleton is dropped here, so the asserts below read values loaded from disk and
            // not the cached entity.
            TenantDataLayer.Dispose(true);

            var again = TenantDataLayer.Instance.GetTenant("board", "anna");
            Assert.Equal(tenant.Id, again.Id);
            // Neither value was ever set, so 5 and this accent colour are what a new tenant
            // receives.
            Assert.Equal(5, again.AllowedLoginAttempts);
            Assert.Equal("#1BA1E2", again.AccentColor);
            Assert.Equal("https://127.0.0.1:8443/VRService.svc", TenantDataLayer.Instance.GetTenant(again.Id).ServiceUrl);
        }

        [Fact]
        public void AnOlderStoreOpensAndKeepsItsVersionWhenNoScriptIsShipped()
        {
            TenantDataLayer.Instance.GetTenant("board", "anna", true);
            TenantDataLayer.Instance.SaveChanges();
            TenantDataLayer.Dispose(true);
            // Clears pooled connections so that the raw connection below opens the file fresh
            // after the layer has been disposed.
            SQLiteConnection.ClearAllPools();
            using (var connection = new SQLiteConnection("Data Source=" + Utility.Path.TenantDatabase))
            {
                connection.Open();
                // Stamps the store as version 3 to imitate an older file.
                new SQLiteCommand("PRAGMA user_version = 3", connection).ExecuteNonQuery();
            }

            // Instance reopens here, and the old store must still load its one tenant and keep
            // version 3.
            Assert.Single(TenantDataLayer.Instance.Tenants.ToList());
            Assert.Equal(3, UserVersion());
        }

        [Fact]
        public void SystemParametersAreAppliedToTheCurrentTenant()
        {
            var layer = TenantDataLayer.Instance;
            layer.CurrentTenant = layer.GetTenant("board", "anna", true);

            // Parameter names are given in mixed case, so matching must not depend on case.
            layer.UpdateSystemParameter(new SystemParameter { Name = "CustomerVisibleName", Value = "The Board" });
            layer.UpdateSystemParameter(new SystemParameter { Name = "customerlogo", Attachment = new byte[] { 1, 2 } });
            layer.UpdateSystemParameter(new SystemParameter { Name = "allowedloginattempts", Value = "3" });
            Assert.Equal("The Board", layer.CurrentTenant.VisibleName);
            Assert.Equal(new byte[] { 1, 2 }, layer.CurrentTenant.Icon);
            Assert.Equal(3, layer.CurrentTenant.AllowedLoginAttempts);

            // A value that is not a number leaves AllowedLoginAttempts at 5, the same default as a
            // new tenant.
            layer.UpdateSystemParameter(new SystemParameter { Name = "allowedloginattempts", Value = "many" });
            Assert.Equal(5, layer.CurrentTenant.AllowedLoginAttempts);

            layer.UpdateSystemParameter(new SystemParameter { Name = "enablecalendarexport", Value = "Yes" });
            Assert.True(layer.CurrentTenant.EnableCalendarExport);
            layer.UpdateSystemParameter(new SystemParameter { Name = "enablecalendarexport", Value = "no" });
            Assert.False(layer.CurrentTenant.EnableCalendarExport);
            layer.UpdateSystemParameter(new SystemParameter { Name = "enablecalendarexport", Value = "true" });
            Assert.True(layer.CurrentTenant.EnableCalendarExport);
            // "Yes", "no" and "true" are accepted, but "maybe" throws FormatException.
            Assert.Throws<FormatException>(() => layer.UpdateSystemParameter(new SystemParameter { Name = "enablecalendarexport", Value = "maybe" }));

            // An unknown name is ignored without an exception, and the reopen after it shows that
            // the parameters were saved.
            layer.UpdateSystemParameter(new SystemParameter { Name = "unknownparameter", Value = "x" });
            TenantDataLayer.Dispose(true);
            Assert.Equal("The Board", TenantDataLayer.Instance.GetTenant("board", "anna").VisibleName);
        }

        [Fact]
        public void PushServiceEndpointsJoinTheDistinctEndpointsOfProvisionedTenants()
        {
            var layer = TenantDataLayer.Instance;
            var first = layer.GetTenant("board", "anna", true);
            var second = layer.GetTenant("council", "anna", true);
            var third = layer.GetTenant("club", "anna", true);
            // The first tenant keeps its default endpoint, the second gets its own, and the third
            // has an endpoint but is not provisioned, so only the first two appear below, joined
            // with '|'.
            first.ProvisioningComplete = second.ProvisioningComplete = true;
            third.PushServiceEndpoint = "wss://unprovisioned.example/push";
            second.PushServiceEndpoint = "wss://push.example/push";
            layer.SaveChanges();

            Assert.Equal("wss://pushservice.example/PushService/PushService.svc|wss://push.example/push", layer.PushServiceEndpoints);
            // FirstTenant is the tenant created first.
            Assert.Equal(first.Id, layer.FirstTenant.Id);
        }
    }
}
