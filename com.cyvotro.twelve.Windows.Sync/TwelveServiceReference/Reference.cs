namespace com.cyvotro.twelve.Windows.Sync.TwelveServiceReference {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AcknowledgeCertificateReplacementType", Namespace="http://schemas.datacontract.org/2004/07/twelveWCF")]
    [System.SerializableAttribute()]
    public class AcknowledgeCertificateReplacementType : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DeviceField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MessageField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool SuccessFlagField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UserNameField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Device {
            get {
                return this.DeviceField;
            }
            set {
                if ((object.ReferenceEquals(this.DeviceField, value) != true)) {
                    this.DeviceField = value;
                    this.RaisePropertyChanged("Device");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Message {
            get {
                return this.MessageField;
            }
            set {
                if ((object.ReferenceEquals(this.MessageField, value) != true)) {
                    this.MessageField = value;
                    this.RaisePropertyChanged("Message");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SuccessFlag {
            get {
                return this.SuccessFlagField;
            }
            set {
                if ((this.SuccessFlagField.Equals(value) != true)) {
                    this.SuccessFlagField = value;
                    this.RaisePropertyChanged("SuccessFlag");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserName {
            get {
                return this.UserNameField;
            }
            set {
                if ((object.ReferenceEquals(this.UserNameField, value) != true)) {
                    this.UserNameField = value;
                    this.RaisePropertyChanged("UserName");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SignatureInformationType", Namespace="http://schemas.datacontract.org/2004/07/twelveWCF")]
    [System.SerializableAttribute()]
    public class SignatureInformationType : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string APNSTokenField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ConsentURLField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EvidenceIdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool GotItemField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsValidField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OperationField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SerialNumberField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime SignatureDateField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int SignatureDocumentIdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SignatureInformationField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SignatureMessageField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int SignatureOrderIdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SignatureStatusField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool SignatureSuccessField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UserNameField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string APNSToken {
            get {
                return this.APNSTokenField;
            }
            set {
                if ((object.ReferenceEquals(this.APNSTokenField, value) != true)) {
                    this.APNSTokenField = value;
                    this.RaisePropertyChanged("APNSToken");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ConsentURL {
            get {
                return this.ConsentURLField;
            }
            set {
                if ((object.ReferenceEquals(this.ConsentURLField, value) != true)) {
                    this.ConsentURLField = value;
                    this.RaisePropertyChanged("ConsentURL");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EvidenceId {
            get {
                return this.EvidenceIdField;
            }
            set {
                if ((object.ReferenceEquals(this.EvidenceIdField, value) != true)) {
                    this.EvidenceIdField = value;
                    this.RaisePropertyChanged("EvidenceId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool GotItem {
            get {
                return this.GotItemField;
            }
            set {
                if ((this.GotItemField.Equals(value) != true)) {
                    this.GotItemField = value;
                    this.RaisePropertyChanged("GotItem");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsValid {
            get {
                return this.IsValidField;
            }
            set {
                if ((this.IsValidField.Equals(value) != true)) {
                    this.IsValidField = value;
                    this.RaisePropertyChanged("IsValid");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Operation {
            get {
                return this.OperationField;
            }
            set {
                if ((object.ReferenceEquals(this.OperationField, value) != true)) {
                    this.OperationField = value;
                    this.RaisePropertyChanged("Operation");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SerialNumber {
            get {
                return this.SerialNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.SerialNumberField, value) != true)) {
                    this.SerialNumberField = value;
                    this.RaisePropertyChanged("SerialNumber");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime SignatureDate {
            get {
                return this.SignatureDateField;
            }
            set {
                if ((this.SignatureDateField.Equals(value) != true)) {
                    this.SignatureDateField = value;
                    this.RaisePropertyChanged("SignatureDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SignatureDocumentId {
            get {
                return this.SignatureDocumentIdField;
            }
            set {
                if ((this.SignatureDocumentIdField.Equals(value) != true)) {
                    this.SignatureDocumentIdField = value;
                    this.RaisePropertyChanged("SignatureDocumentId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SignatureInformation {
            get {
                return this.SignatureInformationField;
            }
            set {
                if ((object.ReferenceEquals(this.SignatureInformationField, value) != true)) {
                    this.SignatureInformationField = value;
                    this.RaisePropertyChanged("SignatureInformation");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SignatureMessage {
            get {
                return this.SignatureMessageField;
            }
            set {
                if ((object.ReferenceEquals(this.SignatureMessageField, value) != true)) {
                    this.SignatureMessageField = value;
                    this.RaisePropertyChanged("SignatureMessage");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SignatureOrderId {
            get {
                return this.SignatureOrderIdField;
            }
            set {
                if ((this.SignatureOrderIdField.Equals(value) != true)) {
                    this.SignatureOrderIdField = value;
                    this.RaisePropertyChanged("SignatureOrderId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SignatureStatus {
            get {
                return this.SignatureStatusField;
            }
            set {
                if ((object.ReferenceEquals(this.SignatureStatusField, value) != true)) {
                    this.SignatureStatusField = value;
                    this.RaisePropertyChanged("SignatureStatus");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SignatureSuccess {
            get {
                return this.SignatureSuccessField;
            }
            set {
                if ((this.SignatureSuccessField.Equals(value) != true)) {
                    this.SignatureSuccessField = value;
                    this.RaisePropertyChanged("SignatureSuccess");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserName {
            get {
                return this.UserNameField;
            }
            set {
                if ((object.ReferenceEquals(this.UserNameField, value) != true)) {
                    this.UserNameField = value;
                    this.RaisePropertyChanged("UserName");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class VRServiceClient : System.ServiceModel.ClientBase<IVRService>, IVRService {
        
        public VRServiceClient() {
        }
        
        public VRServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public VRServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public VRServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public VRServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public InitializationResultType GetInitializationResult(InitializationType initializationType) {
            return base.Channel.GetInitializationResult(initializationType);
        }
        
        public CommitteeType GetCommittee(InitializationType initParameter) {
            return base.Channel.GetCommittee(initParameter);
        }
        
        public CommitteePersonType GetCommitteePerson(InitializationType initParameter) {
            return base.Channel.GetCommitteePerson(initParameter);
        }
        
        public PersonType GetPerson(InitializationType initParameter) {
            return base.Channel.GetPerson(initParameter);
        }
        
        public MeetingType GetMeeting(InitializationType initParameter) {
            return base.Channel.GetMeeting(initParameter);
        }
        
        public InformationDocumentType GetInformationDocument(InitializationType initParameter) {
            return base.Channel.GetInformationDocument(initParameter);
        }
        
        public DocumentType GetDocument(InitializationType initParameter) {
            return base.Channel.GetDocument(initParameter);
        }
        
        public MyFilesType GetMyFiles(InitializationType initParameter) {
            return base.Channel.GetMyFiles(initParameter);
        }
        
        public MyFilesReadDateType GetMyFilesReadDate(MyFilesReadDateType myfilesReadDate) {
            return base.Channel.GetMyFilesReadDate(myfilesReadDate);
        }
        
        public DocumentPersonType DocumentPerson(DocumentPersonType documentPerson1) {
            return base.Channel.DocumentPerson(documentPerson1);
        }
        
        public DocumentTypeType GetDocumentType(InitializationType initParameter) {
            return base.Channel.GetDocumentType(initParameter);
        }
        
        public bool Acknowledge(AcknowledgeType acknowledgeData) {
            return base.Channel.Acknowledge(acknowledgeData);
        }
        
        public bool AcknowledgeWithDevice(AcknowledgeType acknowledgeData, InitializationType initParameter) {
            return base.Channel.AcknowledgeWithDevice(acknowledgeData, initParameter);
        }
        
        public TextBlockType GetTextBlock(InitializationType initParameter) {
            return base.Channel.GetTextBlock(initParameter);
        }
        
        public SystemParameterType GetSystemParameter(InitializationType initParameter) {
            return base.Channel.GetSystemParameter(initParameter);
        }
        
        public InstallationTestType InstallationTest(InitializationType initParameter) {
            return base.Channel.InstallationTest(initParameter);
        }
        
        public PollType GetPoll(InitializationType initParameter) {
            return base.Channel.GetPoll(initParameter);
        }
        
        public PollItemType GetPollItem(InitializationType initParameter) {
            return base.Channel.GetPollItem(initParameter);
        }
        
        public PollVoteType GetPollVote(InitializationType initParameter) {
            return base.Channel.GetPollVote(initParameter);
        }
        
        public AcknowledgeType WritePollVote(PollVoteType vote) {
            return base.Channel.WritePollVote(vote);
        }
        
        public AcknowledgeType SetPollReadDate(PollReadDateType pollReadDate) {
            return base.Channel.SetPollReadDate(pollReadDate);
        }
        
        public TranslationType GetTranslation(InitializationType initParameter) {
            return base.Channel.GetTranslation(initParameter);
        }
        
        public TaskDocumentType GetTaskDocument(InitializationType initParameter) {
            return base.Channel.GetTaskDocument(initParameter);
        }
        
        public bool AcknowledgeTaskDocument(AcknowledgeType acknowledgeData) {
            return base.Channel.AcknowledgeTaskDocument(acknowledgeData);
        }
        
        public AcknowledgeType WriteTaskDocument(TaskDocumentType taskDocument) {
            return base.Channel.WriteTaskDocument(taskDocument);
        }
        
        public AcknowledgeType WriteCollaborationDocument(CollaborationDocumentType collaborationDocument) {
            return base.Channel.WriteCollaborationDocument(collaborationDocument);
        }
        
        public CollaborationDocumentType GetCollaborationDocument(InitializationType initParameter) {
            return base.Channel.GetCollaborationDocument(initParameter);
        }
        
        public bool StartCollaborationTransfer(AcknowledgeType acknowledgeData) {
            return base.Channel.StartCollaborationTransfer(acknowledgeData);
        }
        
        public InstallationTestType VitalityTest(InitializationType initParameter) {
            return base.Channel.VitalityTest(initParameter);
        }
        
        public AgendaType GetAgenda(InitializationType initParameter) {
            return base.Channel.GetAgenda(initParameter);
        }
        
        public AgendaDocumentType GetAgendaDocument(InitializationType initParameter) {
            return base.Channel.GetAgendaDocument(initParameter);
        }
        
        public AgendaPersonDocumentType GetAgendaPersonDocument(InitializationType initParameter) {
            return base.Channel.GetAgendaPersonDocument(initParameter);
        }
        
        public AcknowledgeType WriteAgendaPersonDocument(InitializationType initParameter, AgendaPersonDocumentType agendaPersonDocument) {
            return base.Channel.WriteAgendaPersonDocument(initParameter, agendaPersonDocument);
        }
        
        public AcknowledgeType WriteAgenda(InitializationType initParameter, AgendaType agenda) {
            return base.Channel.WriteAgenda(initParameter, agenda);
        }
        
        public VersionType GetVersion() {
            return base.Channel.GetVersion();
        }
        
        public AnnotationType WriteAnnotation(AnnotationType annotation) {
            return base.Channel.WriteAnnotation(annotation);
        }
        
        public DocumentPersonV3Type DocumentPersonV3(DocumentPersonV3Type documentPerson) {
            return base.Channel.DocumentPersonV3(documentPerson);
        }
        
        public PasswordExpaireDate GetPasswordExpaireDate(InitializationType initParameter) {
            return base.Channel.GetPasswordExpaireDate(initParameter);
        }
        
        public ChangePasswordResultType ChangePassword(ChangePasswordType passwordObject) {
            return base.Channel.ChangePassword(passwordObject);
        }
        
        public PollDocumentType GetPollDocument(InitializationType initParameter) {
            return base.Channel.GetPollDocument(initParameter);
        }
        
        public InformationDocumentType RequestFullInformationDocument(InitializationType initParameter, int documentId) {
            return base.Channel.RequestFullInformationDocument(initParameter, documentId);
        }
        
        public DocumentType RequestFullDocument(InitializationType initParameter, int documentId) {
            return base.Channel.RequestFullDocument(initParameter, documentId);
        }
        
        public AgendaDocumentType RequestFullAgendaDocument(InitializationType initParameter, int documentId) {
            return base.Channel.RequestFullAgendaDocument(initParameter, documentId);
        }
        
        public MyFilesType RequestFullMyFiles(InitializationType initParameter, int documentId) {
            return base.Channel.RequestFullMyFiles(initParameter, documentId);
        }
        
        public SignatureDocumentType RequestFullSignatureDocument(InitializationType initParameter, int documentId) {
            return base.Channel.RequestFullSignatureDocument(initParameter, documentId);
        }
        
        public TaskDocumentType RequestFullTaskDocument(InitializationType initParameter, int documentId) {
            return base.Channel.RequestFullTaskDocument(initParameter, documentId);
        }
        
        public PollDocumentType RequestFullPollDocument(InitializationType initParameter, int documentId) {
            return base.Channel.RequestFullPollDocument(initParameter, documentId);
        }
        
        public CollaborationDocumentType RequestFullCollaborationDocument(InitializationType initParameter, int documentId) {
            return base.Channel.RequestFullCollaborationDocument(initParameter, documentId);
        }
        
        public ProjectTaskCategoryType GetProjectTaskCategory(InitializationType initParameter) {
            return base.Channel.GetProjectTaskCategory(initParameter);
        }
        
        public ProjectTaskType GetProjectTask(InitializationType initParameter) {
            return base.Channel.GetProjectTask(initParameter);
        }
        
        public AcknowledgeType WriteProjectTask(InitializationType initParameter, ProjectTaskType projectTask) {
            return base.Channel.WriteProjectTask(initParameter, projectTask);
        }
        
        public ProjectTaskDocumentType GetProjectTaskDocument(InitializationType initParameter) {
            return base.Channel.GetProjectTaskDocument(initParameter);
        }
        
        public AcknowledgeType WriteProjectTaskDocument(InitializationType initParameter, ProjectTaskDocumentType projectTaskDocument) {
            return base.Channel.WriteProjectTaskDocument(initParameter, projectTaskDocument);
        }
        
        public ProjectTaskPersonStatusType GetProjectTaskPersonStatus(InitializationType initParameter) {
            return base.Channel.GetProjectTaskPersonStatus(initParameter);
        }
        
        public AcknowledgeType WriteProjectTaskPersonStatus(InitializationType initParameter, ProjectTaskPersonStatusType projectTaskPersonStatus) {
            return base.Channel.WriteProjectTaskPersonStatus(initParameter, projectTaskPersonStatus);
        }
        
        public LoginResultType GetLogin(string username, string password) {
            return base.Channel.GetLogin(username, password);
        }
        
        public bool Logout(string username) {
            return base.Channel.Logout(username);
        }
        
        public CertificateReplacementType GetCertificateReplacement(InitializationType initParameter) {
            return base.Channel.GetCertificateReplacement(initParameter);
        }
        
        public bool AcknowledgeCertificateReplacement(AcknowledgeCertificateReplacementType acknowledgeData) {
            return base.Channel.AcknowledgeCertificateReplacement(acknowledgeData);
        }
        
        public SignatureDocumentType GetSignatureDocument(InitializationType initParameter) {
            return base.Channel.GetSignatureDocument(initParameter);
        }
        
        public SignatureInformationType WriteSignatureStatus(SignatureInformationType signatureInformation) {
            return base.Channel.WriteSignatureStatus(signatureInformation);
        }
        
        public SignatureInformationType GetSignatureStatus(SignatureInformationType signatureInformation) {
            return base.Channel.GetSignatureStatus(signatureInformation);
        }
    }
}
