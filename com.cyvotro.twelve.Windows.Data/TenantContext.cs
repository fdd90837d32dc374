/*
 * Entity Framework context over a SQLite connection that exposes tenants and their translations.
 * It maps most text columns as non-Unicode, links each translation to one tenant, and installs a
 * database initializer while the model is built.
 */
using System.ComponentModel;
using System.Data.Entity;
using System.Data.SQLite;
using System.Runtime.CompilerServices;
using com.cyvotro.twelve.Windows.Data.TenantEntity;

namespace com.cyvotro.twelve.Windows.Data
{
	public class TenantContext : DbContext, INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Passing true gives the context ownership of the connection, so disposing the context
		/// also disposes the connection.
		/// </summary>
		public TenantContext(SQLiteConnection connection) : base(connection, true)
		{
		}

		private DbSet<Tenant> _tenants;
		public virtual DbSet<Tenant> Tenants
		{
			get { return _tenants; }
			set
			{
				// Assigning the set already held raises no event, so listeners hear only real
				// replacements.
				if (Equals(_tenants, value))
				{
					return;
				}
				_tenants = value;
				OnPropertyChanged();
			}
		}

		private DbSet<Translation> _translations;
		public virtual DbSet<Translation> Translations
		{
			get { return _translations; }
			set
			{
				if (Equals(_translations, value))
				{
					return;
				}
				_translations = value;
				OnPropertyChanged();
			}
		}

		protected override void OnModelCreating(DbModelBuilder modelBuilder)
		{
			// IsUnicode(false) maps each listed string property to a non-Unicode column type.
			modelBuilder.Entity<Tenant>()
				.Property(e => e.Name)
				.IsUnicode(false);

			modelBuilder.Entity<Tenant>()
				.Property(e => e.VisibleName)
				.IsUnicode(false);

			modelBuilder.Entity<Tenant>()
				.Property(e => e.LoginHelpText)
				.IsUnicode(false);

			modelBuilder.Entity<Tenant>()
				.Property(e => e.LoginWelcome)
				.IsUnicode(false);

			modelBuilder.Entity<Tenant>()
				.Property(e => e.SupportCaption)
				.IsUnicode(false);

			modelBuilder.Entity<Tenant>()
				.Property(e => e.SupportPhone)
				.IsUnicode(false);

			modelBuilder.Entity<Tenant>()
				.Property(e => e.SupportEmail)
				.IsUnicode(false);

			modelBuilder.Entity<Tenant>()
				.Property(e => e.SecretariatCaption)
				.IsUnicode(false);

			modelBuilder.Entity<Tenant>()
				.Property(e => e.SecretariatPhone)
				.IsUnicode(false);

			modelBuilder.Entity<Tenant>()
				.Property(e => e.SecretariatEmail)
				.IsUnicode(false);

			// Every translation must have a tenant, and deleting a tenant deletes its translations
			// with it.
			modelBuilder.Entity<Tenant>()
				.HasMany(e => e.Translations)
				.WithRequired(e => e.Tenant)
				.WillCascadeOnDelete(true);



			// The key combines three columns, so one Id may repeat across tenants and languages,
			// e.g. Id 5 for tenant 1 in "en" and again in "de".
			modelBuilder.Entity<Translation>().HasKey(e => new { e.Id, e.IdTenant, e.Language });

			modelBuilder.Entity<Translation>()
				.Property(e => e.Screen)
				.IsUnicode(false);

			modelBuilder.Entity<Translation>()
				.Property(e => e.Control)
				.IsUnicode(false);

			modelBuilder.Entity<Translation>()
				.Property(e => e.Language)
				.IsUnicode(false);

			modelBuilder.Entity<Translation>()
				.Property(e => e.TranslatedText)
				.IsUnicode(false);

			// Names IdTenant as the foreign key for the relationship configured above.
			modelBuilder.Entity<Translation>()
				.HasRequired(e => e.Tenant)
				.WithMany(e => e.Translations)
				.HasForeignKey(e => e.IdTenant);

			// The initializer gets the model builder. Because EF caches the built model per
			// context type, this line normally runs once.
			Database.SetInitializer(new TenantInitializer(modelBuilder));
		}

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			// CallerMemberName fills in the calling property's name, e.g. "Tenants".
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
