using System.Data.Common;
using System.Data.Entity;
using System.Data.SQLite;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using SQLite.CodeFirst;

namespace com.cyvotro.twelve.Windows.Data {
    /// <summary>
    /// Initialization base for the tenant database.
    /// </summary>
    public class TenantInitializer : SqliteCreateDatabaseIfNotExists<TenantContext> {

        /// <summary>
        /// Initializes a new instance of the <see cref="TenantInitializer"/> class.
        /// </summary>
        /// <param name="modelBuilder">DbModelBuilder instance.</param>
        public TenantInitializer(DbModelBuilder modelBuilder) : base(modelBuilder) {
        }

        /// <summary>
        /// Seeds the database.
        /// </summary>
        /// <param name="context">DbContext used.</param>
        protected override void Seed(TenantContext context) {
            // Stamps each new tenant database as schema version 8 via SQLite's user_version header
            // field, which is separate from any table.
            using(var command = new SQLiteCommand("PRAGMA user_version = 8;", (SQLiteConnection)context.Database.Connection)) {
                command.ExecuteNonQuery();
            }
        }
    }
}
