using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.Helper;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Security;
using com.cyvotro.twelve.Windows.Sync.TwelveServiceReference;
using com.cyvotro.twelve.Windows.Utility;
using com.cyvotro.twelve.Windows.Utility.HttpFormsLoginToken;
using com.cyvotro.twelve.Windows.Utility.HttpUserAgent;
using AgendaPersonDocumentType = com.cyvotro.twelve.Windows.Sync.TwelveServiceReference.AgendaPersonDocumentType;
using DocumentType = com.cyvotro.twelve.Windows.Sync.TwelveServiceReference.DocumentType;

namespace com.cyvotro.twelve.Windows.Sync
{
	public class TwelveServiceLayer : IDisposable
	{
		#region SingleTone: _instance, Instance

		private static TwelveServiceLayer _instance;

		/// <summary>
		/// Hides the singleton.
		/// </summary>
		private TwelveServiceLayer() { }

		/// <summary>
		/// Gets the singleton.
		/// </summary>
		public static TwelveServiceLayer Instance
		{
			get
			{
				if (_instance == null)
				{

					// Initialize must run before any access. Until then, and after the static
					// Dispose, this throws.
					throw new NullReferenceException("Service isn't initialized.");
				}
				return _instance;
			}
		}

		public static void Initialize(
			string endpoint, TimeSpan sendTimeout, int checksumCheckRetry, bool extractInitialAnnotations, 
			bool webServiceAvailableCheck,string clientCertificateSubject = null, byte[] clientCertificate = null, string clientCertificatePassword = null
			)
		{
			// Calling Initialize again replaces the singleton without disposing the previous
			// instance or its cached client.
			_instance = new TwelveServiceLayer()
			{
				Endpoint = endpoint,
				SendTimeout = sendTimeout,
				ChecksumCheckRetry = checksumCheckRetry,
				ExtractInitialAnnotations = extractInitialAnnotations,
				WebServiceAvailableCheck = webServiceAvailableCheck,
				ClientCertificateSubject = clientCertificateSubject,
				ClientCertificate = clientCertificate,
				ClientCertificatePassword = clientCertificatePassword
			};
		}

		public static bool IsOnline(string endpoint, string clientCertificateSubject = null, ICredentials credentials = null)
		{
			try
			{
				Logger.Instance.Log(Level.Debug, "TwelveServiceLayer.IsOnline", "Checking online status.");

				using (var client = new SecureWebClient())
				{
					client.Headers.Add("user-agent", SecureWebClient.UserAgent);

					// The proxy, if any, authenticates with the Windows credentials of the running
					// process, not the sync user.
					if (client.Proxy != null)
					{
						client.Proxy.Credentials = CredentialCache.DefaultCredentials;
					}

					// Normal configuration
					if (!CurrentUser.Instance.IsSingleSignOn)
					{
						// ntlm only
						if (TenantDataLayer.Instance.CurrentTenant.AuthenticationMethod == "ntlm")
						{
							// Explicit credentials passed by the caller take precedence over the
							// stored user credential.
							client.Credentials = credentials ?? CurrentUser.Instance.Credential;
						}
						
						if(clientCertificateSubject != null)
						{ 
							X509Store personalStore = new X509Store(StoreName.My, StoreLocation.CurrentUser);

							try
							{
								personalStore.Open(OpenFlags.ReadOnly);
								// Find with validOnly false also returns expired or untrusted
								// certificates. When nothing matches, indexing [0] throws
								// ArgumentOutOfRangeException; the general catch logs it and
								// IsOnline returns false.
								client.Certificate = personalStore.Certificates.Find(X509FindType.FindBySubjectDistinguishedName, clientCertificateSubject, false)[0];
							}
							finally
							{
								personalStore.Close();
							}
						}
					}
					else
					{
						// Single sign on
						Logger.Instance.Log(Level.Debug, "TwelveServiceLayer.IsOnline", "Using default credentials");
						// Single sign-on uses only the process's Windows identity. No stored
						// credentials or client certificate are attached in this branch.
						client.UseDefaultCredentials = false;
						client.UseDefaultCredentials = true;
					}

					// Opening the endpoint successfully is enough to count as online. The response
					// stream is disposed without being read.
					using (var streamReader = client.OpenRead(endpoint))
					{
						Logger.Instance.Log(Level.Debug, "TwelveServiceLayer.IsOnline", "Service is online, Starting sync.");
						return true;
					}
				}
			}
			catch (Exception e)
			{
				if (e is WebException && ((WebException)e).Status == WebExceptionStatus.ProtocolError)
				{
					// Only 401 and 404 are rethrown, so the caller can tell bad credentials or a
					// wrong endpoint apart from an unreachable service. Every other failure
					// returns false, including other HTTP status codes, timeouts and a missing
					// certificate.
					if (((HttpWebResponse)((WebException)e).Response).StatusCode == HttpStatusCode.Unauthorized || ((HttpWebResponse)((WebException)e).Response).StatusCode == HttpStatusCode.NotFound)
					{
						throw e;
					}
				}
				Logger.Instance.Log(Level.Debug, "TwelveServiceLayer.IsOnline", e, "Check service online.");
				return false;
			}
		}

		#endregion

		#region Properties
		public string Endpoint { get; private set; }

		public TimeSpan SendTimeout { get; private set; }

		public int ChecksumCheckRetry { get; private set; }

		public bool ExtractInitialAnnotations { get; private set; }

		public bool WebServiceAvailableCheck { get; private set; }

		public string ClientCertificateSubject { get; private set; }

		public byte[] ClientCertificate { get; private set; }

		public string ClientCertificatePassword { get; private set; }

		#region Old Data from the Web Service

		/// <summary>
		/// Gets the last sync date.
		/// </summary>
		/// <value>
		/// The last sync date.
		/// null for no sync
		/// </value>
		public DateTime? LastSyncDate
		{
			get { return SystemParameters.Instance.LastSyncDate; }
		}

		/// <summary>
		/// Gets the last completed sync date.
		/// </summary>
		/// <value>
		/// The last sync date.
		/// null for no sync
		/// </value>
		public DateTime? LastCompleteSyncDate
		{
			get { return SystemParameters.Instance.LastCompleteSyncDate; }
		}

		/// <summary>
		/// Gets the last sync complete.
		/// </summary>
		/// <value>
		/// The last sync complete.
		/// </value>
		public bool? LastSyncComplete
		{
			get { return SystemParameters.Instance.LastSyncComplete; }
		}

		/// <summary>
		/// Gets or sets the forms login token.
		/// </summary>
		/// <value>The forms login token.</value>
		public string FormsLoginToken { get; set; }

		#endregion

		#region Service

		private VRServiceClient _client;

		private BasicHttpsBinding GetBasicHttpsBinding()
		{
			var authenticationMethod = TenantDataLayer.Instance.CurrentTenant.AuthenticationMethod;

			// The message and buffer limits are set to int.MaxValue so large document payloads are
			// not rejected by size.
			BasicHttpsBinding retVal = new BasicHttpsBinding()
			{
				MaxReceivedMessageSize = int.MaxValue,
				MaxBufferSize = int.MaxValue,
				SendTimeout = SendTimeout
			};

			// Basic configuration
			if (authenticationMethod == "forms" || authenticationMethod == "ntlm")
			{
				retVal.Security.Mode = BasicHttpsSecurityMode.Transport;
				retVal.Security.Transport.ClientCredentialType = authenticationMethod == "forms" ? HttpClientCredentialType.None : 
					(authenticationMethod == "ntlm" ? HttpClientCredentialType.Ntlm : 
					HttpClientCredentialType.InheritedFromHost);
			}

			// Azure sends the user name and password inside the message over HTTPS, alongside a
			// transport client certificate.
			if (authenticationMethod == "azure")
			{
				// Username for azure
				retVal.Security.Mode = BasicHttpsSecurityMode.TransportWithMessageCredential;
				retVal.Security.Transport.ClientCredentialType = HttpClientCredentialType.Certificate;
				retVal.Security.Message.ClientCredentialType = BasicHttpMessageCredentialType.UserName;
			}

			return retVal;
		}

		private VRServiceClient Client
		{
			get
			{
				// The client is built once and cached. Tenant, user and certificate settings are
				// read only on this first build, so later changes take effect only after Dispose
				// clears the cache.
				if (_client != null) return _client;

				var authenticationMethod = TenantDataLayer.Instance.CurrentTenant.AuthenticationMethod;

				// Basic configuration
				_client = new VRServiceClient(GetBasicHttpsBinding(), new EndpointAddress(Endpoint));

				if (_client.ClientCredentials == null)
					return _client;

				// This rebuilds the binding as a CustomBinding from its own elements so the HTTPS
				// transport element can be looked up and given RequireClientCertificate. The cast
				// on that lookup depends on this step.
				_client.Endpoint.Binding = new CustomBinding(_client.Endpoint.Binding.CreateBindingElements());

				// Every request carries the same user-agent that IsOnline sends.
				_client.Endpoint.EndpointBehaviors.Add(new HttpUserAgentEndpointBehavior(SecureWebClient.UserAgent));

				if (authenticationMethod == "forms")
				{
					// The token is read through a delegate on each request, so a FormsLoginToken
					// set after the client is built is still used.
					_client.Endpoint.EndpointBehaviors.Add(new HttpFormsLoginTokenEndpointBehavior(() => FormsLoginToken));
				}
				// Normal end-user
				if (!CurrentUser.Instance.IsSingleSignOn)
				{
					((CustomBinding)_client.Endpoint.Binding).Elements.Find<HttpsTransportBindingElement>().RequireClientCertificate = true;
					
					try
					{
						// SetCertificate throws InvalidOperationException when the personal store
						// has no certificate with this subject. In that case the catch loads the
						// certificate from the stored bytes and password instead.
						_client.ClientCredentials.ClientCertificate.SetCertificate(
							ClientCertificateSubject,
							System.Security.Cryptography.X509Certificates.StoreLocation.CurrentUser,
							System.Security.Cryptography.X509Certificates.StoreName.My);
					}
					catch (InvalidOperationException ex)
					{
						Logger.Instance.Log(Level.Debug, "TwelveServiceLayer.Client", ex, "Not possible to find certificate with subject '{0}' in personal store. Using instead the client certificate from database.", ClientCertificateSubject);
						_client.ClientCredentials.ClientCertificate.Certificate = new System.Security.Cryptography.X509Certificates.X509Certificate2(ClientCertificate, ClientCertificatePassword);
					}

					if (authenticationMethod == "ntlm")
					{
						// The domain is sent only when users are identified by UniqueId. Otherwise
						// the bare user name is used.
						if (TenantDataLayer.Instance.CurrentTenant.IdentificationField == "UniqueId")
						{
							_client.ClientCredentials.Windows.ClientCredential.Domain = CurrentUser.Instance.Domain;
						}

						_client.ClientCredentials.Windows.ClientCredential.UserName = CurrentUser.Instance.Username;
						_client.ClientCredentials.Windows.ClientCredential.Password = CurrentUser.Instance.Password;
					}
					else if (authenticationMethod == "azure")
					{
						_client.ClientCredentials.UserName.UserName = CurrentUser.Instance.Username;
						_client.ClientCredentials.UserName.Password = CurrentUser.Instance.Password;
					}
				}

				// Set the new sendtimeout.
				_client.Endpoint.Binding.SendTimeout = SendTimeout;

				return _client;
			}
		}
		#endregion

		#region Valid Functions

		/// <summary>
		/// Checks the valid.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="item">The item.</param>
		/// <returns></returns>
		public static T CheckValid<T>(T item) where T : ITwelveServiceType
		{
			if (item is ITwelveServiceItemType)
			{
				// Item responses pass when either IsValid or GotItem is true. They are rejected
				// only when both are false.
				if (!item.IsValid && !((ITwelveServiceItemType)item).GotItem)
				{
					throw new UnauthorizedAccessException("Response not valid. Please contact system administrator.");
				}
			}
			else
			{
				// Other responses must have IsValid set, or the call throws
				// UnauthorizedAccessException.
				if (!item.IsValid)
				{
					throw new UnauthorizedAccessException("Response not valid. Please contact system administrator.");
				}
			}

			return item;
		}

		/// <summary>
		/// Checks the valid.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns></returns>
		private static AcknowledgeType CheckValid(AcknowledgeType item)
		{
			// A rejected user is recognised only by the text "invalid user" appearing in
			// Operation, compared case-insensitively.
			if(item.Operation.ToLower().Contains("invalid user"))
			{
				throw new UnauthorizedAccessException("Response not valid. Please contact system administrator.");
			}

			return item;
		}
		#endregion

		#endregion

		#region Initialization Functions

		/// <summary>
		/// Gets or sets the initialization type.
		/// </summary>
		/// <value>
		/// The initialization type.
		/// </value>
		public InitializationType InitializationType { get; set; }

		/// <summary>
		/// Acknowledge the specified list.
		/// </summary>
		/// <param name="list">The list.</param>
		/// <param name="id">The id.</param>
		/// <param name="operation">The operation.</param>
		/// <exception cref="System.Exception">Acknowledge failed.</exception>
		public void Acknowledge(string list, int id, string operation)
		{
			var response = Client.AcknowledgeWithDevice(
				new AcknowledgeType()
				{
					List = list,
					Id = id,
					Operation = operation,
					UserName = InitializationType.UserName
				}, InitializationType);

			// The service reports failure only as false, which is turned into an exception here.
			if (!response)
				throw new Exception("Acknowledge failed.");

		}

		/// <summary>
		/// Acknowledges the certificate replacement
		/// </summary>
		/// <param name="successFlag">Certificate has been successfully installed</param>
		/// <param name="message">Failure Message</param>
		/// <exception cref="System.Exception">Acknowledge Certificate Replacement failed</exception>
		public void AcknowledgeCertificateReplacement(bool successFlag, string message)
		{
			// The device is identified by the APNS token of the current InitializationType, which
			// must already be set.
			var type = new AcknowledgeCertificateReplacementType()
			{
				Device = InitializationType.APNSToken,
				SuccessFlag = successFlag,
				Message = message,
				UserName = InitializationType.UserName
			};

			var response = Client.AcknowledgeCertificateReplacement(type);

			// A false response from the service becomes an exception, as in Acknowledge.
			if (!response)
				throw new Exception("Acknowledge Certificate Replacement failed");
		}

		/// <summary>
		/// Gets the initialization result.
		/// </summary>
		/// <value>
		/// The initialization result.
		/// </value>
		public InitializationResultType InitializationResult
		{
			get { return CheckValid(Client.GetInitializationResult(this.InitializationType)); }
		}

		/// <summary>
		/// Get the expiredate of the password of the currentuser
		/// </summary>
		/// <returns>the expire-date of the password</returns>
		/// <throws>Exception</throws>
		public DateTime GetPasswordExpireDate()
		{
			// The user name is built by the same rule as in ChangePassword and ReloadDocument:
			// lower-cased, with a "domain\" prefix only for UniqueId tenants.
			InitializationType initializationType = new InitializationType()
			{
				APNSToken = Synchronisation.Identification,
				UserName = TenantDataLayer.Instance.CurrentTenant.IdentificationField == "UniqueId" ? (CurrentUser.Instance.Domain + @"\" + CurrentUser.Instance.Username).ToLower() : CurrentUser.Instance.Username.ToLower()
			};
			PasswordExpaireDate response = Client.GetPasswordExpaireDate(initializationType);

			// A failed lookup throws with the server's message, so no expiry date is returned.
			if (!response.Success)
				throw new Exception(response.Message);

			return response.ExpaireDate;
		}
		#endregion

		/// <summary>
		/// Gets the server version.
		/// </summary>
		/// <returns></returns>
		public VersionType GetVersion()
		{
			try
			{
				return Client.GetVersion();
			}
			catch (ActionNotSupportedException)
			{
				// This fallback is used when the service does not implement GetVersion. Callers
				// then compare it against the minimum versions required by ChangePassword and
				// ReloadDocument.
				const string version = "2.0 1/1/1900 0:00:00 AM";

				Logger.Instance.Log(Level.Debug, "TwelveServiceLaver.IncludeVersion", "Web Service can not be detected, using: {0}", version);
				// Return the default, when the method isn't implemented
				return new VersionType
				{
					VersionCode = version
				};
			}
		}

		/// <summary>
		/// Combination of Credentials, GetVersion, Initialization and pre-sync binary patches
		/// </summary>
		/// <returns></returns>
		public LoginResultType GetLogin()
		{
			// This sends the stored user name and password directly. It does not use
			// InitializationType.
			return Client.GetLogin(CurrentUser.Instance.Username, CurrentUser.Instance.Password);
		}

		#region Sync Functions

		/// <summary>
		/// Gets the committee.
		/// </summary>
		public CommitteeType Committee { get { return CheckValid(Client.GetCommittee(this.InitializationType)); } }

		/// <summary>
		/// Gets the person.
		/// </summary>
		public PersonType Person { get { return CheckValid(Client.GetPerson(this.InitializationType)); } }

		/// <summary>
		/// Get the committee Person
		/// </summary>
		public CommitteePersonType CommitteePerson { get { return CheckValid(Client.GetCommitteePerson(this.InitializationType)); } }

		/// <summary>
		/// Gets the meeting.
		/// </summary>
		public MeetingType Meeting { get { return CheckValid(Client.GetMeeting(this.InitializationType)); } }

		/// <summary>
		/// Gets the documenttype.
		/// </summary>
		public DocumentTypeType DocumentType { get { return CheckValid(Client.GetDocumentType(this.InitializationType)); } }

		/// <summary>
		/// Gets the agenda.
		/// </summary>
		public AgendaType Agenda {
			// Each read of these sync properties makes a separate web call. Reading one twice
			// fetches it twice.
			get
			{
				var start = DateTime.Now;

				AgendaType retVal = Client.GetAgenda(this.InitializationType);

				// Only the web call is timed, not the validation. The totals and the counter keep
				// growing for the life of the instance and are never reset here.
				AgendaSyncTime += DateTime.Now - start;
				AgendaSyncCount++;

				return CheckValid(retVal);
			}
		}
		public TimeSpan AgendaSyncTime;
		public int AgendaSyncCount;

		/// <summary>
		/// Gets the agenda person document.
		/// </summary>
		public AgendaPersonDocumentType AgendaPersonDocumentType { get { return CheckValid(Client.GetAgendaPersonDocument(this.InitializationType)); } }

		/// <summary>
		/// Gets the text block.
		/// </summary>
		public TextBlockType TextBlock { get { return CheckValid(Client.GetTextBlock(this.InitializationType)); } }

		/// <summary>
		/// Gets the system parameter.
		/// </summary>
		public SystemParameterType SystemParameter { get { return CheckValid(Client.GetSystemParameter(this.InitializationType)); } }

		/// <summary>
		/// Gets the Certificate Replacement
		/// </summary>
		public CertificateReplacementType CertificateReplacement { get { return CheckValid(Client.GetCertificateReplacement(this.InitializationType)); } }

		/// <summary>
		/// Gets the poll
		/// </summary>
		public PollType Poll { get { return CheckValid(Client.GetPoll(this.InitializationType)); } }

		/// <summary>
		/// Gets the poll document
		/// </summary>
		public PollDocumentType PollDocument { get { return CheckValid(Client.GetPollDocument(this.InitializationType)); } }

		/// <summary>
		/// Gets the poll item
		/// </summary>
		public PollItemType PollItem { get { return CheckValid(Client.GetPollItem(this.InitializationType)); } }

		/// <summary>
		/// Gets the poll vote
		/// </summary>
		public PollVoteType PollVote { get { return CheckValid(Client.GetPollVote(this.InitializationType)); } }

		/// <summary>
		/// Gets my file
		/// </summary>
		public MyFilesType MyFiles { get { return CheckValid(Client.GetMyFiles(this.InitializationType)); } }

		/// <summary>
		/// Gets Information Document
		/// </summary>
		public InformationDocumentType InformationDocument { get { return CheckValid(Client.GetInformationDocument(this.InitializationType)); } }

		/// <summary>
		/// Gets the agenda document.
		/// </summary>
		public DocumentType Document { get { return CheckValid(Client.GetDocument(this.InitializationType)); } }

		/// <summary>
		/// Gets the agenda document.
		/// </summary>
		public AgendaDocumentType AgendaDocument
		{
			get
			{
				var start = DateTime.Now;

				AgendaDocumentType retVal = Client.GetAgendaDocument(this.InitializationType);

				// This accumulates in the same way as the agenda timing, separately for agenda
				// documents.
				AgendaDocumentSyncTime += DateTime.Now - start;
				AgendaDocumentSyncCount++;

				return CheckValid(retVal);
			}
		}
		public TimeSpan AgendaDocumentSyncTime;
		public int AgendaDocumentSyncCount;

		/// <summary>
		/// Gets the signature document.
		/// </summary>
		public SignatureDocumentType SignatureDocument { get { return CheckValid(Client.GetSignatureDocument(this.InitializationType)); } }

		/// <summary>
		/// Gets the task document.
		/// </summary>
		public TaskDocumentType TaskDocument { get { return CheckValid(Client.GetTaskDocument(this.InitializationType)); } }

		/// <summary>
		/// Gets the collaboration document.
		/// </summary>
		public CollaborationDocumentType CollaborationDocument { get { return CheckValid(Client.GetCollaborationDocument(this.InitializationType)); } }

		/// <summary>
		/// Gets the ProjectTaskCategory.
		/// </summary>
		public ProjectTaskCategoryType ProjectTaskCategory { get { return CheckValid(Client.GetProjectTaskCategory(this.InitializationType)); } }

		/// <summary>
		/// Gets the ProjectTaskType.
		/// </summary>
		public ProjectTaskType ProjectTask { get { return CheckValid(Client.GetProjectTask(this.InitializationType)); } }

		/// <summary>
		/// Gets the ProjectTaskDocumentType.
		/// </summary>
		public ProjectTaskDocumentType ProjectTaskDocument { get { return CheckValid(Client.GetProjectTaskDocument(this.InitializationType)); } }

		/// <summary>
		/// Gets the ProjectTaskPersonStatusType.
		/// </summary>
		public ProjectTaskPersonStatusType ProjectTaskPersonStatus { get { return CheckValid(Client.GetProjectTaskPersonStatus(this.InitializationType)); } }

		/// <summary>
		/// Gets the Myfile read date
		/// </summary>
		/// <remarks>
		/// Please send the locale read-date, not the readdate of the other client(with this call)
		/// </remarks>
		public MyFilesReadDateType MyFilesReadDate { get { return CheckValid(Client.GetMyFilesReadDate(new MyFilesReadDateType()
			{
				UserName = this.InitializationType.UserName,
				MyFileIds = string.Join(",", TwelveDataLayer.Instance.MyFilesSet.Where(i => i.ViewDate > 
					this.LastCompleteSyncDate).Select(i => i.Id))
			})); } }

		/// <summary>
		/// Gets the document person
		/// </summary>
		/// <remarks>
		/// Please send the locale read-date, not the readdate of the other client(with this call)
		/// </remarks>
		public DocumentPersonType DocumentPerson { get { 
			// The request sends a comma-separated list of document and information document ids
			// viewed since the last complete sync, e.g. ids 3 and 8 plus 12 give "3,8,12". With
			// nothing viewed, the list is empty.
			return CheckValid(Client.DocumentPerson(
				new DocumentPersonType()
				{
					UserName = this.InitializationType.UserName,
					DocumentIds = string.Join(",",
					TwelveDataLayer.Instance.DocumentsSet.Where(i => i.ViewDate > this.LastCompleteSyncDate).Select(i => i.Id)
						.Concat(TwelveDataLayer.Instance.InformationDocumentsSet.Where(i => i.ViewDate > 
						this.LastCompleteSyncDate).Select(i => i.Id)))
				})); } }

		#endregion

		#region Write

		/// <summary>
		/// Writes the poll vote
		/// </summary>
		public AcknowledgeType WritePollVote(PollVoteType type)
		{
			// The user name is always overwritten from InitializationType, so InitializationType
			// must be set before writing.
			type.UserName = InitializationType.UserName;

			return CheckValid(Client.WritePollVote(type));
		}
		
		public AcknowledgeType SetPollReadDate(PollReadDateType type)
		{
			type.UserName = InitializationType.UserName;
			
			return CheckValid(Client.SetPollReadDate(type)); 
		}

		/// <summary>
		/// Writes the signature document.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns></returns>
		public AcknowledgeType WriteSignatureDocument(SignatureDocumentType type)
		{
			throw new NotImplementedException("The method WriteSignatureDocument does not supported of a service.");
		}

		/// <summary>
		/// Writes the task document.
		/// </summary>
		public AcknowledgeType WriteTaskDocument(TaskDocumentType type)
		{
			type.UserName = this.InitializationType.UserName;
			// These flags are set on the outgoing item before sending. CheckValid here inspects
			// only the returned acknowledgement.
			type.GotItem = true;
			type.IsValid = true;
			return CheckValid(Client.WriteTaskDocument(type));
		}

		/// <summary>
		/// Writes the collaboration document.
		/// </summary>
		public AcknowledgeType WriteCollaborationDocument(CollaborationDocumentType type)
		{
			type.UserName = this.InitializationType.UserName;
			type.GotItem = true;
			type.IsValid = true;
			return CheckValid(Client.WriteCollaborationDocument(type));
		}

		/// <summary>
		/// Writes the agendatype
		/// </summary>
		/// <param name="agendaType"></param>
		public AcknowledgeType WriteAgendaType(AgendaType agendaType)
		{
			// Unlike the other writers, this passes InitializationType to the service as a
			// separate argument instead of copying the user name into the item.
			return CheckValid(Client.WriteAgenda(this.InitializationType, agendaType));
		}

		/// <summary>
		/// Writes the agendapersondocumenttype
		/// </summary>
		/// <param name="dto"></param>
		public AcknowledgeType WriteAgendaPersonDocumentType(AgendaPersonDocumentType dto)
		{
			return CheckValid(Client.WriteAgendaPersonDocument(this.InitializationType, dto));
		}

		/// <summary>
		/// Writes the annotation.
		/// </summary>
		public AnnotationType WriteAnnotation(AnnotationType type)
		{
			// The device id comes from the APNS token. The returned annotation goes through the
			// item rule of CheckValid, passing when IsValid or GotItem is true.
			type.UserName = InitializationType.UserName;
			type.DeviceId = this.InitializationType.APNSToken;
			type.GotItem = true;
			type.IsValid = true;
			return CheckValid(Client.WriteAnnotation(type));
		}

		/// <summary>
		/// Writes the ProjectTask.
		/// </summary>
		public AcknowledgeType WriteProjectTask(ProjectTaskType type)
		{
			return CheckValid(Client.WriteProjectTask(this.InitializationType, type));
		}

		/// <summary>
		/// Writes the ProjectTaskDocument.
		/// </summary>
		public AcknowledgeType WriteProjectTaskDocument(ProjectTaskDocumentType type)
		{
			return CheckValid(Client.WriteProjectTaskDocument(this.InitializationType, type));
		}

		/// <summary>
		/// Writes the ProjectTaskPersonStatus.
		/// </summary>
		public AcknowledgeType WriteProjectTaskPersonStatus(ProjectTaskPersonStatusType type)
		{
			return CheckValid(Client.WriteProjectTaskPersonStatus(this.InitializationType, type));
		}
		#endregion

		/// <summary>
		/// Changes the password(user when password is expired or administrator reset the password)
		/// </summary>
		/// <param name="newpassword"></param>
		/// <returns></returns>
		/// <throws>License,NotSupportedException,Exception</throws>
		public ChangePasswordResultType ChangePassword(string newpassword)
		{
			var version = GetVersion();
			// Password change needs service version 3.2 or newer and the EnableResetPassword
			// system parameter. Otherwise it throws NotSupportedException before any request is
			// sent.
			if (version.Version < new Version("3.2") || !SystemParameters.Instance.EnableResetPassword)
				throw new NotSupportedException();

			ChangePasswordType type = new ChangePasswordType()
			{
				APNSToken = Synchronisation.Identification,
				UserName = TenantDataLayer.Instance.CurrentTenant.IdentificationField == "UniqueId" ? (CurrentUser.Instance.Domain + @"\" + CurrentUser.Instance.Username).ToLower() : CurrentUser.Instance.Username.ToLower(),
				OldPassword = CurrentUser.Instance.Password,
				NewPassword = newpassword
			};

			return Client.ChangePassword(type);
		}

		public static void Dispose(bool dispose)
		{
			if (!dispose)
				return;

			// The static overload disposes the current instance and clears the singleton, so
			// Instance throws until the next Initialize. It does nothing when passed false.
			_instance?.Dispose();
			_instance = null;
		}

		public void Dispose()
		{
			// Dropping the cached client makes the next Client access build a new one from the
			// current tenant and user settings.
			this._client = null;
		}

		/// <summary>
		/// Requests a reload of the specified document
		/// </summary>
		/// <param name="data">The document to reload</param>
		public void ReloadDocument(DocumentBase data)
		{
			Version version = GetVersion().Version;

			// Reloading needs service version 3.4.7 or newer. The version read here is also passed
			// to each Save call below.
			if (version < new Version("3.4.7"))
				throw new NotSupportedException();

			// InitializationType is created here if missing, so a reload works before a sync has
			// set it. The user name is lower-cased and gets a domain prefix for UniqueId tenants,
			// e.g. domain "CORP" and user "Ann" give "corp\ann".
			if (InitializationType == null)
			{
				InitializationType = new InitializationType()
				{
					APNSToken = Synchronisation.Identification,
					UserName = TenantDataLayer.Instance.CurrentTenant.IdentificationField == "UniqueId" ? (CurrentUser.Instance.Domain + @"\" + CurrentUser.Instance.Username).ToLower() : CurrentUser.Instance.Username.ToLower()
				};
			}

			if (data is Document)
			{
				// A document attached to an agenda is fetched through the agenda-document request.
				// A standalone document uses the plain document request.
				if (((Document)data).Agenda != null)
				{
					Client.RequestFullAgendaDocument(InitializationType, data.Id).Save(version, true);
				}
				else
				{
					Client.RequestFullDocument(InitializationType, data.Id).Save(version, true);
				}
			}
			else if (data is InformationDocument)
			{
				Client.RequestFullInformationDocument(InitializationType, data.Id).Save(version, true);
			}
			else if (data is MyFile)
			{
				Client.RequestFullMyFiles(InitializationType, data.Id).Save(version, true);
			}
			else if (data is SignatureDocument)
			{
				Client.RequestFullSignatureDocument(InitializationType, data.Id).Save(version, true);
			}
			else if (data is TaskDocument)
			{
				Client.RequestFullTaskDocument(InitializationType, data.Id).Save(version, true);
			}
			else if (data is CollaborationDocument)
			{
				Client.RequestFullCollaborationDocument(InitializationType, data.Id).Save(version, true);
			}
			else if (data is PollDocument)
			{
				Client.RequestFullPollDocument(InitializationType, data.Id).Save(version, true);
			}
			else if (!(data is Poll))
			{
				throw new NotSupportedException();
			}
		}
	}
}
