using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;

namespace com.cyvotro.twelve.Windows.Data
{
	/// <summary>
	/// Entity Framework settings of the twelve.Data contexts, found by EF in this assembly: the
	/// provider factory of a SQLiteConnection is SQLiteFactory (the connection does not report one
	/// itself), every other connection keeps its own.
	/// </summary>
	public class SqliteConfiguration : DbConfiguration
	{
		public SqliteConfiguration()
		{
			SetProviderFactoryResolver(new SqliteProviderFactoryResolver());
		}

		private class SqliteProviderFactoryResolver : IDbProviderFactoryResolver
		{
			public DbProviderFactory ResolveProviderFactory(DbConnection connection)
			{
				return connection is SQLiteConnection ? SQLiteFactory.Instance : DbProviderFactories.GetFactory(connection);
			}
		}
	}
}
