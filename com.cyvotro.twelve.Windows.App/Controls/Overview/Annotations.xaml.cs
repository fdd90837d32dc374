/*
 * Lists annotated and bookmarked meetings and documents in the overview, and opens or removes the
 * items a user picks. A click in Select toggles one item into SelectedDocument or SelectedMeeting
 * and shows the app bar for it. Select clears the other selection, so only one is set at a time.
 * The delete button that ControlLoaded places in the parent window's app bar clears the overview
 * and flag marks of that selection, saves once through TwelveDataLayer and reloads the list. The
 * open handlers show a meeting in a modal dialog that reuses one MeetingDetail, and show
 * documents, polls and bookmarks in Viewer or PollViewer with print, send and annotation rights
 * taken from the document type.
 */
namespace com.cyvotro.twelve.Windows.App.Controls.Overview
{
    #region using

    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Media;

    using com.cyvotro.twelve.Windows.Data;
    using com.cyvotro.twelve.Windows.Data.Helper;
    using com.cyvotro.twelve.Windows.Data.TwelveEntity;
    using com.cyvotro.twelve.Windows.Utility;

    using FirstFloor.ModernUI.Windows;
    using FirstFloor.ModernUI.Windows.Controls;

    #endregion

    /// <summary>
    ///     Interaction logic for Annotations.xaml
    /// </summary>
    public partial class Annotations : UserControlBase, INotifyPropertyChanged
    {
        #region Static Fields
        /// <summary>The selected document property.</summary>
        public static readonly DependencyProperty SelectedDocumentProperty = DependencyProperty.Register(
            "SelectedDocument", typeof(DocumentBase), typeof(Overview.Annotations));

        // Using a DependencyProperty as the backing store for SelectedMeeting.  This enables animation, styling, binding, etc…
        /// <summary>The selected meeting property.</summary>
        public static readonly DependencyProperty SelectedMeetingProperty = DependencyProperty.Register(
            "SelectedMeeting", typeof(Meeting), typeof(Overview.Annotations));
        #endregion

        #region Fields
        /// <summary>
        /// Field for the MeetingDetail
        /// </summary>
        private MeetingDetail meetingDetail;
        #endregion

        #region Constructors and Destructors

        /// <summary>Initializes a new instance of the <see cref="Overview.Annotations"/> class.</summary>
        public Annotations()
        {
            this.InitializeComponent();
        }
        #endregion

        #region Public Events

        /// <summary>Occurs when a property value changes.</summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public Properties

        /// <summary>Gets the data.</summary>
        /// <value>The data.</value>
        public AnnotationsData Data
        {
            get
            {
                // A direct cast, so a null DataContext gives null and a DataContext of any other
                // type throws InvalidCastException; ControlLoaded makes sure it holds an
                // AnnotationsData before the delete handler reads it.
                return (AnnotationsData)this.DataContext;
            }
        }

        /// <summary>
        /// Gets or sets the MeetingDetail
        /// </summary>
        /// <value>
        /// The MeetingDetail
        /// </value>
        public MeetingDetail MeetingDetail
        {
            get
            {
                return this.meetingDetail;
            }

            set
            {
                // The static Equals compares by reference unless the type overrides Equals;
                // returning early keeps PropertyChanged from firing for an unchanged value.
                if (Equals(this.meetingDetail, value))
                {
                    return;
                }

                this.meetingDetail = value;
                this.OnPropertyChanged(nameof(this.MeetingDetail));
            }
        }

        /// <summary>Gets or sets the selected document.</summary>
        /// <value>The selected document.</value>
        public DocumentBase SelectedDocument
        {
            get
            {
                return (DocumentBase)this.GetValue(SelectedDocumentProperty);
            }

            set
            {
                // PropertyChanged is raised only when the value is set through this setter; a
                // binding or a direct SetValue on SelectedDocumentProperty changes the value
                // without running it.
                if (Equals(this.SelectedDocument, value))
                {
                    return;
                }

                this.SetValue(SelectedDocumentProperty, value);
                this.OnPropertyChanged(nameof(this.SelectedDocument));
            }
        }

        /// <summary>Gets or sets the selected meeting.</summary>
        /// <value>The selected meeting.</value>
        public Meeting SelectedMeeting
        {
            get
            {
                return (Meeting)this.GetValue(SelectedMeetingProperty);
            }

            set
            {
                if (Equals(this.SelectedMeeting, value))
                {
                    return;
                }

                this.SetValue(SelectedMeetingProperty, value);
                this.OnPropertyChanged(nameof(this.SelectedMeeting));
            }
        }

        #endregion

        #region Methods

        /// <summary>Raises the property changed event.</summary>
        /// <param name="propertyName">The name of the changed property.</param>
        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>The control_ loaded.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        internal override void ControlLoaded(object sender, RoutedEventArgs e)
        {
            // While the base reports the control as unloading, the app bar and DataContext are
            // left as they are.
            if (this.IsUnloading)
            {
                return;
            }

            base.ControlLoaded(sender, e);
            // A new button replaces whatever the parent window's app bar held before, and each
            // load wires its Click to DeleteFromListClick; the icon comes from a fixed path
            // string.
            ParentWindow.AppBarContent = new ModernButton
            {
                ToolTip = Translations.ButtonDeleteHomeAnnotationsAndBookmarks,
                IconData = Geometry.Parse(
                    "M19,4H15.5L14.5,3H9.5L8.5,4H5V6H19M6,19A2,2 0 0,0 8,21H16A2,2 0 0,0 18,19V7H6V19Z"),
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Foreground = (Brush)Application.Current.Resources["AccentForeground"],
                EllipseDiameter = 40,
                IconHeight = 22,
                IconWidth = 22,
                Cursor = Cursors.Hand
            };

            ((ModernButton)ParentWindow.AppBarContent).Click += this.DeleteFromListClick;
            // The is-test is false for a null DataContext, so the first load creates the data
            // object, while later loads keep the existing one and only refresh it.
            if (!(this.DataContext is AnnotationsData))
            {
                this.DataContext = new AnnotationsData();
            }
            else
            {
                this.Data.GetData();
            }
        }

        /// <summary>The control unloaded.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        internal override void ControlUnloaded(object sender, RoutedEventArgs e)
        {
            base.ControlUnloaded(sender, e);
            // The selected document and meeting are cleared on unload, so a later delete click
            // does not act on them.
            this.SelectedDocument = null;
            this.SelectedMeeting = null;
        }

        /// <summary>The delete from list click.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="routedEventArgs">The routed event args.</param>
        private void DeleteFromListClick(object sender, RoutedEventArgs routedEventArgs)
        {
            // A document is hidden from the overview in every case, but its flag is cleared only
            // when it implements IFlagged.
            if (this.SelectedDocument != null)
            {
                this.SelectedDocument.ShowInOverview = false;

                var flagged = this.SelectedDocument as IFlagged;
                if (flagged != null)
                {
                    flagged.IsFlag = false;
                }
            }

            if (this.SelectedMeeting != null)
            {
                // The lists are copied first, so the loops never enumerate a collection whose
                // contents may depend on the very flags they change; meeting documents lose both
                // marks, while the meeting's own files lose only ShowInOverview.
                foreach (var d in this.SelectedMeeting.DocumentsWithAnnotationBookmark.ToList())
                {
                    d.ShowInOverview = false;
                    d.IsFlag = false;
                }

                foreach (var f in this.SelectedMeeting.MyFilesWithAnnotationBookmark.ToList())
                {
                    f.ShowInOverview = false;
                }
            }

            // One save writes all of the changes above, and it runs even when nothing was
            // selected.
            TwelveDataLayer.Instance.SaveChanges();

            // The selection is cleared before the app bar is hidden, so a second click finds
            // nothing to act on. The app bar of the hosting ModernDialog is used when this control
            // is its direct content, and the window's app bar otherwise.
            this.SelectedDocument = null;
            this.SelectedMeeting = null;
            var dialog = this.Parent as ModernDialog;

            if (dialog != null)
            {
                dialog.HideAppBar();
            }
            else
            {
                ParentWindow.HideAppBar();
            }

            this.Data.GetData();
        }

        /// <summary>The open meeting.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        public void OpenMeeting(object sender, RoutedEventArgs e)
        {
            // Only a sender whose DataContext is a Meeting opens a dialog; any other click is
            // ignored.
            var meeting = ((FrameworkElement)sender).DataContext as Meeting;
            if (meeting == null)
            {
                return;
            }

            // One MeetingDetail is created on first use and then reused for every dialog; only its
            // DataContext is switched to the clicked meeting.
            if (this.MeetingDetail == null)
            {
                this.MeetingDetail = new MeetingDetail();
            }

            this.MeetingDetail.DataContext = meeting;

            // The minimum size follows this control's current size: a control of 900 by 600 gives
            // a dialog of at least 450 by 400.
            var dialog = new ModernDialog
            {
                Title = meeting.Title,
                Content = this.MeetingDetail,
                MinWidth = this.ActualWidth / 2, 
                MinHeight = this.ActualHeight / 3 * 2
            };

            // This keeps the dialog inside the working area of its screen. Screen pixels are
            // divided by the DPI scale to get WPF units: 1920 pixels at 150% (M11 = 1.5) allow
            // 1280. Min, current and max size are all pinned to the limit so the dialog cannot
            // grow past it again, and it is moved to the working area's edge.
            dialog.SizeChanged += (o, args) =>
            {
                // The sender is the dialog window; Screen.FromHandle picks the monitor that holds
                // most of that window.
                var window = (Window)o;
                var windowHandle = new WindowInteropHelper(window);
                var screen = System.Windows.Forms.Screen.FromHandle(windowHandle.Handle);
                var wpfSource = (HwndSource)PresentationSource.FromVisual(window);
                // Before the window has a presentation source there is no device transform to
                // convert with, so the size is left unchanged.
                if (wpfSource?.CompositionTarget == null)
                {
                    return;
                }

                var matrix = wpfSource.CompositionTarget.TransformToDevice;

                var maxWidth = screen.WorkingArea.Width / matrix.M11;
                if (window.MinWidth > maxWidth || window.Width > maxWidth)
                {
                    window.MinWidth = maxWidth;
                    window.Width = maxWidth;
                    window.MaxWidth = maxWidth;
                    window.Left = screen.WorkingArea.Left / matrix.M11;
                }

                var maxHeight = screen.WorkingArea.Height / matrix.M22;
                if (window.MinHeight > maxHeight || window.Height > maxHeight)
                {
                    window.MinHeight = maxHeight;
                    window.Height = maxHeight;
                    window.MaxHeight = maxHeight;
                    window.Top = screen.WorkingArea.Top / matrix.M22;
                }
            };

            var panel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            // The collaborate button is added only when both flags are true; otherwise the panel
            // holds the flag button alone.
            if (SystemParameters.ShowCollaboration && LicensingService.LicenseFeedbackCollaboration)
            {
                var collaborate = new ModernButton
                                  {
                                      ToolTip = Translations.ButtonCollaborateMyMeetings,
                                      IconData = Geometry.Parse("M16,9C18.33,9 23,10.17 23,12.5V15H17V12.5C17,11 16.19,9.89 15.04,9.05L16,9M8,9C10.33,9 15,10.17 15,12.5V15H1V12.5C1,10.17 5.67,9 8,9M8,7A3,3 0 0,1 5,4A3,3 0 0,1 8,1A3,3 0 0,1 11,4A3,3 0 0,1 8,7M16,7A3,3 0 0,1 13,4A3,3 0 0,1 16,1A3,3 0 0,1 19,4A3,3 0 0,1 16,7M9,16.75V19H15V16.75L18.25,20L15,23.25V21H9V23.25L5.75,20L9,16.75Z"),
                                      HorizontalAlignment = HorizontalAlignment.Center,
                                      VerticalAlignment = VerticalAlignment.Center,
                                      EllipseDiameter = 30,
                                      IconWidth = 16.0,
                                      IconHeight = 16.0,
                                      Cursor = Cursors.Hand
                                  };
                collaborate.Click += (o, args) =>
                {
                    // The click works on the shared MeetingDetail, so it acts on whichever meeting
                    // is its DataContext at that moment.
                    this.MeetingDetail.Collaborate();
                };
                panel.Children.Add(collaborate);
            }

            // The flag button is bound to the same MeetingDetail, and its left padding of 5 keeps
            // it apart from the collaborate button when both are shown.
            var flag = new Flag(this.MeetingDetail)
                         {
                             HorizontalAlignment = HorizontalAlignment.Center,
                             VerticalAlignment = VerticalAlignment.Center,
                             EllipseDiameter = 30,
                             IconHeight = 16.0,
                             IconWidth = 16.0,
                             ModernButtonToolTip = Translations.ButtonFlagMyMeetings,
                             Padding = new Thickness(5, 0, 0, 0)
                         };
            panel.Children.Add(flag);

            dialog.AppBarContent = panel;

            // The dialog's own OK button is relabelled and kept as its only button.
            var okButton = dialog.OkButton;
            okButton.Content = global::com.cyvotro.twelve.Windows.Data.Helper.Translations.Instance.MessageOk;
            dialog.Buttons = new[] { okButton };

            // The call is modal and returns only after the dialog is closed. The closed dialog
            // then lets go of the reused MeetingDetail.
            dialog.ShowDialog();
            // Clearing Content here runs only after ShowDialog has returned.
            dialog.Content = null;
        }

        /// <summary>The open document.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        public void OpenDocument(object sender, RoutedEventArgs e)
        {
            // Polls go to PollViewer. Every other document starts with annotations, printing and
            // sharing allowed, and only the typed branches below narrow those rights.
            var document = ((FrameworkElement)sender).DataContext as DocumentBase;
            if (document == null)
            {
                return;
            }

            if (document is Poll)
            {
                PollViewer.OpenViewer((Poll)document, this.ParentWindow);
            }
            else
            {
                var viewAnnotations = true;
                var viewPrint = true;
                var viewSend = true;

                if (document is Document)
                {
                    // The comparison with true makes a null setting count as not allowed.
                    viewAnnotations = ((Document)document).DocumentType.AllowAnnotations == true;
                    viewPrint = ((Document)document).DocumentType.AllowPrinting == true;
                    viewSend = ((Document)document).DocumentType.AllowSharing == true;
                }
                else if (document is InformationDocument)
                {
                    viewAnnotations = ((InformationDocument)document).DocumentType.AllowAnnotations == true;
                    viewPrint = ((InformationDocument)document).DocumentType.AllowPrinting == true;
                    viewSend = ((InformationDocument)document).DocumentType.AllowSharing == true;
                }
                else if (document is SignatureDocument)
                {
                    // Signature documents may still be annotated but never printed or sent.
                    viewPrint = false;
                    viewSend = false;
                }

                Viewer.OpenViewer(document, this.ParentWindow, viewAnnotations, viewPrint, viewSend);
            }

            // Marking the event handled stops it from reaching handlers further up the element
            // tree.
            e.Handled = true;
        }

        /// <summary>The open bookmark.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        public void OpenBookmark(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // NewValue is null when the tree selection is cleared, and nothing is opened then.
            if (e.NewValue == null)
            {
                return;
            }

            // The cast throws if the selected tree item is not a HierarchyNode of Bookmark.
            var node = (Utility.Extensions.HierarchyNode<Bookmark>) e.NewValue;
            var bookmark = node.Entity;
            DocumentBase document = null;

            var viewAnnotations = true;
            var viewPrint = true;
            var viewSend = true;

            // The checks run in a fixed order and each non-null target overwrites the one before,
            // so TaskDocument wins over SignatureDocument, Poll, MyFile, InformationDocument,
            // Document and CollaborationDocument. The rights are changed only by the Document,
            // InformationDocument and SignatureDocument branches. For example, a bookmark with a
            // Document that forbids printing and also a MyFile opens the file with printing off.
            if (bookmark.CollaborationDocument != null)
            {
                document = bookmark.CollaborationDocument;
            }

            if (bookmark.Document != null)
            {
                document = bookmark.Document;
                viewAnnotations = bookmark.Document.DocumentType.AllowAnnotations == true;
                viewPrint = bookmark.Document.DocumentType.AllowPrinting == true;
                viewSend = bookmark.Document.DocumentType.AllowSharing == true;
            }

            if (bookmark.InformationDocument != null)
            {
                document = bookmark.InformationDocument;
                viewAnnotations = bookmark.InformationDocument.DocumentType.AllowAnnotations == true;
                viewPrint = bookmark.InformationDocument.DocumentType.AllowPrinting == true;
                viewSend = bookmark.InformationDocument.DocumentType.AllowSharing == true;
            }

            if (bookmark.MyFile != null)
            {
                document = bookmark.MyFile;
            }

            if (bookmark.Poll != null)
            {
                document = bookmark.Poll;
            }

            if (bookmark.SignatureDocument != null)
            {
                document = bookmark.SignatureDocument;
                viewPrint = false;
                viewSend = false;
            }

            if (bookmark.TaskDocument != null)
            {
                document = bookmark.TaskDocument;
            }

            // A bookmark with no target opens nothing, but its node is still deselected.
            if (document != null)
            {
                if (document is Poll)
                {
                    PollViewer.OpenViewer((Poll)document, this.ParentWindow, bookmark: bookmark);
                }
                else
                {
                    Viewer.OpenViewer(document, this.ParentWindow, viewAnnotations, viewPrint, viewSend, bookmark);
                }
            }

            // Deselecting the node lets the same bookmark be picked again, because the tree raises
            // a selection change only when the selection actually changes.
            node.IsSelected = false;
            e.Handled = true;
        }

        /// <summary>The select.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        public void Select(object sender, MouseButtonEventArgs e)
        {
            // Items are matched by Id, not by reference. Clicking document A selects it, clears
            // any meeting and shows the app bar; clicking A again clears it and hides the bar;
            // clicking B switches the selection to B.
            var document = ((FrameworkElement)sender).DataContext as DocumentBase;
            if (document != null)
            {
                if (this.SelectedDocument != null && this.SelectedDocument.Id == document.Id)
                {
                    this.SelectedDocument = null;

                    var dialog = this.Parent as ModernDialog;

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
                    this.SelectedMeeting = null;
                    this.SelectedDocument = document;
                    var dialog = this.Parent as ModernDialog;

                    if (dialog != null)
                    {
                        dialog.ShowAppBar(this.SelectedDocument);
                    }
                    else
                    {
                        ParentWindow.ShowAppBar(this.SelectedDocument);
                    }
                }

                // A document click ends here, so the meeting branch below runs only when the
                // sender's DataContext is not a DocumentBase.
                return;
            }

            var meeting = ((FrameworkElement)sender).DataContext as Meeting;
            if (meeting == null)
            {
                return;
            }

            // Meetings toggle the same way as documents, and selecting one clears any selected
            // document.
            if (this.SelectedMeeting != null && this.SelectedMeeting.Id == meeting.Id)
            {
                this.SelectedMeeting = null;

                var dialog = this.Parent as ModernDialog;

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
                this.SelectedDocument = null;
                this.SelectedMeeting = meeting;
                var dialog = this.Parent as ModernDialog;

                if (dialog != null)
                {
                    dialog.ShowAppBar(this.SelectedMeeting);
                }
                else
                {
                    ParentWindow.ShowAppBar(this.SelectedMeeting);
                }
            }
        }

        #endregion
    }
}
