// Stand-in for the organisation's twelve web service (IVRService), written for this project.
// The service itself: every Get* answers one item per call (the next one the user has not yet
// acknowledged in its current revision), AcknowledgeWithDevice records what the user has, and the
// Write* operations keep what they receive. All state is the ServerData, locked per call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using com.cyvotro.twelve.Windows.Sync.TwelveServiceReference;

namespace TwelveServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple,
        IncludeExceptionDetailInFaults = true)]
    public class VRServer : IVRServer
    {
        /// <summary>HTTP header carrying the token of GetLogin (as HttpFormsLoginTokenEndpointBehavior sends it).</summary>
        public const string TokenHeader = "FormsLoginToken";

        /// <summary>Operation of an answer to a request that named no valid user.</summary>
        public const string InvalidUser = "invalid user";

        /// <summary>Days a changed password stays valid.</summary>
        public const int PasswordLifetimeDays = 90;

        public ServerData Data { get; }

        /// <summary>One line per call goes here when set.</summary>
        public TextWriter Log { get; set; }

        public VRServer(ServerData data)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
        }

        #region Login, version, password, certificate

        public VersionType GetVersion()
        {
            Trace(null, "GetVersion", Data.VersionCode);
            return new VersionType { VersionCode = Data.VersionCode };
        }

        public LoginResultType GetLogin(string username, string password)
        {
            lock (Data)
            {
                var user = Data.FindUser(username);
                if (user == null || user.Password != password)
                {
                    Trace(username, "GetLogin", "refused");
                    // Refused credentials are answered with HTTP 401, as an authenticating web
                    // server does; the body still says why.
                    var response = new System.ServiceModel.Channels.HttpResponseMessageProperty { StatusCode = System.Net.HttpStatusCode.Unauthorized };
                    System.ServiceModel.OperationContext.Current.OutgoingMessageProperties[System.ServiceModel.Channels.HttpResponseMessageProperty.Name] = response;
                    return new LoginResultType { LoginSuccess = false, Message = "Unknown user name or wrong password." };
                }
                var token = Guid.NewGuid().ToString();
                Data.Tokens[token] = user;
                Trace(user.Name, "GetLogin", "ok");
                return new LoginResultType { LoginSuccess = true, Message = "Login successful.", Token = token };
            }
        }

        public PasswordExpaireDate GetPasswordExpaireDate(InitializationType initParameter)
        {
            lock (Data)
            {
                var user = Authorize(initParameter?.UserName, "GetPasswordExpaireDate");
                if (user == null) return new PasswordExpaireDate { Success = false, Message = InvalidUser };
                return new PasswordExpaireDate { Success = true, ExpaireDate = user.PasswordExpires };
            }
        }

        public ChangePasswordResultType ChangePassword(ChangePasswordType passwordObject)
        {
            lock (Data)
            {
                var user = Authorize(passwordObject?.UserName, "ChangePassword");
                if (user == null) return new ChangePasswordResultType { Success = false, Message = InvalidUser };
                if (user.Password != passwordObject.OldPassword)
                    return new ChangePasswordResultType { Success = false, Message = "The old password is wrong." };
                if (string.IsNullOrEmpty(passwordObject.NewPassword))
                    return new ChangePasswordResultType { Success = false, Message = "The new password is empty." };
                user.Password = passwordObject.NewPassword;
                user.PasswordExpires = DateTime.Today.AddDays(PasswordLifetimeDays);
                return new ChangePasswordResultType { Success = true, Message = "The password was changed." };
            }
        }

        public CertificateReplacementType GetCertificateReplacement(InitializationType initParameter)
        {
            lock (Data)
            {
                var user = Authorize(initParameter?.UserName, "GetCertificateReplacement");
                if (user == null) return new CertificateReplacementType { IsValid = false };
                if (!user.ReplacementPending || user.ReplacementCertificateFile == null)
                    return new CertificateReplacementType { IsValid = true, ReplacementRequired = false };
                return new CertificateReplacementType
                {
                    IsValid = true,
                    ReplacementRequired = true,
                    ClientCertificate = Convert.ToBase64String(File.ReadAllBytes(user.ReplacementCertificateFile)),
                    // The client decodes it with Encoding.Default.
                    CertificatePassword = Convert.ToBase64String(Encoding.Default.GetBytes(user.ReplacementCertificatePassword ?? ""))
                };
            }
        }

        public bool AcknowledgeCertificateReplacement(AcknowledgeCertificateReplacementType acknowledgeData)
        {
            lock (Data)
            {
                // The client acknowledges after every GetCertificateReplacement, also when nothing was
                // offered (SuccessFlag false, empty message); that is answered true as well.
                var user = Authorize(acknowledgeData?.UserName, "AcknowledgeCertificateReplacement");
                if (user == null) return false;
                user.ReplacementMessage = acknowledgeData.Message;
                if (acknowledgeData.SuccessFlag) user.ReplacementPending = false;
                return true;
            }
        }

        #endregion

        #region Initialization and acknowledgement

        public InitializationResultType GetInitializationResult(InitializationType initializationType)
        {
            lock (Data)
            {
                var user = Authorize(initializationType?.UserName, "GetInitializationResult");
                if (user == null) return new InitializationResultType { IsValid = false };
                // Only here: partial syncs keep IsFullDownload = true on every call when the client
                // has no committees yet, and forgetting on each Get* would never end.
                if (initializationType.IsFullDownload)
                {
                    user.Acknowledged.Clear();
                    user.Sent.Clear();
                }
                var count = Data.Items.Count(i => Pending(user, i));
                Trace(user.Name, "GetInitializationResult", (initializationType.IsFullDownload ? "full, " : "") + count + " objects");
                return new InitializationResultType { IsValid = true, NumberOfObjects = count };
            }
        }

        public bool AcknowledgeWithDevice(AcknowledgeType acknowledgeData, InitializationType initParameter)
        {
            lock (Data)
            {
                var user = Authorize(initParameter?.UserName ?? acknowledgeData?.UserName, "AcknowledgeWithDevice");
                if (user == null || acknowledgeData == null) return false;
                var item = Data.Find(acknowledgeData.List, acknowledgeData.Id);
                if (item == null || !Visible(user, item))
                {
                    Trace(user.Name, "AcknowledgeWithDevice", acknowledgeData.List + " " + acknowledgeData.Id + ": unknown");
                    return false;
                }
                // The revision confirmed is the one sent; a change made since is still to be sent.
                user.Acknowledged[item.Key] = user.Sent.TryGetValue(item.Key, out var sent) ? sent : item.Revision;
                Trace(user.Name, "AcknowledgeWithDevice", acknowledgeData.List + " " + acknowledgeData.Id + " " + acknowledgeData.Operation);
                return true;
            }
        }

        #endregion

        #region Get*: one item per call

        public CommitteeType GetCommittee(InitializationType initParameter) => Next<CommitteeType>("Committee", initParameter);
        public PersonType GetPerson(InitializationType initParameter) => Next<PersonType>("Person", initParameter);
        public CommitteePersonType GetCommitteePerson(InitializationType initParameter) => Next<CommitteePersonType>("CommitteePerson", initParameter);
        public MeetingType GetMeeting(InitializationType initParameter) => Next<MeetingType>("Meeting", initParameter);
        public DocumentTypeType GetDocumentType(InitializationType initParameter) => Next<DocumentTypeType>("DocumentType", initParameter);
        public AgendaType GetAgenda(InitializationType initParameter) => Next<AgendaType>("Agenda", initParameter);
        public AgendaPersonDocumentType GetAgendaPersonDocument(InitializationType initParameter) => Next<AgendaPersonDocumentType>("AgendaPersonDocument", initParameter);
        public TextBlockType GetTextBlock(InitializationType initParameter) => Next<TextBlockType>("TextBlock", initParameter);
        public SystemParameterType GetSystemParameter(InitializationType initParameter) => Next<SystemParameterType>("SystemParameter", initParameter);
        public MyFilesType GetMyFiles(InitializationType initParameter) => Next<MyFilesType>("MyFiles", initParameter);
        public InformationDocumentType GetInformationDocument(InitializationType initParameter) => Next<InformationDocumentType>("InformationDocument", initParameter);
        public DocumentType GetDocument(InitializationType initParameter) => Next<DocumentType>("Document", initParameter);
        public AgendaDocumentType GetAgendaDocument(InitializationType initParameter) => Next<AgendaDocumentType>("AgendaDocument", initParameter);
        public PollType GetPoll(InitializationType initParameter) => Next<PollType>("Poll", initParameter);
        public PollDocumentType GetPollDocument(InitializationType initParameter) => Next<PollDocumentType>("PollDocument", initParameter);
        public PollItemType GetPollItem(InitializationType initParameter) => Next<PollItemType>("PollItem", initParameter);
        public PollVoteType GetPollVote(InitializationType initParameter) => Next<PollVoteType>("PollVote", initParameter);
        public SignatureDocumentType GetSignatureDocument(InitializationType initParameter) => Next<SignatureDocumentType>("SignatureDocument", initParameter);
        public TaskDocumentType GetTaskDocument(InitializationType initParameter) => Next<TaskDocumentType>("TaskDocument", initParameter);
        public CollaborationDocumentType GetCollaborationDocument(InitializationType initParameter) => Next<CollaborationDocumentType>("CollaborationDocument", initParameter);
        public ProjectTaskCategoryType GetProjectTaskCategory(InitializationType initParameter) => Next<ProjectTaskCategoryType>("ProjectTaskCategory", initParameter);
        public ProjectTaskType GetProjectTask(InitializationType initParameter) => Next<ProjectTaskType>("ProjectTask", initParameter);
        public ProjectTaskDocumentType GetProjectTaskDocument(InitializationType initParameter) => Next<ProjectTaskDocumentType>("ProjectTaskDocument", initParameter);
        public ProjectTaskPersonStatusType GetProjectTaskPersonStatus(InitializationType initParameter) => Next<ProjectTaskPersonStatusType>("ProjectTaskPersonStatus", initParameter);

        #endregion

        #region RequestFull*: one given document, whether acknowledged or not

        public InformationDocumentType RequestFullInformationDocument(InitializationType initParameter, int documentId) => Full<InformationDocumentType>("InformationDocument", initParameter, documentId);
        public DocumentType RequestFullDocument(InitializationType initParameter, int documentId) => Full<DocumentType>("Document", initParameter, documentId);
        public AgendaDocumentType RequestFullAgendaDocument(InitializationType initParameter, int documentId) => Full<AgendaDocumentType>("AgendaDocument", initParameter, documentId);
        public MyFilesType RequestFullMyFiles(InitializationType initParameter, int documentId) => Full<MyFilesType>("MyFiles", initParameter, documentId);
        public SignatureDocumentType RequestFullSignatureDocument(InitializationType initParameter, int documentId) => Full<SignatureDocumentType>("SignatureDocument", initParameter, documentId);
        public TaskDocumentType RequestFullTaskDocument(InitializationType initParameter, int documentId) => Full<TaskDocumentType>("TaskDocument", initParameter, documentId);
        public PollDocumentType RequestFullPollDocument(InitializationType initParameter, int documentId) => Full<PollDocumentType>("PollDocument", initParameter, documentId);
        public CollaborationDocumentType RequestFullCollaborationDocument(InitializationType initParameter, int documentId) => Full<CollaborationDocumentType>("CollaborationDocument", initParameter, documentId);

        #endregion

        #region Read dates

        public MyFilesReadDateType GetMyFilesReadDate(MyFilesReadDateType myfilesReadDate)
        {
            lock (Data)
            {
                var user = Authorize(myfilesReadDate?.UserName, "GetMyFilesReadDate");
                if (user == null) return new MyFilesReadDateType { IsValid = false, GotItem = false };
                var date = myfilesReadDate.ViewDate == DateTime.MinValue ? DateTime.Now : myfilesReadDate.ViewDate;
                var ids = RecordReadDates(user, ServerData.ParseIds(myfilesReadDate.MyFileIds), date, "MyFiles");
                return new MyFilesReadDateType { IsValid = true, GotItem = true, UserName = user.Name, MyFileIds = string.Join(",", ids), ViewDate = date };
            }
        }

        public DocumentPersonType DocumentPerson(DocumentPersonType documentPerson1)
        {
            lock (Data)
            {
                var user = Authorize(documentPerson1?.UserName, "DocumentPerson");
                if (user == null) return new DocumentPersonType { IsValid = false, GotItem = false };
                var date = documentPerson1.ViewDate == DateTime.MinValue ? DateTime.Now : documentPerson1.ViewDate;
                var ids = RecordReadDates(user, ServerData.ParseIds(documentPerson1.DocumentIds), date, "Document", "AgendaDocument", "InformationDocument");
                return new DocumentPersonType { IsValid = true, GotItem = true, UserName = user.Name, DocumentIds = string.Join(",", ids), ViewDate = date };
            }
        }

        public AcknowledgeType SetPollReadDate(PollReadDateType pollReadDate)
        {
            lock (Data)
            {
                var user = Authorize(pollReadDate?.UserName, "SetPollReadDate");
                if (user == null) return Ack(InvalidUser, 0);
                var date = pollReadDate.ViewDate == DateTime.MinValue ? DateTime.Now : pollReadDate.ViewDate;
                return RecordReadDates(user, new[] { pollReadDate.PollId }, date, "Poll").Any()
                    ? Ack("Success", pollReadDate.PollId) : Ack("Fail", pollReadDate.PollId);
            }
        }

        /// <summary>Records a read date for the ids found in the lists; returns those ids.</summary>
        private List<int> RecordReadDates(ServerUser user, IEnumerable<int> ids, DateTime date, params string[] lists)
        {
            var found = new List<int>();
            foreach (var id in ids.Distinct())
            {
                foreach (var item in lists.Select(l => Data.Find(l, id)).Where(i => i != null && Visible(user, i)))
                {
                    // Like the client: a read date is only replaced by a later one.
                    if (!user.ReadDates.TryGetValue(item.Key, out var old) || date > old) user.ReadDates[item.Key] = date;
                    if (!found.Contains(id)) found.Add(id);
                }
            }
            Trace(user.Name, "ReadDates", string.Join("/", lists) + " " + string.Join(",", found));
            return found;
        }

        #endregion

        #region Write*

        public AcknowledgeType WritePollVote(PollVoteType vote)
        {
            lock (Data)
            {
                var user = Authorize(vote?.UserName, "WritePollVote");
                if (user == null) return Ack(InvalidUser, 0);
                var pollItem = Data.Find("PollItem", vote.PollItemId);
                if (pollItem == null || pollItem.Deleted) return Ack("Fail", 0);
                var personId = vote.PersonId != 0 ? vote.PersonId : user.PersonId;
                var pollId = vote.PollId != 0 ? vote.PollId : pollItem.As<PollItemType>().IdPoll;
                // A poll that has ended takes no more votes.
                var poll = Data.Find("Poll", pollId);
                if (poll != null && poll.As<PollType>().EndDate != DateTime.MinValue && poll.As<PollType>().EndDate < DateTime.Now) return Ack("Fail", 0);
                var item = Data.ItemsOf("PollVote").FirstOrDefault(i => !i.Deleted && i.As<PollVoteType>().PollItemId == vote.PollItemId && i.As<PollVoteType>().PersonId == personId);
                if (item == null) item = AddItem("PollVote", new PollVoteType(), user);
                else Touch(item, user);
                var stored = item.As<PollVoteType>();
                stored.PollItemId = vote.PollItemId;
                stored.PollId = pollId;
                stored.PersonId = personId;
                stored.Decision = vote.Decision;
                stored.DecisionDate = vote.DecisionDate;
                stored.Comment = vote.Comment;
                stored.TransferDate = vote.TransferDate == DateTime.MinValue ? DateTime.Now : vote.TransferDate;
                stored.SpId = item.Id;
                Trace(user.Name, "WritePollVote", "item " + vote.PollItemId + " person " + personId + ": " + vote.Decision + " → vote " + item.Id);
                return Ack("Success", item.Id);
            }
        }

        public AcknowledgeType WriteAgenda(InitializationType initParameter, AgendaType agenda)
        {
            lock (Data)
            {
                var user = Authorize(initParameter?.UserName, "WriteAgenda");
                if (user == null) return Ack(InvalidUser, 0);
                // The client sends the agenda's external AgendaId; the server id is accepted too.
                var item = Data.ItemsOf("Agenda").FirstOrDefault(i => !i.Deleted && i.As<AgendaType>().AgendaId == agenda.AgendaId)
                           ?? Data.ItemsOf("Agenda").FirstOrDefault(i => !i.Deleted && i.Id == agenda.AgendaId);
                if (item == null) return Ack("Fail", agenda.AgendaId);
                var stored = item.As<AgendaType>();
                // Notes are personal; minutes and vote results are everybody's. Null means "not sent".
                if (agenda.AgendaNotes != null) user.AgendaNotes[item.Id] = agenda.AgendaNotes;
                bool changed = false;
                if (agenda.Minutes != null && agenda.Minutes != stored.Minutes) { stored.Minutes = agenda.Minutes; changed = true; }
                if (agenda.PreVoteResult != null && agenda.PreVoteResult != stored.PreVoteResult) { stored.PreVoteResult = agenda.PreVoteResult; changed = true; }
                if (agenda.PostVoteResult != null && agenda.PostVoteResult != stored.PostVoteResult) { stored.PostVoteResult = agenda.PostVoteResult; changed = true; }
                if (changed) Touch(item, user);
                Trace(user.Name, "WriteAgenda", "agenda " + item.Id + (changed ? " changed" : ""));
                return Ack("Success", item.Id);
            }
        }

        public AcknowledgeType WriteAgendaPersonDocument(InitializationType initParameter, AgendaPersonDocumentType agendaPersonDocument)
        {
            lock (Data)
            {
                var user = Authorize(initParameter?.UserName, "WriteAgendaPersonDocument");
                if (user == null) return Ack(InvalidUser, 0);
                var document = agendaPersonDocument;
                var personId = document.PersonId != 0 ? document.PersonId : user.PersonId;
                if (!Data.ItemsOf("Agenda").Any(i => !i.Deleted && (i.Id == document.AgendaId || i.As<AgendaType>().AgendaId == document.AgendaId)))
                    return Ack("Fail", 0);
                // The client sends no id: a handwritten note is known by its GUID and person.
                var item = Data.ItemsOf("AgendaPersonDocument").FirstOrDefault(i => !i.Deleted
                    && i.As<AgendaPersonDocumentType>().DocumentGuid == document.DocumentGuid && i.As<AgendaPersonDocumentType>().PersonId == personId);
                if (document.Operation == "delete")
                {
                    if (item == null) return Ack("Fail", 0);
                    item.Deleted = true;
                    Touch(item, user);
                    return Ack("Success", item.Id);
                }
                if (item == null) item = AddItem("AgendaPersonDocument", new AgendaPersonDocumentType(), user, new[] { personId });
                else Touch(item, user);
                var stored = item.As<AgendaPersonDocumentType>();
                stored.AgendaId = document.AgendaId;
                stored.PersonId = personId;
                stored.DocumentGuid = document.DocumentGuid;
                stored.DocumentName = document.DocumentName;
                stored.DocumentBlob = document.DocumentBlob;
                stored.PhysicalType = document.PhysicalType;
                stored.Title = document.Title;
                item.File = null;
                Trace(user.Name, "WriteAgendaPersonDocument", document.Operation + " " + document.DocumentGuid + " → " + item.Id);
                return Ack("Success", item.Id);
            }
        }

        /// <summary>KindOfDocument → lists: Document=0, MyFile=1, InformationDocument=2, Poll=3, Signature=4, Task=5, Collaboration=6.</summary>
        private static readonly string[][] AnnotationLists =
        {
            new[] { "Document", "AgendaDocument" }, new[] { "MyFiles" }, new[] { "InformationDocument" }, new[] { "Poll", "PollDocument" },
            new[] { "SignatureDocument" }, new[] { "TaskDocument" }, new[] { "CollaborationDocument" }
        };

        public AnnotationType WriteAnnotation(AnnotationType annotation)
        {
            lock (Data)
            {
                var user = Authorize(annotation?.UserName, "WriteAnnotation");
                if (user == null) return new AnnotationType { IsValid = false, GotItem = false, SaveResult = -1 };
                var answer = ServerData.Clone(annotation);
                answer.IsValid = true;
                answer.GotItem = true;
                var lists = annotation.KindOfDocument >= 0 && annotation.KindOfDocument < AnnotationLists.Length ? AnnotationLists[annotation.KindOfDocument] : new string[0];
                var item = lists.Select(l => Data.Find(l, annotation.DocumentId)).FirstOrDefault(i => i != null && !i.Deleted && Visible(user, i));
                if (item == null)
                {
                    answer.SaveResult = 1;
                    Trace(user.Name, "WriteAnnotation", "kind " + annotation.KindOfDocument + " id " + annotation.DocumentId + ": unknown");
                    return answer;
                }
                // Annotations are the user's own: kept per user and sent back only to him.
                user.Annotations[item.Key] = annotation.AnnotationBlob;
                answer.SaveResult = 0;
                Trace(user.Name, "WriteAnnotation", item.Key);
                return answer;
            }
        }

        public AcknowledgeType WriteTaskDocument(TaskDocumentType taskDocument)
        {
            lock (Data)
            {
                var user = Authorize(taskDocument?.UserName, "WriteTaskDocument");
                if (user == null) return Ack(InvalidUser, 0);
                var id = taskDocument.TaskDocumentId != 0 ? taskDocument.TaskDocumentId : taskDocument.Id;
                var item = Data.Find("TaskDocument", id);
                if (item == null || item.Deleted || !Visible(user, item)) return Ack("Fail", id);
                if (taskDocument.Operation == "delete") item.Deleted = true;
                else
                {
                    // The document comes back worked on (annotations merged in): it replaces the original.
                    var stored = item.As<TaskDocumentType>();
                    if (!string.IsNullOrEmpty(taskDocument.DocumentBlob)) { stored.DocumentBlob = taskDocument.DocumentBlob; item.File = null; }
                    if (taskDocument.Comment != null) stored.Comment = taskDocument.Comment;
                }
                Touch(item, user);
                Trace(user.Name, "WriteTaskDocument", taskDocument.Operation + " " + id);
                return Ack("Success", id);
            }
        }

        public AcknowledgeType WriteCollaborationDocument(CollaborationDocumentType collaborationDocument)
        {
            lock (Data)
            {
                var document = collaborationDocument;
                var user = Authorize(document?.UserName, "WriteCollaborationDocument");
                if (user == null) return Ack(InvalidUser, 0);
                // RecipientPersonIds: "personId;guid,personId;guid". insert/update send the document for
                // feedback to each person; delete takes it back; any other operation ("none") is an
                // answer going back to the person named (the sender of the original).
                var entries = (document.RecipientPersonIds ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(e => e.Split(';')).Where(p => p.Length == 2 && int.TryParse(p[0], out _))
                    .Select(p => new { Person = int.Parse(p[0]), Guid = p[1] }).ToList();
                if (entries.Count == 0) return Ack("Fail", 0);
                int lastId = 0;
                foreach (var entry in entries)
                {
                    bool answer = document.Operation != "insert" && document.Operation != "update" && document.Operation != "delete";
                    var item = Data.ItemsOf("CollaborationDocument").FirstOrDefault(i => !i.Deleted
                        && i.As<CollaborationDocumentType>().CollaborationGUID == entry.Guid && i.As<CollaborationDocumentType>().IsAnswers == answer
                        && i.Persons != null && i.Persons.Contains(entry.Person)
                        && (!answer || i.As<CollaborationDocumentType>().SenderPersonId == user.PersonId.ToString()));
                    if (document.Operation == "delete")
                    {
                        if (item == null) continue;
                        item.Deleted = true;
                        Touch(item, user);
                        lastId = item.Id;
                        continue;
                    }
                    if (item == null) item = AddItem("CollaborationDocument", new CollaborationDocumentType(), user, new[] { entry.Person });
                    else Touch(item, user);
                    var stored = item.As<CollaborationDocumentType>();
                    stored.CollaborationGUID = entry.Guid;
                    stored.IsAnswers = answer;
                    stored.SenderPersonId = user.PersonId.ToString();
                    stored.RecipientPersonIds = entry.Person + ";" + entry.Guid;
                    if (answer)
                    {
                        var original = Data.ItemsOf("CollaborationDocument").FirstOrDefault(i => !i.As<CollaborationDocumentType>().IsAnswers
                            && i.As<CollaborationDocumentType>().CollaborationGUID == entry.Guid && i.Persons != null && i.Persons.Contains(user.PersonId));
                        stored.OriginalCollaborationId = original?.Id ?? 0;
                    }
                    if (document.Title != null) stored.Title = document.Title;
                    if (document.DocumentName != null) stored.DocumentName = document.DocumentName;
                    if (document.PhysicalType != null) stored.PhysicalType = document.PhysicalType;
                    if (document.Comment != null) stored.Comment = document.Comment;
                    if (!string.IsNullOrEmpty(document.DocumentBlob)) { stored.DocumentBlob = document.DocumentBlob; item.File = null; }
                    lastId = item.Id;
                }
                Trace(user.Name, "WriteCollaborationDocument", document.Operation + " " + document.RecipientPersonIds + " → " + lastId);
                return Ack("Success", lastId);
            }
        }

        public AcknowledgeType WriteProjectTask(InitializationType initParameter, ProjectTaskType projectTask) =>
            WriteProjectItem("ProjectTask", initParameter, projectTask, projectTask?.ProjectTaskId ?? 0, null);

        public AcknowledgeType WriteProjectTaskDocument(InitializationType initParameter, ProjectTaskDocumentType projectTaskDocument) =>
            WriteProjectItem("ProjectTaskDocument", initParameter, projectTaskDocument,
                projectTaskDocument == null ? 0 : projectTaskDocument.ProjectTaskDocumentId != 0 ? projectTaskDocument.ProjectTaskDocumentId : projectTaskDocument.Id, null);

        public AcknowledgeType WriteProjectTaskPersonStatus(InitializationType initParameter, ProjectTaskPersonStatusType projectTaskPersonStatus) =>
            // The client sends every status as "insert" (never "update"): an insert for a task and
            // person that already have a status updates that one.
            WriteProjectItem("ProjectTaskPersonStatus", initParameter, projectTaskPersonStatus, projectTaskPersonStatus?.ProjectTaskPersonStatusId ?? 0,
                i => !i.Deleted && i.As<ProjectTaskPersonStatusType>().ProjectTaskId == projectTaskPersonStatus.ProjectTaskId
                     && i.As<ProjectTaskPersonStatusType>().AssignedToPersonId == projectTaskPersonStatus.AssignedToPersonId);

        /// <summary>
        /// insert: stored under a new id (the id sent is the client's local one); update: replaces
        /// the item of that id; delete: marks it deleted and answers "delete", which makes the
        /// client remove its copy. Unknown ids answer "Error".
        /// </summary>
        private AcknowledgeType WriteProjectItem(string list, InitializationType initParameter, object dto, int id, Func<ServerItem, bool> sameAs)
        {
            lock (Data)
            {
                var user = Authorize(initParameter?.UserName, "Write" + list);
                if (user == null) return Ack(InvalidUser, 0);
                var operation = (string)ServerData.GetProperty(dto, "Operation");
                if (list != "ProjectTask")
                {
                    var taskId = (int)ServerData.GetProperty(dto, "ProjectTaskId");
                    var task = Data.Find("ProjectTask", taskId);
                    if (task == null || (task.Deleted && operation != "delete")) return Ack("Error", id);
                }
                var item = operation == "insert" ? (sameAs == null ? null : Data.ItemsOf(list).FirstOrDefault(sameAs)) : Data.Find(list, id);
                if (operation == "delete")
                {
                    if (item != null && !item.Deleted) { item.Deleted = true; Touch(item, user); }
                    Trace(user.Name, "Write" + list, "delete " + id);
                    return Ack("delete", id);
                }
                if (operation != "insert" && (item == null || item.Deleted)) return Ack("Error", id);
                var stored = ServerData.Clone(dto);
                ServerData.SetProperty(stored, "Operation", null);
                ServerData.SetProperty(stored, "GotItem", false);
                ServerData.SetProperty(stored, "IsValid", false);
                if (item == null) item = AddItem(list, stored, user);
                else
                {
                    item.Dto = stored;
                    ServerData.SetKey(item);
                    item.File = null;
                    Touch(item, user);
                }
                Trace(user.Name, "Write" + list, operation + " " + id + " → " + item.Id);
                return Ack("Success", item.Id);
            }
        }

        #endregion

        #region Helpers

        /// <summary>The next item of the list for the user, or GotItem = false when none is left.</summary>
        private T Next<T>(string list, InitializationType init, [CallerMemberName] string operation = null) where T : new()
        {
            lock (Data)
            {
                var user = Authorize(init?.UserName, operation);
                if (user == null) return Invalid<T>();
                var item = Data.ItemsOf(list).FirstOrDefault(i => Pending(user, i));
                if (item == null)
                {
                    Trace(user.Name, operation, "nothing left");
                    return Nothing<T>();
                }
                return Answer<T>(user, item, operation);
            }
        }

        /// <summary>One document by id (ReloadDocument), whatever the user acknowledged.</summary>
        private T Full<T>(string list, InitializationType init, int id, [CallerMemberName] string operation = null) where T : new()
        {
            lock (Data)
            {
                var user = Authorize(init?.UserName, operation);
                if (user == null) return Invalid<T>();
                var item = Data.Find(list, id);
                if (item == null || !Visible(user, item))
                {
                    Trace(user.Name, operation, id + ": unknown");
                    return Nothing<T>();
                }
                return Answer<T>(user, item, operation);
            }
        }

        /// <summary>A copy of the item's DTO as this user is to get it.</summary>
        private T Answer<T>(ServerUser user, ServerItem item, string operation)
        {
            var dto = ServerData.Clone((T)item.Dto);
            var operationName = item.Deleted ? "delete" : user.Acknowledged.ContainsKey(item.Key) ? "update" : "insert";
            ServerData.SetProperty(dto, "Operation", operationName);
            ServerData.SetProperty(dto, "GotItem", true);
            ServerData.SetProperty(dto, "IsValid", true);
            if (item.Deleted)
            {
                ServerData.SetProperty(dto, "DocumentBlob", null);
                ServerData.SetProperty(dto, "ChecksumMD5", null);
            }
            else
            {
                var blob = item.File != null ? File.ReadAllBytes(item.File) : FromBase64((string)ServerData.GetProperty(dto, "DocumentBlob"));
                if (blob != null)
                {
                    ServerData.SetProperty(dto, "DocumentBlob", Convert.ToBase64String(blob));
                    using (var md5 = MD5.Create()) ServerData.SetProperty(dto, "ChecksumMD5", Convert.ToBase64String(md5.ComputeHash(blob)));
                }
                if (user.ReadDates.TryGetValue(item.Key, out var read)) ServerData.SetProperty(dto, "ViewDate", read);
                if (user.Annotations.TryGetValue(item.Key, out var annotation)) ServerData.SetProperty(dto, "AnnotationBlob", annotation);
                if (dto is AgendaType agenda && user.AgendaNotes.TryGetValue(item.Id, out var notes)) agenda.AgendaNotes = notes;
            }
            user.Sent[item.Key] = item.Revision;
            Trace(user.Name, operation, operationName + " " + item.Id + " (revision " + item.Revision + ")");
            return dto;
        }

        /// <summary>Whether the user still has to get this item.</summary>
        private bool Pending(ServerUser user, ServerItem item)
        {
            if (!Visible(user, item)) return false;
            var has = user.Acknowledged.TryGetValue(item.Key, out var revision);
            // Deletions only go to users who had the item.
            return item.Deleted ? has && revision < item.Revision : !has || revision < item.Revision;
        }

        /// <summary>Persons restricts an item; a handwritten note (AgendaPersonDocument) is its person's only.</summary>
        private static bool Visible(ServerUser user, ServerItem item) =>
            (item.Persons == null || item.Persons.Contains(user.PersonId))
            && !(item.Dto is AgendaPersonDocumentType note && note.PersonId != 0 && note.PersonId != user.PersonId);

        /// <summary>A new item written by a user, who then has it already.</summary>
        private ServerItem AddItem(string list, object dto, ServerUser writer, IEnumerable<int> persons = null)
        {
            var item = Data.Add(list, dto, persons);
            writer.Acknowledged[item.Key] = item.Revision;
            writer.Sent[item.Key] = item.Revision;
            return item;
        }

        /// <summary>A change: everybody gets the item again, except the writer if he was up to date.</summary>
        private static void Touch(ServerItem item, ServerUser writer)
        {
            var upToDate = writer != null && writer.Acknowledged.TryGetValue(item.Key, out var revision) && revision == item.Revision;
            item.Revision++;
            if (upToDate)
            {
                writer.Acknowledged[item.Key] = item.Revision;
                writer.Sent[item.Key] = item.Revision;
            }
        }

        /// <summary>
        /// The user a call is made for. With RequireLoginToken the FormsLoginToken header must hold a
        /// token of GetLogin, and a user name in the request must be that token's user. Without it,
        /// the user named in the request (or the token's) is taken. Null for an invalid user.
        /// </summary>
        private ServerUser Authorize(string userName, string operation)
        {
            var token = IncomingToken();
            ServerUser byToken = null;
            if (!string.IsNullOrEmpty(token)) Data.Tokens.TryGetValue(token, out byToken);
            ServerUser user;
            if (Data.RequireLoginToken)
                user = byToken != null && (string.IsNullOrEmpty(userName) || Data.FindUser(userName) == byToken) ? byToken : null;
            else
                user = string.IsNullOrEmpty(userName) ? byToken : Data.FindUser(userName);
            if (user == null) Trace(userName, operation, InvalidUser + (string.IsNullOrEmpty(token) ? " (no token)" : byToken == null ? " (unknown token)" : " (token of " + byToken.Name + ")"));
            return user;
        }

        private static string IncomingToken()
        {
            var context = OperationContext.Current;
            if (context == null) return null;
            return context.IncomingMessageProperties.TryGetValue(HttpRequestMessageProperty.Name, out var value)
                ? (value as HttpRequestMessageProperty)?.Headers[TokenHeader] : null;
        }

        private static T Invalid<T>() where T : new()
        {
            var dto = new T();
            ServerData.SetProperty(dto, "IsValid", false);
            ServerData.SetProperty(dto, "GotItem", false);
            return dto;
        }

        private static T Nothing<T>() where T : new()
        {
            var dto = new T();
            ServerData.SetProperty(dto, "IsValid", true);
            ServerData.SetProperty(dto, "GotItem", false);
            return dto;
        }

        private static AcknowledgeType Ack(string operation, int id) => new AcknowledgeType { Operation = operation, Id = id };

        private static byte[] FromBase64(string text) => string.IsNullOrEmpty(text) ? null : Convert.FromBase64String(text);

        private void Trace(string user, string operation, string text)
        {
            var log = Log;
            if (log == null) return;
            lock (log) log.WriteLine("{0:HH:mm:ss} {1} {2}: {3}", DateTime.Now, user ?? "-", operation, text);
        }

        #endregion
    }
}
