/*
 * Defines the Entity Framework code-first context that maps the application's meeting, committee,
 * document, poll, collaboration, bookmark and task entities onto a SQLite database reached through
 * a caller-supplied SQLiteConnection. Each entity is exposed as a DbSet property whose setter
 * raises PropertyChanged when a different set is assigned. OnModelCreating builds the model by
 * calling one Build method per entity; these mark string columns as non-Unicode and declare keys,
 * foreign keys and cascade-delete rules. Once those calls are done, it registers TwelveInitializer
 * as the database initializer, handing it the same model builder. Entities whose Build method is
 * empty, and Certificate, which has none, are mapped only by EF conventions.
 */
namespace com.cyvotro.twelve.Windows.Data
{
  using System.Data.Entity;
  using System.Data.SQLite;
  using System.Runtime.CompilerServices;
  using TwelveEntity;

  /// <summary>
  /// Implements INotifyPropertyChanged so observers learn when a whole DbSet property is
  /// reassigned; adding, changing or removing rows inside a set raises nothing here and is tracked
  /// by the DbContext change tracker instead.
  /// </summary>
  public class TwelveContext : DbContext, System.ComponentModel.INotifyPropertyChanged
  {
    #region Fields

    /// <summary>
    /// Backing fields for the DbSet properties below; in the code shown they are written only
    /// through those properties, so every effective assignment passes through the Equals guard and
    /// raises PropertyChanged.
    /// </summary>
    private DbSet<Agenda> _Agendas;
    private DbSet<AgendaPersonDocumentType> _AgendaPersonDocumentTypes;
    private DbSet<Bookmark> _Bookmarks;
    private DbSet<Certificate> _Certificates;
    private DbSet<Collaboration> _Collaborations;
    private DbSet<CollaborationDocument> _CollaborationDocuments;
    private DbSet<CollaborationDocumentContent> _CollaborationDocumentContents;
    private DbSet<CollaborationQueue> _CollaborationQueues;
    private DbSet<Committee> _Committees;
    private DbSet<CommitteePerson> _CommitteePeople;
    private DbSet<Document> _Documents;
    private DbSet<DocumentContent> _DocumentContents;
    private DbSet<DocumentType> _DocumentTypes;
    private DbSet<InformationDocument> _InformationDocuments;
    private DbSet<InformationDocumentContent> _InformationDocumentContents;
    private DbSet<Meeting> _Meetings;
    private DbSet<MyFile> _MyFiles;
    private DbSet<MyFileContent> _MyFileContents;
    private DbSet<Person> _People;
    private DbSet<Poll> _Polls;
    private DbSet<PollContent> _PollContents;
    private DbSet<PollDocument> _PollDocuments;
    private DbSet<PollDocumentContent> _PollDocumentContents;
    private DbSet<PollItem> _PollItems;
    private DbSet<PollVote> _PollVotes;
    private DbSet<ProjectTaskCategory> _ProjectTaskCategories;
    private DbSet<ProjectTask> _ProjectTasks;
    private DbSet<ProjectTaskDocument> _ProjectTaskDocuments;
    private DbSet<ProjectTaskDocumentContent> _ProjectTaskDocumentContents;
    private DbSet<ProjectTaskPersonStatus> _ProjectTaskPersonStatus;
    private DbSet<SignatureDocument> _SignatureDocuments;
    private DbSet<SignatureDocumentContent> _SignatureDocumentContents;
    private DbSet<SystemParameter> _SystemParameters;
    private DbSet<TaskDocument> _TaskDocuments;
    private DbSet<TaskDocumentContent> _TaskDocumentContents;
    private DbSet<TextBlock> _TextBlocks;

    #endregion

    #region Constructors

    /// <summary>
    /// Passing true as contextOwnsConnection hands the connection to the context, which disposes it
    /// when the context itself is disposed; a caller must therefore not use that connection after
    /// disposing the context or hand one connection to several contexts.
    /// </summary>
    public TwelveContext(SQLiteConnection connection) : base(connection, true)
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// Every DbSet property repeats this pattern. EF assigns the sets through these public setters
    /// while the context is being constructed, so each assignment raises PropertyChanged at a point
    /// when normally nobody has subscribed yet. Later assignments notify whoever has subscribed by
    /// then.
    /// </summary>
    public virtual DbSet<Agenda> Agendas
    {
      get { return _Agendas; }
      set
      {
        // object.Equals(a, b) is true when both are null, so clearing an already-null set stores
        // nothing and raises no event; assigning the identical instance again is skipped the same
        // way.
        if (Equals(_Agendas, value))
        {
          return;
        }
        _Agendas = value;
        // CallerMemberName supplies "Agendas" here, so listeners receive the property's own name
        // without a string literal that could drift from it after a rename.
        OnPropertyChanged();
      }
    }

    public virtual DbSet<AgendaPersonDocumentType> AgendaPersonDocumentTypes
    {
      get { return _AgendaPersonDocumentTypes; }
      set
      {
        if (Equals(_AgendaPersonDocumentTypes, value))
        {
          return;
        }
        _AgendaPersonDocumentTypes = value;
        OnPropertyChanged();
      }
    }

    public virtual DbSet<Bookmark> Bookmarks
    {
      get { return _Bookmarks; }
      set
      {
        if (Equals(_Bookmarks, value))
        {
          return;
        }
        _Bookmarks = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Certificate has no Build method in OnModelCreating, so its table, key and columns come only
    /// from EF conventions and whatever attributes the entity class carries.
    /// </summary>
    public virtual DbSet<Certificate> Certificates
    {
      get { return _Certificates; }
      set
      {
        if (Equals(_Certificates, value))
        {
          return;
        }
        _Certificates = value;
        OnPropertyChanged();
      }
    }

    public virtual DbSet<Collaboration> Collaborations
    {
      get { return _Collaborations; }
      set
      {
        if (Equals(_Collaborations, value))
        {
          return;
        }
        _Collaborations = value;
        OnPropertyChanged();
      }
    }

    public virtual DbSet<CollaborationDocument> CollaborationDocuments
    {
      get { return _CollaborationDocuments; }
      set
      {
        if (Equals(_CollaborationDocuments, value))
        {
          return;
        }
        _CollaborationDocuments = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Content entities get their own tables and are referenced from their owners by a foreign key,
    /// so a query on the owning set reads no content columns unless the content navigation is
    /// loaded.
    /// </summary>
    public virtual DbSet<CollaborationDocumentContent> CollaborationDocumentContents
    {
      get { return _CollaborationDocumentContents; }
      set
      {
        if (Equals(_CollaborationDocumentContents, value))
        {
          return;
        }
        _CollaborationDocumentContents = value;
        OnPropertyChanged();
      }
    }

    public virtual DbSet<CollaborationQueue> CollaborationQueues
    {
      get { return _CollaborationQueues; }
      set
      {
        if (Equals(_CollaborationQueues, value))
        {
          return;
        }
        _CollaborationQueues = value;
        OnPropertyChanged();
      }
    }

    public virtual DbSet<Committee> Committees
    {
      get { return _Committees; }
      set
      {
        if (Equals(_Committees, value))
        {
          return;
        }
        _Committees = value;
        OnPropertyChanged();
      }
    }

    public virtual DbSet<CommitteePerson> CommitteePeople
    {
      get { return _CommitteePeople; }
      set
      {
        if (Equals(_CommitteePeople, value))
        {
          return;
        }
        _CommitteePeople = value;
        OnPropertyChanged();
      }
    }

    public virtual DbSet<Document> Documents
    {
      get { return _Documents; }
      set
      {
        if (Equals(_Documents, value))
        {
          return;
        }
        _Documents = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Referenced from Document through IdDocumentContent; BuildDocumentContent adds nothing beyond
    /// conventions.
    /// </summary>
    public virtual DbSet<DocumentContent> DocumentContents
    {
      get { return _DocumentContents; }
      set
      {
        if (Equals(_DocumentContents, value))
        {
          return;
        }
        _DocumentContents = value;
        OnPropertyChanged();
      }
    }

    public virtual DbSet<DocumentType> DocumentTypes
    {
      get { return _DocumentTypes; }
      set
      {
        if (Equals(_DocumentTypes, value))
        {
          return;
        }
        _DocumentTypes = value;
        OnPropertyChanged();
      }
    }

    public virtual DbSet<InformationDocument> InformationDocuments
    {
      get { return _InformationDocuments; }
      set
      {
        if (Equals(_InformationDocuments, value))
        {
          return;
        }
        _InformationDocuments = value;
        OnPropertyChanged();
      }
    }

    public virtual DbSet<InformationDocumentContent> InformationDocumentContents
    {
      get { return _InformationDocumentContents; }
      set
      {
        if (Equals(_InformationDocumentContents, value))
        {
          return;
        }
        _InformationDocumentContents = value;
        OnPropertyChanged();
      }
    }

    public virtual DbSet<Meeting> Meetings
    {
      get { return _Meetings; }
      set
      {
        if (Equals(_Meetings, value))
        {
          return;
        }
        _Meetings = value;
        OnPropertyChanged();
      }
    }

    public virtual DbSet<MyFile> MyFiles
    {
      get { return _MyFiles; }
      set
      {
        if (Equals(_MyFiles, value))
        {
          return;
        }
        _MyFiles = value;
        OnPropertyChanged();
      }
    }

    public virtual DbSet<MyFileContent> MyFileContents
    {
      get { return _MyFileContents; }
      set
      {
        if (Equals(_MyFileContents, value))
        {
          return;
        }
        _MyFileContents = value;
        OnPropertyChanged();
      }
    }

    public virtual DbSet<Person> People
    {
      get { return _People; }
      set
      {
        if (Equals(_People, value))
        {
          return;
        }
        _People = value;
        OnPropertyChanged();
      }
    }

    public virtual DbSet<Poll> Polls
    {
      get { return _Polls; }
      set
      {
        if (Equals(_Polls, value))
        {
          return;
        }
        _Polls = value;
        OnPropertyChanged();
      }
    }

    public virtual DbSet<PollContent> PollContents
    {
      get { return _PollContents; }
      set
      {
        if (Equals(_PollContents, value))
        {
          return;
        }
        _PollContents = value;
        OnPropertyChanged();
      }
    }

    public virtual DbSet<PollDocument> PollDocuments
    {
      get { return _PollDocuments; }
      set
      {
        if (Equals(_PollDocuments, value))
        {
          return;
        }
        _PollDocuments = value;
        OnPropertyChanged();
      }
    }

    public virtual DbSet<PollDocumentContent> PollDocumentContents
    {
      get { return _PollDocumentContents; }
      set
      {
        if (Equals(_PollDocumentContents, value))
        {
          return;
        }
        _PollDocumentContents = value;
        OnPropertyChanged();
      }
    }

    public virtual DbSet<PollItem> PollItems
    {
      get { return _PollItems; }
      set
      {
        if (Equals(_PollItems, value))
        {
          return;
        }
        _PollItems = value;
        OnPropertyChanged();
      }
    }

    public virtual DbSet<PollVote> PollVotes
    {
      get { return _PollVotes; }
      set
      {
        if (Equals(_PollVotes, value))
        {
          return;
        }
        _PollVotes = value;
        OnPropertyChanged();
      }
    }

    public virtual DbSet<ProjectTaskCategory> ProjectTaskCategories
    {
      get { return _ProjectTaskCategories; }
      set
      {
        if (Equals(_ProjectTaskCategories, value))
        {
          return;
        }
        _ProjectTaskCategories = value;
        OnPropertyChanged();
      }
    }

    public virtual DbSet<ProjectTask> ProjectTasks
    {
      get { return _ProjectTasks; }
      set
      {
        if (Equals(_ProjectTasks, value))
        {
          return;
        }
        _ProjectTasks = value;
        OnPropertyChanged();
      }
    }

    public virtual DbSet<ProjectTaskDocument> ProjectTaskDocuments
    {
      get { return _ProjectTaskDocuments; }
      set
      {
        if (Equals(_ProjectTaskDocuments, value))
        {
          return;
        }
        _ProjectTaskDocuments = value;
        OnPropertyChanged();
      }
    }

    public virtual DbSet<ProjectTaskDocumentContent> ProjectTaskDocumentContents
    {
      get { return _ProjectTaskDocumentContents; }
      set
      {
        if (Equals(_ProjectTaskDocumentContents, value))
        {
          return;
        }
        _ProjectTaskDocumentContents = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// The property has the same name as its entity type; within generic type arguments such as
    /// Entity&lt;ProjectTaskPersonStatus&gt;() the name still resolves to the type.
    /// </summary>
    public virtual DbSet<ProjectTaskPersonStatus> ProjectTaskPersonStatus
    {
      get { return _ProjectTaskPersonStatus; }
      set
      {
        if (Equals(_ProjectTaskPersonStatus, value))
        {
          return;
        }
        _ProjectTaskPersonStatus = value;
        OnPropertyChanged();
      }
    }

    public virtual DbSet<SignatureDocument> SignatureDocuments
    {
      get { return _SignatureDocuments; }
      set
      {
        if (Equals(_SignatureDocuments, value))
        {
          return;
        }
        _SignatureDocuments = value;
        OnPropertyChanged();
      }
    }

    public virtual DbSet<SignatureDocumentContent> SignatureDocumentContents
    {
      get { return _SignatureDocumentContents; }
      set
      {
        if (Equals(_SignatureDocumentContents, value))
        {
          return;
        }
        _SignatureDocumentContents = value;
        OnPropertyChanged();
      }
    }

    public virtual DbSet<SystemParameter> SystemParameters
    {
      get { return _SystemParameters; }
      set
      {
        if (Equals(_SystemParameters, value))
        {
          return;
        }
        _SystemParameters = value;
        OnPropertyChanged();
      }
    }

    public virtual DbSet<TaskDocument> TaskDocuments
    {
      get { return _TaskDocuments; }
      set
      {
        if (Equals(_TaskDocuments, value))
        {
          return;
        }
        _TaskDocuments = value;
        OnPropertyChanged();
      }
    }

    public virtual DbSet<TaskDocumentContent> TaskDocumentContents
    {
      get { return _TaskDocumentContents; }
      set
      {
        if (Equals(_TaskDocumentContents, value))
        {
          return;
        }
        _TaskDocumentContents = value;
        OnPropertyChanged();
      }
    }

    public virtual DbSet<TextBlock> TextBlocks
    {
      get { return _TextBlocks; }
      set
      {
        if (Equals(_TextBlocks, value))
        {
          return;
        }
        _TextBlocks = value;
        OnPropertyChanged();
      }
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// EF calls this when it first builds the model for this context type and caches the result for
    /// the rest of the process, so edits here only take effect in a new process. Each Build call
    /// only adds configuration to the shared builder. Several relationships are described from both
    /// ends, such as Agenda and Meeting, and EF merges both descriptions into one relationship, so
    /// they must be kept consistent.
    /// </summary>
    protected override void OnModelCreating(DbModelBuilder modelBuilder)
    {
      BuildAgenda(modelBuilder);
      BuildAgendaPersonDocumentType(modelBuilder);
      BuildBookmark(modelBuilder);
      BuildCollaboration(modelBuilder);
      BuildCollaborationDocument(modelBuilder);
      BuildCollaborationDocumentContent(modelBuilder);
      BuildCollaborationQueue(modelBuilder);
      BuildCommittee(modelBuilder);
      BuildCommitteePerson(modelBuilder);
      BuildDocument(modelBuilder);
      BuildDocumentContent(modelBuilder);
      BuildDocumentType(modelBuilder);
      BuildInformationDocument(modelBuilder);
      BuildInformationDocumentContent(modelBuilder);
      BuildMeeting(modelBuilder);
      BuildMyFile(modelBuilder);
      BuildMyFileContent(modelBuilder);
      BuildPerson(modelBuilder);
      BuildPoll(modelBuilder);
      BuildPollContent(modelBuilder);
      BuildPollDocument(modelBuilder);
      BuildPollDocumentContent(modelBuilder);
      BuildPollItem(modelBuilder);
      BuildPollVote(modelBuilder);
      BuildProjectTaskCategory(modelBuilder);
      BuildProjectTask(modelBuilder);
      BuildProjectTaskDocument(modelBuilder);
      BuildProjectTaskDocumentContent(modelBuilder);
      BuildProjectTaskPersonStatus(modelBuilder);
      BuildSignatureDocument(modelBuilder);
      BuildSignatureDocumentContent(modelBuilder);
      BuildSystemParameter(modelBuilder);
      BuildTaskDocument(modelBuilder);
      BuildTaskDocumentContent(modelBuilder);
      BuildTextBlock(modelBuilder);
      // Runs after every Build call, so TwelveInitializer receives the builder after all of the
      // configuration above has been added to it. SetInitializer is static and applies per context
      // type, so it covers every TwelveContext instance, not just this one.
      Database.SetInitializer(new TwelveInitializer(modelBuilder));
    }

    /// <summary>
    /// Agenda depends on Meeting through the required IdMeeting key, owns optional Documents and
    /// required AgendaPersonDocumentType rows, and keeps its text columns non-Unicode.
    /// </summary>
    private void BuildAgenda(DbModelBuilder modelBuilder)
    {
      modelBuilder.Entity<Agenda>().Property(e => e.Title).IsUnicode(false);
      modelBuilder.Entity<Agenda>().Property(e => e.Description).IsUnicode(false);
      modelBuilder.Entity<Agenda>().Property(e => e.Duration).IsUnicode(false);
      // Required, so an agenda cannot be saved without a meeting; BuildMeeting declares the same
      // relationship from the Meeting side with cascade delete.
      modelBuilder.Entity<Agenda>()
        .HasRequired(e => e.Meeting)
        .WithMany(e => e.Agendas)
        .HasForeignKey(e => e.IdMeeting);
      // Document.IdAgenda is optional, yet cascade is on, so deleting an agenda deletes its
      // documents rather than setting their IdAgenda to null.
      modelBuilder.Entity<Agenda>()
        .HasMany(e => e.Documents)
        .WithOptional(e => e.Agenda)
        .WillCascadeOnDelete(true);
      modelBuilder.Entity<Agenda>().Property(e => e.AgendaTypeShort).IsUnicode(false);
      // AgendaId is both this relationship's foreign key and the first column of
      // AgendaPersonDocumentType's composite key, so each such row belongs permanently to one
      // agenda.
      modelBuilder.Entity<Agenda>()
        .HasMany(h => h.AgendaPersonDocumentType)
        .WithRequired(r => r.Agenda)
        .HasForeignKey(e => e.AgendaId);
    }

    private void BuildAgendaPersonDocumentType(DbModelBuilder modelBuilder)
    {
      // The key is the pair (AgendaId, DocumentGuid): the same GUID may appear under different
      // agendas but only once per agenda. For example, (5, g) and (6, g) can coexist, while a
      // second (5, g) is rejected as a duplicate key.
      modelBuilder.Entity<AgendaPersonDocumentType>().HasKey(e => new { e.AgendaId, e.DocumentGuid });
      // Declares a unique index over the same two columns in the same order; HasIndex needs an EF
      // version that supports index configuration.
      modelBuilder.Entity<AgendaPersonDocumentType>().HasIndex(e => new { e.AgendaId, e.DocumentGuid }).IsUnique();
      modelBuilder.Entity<AgendaPersonDocumentType>().Property(e => e.DocumentName).IsUnicode(false);
      modelBuilder.Entity<AgendaPersonDocumentType>().Property(e => e.PhysicalType).IsUnicode(false);
      // Repeats the Agenda relationship from the dependent side; it names the same AgendaId key
      // and inverse collection as BuildAgenda.
      modelBuilder.Entity<AgendaPersonDocumentType>()
        .HasRequired(e => e.Agenda)
        .WithMany(e => e.AgendaPersonDocumentType)
        .HasForeignKey(e => e.AgendaId);
    }

    /// <summary>
    /// A bookmark forms a tree through IdParent and may point at any of nine owners (collaboration,
    /// meeting, information, personal, poll, poll attachment, signature, task and project-task
    /// documents), each through its own nullable foreign key.
    /// </summary>
    private static void BuildBookmark(DbModelBuilder modelBuilder)
    {
      modelBuilder.Entity<Bookmark>().Property(e => e.Title).IsUnicode(false);
      // Parent is optional, so top-level bookmarks have IdParent null.
      modelBuilder.Entity<Bookmark>()
        .HasOptional(e => e.Parent)
        .WithMany(e => e.Children)
        .HasForeignKey(e => e.IdParent);
      // Cascade on the self-reference means deleting a bookmark deletes its children, and
      // recursively theirs, so removing a root removes its whole subtree.
      modelBuilder.Entity<Bookmark>()
        .HasMany(e => e.Children)
        .WithOptional(e => e.Parent)
        .WillCascadeOnDelete(true);
      // Each owner's Build method turns on cascade for its Bookmarks collection, so deleting an
      // owner deletes its bookmarks and, through the parent cascade, their descendants.
      modelBuilder.Entity<Bookmark>()
        .HasOptional(e => e.CollaborationDocument)
        .WithMany(e => e.Bookmarks)
        .HasForeignKey(e => e.IdCollaborationDocument);
      modelBuilder.Entity<Bookmark>()
        .HasOptional(e => e.Document)
        .WithMany(e => e.Bookmarks)
        .HasForeignKey(e => e.IdDocument);
      modelBuilder.Entity<Bookmark>()
        .HasOptional(e => e.InformationDocument)
        .WithMany(e => e.Bookmarks)
        .HasForeignKey(e => e.IdInformationDocument);
      modelBuilder.Entity<Bookmark>()
        .HasOptional(e => e.MyFile)
        .WithMany(e => e.Bookmarks)
        .HasForeignKey(e => e.IdMyFile);
      modelBuilder.Entity<Bookmark>()
        .HasOptional(e => e.Poll)
        .WithMany(e => e.Bookmarks)
        .HasForeignKey(e => e.IdPoll);
      modelBuilder.Entity<Bookmark>()
        .HasOptional(e => e.PollDocument)
        .WithMany(e => e.Bookmarks)
        .HasForeignKey(e => e.IdPollDocument);
      modelBuilder.Entity<Bookmark>()
        .HasOptional(e => e.SignatureDocument)
        .WithMany(e => e.Bookmarks)
        .HasForeignKey(e => e.IdSignatureDocument);
      modelBuilder.Entity<Bookmark>()
        .HasOptional(e => e.TaskDocument)
        .WithMany(e => e.Bookmarks)
        .HasForeignKey(e => e.IdTaskDocument);
      modelBuilder.Entity<Bookmark>()
        .HasOptional(e => e.ProjectTaskDocument)
        .WithMany(e => e.Bookmarks)
        .HasForeignKey(e => e.IdProjectTaskDocument);
    }

    /// <summary>
    /// A collaboration requires its collaboration document, may name a recipient, and may link an
    /// answer; OriginTable and CollaborationGuid are stored as non-Unicode text.
    /// </summary>
    private static void BuildCollaboration(DbModelBuilder modelBuilder)
    {
      modelBuilder.Entity<Collaboration>().Property(e => e.OriginTable).IsUnicode(false);
      modelBuilder.Entity<Collaboration>().Property(e => e.CollaborationGuid).IsUnicode(false);
      modelBuilder.Entity<Collaboration>()
        .HasRequired(e => e.CollaborationDocument)
        .WithMany(e => e.Collaborations)
        .HasForeignKey(e => e.IdCollaborationDocument);
      modelBuilder.Entity<Collaboration>()
        .HasOptional(e => e.RecipientPerson)
        .WithMany(e => e.ReceivedCollaborations)
        .HasForeignKey(e => e.IdRecipientPerson);
      // WithMany() without a collection gives the answer's type no navigation back, so the link
      // can be followed only from Collaboration; IdAnswer null means no answer is linked.
      modelBuilder.Entity<Collaboration>()
        .HasOptional(e => e.Answer)
        .WithMany()
        .HasForeignKey(e => e.IdAnswer);
    }

    /// <summary>
    /// A collaboration document optionally names its sender, owns its collaborations and bookmarks
    /// through cascades, and references one required content row.
    /// </summary>
    private static void BuildCollaborationDocument(DbModelBuilder modelBuilder)
    {
      modelBuilder.Entity<CollaborationDocument>().Property(e => e.Title).IsUnicode(false);
      modelBuilder.Entity<CollaborationDocument>().Property(e => e.PhysicalType).IsUnicode(false);
      modelBuilder.Entity<CollaborationDocument>().Property(e => e.OriginTable).IsUnicode(false);
      modelBuilder.Entity<CollaborationDocument>().Property(e => e.CollaborationGuid).IsUnicode(false);
      modelBuilder.Entity<CollaborationDocument>()
        .HasOptional(e => e.SenderPerson)
        .WithMany(e => e.SendCollaborationDocuments)
        .HasForeignKey(e => e.IdSenderPerson);
      // Collaboration.IdCollaborationDocument is required, so these rows cannot outlive their
      // document; cascade deletes them along with it.
      modelBuilder.Entity<CollaborationDocument>()
        .HasMany(e => e.Collaborations)
        .WithRequired(e => e.CollaborationDocument)
        .WillCascadeOnDelete(true);
      modelBuilder.Entity<CollaborationDocument>()
        .HasMany(e => e.Bookmarks)
        .WithOptional(e => e.CollaborationDocument)
        .WillCascadeOnDelete(true);
      // Here the content row is the principal: IdCollaborationDocumentContent sits on the document
      // and the cascade runs from content to document. Deleting a content row therefore deletes
      // every collaboration document pointing at it, while deleting a document leaves its content
      // row in the table.
      modelBuilder.Entity<CollaborationDocument>()
        .HasRequired(e => e.CollaborationDocumentContent)
        .WithMany()
        .HasForeignKey(e => e.IdCollaborationDocumentContent)
        .WillCascadeOnDelete(true);
    }

    /// <summary>
    /// No explicit configuration; the content entity is mapped by conventions and referenced only
    /// from CollaborationDocument.
    /// </summary>
    private static void BuildCollaborationDocumentContent(DbModelBuilder modelBuilder)
    {
    }

    /// <summary>
    /// Only the Operation column is configured; CollaborationQueue declares no relationships here.
    /// </summary>
    private static void BuildCollaborationQueue(DbModelBuilder modelBuilder)
    {
      modelBuilder.Entity<CollaborationQueue>().Property(e => e.Operation).IsUnicode(false);
    }

    /// <summary>
    /// Deleting a committee cascades to its memberships, meetings, polls and project tasks, and
    /// those cascade further. For example, a committee with one meeting holding two documents, each
    /// carrying one bookmark, takes that meeting, both documents and both bookmarks with it, plus
    /// the meeting's agendas and personal files.
    /// </summary>
    private static void BuildCommittee(DbModelBuilder modelBuilder)
    {
      modelBuilder.Entity<Committee>().Property(e => e.CommitteeName).IsUnicode(false);
      modelBuilder.Entity<Committee>().Property(e => e.CommitteeShort).IsUnicode(false);
      modelBuilder.Entity<Committee>().Property(e => e.BackgroundColor).IsUnicode(false);
      modelBuilder.Entity<Committee>().Property(e => e.TextColor).IsUnicode(false);
      // CommitteePerson is the membership row between Committee and Person; BuildPerson cascades
      // it from the person side too, so either delete removes the membership.
      modelBuilder.Entity<Committee>()
        .HasMany(e => e.CommitteePeople)
        .WithRequired(e => e.Committee)
        .WillCascadeOnDelete(true);
      modelBuilder.Entity<Committee>()
        .HasMany(e => e.Meetings)
        .WithRequired(e => e.Committee)
        .WillCascadeOnDelete(true);
      modelBuilder.Entity<Committee>()
        .HasMany(e => e.Polls)
        .WithRequired(e => e.Committee)
        .WillCascadeOnDelete(true);
      modelBuilder.Entity<Committee>()
        .HasMany(e => e.ProjectTasks)
        .WithRequired(e => e.ProjectTaskCommitteeOwner)
        .WillCascadeOnDelete(true);
    }

    /// <summary>
    /// Both ends are required, so a membership row needs an existing committee and person;
    /// CommitteeRole holds its role text as non-Unicode.
    /// </summary>
    private static void BuildCommitteePerson(DbModelBuilder modelBuilder)
    {
      modelBuilder.Entity<CommitteePerson>().Property(e => e.CommitteeRole).IsUnicode(false);
      modelBuilder.Entity<CommitteePerson>()
        .HasRequired(e => e.Committee)
        .WithMany(e => e.CommitteePeople)
        .HasForeignKey(e => e.IdCommittee);
      modelBuilder.Entity<CommitteePerson>()
        .HasRequired(e => e.Person)
        .WithMany(e => e.CommitteePersons)
        .HasForeignKey(e => e.IdPerson);
    }

    /// <summary>
    /// A document requires a meeting, a document type and a content row, may hang under an agenda,
    /// and may be linked to a collaboration document.
    /// </summary>
    private static void BuildDocument(DbModelBuilder modelBuilder)
    {
      modelBuilder.Entity<Document>().Property(e => e.Title).IsUnicode(false);
      modelBuilder.Entity<Document>().Property(e => e.PhysicalType).IsUnicode(false);
      modelBuilder.Entity<Document>()
        .HasRequired(e => e.Meeting)
        .WithMany(e => e.Documents)
        .HasForeignKey(e => e.IdMeeting);
      modelBuilder.Entity<Document>()
        .HasOptional(e => e.Agenda)
        .WithMany(e => e.Documents)
        .HasForeignKey(e => e.IdAgenda);
      modelBuilder.Entity<Document>()
        .HasRequired(e => e.DocumentType)
        .WithMany(e => e.Documents)
        .HasForeignKey(e => e.IdDocumentType);
      modelBuilder.Entity<Document>()
        .HasMany(e => e.Bookmarks)
        .WithOptional(e => e.Document)
        .WillCascadeOnDelete(true);
      // WithMany() without a collection: CollaborationDocument has no navigation listing the
      // documents that reference it, and IdCollaborationDocument may be null.
      modelBuilder.Entity<Document>()
        .HasOptional(e => e.CollaborationDocument)
        .WithMany()
        .HasForeignKey(e => e.IdCollaborationDocument);
      // Content is the principal here as well, so the document carries IdDocumentContent and a
      // content row can be shared by more than one document in this mapping.
      modelBuilder.Entity<Document>()
        .HasRequired(e => e.DocumentContent)
        .WithMany()
        .HasForeignKey(e => e.IdDocumentContent);
    }

    private static void BuildDocumentContent(DbModelBuilder modelBuilder)
    {
    }

    /// <summary>
    /// Deleting a document type deletes every Document and InformationDocument of that type, and
    /// through them their bookmarks.
    /// </summary>
    private static void BuildDocumentType(DbModelBuilder modelBuilder)
    {
      modelBuilder.Entity<DocumentType>().Property(e => e.DisplayText).IsUnicode(false);
      modelBuilder.Entity<DocumentType>()
        .HasMany(e => e.Documents)
        .WithRequired(e => e.DocumentType)
        .WillCascadeOnDelete(true);
      modelBuilder.Entity<DocumentType>()
        .HasMany(e => e.InformationDocuments)
        .WithRequired(e => e.DocumentType)
        .WillCascadeOnDelete(true);
    }

    /// <summary>
    /// Unlike Document, an information document is not tied to a meeting; it needs only a document
    /// type and a content row.
    /// </summary>
    private static void BuildInformationDocument(DbModelBuilder modelBuilder)
    {
      modelBuilder.Entity<InformationDocument>().Property(e => e.Title).IsUnicode(false);
      modelBuilder.Entity<InformationDocument>().Property(e => e.PhysicalType).IsUnicode(false);
      modelBuilder.Entity<InformationDocument>()
        .HasRequired(e => e.DocumentType)
        .WithMany(e => e.InformationDocuments)
        .HasForeignKey(e => e.IdDocumentType);
      modelBuilder.Entity<InformationDocument>()
        .HasMany(e => e.Bookmarks)
        .WithOptional(e => e.InformationDocument)
        .WillCascadeOnDelete(true);
      modelBuilder.Entity<InformationDocument>()
        .HasOptional(e => e.CollaborationDocument)
        .WithMany()
        .HasForeignKey(e => e.IdCollaborationDocument);
      modelBuilder.Entity<InformationDocument>()
        .HasRequired(e => e.InformationDocumentContent)
        .WithMany()
        .HasForeignKey(e => e.IdInformationDocumentContent);
    }

    private static void BuildInformationDocumentContent(DbModelBuilder modelBuilder)
    {
    }

    /// <summary>
    /// A meeting belongs to one committee and owns its documents, personal files and agendas
    /// through cascade deletes.
    /// </summary>
    private static void BuildMeeting(DbModelBuilder modelBuilder)
    {
      modelBuilder.Entity<Meeting>().Property(e => e.Title).IsUnicode(false);
      // This Agenda is a string column on Meeting, separate from the Agendas collection of Agenda
      // rows configured below.
      modelBuilder.Entity<Meeting>().Property(e => e.Agenda).IsUnicode(false);
      modelBuilder.Entity<Meeting>().Property(e => e.Location).IsUnicode(false);
      modelBuilder.Entity<Meeting>().Property(e => e.MultiDayMeetingTimes).IsUnicode(false);
      modelBuilder.Entity<Meeting>().Property(e => e.WoeId).IsUnicode(false);
      modelBuilder.Entity<Meeting>().Property(e => e.WeatherServiceLocation).IsUnicode(false);
      modelBuilder.Entity<Meeting>()
        .HasRequired(e => e.Committee)
        .WithMany(e => e.Meetings)
        .HasForeignKey(e => e.IdCommittee);
      modelBuilder.Entity<Meeting>()
        .HasMany(e => e.Documents)
        .WithRequired(e => e.Meeting)
        .WillCascadeOnDelete(true);
      modelBuilder.Entity<Meeting>()
        .HasMany(e => e.MyFiles)
        .WithRequired(e => e.Meeting)
        .WillCascadeOnDelete(true);
      modelBuilder.Entity<Meeting>()
        .HasMany(e => e.Agendas)
        .WithRequired(e => e.Meeting)
        .WillCascadeOnDelete(true);
    }

    /// <summary>
    /// Personal files hang off a required meeting, so deleting the meeting cascades to them and
    /// then to their bookmarks.
    /// </summary>
    private static void BuildMyFile(DbModelBuilder modelBuilder)
    {
      modelBuilder.Entity<MyFile>().Property(e => e.Title).IsUnicode(false);
      modelBuilder.Entity<MyFile>().Property(e => e.PhysicalType).IsUnicode(false);
      modelBuilder.Entity<MyFile>()
        .HasRequired(e => e.Meeting)
        .WithMany(e => e.MyFiles)
        .HasForeignKey(e => e.IdMeeting);
      modelBuilder.Entity<MyFile>()
        .HasMany(e => e.Bookmarks)
        .WithOptional(e => e.MyFile)
        .WillCascadeOnDelete(true);
      modelBuilder.Entity<MyFile>()
        .HasOptional(e => e.CollaborationDocument)
        .WithMany()
        .HasForeignKey(e => e.IdCollaborationDocument);
      modelBuilder.Entity<MyFile>()
        .HasRequired(e => e.MyFileContent)
        .WithMany()
        .HasForeignKey(e => e.IdMyFileContent);
    }

    private static void BuildMyFileContent(DbModelBuilder modelBuilder)
    {
    }

    /// <summary>
    /// Person text columns are non-Unicode. Deleting a person deletes the collaborations they
    /// received, the collaboration documents they sent (and through those, their collaborations and
    /// bookmarks), their committee memberships and their poll votes.
    /// </summary>
    private static void BuildPerson(DbModelBuilder modelBuilder)
    {
      modelBuilder.Entity<Person>().Property(e => e.Lastname).IsUnicode(false);
      modelBuilder.Entity<Person>().Property(e => e.Firstname).IsUnicode(false);
      modelBuilder.Entity<Person>().Property(e => e.UniqueId).IsUnicode(false);
      modelBuilder.Entity<Person>().Property(e => e.PersonTitle).IsUnicode(false);
      modelBuilder.Entity<Person>().Property(e => e.EmailExternal).IsUnicode(false);
      modelBuilder.Entity<Person>().Property(e => e.EmailInternal).IsUnicode(false);
      modelBuilder.Entity<Person>().Property(e => e.Company).IsUnicode(false);
      modelBuilder.Entity<Person>().Property(e => e.Address).IsUnicode(false);
      modelBuilder.Entity<Person>().Property(e => e.Phone).IsUnicode(false);
      modelBuilder.Entity<Person>().Property(e => e.Fax).IsUnicode(false);
      modelBuilder.Entity<Person>().Property(e => e.MobileNumber).IsUnicode(false);
      modelBuilder.Entity<Person>().Property(e => e.AppleId).IsUnicode(false);
      // RecipientPerson is optional, yet cascade is on, so removing a person deletes these
      // collaborations instead of nulling IdRecipientPerson.
      modelBuilder.Entity<Person>()
        .HasMany(e => e.ReceivedCollaborations)
        .WithOptional(e => e.RecipientPerson)
        .WillCascadeOnDelete(true);
      modelBuilder.Entity<Person>()
        .HasMany(e => e.SendCollaborationDocuments)
        .WithOptional(e => e.SenderPerson)
        .WillCascadeOnDelete(true);
      modelBuilder.Entity<Person>()
        .HasMany(e => e.CommitteePersons)
        .WithRequired(e => e.Person)
        .WillCascadeOnDelete(true);
      modelBuilder.Entity<Person>()
        .HasMany(e => e.PollVotes)
        .WithRequired(e => e.Person)
        .WillCascadeOnDelete(true);
    }

    /// <summary>
    /// A poll belongs to a committee, owns its attachments, items, votes and bookmarks through
    /// cascades, and references one required content row.
    /// </summary>
    private static void BuildPoll(DbModelBuilder modelBuilder)
    {
      modelBuilder.Entity<Poll>().Property(e => e.Title).IsUnicode(false);
      modelBuilder.Entity<Poll>().Property(e => e.DocumentName).IsUnicode(false);
      modelBuilder.Entity<Poll>().Property(e => e.PhysicalType).IsUnicode(false);
      modelBuilder.Entity<Poll>()
        .HasRequired(e => e.Committee)
        .WithMany(e => e.Polls)
        .HasForeignKey(e => e.IdCommittee);
      modelBuilder.Entity<Poll>()
        .HasMany(e => e.PollDocuments)
        .WithRequired(e => e.Poll)
        .WillCascadeOnDelete(true);
      modelBuilder.Entity<Poll>()
        .HasMany(e => e.PollItems)
        .WithRequired(e => e.Poll)
        .WillCascadeOnDelete(true);
      // Votes point to both their poll and their poll item, so deleting a poll reaches each vote
      // by two cascade paths: directly and through its item.
      modelBuilder.Entity<Poll>()
        .HasMany(e => e.PollVotes)
        .WithRequired(e => e.Poll)
        .WillCascadeOnDelete(true);
      modelBuilder.Entity<Poll>()
        .HasMany(e => e.Bookmarks)
        .WithOptional(e => e.Poll)
        .WillCascadeOnDelete(true);
      modelBuilder.Entity<Poll>()
        .HasRequired(e => e.PollContent)
        .WithMany()
        .HasForeignKey(e => e.IdPollContent);
    }

    private static void BuildPollContent(DbModelBuilder modelBuilder)
    {
    }

    /// <summary>
    /// A poll attachment requires its poll and a content row and owns its bookmarks.
    /// </summary>
    private static void BuildPollDocument(DbModelBuilder modelBuilder)
    {
      modelBuilder.Entity<PollDocument>().Property(e => e.Title).IsUnicode(false);
      modelBuilder.Entity<PollDocument>().Property(e => e.PhysicalType).IsUnicode(false);
      modelBuilder.Entity<PollDocument>()
        .HasRequired(e => e.Poll)
        .WithMany(e => e.PollDocuments)
        .HasForeignKey(e => e.IdPoll);
      modelBuilder.Entity<PollDocument>()
        .HasMany(e => e.Bookmarks)
        .WithOptional(e => e.PollDocument)
        .WillCascadeOnDelete(true);
      modelBuilder.Entity<PollDocument>()
        .HasRequired(e => e.PollDocumentContent)
        .WithMany()
        .HasForeignKey(e => e.IdPollDocumentContent);
    }

    private static void BuildPollDocumentContent(DbModelBuilder modelBuilder)
    {
    }

    /// <summary>
    /// Items require a poll; deleting an item deletes the votes cast for it.
    /// </summary>
    private static void BuildPollItem(DbModelBuilder modelBuilder)
    {
      modelBuilder.Entity<PollItem>()
        .HasRequired(e => e.Poll)
        .WithMany(e => e.PollItems)
        .HasForeignKey(e => e.IdPoll);
      modelBuilder.Entity<PollItem>()
        .HasMany(e => e.PollVotes)
        .WithRequired(e => e.PollItem)
        .WillCascadeOnDelete(true);
    }

    /// <summary>
    /// A vote links one person, one poll and one poll item, all required; Decision is stored as
    /// non-Unicode text.
    /// </summary>
    private static void BuildPollVote(DbModelBuilder modelBuilder)
    {
      modelBuilder.Entity<PollVote>().Property(e => e.Decision).IsUnicode(false);
      modelBuilder.Entity<PollVote>()
        .HasRequired(e => e.Person)
        .WithMany(e => e.PollVotes)
        .HasForeignKey(e => e.IdPerson);
      modelBuilder.Entity<PollVote>()
        .HasRequired(e => e.Poll)
        .WithMany(e => e.PollVotes)
        .HasForeignKey(e => e.IdPoll);
      modelBuilder.Entity<PollVote>()
        .HasRequired(e => e.PollItem)
        .WithMany(e => e.PollVotes)
        .HasForeignKey(e => e.IdPollItem);
    }

    /// <summary>
    /// Only the collection side is declared here, without a key; BuildProjectTask names
    /// IdProjectTaskCategory for the same relationship, and EF combines the two.
    /// </summary>
    private static void BuildProjectTaskCategory(DbModelBuilder modelBuilder)
    {
      modelBuilder.Entity<ProjectTaskCategory>().Property(e => e.Title).IsUnicode(false);
      modelBuilder.Entity<ProjectTaskCategory>()
        .HasMany(e => e.ProjectTasks)
        .WithRequired(e => e.ProjectTaskCategory);
    }

    /// <summary>
    /// A project task requires a category, an owning and a related committee, an initiator and a
    /// meeting, and owns its attached documents.
    /// </summary>
    private static void BuildProjectTask(DbModelBuilder modelBuilder)
    {
      modelBuilder.Entity<ProjectTask>().Property(e => e.Title).IsUnicode(false);
      modelBuilder.Entity<ProjectTask>().Property(e => e.Priority).IsUnicode(false);
      modelBuilder.Entity<ProjectTask>().Property(e => e.Priority).IsUnicode(false);
      modelBuilder.Entity<ProjectTask>().Property(e => e.Status).IsUnicode(false);
      modelBuilder.Entity<ProjectTask>()
        .HasRequired(e => e.ProjectTaskCategory)
        .WithMany(e => e.ProjectTasks)
        .HasForeignKey(e => e.IdProjectTaskCategory);
      // Owner and related committee are two separate required foreign keys, so every task names
      // both, and nothing here stops them from being the same committee.
      modelBuilder.Entity<ProjectTask>()
        .HasRequired(e => e.ProjectTaskCommitteeOwner)
        .WithMany()
        .HasForeignKey(e => e.IdProjectTaskCommitteeOwner);
      modelBuilder.Entity<ProjectTask>()
        .HasRequired(e => e.ProjectTaskCommitteeRelated)
        .WithMany()
        .HasForeignKey(e => e.IdProjectTaskCommitteeRelated);
      modelBuilder.Entity<ProjectTask>()
        .HasRequired(e => e.ProjectTaskInitiator)
        .WithMany()
        .HasForeignKey(e => e.IdProjectTaskInitiator);
      modelBuilder.Entity<ProjectTask>()
        .HasRequired(e => e.Meeting)
        .WithMany(e => e.ProjectTasks)
        .HasForeignKey(e => e.IdMeeting);
      // ProjectTaskDocument.IdProjectTask is required; cascade deletes a task's documents with it.
      modelBuilder.Entity<ProjectTask>()
        .HasMany(e => e.ProjectTaskDocuments)
        .WithRequired(e => e.ProjectTask)
        .WillCascadeOnDelete(true);
    }

    /// <summary>
    /// A project-task document requires its task, an uploader reference through IdUploadByPerson
    /// and a content row, and owns its bookmarks.
    /// </summary>
    private static void BuildProjectTaskDocument(DbModelBuilder modelBuilder)
    {
      modelBuilder.Entity<ProjectTaskDocument>().Property(e => e.Title).IsUnicode(false);
      modelBuilder.Entity<ProjectTaskDocument>().Property(e => e.PhysicalType).IsUnicode(false);
      modelBuilder.Entity<ProjectTaskDocument>()
        .HasRequired(e => e.ProjectTask)
        .WithMany(e => e.ProjectTaskDocuments)
        .HasForeignKey(e => e.IdProjectTask);
      modelBuilder.Entity<ProjectTaskDocument>()
        .HasRequired(e => e.UploadByPerson)
        .WithMany()
        .HasForeignKey(e => e.IdUploadByPerson);
      modelBuilder.Entity<ProjectTaskDocument>()
        .HasMany(e => e.Bookmarks)
        .WithOptional(e => e.ProjectTaskDocument)
        .WillCascadeOnDelete(true);
      modelBuilder.Entity<ProjectTaskDocument>()
        .HasRequired(e => e.ProjectTaskDocumentContent)
        .WithMany()
        .HasForeignKey(e => e.IdProjectTaskDocumentContent);
    }

    private static void BuildProjectTaskDocumentContent(DbModelBuilder modelBuilder)
    {
    }

    /// <summary>
    /// Each row requires a task and an assigned-to reference, and it also holds its own required
    /// owner, related and initiator keys, stored independently of the ones on the task.
    /// </summary>
    private static void BuildProjectTaskPersonStatus(DbModelBuilder modelBuilder)
    {
      modelBuilder.Entity<ProjectTaskPersonStatus>().Property(e => e.Title).IsUnicode(false);
      modelBuilder.Entity<ProjectTaskPersonStatus>().Property(e => e.Status).IsUnicode(false);
      modelBuilder.Entity<ProjectTaskPersonStatus>()
        .HasRequired(e => e.AssignedToPerson)
        .WithMany()
        .HasForeignKey(e => e.IdAssignedToPerson);
      modelBuilder.Entity<ProjectTaskPersonStatus>()
        .HasRequired(e => e.ProjectTaskCommitteeOwner)
        .WithMany()
        .HasForeignKey(e => e.IdProjectTaskCommitteeOwner);
      modelBuilder.Entity<ProjectTaskPersonStatus>()
        .HasRequired(e => e.ProjectTaskCommitteeRelated)
        .WithMany()
        .HasForeignKey(e => e.IdProjectTaskCommitteeRelated);
      modelBuilder.Entity<ProjectTaskPersonStatus>()
        .HasRequired(e => e.ProjectTask)
        .WithMany(e => e.ProjectTaskPersonStatus)
        .HasForeignKey(e => e.IdProjectTask);
      modelBuilder.Entity<ProjectTaskPersonStatus>()
        .HasRequired(e => e.ProjectTaskInitiator)
        .WithMany()
        .HasForeignKey(e => e.IdProjectTaskInitiator);
    }

    /// <summary>
    /// Signature documents have no owning parent in this mapping; they need only a content row and
    /// own their bookmarks.
    /// </summary>
    private static void BuildSignatureDocument(DbModelBuilder modelBuilder)
    {
      modelBuilder.Entity<SignatureDocument>().Property(e => e.Title).IsUnicode(false);
      modelBuilder.Entity<SignatureDocument>().Property(e => e.PhysicalType).IsUnicode(false);
      modelBuilder.Entity<SignatureDocument>()
        .HasMany(e => e.Bookmarks)
        .WithOptional(e => e.SignatureDocument)
        .WillCascadeOnDelete(true);
      modelBuilder.Entity<SignatureDocument>()
        .HasRequired(e => e.SignatureDocumentContent)
        .WithMany()
        .HasForeignKey(e => e.IdSignatureDocumentContent);
    }

    private static void BuildSignatureDocumentContent(DbModelBuilder modelBuilder)
    {
    }

    /// <summary>
    /// Only the column encoding is set; the key and table come from conventions.
    /// </summary>
    private static void BuildSystemParameter(DbModelBuilder modelBuilder)
    {
      modelBuilder.Entity<SystemParameter>().Property(e => e.Name).IsUnicode(false);
      modelBuilder.Entity<SystemParameter>().Property(e => e.Value).IsUnicode(false);
    }

    /// <summary>
    /// Like SignatureDocument: no parent, a required content row and cascading bookmarks.
    /// </summary>
    private static void BuildTaskDocument(DbModelBuilder modelBuilder)
    {
      modelBuilder.Entity<TaskDocument>().Property(e => e.Title).IsUnicode(false);
      modelBuilder.Entity<TaskDocument>().Property(e => e.PhysicalType).IsUnicode(false);
      modelBuilder.Entity<TaskDocument>()
        .HasMany(e => e.Bookmarks)
        .WithOptional(e => e.TaskDocument)
        .WillCascadeOnDelete(true);
      modelBuilder.Entity<TaskDocument>()
        .HasRequired(e => e.TaskDocumentContent)
        .WithMany()
        .HasForeignKey(e => e.IdTaskDocumentContent);
    }

    private static void BuildTaskDocumentContent(DbModelBuilder modelBuilder)
    {
    }

    /// <summary>
    /// Name and Value are stored as non-Unicode text; the key comes from conventions.
    /// </summary>
    private static void BuildTextBlock(DbModelBuilder modelBuilder)
    {
      modelBuilder.Entity<TextBlock>().Property(e => e.Name).IsUnicode(false);
      modelBuilder.Entity<TextBlock>().Property(e => e.Value).IsUnicode(false);
    }

    #endregion

    #region INotifyPropertyChanged

    /// <summary>
    /// Raised only when a DbSet property is replaced by a different instance, which normally
    /// happens once per set while the context is being constructed.
    /// </summary>
    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// The ?. operator reads the delegate once, so a handler removed between the null check and the
    /// call cannot cause a null reference; with no subscribers nothing is allocated beyond the
    /// skipped call.
    /// </summary>
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
    }

    #endregion
  }
}
