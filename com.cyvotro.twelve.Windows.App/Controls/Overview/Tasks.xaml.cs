/*
 * Shows signature, task and collaboration documents from a TasksData context and lets the user
 * select one, then send it back or delete it from an app bar. ControlLoaded builds the app bar
 * with the send button at index 0 and the delete button at index 1, wires their clicks, and
 * creates or reloads TasksData. Select toggles the selection and sets the send button's visibility
 * by document kind before showing the app bar. Every handler picks the kind from the name of the
 * selected object's direct base class. Send and delete write to TwelveDataLayer, save, optionally
 * run collaboration sync, clear the selection and hide the app bar.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Utility;
using FirstFloor.ModernUI.Windows.Controls;
using Application = System.Windows.Application;

namespace com.cyvotro.twelve.Windows.App.Controls.Overview
{

	public partial class Tasks : UserControlBase, INotifyPropertyChanged
    {

		/// <summary>
		/// Registered as a dependency property so XAML can bind to it. The CLR setter below also
		/// raises this class's own PropertyChanged.
		/// </summary>
		public static readonly DependencyProperty SelectedDocumentProperty =
	        DependencyProperty.Register("SelectedDocument", typeof(SynchronizableDocumentBase), typeof(Tasks));


        public Tasks()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns null while DataContext is unset and throws if it holds anything other than
        /// TasksData. ControlLoaded ensures a TasksData is in place.
        /// </summary>
        public TasksData Data
        {
            get { return (TasksData)DataContext; }
        }

        public SynchronizableDocumentBase SelectedDocument
        {
            get { return (SynchronizableDocumentBase)GetValue(SelectedDocumentProperty); }
            set
            {
                // Skips both SetValue and the notification when the value is unchanged, including
                // null to null.
                if (Equals(SelectedDocument, value))
                {
                    return;
                }
                SetValue(SelectedDocumentProperty, value);
                OnPropertyChanged("SelectedDocument");
            }
        }

        internal override void ControlLoaded(object sender, RoutedEventArgs e)
        {
            if (IsUnloading)
            {
                return;
            }

            base.ControlLoaded(sender, e);

            // Replaces any previous app bar content on each load. Handlers later reach the buttons
            // by index, so the send button must stay first and the delete button second.
            ParentWindow.AppBarContent = new StackPanel
                {
                    Orientation = System.Windows.Controls.Orientation.Horizontal,
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                    Children =
                        {
                            new ModernButton
                                {
                                    // The send button starts visible only with the
                                    // feedback-collaboration licence. Select later overwrites this
                                    // visibility per document.
                                    ToolTip = Translations.ButtonSendBack,
                                    IconData = System.Windows.Media.Geometry.Parse("M2,21L23,12L2,3V10L17,12L2,14V21Z"),
                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                                    Foreground = (System.Windows.Media.Brush)Application.Current.Resources["AccentForeground"],
                                    EllipseDiameter = 40,
                                    IconHeight = 22,
                                    IconWidth = 22,
									Cursor = System.Windows.Input.Cursors.Hand,
                                    Visibility = LicensingService.LicenseFeedbackCollaboration ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed
                                },
                            new ModernButton
                                {
                                    ToolTip = Translations.ButtonDeleteHomeTasks,
                                    IconData = System.Windows.Media.Geometry.Parse("M19,4H15.5L14.5,3H9.5L8.5,4H5V6H19M6,19A2,2 0 0,0 8,21H16A2,2 0 0,0 18,19V7H6V19Z"),
                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                                    Foreground = (System.Windows.Media.Brush)Application.Current.Resources["AccentForeground"],
                                    EllipseDiameter = 40,
                                    IconHeight = 22,
                                    IconWidth = 22,
									Cursor = System.Windows.Input.Cursors.Hand
                                }
                        }
                };
            ((ModernButton)((StackPanel)ParentWindow.AppBarContent).Children[0]).Click += SendClick;
            ((ModernButton)((StackPanel)ParentWindow.AppBarContent).Children[1]).Click += DeleteClick;

            // An existing TasksData is reused and reloaded, so state bound to it survives the
            // reload. Otherwise a new one becomes the context.
            if (!(DataContext is TasksData))
            {
                DataContext = new TasksData();
            }
            else
            {
                Data.GetData();
            }
        }

        internal override void ControlUnloaded(object sender, RoutedEventArgs e)
        {
            base.ControlUnloaded(sender, e);
            // Clearing the selection on unload keeps the app bar handlers from acting on a
            // document left over from the last visit.
            SelectedDocument = null;
        }

        private void DeleteClick(object sender, RoutedEventArgs e)
        {
            // Requires a selection, since a null SelectedDocument throws here. The cases match
            // only objects whose direct base class has that name. Any other type takes the default
            // branch, which casts to CollaborationDocument.
            string baseTypeName = (SelectedDocument.GetType().BaseType != null)
                               ? SelectedDocument.GetType().BaseType.Name
                               : SelectedDocument.GetType().Name;
            switch (baseTypeName)
            {
                case "SignatureDocument":
                    // Nothing is removed until the user answers Yes in the dialog callback. Any
                    // other answer leaves the document and the selection untouched.
                    ModernDialog.ShowMessage(Translations.AlertTextDeleteSignatureDocumentManual,
                                             Translations.AlertTitleDeleteSignatureDocumentManual,
                                             MessageBoxButton.YesNo,
                                             ParentWindow,
                                             result =>
                                                 {
                                                     if (result != MessageBoxResult.Yes)
                                                     {
                                                         return;
                                                     }
                                                     // Removes, saves, clears the selection and hides the
                                                     // app bar before reloading the list. The list is
                                                     // reloaded last so it reflects the saved state.
                                                     TwelveDataLayer.Instance.SignatureDocumentsSet.Remove((SignatureDocument)SelectedDocument);
                                                     TwelveDataLayer.Instance.SaveChanges();
                                                     SelectedDocument = null;
                                                     ParentWindow.HideAppBar();
                                                     Data.GetSignatureDocuments();
                                                 }, Translations.AlertButtonYes, Translations.AlertButtonNo);
                    break;

                case "TaskDocument":
                    ModernDialog.ShowMessage(Translations.AlertTextDeleteTaskDocument, Translations.AlertTitleDeleteTaskDocument, MessageBoxButton.YesNo,
                                             ParentWindow,
                                             result =>
                                             {
                                                 if (result != MessageBoxResult.Yes)
                                                 {
                                                     return;
                                                 }
                                                 TwelveDataLayer.Instance.TaskDocumentsSet.Remove((TaskDocument)SelectedDocument);
                                                 TwelveDataLayer.Instance.SaveChanges();
                                                 SelectedDocument = null;
                                                 ParentWindow.HideAppBar();
                                                 Data.GetTaskDocuments();
                                             }, Translations.AlertButtonYes, Translations.AlertButtonNo);
                    break;

                default:
                    ModernDialog.ShowMessage(Translations.AlertTextDeleteCollaborationDocumentManual,
                                             Translations.AlertTitleDeleteCollaborationDocumentManual,
                                             MessageBoxButton.YesNo, ParentWindow,
                                             result =>
                                                 {
                                                     if (result != MessageBoxResult.Yes)
                                                     {
                                                         return;
                                                     }
                                                     var collaborationDocument = (CollaborationDocument)SelectedDocument;
                                                     // Queues one delete entry per collaboration before
                                                     // the rows are removed, because the entries copy
                                                     // each recipient's id and guid. For recipient 17
                                                     // with guid g, PersonIdGuid is "17;g".
                                                     foreach (var collaboration in collaborationDocument.Collaborations)
                                                     {
                                                         TwelveDataLayer.Instance.CollaborationQueuesSet.Add(new CollaborationQueue
                                                                                                                 {
                                                                                                                     ObjectType = "Collaboration",
                                                                                                                     IdCollaborationDocument = SelectedDocument.Id,
                                                                                                                     Operation = "delete",
                                                                                                                     PersonIdGuid = string.Format("{0};{1}", collaboration.IdRecipientPerson, collaboration.CollaborationGuid)
                                                                                                                 });
                                                     }
                                                     // The collaborations and the document are removed in
                                                     // one SaveChanges together with the queued delete
                                                     // entries.
                                                     TwelveDataLayer.Instance.CollaborationsSet.RemoveRange(collaborationDocument.Collaborations);
                                                     TwelveDataLayer.Instance.CollaborationDocumentsSet.Remove(collaborationDocument);
                                                     TwelveDataLayer.Instance.SaveChanges();
                                                     // Sync runs right away only when AutoSyncOnStartup
                                                     // is set. Otherwise the queued entries wait for a
                                                     // later run.
                                                     if (Properties.Settings.Default.AutoSyncOnStartup)
                                                     {
                                                         Sync.Synchronisation.Instance.RunCollaboration();
                                                     }
                                                     SelectedDocument = null;
                                                     ParentWindow.HideAppBar();
                                                     // Both collaboration lists are reloaded, because
                                                     // deleting a collaboration document can affect the
                                                     // collaboration requests too.
                                                     Data.GetCollaborationDocuments();
                                                     Data.GetCollaborationRequests();
                                                 }, Translations.AlertButtonYes, Translations.AlertButtonNo);
                    break;
            }
            // Runs once ShowMessage returns, in every branch and whatever the user answers.
            Utility.Assistants.VisualTreeAssistant.FindParent<Pages.Overview>(this).UpdateCounter();
        }

        private void SendClick(object sender, RoutedEventArgs e)
        {
            string baseTypeName = (SelectedDocument.GetType().BaseType != null)
                               ? SelectedDocument.GetType().BaseType.Name
                               : SelectedDocument.GetType().Name;
            switch (baseTypeName)
            {
                case "SignatureDocument":
                    // Signature documents are queued with IsAutoDeleteOnSuccess set. Task
                    // documents below are queued without it.
                    TwelveDataLayer.Instance.CollaborationQueuesSet.Add(new CollaborationQueue
                                                                            {
                                                                                ObjectType = "SignatureDocument",
                                                                                Operation = "none",
                                                                                IdCollaborationDocument = SelectedDocument.Id,
                                                                                IsAutoDeleteOnSuccess = true
                                                                            });
                    break;

                case "TaskDocument":
                    TwelveDataLayer.Instance.CollaborationQueuesSet.Add(new CollaborationQueue
                                                                            {
                                                                                ObjectType = "TaskDocument",
                                                                                Operation = "none",
                                                                                IdCollaborationDocument = SelectedDocument.Id,
                                                                            });
                    break;

                default:
                    // Sending a collaboration document identifies it by its sender and the
                    // document's own guid, for example "5;g". Delete instead queues one entry per
                    // recipient.
                    var collaborationDocument = (CollaborationDocument)SelectedDocument;
                    TwelveDataLayer.Instance.CollaborationQueuesSet.Add(new CollaborationQueue
                                                                            {
                                                                                ObjectType = "Collaboration",
                                                                                Operation = "none",
                                                                                IdCollaborationDocument = SelectedDocument.Id,
                                                                                PersonIdGuid = string.Format("{0};{1}", collaborationDocument.IdSenderPerson, collaborationDocument.CollaborationGuid)
                                                                            });
                    break;
            }
            // One save covers whichever queue entry the switch added.
            TwelveDataLayer.Instance.SaveChanges();
            if (Properties.Settings.Default.AutoSyncOnStartup)
            {
                Sync.Synchronisation.Instance.RunCollaboration();
            }
            SelectedDocument = null;
            ParentWindow.HideAppBar();
        }

        public void OpenDocument(object sender, RoutedEventArgs e)
        {
            // The clicked element's DataContext is the list item. Elements bound to anything other
            // than a DocumentBase are ignored.
            var document = ((FrameworkElement)sender).DataContext as DocumentBase;
            if (document == null)
            {
                return;
            }
            // A collaboration document with at least one collaboration opens in the collaboration
            // view. Everything else opens in the viewer, with the third argument false only for
            // signature documents.
            if (document is CollaborationDocument && ((CollaborationDocument)document).Collaborations.Count > 0)
            {
                Collaboration.OpenCollaboration(document);
                CollaborationRequestsListBox.Items.Refresh();
				Data.GetCollaborationDocuments();
            }
            else
            {
                Viewer.OpenViewer(document, ParentWindow, !(document is SignatureDocument), true, true);
                // The lists are refreshed after the viewer call so item templates re-read document
                // state that viewing may have changed.
                Utility.Assistants.VisualTreeAssistant.FindParent<Pages.Overview>(this).UpdateCounter();
                SignatureDocumentsListBox.Items.Refresh();
                TaskDocumentsListBox.Items.Refresh();
                CollaborationDocumentsListBox.Items.Refresh();
            }
            // Marks the routed event handled so it goes no further up the element tree.
            e.Handled = true;
        }

        internal void ShowComment(object sender, RoutedEventArgs e)
        {
            var document = ((FrameworkElement)sender).DataContext as SynchronizableDocumentBase;
            if (document == null)
            {
                return;
            }
            // Shows the document's comment under its title with a single OK button.
            ModernDialog.ShowMessage(document.Comment, document.Title, MessageBoxButton.OK, ParentWindow, null, null, null, Translations.MessageOk);
        }

        public void Select(object sender, MouseButtonEventArgs e)
        {
            var document = ((FrameworkElement)sender).DataContext as SynchronizableDocumentBase;
            if (document == null)
            {
                return;
            }
            // Clicking the already selected document again, matched by Id rather than by instance,
            // clears the selection and hides the app bar.
            if (SelectedDocument != null && SelectedDocument.Id == document.Id)
            {
                SelectedDocument = null;
                // When this control sits directly in a ModernDialog, the dialog's app bar is used
                // instead of the window's.
                var dialog = Parent as ModernDialog;
                if (dialog != null)
                {
                    dialog.HideAppBar();
                }
                else
                {
                    ParentWindow.HideAppBar();
                }
            }
            else
            {
                SelectedDocument = document;
                string baseTypeName = (SelectedDocument.GetType().BaseType != null)
                               ? SelectedDocument.GetType().BaseType.Name
                               : SelectedDocument.GetType().Name;
                switch (baseTypeName)
                {
                    // Decides the send button's visibility per kind. Signature documents need
                    // NeedsSendBack, and task documents need annotations. Collaboration documents
                    // need annotations and no collaborations.
                    case "SignatureDocument":
                        ((ModernButton)((StackPanel)ParentWindow.AppBarContent).Children[0]).Visibility =
                            SelectedDocument.NeedsSendBack
                                ? Visibility.Visible
                                : Visibility.Collapsed;
                        break;

                    case "TaskDocument":
                        ((ModernButton)((StackPanel)ParentWindow.AppBarContent).Children[0]).Visibility =
                            SelectedDocument.HasAnnotations
                                ? Visibility.Visible
                                : Visibility.Collapsed;
                        break;

                    default:
                        var collaborationDocument = (CollaborationDocument)SelectedDocument;
                        ((ModernButton)((StackPanel)ParentWindow.AppBarContent).Children[0]).Visibility =
                            collaborationDocument.Collaborations.Count == 0 && SelectedDocument.HasAnnotations
                                ? Visibility.Visible
                                : Visibility.Collapsed;
                        break;
                }
                var dialog = Parent as ModernDialog;
                if (dialog != null)
                {
                    dialog.ShowAppBar(SelectedDocument);
                }
                else
                {
                    ParentWindow.ShowAppBar(SelectedDocument);
                }
            }
        }

        /// <summary>
        /// Raised by OnPropertyChanged, which the SelectedDocument setter calls.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copies the handler before the null check, so an unsubscribe between the check and
            // the call cannot leave it null.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    }
}
