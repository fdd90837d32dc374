/*
 * Shows, in a modal dialog, the recipients a document is shared with, and lets the user add or
 * remove them. OpenCollaboration finds or creates the CollaborationDocument for a given document
 * and saves it if it is new. It then places this control in a ModernDialog whose app-bar button
 * calls DeletePerson and whose Closing event calls Update. While the dialog is open, AddPerson and
 * DeletePerson save their changes at once, and Select sets the recipient that DeletePerson acts
 * on. On close, Update removes a document left with no recipients, or on OK queues "update" and
 * "insert" entries for the recipients.
 */
namespace com.cyvotro.twelve.Windows.App.Controls
{
    using FirstFloor.ModernUI.Windows.Controls;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Interop;
    using System.ComponentModel;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Controls;
    using com.cyvotro.twelve.Windows.Data.TwelveEntity;
    using com.cyvotro.twelve.Windows.Data;
    using com.cyvotro.twelve.Windows.Data.Helper;
    using Sync;
    using Application = System.Windows.Application;
    using CancelEventArgs = System.ComponentModel.CancelEventArgs;
    using Settings = com.cyvotro.twelve.Windows.App.Properties.Settings;
    using Screen = System.Windows.Forms.Screen;
    using com.cyvotro.twelve.Windows.Security;

    /// <summary>
    /// Interaction logic for Collaboration.xaml
    /// </summary>
    public partial class Collaboration : UserControlBase, INotifyPropertyChanged
    {
        #region Members
        /// <summary>
        /// Recipient that the app-bar delete button removes; null when nothing is selected.
        /// </summary>
        private Data.TwelveEntity.Collaboration _selectedCollaboration;

        private string _comment;
        #endregion

        #region Properties
        /// <summary>
        /// Cast of DataContext, set by OpenCollaboration; null if DataContext is null, and an
        /// InvalidCastException if it holds any other type.
        /// </summary>
        public CollaborationDocument Data
        {
            get { return (CollaborationDocument)DataContext; }
        }

        public Data.TwelveEntity.Collaboration SelectedCollaboration
        {
            get { return _selectedCollaboration; }
            set
            {
                // Skips the change notification when the same object is assigned again.
                if (Equals(_selectedCollaboration, value)) return;
                _selectedCollaboration = value;
                OnPropertyChanged(nameof(SelectedCollaboration));
            }
        }

        public string Comment
        {
            get { return _comment; }
            set
            {
                // Ordinal comparison, so a change in letter case still counts as a new value and
                // raises PropertyChanged.
                if (string.Equals(_comment, value, StringComparison.Ordinal)) return;
                _comment = value;
                OnPropertyChanged(nameof(Comment));
            }
        }
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Collaboration" /> class.
        /// </summary>
        public Collaboration()
        {
            InitializeComponent();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Public static method to open Collaboration window
        /// </summary>
        /// <param name="document"></param>
        public static void OpenCollaboration(DocumentBase document)
        {
            // The base type's name is used whenever one exists, which is true for every class
            // type, so this is the direct base class name rather than the runtime type's name; it
            // is stored as OriginTable on a new collaboration document.
            string documentType = document.GetType().BaseType != null ? document.GetType().BaseType.Name : document.GetType().Name;
            CollaborationDocument collaborationDocument;

            // A collaboration document passed in directly is shown as is, and no new record is
            // created.
            if (document is CollaborationDocument)
            {
                collaborationDocument = (CollaborationDocument)document;
            }
            else
            {
                // The three supported source types each hold a reference to their own
                // collaboration document; any other type throws before anything is saved.
                if (document is Document)
                    collaborationDocument = ((Document)document).CollaborationDocument;
                else if (document is InformationDocument)
                    collaborationDocument = ((InformationDocument)document).CollaborationDocument;
                else if (document is MyFile)
                    collaborationDocument = ((MyFile)document).CollaborationDocument;
                else
                    throw new Exception($"{documentType} can't collaborate.");

                // First collaboration for this source: build a new collaboration document from it
                // and persist it.
                if (collaborationDocument == null)
                {
                    collaborationDocument = new CollaborationDocument();

                    collaborationDocument.Title = document.Title;
                    collaborationDocument.PhysicalType = document.PhysicalType;
                    collaborationDocument.IdSenderPerson = CurrentUser.Instance.PersonId;
                    collaborationDocument.OriginTable = documentType;
                    collaborationDocument.IdOriginTable = document.Id;

                    // Copies the blob, annotations and text from the source's content, so the
                    // source's BaseDocumentContent must not be null.
                    collaborationDocument.CollaborationDocumentContent = new CollaborationDocumentContent
                    {
                        IdCollaborationDocument = collaborationDocument.Id,
                        DocumentBlob = document.BaseDocumentContent.DocumentBlob,
                        AnnotationData = document.BaseDocumentContent.AnnotationData,
                        Content = document.BaseDocumentContent.Content
                    };

                    // Links the new record back to its source, so the next call for the same
                    // source takes the existing-document path above.
                    if (document is Document)
                        ((Document)document).CollaborationDocument = collaborationDocument;
                    else if (document is InformationDocument)
                    {
                        ((InformationDocument)document).CollaborationDocument = collaborationDocument;
                    }
                    else if (document is MyFile)
                    {
                        ((MyFile)document).CollaborationDocument = collaborationDocument;
                    }

                    // Saved before the dialog opens, so the record exists even if the user
                    // cancels; Update removes it again on close if it still has no recipients.
                    TwelveDataLayer.Instance.CollaborationDocumentsSet.Add(collaborationDocument);
                    TwelveDataLayer.Instance.SaveChanges();
                }
            }
            // Data reads this DataContext in every handler below.
            var collaboration = new Collaboration { DataContext = collaborationDocument };

            // Minimum size is half the parent window's width and two thirds of its height; for
            // example, a 1200×900 parent gives a 600×600 minimum.
            var dialog = new ModernDialog
            {
                Title = document.Title,
                Content = collaboration,
                MinWidth = collaboration.ParentWindow.ActualWidth / 2,
                MinHeight = collaboration.ParentWindow.ActualHeight / 3 * 2,

                AppBarContent = new ModernButton
                {
                    ToolTip = Translations.Instance.ButtonDeleteCollaboration,
                    IconData = Geometry.Parse("M19,4H15.5L14.5,3H9.5L8.5,4H5V6H19M6,19A2,2 0 0,0 8,21H16A2,2 0 0,0 18,19V7H6V19Z"),
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    EllipseDiameter = 30,
                    IconHeight = 16,
                    IconWidth = 16,
                    Cursor = Cursors.Hand
                }
            };

            // On every resize, keeps the dialog inside the working area of the monitor it is on.
            // WorkingArea is in device pixels, so it is divided by the DPI scale: 1920 px at 150%
            // (M11 = 1.5) gives 1280 DIPs, and a wider window is pinned to 1280 and moved to the
            // area's left edge.
            dialog.SizeChanged += (o, args) =>
            {
                var window = (Window)o;

                var wih = new WindowInteropHelper(window);
                var screen = Screen.FromHandle(wih.Handle);

                var presentationSource = (HwndSource)PresentationSource.FromVisual(window);
                // There is no composition target before the window has a visual source or after it
                // closes; the resize is then left as it is.
                if (presentationSource?.CompositionTarget == null) return;

                var transform = presentationSource.CompositionTarget.TransformToDevice;

                var dipWidth = screen.WorkingArea.Width / transform.M11;
                if (window.MinWidth > dipWidth || window.Width > dipWidth)
                {
                    // Setting the minimum, current and maximum width together fixes the width, so
                    // neither the window's own minimum nor the user can push it past the screen.
                    window.MinWidth = dipWidth;
                    window.Width = dipWidth;
                    window.MaxWidth = dipWidth;
                    window.Left = screen.WorkingArea.Left / transform.M11;
                }

                var dipHeight = screen.WorkingArea.Height / transform.M22;
                if (window.MinHeight > dipHeight || window.Height > dipHeight)
                {
                    window.MinHeight = dipHeight;
                    window.Height = dipHeight;
                    window.MaxHeight = dipHeight;
                    window.Top = screen.WorkingArea.Top / transform.M22;
                }
            };

            ((ModernButton)dialog.AppBarContent).Click += collaboration.DeletePerson;

            // Reuses the dialog's built-in OK and Cancel buttons with translated captions.
            var okButton = dialog.OkButton;
            okButton.Content = Translations.Instance.MessageOk;

            var cancelButton = dialog.CancelButton;
            cancelButton.Content = Translations.Instance.MessageCancel;

            // Only these two buttons appear; Update reads which one closed the dialog.
            dialog.Buttons = new[] { okButton, cancelButton };
            // Update runs on every close, whether by OK, Cancel or the window's close box.
            dialog.Closing += collaboration.Update;

            // Blocks until the dialog closes, and Update has run by then.
            dialog.ShowDialog();


        }

        /// <summary>
        /// Clears the selection on unload, so a recipient selected earlier is not still the delete
        /// target later.
        /// </summary>
        internal override void ControlUnloaded(object sender, RoutedEventArgs e)
        {
            base.ControlUnloaded(sender, e);
            SelectedCollaboration = null;
        }

        /// <summary>
        /// Click on a recipient to open the recipient's answer document, if there is one
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenDocument(object sender, RoutedEventArgs e)
        {
            // The clicked element's DataContext is the recipient row; anything else is ignored.
            var collaboration = ((FrameworkElement)sender).DataContext as Data.TwelveEntity.Collaboration;

            if (collaboration?.Answer != null)
            {
                // The dialog becomes the viewer's owner when this control is hosted in one,
                // otherwise the parent window; the list is then redrawn to reflect any change to
                // the answer.
                Viewer.OpenViewer(collaboration.Answer, Parent is ModernDialog ? (Window)Parent : ParentWindow);
                ListBox.Items.Refresh();
            }

        }

        /// <summary>
        /// Click to open the original document
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenOriginalDocument(object sender, RoutedEventArgs e)
        {
            // Opens the collaboration document itself, with the same choice of owner window as
            // OpenDocument.
            Viewer.OpenViewer(Data, Parent is ModernDialog ? (Window)Parent : ParentWindow, true);
        }

        /// <summary>
        /// Click on the delete button to remove the selected person from the collaboration
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeletePerson(object sender, RoutedEventArgs e)
        {
            // Add to queue
            TwelveDataLayer.Instance.CollaborationQueuesSet.Add(new CollaborationQueue()
            {
                Operation = "delete",
                IdCollaborationDocument = SelectedCollaboration.IdCollaborationDocument,
                ObjectType = "Collaboration",
                PersonIdGuid = $"{SelectedCollaboration.IdRecipientPerson};{SelectedCollaboration.CollaborationGuid}"
            });

            // The queue entry above is built from SelectedCollaboration before it is removed, and
            // a selection must exist or building it fails; the removal and the queue entry are
            // written by one SaveChanges.
            TwelveDataLayer.Instance.CollaborationsSet.Remove(SelectedCollaboration);
            TwelveDataLayer.Instance.SaveChanges();

            // The removed recipient can no longer be selected, so the selection and app bar are
            // cleared.
            SelectedCollaboration = null;
            HideAppBar();
            ListBox.Items.Refresh();
        }

        /// <summary>
        /// Click on the add button to add a person in the collaboration
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddPerson(object sender, RoutedEventArgs e)
        {
            // Excludes the current user and every existing recipient so that no one is added
            // twice; user 5 with recipients 7 and 9 gives {5, 7, 9}.
            var excludePerson = new List<int?> { CurrentUser.Instance.PersonId };
            excludePerson.AddRange(Data.Collaborations.Select(c => c.IdRecipientPerson));

            PersonPicker.GetPerson(excludePerson,
                recipient =>
                {
                    // The picker passes null when it is closed without choosing anyone.
                    if (recipient == null) return;

                    // Create a new collaboration for the selected person and the document
                    var newCollaboration = new Data.TwelveEntity.Collaboration()
                    {
                        RecipientPerson = recipient,
                        IdRecipientPerson = recipient.Id,
                        OriginTable = Data.OriginTable,
                        IdOriginTable = Data.IdOriginTable,
                        IdCollaborationDocument = Data.Id,
                        CollaborationDocument = Data,
                        CollaborationGuid = Guid.NewGuid().ToString()
                    };

                    // Saved at once. No SyncDate is set here, so on an OK close Update puts this
                    // recipient in the "insert" list.
                    Data.Collaborations.Add(newCollaboration);
                    TwelveDataLayer.Instance.SaveChanges();

                    // Redraws the list so the new recipient appears.
                    ListBox.Items.Refresh();
                });
        }

        /// <summary>
        /// Update the collaboration collection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Update(object sender, CancelEventArgs e)
        {
            // Delete the document if there is no more recipient
            if (Data.Collaborations.Count == 0)
            {
                // This runs whether the user pressed OK or Cancel, and it also removes a
                // collaboration document that OpenCollaboration created moments earlier.
                TwelveDataLayer.Instance.CollaborationDocumentsSet.Remove(Data);
                TwelveDataLayer.Instance.SaveChanges();
            }
            else if (((ModernDialog)sender).MessageBoxResult == MessageBoxResult.OK)
            {
                // Only an OK close queues anything; recipients already added or deleted stay saved
                // even on Cancel. Recipients with a SyncDate go to "update" and those without go
                // to "insert", each written as "id;guid" and joined by commas. Recipient 7
                // (synced, guid a) and recipient 9 (new, guid b) give update "7;a" and insert
                // "9;b".
                List<string> update = Data.Collaborations.Where(c => c.SyncDate != null)
                                                         .Select(c => $"{c.IdRecipientPerson};{c.CollaborationGuid}").ToList();

                if (update.Count > 0)
                {
                    // Add to queue
                    TwelveDataLayer.Instance.CollaborationQueuesSet.Add(new CollaborationQueue()
                    {
                        Operation = "update",
                        IdCollaborationDocument = Data.Id,
                        ObjectType = "Collaboration",
                        PersonIdGuid = string.Join(",", update)
                    });
                }

                List<string> insert = Data.Collaborations.Where(c => c.SyncDate == null)
                                                         .Select(c => $"{c.IdRecipientPerson};{c.CollaborationGuid}").ToList();

                if (insert.Count > 0)
                {
                    // Add to queue
                    TwelveDataLayer.Instance.CollaborationQueuesSet.Add(new CollaborationQueue()
                    {
                        Operation = "insert",
                        IdCollaborationDocument = Data.Id,
                        ObjectType = "Collaboration",
                        PersonIdGuid = string.Join(",", insert)
                    });
                }

                // One save writes whichever queue entries were added.
                if (update.Count > 0 || insert.Count > 0)
                    TwelveDataLayer.Instance.SaveChanges();

                // A sync starts only when the auto-sync setting is on; otherwise the entries wait
                // in the queue.
                if (Settings.Default.AutoSyncOnStartup)
                    Synchronisation.Instance.RunCollaboration();
            }
        }

        /// <summary>
        /// Right click to select a collaboration recipient
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Select(object sender, MouseButtonEventArgs e)
        {
            // Clicks on elements whose DataContext is not a recipient are ignored.
            var collaboration = ((FrameworkElement)sender).DataContext as Data.TwelveEntity.Collaboration;
            if (collaboration != null)
            {
                // Clicking the selected recipient again deselects it, compared by Id rather than
                // by reference.
                if (SelectedCollaboration != null && SelectedCollaboration.Id == collaboration.Id)
                {
                    SelectedCollaboration = null;
                    HideAppBar();
                    return;
                }

                // The app bar shows the delete button for the newly selected recipient.
                SelectedCollaboration = collaboration;
                ShowAppBar(SelectedCollaboration);
            }
        }

        #endregion

        #region Implement INotifyPropertyChanged

        /// <summary>
        /// Multicast event for property change notifications.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies listeners that a property value has changed.
        /// </summary>
        /// <param name="propertyName">Name of the property used to notify listeners.</param>
        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copies the handler first, so an unsubscribe between the null check and the call
            // cannot cause a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
