/*
 * Runs the client's synchronisation with the web service on one BackgroundWorker, owned by a
 * lazily created singleton. A Run method packs a Task value and an autostart flag into an object
 * array. WorkerRun then checks connectivity, prepares the service layer's initialization request,
 * reads the server version and runs a fixed sequence of remove, download and write-back steps,
 * each gated by license flags, server version and the selected Task. A step returns false once it
 * sees cancellation pending, and WorkerRun then marks the run cancelled and stops. Progress,
 * errors and cancellation go out through SynchronisationStatusChanged, and an HTTP 401 for a user
 * not on single sign-on raises Unauthorized. The steps share state through the TwelveServiceLayer,
 * TwelveDataLayer, TenantDataLayer and SystemParameters singletons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Threading;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TenantEntity;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Data.Helper;
using com.cyvotro.twelve.Windows.Security;
using com.cyvotro.twelve.Windows.Sync.TwelveServiceReference;
using com.cyvotro.twelve.Windows.Utility;

namespace com.cyvotro.twelve.Windows.Sync
{
    /// <summary>
    /// Meant to be used through Instance: the constructor is private, Instance builds the object on
    /// first read, and the static Dispose(bool) drops it so that a later read builds a fresh
    /// worker.
    /// </summary>
    public class Synchronisation : IDisposable
    {
        #region Singleton

        /// <summary>
        /// Holds the single instance; null until Instance is first read, and set back to null by
        /// Dispose(bool).
        /// </summary>
        private static Synchronisation _instance;

        #endregion

        #region Private Fields

        /// <summary>
        /// Cached "user@host" string, static and therefore shared across instances; cleared by
        /// Dispose(bool) so it is rebuilt on the next read.
        /// </summary>
        private static string _identification;
        /// <summary>
        /// The one worker behind every run. Its IsBusy flag is what makes the Run methods drop
        /// requests while a sync is in progress, and its CancellationPending flag is what
        /// CheckCancellation polls between steps.
        /// </summary>
        private readonly BackgroundWorker _worker;

        /// <summary>
        /// Operation value treated as success when writing agendas, agenda personal documents and
        /// poll votes, and the response text sent back after a certificate was installed. The
        /// project task writers test for "Error" and WriteCollaborationDocument tests for "Fail"
        /// instead.
        /// </summary>
        private const string SuccessOperation = "Success";

        #endregion

        #region Private Constructors

        private Synchronisation()
        {
            // Cancellation support must be on, since BackgroundWorker.CancelAsync throws
            // InvalidOperationException otherwise, and both Cancel and Dispose call it. Progress
            // is reported through SynchronisationStatusChanged rather than the worker's own
            // progress event.
            _worker = new BackgroundWorker { WorkerSupportsCancellation = true };
            // DoWork runs WorkerRun on a thread-pool thread, so every status event raised during a
            // run reaches its handlers on that thread, not on the thread that called Run.
            _worker.DoWork += WorkerRun;
            // RunWorkerCompleted fires after WorkerRun returns, on the synchronisation context
            // captured when RunWorkerAsync was called, if there was one.
            _worker.RunWorkerCompleted += WorkerCompleted;
        }

        #endregion

        #region Private Properties

        private static Tenant Tenant
        {
            // Read anew on every access, so a change of current tenant is seen at once;
            // DownloadNewCertificate writes the new certificate fields through this property.
            get { return TenantDataLayer.Instance.CurrentTenant; }
        }

        private TwelveDataLayer Twelve
        {
            // Shortcut to the data-layer singleton; WorkerRun uses it to test whether any
            // committee is stored locally and to get the client identity for the online probe.
            get { return TwelveDataLayer.Instance; }
        }

        #endregion

        #region Public Properties

        public static Synchronisation Instance
        {
            // Created on first read, without locking.
            get { return _instance ?? (_instance = new Synchronisation()); }
        }

        public static string Identification
        {
            get
            {
                // Built once and then reused; after Dispose(bool) the next read builds it again.
                if (_identification != null) return _identification;
                // Joins the Windows user name with the DNS host name of this machine, for example
                // user "user1" gives "user1@" followed by the resolved host name. The field is
                // assigned only after the lookup returns, so a lookup that throws caches nothing
                // and the next read tries again. WorkerRun sends this value as APNSToken.
                _identification = string.Format(
                    "{0}@{1}",
                    Environment.UserName,
                    Dns.GetHostEntry(Environment.MachineName).HostName);
                return _identification;
            }
        }

        public bool IsRunning
        {
            // True from RunWorkerAsync until the worker has finished; the same flag guards each
            // Run method against starting a second run.
            get { return _worker.IsBusy; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts a sync of the given Task, or of everything when task is null. task must be null
        /// or a boxed value of the nested Task enum, because it is unboxed with a cast. With
        /// autostart true the worker waits five seconds before doing any work.
        /// </summary>
        public void Run(object task = null, bool autostart = false)
        {
            // A call while a run is busy is dropped, not queued, and the caller gets no signal
            // that nothing started. The check also keeps RunWorkerAsync from throwing
            // InvalidOperationException on a busy worker.
            if (_worker.IsBusy) return;
            // WorkerRun reads slot 0 as the Task and slot 1 as the autostart flag; every Run
            // method builds the array with this layout.
            _worker.RunWorkerAsync(new object[] { (Task?)task ?? Task.All, autostart });
        }

        /// <summary>
        /// Runs the collaboration steps only: downloading signature documents (electronic signature
        /// license), downloading collaboration documents, sending the collaboration queue and
        /// downloading task documents (feedback license), then the read-date sync.
        /// </summary>
        public void RunCollaboration()
        {
            if (_worker.IsBusy) return;
            _worker.RunWorkerAsync(new object[] {Task.Collaboration, false});
        }

        /// <summary>
        /// Writes changed annotations back, under the basic license, with server 3.1 or later and
        /// SyncBackAnnotations on, then syncs read dates.
        /// </summary>
        public void RunAnnotation()
        {
            if (_worker.IsBusy) return;
            _worker.RunWorkerAsync(new object[] {Task.Annotation, false});
        }

        /// <summary>
        /// Sends Task.AgendaHandWrittenNotes, which runs only WriteAgendaPersonalDocument under the
        /// basic license; no read-date sync follows.
        /// </summary>
        public void RunAgendaPersonDocumentType()
        {
            if (_worker.IsBusy) return;
            _worker.RunWorkerAsync(new object[] { Task.AgendaHandWrittenNotes, false });
        }

        /// <summary>
        /// Runs only WriteAgendaType, under the basic license; no downloads and no read-date sync.
        /// </summary>
        public void RunAgendaType()
        {
            if (_worker.IsBusy) return;
            _worker.RunWorkerAsync(new object[] { Task.AgendaType, false });
        }

        /// <summary>
        /// Runs the voting steps: removing expired polls, downloading polls, poll documents (server
        /// 3.4 or later), poll items and votes, and writing local votes, then the read-date sync.
        /// All but the read dates need the voting license.
        /// </summary>
        public void RunPoll()
        {
            if (_worker.IsBusy) return;
            _worker.RunWorkerAsync(new object[] {Task.Poll, false});
        }

        /// <summary>
        /// With the task-management license and server 4.1 or later, writes changed project tasks
        /// and then changed person statuses; nothing is downloaded and read dates are not synced.
        /// </summary>
        public void RunProjectTask()
        {
            if (_worker.IsBusy) return;
            _worker.RunWorkerAsync(new object[] {Task.ProjectTask, false});
        }

        /// <summary>
        /// Runs only WriteProjectTaskDocument (server 4.1 or later, task-management license). In
        /// this partial run tasks are not written first, so a document whose task has no server id
        /// yet is sent with the local task id.
        /// </summary>
        public void RunProjectTaskDocument()
        {
            if (_worker.IsBusy) return;
            _worker.RunWorkerAsync(new object[] {Task.ProjectTaskDocument, false});
        }

        public void Cancel()
        {
            // Only sets CancellationPending; the run stops at its next CheckCancellation, after
            // the service batch or write in progress has finished, and that check raises the
            // Cancel status.
            if (_worker.IsBusy) _worker.CancelAsync();
        }

        #endregion

        #region Sync

        private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            // WorkerRun sets Cancel both on user cancellation and on each error it catches, so
            // those runs end without a Completed status; after an error the last status listeners
            // get is Error.
            if (args.Cancelled) return;
            OnSynchronisationStatusChanged(SynchronisationStatus.Completed);
        }

        /// <summary>
        /// Body of every run, on the worker thread. Steps run in a fixed order; each returns false
        /// only when it saw cancellation pending, and WorkerRun then sets args.Cancel and returns,
        /// so all later steps are skipped. Exceptions thrown by a step are caught below and also
        /// mark the run cancelled.
        /// </summary>
        private void WorkerRun(object sender, DoWorkEventArgs args)
        {
            // Measures the whole run for the closing log line in finally, which is written only
            // when the try block is reached; the autostart wait counts toward the time.
            Stopwatch sw = Stopwatch.StartNew();
            // Raised before anything else, including the autostart wait, so listeners see the run
            // start at once.
            OnSynchronisationStatusChanged(SynchronisationStatus.Running, "Initialization started...");
            // The argument is the two-element array built by a Run method, since only those start
            // the private worker.
            var task = (Task)((object[])args.Argument)[0];
            // Autostart runs pause five seconds; a cancellation requested during the pause is seen
            // by the check right after it.
            if ((bool)((object[])args.Argument)[1])
            {
                Logger.Instance.Log(Level.Verbose, "Synchronisation.WorkerRun", "Autostart sleep 5 sec");
                Thread.Sleep(5000);
            }
            if (CheckCancellation())
            {
                args.Cancel = true;
                return;
            }
            Logger.Instance.Log(Level.Verbose, "Synchronisation.WorkerRun", "Initialization started");
            // One timestamp serves both dates: LastSyncDate is written now, and
            // LastCompleteSyncDate only when every selected step succeeded, so the latter records
            // when the last fully successful run began, not when it ended.
            DateTime syncDate = DateTime.Now;
            SystemParameters.Instance.LastSyncDate = syncDate;
            // Stays false for a run that is cancelled or fails; set to true at the end of the try
            // block.
            SystemParameters.Instance.LastSyncComplete = false;
            Logger.Instance.Log(Level.Verbose, "Synchronisation.WorkerRun", "Last complete sync date: {0:g}", SystemParameters.Instance.LastCompleteSyncDate);
            try
            {
                #region Check Connection

                // Connection checks: no network raises OfflineException, and, when
                // WebServiceAvailableCheck is on, a failed IsOnline probe against the tenant's
                // service URL with its client identity raises UnavailableException. Both reach the
                // general catch below and end the run with an Error status.
                try
                {
                    if (!Network.IsNetworkAvailable()) throw new OfflineException();
                    if (TwelveServiceLayer.Instance.WebServiceAvailableCheck
                        && !TwelveServiceLayer.IsOnline(Tenant.ServiceUrl, Twelve.Certificates.ClientIdentity))
                            throw new UnavailableException();
                }
                catch (WebException ex)
                {
                    // A WebException from the checks is rethrown to the outer WebException
                    // handler, except for a single-sign-on user whose check failed with an HTTP
                    // protocol error; then the check is ignored and the sync goes on.
                    if (!CurrentUser.Instance.IsSingleSignOn || ex.Status != WebExceptionStatus.ProtocolError) throw;
                }

                #endregion

                if (CheckCancellation())
                {
                    args.Cancel = true;
                    return;
                }

                TwelveServiceLayer.Instance.InitializationType = new InitializationType
                                                                     {
                                                                         APNSToken = Identification,
                                                                         IsFullDownload = !Twelve.CommitteesSet.Any(),
                                                                         UserName = TenantDataLayer.Instance.CurrentTenant.IdentificationField == "UniqueId" ?
                                                                            (CurrentUser.Instance.Domain + "\\" + CurrentUser.Instance.Username).ToLower() :
                                                                            CurrentUser.Instance.Username.ToLower()
                                                                     };

                // This version gates many of the steps below. Version compares component by
                // component and a missing component ranks lower, so a server reporting 4.3 is
                // below 4.3.2 and skips forms login, while 4.3.2 and 4.4 do not.
                Version version = TwelveServiceLayer.Instance.GetVersion().Version;

                #region If Web.Server version >= 4.3.2 Forms Login

                if (version >= new Version("4.3.2"))
                {
                    // Only tenants whose AuthenticationMethod is exactly "forms", compared
                    // case-sensitively, log in this way; a failed login throws with the server's
                    // message and ends the run through the general catch.
                    if (Tenant.AuthenticationMethod == "forms")
                    {
                        LoginResultType login = TwelveServiceLayer.Instance.GetLogin();
                        if (!login.LoginSuccess) throw new Exception(login.Message);
                        // save token to send with web service requests
                        TwelveServiceLayer.Instance.FormsLoginToken = login.Token;
                    }
                }

                #endregion

                #region Basic

                // Initialize runs only for full syncs, so the Total status and the reset of
                // IsFullDownload happen only then; partial tasks keep the IsFullDownload value
                // computed above.
                if (task == Task.All)
                {
                    if (!Initialize())
                    {
                        args.Cancel = true;
                        return;
                    }
                }

                // Most basic-license steps run only for Task.All; the three write-back steps at
                // the end of the block also run for their own partial task.
                if (LicensingService.LicenseBasic)
                {
                    // Certificate replacement needs server 4.5.0 or later and runs first among the
                    // basic steps, so a new certificate is installed and stored on the tenant
                    // before the downloads that follow.
                    if (version >= new Version("4.5.0") && task == Task.All)
                    {
                        if (!DownloadNewCertificate(version))
                        {
                            args.Cancel = true;
                            return;
                        }
                    }

                    if (task == Task.All)
                    {
                        if (!DownloadCommittee(version))
                        {
                            args.Cancel = true;
                            return;
                        }
                    }

                    if (task == Task.All)
                    {
                        if (!DownloadPerson(version))
                        {
                            args.Cancel = true;
                            return;
                        }
                    }

                    if (task == Task.All)
                    {
                        if (!DownloadCommitteePerson(version))
                        {
                            args.Cancel = true;
                            return;
                        }
                    }

                    // Expired meetings and their files are deleted locally before new meetings are
                    // downloaded.
                    if (task == Task.All)
                    {
                        if (!RemoveMeeting())
                        {
                            args.Cancel = true;
                            return;
                        }
                    }

                    if (task == Task.All)
                    {
                        if (!DownloadMeeting(version))
                        {
                            args.Cancel = true;
                            return;
                        }
                    }

                    if (task == Task.All)
                    {
                        if (!DownloadDocumentType(version))
                        {
                            args.Cancel = true;
                            return;
                        }
                    }

                    // Agendas need server 3.0 or later; on older servers the run goes from
                    // document types straight to agenda personal documents.
                    if (version >= new Version("3.0") && task == Task.All)
                    {
                        if (!DownloadAgenda(version))
                        {
                            args.Cancel = true;
                            return;
                        }
                    }

                    if (task == Task.All)
                    {
                        if (!DownloadAgendaPersonalDocument(version))
                        {
                            args.Cancel = true;
                            return;
                        }
                    }    

                    if (task == Task.All)
                    {
                        if (!DownloadTextBlock(version))
                        {
                            args.Cancel = true;
                            return;
                        }
                    }

                    if (task == Task.All)
                    {
                        if (!DownloadSystemParameter(version))
                        {
                            args.Cancel = true;
                            return;
                        }
                    }

                    if (task == Task.All)
                    {
                        if (!DownloadPersonalFile(version))
                        {
                            args.Cancel = true;
                            return;
                        }
                    }

                    if (task == Task.All)
                    {
                        if (!DownloadInformationDocument(version))
                        {
                            args.Cancel = true;
                            return;
                        }
                    }

                    if (task == Task.All)
                    {
                        if (!DownloadDocument(version))
                        {
                            args.Cancel = true;
                            return;
                        }
                    }

                    // Agenda documents also need server 3.0 or later and are fetched after the
                    // other documents.
                    if (version >= new Version("3.0") && task == Task.All)
                    {
                        if (!DownloadAgendaDocument(version))
                        {
                            args.Cancel = true;
                            return;
                        }
                    }

                    // The block ends by writing local changes back: agenda personal documents,
                    // annotations and agenda fields, each also run for its own partial task.
                    if (task == Task.All || task == Task.AgendaHandWrittenNotes)
                    {
                        if (!WriteAgendaPersonalDocument())
                        {
                            args.Cancel = true;
                            return;
                        } 
                    }

                    if (task == Task.All || task == Task.Annotation)
                    {
                        // Evaluated left to right: below server 3.1 or with SyncBackAnnotations
                        // off, WriteAnnotations is never called and the step counts as done; only
                        // a false return from WriteAnnotations, meaning cancellation, cancels the
                        // run.
                        if (version >= new Version("3.1") &&
                            SystemParameters.Instance.SyncBackAnnotations &&
                            !WriteAnnotations())
                        {
                            args.Cancel = true;
                            return;
                        }
                    }

                    if (task == Task.All || task == Task.AgendaType)
                    {
                        if (!WriteAgendaType())
                        {
                            args.Cancel = true;
                            return;
                        }
                    }
                }

                #endregion

                #region Voting

                // Voting removes expired polls first, then downloads, and writes local votes last,
                // after the server's votes have been downloaded; each step runs for Task.All or
                // Task.Poll.
                if (LicensingService.LicenseVoting)
                {
                    if (task == Task.All || task == Task.Poll)
                    {
                        if (!RemovePoll())
                        {
                            args.Cancel = true;
                            return;
                        }
                    }

                    if (task == Task.All || task == Task.Poll)
                    {
                        if (!DownloadPoll(version))
                        {
                            args.Cancel = true;
                            return;
                        }
                    }

                    // Poll documents need server 3.4 or later; older servers go from polls
                    // straight to poll items.
                    if (version >= new Version("3.4"))
                    {
                        if (task == Task.All || task == Task.Poll)
                        {
                            if (!DownloadPollDocument(version))
                            {
                                args.Cancel = true;
                                return;
                            }
                        }  
                    }          

                    if (task == Task.All || task == Task.Poll)
                    {
                        if (!DownloadPollItem(version))
                        {
                            args.Cancel = true;
                            return;
                        }
                    }

                    if (task == Task.All || task == Task.Poll)
                    {
                        if (!DownloadPollVote(version))
                        {
                            args.Cancel = true;
                            return;
                        }
                    }

                    if (task == Task.All || task == Task.Poll)
                    {
                        if (!WritePollVotes())
                        {
                            args.Cancel = true;
                            return;
                        }
                    }
                }

                #endregion

                #region Electronic Signature

                if (LicensingService.LicenseElectronicSignature)
                {
                    // Signature documents are downloaded here; sending local signature results
                    // back happens in WriteCollaborationDocument, which runs under the feedback
                    // license.
                    if (task == Task.All || task == Task.Collaboration)
                    {
                        if (!DownloadSignatureDocument(version))
                        {
                            args.Cancel = true;
                            return;
                        }
                    }
                }

                #endregion

                #region Feedback

                if (LicensingService.LicenseFeedbackCollaboration)
                {
                    // Collaboration documents are downloaded before the local queue is sent, and
                    // task documents after it.
                    if (task == Task.All || task == Task.Collaboration)
                    {
                        if (!DownloadCollaborationDocument(version))
                        {
                            args.Cancel = true;
                            return;
                        }
                    }

                    if (task == Task.All || task == Task.Collaboration)
                    {
                        if (!WriteCollaborationDocument(version))
                        {
                            args.Cancel = true;
                            return;
                        }
                    }

                    if (task == Task.All || task == Task.Collaboration)
                    {
                        if (!DownloadTaskDocument(version))
                        {
                            args.Cancel = true;
                            return;
                        }
                    }
                }

                #endregion

                #region Task Management

                // Every task-management step needs server 4.1 or later. For each kind (tasks, task
                // documents, person statuses) local changes are written before the server's data
                // is downloaded, and tasks are written before their documents and statuses, which
                // send the parent task's server id when it is known.
                if (LicensingService.LicenseTaskManagement)
                {
                    if (version >= new Version("4.1") && task == Task.All)
                    {
                        if (!DownloadProjectTaskCategory(version))
                        {
                            args.Cancel = true;
                            return;
                        }
                    }

                    // Also runs for Task.ProjectTask.
                    if (version >= new Version("4.1"))
                    {
                        if (task == Task.All || task == Task.ProjectTask)
                        {
                            if (!WriteProjectTask(version))
                            {
                                args.Cancel = true;
                                return;
                            }
                        }
                    }

                    if (version >= new Version("4.1") && task == Task.All)
                    {
                        if (!DownloadProjectTask(version))
                        {
                            args.Cancel = true;
                            return;
                        }
                    }

                    // Also runs for Task.ProjectTaskDocument.
                    if (version >= new Version("4.1"))
                    {
                        if (task == Task.All || task == Task.ProjectTaskDocument)
                        {
                            if (!WriteProjectTaskDocument(version))
                            {
                                args.Cancel = true;
                                return;
                            }
                        }
                    }

                    if (version >= new Version("4.1") && task == Task.All)
                    {
                        if (!DownloadProjectTaskDocument(version))
                        {
                            args.Cancel = true;
                            return;
                        }
                    }

                    // Task.ProjectTask writes person statuses too, after the tasks themselves.
                    if (version >= new Version("4.1"))
                    {
                        if (task == Task.All || task == Task.ProjectTask)
                        {
                            if (!WriteProjectTaskPersonStatus(version))
                            {
                                args.Cancel = true;
                                return;
                            }
                        }
                    }

                    if (version >= new Version("4.1") && task == Task.All)
                    {
                        if (!DownloadProjectTaskPersonStatus(version))
                        {
                            args.Cancel = true;
                            return;
                        }
                    }
                }

                #endregion

                #region DocumentReadDate

                // Read dates are synced for Task.All and the Collaboration, Poll and Annotation
                // tasks, not for the project task or agenda tasks.
                if (task == Task.All || task == Task.Collaboration || task == Task.Poll || task == Task.Annotation)
                {
                    if (!SyncReadDate(version))
                    {
                        args.Cancel = true;
                        return;
                    }
                }

                #endregion

                // Reached only when no step cancelled; partial tasks also record the complete-sync
                // date here.
                SystemParameters.Instance.LastCompleteSyncDate = syncDate;
                SystemParameters.Instance.LastSyncComplete = true;

                // Runs after all downloads; its errors are logged inside it and never end the run.
                UpdateDocumentTypeTree();

            }
            catch (WebException ex)
            {
                // Errors are reported with the exception as status data, and the run is marked
                // cancelled so WorkerCompleted does not follow with Completed.
                OnSynchronisationStatusChanged(SynchronisationStatus.Error, ex);
                Logger.Instance.Log(Level.Error, "Synchronisation.WorkerRun", ex, "Error while sync.");
                args.Cancel = true;
                // Unauthorized is raised only for a user not on single sign-on and only for HTTP
                // 401; with ProtocolError the exception carries the server's response, whose
                // status code is read here. Handlers receive the task that was running.
                if (!CurrentUser.Instance.IsSingleSignOn && ex.Status == WebExceptionStatus.ProtocolError && ((HttpWebResponse)ex.Response).StatusCode == HttpStatusCode.Unauthorized)
                    OnUnauthorized(task);
            }
            catch (MessageSecurityException ex)
            {
                // WCF security failures may wrap the transport's WebException; when one is inside,
                // it is handled like the catch above, otherwise the security exception itself is
                // reported.
                var webEx = ex.InnerException as WebException;
                if (webEx != null)
                {
                    OnSynchronisationStatusChanged(SynchronisationStatus.Error, webEx);
                    Logger.Instance.Log(Level.Error, "Synchronisation.WorkerRun", webEx, "Error while sync.");
                    args.Cancel = true;
                    if (!CurrentUser.Instance.IsSingleSignOn && webEx.Status == WebExceptionStatus.ProtocolError && ((HttpWebResponse)webEx.Response).StatusCode == HttpStatusCode.Unauthorized)
                        OnUnauthorized(task);
                }
                else
                {
                    OnSynchronisationStatusChanged(SynchronisationStatus.Error, ex);
                    Logger.Instance.Log(Level.Error, "Synchronisation.WorkerRun", ex, "Error while sync.");
                    args.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                // All other exceptions land here, including OfflineException,
                // UnavailableException, a failed forms login and failures inside the steps; only
                // this path also calls PdfNetHelper.Terminate.
                OnSynchronisationStatusChanged(SynchronisationStatus.Error, ex);
                Logger.Instance.Log(Level.Error, "Synchronisation.WorkerRun", ex, "Error while sync.");
                PdfNetHelper.Terminate();
                args.Cancel = true;
            }
            finally
            {
                // Written for each run that reached the try block, whether it succeeded, was
                // cancelled or failed.
                Logger.Instance.Log(Level.Verbose, "Synchronisation.WorkerRun", String.Format("The end Sync. It took - {0}", sw.Elapsed));
            }
        }


        /// <summary>
        /// Reads the server's initialization result and reports the progress total, which adds the
        /// server's object count, the number of queued collaboration items and 30. Example: 120
        /// objects and 5 queued items give a Total of 155. IsFullDownload is then cleared, so it is
        /// false for the rest of the run. Returns false only on cancellation.
        /// </summary>
        private bool Initialize()
        {
            InitializationResultType initializationResult = TwelveServiceLayer.Instance.InitializationResult;
            if (CheckCancellation()) return false;
            int total = initializationResult.NumberOfObjects + TwelveDataLayer.Instance.CollaborationQueuesSet.Count() + 30;
            OnSynchronisationStatusChanged(SynchronisationStatus.Total, total);
            Logger.Instance.Log(Level.Verbose, "Synchronisation.Initialize", "Got Initialization - Total {0}", total);
            TwelveServiceLayer.Instance.InitializationType.IsFullDownload = false;
            return true;
        }

        /// <summary>
        /// Batch pattern shared by most downloads: the service layer's Save is called again while
        /// it returns true, each call raising one Step so the progress count grows per batch, and
        /// cancellation is checked after every batch. The Refresh after the loop runs only when the
        /// loop was not cancelled.
        /// </summary>
        private bool DownloadCommittee(Version version)
        {
            OnSynchronisationStatusChanged(SynchronisationStatus.Message, "Downloading Committee");
            Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadCommittee", "Downloading Committee");
            bool cont;
            do
            {
                cont = TwelveServiceLayer.Instance.Committee.Save(version);
                if (CheckCancellation()) return false;
                OnSynchronisationStatusChanged(SynchronisationStatus.Step);
                Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadCommittee", "Got Committee");
            } while (cont);
            CommitteeType.Refresh();
            return true;
        }

        /// <summary>
        /// Same batch loop for persons; PersonType is refreshed once the last batch is in.
        /// </summary>
        private bool DownloadPerson(Version version)
        {
            Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadPerson", "Downloading Person");
            OnSynchronisationStatusChanged(SynchronisationStatus.Message, "Downloading Person");
            bool cont;
            do
            {
                cont = TwelveServiceLayer.Instance.Person.Save(version);
                if (CheckCancellation()) return false;
                OnSynchronisationStatusChanged(SynchronisationStatus.Step);
                Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadPerson", "Got Person");
            } while (cont);
            PersonType.Refresh();
            return true;
        }

        /// <summary>
        /// Same batch loop for committee memberships, run after committees and persons in the full
        /// sync.
        /// </summary>
        private bool DownloadCommitteePerson(Version version)
        {
            Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadCommitteePerson", "Downloading Committee Person");
            OnSynchronisationStatusChanged(SynchronisationStatus.Message, "Downloading Committee Person");
            bool cont;
            do
            {
                cont = TwelveServiceLayer.Instance.CommitteePerson.Save(version);
                if (CheckCancellation()) return false;
                OnSynchronisationStatusChanged(SynchronisationStatus.Step);
                Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadCommitteePerson", "Got Committee Person");
            } while (cont);
            CommitteePersonType.Refresh();
            return true;
        }

        /// <summary>
        /// Deletes meetings that ended before SystemParameters.RetentionPeriod, one meeting per
        /// pass with its documents and personal files, saving after each so a cancelled run keeps
        /// the deletions made so far. Every pass raises a Step, the final empty one included, so
        /// three expired meetings give four Steps.
        /// </summary>
        private bool RemoveMeeting()
        {
            Logger.Instance.Log(Level.Verbose, "Synchronisation.RemoveMeeting", "Remove Meeting");
            OnSynchronisationStatusChanged(SynchronisationStatus.Message, "Remove Meeting");
            DateTime date = SystemParameters.Instance.RetentionPeriod;
            bool cont;
            do
            {
                // Queried anew on each pass; the previous match was removed and saved, so the next
                // expired meeting comes up.
                var meeting = TwelveDataLayer.Instance.MeetingsSet.FirstOrDefault(m => m.EndDate < date);
                cont = meeting != null;
                if (meeting != null)
                {
                    // Documents and personal files are removed explicitly before their meeting is
                    // removed.
                    TwelveDataLayer.Instance.DocumentsSet.RemoveRange(meeting.Documents);
                    TwelveDataLayer.Instance.MyFilesSet.RemoveRange(meeting.MyFiles);
                    TwelveDataLayer.Instance.MeetingsSet.Remove(meeting);
                    TwelveDataLayer.Instance.SaveChanges();
                    Logger.Instance.Log(Level.Verbose, "Synchronisation.RemoveMeeting", "Removed Meeting");
                }
                if (CheckCancellation()) return false;
                OnSynchronisationStatusChanged(SynchronisationStatus.Step);
            } while (cont);
            // Views are notified once, after the loop, and only when it was not cancelled.
            TwelveDataLayer.Instance.OnPropertyChanged("NextMeeting");
            TwelveDataLayer.Instance.OnPropertyChanged("FilteredMeetings");
            TwelveDataLayer.Instance.OnPropertyChanged("PersonalMeetings");
            TwelveDataLayer.Instance.OnPropertyChanged("FilteredDocuments");
            TwelveDataLayer.Instance.OnPropertyChanged("UnreadDocuments");
            TwelveDataLayer.Instance.OnPropertyChanged("FilteredMyFiles");
            TwelveDataLayer.Instance.OnPropertyChanged("UnreadMyFiles");
            return true;
        }

        /// <summary>
        /// Same batch loop as the other downloads, timed with its own stopwatch; the duration is
        /// logged only when the loop completes.
        /// </summary>
        private bool DownloadMeeting(Version version)
        {
            Stopwatch sw = Stopwatch.StartNew();
            Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadMeeting", "Downloading Meeting");
            OnSynchronisationStatusChanged(SynchronisationStatus.Message, "Downloading Meeting");
            bool cont;
            do
            {
                cont = TwelveServiceLayer.Instance.Meeting.Save(version);
                if (CheckCancellation()) return false;
                OnSynchronisationStatusChanged(SynchronisationStatus.Step);
                Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadMeeting", "Got Meeting");
            } while (cont);
            MeetingType.Refresh();
            sw.Stop();
            Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadMeeting", String.Format("The End Got Meeting: It took {0}",sw.Elapsed));
            return true;
        }

        /// <summary>
        /// Batch loop for agenda personal documents; unlike most downloads it refreshes no type
        /// afterwards.
        /// </summary>
        bool DownloadAgendaPersonalDocument(Version version)
        {
            Logger.Instance.Log(Level.Verbose, "Synchronisation.AgendaPersonDocument", "Downloading Agenda Personal Document");
            OnSynchronisationStatusChanged(SynchronisationStatus.Message, "Downloading Agenda Personal Document");
            bool cont;
            do
            {
                cont = TwelveServiceLayer.Instance.AgendaPersonDocumentType.Save(version);
                if (CheckCancellation()) return false;
                OnSynchronisationStatusChanged(SynchronisationStatus.Step);
                Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadDocumentType", "Got Agenda Personal Document");
            } while (cont);
            return true;
        }

        /// <summary>
        /// Same batch loop for document types; UpdateDocumentTypeTree later sets tree flags on what
        /// is stored here.
        /// </summary>
        private bool DownloadDocumentType(Version version)
        {
            Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadDocumentType", "Downloading Document Type");
            OnSynchronisationStatusChanged(SynchronisationStatus.Message, "Downloading Document Type");
            bool cont;
            do
            {
                cont = TwelveServiceLayer.Instance.DocumentType.Save(version);
                if (CheckCancellation()) return false;
                OnSynchronisationStatusChanged(SynchronisationStatus.Step);
                Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadDocumentType", "Got Document Type");
            } while (cont);
            DocumentTypeType.Refresh();
            return true;
        }

        /// <summary>
        /// Reports with Running and its own message rather than Message, and closes with Continue.
        /// AgendaSyncTime and AgendaSyncCount on the service layer are reset to zero first, so
        /// values left from an earlier run do not carry over.
        /// </summary>
        private bool DownloadAgenda(Version version)
        {
            Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadAgenda", "Downloading Agenda");
            OnSynchronisationStatusChanged(SynchronisationStatus.Running, "Downloading Agenda");
            TwelveServiceLayer.Instance.AgendaSyncTime = TimeSpan.Zero;
            TwelveServiceLayer.Instance.AgendaSyncCount = 0;
            bool cont;
            do
            {
                cont = TwelveServiceLayer.Instance.Agenda.Save(version);
                if (CheckCancellation()) return false;
                OnSynchronisationStatusChanged(SynchronisationStatus.Step);
                Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadAgenda", "Got Agenda");
            } while (cont);
            OnSynchronisationStatusChanged(SynchronisationStatus.Continue);
            AgendaType.Refresh();
            return true;
        }

        /// <summary>
        /// Same batch loop for text blocks.
        /// </summary>
        private bool DownloadTextBlock(Version version)
        {
            Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadTextBlock", "Downloading Text Block");
            OnSynchronisationStatusChanged(SynchronisationStatus.Message, "Downloading Text Block");
            bool cont;
            do
            {
                cont = TwelveServiceLayer.Instance.TextBlock.Save(version);
                if (CheckCancellation()) return false;
                OnSynchronisationStatusChanged(SynchronisationStatus.Step);
                Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadTextBlock", "Got Text Block");
            } while (cont);
            TextBlockType.Refresh();
            return true;
        }

        /// <summary>
        /// Asks the service whether the client certificate must be replaced and, if so, installs
        /// the new one and stores it on the current tenant. The acknowledgement in finally is sent
        /// in every case: true with "Success" after an install, false with the exception message
        /// after a failure, false with an empty string when nothing was needed. A failure is logged
        /// but does not stop the sync; only cancellation makes this return false.
        /// </summary>
        private bool DownloadNewCertificate(Version version)
        {
            bool result = false;
            string response = string.Empty;
            Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadNewCertificate", "Downloading New Certificate");
            OnSynchronisationStatusChanged(SynchronisationStatus.Message, "Downloading New Certificate");
            try
            {
                CertificateReplacementType certificateReplacement = TwelveServiceLayer.Instance.CertificateReplacement;
                if (certificateReplacement.ReplacementRequired)
                {
                    // Certificate and password both arrive Base64-encoded; the password bytes are
                    // turned into text with Encoding.Default, so they must be in that encoding.
                    byte[] clientCertificate = Convert.FromBase64String(certificateReplacement.ClientCertificate);
                    string clientPassword = System.Text.Encoding.Default.GetString(Convert.FromBase64String(certificateReplacement.CertificatePassword));
                    // The installed identity, the password and the raw certificate bytes are kept
                    // on the tenant and saved to the tenant store before success is reported.
                    Tenant.ClientIdentity = Certificate.InstallClientCertificate(clientCertificate, clientPassword);
                    Tenant.ClientPassword = clientPassword;
                    Tenant.ClientCertificate = clientCertificate;
                    TenantDataLayer.Instance.SaveChanges();

                    result = true;
                    response = SuccessOperation;
                    OnSynchronisationStatusChanged(SynchronisationStatus.Message, "Got New Certificate");
                    Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadNewCertificate", "Got New Certificate");
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(Level.Error, "Synchronisation.DownloadNewCertificate", ex);
                response = ex.Message;
                result = false;
            }
            finally
            {
                // An exception thrown by the acknowledgement itself is not caught here and ends
                // the run through WorkerRun.
                TwelveServiceLayer.Instance.AcknowledgeCertificateReplacement(result, response);
            }
            return !CheckCancellation();
        }

        /// <summary>
        /// Same batch loop for system parameters.
        /// </summary>
        private bool DownloadSystemParameter(Version version)
        {
            Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadSystemParameter", "Downloading System Parameter");
            OnSynchronisationStatusChanged(SynchronisationStatus.Message, "Downloading System Parameter");
            bool cont;
            do
            {
                cont = TwelveServiceLayer.Instance.SystemParameter.Save(version);
                if (CheckCancellation()) return false;
                OnSynchronisationStatusChanged(SynchronisationStatus.Step);
                Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadSystemParameter", "Got System Parameter");
            } while (cont);
            SystemParameterType.Refresh();
            return true;
        }

        /// <summary>
        /// Same pattern as RemoveMeeting for polls that ended before the retention date: votes and
        /// items are removed before their poll, one poll per saved pass, and views are notified
        /// once afterwards.
        /// </summary>
        private bool RemovePoll()
        {
            Logger.Instance.Log(Level.Verbose, "Synchronisation.RemovePoll", "Remove Poll");
            OnSynchronisationStatusChanged(SynchronisationStatus.Message, "Remove Poll");
            DateTime date = SystemParameters.Instance.RetentionPeriod;
            bool cont;
            do
            {
                var poll = TwelveDataLayer.Instance.PollsSet.FirstOrDefault(p => p.EndDate < date);
                cont = poll != null;
                if (poll != null)
                {
                    TwelveDataLayer.Instance.PollVotesSet.RemoveRange(poll.PollVotes);
                    TwelveDataLayer.Instance.PollItemsSet.RemoveRange(poll.PollItems);
                    TwelveDataLayer.Instance.PollsSet.Remove(poll);
                    TwelveDataLayer.Instance.SaveChanges();
                    Logger.Instance.Log(Level.Verbose, "Synchronisation.RemovePoll", "Removed Poll");
                }
                if (CheckCancellation()) return false;
                OnSynchronisationStatusChanged(SynchronisationStatus.Step);
            } while (cont);
            TwelveDataLayer.Instance.OnPropertyChanged("FilteredPollDocuments");
            TwelveDataLayer.Instance.OnPropertyChanged("FilteredPolls");
            TwelveDataLayer.Instance.OnPropertyChanged("OrderedPolls");
            TwelveDataLayer.Instance.OnPropertyChanged("UnreadPolls");
            return true;
        }

        /// <summary>
        /// Checksum-retry loop shared with the other document downloads. A ChecksumCheckException
        /// repeats the batch instead of ending the loop. retryCount starts one below
        /// ChecksumCheckRetry and is reset to the full value after each good batch; with
        /// ChecksumCheckRetry 3, a first batch failing twice (2, 1, 0) turns the check off, while
        /// after a good batch three failures in a row are needed. Once off, the check stays off for
        /// the rest of this call.
        /// </summary>
        private bool DownloadPoll(Version version)
        {
            Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadPoll", "Downloading Poll");
            OnSynchronisationStatusChanged(SynchronisationStatus.Message, "Downloading Poll");
            bool cont;
            int retryCount = TwelveServiceLayer.Instance.ChecksumCheckRetry - 1;
            bool disableChecksumTest = false;
            do
            {
                try
                {
                    // The check is skipped when this call has given up on it or when
                    // DisableDocumentChecksumTest is set globally.
                    cont = TwelveServiceLayer.Instance.Poll.Save(version, disableChecksumTest || SystemParameters.Instance.DisableDocumentChecksumTest);
                    retryCount = TwelveServiceLayer.Instance.ChecksumCheckRetry;
                    // Cancellation is checked only after a good batch, not after a checksum
                    // failure.
                    if (CheckCancellation()) return false;
                    OnSynchronisationStatusChanged(SynchronisationStatus.Step);
                    Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadPoll", "Got Poll");
                }
                catch (ChecksumCheckException ex)
                {
                    retryCount--;
                    if (retryCount <= 0)
                    {
                        disableChecksumTest = true;
                        Logger.Instance.Log(Level.Error, "Synchronisation.DownloadPoll", ex, "Checksum check error while sync. Received Checksum: '{0}'. Calculated: '{1}'. Ignoring...", ex.ReceivedChecksum, ex.CalculatedChecksum);
                    }
                    else Logger.Instance.Log(Level.Error, "Synchronisation.DownloadPoll", ex, "Checksum check error while sync. Received Checksum: '{0}'. Calculated: '{1}'. Retrying...", ex.ReceivedChecksum, ex.CalculatedChecksum);
                    // cont is forced true so the same batch is requested again; pending data-layer
                    // changes are saved before the retry.
                    cont = true;
                    TwelveDataLayer.Instance.SaveChanges();
                }
            } while (cont);
            PollType.Refresh();
            return true;
        }

        private bool DownloadPollDocument(Version version)
        {
            Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadPollDocument", "Downloading Poll Document");
            OnSynchronisationStatusChanged(SynchronisationStatus.Message, "Downloading Poll Document");
            bool cont;
            int retryCount = TwelveServiceLayer.Instance.ChecksumCheckRetry - 1;
            bool disableChecksumTest = false;
            do
            {
                try
                {
                    cont = TwelveServiceLayer.Instance.PollDocument.Save(version, disableChecksumTest || SystemParameters.Instance.DisableDocumentChecksumTest);
                    retryCount = TwelveServiceLayer.Instance.ChecksumCheckRetry;
                    if (CheckCancellation()) return false;
                    OnSynchronisationStatusChanged(SynchronisationStatus.Step);
                    Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadPollDocument", "Got Poll Document");
                }
                catch (ChecksumCheckException ex)
                {
                    retryCount--;
                    if (retryCount <= 0)
                    {
                        disableChecksumTest = true;
                        Logger.Instance.Log(Level.Error, "Synchronisation.DownloadPollDocument", ex, "Checksum check error while sync. Received Checksum: '{0}'. Calculated: '{1}'. Ignoring...", ex.ReceivedChecksum, ex.CalculatedChecksum);
                    }
                    else Logger.Instance.Log(Level.Error, "Synchronisation.DownloadPollDocument", ex, "Checksum check error while sync. Received Checksum: '{0}'. Calculated: '{1}'. Retrying...", ex.ReceivedChecksum, ex.CalculatedChecksum);
                    cont = true;
                    TwelveDataLayer.Instance.SaveChanges();
                }
            } while (cont);
            PollDocumentType.Refresh();
            return true;
        }

        /// <summary>
        /// Same batch loop for poll items; no checksum handling.
        /// </summary>
        private bool DownloadPollItem(Version version)
        {
            Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadPollItem", "Downloading Poll Item");
            OnSynchronisationStatusChanged(SynchronisationStatus.Message, "Downloading Poll Item");
            bool cont;
            do
            {
                cont = TwelveServiceLayer.Instance.PollItem.Save(version);
                if (CheckCancellation()) return false;
                OnSynchronisationStatusChanged(SynchronisationStatus.Step);
                Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadPollItem", "Got Poll Item");
            } while (cont);
            PollItemType.Refresh();
            return true;
        }

        /// <summary>
        /// Same batch loop for poll votes.
        /// </summary>
        private bool DownloadPollVote(Version version)
        {
            Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadPollVote", "Downloading Poll Vote");
            OnSynchronisationStatusChanged(SynchronisationStatus.Message, "Downloading Poll Vote");
            bool cont;
            do
            {
                cont = TwelveServiceLayer.Instance.PollVote.Save(version);
                if (CheckCancellation()) return false;
                OnSynchronisationStatusChanged(SynchronisationStatus.Step);
                Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadPollVote", "Got Poll Vote");
            } while (cont);
            // Poll results are recalculated from the downloaded votes before the type is
            // refreshed.
            TwelveDataLayer.Instance.CalculatePollVotes();
            PollVoteType.Refresh();
            return true;
        }

        /// <summary>
        /// Same checksum-retry loop as DownloadPoll, for personal files.
        /// </summary>
        private bool DownloadPersonalFile(Version version)
        {
            Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadPersonalFile", "Downloading Personal File");
            OnSynchronisationStatusChanged(SynchronisationStatus.Message, "Downloading Personal File");
            bool cont;
            int retryCount = TwelveServiceLayer.Instance.ChecksumCheckRetry - 1;
            bool disableChecksumTest = false;
            do
            {
                try
                {
                    cont = TwelveServiceLayer.Instance.MyFiles.Save(version, disableChecksumTest || SystemParameters.Instance.DisableDocumentChecksumTest);
                    retryCount = TwelveServiceLayer.Instance.ChecksumCheckRetry;
                    if (CheckCancellation()) return false;
                    OnSynchronisationStatusChanged(SynchronisationStatus.Step);
                    Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadPersonalFile", "Got Personal File");
                }
                catch (ChecksumCheckException ex)
                {
                    retryCount--;
                    if (retryCount <= 0)
                    {
                        disableChecksumTest = true;
                        Logger.Instance.Log(Level.Error, "Synchronisation.DownloadPersonalFile", ex, "Checksum check error while sync. Received Checksum: '{0}'. Calculated: '{1}'. Ignoring...", ex.ReceivedChecksum, ex.CalculatedChecksum);
                    }
                    else Logger.Instance.Log(Level.Error, "Synchronisation.DownloadPersonalFile", ex, "Checksum check error while sync. Received Checksum: '{0}'. Calculated: '{1}'. Retrying...", ex.ReceivedChecksum, ex.CalculatedChecksum);
                    cont = true;
                    TwelveDataLayer.Instance.SaveChanges();
                }
            } while (cont);
            MyFilesType.Refresh();
            return true;
        }

        /// <summary>
        /// Same checksum-retry loop for information documents; on completion the document type tree
        /// is updated before InformationDocumentType is refreshed.
        /// </summary>
        private bool DownloadInformationDocument(Version version)
        {
            Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadInformationDocument", "Downloading Information Document");
            OnSynchronisationStatusChanged(SynchronisationStatus.Message, "Downloading Information Document");
            bool cont;
            int retryCount = TwelveServiceLayer.Instance.ChecksumCheckRetry - 1;
            bool disableChecksumTest = false;
            do
            {
                try
                {
                    cont = TwelveServiceLayer.Instance.InformationDocument.Save(version, disableChecksumTest || SystemParameters.Instance.DisableDocumentChecksumTest);
                    retryCount = TwelveServiceLayer.Instance.ChecksumCheckRetry;
                    if (CheckCancellation()) return false;
                    OnSynchronisationStatusChanged(SynchronisationStatus.Step);
                    Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadInformationDocument", "Got Information Document");
                }
                catch (ChecksumCheckException ex)
                {
                    retryCount--;
                    if (retryCount <= 0)
                    {
                        disableChecksumTest = true;
                        Logger.Instance.Log(Level.Error, "Synchronisation.DownloadInformationDocument", ex, "Checksum check error while sync. Received Checksum: '{0}'. Calculated: '{1}'. Ignoring...", ex.ReceivedChecksum, ex.CalculatedChecksum);
                    }
                    else Logger.Instance.Log(Level.Error, "Synchronisation.DownloadInformationDocument", ex, "Checksum check error while sync. Received Checksum: '{0}'. Calculated: '{1}'. Retrying...", ex.ReceivedChecksum, ex.CalculatedChecksum);
                    cont = true;
                    TwelveDataLayer.Instance.SaveChanges();
                }
            } while (cont);
            UpdateDocumentTypeTree();
            InformationDocumentType.Refresh();
            return true;
        }

        /// <summary>
        /// Same checksum-retry loop for documents, timed like DownloadMeeting.
        /// </summary>
        private bool DownloadDocument(Version version)
        {
            Stopwatch sw = Stopwatch.StartNew();
            Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadDocument", "Downloading Document");
            OnSynchronisationStatusChanged(SynchronisationStatus.Message, "Downloading Document");
            bool cont;
            int retryCount = TwelveServiceLayer.Instance.ChecksumCheckRetry - 1;
            bool disableChecksumTest = false;
            do
            {
                try
                {
                    cont = TwelveServiceLayer.Instance.Document.Save(version, disableChecksumTest || SystemParameters.Instance.DisableDocumentChecksumTest);
                    retryCount = TwelveServiceLayer.Instance.ChecksumCheckRetry;
                    if (CheckCancellation()) return false;
                    OnSynchronisationStatusChanged(SynchronisationStatus.Step);
                    Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadDocument", "Got Document");
                }
                catch (ChecksumCheckException ex)
                {
                    retryCount--;
                    if (retryCount <= 0)
                    {
                        disableChecksumTest = true;
                        Logger.Instance.Log(Level.Error, "Synchronisation.DownloadDocument", ex, "Checksum check error while sync. Received Checksum: '{0}'. Calculated: '{1}'. Ignoring...", ex.ReceivedChecksum, ex.CalculatedChecksum);
                    }
                    else Logger.Instance.Log(Level.Error, "Synchronisation.DownloadDocument", ex, "Checksum check error while sync. Received Checksum: '{0}'. Calculated: '{1}'. Retrying...", ex.ReceivedChecksum, ex.CalculatedChecksum);
                    cont = true;
                    TwelveDataLayer.Instance.SaveChanges();
                }
            } while (cont);
            // Written out in full because both imported namespaces define a DocumentType, so the
            // bare name would be ambiguous.
            TwelveServiceReference.DocumentType.Refresh();
            sw.Stop();
            Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadDocument", String.Format("The End Got Document: it took: {0}", sw.Elapsed));
            return true;
        }

        /// <summary>
        /// Combines the checksum-retry loop with the Running/Continue status pair and, like
        /// DownloadAgenda, resets the service layer's agenda document time and count first.
        /// </summary>
        private bool DownloadAgendaDocument(Version version)
        {
            Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadAgendaDocument", "Downloading Agenda Document");
            OnSynchronisationStatusChanged(SynchronisationStatus.Running, "Downloading Agenda Document");
            TwelveServiceLayer.Instance.AgendaDocumentSyncTime = TimeSpan.Zero;
            TwelveServiceLayer.Instance.AgendaDocumentSyncCount = 0;
            bool cont;
            int retryCount = TwelveServiceLayer.Instance.ChecksumCheckRetry - 1;
            bool disableChecksumTest = false;
            do
            {
                try
                {
                    cont = TwelveServiceLayer.Instance.AgendaDocument.Save(version, disableChecksumTest || SystemParameters.Instance.DisableDocumentChecksumTest);
                    retryCount = TwelveServiceLayer.Instance.ChecksumCheckRetry;
                    if (CheckCancellation()) return false;
                    OnSynchronisationStatusChanged(SynchronisationStatus.Step);
                    Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadAgendaDocument", "Got Document");
                }
                catch (ChecksumCheckException ex)
                {
                    retryCount--;
                    if (retryCount <= 0)
                    {
                        disableChecksumTest = true;
                        Logger.Instance.Log(Level.Error, "Synchronisation.DownloadAgendaDocument", ex, "Checksum check error while sync. Received Checksum: '{0}'. Calculated: '{1}'. Ignoring...", ex.ReceivedChecksum, ex.CalculatedChecksum);
                    }
                    else
                        Logger.Instance.Log(Level.Error, "Synchronisation.DownloadAgendaDocument", ex, "Checksum check error while sync. Received Checksum: '{0}'. Calculated: '{1}'. Retrying...", ex.ReceivedChecksum, ex.CalculatedChecksum);
                    cont = true;
                    TwelveDataLayer.Instance.SaveChanges();
                }
            } while (cont);
            OnSynchronisationStatusChanged(SynchronisationStatus.Continue);
            AgendaDocumentType.Refresh();
            return true;
        }

        /// <summary>
        /// Same checksum-retry loop for signature documents.
        /// </summary>
        private bool DownloadSignatureDocument(Version version)
        {
            Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadSignatureDocument", "Downloading Signature Document");
            OnSynchronisationStatusChanged(SynchronisationStatus.Message, "Downloading Signature Document");
            bool cont;
            int retryCount = TwelveServiceLayer.Instance.ChecksumCheckRetry - 1;
            bool disableChecksumTest = false;
            do
            {
                try
                {
                    cont = TwelveServiceLayer.Instance.SignatureDocument.Save(version, disableChecksumTest || SystemParameters.Instance.DisableDocumentChecksumTest);
                    retryCount = TwelveServiceLayer.Instance.ChecksumCheckRetry;
                    if (CheckCancellation()) return false;
                    OnSynchronisationStatusChanged(SynchronisationStatus.Step);
                    Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadSignatureDocument", "Got Signature Document");
                }
                catch (ChecksumCheckException ex)
                {
                    retryCount--;
                    if (retryCount <= 0)
                    {
                        disableChecksumTest = true;
                        Logger.Instance.Log(Level.Error, "Synchronisation.DownloadSignatureDocument", ex, "Checksum check error while sync. Received Checksum: '{0}'. Calculated: '{1}'. Ignoring...", ex.ReceivedChecksum, ex.CalculatedChecksum);
                    }
                    else Logger.Instance.Log(Level.Error, "Synchronisation.DownloadSignatureDocument", ex, "Checksum check error while sync. Received Checksum: '{0}'. Calculated: '{1}'. Retrying...", ex.ReceivedChecksum, ex.CalculatedChecksum);
                    cont = true;
                    TwelveDataLayer.Instance.SaveChanges();
                }
            } while (cont);
            SignatureDocumentType.Refresh();
            return true;
        }

        /// <summary>
        /// Same checksum-retry loop for task documents.
        /// </summary>
        private bool DownloadTaskDocument(Version version)
        {
            Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadTaskDocument", "Downloading Task Document");
            OnSynchronisationStatusChanged(SynchronisationStatus.Message, "Downloading Task Document");
            bool cont;
            int retryCount = TwelveServiceLayer.Instance.ChecksumCheckRetry - 1;
            bool disableChecksumTest = false;
            do
            {
                try
                {
                    cont = TwelveServiceLayer.Instance.TaskDocument.Save(version, disableChecksumTest || SystemParameters.Instance.DisableDocumentChecksumTest);
                    retryCount = TwelveServiceLayer.Instance.ChecksumCheckRetry;
                    if (CheckCancellation()) return false;
                    OnSynchronisationStatusChanged(SynchronisationStatus.Step);
                    Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadTaskDocument", "Got Task Document");
                }
                catch (ChecksumCheckException ex)
                {
                    retryCount--;
                    if (retryCount <= 0)
                    {
                        disableChecksumTest = true;
                        Logger.Instance.Log(Level.Error, "Synchronisation.DownloadTaskDocument", ex, "Checksum check error while sync. Received Checksum: '{0}'. Calculated: '{1}'. Ignoring...", ex.ReceivedChecksum, ex.CalculatedChecksum);
                    }
                    else Logger.Instance.Log(Level.Error, "Synchronisation.DownloadTaskDocument", ex, "Checksum check error while sync. Received Checksum: '{0}'. Calculated: '{1}'. Retrying...", ex.ReceivedChecksum, ex.CalculatedChecksum);
                    cont = true;
                    TwelveDataLayer.Instance.SaveChanges();
                }
            } while (cont);
            TaskDocumentType.Refresh();
            return true;
        }

        /// <summary>
        /// Same checksum-retry loop for collaboration documents.
        /// </summary>
        private bool DownloadCollaborationDocument(Version version)
        {
            Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadCollaborationDocument", "Downloading Collaboration Document");
            OnSynchronisationStatusChanged(SynchronisationStatus.Message, "Downloading Collaboration Document");
            bool cont;
            int retryCount = TwelveServiceLayer.Instance.ChecksumCheckRetry - 1;
            bool disableChecksumTest = false;
            do
            {
                try
                {
                    cont = TwelveServiceLayer.Instance.CollaborationDocument.Save(version, disableChecksumTest || SystemParameters.Instance.DisableDocumentChecksumTest);
                    retryCount = TwelveServiceLayer.Instance.ChecksumCheckRetry;
                    if (CheckCancellation()) return false;
                    OnSynchronisationStatusChanged(SynchronisationStatus.Step);
                    Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadCollaborationDocument", "Got Collaboration Document");
                }
                catch (ChecksumCheckException ex)
                {
                    retryCount--;
                    if (retryCount <= 0)
                    {
                        disableChecksumTest = true;
                        Logger.Instance.Log(Level.Error, "Synchronisation.DownloadCollaborationDocument", ex, "Checksum check error while sync. Received Checksum: '{0}'. Calculated: '{1}'. Ignoring...", ex.ReceivedChecksum, ex.CalculatedChecksum);
                    }
                    else Logger.Instance.Log(Level.Error, "Synchronisation.DownloadCollaborationDocument", ex, "Checksum check error while sync. Received Checksum: '{0}'. Calculated: '{1}'. Retrying...", ex.ReceivedChecksum, ex.CalculatedChecksum);
                    cont = true;
                    TwelveDataLayer.Instance.SaveChanges();
                }
            } while (cont);
            // Run once after all batches, so the recalculation sees every downloaded document.
            TwelveDataLayer.Instance.CalculateCollaborationDocuments(false, true);
            CollaborationDocumentType.Refresh();
            return true;
        }

        /// <summary>
        /// Sends each queued collaboration item. The entry's ObjectType picks the request:
        /// "SignatureDocument" and "TaskDocument" have their own service calls, and anything else,
        /// "Collaboration" included, goes to WriteCollaborationDocument. A reply of "Fail" flags
        /// entry and document with a transmission error and keeps the entry; any other reply clears
        /// the flags, stamps SyncBackDate and removes the entry.
        /// </summary>
        private bool WriteCollaborationDocument(Version version)
        {
            Logger.Instance.Log(Level.Verbose, "Synchronisation.WriteCollaborationDocument", "Writing Collaboration Document");
            OnSynchronisationStatusChanged(SynchronisationStatus.Message, "Writing Collaboration Document");
            // Set to -1 before the queue is walked; NextCollaborationQueue is read on every pass
            // and the loop ends when it returns null.
            TwelveDataLayer.Instance.LastCollaborationQueueId = -1;

            bool cont;
            do
            {
                CollaborationQueue queue = TwelveDataLayer.Instance.NextCollaborationQueue;
                cont = queue != null;

                if (queue != null)
                {
                    // Stays null in the default branch when no collaboration document has the
                    // queued id; the result handling then skips every document update.
                    SynchronizableDocumentBase doc = null;
                    AcknowledgeType result;
                    switch (queue.ObjectType)
                    {
                        case "SignatureDocument":
                            Logger.Instance.Log(Level.Verbose, "Synchronisation.WriteCollaborationDocument", "Writing Signature Document");
                            SignatureDocumentType signatureDocumentType = new SignatureDocumentType { GotItem = true, IsValid = true };
                            // First throws InvalidOperationException when no signature document
                            // has the queued id, and the run then ends through WorkerRun's general
                            // catch.
                            doc = signatureDocumentType.Items.First(d => d.Id == queue.IdCollaborationDocument);
                            signatureDocumentType.SignatureDocumentId = doc.Id;

                            signatureDocumentType.Operation = queue.Operation;
                            // Merge rule used in all three branches: initial annotations are
                            // merged only when there are no current annotations, and current
                            // annotations are merged whenever present. So a document with both
                            // sends only its current annotations, one with neither sends the plain
                            // PDF, and without a blob no DocumentBlob is sent at all.
                            if (doc.BaseDocumentContent.DocumentBlob != null)
                            {
                                var helper = new PdfNetHelper();
                                // The using declaration disposes the PDF at the end of this if
                                // block, after SaveAsBase64String has produced the string.
                                using var pdfDoc = helper.GetPdfDoc(doc.BaseDocumentContent.DocumentBlob);
                                if (doc.BaseDocumentContent.InitialAnnotationData != null && doc.BaseDocumentContent.InitialAnnotationData.Length > 0)
                                {
                                    if (doc.BaseDocumentContent.AnnotationData == null || doc.BaseDocumentContent.AnnotationData.Length == 0)
                                    {
                                        helper.MergeFdf(pdfDoc, doc.BaseDocumentContent.InitialAnnotationData);
                                    }
                                }
                                if (doc.BaseDocumentContent.AnnotationData != null && doc.BaseDocumentContent.AnnotationData.Length > 0)
                                {
                                    helper.MergeFdf(pdfDoc, doc.BaseDocumentContent.AnnotationData);
                                }
                                signatureDocumentType.DocumentBlob = helper.SaveAsBase64String(pdfDoc);
                            }
                            result = TwelveServiceLayer.Instance.WriteSignatureDocument(signatureDocumentType);
                            Logger.Instance.Log(Level.Verbose, "Synchronisation.WriteCollaborationDocument", "Wrote Signature Document");
                            break;
                        case "TaskDocument":
                            Logger.Instance.Log(Level.Verbose, "Synchronisation.WriteCollaborationDocument", "Writing Task Document");
                            TaskDocumentType taskDocumentType = new TaskDocumentType { GotItem = true, IsValid = true };
                            // First throws here too when the task document is missing, ending the
                            // run.
                            doc = taskDocumentType.Items.First(d => d.Id == queue.IdCollaborationDocument);
                            taskDocumentType.TaskDocumentId = doc.Id;

                            taskDocumentType.Operation = queue.Operation;
                            if (doc.BaseDocumentContent.DocumentBlob != null)
                            {
                                var helper = new PdfNetHelper();
                                using var pdfDoc = helper.GetPdfDoc(doc.BaseDocumentContent.DocumentBlob);
                                if (doc.BaseDocumentContent.InitialAnnotationData != null && doc.BaseDocumentContent.InitialAnnotationData.Length > 0)
                                {
                                    if (doc.BaseDocumentContent.AnnotationData == null || doc.BaseDocumentContent.AnnotationData.Length == 0)
                                    {
                                        helper.MergeFdf(pdfDoc, doc.BaseDocumentContent.InitialAnnotationData);
                                    }
                                }
                                if (doc.BaseDocumentContent.AnnotationData != null && doc.BaseDocumentContent.AnnotationData.Length > 0)
                                {
                                    helper.MergeFdf(pdfDoc, doc.BaseDocumentContent.AnnotationData);
                                }
                                taskDocumentType.DocumentBlob = helper.SaveAsBase64String(pdfDoc);
                            }
                            result = TwelveServiceLayer.Instance.WriteTaskDocument(taskDocumentType);
                            Logger.Instance.Log(Level.Verbose, "Synchronisation.WriteCollaborationDocument", "Wrote Task Document");
                            break;
                        default:
                            Logger.Instance.Log(Level.Verbose, "Synchronisation.WriteCollaborationDocument", "Writing Collaboration Document");
                            CollaborationDocumentType collaborationDocumentType = new CollaborationDocumentType { GotItem = true, IsValid = true };
                            // FirstOrDefault: with no matching document the request still goes
                            // out, carrying only operation, recipients and sender.
                            CollaborationDocument document = collaborationDocumentType.Items.FirstOrDefault(d => d.Id == queue.IdCollaborationDocument);
                            if (document != null)
                            {
                                doc = document;
                                if (doc.BaseDocumentContent.DocumentBlob != null)
                                {
                                    var helper = new PdfNetHelper();
                                    using var pdfDoc = helper.GetPdfDoc(doc.BaseDocumentContent.DocumentBlob);
                                    if (doc.BaseDocumentContent.InitialAnnotationData != null && doc.BaseDocumentContent.InitialAnnotationData.Length > 0)
                                    {
                                        if (doc.BaseDocumentContent.AnnotationData == null || doc.BaseDocumentContent.AnnotationData.Length == 0)
                                        {
                                            helper.MergeFdf(pdfDoc, doc.BaseDocumentContent.InitialAnnotationData);
                                        }
                                    }
                                    if (doc.BaseDocumentContent.AnnotationData != null && doc.BaseDocumentContent.AnnotationData.Length > 0)
                                    {
                                        helper.MergeFdf(pdfDoc, doc.BaseDocumentContent.AnnotationData);
                                    }
                                    collaborationDocumentType.DocumentBlob = helper.SaveAsBase64String(pdfDoc);
                                }
                                collaborationDocumentType.CollaborationGUID = document.CollaborationGuid;
                                collaborationDocumentType.Comment = document.Comment;
                                collaborationDocumentType.DocumentName = document.Title;
                                collaborationDocumentType.PhysicalType = document.PhysicalType;
                                collaborationDocumentType.Title = document.Title;
                            }
                            collaborationDocumentType.Operation = queue.Operation;
                            // Passed through unchanged; it holds the "id;guid" pairs that are
                            // parsed after a successful write below.
                            collaborationDocumentType.RecipientPersonIds = queue.PersonIdGuid;
                            // PersonId is nullable; when it is null, ToString gives an empty
                            // string, and that is what is sent.
                            collaborationDocumentType.SenderPersonId = CurrentUser.Instance.PersonId.ToString();
                            result = TwelveServiceLayer.Instance.WriteCollaborationDocument(collaborationDocumentType);
                            Logger.Instance.Log(Level.Verbose, "Synchronisation.WriteCollaborationDocument", "Wrote Collaboration Document");
                            break;
                    }

                    // Only the exact value "Fail" takes this branch; every other Operation takes
                    // the success branch below.
                    if (result.Operation == "Fail")
                    {
                        // The entry stays queued with TransmissionError set, and the document is
                        // flagged and marked unread.
                        queue.TransmissionError = true;
                        if (doc != null)
                        {
                            doc.TransmissionError = true;
                            doc.IsRead = false;
                        }
                        TwelveDataLayer.Instance.SaveChanges();
                        Logger.Instance.Log(Level.Verbose, "Synchronisation.WriteCollaborationDocument", "Status Fail");
                    }
                    else
                    {
                        queue.TransmissionError = false;
                        if (doc != null)
                        {
                            doc.TransmissionError = false;
                            doc.NeedsSendBack = false;
                            doc.IsRead = false;
                            // Stamped with local time.
                            doc.SyncBackDate = DateTime.Now;
                        }
                        TwelveDataLayer.Instance.SaveChanges();
                        if (doc != null)
                        {
                            // Auto-delete covers only signature and task documents; their removal
                            // is committed by the SaveChanges that follows the removal of the
                            // queue entry.
                            if (queue.IsAutoDeleteOnSuccess)
                            {
                                switch (queue.ObjectType)
                                {
                                    case "SignatureDocument":
                                        TwelveDataLayer.Instance.SignatureDocumentsSet.Remove((SignatureDocument)doc);
                                        Logger.Instance.Log(Level.Verbose, "Synchronisation.WriteCollaborationDocument", "Auto Deleted");
                                        break;
                                    case "TaskDocument":
                                        TwelveDataLayer.Instance.TaskDocumentsSet.Remove((TaskDocument)doc);
                                        Logger.Instance.Log(Level.Verbose, "Synchronisation.WriteCollaborationDocument", "Auto Deleted");
                                        break;
                                }
                            }

                            if (queue.ObjectType == "Collaboration")
                            {
                                // Recipients are "id;guid" pairs separated by commas:
                                // "12;a1,15;b2" stamps SyncDate on collaborations with guid "a1"
                                // for recipient 12 and "b2" for recipient 15. A pair without ';'
                                // throws IndexOutOfRangeException, and a non-numeric id throws
                                // FormatException; either ends the run.
                                foreach (string personIdGuid in queue.PersonIdGuid.Split(','))
                                {
                                    string[] parts = personIdGuid.Split(';');
                                    string guid = parts[1];
                                    int recipient = Int32.Parse(parts[0]);
                                    TwelveDataLayer.Instance.CollaborationsSet.Where(
                                        c => c.CollaborationGuid == guid && c.IdRecipientPerson == recipient).ToList().
                                        ForEach(c => { c.SyncDate = DateTime.Now; });
                                    TwelveDataLayer.Instance.SaveChanges();
                                }
                            }
                        }

                        // The entry is removed only after a non-"Fail" reply.
                        TwelveDataLayer.Instance.CollaborationQueuesSet.Remove(queue);
                        TwelveDataLayer.Instance.SaveChanges();
                    }
                }

                // Checked after every entry and on the final pass that found none.
                if (CheckCancellation()) return false;
                OnSynchronisationStatusChanged(SynchronisationStatus.Step);
            } while (cont);

            // Views are notified only when the queue was walked to the end.
            TwelveDataLayer.Instance.OnPropertyChanged("OrderedSignatureDocuments");
            TwelveDataLayer.Instance.OnPropertyChanged("UnreadSignatureDocuments");
            TwelveDataLayer.Instance.OnPropertyChanged("OrderedTaskDocuments");
            TwelveDataLayer.Instance.OnPropertyChanged("UnreadTaskDocuments");
            TwelveDataLayer.Instance.OnPropertyChanged("OrderedCollaborationDocuments");
            TwelveDataLayer.Instance.OnPropertyChanged("UnreadCollaborationDocuments");
            return true;
        }

        /// <summary>
        /// Writes every agenda flagged HasChanges. Cancellation is checked once, before the list is
        /// built, not between agendas; an exception from one agenda is rethrown and ends the run,
        /// and agendas not yet written keep their flag for the next sync.
        /// </summary>
        private bool WriteAgendaType()
        {
            Logger.Instance.Log(Level.Verbose, "Synchronisation.WriteAgendaType", "Writing Agenda Type");
            OnSynchronisationStatusChanged(SynchronisationStatus.Running, "Writing Agenda Type");
            if (CheckCancellation()) return false;
            // ToList runs the query before any write, since each successful write clears
            // HasChanges and saves.
            var agendas = TwelveDataLayer.Instance.AgendasSet.Where(agenda => agenda.HasChanges).ToList();
            if(agendas != null && agendas.Any())
            {
                agendas.ForEach(WriteAgendaType);
            }
            OnSynchronisationStatusChanged(SynchronisationStatus.Continue);
            return true;
        }

        /// <summary>
        /// Collects changed personal documents across all agendas and writes each one; as in
        /// WriteAgendaType, cancellation is checked only before starting, and a write exception
        /// ends the run.
        /// </summary>
        private bool WriteAgendaPersonalDocument()
        {
            Logger.Instance.Log(Level.Verbose, "Synchronisation.WriteAgendaPersonalDocument", "Writing Agenda Personal Document");
            OnSynchronisationStatusChanged(SynchronisationStatus.Running, "Writing Agenda Personal Document");
            if (CheckCancellation()) return false;
            var agendaPersonalDocuments = TwelveDataLayer.Instance.AgendasSet
                .SelectMany(agenda => agenda.AgendaPersonDocumentType.Where(p => p.HasChanges)).ToList();

            if (agendaPersonalDocuments != null && agendaPersonalDocuments.Count > 0)
            {
                agendaPersonalDocuments.ForEach(agendaPersonDocument=>WriteAgendaPersonDocumentType(agendaPersonDocument));
            }
            
            OnSynchronisationStatusChanged(SynchronisationStatus.Continue);
            return true;
        }

        /// <summary>
        /// Sends changed annotations from seven sets, each with its own KindOfDocument code: 0
        /// documents, 1 personal files, 2 information documents, 3 polls, 4 signature documents, 5
        /// task documents, 6 collaboration documents. Only entries with AnnotationChanged true and
        /// non-null AnnotationData are sent. Cancellation is checked between sets, so a set, once
        /// started, is sent in full.
        /// </summary>
        private bool WriteAnnotations()
        {
            Logger.Instance.Log(Level.Verbose, "Synchronisation.WriteAnnotations", "Writing Annotations");
            OnSynchronisationStatusChanged(SynchronisationStatus.Running, "Writing Annotations");
            TwelveDataLayer.Instance.DocumentsSet.Where(d => d.DocumentContent.AnnotationChanged == true && d.DocumentContent.AnnotationData != null).ToList().ForEach(d => WriteAnnotations(d, 0));
            if (CheckCancellation()) return false;
            TwelveDataLayer.Instance.MyFilesSet.Where(d => d.MyFileContent.AnnotationChanged == true && d.MyFileContent.AnnotationData != null).ToList().ForEach(d => WriteAnnotations(d, 1));
            if (CheckCancellation()) return false;
            TwelveDataLayer.Instance.InformationDocumentsSet.Where(d => d.InformationDocumentContent.AnnotationChanged == true && d.InformationDocumentContent.AnnotationData != null).ToList().ForEach(d => WriteAnnotations(d, 2));
            if (CheckCancellation()) return false;
            TwelveDataLayer.Instance.PollsSet.Where(d => d.PollContent.AnnotationChanged == true && d.PollContent.AnnotationData != null).ToList().ForEach(d => WriteAnnotations(d, 3));
            if (CheckCancellation()) return false;
            TwelveDataLayer.Instance.SignatureDocumentsSet.Where(d => d.SignatureDocumentContent.AnnotationChanged == true && d.SignatureDocumentContent.AnnotationData != null).ToList().ForEach(d => WriteAnnotations(d, 4));
            if (CheckCancellation()) return false;
            TwelveDataLayer.Instance.TaskDocumentsSet.Where(d => d.TaskDocumentContent.AnnotationChanged == true && d.TaskDocumentContent.AnnotationData != null).ToList().ForEach(d => WriteAnnotations(d, 5));
            if (CheckCancellation()) return false;
            TwelveDataLayer.Instance.CollaborationDocumentsSet.Where(d => d.CollaborationDocumentContent.AnnotationChanged == true && d.CollaborationDocumentContent.AnnotationData != null).ToList().ForEach(d => WriteAnnotations(d, 6));
            if (CheckCancellation()) return false;            
            OnSynchronisationStatusChanged(SynchronisationStatus.Continue);
            return true;
        }

        /// <summary>
        /// Sends one agenda's notes and, with the meeting-minutes license, its minutes and vote
        /// results; without that license those three fields are sent as null. HasChanges is cleared
        /// only on a "Success" reply, so any other reply leaves the agenda to be sent again next
        /// sync.
        /// </summary>
        private void WriteAgendaType(Agenda agenda)
        {
            Logger.Instance.Log(Level.Verbose, "Synchronisation.WriteAgendaType", "Writing an Agenda");
            try
            {
                // An agenda without a server AgendaId is logged and its HasChanges flag cleared,
                // so it is not picked up again.
                if (!agenda.AgendaId.HasValue)
                {
                    Logger.Instance.Log(Level.Error, "Synchronisation.WriteAgendaType", string.Format("The agenda '{0}' does not have an external agenda id", agenda.Title));
                    agenda.HasChanges = false;
                    TwelveDataLayer.Instance.SaveChanges();
                    return;
                }
                AgendaType agendaType = new AgendaType
                {
                    PreVoteResult = LicensingService.LicenseMeetingMinutes ? agenda.PreVoteResult : null,
                    PostVoteResult = LicensingService.LicenseMeetingMinutes ? agenda.PostVoteResult : null,
                    AgendaId = agenda.AgendaId.Value,
                    Minutes = LicensingService.LicenseMeetingMinutes ? agenda.Minutes : null,
                    AgendaNotes = agenda.AgendaNotes
                };
                if (TwelveServiceLayer.Instance.WriteAgendaType(agendaType).Operation.Equals(SuccessOperation))
                {
                    agenda.HasChanges = false;
                    TwelveDataLayer.Instance.SaveChanges();
                }
                else
                {
                    Logger.Instance.Log(Level.Verbose, "Synchronisation.WriteAgendaPersonDocumentType", "Status Fail");
                }

            }
            catch (Exception ex)
            {
                // Logged with the agenda title and rethrown, which stops the agenda list and ends
                // the run with an Error status.
                Logger.Instance.Log(Level.Error, "Synchronisation.WriteAgendaType", ex, string.Format("The agenda '{0}' has an error", agenda.Title));
                throw;
            }
        }

        /// <summary>
        /// Sends one agenda personal document for the current user. AgendaId and
        /// CurrentUser.PersonId must have values and DocumentBlob must be non-null, otherwise
        /// building the request throws; the exception is logged and rethrown. The parameter type is
        /// qualified because the service reference has a type of the same name.
        /// </summary>
        private void WriteAgendaPersonDocumentType(Data.TwelveEntity.AgendaPersonDocumentType doc)
        {
            Logger.Instance.Log(Level.Verbose, "Synchronisation.WriteAgendaPersonDocumentType", "Writing an Agenda Person Document");
            try
            {
                // Operation is "update" when the local Id is positive and "insert" otherwise.
                var agendaPersonDocumentType = new TwelveServiceReference.AgendaPersonDocumentType
                    {
                        AgendaId = doc.AgendaId.Value,
                        DocumentBlob = Convert.ToBase64String(doc.DocumentBlob),
                        DocumentGuid = doc.DocumentGuid,
                        DocumentName = doc.DocumentName,
                        GotItem = true,
                        PersonId = CurrentUser.Instance.PersonId.Value,
                        PhysicalType = doc.PhysicalType,
                        Title = doc.DisplayDocumentName,
                        Operation = doc.Id>0 ? "update" : "insert"
                    };
                AcknowledgeType result = TwelveServiceLayer.Instance.WriteAgendaPersonDocumentType(agendaPersonDocumentType);
                if (result.Operation.Equals(SuccessOperation))
                {
                    // The server's Id replaces the local one, so a later change to this document
                    // is sent as "update" rather than "insert".
                    doc.Id = result.Id;
                    doc.HasChanges = false;
                    TwelveDataLayer.Instance.SaveChanges();
                }else
                {
                    Logger.Instance.Log(Level.Verbose, "Synchronisation.WriteAgendaPersonDocumentType", "Status Fail");
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(Level.Error, "Synchronisation.WriteAgendaPersonDocumentType", ex, string.Format("An agenda Person Document '{0}' has an error",doc.DocumentName));
                throw;                
            }
        }

        /// <summary>
        /// Sends the document's annotation data Base64-encoded, with its id and kind code; the
        /// callers select only entries whose AnnotationData is not null. A SaveResult of 0 counts
        /// as success and clears AnnotationChanged; any other value leaves it set, so the
        /// annotations are sent again next time.
        /// </summary>
        private void WriteAnnotations(DocumentBase document, int kind)
        {
            AnnotationType annotationType = new AnnotationType { AnnotationBlob = Convert.ToBase64String(document.BaseDocumentContent.AnnotationData), DocumentId = document.Id, KindOfDocument = kind };
            var result = TwelveServiceLayer.Instance.WriteAnnotation(annotationType);
            if (result.SaveResult == 0)
            {
                document.BaseDocumentContent.AnnotationChanged = false;
                TwelveDataLayer.Instance.SaveChanges();
            }
        }

        /// <summary>
        /// Sends local votes that have a decision and were never transferred, or whose last
        /// transfer predates the decision: transferred at 10:00 and changed at 10:05 means it is
        /// sent again. A comparison with a null date is false, so a vote without a DecisionDate is
        /// never selected. One Step is raised after all votes, not per vote.
        /// </summary>
        private bool WritePollVotes()
        {
            Logger.Instance.Log(Level.Verbose, "Synchronisation.WritePollVotes", "Writing Poll Votes");
            OnSynchronisationStatusChanged(SynchronisationStatus.Message, "Writing Poll Votes");
            foreach (var pollVote in TwelveDataLayer.Instance.PollVotesSet.Where(v => (v.TransferDate == null && v.DecisionDate != null) || v.TransferDate < v.DecisionDate))
            {
                Logger.Instance.Log(Level.Verbose, "Synchronisation.WritePollVotes", "Writing Poll Vote");
                // The same timestamp goes to the server and into the local TransferDate, so only a
                // later local decision makes the vote eligible again.
                DateTime now = DateTime.Now;
                var result = TwelveServiceLayer.Instance.WritePollVote(new PollVoteType
                {
                    PersonId = pollVote.IdPerson,
                    PollItemId = pollVote.IdPollItem,
                    PollId = pollVote.IdPoll,
                    Decision = pollVote.Decision,
                    DecisionDate = pollVote.DecisionDate.Value,
                    Comment = pollVote.Comment,
                    TransferDate = now
                });
                // On failure TransferDate is left unchanged, so the vote is selected again next
                // sync.
                if (result.Operation != SuccessOperation) Logger.Instance.Log(Level.Verbose, "Synchronisation.WritePollVotes", "Status Fail");
                else
                {
                    // The server's id for the vote is kept in SpId.
                    pollVote.SpId = result.Id;
                    pollVote.TransferDate = now;
                    TwelveDataLayer.Instance.SaveChanges();
                }
                Logger.Instance.Log(Level.Verbose, "Synchronisation.WritePollVotes", "Wrote Poll Vote");
                if (CheckCancellation()) return false;
            }
            // Local results are recalculated even when some votes failed to send.
            TwelveDataLayer.Instance.CalculatePollVotes();
            OnSynchronisationStatusChanged(SynchronisationStatus.Step);
            return true;
        }

        /// <summary>
        /// Same batch loop for task categories; runs before any task is written in the full sync.
        /// </summary>
        private bool DownloadProjectTaskCategory(Version version)
        {
            OnSynchronisationStatusChanged(SynchronisationStatus.Message, "Downloading Project Task Category");
            Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadProjectTaskCategory", "Downloading Project Task Category");
            bool cont;
            do
            {
                cont = TwelveServiceLayer.Instance.ProjectTaskCategory.Save(version);
                if (CheckCancellation()) return false;
                OnSynchronisationStatusChanged(SynchronisationStatus.Step);
                Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadProjectTaskCategory", "Got Project Task Category");
            } while (cont);
            ProjectTaskCategoryType.Refresh();
            return true;
        }

        /// <summary>
        /// Same batch loop for project tasks, run after local task changes were written.
        /// </summary>
        private bool DownloadProjectTask(Version version)
        {
            OnSynchronisationStatusChanged(SynchronisationStatus.Message, "Downloading Project Task");
            Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadProjectTask", "Downloading Project Task");
            bool cont;
            do
            {
                cont = TwelveServiceLayer.Instance.ProjectTask.Save(version);
                if (CheckCancellation()) return false;
                OnSynchronisationStatusChanged(SynchronisationStatus.Step);
                Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadProjectTask", "Got Project Task");
            } while (cont);
            ProjectTaskType.Refresh();
            return true;
        }

        /// <summary>
        /// Writes each task flagged Changed; cancellation is checked only after the whole list, and
        /// the type is refreshed once at the end.
        /// </summary>
        private bool WriteProjectTask(Version version)
        {
            OnSynchronisationStatusChanged(SynchronisationStatus.Running, "Writing Project Tasks");
            Logger.Instance.Log(Level.Verbose, "Synchronisation.WriteProjectTask", "Writing Project Tasks");
            TwelveDataLayer.Instance.ProjectTasksSet.Where(t => t.Changed).ToList().ForEach(WriteProjectTask);
            if (CheckCancellation()) return false;
            OnSynchronisationStatusChanged(SynchronisationStatus.Continue);
            Logger.Instance.Log(Level.Verbose, "Synchronisation.WriteProjectTask", "Project Tasks written");
            ProjectTaskType.Refresh();
            return true;
        }

        /// <summary>
        /// Operation is "delete" for a Deleted task, "insert" when it has no WebServiceId yet and
        /// "update" otherwise; ProjectTaskId is the server id when known, else the local Id.
        /// Missing start and due dates go out as DateTime.MinValue and a missing view date as the
        /// current time. AssignedToPersonIds joins the assigned ids of the task's statuses,
        /// skipping nulls: 4, null and 9 give "4,9".
        /// </summary>
        private void WriteProjectTask(ProjectTask task)
        {
            var projectTaskType = new ProjectTaskType
                                      {
                                          AssignedToPersonIds = String.Join(",", task.ProjectTaskPersonStatus.Where(i => i.IdAssignedToPerson != null).Select(i => i.IdAssignedToPerson.Value)),
                                          Description = task.Description,
                                          DueDate = task.DueDate ?? DateTime.MinValue,
                                          GotItem = true,
                                          MeetingId = task.IdMeeting,
                                          Operation = task.Deleted ? "delete" : task.WebServiceId == null ? "insert" : "update",
                                          Priority = task.Priority,
                                          ProjectTaskCategoryId = task.IdProjectTaskCategory,
                                          ProjectTaskCommitteeOwnerID = task.IdProjectTaskCommitteeOwner,
                                          ProjectTaskCommitteeRelatedID = task.IdProjectTaskCommitteeRelated,
                                          ProjectTaskGUID = task.ProjectTaskGuid,
                                          ProjectTaskId = task.WebServiceId ?? task.Id,
                                          ProjectTaskInitiatorId = task.IdProjectTaskInitiator,
                                          StartDate = task.StartDate ?? DateTime.MinValue,
                                          Status = task.Status,
                                          Title = task.Title,
                                          ViewDate = task.ViewDate ?? DateTime.Now,
                                          IsValid = true
                                      };

            AcknowledgeType result = TwelveServiceLayer.Instance.WriteProjectTask(projectTaskType);
            // Any Operation other than "Error" counts as accepted: the server id is stored and
            // Changed cleared, and a "delete" reply also removes the task locally. After "Error",
            // Changed stays set and the task is sent again next sync.
            if (result.Operation != "Error")
            {
                task.WebServiceId = result.Id;
                task.Changed = false;
                if (result.Operation == "delete")
                {
                    TwelveDataLayer.Instance.ProjectTasksSet.Remove(task);
                }
                TwelveDataLayer.Instance.SaveChanges();
            }
        }

        /// <summary>
        /// Same batch loop for task documents, run after local document changes were written.
        /// </summary>
        private bool DownloadProjectTaskDocument(Version version)
        {
            OnSynchronisationStatusChanged(SynchronisationStatus.Message, "Downloading Project Task Document");
            Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadProjectTaskDocument", "Downloading Project Task Document");
            bool cont;
            do
            {
                cont = TwelveServiceLayer.Instance.ProjectTaskDocument.Save(version);
                if (CheckCancellation()) return false;
                OnSynchronisationStatusChanged(SynchronisationStatus.Step);
                Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadProjectTaskDocument", "Got Project Task Document");
            } while (cont);
            ProjectTaskDocumentType.Refresh();
            return true;
        }

        /// <summary>
        /// Writes each task document flagged Changed; cancellation is checked only after the whole
        /// list.
        /// </summary>
        private bool WriteProjectTaskDocument(Version version)
        {
            OnSynchronisationStatusChanged(SynchronisationStatus.Running, "Writing Project Task Documents");
            Logger.Instance.Log(Level.Verbose, "Synchronisation.WriteProjectTaskDocument", "Writing Project Task Documents");
            TwelveDataLayer.Instance.ProjectTaskDocumentsSet.Where(t => t.Changed).ToList().ForEach(WriteProjectTaskDocument);
            if (CheckCancellation()) return false;
            OnSynchronisationStatusChanged(SynchronisationStatus.Continue);
            Logger.Instance.Log(Level.Verbose, "Synchronisation.WriteProjectTaskDocument", "Project Task Documents written");
            ProjectTaskDocumentType.Refresh();
            return true;
        }

        /// <summary>
        /// Built like the task request: delete, insert or update from Deleted and WebServiceId, the
        /// server id when known, and the parent task's server id when it has one, else its local
        /// id. A missing ViewDate is sent as DateTime.MinValue.
        /// </summary>
        private void WriteProjectTaskDocument(ProjectTaskDocument taskDocument)
        {
            ProjectTaskDocumentType projectTaskDocumentType = new ProjectTaskDocumentType
                                                                {
                                                                    DocumentGUID = taskDocument.DocumentGuid,
                                                                    FileName = taskDocument.FileName,
                                                                    GotItem = true,
                                                                    IsValid = true,
                                                                    Operation = taskDocument.Deleted ? "delete" : taskDocument.WebServiceId == null ? "insert" : "update",
                                                                    PhysicalType = taskDocument.PhysicalType,
                                                                    ProjectTaskDocumentId = taskDocument.WebServiceId ?? taskDocument.Id,
                                                                    ProjectTaskGUID = taskDocument.ProjectTaskGuid,
                                                                    Title = taskDocument.Title,
                                                                    UploadByPersonId = taskDocument.IdUploadByPerson,
                                                                    UploadDate = taskDocument.UploadDate,
                                                                    ViewDate = taskDocument.ViewDate ?? DateTime.MinValue,
                                                                    ProjectTaskId = taskDocument.ProjectTask.WebServiceId ?? taskDocument.IdProjectTask
                                                                };

            // Deleted documents are sent without content. A ".pdf" type, matched
            // case-insensitively, is sent with annotations merged by the same rule as in
            // WriteCollaborationDocument; any other type sends the stored bytes Base64-encoded.
            // PhysicalType must be non-null here.
            if (!taskDocument.Deleted)
            {
                if (taskDocument.PhysicalType.ToLower() == ".pdf")
                {
                    var helper = new PdfNetHelper();
                    using var pdfDoc = helper.GetPdfDoc(taskDocument.BaseDocumentContent.DocumentBlob);
                    if (taskDocument.BaseDocumentContent.InitialAnnotationData != null && taskDocument.BaseDocumentContent.InitialAnnotationData.Length > 0)
                    {
                        if (taskDocument.BaseDocumentContent.AnnotationData == null || taskDocument.BaseDocumentContent.AnnotationData.Length == 0)
                        {
                            helper.MergeFdf(pdfDoc, taskDocument.BaseDocumentContent.InitialAnnotationData);
                        }
                    }
                    if (taskDocument.BaseDocumentContent.AnnotationData != null && taskDocument.BaseDocumentContent.AnnotationData.Length > 0)
                    {
                        helper.MergeFdf(pdfDoc, taskDocument.BaseDocumentContent.AnnotationData);
                    }
                    projectTaskDocumentType.DocumentBlob = helper.SaveAsBase64String(pdfDoc);
                }
                else
                    projectTaskDocumentType.DocumentBlob = Convert.ToBase64String(taskDocument.ProjectTaskDocumentContent.DocumentBlob);
            }
            AcknowledgeType result = TwelveServiceLayer.Instance.WriteProjectTaskDocument(projectTaskDocumentType);
            // Same result rule as for tasks: anything but "Error" stores the server id and clears
            // Changed, and "delete" also removes the document locally.
            if (result.Operation != "Error")
            {
                taskDocument.WebServiceId = result.Id;
                taskDocument.Changed = false;
                if (result.Operation == "delete")
                {
                    TwelveDataLayer.Instance.ProjectTaskDocumentsSet.Remove(taskDocument);
                }
                TwelveDataLayer.Instance.SaveChanges();
            }
        }

        /// <summary>
        /// Same batch loop for person statuses, run after local status changes were written.
        /// </summary>
        private bool DownloadProjectTaskPersonStatus(Version version)
        {
            OnSynchronisationStatusChanged(SynchronisationStatus.Message, "Downloading Project Task Person Status");
            Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadProjectTaskPersonStatus", "Downloading Project Task Person Status");
            bool cont;
            do
            {
                cont = TwelveServiceLayer.Instance.ProjectTaskPersonStatus.Save(version);
                if (CheckCancellation()) return false;
                OnSynchronisationStatusChanged(SynchronisationStatus.Step);
                Logger.Instance.Log(Level.Verbose, "Synchronisation.DownloadProjectTaskPersonStatus", "Got Project Task Person Status");
            } while (cont);
            ProjectTaskPersonStatusType.Refresh();
            return true;
        }

        /// <summary>
        /// Writes each person status flagged Changed; cancellation is checked only after the whole
        /// list.
        /// </summary>
        private bool WriteProjectTaskPersonStatus(Version version)
        {
            OnSynchronisationStatusChanged(SynchronisationStatus.Running, "Writing Project Task Person Status");
            Logger.Instance.Log(Level.Verbose, "Synchronisation.WriteProjectTaskPersonStatus", "Writing Project Task Person Status");
            TwelveDataLayer.Instance.ProjectTaskPersonStatusSet.Where(t => t.Changed).ToList().ForEach(WriteProjectTaskPersonStatus);
            if (CheckCancellation()) return false;
            OnSynchronisationStatusChanged(SynchronisationStatus.Continue);
            Logger.Instance.Log(Level.Verbose, "Synchronisation.WriteProjectTaskPersonStatus", "Project Task Person Status written");
            ProjectTaskPersonStatusType.Refresh();
            return true;
        }

        private void WriteProjectTaskPersonStatus(ProjectTaskPersonStatus taskPersonStatus)
        {
            // Operation is only ever "delete" or "insert"; a changed status that the server
            // already knows is sent as "insert" with its server id in ProjectTaskPersonStatusId.
            // AssignedToPersonId is sent as text, or null when no person is assigned.
            AcknowledgeType result = TwelveServiceLayer.Instance.WriteProjectTaskPersonStatus(
                new ProjectTaskPersonStatusType
                    {
                        AssignedToPersonId = taskPersonStatus.IdAssignedToPerson != null ? taskPersonStatus.IdAssignedToPerson.ToString() : null,
                        GotItem = true,
                        IsValid = true,
                        Operation = taskPersonStatus.Deleted ? "delete" : "insert",
                        ProjectTaskCommitteeOwnerID = taskPersonStatus.IdProjectTaskCommitteeOwner,
                        ProjectTaskCommitteeRelatedID = taskPersonStatus.IdProjectTaskCommitteeRelated,
                        ProjectTaskGUID = taskPersonStatus.ProjectTaskGuid,
                        ProjectTaskId = taskPersonStatus.ProjectTask.WebServiceId ?? taskPersonStatus.IdProjectTask,
                        ProjectTaskInitiatorId = taskPersonStatus.IdProjectTaskInitiator,
                        ReceivedDate = taskPersonStatus.ReceivedDate,
                        ReturnedDate = taskPersonStatus.ReturnedDate,
                        Status = taskPersonStatus.Status,
                        Title = taskPersonStatus.Title,
                        ProjectTaskPersonStatusId = taskPersonStatus.WebServiceId ?? taskPersonStatus.Id
                    });
            // Same result rule as for tasks and task documents.
            if (result.Operation != "Error")
            {
                taskPersonStatus.WebServiceId = result.Id;
                taskPersonStatus.Changed = false;
                if (result.Operation == "delete")
                {
                    TwelveDataLayer.Instance.ProjectTaskPersonStatusSet.Remove(taskPersonStatus);
                }
                TwelveDataLayer.Instance.SaveChanges();
            }
        }

        /// <summary>
        /// Sends read dates for personal files, documents and polls in that order, checking
        /// cancellation between them. Returns true after the poll step, since failures for single
        /// polls are logged inside SyncPollReadDate and do not stop the run.
        /// </summary>
        private bool SyncReadDate(Version version)
        {
            Logger.Instance.Log(Level.Verbose, "Synchronisation.SyncReadDate", "Synchronizing Read Dates");
            OnSynchronisationStatusChanged(SynchronisationStatus.Message, "Synchronizing Read Dates");
            SyncMyFileReadDate(version);
            if (CheckCancellation()) return false;
            SyncDocumentReadDate(version);
            if (CheckCancellation()) return false;
            SyncPollReadDate();
            return true;
        }

        private void SyncMyFileReadDate(Version version)
        {
            // A single Save call with no batch loop, followed by one Step whatever it transfers.
            TwelveServiceLayer.Instance.MyFilesReadDate.Save(version);
            OnSynchronisationStatusChanged(SynchronisationStatus.Step);
            Logger.Instance.Log(Level.Verbose, "Synchronisation.SyncMyFileReadDate", "Synced Personal File Read Dates");
        }

        private void SyncDocumentReadDate(Version version)
        {
            // Also a single call, followed by one Step.
            TwelveServiceLayer.Instance.DocumentPerson.Save(version);
            OnSynchronisationStatusChanged(SynchronisationStatus.Step);
            Logger.Instance.Log(Level.Verbose, "Synchronisation.SyncDocumentReadDate", "Synced Document Read Dates");
        }

        /// <summary>
        /// Flags document types that belong to a hierarchy by setting IsItemTree: each type with a
        /// positive ParentDocumentType, and each type that is such a parent. Type 7 with parent 3
        /// flags both 7 and 3, while a type with no parent and no children is left alone. Flags are
        /// only set, never cleared. Any exception is logged and swallowed, so this never ends a
        /// run.
        /// </summary>
        private void UpdateDocumentTypeTree()
        {
            Logger.Instance.Log(Level.Verbose, "Synchronisation.UpdateDocumentTypeTree", "Update Documet Type Tree");
            try
            {
                var documentTypes = TwelveDataLayer.Instance.DocumentTypesSet;
                var childTypes = documentTypes.Where(item => item.ParentDocumentType.HasValue && item.ParentDocumentType > 0);
                var parentIds = childTypes.Select(item => item.ParentDocumentType);
                var parentTypes = documentTypes.Where(item => parentIds.Contains(item.Id));
                // Union drops duplicates, and ToList runs the query before the loop changes any
                // entity.
                foreach (Data.TwelveEntity.DocumentType type in childTypes.Union(parentTypes).ToList()) type.IsItemTree = true;
                TwelveDataLayer.Instance.SaveChanges();
                DocumentTypeType.Refresh();
                InformationDocumentType.Refresh();
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(Level.Error, "Synchronisation.UpdateDocumentTypeTree", ex, "Update Documet Type Tree Error: {0}.", ex.Message);
            }
        }

        /// <summary>
        /// Sends the view date of each poll viewed after the service layer's LastCompleteSyncDate,
        /// for CurrentUser.PersonId or, when that is null, the data layer's CurrentPerson. With
        /// both null nothing is sent. Each poll is sent on its own, so a failed call is logged with
        /// the poll id and the loop goes on.
        /// </summary>
        private void SyncPollReadDate()
        {
            if (CurrentUser.Instance.PersonId == null && TwelveDataLayer.Instance.CurrentPerson == null)
            {
                Logger.Instance.Log(Level.Error, "Synchronisation.SyncPollReadDate", "Can't sync Poll Read Dates because Person Id is null.");
                return;
            }
            // The filter keeps only polls with a ViewDate, so the DateTime.Now fallback below
            // never applies to a selected poll.
            foreach (Poll poll in TwelveDataLayer.Instance.PollsSet.Where(p => p.ViewDate != null && p.ViewDate > TwelveServiceLayer.Instance.LastCompleteSyncDate))
            {
                try
                {
                    TwelveServiceLayer.Instance.SetPollReadDate(new PollReadDateType
                    {
                        PollId = poll.Id,
                        PersonId = CurrentUser.Instance.PersonId ?? TwelveDataLayer.Instance.CurrentPerson.Id,
                        ViewDate = poll.ViewDate ?? DateTime.Now
                    });
                }
                catch (Exception ex)
                {
                    Logger.Instance.Log(Level.Error, "Synchronisation.SyncPollReadDate", ex, "Error while sync Poll Read Date. (PollId = {0})", poll.Id);
                }
            }
            OnSynchronisationStatusChanged(SynchronisationStatus.Step);
            Logger.Instance.Log(Level.Verbose, "Synchronisation.SyncPollReadDate", "Synced Poll Read Dates");
        }
        #endregion

        /// <summary>
        /// Raised on the worker thread for every status except Completed, which WorkerCompleted
        /// raises. Data depends on Status as raised here: a message string for Running, Message and
        /// Cancel, the Int32 total for Total, the exception for Error, and null for Step, Continue
        /// and Completed.
        /// </summary>
        public event SynchronisationStatusEventHandler SynchronisationStatusChanged;

        private void OnSynchronisationStatusChanged(SynchronisationStatus status, object data = null)
        {
            // Handlers run synchronously on the raising thread, so a slow handler holds up the
            // sync step that raised the event.
            SynchronisationStatusChanged?.Invoke(this, new SynchronisationStatusEventArgs { Status = status, Data = data });
        }

        /// <summary>
        /// Raised after an HTTP 401 for a user not on single sign-on, carrying the task that was
        /// running.
        /// </summary>
        public event UnauthorizedEventHandler Unauthorized;

        private void OnUnauthorized(Task task)
        {
            Unauthorized?.Invoke(this, new UnauthorizedEventArgs {Task = task});
        }

        /// <summary>
        /// Called by every step. When cancellation is pending it raises the Cancel status and logs,
        /// so the caller only has to return false and WorkerRun sets args.Cancel.
        /// </summary>
        private bool CheckCancellation()
        {
            if (!(_worker.CancellationPending)) return false;
            OnSynchronisationStatusChanged(SynchronisationStatus.Cancel, "Canceled by user");
            Logger.Instance.Log(Level.Verbose, "Synchronisation.CheckCancellation", "Canceled by user");
            return true;
        }

        /// <summary>
        /// Static cleanup: disposes the singleton, then clears it and the cached Identification, so
        /// the next Instance read builds a new worker and host string. A false argument does
        /// nothing.
        /// </summary>
        public static void Dispose(bool dispose)
        {
            if (!dispose) return;
            _instance?.Dispose();
            _instance = null;
            _identification = null;
        }

        /// <summary>
        /// Requests cancellation without waiting for the worker to stop, disposes the worker, then
        /// disposes the service-layer singleton through TwelveServiceLayer.Dispose(true).
        /// </summary>
        public void Dispose()
        {
            if (_worker.IsBusy) _worker.CancelAsync();
            _worker.Dispose();
            TwelveServiceLayer.Dispose(true);
        }

        /// <summary>
        /// Selects which steps WorkerRun runs. All runs every step the licenses and server version
        /// allow; each other value runs only the steps that test for it by name, and Collaboration,
        /// Poll and Annotation also trigger the read-date sync.
        /// </summary>
        private enum Task
        {
            All = 0,
            Collaboration = 1,
            Poll = 2,
            Annotation = 3,
            ProjectTask = 4,
            ProjectTaskDocument = 5,
            AgendaHandWrittenNotes = 6,
            AgendaType = 7
        }
    }
}
