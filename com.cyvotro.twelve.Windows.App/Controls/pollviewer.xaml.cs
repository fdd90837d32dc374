/*
 * Shows a poll and its documents in a window of their own and records the user's vote on each poll
 * item. OpenViewer builds the control with the poll as DataContext, picks the document to show,
 * stamps view dates, saves, and then hosts the control in a ModernWindow listed in
 * ParentWindow.Viewers until it closes. Closing that window writes the viewer's pending state
 * back, disposes the viewer and starts the queued runs. Select switches the shown document,
 * OpenPollItem opens a vote dialog, and Refresh raises change notifications so the lists and
 * counters bound to the data layer update.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using FirstFloor.ModernUI.Windows.Controls;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Utility;

namespace com.cyvotro.twelve.Windows.App.Controls
{
    /// <summary>
    /// PollViewer Class
    /// </summary>
    public partial class PollViewer : UserControlBase, INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Object displayed by the view
        /// </summary>
        public Poll Data
        {
            // Reads DataContext, which OpenViewer sets to the poll; the cast throws if DataContext
            // holds any other type.
            get { return (Poll)DataContext; }
        }

        DocumentBase selectedDocument;
        /// <summary>
        /// Selected document
        /// </summary>
        public DocumentBase SelectedDocument
        {
            get { return selectedDocument; }
            set
            {
                // object.Equals also handles nulls, so PropertyChanged is raised only on a real
                // change.
                if (object.Equals(selectedDocument, value))
                    return;
                selectedDocument = value;
                OnPropertyChanged("SelectedDocument");
            }
        }

        /// <summary>
        /// Set once by OpenViewer; it is the owner of every poll item dialog.
        /// </summary>
        ModernWindow window;
        /// <summary>
        /// Attached program window
        /// </summary>
        public ModernWindow Window
        {
            get { return window; }
            set
            {
                if (object.Equals(window, value))
                    return;
                window = value;
                OnPropertyChanged("Window");
            }
        }
        #endregion

        /// <summary>
        /// PollViewer Constructor
        /// </summary>
        public PollViewer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens a PollViewer window
        /// </summary>
        /// <param name="document">Data to display</param>
        /// <param name="parent">Parent window reference</param>
        public static void OpenViewer(Poll document, Window parent, PollDocument selectedDocument = null, Bookmark bookmark = null, String search = null)
        {
            // DataContext is set first because Data, read a few lines below, depends on it.
            var pollViewer = new PollViewer { DataContext = document };

            document.ViewDate = DateTime.Now;
            // With no document asked for and content of its own, the poll itself is shown;
            // otherwise the given document, else the first ordered poll document, or null when
            // there are none.
            if (selectedDocument == null && pollViewer.Data.PollContent.DocumentBlob != null)
                pollViewer.SelectedDocument = document;
            else
                pollViewer.SelectedDocument = selectedDocument ?? document.OrderedPollDocuments.FirstOrDefault();

            // No document is selected when the poll has neither content nor documents.
            if (pollViewer.SelectedDocument != null)
                pollViewer.SelectedDocument.ViewDate = DateTime.Now;
            // The new view dates are saved before Refresh, so the unread counters it updates
            // reflect them.
            TwelveDataLayer.Instance.SaveChanges();
            pollViewer.Refresh();

            // The new window takes its size and minimum size from the parent window.
            var wnd = new ModernWindow
            {
                Style = (Style)Application.Current.Resources["BlankWindow"],
                Owner = parent,
                ParentOwner = parent,
                Title = document.Title,
                Icon = new BitmapImage(new Uri("pack://application:,,,/twelve.App;component/Resources/twelve.ico", UriKind.Absolute)),
                IsTitleVisible = true,
                Content = pollViewer,
                Width = pollViewer.ParentWindow.Width,
                MinWidth = pollViewer.ParentWindow.MinWidth,
                Height = pollViewer.ParentWindow.Height,
                MinHeight = pollViewer.ParentWindow.MinHeight,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                ResizeMode = ResizeMode.CanResizeWithGrip,
                CanMinimize = true,
                ShowInTaskbar = true
            };

            pollViewer.Viewer.InitialSearch = search;
            pollViewer.Viewer.InitialBookmark = bookmark;
            pollViewer.Viewer.AnnotationsAllowed = true;
            pollViewer.Viewer.PrintingAllowed = true;
            pollViewer.Viewer.SharingAllowed = true;
            // Same test as ContentLoaded: the viewer is hidden when there is nothing to display.
            pollViewer.Viewer.Visibility = pollViewer.Data.PollContent.DocumentBlob == null && !pollViewer.Data.HasPollDocuments ? Visibility.Collapsed : Visibility.Visible;

            pollViewer.Window = wnd;
            pollViewer.Viewer.Window = wnd;

            // Registered here and removed again in the Closing handler.
            pollViewer.ParentWindow.Viewers.Add(wnd);

            //handling the Esc key press to close
            wnd.KeyDown += (sender, args) =>
            {
                // Esc is ignored until the viewer has finished initializing.
                if (args.Key != Key.Escape || !pollViewer.Viewer.IsViewerInitialized) return;

                wnd.Close();
                // Focus returns to the window that opened the viewer.
                wnd.ParentOwner.Activate();
            };
            wnd.Closing += (sender, args) =>
            {
                // Pending viewer state is written back only when a document was shown; the viewer
                // is disposed after that.
                var runs = new List<Action>();
                if (pollViewer.Viewer.Visibility == Visibility.Visible)
                    pollViewer.Viewer.UpdateData(runs);
                pollViewer.Viewer.Dispose();
                pollViewer.ParentWindow.Viewers.Remove(wnd);
                // The sync run is appended after any runs the viewer added.
                if (Properties.Settings.Default.AutoSyncOnStartup) runs.Add(Sync.Synchronisation.Instance.RunPoll);
                Viewer.StartRuns(runs);
            };

            try
            {
                wnd.Show();
                // Owner is needed at construction for CenterOwner placement; clearing it after
                // Show lets the window move and minimize independently of its parent.
                wnd.Owner = null;
            }
            catch (Exception e)
            {
                // Errors from showing are logged and not rethrown.
                Logger.Instance.Log(Level.Error, "PollViewer.OpenViewer", e);
            }
        }

        private void ContentLoaded(object sender, RoutedEventArgs e)
        {
            // With nothing to display, both columns shrink to their content so the collapsed
            // viewer takes no space.
            if (Data.PollContent.DocumentBlob == null && !Data.HasPollDocuments)
            {
                ColumnSplitter.Width = GridLength.Auto;
                ColumnDocument.Width = GridLength.Auto;
            }
        }

        /// <summary>
        /// Event triggered when opening a poll item
        /// </summary>
        private void OpenPollItem(object sender, RoutedEventArgs e)
        {
            // 'as' yields null when the clicked element is not bound to a poll item, and the click
            // is then ignored.
            var pollitem = ((FrameworkElement)sender).DataContext as PollItem;
            if (pollitem == null)
                return;

            //Open in window
            var detail = new PollItemDetail { Comment = pollitem.PersonalVote?.Comment, IsOpen = Data.PollStatus != PollStatus.Closed && Data.PollStatus != PollStatus.AccessRemoved };
            var wnd = new ModernDialog { Title = Data.Title, DataContext = pollitem, Content = detail, Owner = Window};
            // Keeps the dialog within the working area of its screen; screen sizes are in device
            // pixels and are divided by the DPI scale to get WPF units, e.g. 1920 px at a scale of
            // 1.5 gives 1280.
            wnd.SizeChanged += (o, args) =>
            {
                var window = (Window)o;
                var interopHelper = new System.Windows.Interop.WindowInteropHelper(window);
                var screen = System.Windows.Forms.Screen.FromHandle(interopHelper.Handle);
                var source = (System.Windows.Interop.HwndSource)System.Windows.PresentationSource.FromVisual(window);
                // Without a presentation source there is no DPI transform, so no clamping is done.
                if (source == null || source.CompositionTarget == null) return;
                var transform = source.CompositionTarget.TransformToDevice;

                var maxWidth = screen.WorkingArea.Width / transform.M11;
                // When too wide, the width is pinned to the limit and the dialog is moved to the
                // left edge of the working area.
                if (window.MinWidth > maxWidth || window.Width > maxWidth)
                {
                    window.MinWidth = maxWidth;
                    window.Width = maxWidth;
                    window.MaxWidth = maxWidth;
                    window.Left = screen.WorkingArea.Left / transform.M11;
                }
                var maxHeight = screen.WorkingArea.Height / transform.M22;
                if (window.MinHeight > maxHeight || window.Height > maxHeight)
                {
                    window.MinHeight = maxHeight;
                    window.Height = maxHeight;
                    window.MaxHeight = maxHeight;
                    window.Top = screen.WorkingArea.Top / transform.M22;
                }
            };

            var ok = wnd.OkButton;
            ok.Content = Translations.MessageOk;
            // The dialog keeps only the OK button, with translated text.
            wnd.Buttons = new[] { ok };
            wnd.Closing += (o, args) =>
            {
                // No decision chosen means nothing is stored.
                if (detail.Decision == null) return;
                // A first vote gets its own row, with an id below all others until the service
                // gives it one.
                if (pollitem.PersonalVote == null)
                {
                    // Example: with existing ids -3, 2 and 7 the new id is -4; with only positive
                    // ids, or none, it is -1.
                    pollitem.PollVotes.Add(new PollVote { Id = Math.Min(TwelveDataLayer.Instance.PollVotesSet.Select(v => (int?)v.Id).Min() ?? 0, 0) - 1, IdPoll = pollitem.IdPoll, IdPollItem = pollitem.Id, IdPerson = TwelveDataLayer.Instance.CurrentPerson.Id });
                }
                // An unchanged decision and comment skip the save and the status update.
                if (pollitem.PersonalVote.Decision == detail.Decision && pollitem.PersonalVote.Comment == detail.Comment) return;

                pollitem.PersonalVote.Decision = detail.Decision;
                pollitem.PersonalVote.Comment = detail.Comment;
                pollitem.PersonalVote.DecisionDate = DateTime.Now;

                TwelveDataLayer.Instance.SaveChanges();
                // Poll status is recomputed only after the vote is saved.
                pollitem.Poll.UpdateStatus();
            };
            wnd.ShowDialog();
        }

        /// <summary>
        /// Selects a document and update every component
        /// </summary>
        /// <param name="sender">Sender reference</param>
        /// <param name="e">Event Argument reference</param>
        public void Select(object sender, RoutedEventArgs e)
        {
            var document = (DocumentBase)((FrameworkElement)sender).DataContext;
            // Clicking the document already shown does nothing.
            if (SelectedDocument.Id == document.Id)
                return;

            // The current document's pending viewer state is written back before the selection
            // changes.
            Viewer.UpdateData();
            SelectedDocument = document;
            SelectedDocument.ViewDate = DateTime.Now;
            TwelveDataLayer.Instance.SaveChanges();
            Refresh();

            // The viewer loads the new document only after its view date is saved and the lists
            // are refreshed.
            Viewer.ChangeDocument(SelectedDocument);
        }

        private void Refresh()
        {
            // Refreshes the parent window's counters, then the document list and the data layer
            // collections by name.
            ParentWindow.UpdateCounter(true);
            PollDocumentsList.Items.Refresh();
            TwelveDataLayer.Instance.OnPropertyChanged("FilteredPollDocuments");
            TwelveDataLayer.Instance.OnPropertyChanged("FilteredPolls");
            TwelveDataLayer.Instance.OnPropertyChanged("OrderedPolls");
            TwelveDataLayer.Instance.OnPropertyChanged("UnreadPolls");
        }

        #region INotifyPropertyChanged

        /// <summary>
        /// Raised when a property value changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event
        /// </summary>
        /// <param name="propertyName">Name of the changed property</param>
        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local first means an unsubscribe between the check and the
            // call cannot leave a null to invoke.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
