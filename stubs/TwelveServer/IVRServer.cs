// Stand-in for the organisation's twelve web service (IVRService), written for this project.
// The server side of the contract: only the operations the client (TwelveServiceLayer,
// Synchronisation) calls, with the Action/ReplyAction strings and parameter names of
// com.cyvotro.twelve.Windows.Sync/TwelveServiceReference/IVRService.cs (parameter names are
// the message part names). The data contracts are twelve.Sync's own.
using System.ServiceModel;
using com.cyvotro.twelve.Windows.Sync.TwelveServiceReference;

namespace TwelveServer
{
    [ServiceContract(Name = "IVRService", Namespace = "http://tempuri.org/")]
    public interface IVRServer
    {
        [OperationContract(Action="http://tempuri.org/IVRService/GetInitializationResult", ReplyAction="http://tempuri.org/IVRService/GetInitializationResultResponse")]
        InitializationResultType GetInitializationResult(InitializationType initializationType);

        [OperationContract(Action="http://tempuri.org/IVRService/GetCommittee", ReplyAction="http://tempuri.org/IVRService/GetCommitteeResponse")]
        CommitteeType GetCommittee(InitializationType initParameter);

        [OperationContract(Action="http://tempuri.org/IVRService/GetCommitteePerson", ReplyAction="http://tempuri.org/IVRService/GetCommitteePersonResponse")]
        CommitteePersonType GetCommitteePerson(InitializationType initParameter);

        [OperationContract(Action="http://tempuri.org/IVRService/GetPerson", ReplyAction="http://tempuri.org/IVRService/GetPersonResponse")]
        PersonType GetPerson(InitializationType initParameter);

        [OperationContract(Action="http://tempuri.org/IVRService/GetMeeting", ReplyAction="http://tempuri.org/IVRService/GetMeetingResponse")]
        MeetingType GetMeeting(InitializationType initParameter);

        [OperationContract(Action="http://tempuri.org/IVRService/GetInformationDocument", ReplyAction="http://tempuri.org/IVRService/GetInformationDocumentResponse")]
        InformationDocumentType GetInformationDocument(InitializationType initParameter);

        [OperationContract(Action="http://tempuri.org/IVRService/GetDocument", ReplyAction="http://tempuri.org/IVRService/GetDocumentResponse")]
        DocumentType GetDocument(InitializationType initParameter);

        [OperationContract(Action="http://tempuri.org/IVRService/GetMyFiles", ReplyAction="http://tempuri.org/IVRService/GetMyFilesResponse")]
        MyFilesType GetMyFiles(InitializationType initParameter);

        [OperationContract(Action="http://tempuri.org/IVRService/GetMyFilesReadDate", ReplyAction="http://tempuri.org/IVRService/GetMyFilesReadDateResponse")]
        MyFilesReadDateType GetMyFilesReadDate(MyFilesReadDateType myfilesReadDate);

        [OperationContract(Action="http://tempuri.org/IVRService/DocumentPerson", ReplyAction="http://tempuri.org/IVRService/DocumentPersonResponse")]
        DocumentPersonType DocumentPerson([MessageParameter(Name="documentPerson")] DocumentPersonType documentPerson1);

        [OperationContract(Action="http://tempuri.org/IVRService/GetDocumentType", ReplyAction="http://tempuri.org/IVRService/GetDocumentTypeResponse")]
        DocumentTypeType GetDocumentType(InitializationType initParameter);

        [OperationContract(Action="http://tempuri.org/IVRService/AcknowledgeWithDevice", ReplyAction="http://tempuri.org/IVRService/AcknowledgeWithDeviceResponse")]
        bool AcknowledgeWithDevice(AcknowledgeType acknowledgeData, InitializationType initParameter);

        [OperationContract(Action="http://tempuri.org/IVRService/GetTextBlock", ReplyAction="http://tempuri.org/IVRService/GetTextBlockResponse")]
        TextBlockType GetTextBlock(InitializationType initParameter);

        [OperationContract(Action="http://tempuri.org/IVRService/GetSystemParameter", ReplyAction="http://tempuri.org/IVRService/GetSystemParameterResponse")]
        SystemParameterType GetSystemParameter(InitializationType initParameter);

        [OperationContract(Action="http://tempuri.org/IVRService/GetPoll", ReplyAction="http://tempuri.org/IVRService/GetPollResponse")]
        PollType GetPoll(InitializationType initParameter);

        [OperationContract(Action="http://tempuri.org/IVRService/GetPollItem", ReplyAction="http://tempuri.org/IVRService/GetPollItemResponse")]
        PollItemType GetPollItem(InitializationType initParameter);

        [OperationContract(Action="http://tempuri.org/IVRService/GetPollVote", ReplyAction="http://tempuri.org/IVRService/GetPollVoteResponse")]
        PollVoteType GetPollVote(InitializationType initParameter);

        [OperationContract(Action="http://tempuri.org/IVRService/WritePollVote", ReplyAction="http://tempuri.org/IVRService/WritePollVoteResponse")]
        AcknowledgeType WritePollVote(PollVoteType vote);

        [OperationContract(Action="http://tempuri.org/IVRService/SetPollReadDate", ReplyAction="http://tempuri.org/IVRService/SetPollReadDateResponse")]
        AcknowledgeType SetPollReadDate(PollReadDateType pollReadDate);

        [OperationContract(Action="http://tempuri.org/IVRService/GetTaskDocument", ReplyAction="http://tempuri.org/IVRService/GetTaskDocumentResponse")]
        TaskDocumentType GetTaskDocument(InitializationType initParameter);

        [OperationContract(Action="http://tempuri.org/IVRService/WriteTaskDocument", ReplyAction="http://tempuri.org/IVRService/WriteTaskDocumentResponse")]
        AcknowledgeType WriteTaskDocument(TaskDocumentType taskDocument);

        [OperationContract(Action="http://tempuri.org/IVRService/WriteCollaborationDocument", ReplyAction="http://tempuri.org/IVRService/WriteCollaborationDocumentResponse")]
        AcknowledgeType WriteCollaborationDocument(CollaborationDocumentType collaborationDocument);

        [OperationContract(Action="http://tempuri.org/IVRService/GetCollaborationDocument", ReplyAction="http://tempuri.org/IVRService/GetCollaborationDocumentResponse")]
        CollaborationDocumentType GetCollaborationDocument(InitializationType initParameter);

        [OperationContract(Action="http://tempuri.org/IVRService/GetAgenda", ReplyAction="http://tempuri.org/IVRService/GetAgendaResponse")]
        AgendaType GetAgenda(InitializationType initParameter);

        [OperationContract(Action="http://tempuri.org/IVRService/GetAgendaDocument", ReplyAction="http://tempuri.org/IVRService/GetAgendaDocumentResponse")]
        AgendaDocumentType GetAgendaDocument(InitializationType initParameter);

        [OperationContract(Action="http://tempuri.org/IVRService/GetAgendaPersonDocument", ReplyAction="http://tempuri.org/IVRService/GetAgendaPersonDocumentResponse")]
        AgendaPersonDocumentType GetAgendaPersonDocument(InitializationType initParameter);

        [OperationContract(Action="http://tempuri.org/IVRService/WriteAgendaPersonDocument", ReplyAction="http://tempuri.org/IVRService/WriteAgendaPersonDocumentResponse")]
        AcknowledgeType WriteAgendaPersonDocument(InitializationType initParameter, AgendaPersonDocumentType agendaPersonDocument);

        [OperationContract(Action="http://tempuri.org/IVRService/WriteAgenda", ReplyAction="http://tempuri.org/IVRService/WriteAgendaResponse")]
        AcknowledgeType WriteAgenda(InitializationType initParameter, AgendaType agenda);

        [OperationContract(Action="http://tempuri.org/IVRService/GetVersion", ReplyAction="http://tempuri.org/IVRService/GetVersionResponse")]
        VersionType GetVersion();

        [OperationContract(Action="http://tempuri.org/IVRService/WriteAnnotation", ReplyAction="http://tempuri.org/IVRService/WriteAnnotationResponse")]
        AnnotationType WriteAnnotation(AnnotationType annotation);

        [OperationContract(Action="http://tempuri.org/IVRService/GetPasswordExpaireDate", ReplyAction="http://tempuri.org/IVRService/GetPasswordExpaireDateResponse")]
        PasswordExpaireDate GetPasswordExpaireDate(InitializationType initParameter);

        [OperationContract(Action="http://tempuri.org/IVRService/ChangePassword", ReplyAction="http://tempuri.org/IVRService/ChangePasswordResponse")]
        ChangePasswordResultType ChangePassword(ChangePasswordType passwordObject);

        [OperationContract(Action="http://tempuri.org/IVRService/GetPollDocument", ReplyAction="http://tempuri.org/IVRService/GetPollDocumentResponse")]
        PollDocumentType GetPollDocument(InitializationType initParameter);

        [OperationContract(Action="http://tempuri.org/IVRService/RequestFullInformationDocument", ReplyAction="http://tempuri.org/IVRService/RequestFullInformationDocumentResponse")]
        InformationDocumentType RequestFullInformationDocument(InitializationType initParameter, int documentId);

        [OperationContract(Action="http://tempuri.org/IVRService/RequestFullDocument", ReplyAction="http://tempuri.org/IVRService/RequestFullDocumentResponse")]
        DocumentType RequestFullDocument(InitializationType initParameter, int documentId);

        [OperationContract(Action="http://tempuri.org/IVRService/RequestFullAgendaDocument", ReplyAction="http://tempuri.org/IVRService/RequestFullAgendaDocumentResponse")]
        AgendaDocumentType RequestFullAgendaDocument(InitializationType initParameter, int documentId);

        [OperationContract(Action="http://tempuri.org/IVRService/RequestFullMyFiles", ReplyAction="http://tempuri.org/IVRService/RequestFullMyFilesResponse")]
        MyFilesType RequestFullMyFiles(InitializationType initParameter, int documentId);

        [OperationContract(Action="http://tempuri.org/IVRService/RequestFullSignatureDocument", ReplyAction="http://tempuri.org/IVRService/RequestFullSignatureDocumentResponse")]
        SignatureDocumentType RequestFullSignatureDocument(InitializationType initParameter, int documentId);

        [OperationContract(Action="http://tempuri.org/IVRService/RequestFullTaskDocument", ReplyAction="http://tempuri.org/IVRService/RequestFullTaskDocumentResponse")]
        TaskDocumentType RequestFullTaskDocument(InitializationType initParameter, int documentId);

        [OperationContract(Action="http://tempuri.org/IVRService/RequestFullPollDocument", ReplyAction="http://tempuri.org/IVRService/RequestFullPollDocumentResponse")]
        PollDocumentType RequestFullPollDocument(InitializationType initParameter, int documentId);

        [OperationContract(Action="http://tempuri.org/IVRService/RequestFullCollaborationDocument", ReplyAction="http://tempuri.org/IVRService/RequestFullCollaborationDocumentResponse")]
        CollaborationDocumentType RequestFullCollaborationDocument(InitializationType initParameter, int documentId);

        [OperationContract(Action="http://tempuri.org/IVRService/GetProjectTaskCategory", ReplyAction="http://tempuri.org/IVRService/GetProjectTaskCategoryResponse")]
        ProjectTaskCategoryType GetProjectTaskCategory(InitializationType initParameter);

        [OperationContract(Action="http://tempuri.org/IVRService/GetProjectTask", ReplyAction="http://tempuri.org/IVRService/GetProjectTaskResponse")]
        ProjectTaskType GetProjectTask(InitializationType initParameter);

        [OperationContract(Action="http://tempuri.org/IVRService/WriteProjectTask", ReplyAction="http://tempuri.org/IVRService/WriteProjectTaskResponse")]
        AcknowledgeType WriteProjectTask(InitializationType initParameter, ProjectTaskType projectTask);

        [OperationContract(Action="http://tempuri.org/IVRService/GetProjectTaskDocument", ReplyAction="http://tempuri.org/IVRService/GetProjectTaskDocumentResponse")]
        ProjectTaskDocumentType GetProjectTaskDocument(InitializationType initParameter);

        [OperationContract(Action="http://tempuri.org/IVRService/WriteProjectTaskDocument", ReplyAction="http://tempuri.org/IVRService/WriteProjectTaskDocumentResponse")]
        AcknowledgeType WriteProjectTaskDocument(InitializationType initParameter, ProjectTaskDocumentType projectTaskDocument);

        [OperationContract(Action="http://tempuri.org/IVRService/GetProjectTaskPersonStatus", ReplyAction="http://tempuri.org/IVRService/GetProjectTaskPersonStatusResponse")]
        ProjectTaskPersonStatusType GetProjectTaskPersonStatus(InitializationType initParameter);

        [OperationContract(Action="http://tempuri.org/IVRService/WriteProjectTaskPersonStatus", ReplyAction="http://tempuri.org/IVRService/WriteProjectTaskPersonStatusResponse")]
        AcknowledgeType WriteProjectTaskPersonStatus(InitializationType initParameter, ProjectTaskPersonStatusType projectTaskPersonStatus);

        [OperationContract(Action="http://tempuri.org/IVRService/GetLogin", ReplyAction="http://tempuri.org/IVRService/GetLoginResponse")]
        LoginResultType GetLogin(string username, string password);

        [OperationContract(Action="http://tempuri.org/IVRService/GetCertificateReplacement", ReplyAction="http://tempuri.org/IVRService/GetCertificateReplacementResponse")]
        CertificateReplacementType GetCertificateReplacement(InitializationType initParameter);

        [OperationContract(Action="http://tempuri.org/IVRService/AcknowledgeCertificateReplacement", ReplyAction="http://tempuri.org/IVRService/AcknowledgeCertificateReplacementResponse")]
        bool AcknowledgeCertificateReplacement(AcknowledgeCertificateReplacementType acknowledgeData);

        [OperationContract(Action="http://tempuri.org/IVRService/GetSignatureDocument", ReplyAction="http://tempuri.org/IVRService/GetSignatureDocumentResponse")]
        SignatureDocumentType GetSignatureDocument(InitializationType initParameter);
    }
}
