// Stand-in for the SQLite.CodeFirst package (not served by any registry here), written for this project.
using System;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace SQLite.CodeFirst
{
    /// <summary>
    /// Creates the tables of the model in an empty SQLite store and then seeds it. A store that
    /// already holds a table is left alone and is not seeded again.
    /// </summary>
    /// <typeparam name="TContext">Context whose model is created.</typeparam>
    public class SqliteCreateDatabaseIfNotExists<TContext> : IDatabaseInitializer<TContext>
        where TContext : DbContext
    {
        private readonly DbModelBuilder _modelBuilder;

        /// <param name="modelBuilder">The model builder the context configured in OnModelCreating.</param>
        public SqliteCreateDatabaseIfNotExists(DbModelBuilder modelBuilder)
        {
            if (modelBuilder == null)
            {
                throw new ArgumentNullException(nameof(modelBuilder));
            }
            _modelBuilder = modelBuilder;
        }

        public virtual void InitializeDatabase(TContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            DbConnection connection = context.Database.Connection;
            bool openedHere = false;
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
                openedHere = true;
            }

            try
            {
                if (HasUserTables(connection))
                {
                    return;
                }

                DbModel model = _modelBuilder.Build(connection);
                using (DbTransaction transaction = connection.BeginTransaction())
                {
                    foreach (string statement in SqliteSchemaBuilder.GetStatements(model))
                    {
                        using (DbCommand command = connection.CreateCommand())
                        {
                            command.Transaction = transaction;
                            command.CommandText = statement;
                            command.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }

                // The connection stays open during Seed, so a seed may run its own commands on it.
                Seed(context);
                if (context.ChangeTracker.HasChanges())
                {
                    context.SaveChanges();
                }
            }
            finally
            {
                if (openedHere)
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Runs once, right after the tables were created. Entities added here are saved
        /// afterwards if the override does not save them itself.
        /// </summary>
        protected virtual void Seed(TContext context)
        {
        }

        private static bool HasUserTables(DbConnection connection)
        {
            using (DbCommand command = connection.CreateCommand())
            {
                command.CommandText =
                    "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite_%'";
                return Convert.ToInt64(command.ExecuteScalar()) > 0;
            }
        }
    }
}
