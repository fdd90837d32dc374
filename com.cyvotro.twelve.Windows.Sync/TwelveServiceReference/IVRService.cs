namespace com.cyvotro.twelve.Windows.Sync.TwelveServiceReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="TwelveServiceReference.IVRService")]
    public interface IVRService {

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetInitializationResult", ReplyAction="http://tempuri.org/IVRService/GetInitializationResultResponse")]
        InitializationResultType GetInitializationResult(InitializationType initializationType);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetCommittee", ReplyAction="http://tempuri.org/IVRService/GetCommitteeResponse")]
        CommitteeType GetCommittee(InitializationType initParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetCommitteePerson", ReplyAction="http://tempuri.org/IVRService/GetCommitteePersonResponse")]
        CommitteePersonType GetCommitteePerson(InitializationType initParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetPerson", ReplyAction="http://tempuri.org/IVRService/GetPersonResponse")]
        PersonType GetPerson(InitializationType initParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetMeeting", ReplyAction="http://tempuri.org/IVRService/GetMeetingResponse")]
        MeetingType GetMeeting(InitializationType initParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetInformationDocument", ReplyAction="http://tempuri.org/IVRService/GetInformationDocumentResponse")]
        InformationDocumentType GetInformationDocument(InitializationType initParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetDocument", ReplyAction="http://tempuri.org/IVRService/GetDocumentResponse")]
        DocumentType GetDocument(InitializationType initParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetMyFiles", ReplyAction="http://tempuri.org/IVRService/GetMyFilesResponse")]
        MyFilesType GetMyFiles(InitializationType initParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetMyFilesReadDate", ReplyAction="http://tempuri.org/IVRService/GetMyFilesReadDateResponse")]
        MyFilesReadDateType GetMyFilesReadDate(MyFilesReadDateType myfilesReadDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/DocumentPerson", ReplyAction="http://tempuri.org/IVRService/DocumentPersonResponse")]
        DocumentPersonType DocumentPerson([System.ServiceModel.MessageParameterAttribute(Name="documentPerson")] DocumentPersonType documentPerson1);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetDocumentType", ReplyAction="http://tempuri.org/IVRService/GetDocumentTypeResponse")]
        DocumentTypeType GetDocumentType(InitializationType initParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/Acknowledge", ReplyAction="http://tempuri.org/IVRService/AcknowledgeResponse")]
        bool Acknowledge(AcknowledgeType acknowledgeData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/AcknowledgeWithDevice", ReplyAction="http://tempuri.org/IVRService/AcknowledgeWithDeviceResponse")]
        bool AcknowledgeWithDevice(AcknowledgeType acknowledgeData, InitializationType initParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetTextBlock", ReplyAction="http://tempuri.org/IVRService/GetTextBlockResponse")]
        TextBlockType GetTextBlock(InitializationType initParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetSystemParameter", ReplyAction="http://tempuri.org/IVRService/GetSystemParameterResponse")]
        SystemParameterType GetSystemParameter(InitializationType initParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/InstallationTest", ReplyAction="http://tempuri.org/IVRService/InstallationTestResponse")]
        InstallationTestType InstallationTest(InitializationType initParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetPoll", ReplyAction="http://tempuri.org/IVRService/GetPollResponse")]
        PollType GetPoll(InitializationType initParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetPollItem", ReplyAction="http://tempuri.org/IVRService/GetPollItemResponse")]
        PollItemType GetPollItem(InitializationType initParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetPollVote", ReplyAction="http://tempuri.org/IVRService/GetPollVoteResponse")]
        PollVoteType GetPollVote(InitializationType initParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/WritePollVote", ReplyAction="http://tempuri.org/IVRService/WritePollVoteResponse")]
        AcknowledgeType WritePollVote(PollVoteType vote);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/SetPollReadDate", ReplyAction="http://tempuri.org/IVRService/SetPollReadDateResponse")]
        AcknowledgeType SetPollReadDate(PollReadDateType pollReadDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetTranslation", ReplyAction="http://tempuri.org/IVRService/GetTranslationResponse")]
        TranslationType GetTranslation(InitializationType initParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetTaskDocument", ReplyAction="http://tempuri.org/IVRService/GetTaskDocumentResponse")]
        TaskDocumentType GetTaskDocument(InitializationType initParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/AcknowledgeTaskDocument", ReplyAction="http://tempuri.org/IVRService/AcknowledgeTaskDocumentResponse")]
        bool AcknowledgeTaskDocument(AcknowledgeType acknowledgeData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/WriteTaskDocument", ReplyAction="http://tempuri.org/IVRService/WriteTaskDocumentResponse")]
        AcknowledgeType WriteTaskDocument(TaskDocumentType taskDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/WriteCollaborationDocument", ReplyAction="http://tempuri.org/IVRService/WriteCollaborationDocumentResponse")]
        AcknowledgeType WriteCollaborationDocument(CollaborationDocumentType collaborationDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetCollaborationDocument", ReplyAction="http://tempuri.org/IVRService/GetCollaborationDocumentResponse")]
        CollaborationDocumentType GetCollaborationDocument(InitializationType initParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/StartCollaborationTransfer", ReplyAction="http://tempuri.org/IVRService/StartCollaborationTransferResponse")]
        bool StartCollaborationTransfer(AcknowledgeType acknowledgeData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/VitalityTest", ReplyAction="http://tempuri.org/IVRService/VitalityTestResponse")]
        InstallationTestType VitalityTest(InitializationType initParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetAgenda", ReplyAction="http://tempuri.org/IVRService/GetAgendaResponse")]
        AgendaType GetAgenda(InitializationType initParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetAgendaDocument", ReplyAction="http://tempuri.org/IVRService/GetAgendaDocumentResponse")]
        AgendaDocumentType GetAgendaDocument(InitializationType initParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetAgendaPersonDocument", ReplyAction="http://tempuri.org/IVRService/GetAgendaPersonDocumentResponse")]
        AgendaPersonDocumentType GetAgendaPersonDocument(InitializationType initParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/WriteAgendaPersonDocument", ReplyAction="http://tempuri.org/IVRService/WriteAgendaPersonDocumentResponse")]
        AcknowledgeType WriteAgendaPersonDocument(InitializationType initParameter, AgendaPersonDocumentType agendaPersonDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/WriteAgenda", ReplyAction="http://tempuri.org/IVRService/WriteAgendaResponse")]
        AcknowledgeType WriteAgenda(InitializationType initParameter, AgendaType agenda);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetVersion", ReplyAction="http://tempuri.org/IVRService/GetVersionResponse")]
        VersionType GetVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/WriteAnnotation", ReplyAction="http://tempuri.org/IVRService/WriteAnnotationResponse")]
        AnnotationType WriteAnnotation(AnnotationType annotation);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/DocumentPersonV3", ReplyAction="http://tempuri.org/IVRService/DocumentPersonV3Response")]
        DocumentPersonV3Type DocumentPersonV3(DocumentPersonV3Type documentPerson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetPasswordExpaireDate", ReplyAction="http://tempuri.org/IVRService/GetPasswordExpaireDateResponse")]
        PasswordExpaireDate GetPasswordExpaireDate(InitializationType initParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/ChangePassword", ReplyAction="http://tempuri.org/IVRService/ChangePasswordResponse")]
        ChangePasswordResultType ChangePassword(ChangePasswordType passwordObject);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetPollDocument", ReplyAction="http://tempuri.org/IVRService/GetPollDocumentResponse")]
        PollDocumentType GetPollDocument(InitializationType initParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/RequestFullInformationDocument", ReplyAction="http://tempuri.org/IVRService/RequestFullInformationDocumentResponse")]
        InformationDocumentType RequestFullInformationDocument(InitializationType initParameter, int documentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/RequestFullDocument", ReplyAction="http://tempuri.org/IVRService/RequestFullDocumentResponse")]
        DocumentType RequestFullDocument(InitializationType initParameter, int documentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/RequestFullAgendaDocument", ReplyAction="http://tempuri.org/IVRService/RequestFullAgendaDocumentResponse")]
        AgendaDocumentType RequestFullAgendaDocument(InitializationType initParameter, int documentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/RequestFullMyFiles", ReplyAction="http://tempuri.org/IVRService/RequestFullMyFilesResponse")]
        MyFilesType RequestFullMyFiles(InitializationType initParameter, int documentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/RequestFullSignatureDocument", ReplyAction="http://tempuri.org/IVRService/RequestFullSignatureDocumentResponse")]
        SignatureDocumentType RequestFullSignatureDocument(InitializationType initParameter, int documentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/RequestFullTaskDocument", ReplyAction="http://tempuri.org/IVRService/RequestFullTaskDocumentResponse")]
        TaskDocumentType RequestFullTaskDocument(InitializationType initParameter, int documentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/RequestFullPollDocument", ReplyAction="http://tempuri.org/IVRService/RequestFullPollDocumentResponse")]
        PollDocumentType RequestFullPollDocument(InitializationType initParameter, int documentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/RequestFullCollaborationDocument", ReplyAction="http://tempuri.org/IVRService/RequestFullCollaborationDocumentResponse")]
        CollaborationDocumentType RequestFullCollaborationDocument(InitializationType initParameter, int documentId);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetProjectTaskCategory", ReplyAction="http://tempuri.org/IVRService/GetProjectTaskCategoryResponse")]
        ProjectTaskCategoryType GetProjectTaskCategory(InitializationType initParameter);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetProjectTask", ReplyAction="http://tempuri.org/IVRService/GetProjectTaskResponse")]
        ProjectTaskType GetProjectTask(InitializationType initParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/WriteProjectTask", ReplyAction="http://tempuri.org/IVRService/WriteProjectTaskResponse")]
        AcknowledgeType WriteProjectTask(InitializationType initParameter, ProjectTaskType projectTask);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetProjectTaskDocument", ReplyAction="http://tempuri.org/IVRService/GetProjectTaskDocumentResponse")]
        ProjectTaskDocumentType GetProjectTaskDocument(InitializationType initParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/WriteProjectTaskDocument", ReplyAction="http://tempuri.org/IVRService/WriteProjectTaskDocumentResponse")]
        AcknowledgeType WriteProjectTaskDocument(InitializationType initParameter, ProjectTaskDocumentType projectTaskDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetProjectTaskPersonStatus", ReplyAction="http://tempuri.org/IVRService/GetProjectTaskPersonStatusResponse")]
        ProjectTaskPersonStatusType GetProjectTaskPersonStatus(InitializationType initParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/WriteProjectTaskPersonStatus", ReplyAction="http://tempuri.org/IVRService/WriteProjectTaskPersonStatusResponse")]
        AcknowledgeType WriteProjectTaskPersonStatus(InitializationType initParameter, ProjectTaskPersonStatusType projectTaskPersonStatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetLogin", ReplyAction="http://tempuri.org/IVRService/GetLoginResponse")]
        LoginResultType GetLogin(string username, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/Logout", ReplyAction="http://tempuri.org/IVRService/LogoutResponse")]
        bool Logout(string username);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetCertificateReplacement", ReplyAction="http://tempuri.org/IVRService/GetCertificateReplacementResponse")]
        CertificateReplacementType GetCertificateReplacement(InitializationType initParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/AcknowledgeCertificateReplacement", ReplyAction="http://tempuri.org/IVRService/AcknowledgeCertificateReplacementResponse")]
        bool AcknowledgeCertificateReplacement(AcknowledgeCertificateReplacementType acknowledgeData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetSignatureDocument", ReplyAction="http://tempuri.org/IVRService/GetSignatureDocumentResponse")]
        SignatureDocumentType GetSignatureDocument(InitializationType initParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/WriteSignatureStatus", ReplyAction="http://tempuri.org/IVRService/WriteSignatureStatusResponse")]
        SignatureInformationType WriteSignatureStatus(SignatureInformationType signatureInformation);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVRService/GetSignatureStatus", ReplyAction="http://tempuri.org/IVRService/GetSignatureStatusResponse")]
        SignatureInformationType GetSignatureStatus(SignatureInformationType signatureInformation);
    }
}
