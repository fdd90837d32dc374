/*
 * Keeps four lists for an overview of pending work: signature documents, task documents,
 * collaboration documents and collaboration requests, each copied from the TwelveDataLayer
 * singleton. The constructor loads all four through GetData, and DataPropertyChanged reloads only
 * the list whose Ordered property name arrives, then passes the event on to the base handler. Each
 * load is gated by a SystemParameters flag and logs and swallows any exception. Setters raise
 * change notifications for the list and for the Has and Count values derived from it, which are
 * computed on read rather than stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using com.cyvotro.twelve.Windows.App.Pages;
using com.cyvotro.twelve.Windows.App.Properties;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.Helper;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Utility;

namespace com.cyvotro.twelve.Windows.App.Controls.Overview
{
    /// <summary>
    /// TasksData
    /// </summary>
    public class TasksData : PageBaseData
    {
        #region fields

        /// <summary>
        /// Null until GetSignatureDocuments runs with ShowDigitalSignatures on; the Has and Count
        /// getters treat null as empty.
        /// </summary>
        private List<SignatureDocument> _signatureDocuments;

        /// <summary>
        /// Task and collaboration documents together make up the feedback set counted by
        /// FeedbackDocumentsCount; both stay null while ShowCollaboration is off.
        /// </summary>
        private List<TaskDocument> _taskDocuments;
        private List<CollaborationDocument> _collaborationDocuments;

        /// <summary>
        /// Same element type as _collaborationDocuments but filled from
        /// OrderedCollaborationRequests and counted separately from the feedback set.
        /// </summary>
        private List<CollaborationDocument> _collaborationRequests;

        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the TasksData class.
        /// </summary>
        public TasksData()
        {
            // Loads every list at construction, so bindings see data before any change event
            // arrives.
            GetData();
        }

        #endregion

        #region methods

        /// <summary>
        /// Handles the PropertyChanged event of the Data object.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        public override void DataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Names must match exactly, case included; for any other name no list is reloaded and
            // the event only reaches the base handler.
            if (e.PropertyName == "OrderedSignatureDocuments")
            {
                GetSignatureDocuments();
            }
            else if (e.PropertyName == "OrderedTaskDocuments")
            {
                GetTaskDocuments();
            }
            else if (e.PropertyName == "OrderedCollaborationDocuments")
            {
                GetCollaborationDocuments();
            }
            else if (e.PropertyName == "OrderedCollaborationRequests")
            {
                GetCollaborationRequests();
            }
            // Runs after the reload for every property name, so the base handler sees the updated
            // list.
            base.DataPropertyChanged(sender, e);
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        public override void GetData()
        {
            // Each loader sets only its own list, so HasAnyItems and FeedbackDocumentsCount may be
            // raised several times in one refresh.
            GetSignatureDocuments();
            GetTaskDocuments();
            GetCollaborationDocuments();
            GetCollaborationRequests();
        }

        /// <summary>
        /// Gets the signature documents.
        /// </summary>
        public void GetSignatureDocuments()
        {
            try
            {
                // When the flag is off the list is left as it was, null on first load, rather than
                // cleared.
                if (SystemParameters.Instance.ShowDigitalSignatures)
                {
                    // ToList makes a fresh List each time and List<T> compares by reference, so
                    // the setter's equality check lets it through and notifications fire on every
                    // reload even when the contents are unchanged.
                    SignatureDocuments = TwelveDataLayer.Instance.OrderedSignatureDocuments.ToList();
                }

            }
            catch (Exception exc)
            {
                // The exception is logged and swallowed, so the previous list stays in place and
                // callers see no error.
                Logger.Instance.Log(Level.Error, "TasksData.GetSignatureDocuments", exc, "Error in Data Property Changed.");
            }
        }

        /// <summary>
        /// Gets the task documents.
        /// </summary>
        public void GetTaskDocuments()
        {
            try
            {
                // Task documents are gated by the same ShowCollaboration flag as both
                // collaboration lists, not by a setting of their own.
                if (SystemParameters.Instance.ShowCollaboration)
                {
                    TaskDocuments = TwelveDataLayer.Instance.OrderedTaskDocuments.ToList();
                }
            }
            catch (Exception exc)
            {
                Logger.Instance.Log(Level.Error, "TasksData.GetTaskDocuments", exc, "Error in Data Property Changed.");
            }
        }

        /// <summary>
        /// Gets the collaboration documents.
        /// </summary>
        public void GetCollaborationDocuments()
        {
            try
            {
                if (SystemParameters.Instance.ShowCollaboration)
                {
                    CollaborationDocuments = TwelveDataLayer.Instance.OrderedCollaborationDocuments.ToList();
                }
            }
            catch (Exception exc)
            {
                Logger.Instance.Log(Level.Error, "TasksData.GetCollaborationDocuments", exc, "Error in Data Property Changed.");
            }
        }

        /// <summary>
        /// Gets the collaboration requests.
        /// </summary>
        public void GetCollaborationRequests()
        {
            try
            {
                if (SystemParameters.Instance.ShowCollaboration)
                {
                    CollaborationRequests = TwelveDataLayer.Instance.OrderedCollaborationRequests.ToList();
                }
            }
            catch (Exception exc)
            {
                Logger.Instance.Log(Level.Error, "TasksData.GetCollaborationRequests", exc, "Error in Data Property Changed.");
            }
        }

        #endregion

        #region properties

        #region SignatureDocuments

        /// <summary>
        /// Gets or sets the SignatureDocuments.
        /// </summary>
        /// <value>The SignatureDocuments.</value>
        public List<SignatureDocument> SignatureDocuments
        {
            get
            {
                return _signatureDocuments;
            }
            set
            {
                // Static Equals is true only for the same instance or null over null, so only
                // those assignments skip the notifications.
                if (Equals(_signatureDocuments, value))
                {
                    return;
                }
                _signatureDocuments = value;
                // Dependent values are raised before the list itself; HasAnyItems is included
                // because it ORs this list's check with the other groups.
                OnPropertyChanged("HasSignatureDocuments");
                OnPropertyChanged("HasAnyItems");
                OnPropertyChanged("SignatureDocumentsCount");
                OnPropertyChanged("SignatureDocuments");
            }
        }

        /// <summary>
        /// Gets the has Signature documents.
        /// </summary>
        /// <value>The has Signature documents.</value>
        public bool HasSignatureDocuments
        {
            get
            {
                // Null and empty both count as no documents.
                return SignatureDocuments != null && SignatureDocuments.Any();
            }
        }

        /// <summary>
        /// Gets the SignatureDocumentsCount.
        /// </summary>
        /// <value>The SignatureDocumentsCount.</value>
        public int SignatureDocumentsCount
        {
            get
            {
                return SignatureDocuments == null ? 0 : (SignatureDocuments.Count);
            }
        }

        #endregion

        #region TaskDocuments

        /// <summary>
        /// Gets or sets the TaskDocuments.
        /// </summary>
        /// <value>The TaskDocuments.</value>
        public List<TaskDocument> TaskDocuments
        {
            get
            {
                return _taskDocuments;
            }
            set
            {
                if (Equals(_taskDocuments, value))
                {
                    return;
                }
                _taskDocuments = value;
                OnPropertyChanged("HasTaskDocuments");
                // HasFeedbackDocuments and FeedbackDocumentsCount combine this list with
                // CollaborationDocuments, so both are raised here and again in that setter.
                OnPropertyChanged("HasFeedbackDocuments");
                OnPropertyChanged("HasAnyItems");
                OnPropertyChanged("FeedbackDocumentsCount");
                OnPropertyChanged("TaskDocuments");
            }
        }

        /// <summary>
        /// Gets the has task documents.
        /// </summary>
        /// <value>The has task documents.</value>
        public bool HasTaskDocuments
        {
            get
            {
                return TaskDocuments != null && TaskDocuments.Any();
            }
        }

        #endregion

        #region CollaborationDocuments

        /// <summary>
        /// Gets or sets the CollaborationDocuments.
        /// </summary>
        /// <value>The CollaborationDocuments.</value>
        public List<CollaborationDocument> CollaborationDocuments
        {
            get
            {
                return _collaborationDocuments;
            }
            set
            {
                if (Equals(_collaborationDocuments, value))
                {
                    return;
                }
                _collaborationDocuments = value;
                OnPropertyChanged("HasCollaborationDocuments");
                // Mirrors the TaskDocuments setter, since either list changing alters the combined
                // feedback values.
                OnPropertyChanged("HasFeedbackDocuments");
                OnPropertyChanged("HasAnyItems");
                OnPropertyChanged("FeedbackDocumentsCount");
                OnPropertyChanged("CollaborationDocuments");
            }
        }

        /// <summary>
        /// Gets the has collaboration documents.
        /// </summary>
        /// <value>The has collaboration documents.</value>
        public bool HasCollaborationDocuments
        {
            get
            {
                return CollaborationDocuments != null && CollaborationDocuments.Any();
            }
        }

        /// <summary>
        /// Gets the has feedback documents.
        /// </summary>
        /// <value>The has feedback documents.</value>
        public bool HasFeedbackDocuments
        {
            get
            {
                // True when either list is non-null and non-empty; for example a null
                // TaskDocuments and one collaboration document give true.
                return HasTaskDocuments || HasCollaborationDocuments;
            }
        }

        /// <summary>
        /// Gets the FeedbackDocumentsCount.
        /// </summary>
        /// <value>The FeedbackDocumentsCount.</value>
        public int FeedbackDocumentsCount
        {
            get
            {
                // Null lists count as zero: three task documents and a null collaboration list
                // give 3 + 0 = 3.
                return (TaskDocuments?.Count ?? 0) + (CollaborationDocuments?.Count ?? 0);
            }
        }

        #endregion

        #region CollaborationRequests

        /// <summary>
        /// Gets or sets the CollaborationRequests.
        /// </summary>
        /// <value>The CollaborationRequests.</value>
        public List<CollaborationDocument> CollaborationRequests
        {
            get
            {
                return _collaborationRequests;
            }
            set
            {
                if (Equals(_collaborationRequests, value))
                {
                    return;
                }
                _collaborationRequests = value;
                // Requests are outside the feedback set, so only request-specific values and
                // HasAnyItems are raised here.
                OnPropertyChanged("HasCollaborationRequests");
                OnPropertyChanged("HasAnyItems");
                OnPropertyChanged("CollaborationRequestsCount");
                OnPropertyChanged("CollaborationRequests");
            }
        }

        /// <summary>
        /// Gets the has collaboration requests.
        /// </summary>
        /// <value>The has collaboration requests.</value>
        public bool HasCollaborationRequests
        {
            get
            {
                return CollaborationRequests != null && CollaborationRequests.Any();
            }
        }

        /// <summary>
        /// Gets the CollaborationRequestsCount.
        /// </summary>
        /// <value>The CollaborationRequestsCount.</value>
        public int CollaborationRequestsCount
        {
            get
            {
                // Null gives 0, matching HasCollaborationRequests being false.
                return CollaborationRequests?.Count ?? 0;
            }
        }

        /// <summary>
        /// Gets the has any items.
        /// </summary>
        /// <value>The has any items.</value>
        public bool HasAnyItems
        {
            get
            {
                // True if any of the three groups has an item; all lists null or empty give false.
                return HasSignatureDocuments || HasFeedbackDocuments || HasCollaborationRequests;
            }
        }

        #endregion

        #endregion
    }
}
