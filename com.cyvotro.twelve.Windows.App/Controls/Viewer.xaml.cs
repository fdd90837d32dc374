/*
 * Shows a stored document in a PDF viewer window with annotation, search, print, presentation and
 * bookmark tools, and writes changes back to the data layer when the window closes. One of the
 * static OpenViewer overloads wraps the bytes or entity, builds the Viewer and a ModernWindow, and
 * hooks the window's KeyDown and Closing events. When the control loads, LoadDocument checks the
 * MD5 checksum and can ask ReloadDocument to refetch a corrupt copy. It converts non-PDF content
 * through a temporary file, merges the stored FDF annotation data and hands the PDFDoc to the
 * PDFViewWPF. On close, UpdateData or UpdateHandWrittenNotesData saves annotations and bookmarks
 * and queues synchronisation runs before Dispose releases the viewer. The PDFViewWPF and
 * ToolManager events keep the toolbar, sidebar and search overlay in step, using the
 * _updatingFromPdfViewWpf flag and the _onScreenSelection list as shared state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using com.cyvotro.twelve.Windows.App.Handler;
using com.cyvotro.twelve.Windows.App.Properties;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Utility;
using com.cyvotro.twelve.Windows.Utility.Assistants;
using FirstFloor.ModernUI.Windows.Controls;
using Microsoft.Win32;
using pdftron.PDF;
using pdftron.PDF.Annots;
using pdftron.PDF.Tools;
using Environment = System.Environment;
using Path = System.IO.Path;
using Convert = System.Convert;
using SDF = pdftron.SDF;
using Bookmark = com.cyvotro.twelve.Windows.Data.TwelveEntity.Bookmark;
using System.Collections.Concurrent;
using com.cyvotro.twelve.Windows.Utility.Extensions;

namespace com.cyvotro.twelve.Windows.App.Controls
{
  /// <summary>
  /// Interaction logic for Viewer.xaml
  /// </summary>
  public partial class Viewer : UserControlBase, IDisposable, INotifyPropertyChanged
  {
    /// <summary>
    /// Builds the PDF view and its tool manager in code and subscribes to their events. The
    /// control's state and sidebar follow the viewer from then on.
    /// </summary>
    public Viewer()
    {
      _pdfhelper = new PdfNetHelper();
      InitializeComponent();
      _pdfViewer = new PDFViewWPF();
      // GridViewer is a XAML element that exists only after InitializeComponent, so the PDF view
      // is added after that call.
      GridViewer.Children.Add(_pdfViewer);
      _toolManager = new ToolManager(_pdfViewer);
      // Additions, edits and removals all go to AnnotationChanged, which refreshes the annotation
      // sidebar only while it is shown.
      _toolManager.AnnotationAdded += AnnotationChanged;
      _toolManager.AnnotationEdited += AnnotationChanged;
      _toolManager.AnnotationRemoved += AnnotationChanged;
      _toolManager.ToolModeChanged += ToolModeChanged;

      // A signature handler is attached only when the data layer is initialized and the current
      // tenant's single-sign-on flag is anything other than true. Otherwise the tool manager has
      // no handler or certificate for signing.
      if (TwelveDataLayer.IsInitialized)
      {
        if (TenantDataLayer.Instance.CurrentTenant.IsSingleSignOn != true)
        {
          var signatureHandler = new SignatureHandler(TwelveDataLayer.Instance.Certificates.ClientIdentity);
          _toolManager.SignatureHandler = signatureHandler;
          _toolManager.Certificate = signatureHandler.Certificate;
          // After a signature is applied, DocumentSigned marks a SignatureDocument for sending
          // back and may start a collaboration sync.
          signatureHandler.Signed += DocumentSigned;
        }
      }

      // These handlers copy zoom, page number, new-document and search results from the viewer
      // into the toolbar controls and the search overlay.
      _pdfViewer.CurrentZoomChanged += CurrentZoomChanged;
      _pdfViewer.CurrentPageNumberChanged += CurrentPageNumberChanged;
      _pdfViewer.OnSetDoc += OnSetDoc;
      _pdfViewer.FindTextFinished += FindTextFinished;
      _pdfViewer.LayoutChanged += LayoutChanged;
      // Turns on WPF manipulation (touch) events for the PDF view.
      _pdfViewer.IsManipulationEnabled = true;
    }

    /// <summary>
    /// True only once a PDF view exists and reports that rendering has finished. KeyDownPressed
    /// checks this before Escape may close the window.
    /// </summary>
    public bool IsViewerInitialized
    {
      get
      {
        return _pdfViewer != null && _pdfViewer.IsFinishedRendering();
      }
    }

    /// <summary>
    /// Returns null when DataContext is null, and the cast throws for any DataContext that is not a
    /// DocumentBase.
    /// </summary>
    public DocumentBase Data
    {
      get { return (DocumentBase)DataContext; }
    }

    /// <summary>
    /// Set by OpenViewer and consumed once by OnSetDoc, which copies it into the search box, runs
    /// the search and then resets it to null.
    /// </summary>
    public string InitialSearch
    {
      get { return s_initialSearch; }
      set
      {
        if (string.Equals(s_initialSearch, value, StringComparison.Ordinal)) return;
        s_initialSearch = value;
        OnPropertyChanged("InitialSearch");
      }
    }

    /// <summary>
    /// Consumed once by OnSetDoc, which jumps to the matching PDF bookmark and then resets it to
    /// null, whether or not a match was found.
    /// </summary>
    public Bookmark InitialBookmark
    {
      get { return s_initialBookmark; }
      set
      {
        if (Equals(s_initialBookmark, value)) return;
        s_initialBookmark = value;
        OnPropertyChanged("InitialBookmark");
      }
    }

    /// <summary>
    /// The setter raises PropertyChanged only when the value actually changes. LoadDocument forces
    /// this to false when DataContext is a raw byte array.
    /// </summary>
    public bool AnnotationsAllowed
    {
      get { return _annotationsAllowed; }
      set
      {
        if (_annotationsAllowed == value) return;
        _annotationsAllowed = value;
        OnPropertyChanged("AnnotationsAllowed");
      }
    }

    public bool PrintingAllowed
    {
      get { return _printingAllowed; }
      set
      {
        if (_printingAllowed == value) return;
        _printingAllowed = value;
        OnPropertyChanged("PrintingAllowed");
      }
    }

    public bool SharingAllowed
    {
      get { return _sharingAllowed; }
      set
      {
        if (_sharingAllowed == value) return;
        _sharingAllowed = value;
        OnPropertyChanged("SharingAllowed");
      }
    }

    /// <summary>
    /// The hosting ModernWindow, assigned by OpenViewer before the window is shown. LoadDocument's
    /// error paths, KeyDownPressed and TogglePresentation all act on it, so it must be set before
    /// the control loads.
    /// </summary>
    public ModernWindow Window
    {
      get { return s_window; }
      set
      {
        if (Equals(s_window, value)) return;
        s_window = value;
        OnPropertyChanged("Window");
      }
    }

    #region Private methods for loading documents and tools

    private readonly PDFViewWPF _pdfViewer;
    private readonly ToolManager _toolManager;
    /// <summary>
    /// Holds the blue rectangles that HighlightSelection puts on the viewer canvas, so
    /// ClearSearchSelection can take them off again before each redraw.
    /// </summary>
    private readonly List<System.Windows.Shapes.Rectangle> _onScreenSelection = new List<System.Windows.Shapes.Rectangle>();
    /// <summary>
    /// Not readonly because the error paths in LoadDocument terminate the PDF library and replace
    /// this helper with a fresh instance.
    /// </summary>
    private PdfNetHelper _pdfhelper;
    /// <summary>
    /// _updatingFromPdfViewWpf is true while the viewer pushes its zoom into the slider, so
    /// ZoomSliderValueChanged does not send the same value back to the viewer.
    /// </summary>
    private bool _updatingFromPdfViewWpf,
      _annotationsAllowed = true,
      _printingAllowed = true,
      _sharingAllowed = true;
    /// <summary>
    /// The last search result, kept so HighlightSelection can redraw it after scrolling or zooming
    /// moves the page on screen.
    /// </summary>
    private PDFViewWPF.Selection _currentSearchSelection;
    /// <summary>
    /// The presentation fields record the page view mode and window state from before entering
    /// presentation, and TogglePresentation restores them when leaving.
    /// </summary>
    private bool _isPresenting;
    private WindowState _windowStateBeforePresenting;
    private PDFViewWPF.PageViewMode _modeBeforePresenting;
    /// <summary>
    /// Set when the user adds or removes a page bookmark. UpdateData then rewrites the stored PDF
    /// bytes, but only if bookmarks are kept in the document.
    /// </summary>
    private bool _bookmarkschanged;
    string s_initialSearch;
    Bookmark s_initialBookmark;
    ModernWindow s_window;

    /// <summary>
    /// Handle annotation added and edited.
    /// </summary>
    /// <param name="annotation">The added/edited annotation.</param>
    private void AnnotationChanged(Annot annotation)
    {
      // Works only while the annotation list is visible. If the refresh leaves it empty, calling
      // Side with the already-visible annotations button toggles the panel closed.
      if (AnnotationListBox.Visibility == Visibility.Visible)
      {
        UpdateAnnotationList();
        if (Annotations.Count == 0)
        {
          Side(SideAnnotations, new RoutedEventArgs());
        }
      }
    }

    /// <summary>
    /// Respond to change in tool mode for buttons update state.
    /// </summary>
    /// <param name="newToolType">New tool type.</param>
    private void ToolModeChanged(ToolManager.ToolType newToolType)
    {
      UpdateToolButtonStates();
    }

    /// <summary>
    /// The highlight rectangles are in screen coordinates, so any layout change (scroll, zoom,
    /// rotation) requires them to be rebuilt from the stored selection.
    /// </summary>
    private void LayoutChanged(PDFViewWPF viewer)
    {
      UpdatePageViewButtonStates();
      HighlightSelection();
    }

    /// <summary>
    /// Update tool button states, which is used dependent on how the user
    /// is interacting with the control i.e. by gestures or programatically.
    /// </summary>
    void UpdateToolButtonStates()
    {
      // Exactly one button is selected when the current tool has a button here. Line, Oval,
      // Squiggly and RubberStamp tools have none, so all of these buttons are cleared while they
      // are active.
      if (_toolManager == null) return;
      Pan.IsSelected = _toolManager.CurrentTool.ToolMode == ToolManager.ToolType.Pan;
      Select.IsSelected = _toolManager.CurrentTool.ToolMode == ToolManager.ToolType.TextSelect;
      Edit.IsSelected = _toolManager.CurrentTool.ToolMode == ToolManager.ToolType.Edit;
      Arrow.IsSelected = _toolManager.CurrentTool.ToolMode == ToolManager.ToolType.Arrow;
      Rectangle.IsSelected = _toolManager.CurrentTool.ToolMode == ToolManager.ToolType.Rect;
      Ink.IsSelected = _toolManager.CurrentTool.ToolMode == ToolManager.ToolType.Ink;
      Highlight.IsSelected = _toolManager.CurrentTool.ToolMode == ToolManager.ToolType.TextHighlight;
      Underline.IsSelected = _toolManager.CurrentTool.ToolMode == ToolManager.ToolType.TextUnderline;
      Strikeout.IsSelected = _toolManager.CurrentTool.ToolMode == ToolManager.ToolType.TextStrikeout;
      TextBox.IsSelected = _toolManager.CurrentTool.ToolMode == ToolManager.ToolType.TextCreate;
      StickyNote.IsSelected = _toolManager.CurrentTool.ToolMode == ToolManager.ToolType.StickyNote;
    }

    /// <summary>
    /// Update toolbar button states to represent the current page view mode.
    /// </summary>
    private void UpdatePageViewButtonStates()
    {
      // Only fit-page and fit-width have buttons. Any other view mode, such as a free zoom, leaves
      // both unselected.
      if (_pdfViewer == null) return;
      PDFViewWPF.PageViewMode pageViewMode = _pdfViewer.GetPageViewMode();
      FitPage.IsSelected = pageViewMode == PDFViewWPF.PageViewMode.FitPage;
      FitWidth.IsSelected = pageViewMode == PDFViewWPF.PageViewMode.FitWidth;
    }
    #endregion

    #region ## Viewer ##

    /// <summary>
    /// Opens raw PDF bytes by wrapping them in a new Document entity with PhysicalType ".pdf".
    /// LoadDocument therefore takes the PDF branch and checks no checksum, since none is set.
    /// </summary>
    public static void OpenViewer(byte[] data, Window parent, bool annotationsallowed = false, bool printingallowed = true, bool sharingallowed = true)
    {
      var document = new Document
      {
        DocumentContent = new DocumentContent
        {
          DocumentBlob = data
        }
      };
      document.Title = Windows.Data.Helper.Translations.Instance.LabelCaptionQuickReferenceGuide;
      document.PhysicalType = ".pdf";

      // Annotations default to off for this overload. The entity is not saved, and the Closing
      // handler below writes nothing back.
      var viewer = new Viewer
      {
        DataContext = document,
        AnnotationsAllowed = annotationsallowed,
        PrintingAllowed = printingallowed,
        SharingAllowed = sharingallowed
      };
      // The window copies its size and size limits from the viewer's ParentWindow and is centred
      // on the owner when shown.
      var wnd = new ModernWindow
      {
        Style = (Style)Application.Current.Resources["BlankWindow"],
        Owner = parent,
        ParentOwner = parent,
        Title = Windows.Data.Helper.Translations.Instance.LabelCaptionQuickReferenceGuide,
        Icon = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/twelve.App;component/Resources/twelve.ico", UriKind.Absolute)),
        Content = viewer,
        IsTitleVisible = true,
        Width = viewer.ParentWindow.Width,
        MinWidth = viewer.ParentWindow.MinWidth,
        Height = viewer.ParentWindow.Height,
        MinHeight = viewer.ParentWindow.MinHeight,
        WindowStartupLocation = WindowStartupLocation.CenterOwner,
        ResizeMode = ResizeMode.CanResizeWithGrip,
        CanMinimize = true,
        ShowInTaskbar = true
      };

      // Window must be assigned before Show, because loading happens during Show and its failure
      // paths call Window.Close.
      viewer.Window = wnd;
      viewer.ParentWindow.Viewers.Add(wnd);
      wnd.KeyDown += (sender, args) =>
      {
        viewer.KeyDownPressed(sender, args);
      };
      // Closing while in presentation mode only leaves presentation and cancels the close. A
      // second close then disposes the viewer and unregisters the window.
      wnd.Closing += (sender, args) =>
      {
        if (viewer._isPresenting)
        {
          viewer.TogglePresentation(sender, new RoutedEventArgs());
          args.Cancel = true;
        }
        else
        {
          viewer.Dispose();
          viewer.ParentWindow.Viewers.Remove(wnd);
        }
      };
      // Owner is needed for CenterOwner placement during Show. Clearing it afterwards means the
      // window no longer stays above or minimizes with the parent.
      wnd.Show();
      wnd.Owner = null;
    }

    /// <summary>
    /// Opens an agenda person document with every permission on. Its Closing handler has no
    /// presentation branch: it saves the viewer's PDF bytes back into the agenda entity, then
    /// disposes and unregisters the window.
    /// </summary>
    public static void OpenViewer(AgendaPersonDocumentType agendaPersonDocument, Window parent)
    {
      var document = new Document
      {
        DocumentContent = new DocumentContent
        {
          DocumentBlob = agendaPersonDocument.DocumentBlob
        }
      };
      document.Title = agendaPersonDocument.DisplayDocumentName;
      document.PhysicalType = agendaPersonDocument.PhysicalType;

      var viewer = new Viewer
      {
        AnnotationsAllowed = true,
        PrintingAllowed = true,
        SharingAllowed = true,
        DataContext = document
      };
      var wnd = new ModernWindow
      {
        Style = (Style)Application.Current.Resources["BlankWindow"],
        Owner = parent,
        ParentOwner = parent,
        Title = agendaPersonDocument.DisplayDocumentName,
        Icon = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/twelve.App;component/Resources/twelve.ico", UriKind.Absolute)),
        IsTitleVisible = true,
        Content = viewer,
        Width = viewer.ParentWindow.Width,
        MinWidth = viewer.ParentWindow.MinWidth,
        Height = viewer.ParentWindow.Height,
        MinHeight = viewer.ParentWindow.MinHeight,
        WindowStartupLocation = WindowStartupLocation.CenterOwner,
        ResizeMode = ResizeMode.CanResizeWithGrip,
        CanMinimize = true,
        ShowInTaskbar = true
      };
      viewer.Window = wnd;
      viewer.ParentWindow.Viewers.Add(wnd);
      wnd.KeyDown += (sender, args) =>
      {
        viewer.KeyDownPressed(sender, args);
      };
      wnd.Closing += (sender, args) =>
      {
        // Must run before Dispose, because it reads the PDFDoc that Dispose releases.
        viewer.UpdateHandWrittenNotesData(agendaPersonDocument);
        viewer.Dispose();
        viewer.ParentWindow.Viewers.Remove(wnd);
      };
      // A failure while showing is logged and not rethrown, so the caller continues as if the
      // window had opened.
      try
      {
        wnd.Show();
        wnd.Owner = null;
      }
      catch (Exception e)
      {
        Logger.Instance.Log(Level.Error, "Viewer.OpenViewer", e);
      }
    }

    /// <summary>
    /// Opens a stored document. ViewDate is stamped and saved before the window exists, even if
    /// loading later fails. Bookmark and search are applied once the document is set, and page is
    /// applied right after Show.
    /// </summary>
    public static void OpenViewer(DocumentBase document, Window parent, bool annotationsallowed = false, bool printingallowed = true, bool sharingallowed = true, Bookmark bookmark = null, string search = null, int page = -1)
    {
      document.ViewDate = DateTime.Now;
      TwelveDataLayer.Instance.SaveChanges();

      var viewer = new Viewer
      {
        InitialSearch = search,
        InitialBookmark = bookmark,
        AnnotationsAllowed = annotationsallowed,
        PrintingAllowed = printingallowed,
        SharingAllowed = sharingallowed,
        DataContext = document
      };
      viewer.ParentWindow.UpdateCounter(true);
      var wnd = new ModernWindow
      {
        Style = (Style)Application.Current.Resources["BlankWindow"],
        Owner = parent,
        ParentOwner = parent,
        Title = document.Title,
        Icon = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/twelve.App;component/Resources/twelve.ico", UriKind.Absolute)),
        IsTitleVisible = true,
        Content = viewer,
        Width = viewer.ParentWindow.Width,
        MinWidth = viewer.ParentWindow.MinWidth,
        Height = viewer.ParentWindow.Height,
        MinHeight = viewer.ParentWindow.MinHeight,
        WindowStartupLocation = WindowStartupLocation.CenterOwner,
        ResizeMode = ResizeMode.CanResizeWithGrip,
        CanMinimize = true,
        ShowInTaskbar = true
      };
      viewer.Window = wnd;
      viewer.ParentWindow.Viewers.Add(wnd);
      wnd.KeyDown += (sender, args) =>
      {
        viewer.KeyDownPressed(sender, args);
      };
      wnd.Closing += (sender, args) =>
      {
        if (viewer._isPresenting)
        {
          viewer.TogglePresentation(sender, new RoutedEventArgs());
          args.Cancel = true;
        }
        else
        {
          // UpdateData reads the viewer's PDFDoc, so it has to run before Dispose. It saves only
          // when the document was modified.
          viewer.UpdateData();
          viewer.Dispose();
          viewer.ParentWindow.Viewers.Remove(wnd);
        }
      };
      try
      {
        wnd.Show();
        wnd.Owner = null;
        // page defaults to -1, so only an explicit positive page number leads to a jump.
        if (page > 0)
        {
          viewer.SetPage(page);
        }
      }
      catch (Exception e)
      {
        Logger.Instance.Log(Level.Error, "Viewer.OpenViewer", e);
      }
    }

    /// <summary>
    /// Clamps only the upper end. With 9 pages, a request for page 12 becomes page 9. Lower values
    /// go to the viewer unchanged, but OpenViewer only passes values above 0.
    /// </summary>
    private void SetPage(int page)
    {
      var pageCount = _pdfViewer.GetPageCount();
      if (page > pageCount)
      {
        page = pageCount;
      }

      _pdfViewer.SetCurrentPage(page);
    }

    /// <summary>
    /// Escape leaves presentation first. Outside presentation it closes the window and activates
    /// the owner, but only once rendering has finished. Left and Right page through the document
    /// when one is loaded.
    /// </summary>
    private void KeyDownPressed(object sender, KeyEventArgs args)
    {
      if (args.Key == Key.Escape)
      {
        if (_isPresenting)
        {
          TogglePresentation(sender, args);
        }
        else
        {
          if (this.IsViewerInitialized)
          {
            Window.Close();
            Window.ParentOwner.Activate();
          }
        }
      }
      if (args.Key == Key.Left)
      {
        if (_pdfViewer.GetDoc() == null) return;
        _pdfViewer.GotoPreviousPage();
      }
      if (args.Key == Key.Right)
      {
        if (_pdfViewer.GetDoc() == null) return;
        _pdfViewer.GotoNextPage();
      }
    }

    /// <summary>
    /// Saves the whole PDF, annotations included, into the agenda entity's blob and flags it as
    /// changed. It then saves the data layer and refreshes the bound Data. The document stays
    /// locked from the save until the optional sync has been started.
    /// </summary>
    public void UpdateHandWrittenNotesData(AgendaPersonDocumentType agendaPersonDocument)
    {
      var document = _pdfViewer?.GetDoc();
      if (document == null) return;
      document.Lock();

      // e_compatibility writes a complete file rather than an incremental update, so the stored
      // blob stands alone.
      var data = document.Save(SDF.SDFDoc.SaveOptions.e_compatibility);

      agendaPersonDocument.DocumentBlob = data;
      agendaPersonDocument.HasChanges = true;
      TwelveDataLayer.Instance.SaveChanges();
      Data.Refresh();

      if (Settings.Default.AutoSyncOnStartup)
      {
        Sync.Synchronisation.Instance.RunAgendaPersonDocumentType();
      }

      document.Unlock();
    }

    /// <summary>
    /// Persists viewer changes only when the PDFDoc reports modifications. Annotations go to
    /// AnnotationData as FDF, separate from the PDF bytes, and bookmarks are rebuilt from the PDF
    /// outline. Sync runs are then either started or added to the caller's pending list.
    /// </summary>
    public void UpdateData(List<System.Action> pending = null)
    {
      var document = _pdfViewer?.GetDoc();
      if (document == null || !document.IsModified()) return;
      document.Lock();

      // LoadDocument merges InitialAnnotationData and then AnnotationData. The extracted FDF
      // already contains both sets, so the initial copy is cleared so it is not merged a second
      // time.
      Data.BaseDocumentContent.InitialAnnotationData = null;
      Data.BaseDocumentContent.AnnotationData = _pdfhelper.ExtractFdf(document);
      Data.BaseDocumentContent.AnnotationChanged = true;

      // All stored bookmark rows for this document are removed and recreated from the current PDF
      // outline. Bookmarks deleted in the viewer therefore disappear from the store as well.
      TwelveDataLayer.Instance.BookmarksSet.RemoveRange(Data.BaseBookmarks);
      UpdateBookmarkTree();
      foreach (var bookmark in Bookmarks)
      {
        UpdateBookmark(bookmark, null);
      }

      // The PDF bytes themselves are rewritten only when bookmarks were toggled in this session
      // and bookmarks are kept inside the document. Annotations are stripped from them because
      // they are held as FDF.
      if (_bookmarkschanged && Settings.Default.SaveBookmarkInDocument)
      {
        Data.BaseDocumentContent.DocumentBlob = _pdfhelper.SaveWithoutAnnotations(document);
        // The checksum is recomputed over the new blob with the same Base64 MD5 form that
        // LoadDocument compares against, so the next load passes the check.
        Data.BaseDocumentContent.ChecksumMd5 = Convert.ToBase64String((HashAlgorithm.Create("MD5") as MD5 ?? MD5.Create()).ComputeHash(Data.BaseDocumentContent.DocumentBlob));
      }

      Data.ShowInOverview = true;
      TwelveDataLayer.Instance.SaveChanges();
      Data.Refresh();

      // The runs are started below, or by a caller that hands in its own list.
      var runs = pending ?? new List<System.Action>();
      if (Data is TaskDocument || Data is CollaborationDocument)
      {
        if (Settings.Default.AutoSyncOnStartup)
        {
          runs.Add(Sync.Synchronisation.Instance.RunCollaboration);
        }
      }
      if (SystemParameters.SyncBackAnnotations && Settings.Default.AutoSyncOnStartup)
      {
        runs.Add(Sync.Synchronisation.Instance.RunAnnotation);
      }

      // Project task documents are flagged as changed whenever annotations were saved, whether or
      // not auto-sync is on.
      var projectTaskDocument = Data as ProjectTaskDocument;
      if (projectTaskDocument != null)
      {
        projectTaskDocument.Changed = true;
        if (Settings.Default.AutoSyncOnStartup)
        {
          runs.Add(Sync.Synchronisation.Instance.RunProjectTaskDocument);
        }
      }
      // When a caller passes its own list, it collects runs from several sources and starts them
      // itself through StartRuns.
      if (pending == null)
        StartRuns(runs);

      document.Unlock();
    }

    /// <summary>
    /// A Run* call is dropped while another run is going on, so when more than one kind is to be
    /// sent, one full run sends them all.
    /// </summary>
    internal static void StartRuns(List<System.Action> runs)
    {
      // With two queued runs, for example collaboration and annotation, one full Run() is made.
      // With one, that single run is called. An empty list calls nothing.
      if (runs.Count > 1)
        Sync.Synchronisation.Instance.Run();
      else
        runs.ForEach(run => run());
    }

    /// <summary>
    /// Depth-first: the parent row is added before its children, so every child's Parent points to
    /// a row already in Data.BaseBookmarks. Page holds the index the outline reported for the
    /// bookmark's destination.
    /// </summary>
    private void UpdateBookmark(BookmarkItem bookmark, Bookmark parent)
    {
      var dbBookmark = new Bookmark
      {
        Title = bookmark.Title,
        Page = bookmark.Page,
        Parent = parent
      };
      Data.BaseBookmarks.Add(dbBookmark);
      foreach (var childBookmark in bookmark.Items)
      {
        UpdateBookmark(childBookmark, dbBookmark);
      }
    }

    /// <summary>
    /// Rebuilds the tree from the PDF first, then searches it through RecursiveSelect over Items.
    /// The first node whose title and page both match the stored bookmark wins.
    /// </summary>
    private BookmarkItem FindBookmark(Bookmark bookmark)
    {
      UpdateBookmarkTree();

      return Bookmarks.RecursiveSelect(b => b.Items).FirstOrDefault(b => b.Title == bookmark.Title && b.Page == bookmark.Page);
    }
    #endregion

    #region Private methods for control methods and logic

    /// <summary>
    /// Loading starts here, when the control is loaded into the window, unless the base class
    /// reports it is unloading.
    /// </summary>
    internal override void ControlLoaded(object sender, RoutedEventArgs e)
    {
      if (IsUnloading) return;
      base.ControlLoaded(sender, e);

      LoadDocument();
    }

    /// <summary>
    /// counter counts load attempts against the checksum retry limit in ReloadDocument. force skips
    /// checksum verification and stops an empty document from triggering another reload.
    /// </summary>
    private void LoadDocument(int counter = 1, bool force = false)
    {
      try
      {
        if (DataContext == null)
        {
          Visibility = Visibility.Collapsed;
        }
        else
        {
          if (DataContext is DocumentBase && Data.BaseDocumentContent.DocumentBlob != null)
          {
            // Verification happens only when a checksum is stored and the load is not forced. A
            // mismatch is logged and handed to ReloadDocument, which either refetches the document
            // or reloads with force.
            if (!string.IsNullOrEmpty(Data.BaseDocumentContent.ChecksumMd5) && !force)
            {
              if (Data.BaseDocumentContent.ChecksumMd5 != Convert.ToBase64String((HashAlgorithm.Create("MD5") as MD5 ?? MD5.Create()).ComputeHash(Data.BaseDocumentContent.DocumentBlob)))
              {
                Logger.Instance.Log(Level.Error, "Viewer.ControlLoaded", "Checksum check error while view document {0}:{1}{2}.", Data.Id, Data.Title, Data.PhysicalType);
                ReloadDocument(counter);
                return;
              }
            }
            // A document with no stored checksum gets one computed from its current bytes, so
            // later loads have something to compare against.
            if (string.IsNullOrEmpty(Data.BaseDocumentContent.ChecksumMd5))
            {
              Data.BaseDocumentContent.ChecksumMd5 = Convert.ToBase64String((HashAlgorithm.Create("MD5") as MD5 ?? MD5.Create()).ComputeHash(Data.BaseDocumentContent.DocumentBlob));
            }


            PDFDoc pdfDoc;

            // The comparison ignores case, so ".PDF" also counts as PDF. Any other type is written
            // to a temporary file whose random name keeps the original extension, and converted
            // from there.
            if (Data.PhysicalType.ToLower() != ".pdf")
            {
              var tempDoc = Path.Combine(Windows.Utility.Path.Temp, Path.GetRandomFileName() + Data.PhysicalType);
              System.IO.File.WriteAllBytes(tempDoc, Data.BaseDocumentContent.DocumentBlob);
              try
              {
                pdfDoc = _pdfhelper.ConvertToPdf(tempDoc);
                // After conversion the entity holds PDF bytes, a matching checksum and the ".pdf"
                // type, so later loads take the PDF branch directly.
                Data.BaseDocumentContent.DocumentBlob = _pdfhelper.Save(pdfDoc);
                Data.BaseDocumentContent.ChecksumMd5 = Convert.ToBase64String((HashAlgorithm.Create("MD5") as MD5 ?? MD5.Create()).ComputeHash(Data.BaseDocumentContent.DocumentBlob));
                Data.PhysicalType = ".pdf";
                var projectTaskDocument = Data as ProjectTaskDocument;
                if (projectTaskDocument != null)
                {
                  projectTaskDocument.Changed = true;
                  // Only the extension of the project task file name changes. For example,
                  // "Report.docx" becomes "Report.pdf".
                  projectTaskDocument.FileName = Path.GetFileNameWithoutExtension(projectTaskDocument.FileName) + ".pdf";
                }
              }
              catch (Exception e)
              {
                // A failed conversion informs the user, restarts the PDF library through a fresh
                // helper and closes the window.
                Logger.Instance.Log(Level.Error, "Viewer.ControlLoaded", e, "Unable to convert {0}", Data.PhysicalType);
                MessageBox.Show(string.Format(Translations.AlertConvertToPdfError, Data.PhysicalType), "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                PdfNetHelper.Terminate();
                _pdfhelper = new PdfNetHelper();
                Window.Close();
                return;
              }
              finally
              {
                // The temporary file is deleted on success, on failure and on the early return
                // from the catch block.
                System.IO.File.Delete(tempDoc);
              }
            }
            else
            {
              pdfDoc = _pdfhelper.GetPdfDoc(Data.BaseDocumentContent.DocumentBlob);
            }

            // Stored annotations are merged in two layers, initial data first and user data
            // second. After each merge the document is saved to bytes and reopened, so the viewer
            // receives a fresh document that contains the merged annotations.
            if (Data.BaseDocumentContent.InitialAnnotationData != null && Data.BaseDocumentContent.InitialAnnotationData.Length > 0)
            {
              _pdfhelper.MergeFdf(pdfDoc, Data.BaseDocumentContent.InitialAnnotationData);
              pdfDoc = _pdfhelper.GetPdfDoc(_pdfhelper.Save(pdfDoc));
            }
            if (Data.BaseDocumentContent.AnnotationData != null && Data.BaseDocumentContent.AnnotationData.Length > 0)
            {
              _pdfhelper.MergeFdf(pdfDoc, Data.BaseDocumentContent.AnnotationData);
              pdfDoc = _pdfhelper.GetPdfDoc(_pdfhelper.Save(pdfDoc));
            }

            // When bookmarks are not saved inside the PDF, stored bookmarks titled "Page N" are
            // recreated as root bookmarks if no bookmark with that title exists. Each gets a
            // fit-page go-to on its stored page. Entries without a page are skipped.
            if (!Settings.Default.SaveBookmarkInDocument)
            {
              foreach (var bookmark in Data.BaseBookmarks.ToList().Where(b => b.Title.StartsWith("Page ")))
              {
                var pdfBookmark = pdfDoc.GetFirstBookmark().Find(bookmark.Title);
                if (!pdfBookmark.IsValid())
                {
                  if (bookmark.Page.HasValue)
                  {
                    pdfBookmark = pdftron.PDF.Bookmark.Create(pdfDoc, bookmark.Title);
                    pdfBookmark.SetAction(pdftron.PDF.Action.CreateGoto(Destination.CreateFit(pdfDoc.GetPage(bookmark.Page.Value))));
                    pdfDoc.AddRootBookmark(pdfBookmark);
                  }
                }
              }
            }

            // New documents always open at fit width in single continuous mode. OpenViewer's page
            // argument and OnSetDoc may then move the view.
            _pdfViewer.SetDoc(pdfDoc);
            _pdfViewer.SetPageViewMode(PDFViewWPF.PageViewMode.FitWidth);
            _pdfViewer.SetPagePresentationMode(PDFViewWPF.PagePresentationMode.SingleContinuous);
          }
          else if (DataContext is byte[])
          {
            // A raw byte array DataContext is shown read-only, with annotations turned off and no
            // checksum or annotation merging.
            var data = (byte[])DataContext;
            AnnotationsAllowed = false;
            _pdfViewer.SetDoc(_pdfhelper.GetPdfDoc(data));
            _pdfViewer.SetPageViewMode(PDFViewWPF.PageViewMode.FitWidth);
            _pdfViewer.SetPagePresentationMode(PDFViewWPF.PagePresentationMode.SingleContinuous);
          }
          else
          {
            // Reached when DataContext is a DocumentBase whose blob is null. Unless the load is
            // already forced, the document is refetched through ReloadDocument.
            Logger.Instance.Log(Level.Error, "Viewer.ControlLoaded", "Empty document {0}:{1}{2}", Data.Id, Data.Title, Data.PhysicalType);
            if (!force)
            {
              ReloadDocument(counter);
            }
          }
        }
      }
      catch (Exception e)
      {
        // Any other failure during loading is shown to the user, restarts the PDF library through
        // a fresh helper and closes the window.
        Logger.Instance.Log(Level.Error, "Viewer.ControlLoaded", e);
        MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
        PdfNetHelper.Terminate();
        _pdfhelper = new PdfNetHelper();
        Window.Close();
      }
    }

    /// <summary>
    /// Refetches the document from the service while three things hold: the server version is high
    /// enough, the checksum test is not disabled and counter has not passed ChecksumCheckRetry.
    /// Otherwise it warns and loads with force. With a retry setting of 2, repeated mismatches
    /// reload at counters 1 and 2. At counter 3 the warning is shown and LoadDocument(4, true)
    /// skips the check.
    /// </summary>
    private void ReloadDocument(int counter)
    {
      if (Sync.TwelveServiceLayer.Instance.GetVersion().Version >= new Version("3.4.7") &&
        !SystemParameters.DisableDocumentChecksumTest &&
        counter <= Settings.Default.ChecksumCheckRetry)
      {
        // The service call and the database save run on a worker thread. Every touch of the
        // dialog, the parent window, DataContext and the load itself is marshalled back through
        // Dispatcher.Invoke. The dialog is shown modeless, so the reload starts at once; a reload
        // that fails is logged and counts as one attempt.
        new System.Threading.Thread(() =>
        {
          ModernDialog dialog = null;
          DocumentBase data = null;
          Dispatcher.Invoke(new System.Action(() =>
          {
            ParentWindow.IsProgress = true;
            dialog = new ModernDialog
            {
              Title = Translations.MessageTitleDocumentCorrupt,
              Owner = ParentWindow,
              Content = new BBCodeBlock { BBCode = Translations.MessageBodyDocumentCorrupt, Margin = new Thickness(0, 0, 0, 8) },
              Buttons = new Button[0],
              MinHeight = 0,
              MinWidth = 0,
              MaxHeight = 480,
              MaxWidth = 640
            };
            dialog.Show();
            data = Data;
          }));

          try
          {
            // ViewDate is restamped and saved only when the service call returns without throwing.
            // Either way, the load that follows counts as the next attempt.
            Sync.TwelveServiceLayer.Instance.ReloadDocument(data);
            data.ViewDate = DateTime.Now;
            TwelveDataLayer.Instance.SaveChanges();
          }
          catch (Exception exception)
          {
            Logger.Instance.Log(Level.Error, "Viewer.ReloadDocument", exception);
          }

          Dispatcher.Invoke(new System.Action(() =>
          {
            dialog?.Close();
            dialog = null;
            ParentWindow.IsProgress = false;
            // DataContext is assigned the same entity again before reloading, with the attempt
            // counter incremented.
            DataContext = data;
            LoadDocument(++counter);
            Window.Focus();
          }));
        }).Start();
      }
      else
      {
        MessageBox.Show(Translations.MessageBodyDocumentCorruptUnableToRestore, Translations.MessageTitleDocumentCorrupt, MessageBoxButton.OK, MessageBoxImage.Hand);
        LoadDocument(++counter, true);
      }
    }

    /// <summary>
    /// The mask test only requires the Control bit, so Ctrl+Shift+F and Ctrl+Shift+S also trigger
    /// Find and Save.
    /// </summary>
    private void ControlKeyDown(object sender, KeyEventArgs e)
    {
      if ((Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control) return;
      if (e.Key == Key.F)
        Find(sender, e);

      if (e.Key == Key.S)
        Save(sender, e);
    }

    /// <summary>
    /// Only SignatureDocument entities react. They are flagged for send-back and saved, and a
    /// collaboration sync starts when auto-sync is on.
    /// </summary>
    private void DocumentSigned(object sender, EventArgs eventArgs)
    {
      var document = Data as SignatureDocument;
      if (document == null) return;

      document.NeedsSendBack = true;
      TwelveDataLayer.Instance.SaveChanges();
      if (Settings.Default.AutoSyncOnStartup)
      {
        Sync.Synchronisation.Instance.RunCollaboration();
      }
    }

    /// <summary>
    /// Runs each time the viewer receives a document. The guard flag stops the slider update from
    /// echoing a zoom back. The one-shot bookmark and search requests are applied and cleared
    /// before the toolbar fields are filled.
    /// </summary>
    private void OnSetDoc(PDFViewWPF viewer)
    {
      _updatingFromPdfViewWpf = true;

      if (InitialBookmark != null)
      {
        var bookmarkItem = FindBookmark(InitialBookmark);
        if (bookmarkItem != null)
        {

          var action = bookmarkItem.Bookmark.GetAction();
          if (action.IsValid())
          {
            _pdfViewer.ExecuteAction(action);
          }
        }
        InitialBookmark = null;
      }

      if (InitialSearch != null)
      {
        Search.Text = InitialSearch;
        InitialSearch = null;
        Find(viewer, new RoutedEventArgs());
      }

      // The viewer's zoom factor is shown as a rounded percentage. For example, a factor of 1.5
      // shows "150" and 0.333 shows "33".
      var zoomPercent = (int)Math.Round(viewer.GetZoom() * 100);
      ZoomSlider.Value = viewer.GetZoom();
      ZoomValue.Text = zoomPercent.ToString();
      PageNumber.Text = viewer.GetCurrentPage().ToString();
      PageCount.Content = "/ " + viewer.GetPageCount();

      UpdateToolButtonStates();
      UpdatePageViewButtonStates();
      _updatingFromPdfViewWpf = false;
    }

    /// <summary>
    /// Same guard as OnSetDoc: the slider is moved without ZoomSliderValueChanged setting the zoom
    /// again.
    /// </summary>
    private void CurrentZoomChanged(PDFViewWPF viewer)
    {
      _updatingFromPdfViewWpf = true;
      ZoomSlider.Value = viewer.GetZoom();
      ZoomValue.Text = ((int)Math.Round(viewer.GetZoom() * 100)).ToString();
      _updatingFromPdfViewWpf = false;
    }

    private void CurrentPageNumberChanged(PDFViewWPF viewer, int currentPage, int totalPages)
    {
      PageNumber.Text = currentPage.ToString();
    }
    #endregion

    #region Private methods for toolbar buttons

    /// <summary>
    /// Does nothing if the user cancels the dialog. Otherwise it first stores the changes in the
    /// data layer, then writes the full PDF, annotations included, to the chosen path.
    /// </summary>
    private void Save(object sender, RoutedEventArgs e)
    {
      if (_pdfViewer.GetDoc() == null) return;

      var saveFileDialog = new SaveFileDialog
      {
        Filter = "PDF Files (*.pdf)|*.pdf|All Files (*.*)|*.*",
        DefaultExt = ".pdf",
        FileName = Data.Title
      };

      var result = saveFileDialog.ShowDialog();
      if (result != true) return;

      UpdateData();
      _pdfViewer.GetDoc().Save(saveFileDialog.FileName, SDF.SDFDoc.SaveOptions.e_compatibility);
    }

    private void Print(object sender, RoutedEventArgs e)
    {
      if (_pdfViewer.GetDoc() == null) return;

      var printDialog = new System.Windows.Controls.PrintDialog { UserPageRangeEnabled = true };
      var result = printDialog.ShowDialog();
      if (result != true) return;

      var printer = printDialog.PrintQueue;
      var printTicket = printDialog.PrintTicket;
      // The dialog's range applies only for a user-entered range. For "all pages" the range
      // becomes 1 to the viewer's page count.
      var pageRange = new PageSet(printDialog.PageRange.PageFrom, printDialog.PageRange.PageTo);
      if (printDialog.PageRangeSelection == System.Windows.Controls.PageRangeSelection.AllPages)
      {
        pageRange = new PageSet(1, _pdfViewer.GetPageCount());
      }

      var printerMode = new PrinterMode();
      // The copy count falls back to 1 when the print ticket does not specify one.
      printerMode.SetCopyCount(printTicket.CopyCount ?? 1);

      // A view rotated by 90 or 270 degrees prints in landscape. Any other rotation prints in
      // portrait.
      if (_pdfViewer.GetRotation() == pdftron.PDF.Page.Rotate.e_90 || _pdfViewer.GetRotation() == pdftron.PDF.Page.Rotate.e_270)
      {
        printerMode.SetOrientation(PrinterMode.Orientation.e_Orientation_Landscape);
      }
      else
      {
        printerMode.SetOrientation(PrinterMode.Orientation.e_Orientation_Portrait);
      }

      var backgroundWorker = new BackgroundWorker();
      backgroundWorker.DoWork += BackgroundPrintTask;
      backgroundWorker.RunWorkerCompleted += BackgroundPrintCompleted;
      // The document, printer, range, mode and layer context are packed into PrinterArguments, so
      // the background job does not read the control.
      backgroundWorker.RunWorkerAsync(new PrinterArguments(_pdfViewer.GetDoc(), printer.FullName, Data.Title, pageRange, printerMode, _pdfViewer.GetOCGContext()));
    }

    /// <summary>
    /// Runs on a worker thread and holds a read lock on the document for the whole print job. The
    /// lock is released in finally even if printing throws.
    /// </summary>
    private void BackgroundPrintTask(object sender, DoWorkEventArgs e)
    {
      var info = (PrinterArguments)e.Argument;
      try
      {
        info.DocToPrint.LockRead();
        pdftron.PDF.Print.StartPrintJob(info.DocToPrint, info.PrinterName, info.FileName, "", info.PageSet, info.PrinterMode, info.OcgContext);
      }
      catch (Exception error)
      {
        Logger.Instance.Log(Level.Error, "Viewer.BackgroundPrintTask", error, "Unable to print");
        // Rethrowing hands the failure to the worker, which passes it to BackgroundPrintCompleted
        // as e.Error.
        throw new Exception(error.Message);
      }
      finally
      {
        info.DocToPrint.UnlockRead();
      }
    }

    /// <summary>
    /// BackgroundWorker raises this on the thread that started it, so showing a message box here
    /// runs on the UI thread.
    /// </summary>
    private void BackgroundPrintCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      if (e.Error != null)
      {
        Logger.Instance.Log(Level.Error, "Viewer.BackgroundPrintCompleted", e.Error, "Printing failed");
        MessageBox.Show("Printing failed: " + Environment.NewLine + Environment.NewLine + e.Error.Message);
      }
    }

    /// <summary>
    /// An immutable bundle of everything BackgroundPrintTask needs, passed as the worker argument.
    /// </summary>
    private struct PrinterArguments
    {
      public readonly PDFDoc DocToPrint;
      public readonly string PrinterName;
      public readonly string FileName;
      public readonly PageSet PageSet;
      public readonly PrinterMode PrinterMode;
      public readonly pdftron.PDF.OCG.Context OcgContext;

      public PrinterArguments(PDFDoc docToPrint, string printerName, string fileName, PageSet pageSet, PrinterMode printerMode, pdftron.PDF.OCG.Context ocgContext)
      {
        this.DocToPrint = docToPrint;
        this.PrinterName = printerName;
        this.FileName = fileName;
        this.PageSet = pageSet;
        this.PrinterMode = printerMode;
        this.OcgContext = ocgContext;
      }
    }

    /// <summary>
    /// Cancels any search still running and removes the previous highlight and its stored result.
    /// Empty or whitespace text only moves focus to the search box, so no search starts.
    /// </summary>
    private void Find(object sender, RoutedEventArgs e)
    {
      if (_pdfViewer.GetDoc() == null) return;

      _pdfViewer.CancelFindText();
      ClearSearchSelection(true);

      if (string.IsNullOrWhiteSpace(Search.Text))
      {
        Search.Focus();
      }
      else
      {
        _pdfViewer.FindText(Search.Text, false, false, false, false);
      }
    }

    /// <summary>
    /// Stores the result, which may be empty, and draws the control's own overlay. It then clears
    /// the viewer's own selection and the tool manager's text highlight, so only the overlay
    /// remains.
    /// </summary>
    private void FindTextFinished(PDFViewWPF viewer, bool found, PDFViewWPF.Selection selection)
    {
      _currentSearchSelection = selection;
      HighlightSelection();

      _pdfViewer.ClearSelection();
      _toolManager.ClearSelectedTextHighlighting();
    }

    /// <summary>
    /// Removes the old overlay, then draws one translucent blue rectangle per quad of the stored
    /// selection. It returns true when at least one quad was drawn.
    /// </summary>
    private bool HighlightSelection()
    {
      ClearSearchSelection(false);
      if (_currentSearchSelection == null) return false;

      double[] quads = _currentSearchSelection.GetQuads();
      // Each quad is eight doubles, four x,y corner pairs in page space. A 16-element array
      // therefore gives 2 rectangles.
      int quadCount = quads.Length / 8;
      int pageNum = _currentSearchSelection.GetPageNum();
      List<System.Windows.Rect> rects = new List<System.Windows.Rect>();
      double x1, x2, x3, x4;
      double y1, y2, y3, y4;

      // Convert quads in PDF document space to on-screen Rect objects.
      for (int i = 0; i < quadCount; ++i)
      {
        x1 = quads[i * 8];
        y1 = quads[i * 8 + 1];
        x2 = quads[i * 8 + 2];
        y2 = quads[i * 8 + 3];
        x3 = quads[i * 8 + 4];
        y3 = quads[i * 8 + 5];
        x4 = quads[i * 8 + 6];
        y4 = quads[i * 8 + 7];

        _pdfViewer.ConvPagePtToScreenPt(ref x1, ref y1, pageNum);
        _pdfViewer.ConvPagePtToScreenPt(ref x2, ref y2, pageNum);
        _pdfViewer.ConvPagePtToScreenPt(ref x3, ref y3, pageNum);
        _pdfViewer.ConvPagePtToScreenPt(ref x4, ref y4, pageNum);

        // The on-screen box is the bounding rectangle of the four corners. For example, corners
        // (10,20), (110,20), (110,35) and (10,35) give Rect(10, 20, 100, 15).
        var minx = Math.Min(x1, Math.Min(x2, Math.Min(x3, x4)));
        var maxx = Math.Max(x1, Math.Max(x2, Math.Max(x3, x4)));
        var miny = Math.Min(y1, Math.Min(y2, Math.Min(y3, y4)));
        var maxy = Math.Max(y1, Math.Max(y2, Math.Max(y3, y4)));

        rects.Add(new System.Windows.Rect(minx, miny, maxx - minx, maxy - miny));
      }

      // Draw on-screen rectangles so user can see the text selection.
      System.Windows.Controls.Canvas canvas = _pdfViewer.GetCanvas();
      foreach (System.Windows.Rect rect in rects)
      {
        System.Windows.Shapes.Rectangle focusRect = new System.Windows.Shapes.Rectangle
        {
          Fill = new SolidColorBrush { Color = Colors.Blue, Opacity = 0.3 }
        };
        focusRect.Width = rect.Width;
        focusRect.Height = rect.Height;
        // Canvas positions add the scroll offsets to the screen coordinates. A left edge of 40
        // with a horizontal scroll of 300 is placed at 340.
        System.Windows.Controls.Canvas.SetLeft(focusRect, rect.Left + _pdfViewer.GetHScrollPos());
        System.Windows.Controls.Canvas.SetTop(focusRect, rect.Top + _pdfViewer.GetVScrollPos());

        canvas.Children.Add(focusRect);
        _onScreenSelection.Add(focusRect);
      }
      return quadCount > 0;
    }

    /// <summary>
    /// Each rectangle is removed from whichever canvas holds it before the list is emptied. With
    /// deleteSelection, the search result is also forgotten, so later layout changes stop redrawing
    /// it.
    /// </summary>
    private void ClearSearchSelection(bool deleteSelection = false)
    {
      foreach (System.Windows.Shapes.Rectangle rect in _onScreenSelection)
      {
        var canvas = rect.Parent as System.Windows.Controls.Canvas;
        if (canvas != null) canvas.Children.Remove(rect);
      }
      _onScreenSelection.Clear();

      if (deleteSelection)
        _currentSearchSelection = null;
    }

    /// <summary>
    /// Maps the button's CommandParameter to a tool. "RubberStamp" only opens the stamp menu below
    /// the button. Menu entries send "RubberStamp_&lt;name&gt;", which fall to Pan in the first
    /// switch and are then overridden.
    /// </summary>
    private void Tool(object sender, RoutedEventArgs e)
    {
      if (_pdfViewer.GetDoc() == null) return;

      var toolCommand = ((ICommandSource)sender).CommandParameter.ToString();
      if (toolCommand == "RubberStamp")
      {
        var button = (ModernButton)sender;
        button.ContextMenu.IsEnabled = true;
        button.ContextMenu.PlacementTarget = button;
        button.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
        button.ContextMenu.IsOpen = true;
      }
      else
      {
        var rubberStampIcon = RubberStamp.Icon.e_Unknown;
        var createAndLock = true;
        ToolManager.ToolType toolType;
        switch (toolCommand)
        {
          case "Select":
            toolType = ToolManager.ToolType.TextSelect;
            break;
          case "Edit":
            toolType = ToolManager.ToolType.Edit;
            break;
          case "Line":
            toolType = ToolManager.ToolType.Line;
            break;
          case "Arrow":
            toolType = ToolManager.ToolType.Arrow;
            break;
          case "Oval":
            toolType = ToolManager.ToolType.Oval;
            break;
          case "Rectangle":
            toolType = ToolManager.ToolType.Rect;
            break;
          case "Ink":
            toolType = ToolManager.ToolType.Ink;
            break;
          case "Highlight":
            toolType = ToolManager.ToolType.TextHighlight;
            break;
          case "Underline":
            toolType = ToolManager.ToolType.TextUnderline;
            break;
          case "Strikeout":
            toolType = ToolManager.ToolType.TextStrikeout;
            break;
          case "Squiggly":
            toolType = ToolManager.ToolType.TextSquiggly;
            break;
          case "TextBox":
            toolType = ToolManager.ToolType.TextCreate;
            break;
          case "StickyNote":
            toolType = ToolManager.ToolType.StickyNote;
            break;
          default:
            toolType = ToolManager.ToolType.Pan;
            break;
        }

        // An unknown stamp name keeps the e_Unknown icon, but the rubber stamp tool is still
        // selected.
        if (toolCommand.StartsWith("RubberStamp_"))
        {
          toolType = ToolManager.ToolType.RubberStamp;
          switch (toolCommand.Replace("RubberStamp_", ""))
          {
            case "Approved":
              rubberStampIcon = RubberStamp.Icon.e_Approved;
              break;
            case "Experimental":
              rubberStampIcon = RubberStamp.Icon.e_Experimental;
              break;
            case "NotApproved":
              rubberStampIcon = RubberStamp.Icon.e_NotApproved;
              break;
            case "AsIs":
              rubberStampIcon = RubberStamp.Icon.e_AsIs;
              break;
            case "NotForPublicRelease":
              rubberStampIcon = RubberStamp.Icon.e_NotForPublicRelease;
              break;
            case "Confidential":
              rubberStampIcon = RubberStamp.Icon.e_Confidential;
              break;
            case "Final":
              rubberStampIcon = RubberStamp.Icon.e_Final;
              break;
            case "Sold":
              rubberStampIcon = RubberStamp.Icon.e_Sold;
              break;
            case "Departmental":
              rubberStampIcon = RubberStamp.Icon.e_Departmental;
              break;
            case "ForComment":
              rubberStampIcon = RubberStamp.Icon.e_ForComment;
              break;
            case "TopSecret":
              rubberStampIcon = RubberStamp.Icon.e_TopSecret;
              break;
            case "ForPublicRelease":
              rubberStampIcon = RubberStamp.Icon.e_ForPublicRelease;
              break;
            case "Draft":
              rubberStampIcon = RubberStamp.Icon.e_Draft;
              break;
          }
        }

        // The icon can only be applied after creation, and only when the created tool is a
        // RubberStampCreate.
        Tool tool = _toolManager.CreateTool(toolType, null, createAndLock);
        if (tool is RubberStampCreate)
        {
          ((RubberStampCreate)tool).Icon = rubberStampIcon;
        }
      }
    }
    #endregion

    #region Private methods for toolbar buttons

    /// <summary>
    /// A CommandParameter of "Width" selects fit width. Any other value selects fit page.
    /// </summary>
    private void Fit(object sender, RoutedEventArgs e)
    {
      if (_pdfViewer.GetDoc() == null) return;

      PDFViewWPF.PageViewMode pageViewMode;
      var fitCommand = ((System.Windows.Controls.Primitives.ButtonBase)sender).CommandParameter.ToString();
      if (fitCommand == "Width") pageViewMode = PDFViewWPF.PageViewMode.FitWidth;
      else pageViewMode = PDFViewWPF.PageViewMode.FitPage;

      _pdfViewer.SetPageViewMode(pageViewMode);
    }

    private void Rotate(object sender, RoutedEventArgs e)
    {
      if (_pdfViewer.GetDoc() == null) return;

      var rotateCommand = ((System.Windows.Controls.Primitives.ButtonBase)sender).CommandParameter.ToString();
      if (rotateCommand == "Clockwise") _pdfViewer.RotateClockwise();
      else _pdfViewer.RotateCounterClockwise();
    }

    /// <summary>
    /// Unrecognised commands, including "First", go to the first page.
    /// </summary>
    private void Page(object sender, RoutedEventArgs e)
    {
      if (_pdfViewer.GetDoc() == null) return;

      var pageCommand = ((System.Windows.Controls.Primitives.ButtonBase)sender).CommandParameter.ToString();
      switch (pageCommand)
      {
        case "Previous":
          _pdfViewer.GotoPreviousPage();
          break;
        case "Next":
          _pdfViewer.GotoNextPage();
          break;
        case "Last":
          _pdfViewer.GotoLastPage();
          break;
        default:
          _pdfViewer.GotoFirstPage();
          break;
      }
    }

    /// <summary>
    /// Each step multiplies or divides the zoom by 1.25. From 1.0, "In" gives 1.25 and then 1.5625,
    /// while "Out" gives 0.8.
    /// </summary>
    private void Zoom(object sender, RoutedEventArgs e)
    {
      if (_pdfViewer.GetDoc() == null) return;

      var zoomCommand = ((System.Windows.Controls.Primitives.ButtonBase)sender).CommandParameter.ToString();
      if (zoomCommand == "In")
        _pdfViewer.SetZoom(_pdfViewer.GetZoom() * 1.25);
      else
        _pdfViewer.SetZoom(_pdfViewer.GetZoom() / 1.25);
    }

    /// <summary>
    /// Toggles presentation mode. The pan tool is selected first in both directions. Entering
    /// records the view mode and window state and maximizes, and leaving restores both. The window,
    /// tray, footer sizes and page mode then follow _isPresenting.
    /// </summary>
    private void TogglePresentation(object sender, RoutedEventArgs e)
    {
      if (_pdfViewer.GetDoc() == null) return;

      _toolManager.CreateTool(ToolManager.ToolType.Pan, null, true);
      // Starts as Maximized, so entering presentation maximizes the window and only leaving uses
      // the saved state.
      var windowState = WindowState.Maximized;
      if (!_isPresenting)
      {
        _isPresenting = true;
        _modeBeforePresenting = _pdfViewer.GetPageViewMode();
        _pdfViewer.SetPageViewMode(PDFViewWPF.PageViewMode.FitPage);
        _windowStateBeforePresenting = Window.WindowState;
      }
      else
      {
        _isPresenting = false;
        _pdfViewer.SetPageViewMode(_modeBeforePresenting);
        windowState = _windowStateBeforePresenting;
      }
      // While presenting the window stays on top and cannot be minimized, and the main toolbar
      // tray is hidden.
      Window.Topmost = _isPresenting;
      Window.CanMinimize = !_isPresenting;
      Window.WindowState = windowState;
      MainTray.Visibility = _isPresenting ? Visibility.Collapsed : Visibility.Visible;
      foreach (var fmb in VisualTreeAssistant.FindChildren<ModernButton>(FooterTray))
      {
        // The footer is shrunk for presentation. Navigation icons go from 12 to 8, other icons
        // from 22 to 12, button circles from 40 to 22, and text from 18 to 12.
        if ("First".Equals(fmb.CommandParameter) || "Previous".Equals(fmb.CommandParameter) || "Next".Equals(fmb.CommandParameter) || "Last".Equals(fmb.CommandParameter))
        {
          fmb.IconHeight = _isPresenting ? 8 : 12;
          fmb.IconWidth = _isPresenting ? 8 : 12;
        }
        else
        {
          fmb.IconHeight = _isPresenting ? 12 : 22;
          fmb.IconWidth = _isPresenting ? 12 : 22;
        }
        fmb.EllipseDiameter = _isPresenting ? 22 : 40;
      }
      foreach (var tb in VisualTreeAssistant.FindChildren<TextBox>(FooterTray))
      {
        tb.FontSize = _isPresenting ? 12 : 18;
      }
      foreach (var label in VisualTreeAssistant.FindChildren<Label>(FooterTray))
      {
        label.FontSize = _isPresenting ? 12 : 18;
      }
      // Presentation shows one page at a time. Normal viewing scrolls continuously.
      _pdfViewer.SetPagePresentationMode(_isPresenting ? PDFViewWPF.PagePresentationMode.Single : PDFViewWPF.PagePresentationMode.SingleContinuous);
      Presentation.IsSelected = _isPresenting;
    }

    #endregion

    #region Control resizing

    private void ToolbarLoaded(object sender, RoutedEventArgs e)
    {
      UpdateToolbarOverflowGrid((System.Windows.Controls.ToolBar)sender);
    }

    private void ToolbarSizeChanged(object sender, SizeChangedEventArgs e)
    {
      UpdateToolbarOverflowGrid((System.Windows.Controls.ToolBar)sender);
    }

    /// <summary>
    /// Adjust the overflow grid and the toolbar’s margin according
    /// to the presence/absence of overflow items.
    /// </summary>
    void UpdateToolbarOverflowGrid(System.Windows.Controls.ToolBar toolBar)
    {
      var overflowGrid = toolBar.Template.FindName("OverflowGrid", toolBar) as Grid;
      if (overflowGrid != null)
      {
        overflowGrid.Visibility = toolBar.HasOverflowItems ? Visibility.Visible : Visibility.Collapsed;
      }
      var mainPanelBorder = toolBar.Template.FindName("MainPanelBorder", toolBar) as Border;
      if (mainPanelBorder != null)
      {
        mainPanelBorder.Margin = toolBar.HasOverflowItems ? new Thickness(0, 0, 11, 0) : new Thickness();
      }
    }
    #endregion

    #region UI Events

    /// <summary>
    /// Ignores changes made by the viewer itself through the guard flag. A user change updates the
    /// percentage text, for example 0.75 to "75", and sets the zoom.
    /// </summary>
    private void ZoomSliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
      if (_updatingFromPdfViewWpf || _pdfViewer == null) return;
      ZoomValue.Text = ((int)Math.Round(e.NewValue * 100)).ToString();
      _pdfViewer.SetZoom(e.NewValue, true);
    }

    /// <summary>
    /// Works only on Return. The text is read as a percentage, so "150" sets a factor of 1.5. Text
    /// that does not parse as an integer is ignored.
    /// </summary>
    private void ZoomKeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key != Key.Return || string.IsNullOrWhiteSpace(ZoomValue.Text)) return;

      int zoom;
      if (int.TryParse(ZoomValue.Text, out zoom))
      {
        _pdfViewer.SetZoom(zoom / 100.0);
      }
    }

    /// <summary>
    /// Works only on Return. A parsed number goes straight to the viewer.
    /// </summary>
    private void PageNumberKeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key != Key.Return || string.IsNullOrWhiteSpace(PageNumber.Text)) return;

      int pageNumber;
      if (int.TryParse(PageNumber.Text, out pageNumber))
      {
        _pdfViewer.SetCurrentPage(pageNumber);
      }
    }

    private void SearchKeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key != Key.Return) return;

      Find(sender, e);
    }

    #endregion

    #region Sidebar
    /// <summary>
    /// Toggles one sidebar panel and hides the other. Opening a panel that turns out empty calls
    /// Side again. That call sees the panel visible and collapses it, so an empty panel closes at
    /// once with both buttons deselected.
    /// </summary>
    private void Side(object sender, RoutedEventArgs e)
    {
      if (_pdfViewer.GetDoc() == null) return;

      // The side column is sized to its content, so a collapsed panel takes no width.
      SideColumn.Width = GridLength.Auto;

      var command = ((System.Windows.Controls.Primitives.ButtonBase)sender).CommandParameter.ToString();
      if (command == "Annotations")
      {
        if (AnnotationListBox.Visibility == Visibility.Visible)
        {
          AnnotationListBox.Visibility = Visibility.Collapsed;
          SideAnnotations.IsSelected = false;
          SideBookmarks.IsSelected = false;
        }
        else
        {
          UpdateAnnotationList();
          AnnotationListBox.Visibility = Visibility.Visible;
          BookmarkTreeView.Visibility = Visibility.Collapsed;
          SideAnnotations.IsSelected = true;
          SideBookmarks.IsSelected = false;
          if (Annotations.Count == 0)
          {
            Side(sender, e);
          }
        }
      }
      else
      {
        if (BookmarkTreeView.Visibility == Visibility.Visible)
        {
          BookmarkTreeView.Visibility = Visibility.Collapsed;
          SideBookmarks.IsSelected = false;
          SideAnnotations.IsSelected = false;
        }
        else
        {
          UpdateBookmarkTree();
          BookmarkTreeView.Visibility = Visibility.Visible;
          AnnotationListBox.Visibility = Visibility.Collapsed;
          SideBookmarks.IsSelected = true;
          SideAnnotations.IsSelected = false;
          if (Bookmarks.Count == 0)
          {
            Side(sender, e);
          }
        }
      }
    }

    /// <summary>
    /// Toggles a "Page N" bookmark for the current page, for example "Page 7". If Find returns a
    /// valid bookmark with that title it is deleted. Otherwise a root bookmark with a fit-page
    /// go-to on that page is added.
    /// </summary>
    private void Bookmark(object sender, RoutedEventArgs e)
    {
      if (_pdfViewer.GetDoc() == null) return;

      var document = _pdfViewer.GetDoc();
      var currentPage = _pdfViewer.GetCurrentPage();
      var title = string.Format("Page {0}", currentPage);
      var bookmark = document.GetFirstBookmark().Find(title);
      if (bookmark.IsValid())
      {
        bookmark.Delete();
      }
      else
      {
        bookmark = pdftron.PDF.Bookmark.Create(document, title);
        bookmark.SetAction(pdftron.PDF.Action.CreateGoto(Destination.CreateFit(document.GetPage(currentPage))));
        document.AddRootBookmark(bookmark);
      }

      // Marks the outline as changed for UpdateData. An open bookmark panel is refreshed and
      // closes if no bookmarks remain.
      _bookmarkschanged = true;
      if (BookmarkTreeView.Visibility == Visibility.Visible)
      {
        UpdateBookmarkTree();
        if (Bookmarks.Count == 0)
        {
          Side(SideBookmarks, e);
        }
      }
    }

    #region Annotation items

    /// <summary>
    /// Row model for the annotation sidebar. Every setter raises PropertyChanged only when the
    /// value actually changes.
    /// </summary>
    public class Annotation : INotifyPropertyChanged
    {
      string s_id, s_title, s_type, s_author, s_content, s_position;
      int? s_page;
      bool s_isSelected;
      DateTime s_date;
      System.Windows.Media.Geometry s_icon;
      pdftron.PDF.Action s_action;

      public string Id
      {
        get { return s_id; }
        set
        {
          if (string.Equals(s_id, value, StringComparison.Ordinal)) return;
          s_id = value;
          OnPropertyChanged("Id");
        }
      }

      public string Title
      {
        get { return s_title; }
        set
        {
          if (string.Equals(s_title, value, StringComparison.Ordinal)) return;
          s_title = value;
          OnPropertyChanged("Title");
        }
      }

      public int? Page
      {
        get { return s_page; }
        set
        {
          if (Equals(s_page, value)) return;
          s_page = value;
          OnPropertyChanged("Page");
        }
      }

      public System.Windows.Media.Geometry Icon
      {
        get { return s_icon; }
        set
        {
          if (Equals(s_icon, value)) return;
          s_icon = value;
          OnPropertyChanged("Icon");
        }
      }

      public DateTime Date
      {
        get { return s_date; }
        set
        {
          if (Equals(s_date, value)) return;
          s_date = value;
          OnPropertyChanged("Date");
        }
      }

      public bool IsSelected
      {
        get { return s_isSelected; }
        set
        {
          if (s_isSelected == value) return;
          s_isSelected = value;
          OnPropertyChanged("IsSelected");
        }
      }

      public string Type
      {
        get { return s_type; }
        set
        {
          if (string.Equals(s_type, value, StringComparison.Ordinal)) return;
          s_type = value;
          OnPropertyChanged("Type");
        }
      }

      public string Author
      {
        get { return s_author; }
        set
        {
          if (string.Equals(s_author, value, StringComparison.Ordinal)) return;
          s_author = value;
          OnPropertyChanged("Author");
        }
      }

      public string Content
      {
        get { return s_content; }
        set
        {
          if (string.Equals(s_content, value, StringComparison.Ordinal)) return;
          s_content = value;
          OnPropertyChanged("Content");
        }
      }

      public string Position
      {
        get { return s_position; }
        set
        {
          if (string.Equals(s_position, value, StringComparison.Ordinal)) return;
          s_position = value;
          OnPropertyChanged("Position");
        }
      }

      public pdftron.PDF.Action Action
      {
        get { return s_action; }
        set
        {
          if (Equals(s_action, value)) return;
          s_action = value;
          OnPropertyChanged("Action");
        }
      }

      [NonSerialized]
                private PropertyChangedEventHandler s_propertyChanged;
                /// <summary>
                /// Subscribe and unsubscribe retry a compare-and-swap until no other thread changed
                /// the handler list in between, so concurrent changes are not lost.
                /// </summary>
                public event PropertyChangedEventHandler PropertyChanged
                {
                    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Subscribing to an event from child classes is the primary reason to use this mechanism to bypass the overhead of the CallPropertyChanged() method."), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2109:ReviewVisibleEventHandlers", Justification = "Subscribing to an event from child classes is the primary reason to use this mechanism to bypass the overhead of the CallPropertyChanged() method.")]
                    add
                    {
                        PropertyChangedEventHandler handler = s_propertyChanged;
                        PropertyChangedEventHandler existing;
                        do
                        {
                            existing = handler;
                            PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)System.Delegate.Combine(existing, value);
                            handler = System.Threading.Interlocked.CompareExchange(ref s_propertyChanged, newHandler, existing);
                        }
                        while ((object)handler != existing);
                    }
                    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Subscribing to an event from child classes is the primary reason to use this mechanism to bypass the overhead of the CallPropertyChanged() method."), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2109:ReviewVisibleEventHandlers", Justification = "Subscribing to an event from child classes is the primary reason to use this mechanism to bypass the overhead of the CallPropertyChanged() method.")]
                    remove
                    {
                        PropertyChangedEventHandler handler = s_propertyChanged;
                        PropertyChangedEventHandler existing;
                        do
                        {
                            existing = handler;
                            PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)System.Delegate.Remove(existing, value);
                            handler = System.Threading.Interlocked.CompareExchange(ref s_propertyChanged, newHandler, existing);
                        }
                        while ((object)handler != existing);
                    }
                }

                [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "This method actually has a complete implementation despite being generalized by name."), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "This method actually has a complete implementation despite being generalized by name.")]
                public virtual void OnPropertyChanged(string propertyName)
                {
                    // The handler is copied to a local first, so an unsubscribe between the null
                    // check and the call cannot cause a null invocation.
                    PropertyChangedEventHandler handler = s_propertyChanged;

                    if (null != handler)
                    {
                        handler(this, new PropertyChangedEventArgs(propertyName));
                    }
        }
    }
    #endregion

    /// <summary>
    /// The annotation list grouped by the key "Page N", filled by UpdateAnnotationList.
    /// </summary>
    List<IGrouping<string, Annotation>> s_annotations;
    public List<IGrouping<string, Annotation>> Annotations
    {
      get { return s_annotations; }
      set
      {
        if (Equals(s_annotations, value)) return;
        s_annotations = value;
        OnPropertyChanged("Annotations");
      }
    }

    #region Bookmark items

    /// <summary>
    /// Tree node for the bookmark sidebar. It wraps the PDF bookmark, whose go-to action is run on
    /// selection, and holds its children in Items.
    /// </summary>
    public class BookmarkItem : INotifyPropertyChanged
    {
      string s_id, s_title;
      int? s_page;
      pdftron.PDF.Bookmark s_bookmark;
      bool s_isExpanded, s_isSelected;
      List<BookmarkItem> s_items;

      public string Id
      {
        get { return s_id; }
        set
        {
          if (string.Equals(s_id, value, StringComparison.Ordinal)) return;
          s_id = value;
          OnPropertyChanged("Id");
        }
      }

      public string Title
      {
        get { return s_title; }
        set
        {
          if (string.Equals(s_title, value, StringComparison.Ordinal)) return;
          s_title = value;
          OnPropertyChanged("Title");
        }
      }

      public int? Page
      {
        get { return s_page; }
        set
        {
          if (Equals(s_page, value)) return;
          s_page = value;
          OnPropertyChanged("Page");
        }
      }

      public pdftron.PDF.Bookmark Bookmark
      {
        get { return s_bookmark; }
        set
        {
          if (Equals(s_bookmark, value)) return;
          s_bookmark = value;
          OnPropertyChanged("Bookmark");
        }
      }

      public bool IsExpanded
      {
        get { return s_isExpanded; }
        set
        {
          if (s_isExpanded == value) return;
          s_isExpanded = value;
          OnPropertyChanged("IsExpanded");
        }
      }

      public bool IsSelected
      {
        get { return s_isSelected; }
        set
        {
          if (s_isSelected == value) return;
          s_isSelected = value;
          OnPropertyChanged("IsSelected");
        }
      }

      public List<BookmarkItem> Items
      {
        get { return s_items; }
        set
        {
          if (Equals(s_items, value)) return;
          s_items = value;
          OnPropertyChanged("Items");
        }
      }


      [NonSerialized]
                private PropertyChangedEventHandler s_propertyChanged;
                public event PropertyChangedEventHandler PropertyChanged
                {
                    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Subscribing to an event from child classes is the primary reason to use this mechanism to bypass the overhead of the CallPropertyChanged() method."), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2109:ReviewVisibleEventHandlers", Justification = "Subscribing to an event from child classes is the primary reason to use this mechanism to bypass the overhead of the CallPropertyChanged() method.")]
                    add
                    {
                        PropertyChangedEventHandler handler = s_propertyChanged;
                        PropertyChangedEventHandler existing;
                        do
                        {
                            existing = handler;
                            PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)System.Delegate.Combine(existing, value);
                            handler = System.Threading.Interlocked.CompareExchange(ref s_propertyChanged, newHandler, existing);
                        }
                        while ((object)handler != existing);
                    }
                    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Subscribing to an event from child classes is the primary reason to use this mechanism to bypass the overhead of the CallPropertyChanged() method."), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2109:ReviewVisibleEventHandlers", Justification = "Subscribing to an event from child classes is the primary reason to use this mechanism to bypass the overhead of the CallPropertyChanged() method.")]
                    remove
                    {
                        PropertyChangedEventHandler handler = s_propertyChanged;
                        PropertyChangedEventHandler existing;
                        do
                        {
                            existing = handler;
                            PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)System.Delegate.Remove(existing, value);
                            handler = System.Threading.Interlocked.CompareExchange(ref s_propertyChanged, newHandler, existing);
                        }
                        while ((object)handler != existing);
                    }
                }

                [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "This method actually has a complete implementation despite being generalized by name."), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "This method actually has a complete implementation despite being generalized by name.")]
                public virtual void OnPropertyChanged(string propertyName)
                {
                    PropertyChangedEventHandler handler = s_propertyChanged;

                    if (null != handler)
                    {
                        handler(this, new PropertyChangedEventArgs(propertyName));
                    }
        }
    }
    #endregion

    /// <summary>
    /// The root level of the bookmark tree. BuildBookmarkTree replaces the list instance through
    /// this setter each time it adds a root.
    /// </summary>
    List<BookmarkItem> s_bookmarks;
    public List<BookmarkItem> Bookmarks
    {
      get { return s_bookmarks; }
      set
      {
        if (Equals(s_bookmarks, value)) return;
        s_bookmarks = value;
        OnPropertyChanged("Bookmarks");
      }
    }

    /// <summary>
    /// Rebuilds the bookmark tree from the PDF outline while the document is locked, then forces
    /// the tree view to refresh. Callers must make sure a document is loaded.
    /// </summary>
    private void UpdateBookmarkTree()
    {
      var document = _pdfViewer.GetDoc();
      document.Lock();

      if (Bookmarks == null) Bookmarks = new List<BookmarkItem>();
      Bookmarks.Clear();

      var item = document.GetFirstBookmark();
      if (item.IsValid())
      {
        BuildBookmarkTree(item, null);
      }
      document.Unlock();

      BookmarkTreeView.Items.Refresh();
    }

    /// <summary>
    /// Walks one sibling chain and recurses into children. Page is the destination page's index, or
    /// null when the destination has no page. Root ids are "0", "1" and so on, and a child id
    /// appends its position to the parent's id, so the third child of "1" is "12".
    /// </summary>
    private void BuildBookmarkTree(pdftron.PDF.Bookmark item, BookmarkItem parent)
    {
      var i = 0;
      while (item.IsValid())
      {
        var page = item.GetAction().GetDest().GetPage();
        var bookmark = new BookmarkItem
        {
          Title = item.GetTitle(),
          Page = page?.GetIndex(),
          Bookmark = item,
          Items = new List<BookmarkItem>()
        };
        if (item.IsOpen())
        {
          bookmark.IsExpanded = true;
        }
        if (parent == null)
        {
          bookmark.Id = i.ToString();
          Bookmarks.Add(bookmark);
          // Re-sorting after each insertion gives the same order as one stable sort at the end: by
          // page, with ties in outline order and bookmarks without a page first.
          Bookmarks = Bookmarks.OrderBy(b => b.Page).ToList();
        }
        else
        {
          bookmark.Id = parent.Id + i;
          parent.Items.Add(bookmark);
          parent.Items = parent.Items.OrderBy(b => b.Page).ToList();
        }

        if (item.HasChildren())
        {
          BuildBookmarkTree(item.GetFirstChild(), bookmark);
        }
        item = item.GetNext();
        i++;
      }
    }

    /// <summary>
    /// Selecting a tree node runs its bookmark's go-to action while the document is locked. A null
    /// selection, as when the tree is cleared, is ignored.
    /// </summary>
    private void BookmarksSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
      if (_pdfViewer.GetDoc() == null) return;
      if (e.NewValue == null) return;

      var document = _pdfViewer.GetDoc();
      document.Lock();
      var action = ((BookmarkItem)e.NewValue).Bookmark.GetAction();
      if (action.IsValid())
      {
        _pdfViewer.ExecuteAction(action);
      }
      document.Unlock();
    }

    /// <summary>
    /// Lists the visible annotations of every page under a document lock. Hidden annotations,
    /// popups, form widgets, links and 3D annotations are skipped. Pages are scanned in ascending
    /// order, and GroupBy keeps first-seen order, so groups come out by page.
    /// </summary>
    private void UpdateAnnotationList()
    {
      var document = _pdfViewer.GetDoc();
      document.Lock();

      var annotations = new List<Annotation>();
      for (var page = 1; page <= document.GetPageCount(); page++)
      {
        var pg = document.GetPage(page);
        for (var i = 0; i < pg.GetNumAnnots(); i++)
        {
          var annot = pg.GetAnnot(i);
          var annotType = annot.GetType();
          if (!annot.IsValid()) continue;
          if (annot.GetFlag(Annot.Flag.e_hidden)) continue;
          if (annotType == Annot.Type.e_Popup) continue;
          if (annotType == Annot.Type.e_Widget) continue;
          if (annotType == Annot.Type.e_Link) continue;
          if (annotType == Annot.Type.e_3D) continue;

          var date = annot.GetDate();
          var rect = annot.GetRect();
          var markup = new Markup(annot);
          // Position joins the rectangle as "x1|y1|x2|y2". The action scrolls the page so its top
          // is at rect.y2, and the date is kept to whole seconds without a time zone; an annotation
          // without a date (all fields 0) gets the default date.
          annotations.Add(new Annotation
          {
            Id = string.Concat(page, i),
            Title = markup.GetSubject(),
            Page = page,
            Date = date.year == 0 ? default(DateTime) : new DateTime(date.year, date.month, date.day, date.hour, date.minute, date.second),
            Author = markup.GetTitle(),
            Content = annot.GetContents(),
            Type = annotType.ToString(),
            Icon = GetAnnotationIcon(annotType),
            Position = String.Join("|", new[] { rect.x1, rect.y1, rect.x2, rect.y2 }),
            Action = pdftron.PDF.Action.CreateGoto(Destination.CreateFitBH(pg, rect.y2))
          });
        }
      }

      // The group key is the text "Page " plus the page number, for example "Page 3".
      Annotations = annotations.GroupBy(a => "Page " + a.Page).ToList();
      document.Unlock();
    }

    /// <summary>
    /// Maps annotation types to the toolbar's icon resources. Polylines use the arrow icon, and any
    /// type not listed gets null.
    /// </summary>
    private System.Windows.Media.Geometry GetAnnotationIcon(Annot.Type type)
    {
      switch (type)
      {
        case Annot.Type.e_Ink:
          return (System.Windows.Media.Geometry)MainTray.Resources["InkToolIcon"];
        case Annot.Type.e_Stamp:
          return (System.Windows.Media.Geometry)MainTray.Resources["RubberStampToolIcon"];
        case Annot.Type.e_StrikeOut:
          return (System.Windows.Media.Geometry)MainTray.Resources["StrikeoutToolIcon"];
        case Annot.Type.e_Squiggly:
          return (System.Windows.Media.Geometry)MainTray.Resources["SquigglyToolIcon"];
        case Annot.Type.e_Underline:
          return (System.Windows.Media.Geometry)MainTray.Resources["UnderlineToolIcon"];
        case Annot.Type.e_Highlight:
          return (System.Windows.Media.Geometry)MainTray.Resources["HighlightToolIcon"];
        case Annot.Type.e_Polyline:
          return (System.Windows.Media.Geometry)MainTray.Resources["ArrowToolIcon"];
        case Annot.Type.e_Circle:
          return (System.Windows.Media.Geometry)MainTray.Resources["OvalToolIcon"];
        case Annot.Type.e_Square:
          return (System.Windows.Media.Geometry)MainTray.Resources["RectangleToolIcon"];
        case Annot.Type.e_Line:
          return (System.Windows.Media.Geometry)MainTray.Resources["LineToolIcon"];
        case Annot.Type.e_FreeText:
          return (System.Windows.Media.Geometry)MainTray.Resources["TextBoxToolIcon"];
        case Annot.Type.e_Text:
          return (System.Windows.Media.Geometry)MainTray.Resources["StickyNoteToolIcon"];
      }
      return null;
    }

    /// <summary>
    /// Marks the routed event handled so it does not travel further. It then runs the go-to action
    /// prepared in UpdateAnnotationList under a document lock.
    /// </summary>
    private void OpenAnnotation(object sender, RoutedEventArgs e)
    {
      e.Handled = true;
      var annotationItem = ((FrameworkElement)sender).DataContext as Annotation;
      if (annotationItem == null) return;
      if (_pdfViewer.GetDoc() == null) return;

      var document = _pdfViewer.GetDoc();
      document.Lock();

      var action = annotationItem.Action;
      if (action.IsValid())
      {
        _pdfViewer.ExecuteAction(action);
      }
      document.Unlock();
    }
    #endregion

    #region Cleanup

    /// <summary>
    /// Takes the document before disposing the view, so it can still be disposed afterwards. When
    /// no document was loaded, only the view is disposed.
    /// </summary>
    public void Dispose()
    {
      var document = _pdfViewer.GetDoc();
      _pdfViewer.Dispose();
      if (document == null) return;
      document.Dispose();
    }
    #endregion

    /// <summary>
    /// Swaps the bound entity and loads it as a first, unforced attempt.
    /// </summary>
    public void ChangeDocument(DocumentBase document)
    {
      DataContext = document;

      LoadDocument();
    }
    #region INotifyPropertyChanged Members

    [NonSerialized]
    private PropertyChangedEventHandler s_propertyChanged;
    /// <summary>
    /// Same lock-free subscribe and unsubscribe pattern as in the item classes, for the control's
    /// own property notifications.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged
    {
      [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Subscribing to an event from child classes is the primary reason to use this mechanism to bypass the overhead of the CallPropertyChanged() method."), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2109:ReviewVisibleEventHandlers", Justification = "Subscribing to an event from child classes is the primary reason to use this mechanism to bypass the overhead of the CallPropertyChanged() method.")]
      add
      {
        PropertyChangedEventHandler handler = s_propertyChanged;
        PropertyChangedEventHandler existing;
        do
        {
          existing = handler;
          PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)System.Delegate.Combine(existing, value);
          handler = System.Threading.Interlocked.CompareExchange(ref s_propertyChanged, newHandler, existing);
        }
        while ((object)handler != existing);
      }
      [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Subscribing to an event from child classes is the primary reason to use this mechanism to bypass the overhead of the CallPropertyChanged() method."), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2109:ReviewVisibleEventHandlers", Justification = "Subscribing to an event from child classes is the primary reason to use this mechanism to bypass the overhead of the CallPropertyChanged() method.")]
      remove
      {
        PropertyChangedEventHandler handler = s_propertyChanged;
        PropertyChangedEventHandler existing;
        do
        {
          existing = handler;
          PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)System.Delegate.Remove(existing, value);
          handler = System.Threading.Interlocked.CompareExchange(ref s_propertyChanged, newHandler, existing);
        }
        while ((object)handler != existing);
      }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "This method actually has a complete implementation despite being generalized by name."), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "This method actually has a complete implementation despite being generalized by name.")]
    public virtual void OnPropertyChanged(string propertyName)
    {
      // Copies the handler list before the check, so it cannot become null between the test and
      // the call.
      PropertyChangedEventHandler handler = s_propertyChanged;

      if (null != handler)
      {
        handler(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    #endregion
  }
}
