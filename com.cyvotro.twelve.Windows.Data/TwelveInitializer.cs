/*
 * Fills a newly created SQLite system database: SqliteCreateDatabaseIfNotExists calls Seed, which
 * first runs an embedded SQL script directly on the context's connection and then adds fixed
 * SystemParameter rows and a Certificate row to the context.
 */
using System;
using System.Data.Common;
using System.Data.Entity;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Reflection;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using SQLite.CodeFirst;
using com.cyvotro.twelve.Windows.Utility;

namespace com.cyvotro.twelve.Windows.Data {
    /// <summary>
    /// Initialization base for the system.
    /// </summary>
    public class TwelveInitializer : SqliteCreateDatabaseIfNotExists<TwelveContext> {

        /// <summary>
        /// Initializes a new instance of the <see cref="TwelveInitializer"/> class.
        /// </summary>
        /// <param name="modelBuilder">DbModelBuilder instance.</param>
        public TwelveInitializer(DbModelBuilder modelBuilder)
            : base(modelBuilder) {
        }

        /// <summary>
        /// Seeds the database.
        /// </summary>
        /// <param name="context">DbContext used.</param>
        protected override void Seed(TwelveContext context) {
            // The resource name must match the embedded file's full namespace path, or
            // GetManifestResourceStream returns null and the StreamReader constructor throws.
            using(Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("com.cyvotro.twelve.Windows.Data.Initialization.TwelveInitialization.sql")) {
                using(var reader = new StreamReader(stream)) {
                    // The whole script is sent as one command text; the cast requires the context
                    // to be using a SQLiteConnection.
                    using(var command = new SQLiteCommand(reader.ReadToEnd(), (SQLiteConnection)context.Database.Connection)) {
                        command.ExecuteNonQuery();
                    }
                }
            }
            // Dates start at DateTime.MinValue in invariant "u" format, which gives "0001-01-01
            // 00:00:00Z".
            context.Set<SystemParameter>().Add(new SystemParameter {
                Id = 0,
                Name = "lastsyncdate",
                Value = DateTime.MinValue.ToString("u", CultureInfo.InvariantCulture)
            });

            // false.ToString() stores the text "False".
            context.Set<SystemParameter>().Add(new SystemParameter {
                Id = -1,
                Name = "lastsynccomplete",
                Value = false.ToString()
            });

            context.Set<SystemParameter>().Add(new SystemParameter {
                Id = -2,
                Name = "lastsyncdatecomplete",
                Value = DateTime.MinValue.ToString("u", CultureInfo.InvariantCulture)
            });
            // Stores the text form of CurrentEnvironment.AssemblyVersion.
            context.Set<SystemParameter>().Add(new SystemParameter {
                Id = -3,
                Name = "version",
                Value = CurrentEnvironment.AssemblyVersion.ToString()
            });
            context.Set<SystemParameter>().Add(new SystemParameter {
                Id = 9999,
                Name = "lastlogsend",
                Value = DateTime.MinValue.ToString("u", CultureInfo.InvariantCulture)
            });
            // Only the Id is set, so every other Certificate property keeps its default value.
            context.Set<Certificate>().Add(new Certificate {
                Id = 1
            });
        }
    }
}
