using System;
using System.Data;
using System.Data.Entity;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using com.cyvotro.twelve.Windows.Data.TenantEntity;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Security;
using com.cyvotro.twelve.Windows.Utility;
using Logger = com.cyvotro.twelve.Windows.Utility.Logger;
using Path = com.cyvotro.twelve.Windows.Utility.Path;

namespace com.cyvotro.twelve.Windows.Data
{
	/// <summary>
	/// The current tenant's twelve store: its sets, and the lists and counters the pages read.
	/// Initialize opens it (and creates it on first use) for the logged-in user.
	/// </summary>
	public partial class TwelveDataLayer : BaseDataLayer, IDisposable
	{
		private static TwelveDataLayer _instance;
		private readonly TwelveContext _context;

		/// <summary>
		/// Thrown by Initialize when the store has to be made anew (InitDatabase) or the client
		/// certificate has expired (CertificatesExpired).
		/// </summary>
		public class OutOfDateException : Exception
		{
			public enum OutOfDateTask
			{
				InitDatabase,
				CertificatesExpired
			}

			public OutOfDateException(OutOfDateTask task, string message, Exception innerException = null) : base(message, innerException)
			{
				Task = task;
			}

			public OutOfDateTask Task { get; }
		}

		/// <summary>
		/// Throws until Initialize has run.
		/// </summary>
		public static TwelveDataLayer Instance
		{
			get
			{
				if (_instance == null)
				{
					throw new InvalidOperationException("The twelve store isn't initialized.");
				}
				return _instance;
			}
		}

		public static bool IsInitialized => _instance != null;

		private TwelveDataLayer(TwelveContext context)
		{
			_context = context;
		}

		/// <summary>
		/// Opens the tenant's twelve store for the current user, creating it with a new key when
		/// the tenant has none yet. The key is kept in Tenant.DatabaseKey, wrapped with the user's
		/// password.
		/// </summary>
		public static void Initialize(Tenant tenant, EventHandler<InProgressEventArgs> handler)
		{
			Dispose(true);
			handler?.Invoke(null, new InProgressEventArgs { IsRunning = true, Title = tenant.DisplayName, Message = "Opening the database" });
			try
			{
				if (!tenant.DatabaseCreated || string.IsNullOrEmpty(tenant.DatabaseKey) || string.IsNullOrEmpty(tenant.DatabasePath) || !File.Exists(tenant.DatabasePath))
				{
					tenant.DatabasePath = System.IO.Path.Combine(Path.DataDirectory, string.Format("twelve_{0}.db", tenant.Id));
					if (File.Exists(tenant.DatabasePath))
					{
						File.Delete(tenant.DatabasePath);
					}
					tenant.DatabaseKey = Encryption.Protect(Security.Password.Generate(), CurrentUser.Instance.Password);
					tenant.DatabaseCreated = true;
					TenantDataLayer.Instance.SaveChanges();
				}

				string key;
				try
				{
					key = Encryption.Unprotect(tenant.DatabaseKey, CurrentUser.Instance.Password);
				}
				catch (Exception ex)
				{
					throw new OutOfDateException(OutOfDateException.OutOfDateTask.InitDatabase, "The database key can't be read.", ex);
				}

				var csb = new SQLiteConnectionStringBuilder { DataSource = tenant.DatabasePath };
				// The store key is used only where the tenant store is keyed as well (see README).
				if (Utility.Password.TenantKey != null)
				{
					csb.Password = key;
				}

				var context = new TwelveContext(new SQLiteConnection(csb.ConnectionString));
				try
				{
					// Forced: EF runs an initializer once per store path and process, and the file may have been
					// deleted by a reset since; the initializer itself leaves an existing store alone.
					context.Database.Initialize(true);
					context.SystemParameters.Count();
				}
				catch (Exception ex)
				{
					context.Dispose();
					throw new OutOfDateException(OutOfDateException.OutOfDateTask.InitDatabase, "The database can't be opened.", ex);
				}
				_instance = new TwelveDataLayer(context);

				var certificate = _instance.Certificates?.ClientCertificate;
				if (certificate != null && certificate.Length > 0 && new X509Certificate2(certificate, _instance.Certificates.ClientPassword).NotAfter < DateTime.Now)
				{
					throw new OutOfDateException(OutOfDateException.OutOfDateTask.CertificatesExpired, "The client certificate has expired.");
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.Log(Level.Error, "TwelveDataLayer.Initialize", ex);
				throw;
			}
			finally
			{
				handler?.Invoke(null, new InProgressEventArgs { IsRunning = false, Title = tenant.DisplayName });
			}
		}

		public static void Dispose(bool dispose)
		{
			if (!dispose)
			{
				return;
			}
			_instance?.Dispose();
			_instance = null;
		}

		public new void Dispose()
		{
			_context.Database.Connection.Close();
			_context.Dispose();
			if (_instance == this)
			{
				_instance = null;
			}
		}

		public int SaveChanges()
		{
			return _context.SaveChanges();
		}

		/// <summary>
		/// The person of the logged-in user: by the person id once known, else by the user name,
		/// which is the person's unique id (domain\user) or e-mail address. Once found, its id is
		/// kept in CurrentUser.PersonId.
		/// </summary>
		public Person CurrentPerson
		{
			get
			{
				var personId = CurrentUser.Instance.PersonId;
				if (personId != null)
				{
					return _context.People.FirstOrDefault(p => p.Id == personId);
				}
				var username = CurrentUser.Instance.Username?.ToLower();
				var domainUsername = (CurrentUser.Instance.Domain + "\\" + username).ToLower();
				var person = _context.People.FirstOrDefault(p => p.UniqueId.ToLower() == username || p.UniqueId.ToLower() == domainUsername
					|| p.EmailInternal.ToLower() == username || p.EmailExternal.ToLower() == username);
				CurrentUser.Instance.PersonId = person?.Id;
				return person;
			}
		}

		/// <summary>
		/// The single certificate row, seeded with id 1.
		/// </summary>
		public Certificate Certificates => _context.Certificates.FirstOrDefault();

		public DbSet<Agenda> AgendasSet => _context.Agendas;
		public DbSet<AgendaPersonDocumentType> AgendaPersonDocumentTypesSet => _context.AgendaPersonDocumentTypes;
		public DbSet<Bookmark> BookmarksSet => _context.Bookmarks;
		public DbSet<Collaboration> CollaborationsSet => _context.Collaborations;
		public DbSet<CollaborationDocument> CollaborationDocumentsSet => _context.CollaborationDocuments;
		public DbSet<CollaborationQueue> CollaborationQueuesSet => _context.CollaborationQueues;
		public DbSet<Committee> CommitteesSet => _context.Committees;
		public DbSet<CommitteePerson> CommitteePeopleSet => _context.CommitteePeople;
		public DbSet<Document> DocumentsSet => _context.Documents;
		public DbSet<DocumentType> DocumentTypesSet => _context.DocumentTypes;
		public DbSet<InformationDocument> InformationDocumentsSet => _context.InformationDocuments;
		public DbSet<Meeting> MeetingsSet => _context.Meetings;
		public DbSet<MyFile> MyFilesSet => _context.MyFiles;
		public DbSet<Person> PeopleSet => _context.People;
		public DbSet<Poll> PollsSet => _context.Polls;
		public DbSet<PollDocument> PollDocumentsSet => _context.PollDocuments;
		public DbSet<PollItem> PollItemsSet => _context.PollItems;
		public DbSet<PollVote> PollVotesSet => _context.PollVotes;
		public DbSet<ProjectTaskCategory> ProjectTaskCategoriesSet => _context.ProjectTaskCategories;
		public DbSet<ProjectTask> ProjectTasksSet => _context.ProjectTasks;
		public DbSet<ProjectTaskDocument> ProjectTaskDocumentsSet => _context.ProjectTaskDocuments;
		public DbSet<ProjectTaskPersonStatus> ProjectTaskPersonStatusSet => _context.ProjectTaskPersonStatus;
		public DbSet<SignatureDocument> SignatureDocumentsSet => _context.SignatureDocuments;
		public DbSet<SystemParameter> SystemParametersSet => _context.SystemParameters;
		public DbSet<TaskDocument> TaskDocumentsSet => _context.TaskDocuments;
		public DbSet<TextBlock> TextBlocksSet => _context.TextBlocks;

		/// <summary>
		/// Id of the collaboration queue entry handed out last; -1 starts again at the first.
		/// </summary>
		public int LastCollaborationQueueId { get; set; } = -1;

		/// <summary>
		/// The queue entry after LastCollaborationQueueId, so that an entry that stays after a
		/// failed send is not handed out again in the same run.
		/// </summary>
		public CollaborationQueue NextCollaborationQueue
		{
			get
			{
				var last = LastCollaborationQueueId;
				var queue = _context.CollaborationQueues.Where(q => q.Id > last).OrderBy(q => q.Id).FirstOrDefault();
				if (queue != null)
				{
					LastCollaborationQueueId = queue.Id;
				}
				return queue;
			}
		}

		/// <summary>
		/// Works out each poll's status from the votes now stored.
		/// </summary>
		public void CalculatePollVotes()
		{
			foreach (var poll in _context.Polls.ToList())
			{
				poll.UpdateStatus();
			}
			OnPropertyChanged("FilteredPolls");
			OnPropertyChanged("UnreadPolls");
		}

		/// <summary>
		/// Links each collaboration to the answer its recipient sent back: the answer document
		/// with the same collaboration GUID sent by the recipient. With all every link is worked
		/// out again, else only the ones still without an answer.
		/// </summary>
		public void CalculateCollaborationDocuments(bool all, bool save)
		{
			var answers = _context.CollaborationDocuments.Where(d => d.IsAnswers == true).ToList();
			foreach (var collaboration in _context.Collaborations.Where(c => all || c.IdAnswer == null).ToList())
			{
				collaboration.IdAnswer = answers.FirstOrDefault(a => a.CollaborationGuid == collaboration.CollaborationGuid && a.IdSenderPerson == collaboration.IdRecipientPerson)?.Id;
			}
			if (save)
			{
				SaveChanges();
			}
			OnPropertyChanged("OrderedCollaborationDocuments");
			OnPropertyChanged("UnreadCollaborationDocuments");
			OnPropertyChanged("UnreadAnswers");
		}
	}
}
