// Part of a stand-in for FirstFloor.ModernUI: the application window with menu links, a page frame,
// title links, a right bar, an app bar and a progress area.

using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using FirstFloor.ModernUI.Presentation;
using FirstFloor.ModernUI.Windows.Navigation;

namespace FirstFloor.ModernUI.Windows.Controls
{
    /// <summary>
    /// A window whose default template (Themes/Generic.xaml) shows, from top to bottom: the menu links
    /// (a row of tabs; choosing one sets <see cref="ContentSource"/>), the title links and the toggle for the
    /// right bar, the page title, the page at <see cref="ContentSource"/> in a <see cref="ModernFrame"/> (or
    /// the window's Content when that is set) with the right bar over its right edge, the app bar and the
    /// progress area (message, progress bar, buttons raising <see cref="ProgressStart"/> and
    /// <see cref="ProgressCancel"/>). The style "BlankWindow" of Assets/ModernUI.xaml shows only the Content.
    /// </summary>
    [TemplatePart(Name = PartFrame, Type = typeof(ModernFrame))]
    [TemplatePart(Name = PartMenuLinks, Type = typeof(Selector))]
    [TemplatePart(Name = PartTitleLinks, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = PartAppBar, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = PartProgressStart, Type = typeof(ButtonBase))]
    [TemplatePart(Name = PartProgressCancel, Type = typeof(ButtonBase))]
    public class ModernWindow : Window
    {
        private const string PartFrame = "PART_Frame";
        private const string PartMenuLinks = "PART_MenuLinks";
        private const string PartTitleLinks = "PART_TitleLinks";
        private const string PartAppBar = "PART_AppBar";
        private const string PartProgressStart = "PART_ProgressStart";
        private const string PartProgressCancel = "PART_ProgressCancel";

        public static readonly DependencyProperty ContentSourceProperty = DependencyProperty.Register(
            nameof(ContentSource), typeof(Uri), typeof(ModernWindow),
            new FrameworkPropertyMetadata(null, (d, e) => ((ModernWindow)d).OnContentSourceChanged()));

        public static readonly DependencyProperty MenuLinksProperty = DependencyProperty.Register(
            nameof(MenuLinks), typeof(LinkCollection), typeof(ModernWindow),
            new FrameworkPropertyMetadata(null, (d, e) => ((ModernWindow)d).SelectMenuLink()));

        public static readonly DependencyProperty TitleLinksProperty = DependencyProperty.Register(
            nameof(TitleLinks), typeof(LinkCollection), typeof(ModernWindow), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty RightBarContentProperty = DependencyProperty.Register(
            nameof(RightBarContent), typeof(object), typeof(ModernWindow), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ShowRightBarTextProperty = DependencyProperty.Register(
            nameof(ShowRightBarText), typeof(string), typeof(ModernWindow), new FrameworkPropertyMetadata("Settings"));

        public static readonly DependencyProperty IsRightBarOpenProperty = DependencyProperty.Register(
            nameof(IsRightBarOpen), typeof(bool), typeof(ModernWindow),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty PageTitleProperty = DependencyProperty.Register(
            nameof(PageTitle), typeof(string), typeof(ModernWindow), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty IsMenuVisibleProperty = DependencyProperty.Register(
            nameof(IsMenuVisible), typeof(bool), typeof(ModernWindow), new FrameworkPropertyMetadata(true));

        public static readonly DependencyProperty IsStartupProperty = DependencyProperty.Register(
            nameof(IsStartup), typeof(bool), typeof(ModernWindow), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty IsTitleVisibleProperty = DependencyProperty.Register(
            nameof(IsTitleVisible), typeof(bool), typeof(ModernWindow), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty AppBarContentProperty = DependencyProperty.Register(
            nameof(AppBarContent), typeof(object), typeof(ModernWindow),
            new FrameworkPropertyMetadata(null, (d, e) => ((ModernWindow)d).UpdateAppBar()));

        public static readonly DependencyProperty BackgroundContentProperty = DependencyProperty.Register(
            nameof(BackgroundContent), typeof(object), typeof(ModernWindow), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ProgressMessageProperty = DependencyProperty.Register(
            nameof(ProgressMessage), typeof(string), typeof(ModernWindow), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty IsProgressActiveProperty = DependencyProperty.Register(
            nameof(IsProgressActive), typeof(bool), typeof(ModernWindow), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty IsProgressIndeterminateProperty = DependencyProperty.Register(
            nameof(IsProgressIndeterminate), typeof(bool), typeof(ModernWindow), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty ProgressValueProperty = DependencyProperty.Register(
            nameof(ProgressValue), typeof(double), typeof(ModernWindow), new FrameworkPropertyMetadata(0d));

        private ModernFrame _frame;
        private Selector _menuLinks;
        private FrameworkElement _titleLinks;
        private FrameworkElement _appBar;
        private ButtonBase _progressStart;
        private ButtonBase _progressCancel;
        private bool _isAppBarShown;
        private bool _syncing;
        private bool _canMinimize = true;
        private WindowState _lastState = WindowState.Normal;

        static ModernWindow()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ModernWindow), new FrameworkPropertyMetadata(typeof(ModernWindow)));
        }

        public ModernWindow()
        {
            // Each window gets its own lists, so that XAML can add links to them.
            SetValue(MenuLinksProperty, new LinkCollection());
            SetValue(TitleLinksProperty, new LinkCollection());
            LinkNavigator = new DefaultLinkNavigator();
        }

        /// <summary>The page shown in the frame, e.g. "Pages/Login.xaml" (relative to the application).</summary>
        public Uri ContentSource
        {
            get { return (Uri)GetValue(ContentSourceProperty); }
            set { SetValue(ContentSourceProperty, value); }
        }

        /// <summary>The links of the menu; may be replaced by a new collection.</summary>
        public LinkCollection MenuLinks
        {
            get { return (LinkCollection)GetValue(MenuLinksProperty); }
            set { SetValue(MenuLinksProperty, value); }
        }

        /// <summary>The links shown at the top right (e.g. Help).</summary>
        public LinkCollection TitleLinks
        {
            get { return (LinkCollection)GetValue(TitleLinksProperty); }
            set { SetValue(TitleLinksProperty, value); }
        }

        /// <summary>The content of the right bar.</summary>
        public object RightBarContent
        {
            get { return GetValue(RightBarContentProperty); }
            set { SetValue(RightBarContentProperty, value); }
        }

        /// <summary>The caption of the button that opens and closes the right bar.</summary>
        public string ShowRightBarText
        {
            get { return (string)GetValue(ShowRightBarTextProperty); }
            set { SetValue(ShowRightBarTextProperty, value); }
        }

        /// <summary>Whether the right bar is shown.</summary>
        public bool IsRightBarOpen
        {
            get { return (bool)GetValue(IsRightBarOpenProperty); }
            set { SetValue(IsRightBarOpenProperty, value); }
        }

        /// <summary>The title shown above the page; hidden when null or empty.</summary>
        public string PageTitle
        {
            get { return (string)GetValue(PageTitleProperty); }
            set { SetValue(PageTitleProperty, value); }
        }

        /// <summary>Whether the menu links are shown.</summary>
        public bool IsMenuVisible
        {
            get { return (bool)GetValue(IsMenuVisibleProperty); }
            set { SetValue(IsMenuVisibleProperty, value); }
        }

        /// <summary>True while a start page (provisioning, selection, login) is shown: the synchronisation buttons are hidden.</summary>
        public bool IsStartup
        {
            get { return (bool)GetValue(IsStartupProperty); }
            set { SetValue(IsStartupProperty, value); }
        }

        /// <summary>Whether the window's Title is shown inside the window (BlankWindow style).</summary>
        public bool IsTitleVisible
        {
            get { return (bool)GetValue(IsTitleVisibleProperty); }
            set { SetValue(IsTitleVisibleProperty, value); }
        }

        /// <summary>The content of the app bar, shown after <see cref="ShowAppBar"/> until <see cref="HideAppBar"/>.</summary>
        public object AppBarContent
        {
            get { return GetValue(AppBarContentProperty); }
            set { SetValue(AppBarContentProperty, value); }
        }

        /// <summary>The object last passed to <see cref="ShowAppBar"/>.</summary>
        public object AppBarContext { get; private set; }

        /// <summary>Content shown behind the whole window content (e.g. a background image).</summary>
        public object BackgroundContent
        {
            get { return GetValue(BackgroundContentProperty); }
            set { SetValue(BackgroundContentProperty, value); }
        }

        /// <summary>The text of the progress area.</summary>
        public string ProgressMessage
        {
            get { return (string)GetValue(ProgressMessageProperty); }
            set { SetValue(ProgressMessageProperty, value); }
        }

        /// <summary>Whether the progress bar (and the cancel button) is shown.</summary>
        public bool IsProgressActive
        {
            get { return (bool)GetValue(IsProgressActiveProperty); }
            set { SetValue(IsProgressActiveProperty, value); }
        }

        /// <summary>Whether the progress bar runs without a value.</summary>
        public bool IsProgressIndeterminate
        {
            get { return (bool)GetValue(IsProgressIndeterminateProperty); }
            set { SetValue(IsProgressIndeterminateProperty, value); }
        }

        /// <summary>The progress, from 0 to 1.</summary>
        public double ProgressValue
        {
            get { return (double)GetValue(ProgressValueProperty); }
            set { SetValue(ProgressValueProperty, value); }
        }

        /// <summary>Called by the progress area's start button.</summary>
        public EventHandler ProgressStart { get; set; }

        /// <summary>Called by the progress area's cancel button.</summary>
        public EventHandler ProgressCancel { get; set; }

        /// <summary>Opens links (relative ones in this window, others with the shell).</summary>
        public DefaultLinkNavigator LinkNavigator { get; }

        /// <summary>The window this one was opened from (kept after Owner is cleared).</summary>
        public Window ParentOwner { get; set; }

        /// <summary>Whether the window may be minimized; when false a minimized window is restored.</summary>
        public bool CanMinimize
        {
            get { return _canMinimize; }
            set
            {
                _canMinimize = value;
                if (!value && WindowState == WindowState.Minimized)
                {
                    WindowState = _lastState;
                }
            }
        }

        /// <summary>Shows the app bar (with <see cref="AppBarContent"/>) and remembers <paramref name="context"/> as <see cref="AppBarContext"/>.</summary>
        public void ShowAppBar(object context)
        {
            AppBarContext = context;
            _isAppBarShown = true;
            UpdateAppBar();
        }

        /// <summary>Hides the app bar.</summary>
        public void HideAppBar()
        {
            _isAppBarShown = false;
            UpdateAppBar();
        }

        /// <summary>Forgets kept pages; the next navigation loads fresh ones (pages are not cached by this frame anyway).</summary>
        public void ResetContentCache()
        {
            _frame?.ResetContentCache();
        }

        /// <summary>
        /// The frame showing <paramref name="context"/>: the frame of the window when
        /// <paramref name="context"/> is a ModernWindow, else the nearest frame above it, else the frame
        /// of its ModernWindow. Null when there is none.
        /// </summary>
        public static ModernFrame FindFrame(FrameworkElement context)
        {
            if (context == null)
            {
                return null;
            }
            var window = context as ModernWindow;
            if (window != null)
            {
                window.ApplyTemplate();
                return window._frame;
            }
            DependencyObject current = context;
            while (current != null)
            {
                var frame = current as ModernFrame;
                if (frame != null)
                {
                    return frame;
                }
                current = (current is Visual ? VisualTreeHelper.GetParent(current) : null)
                          ?? LogicalTreeHelper.GetParent(current);
            }
            window = Window.GetWindow(context) as ModernWindow;
            if (window != null)
            {
                window.ApplyTemplate();
                return window._frame;
            }
            return null;
        }

        public override void OnApplyTemplate()
        {
            if (_frame != null)
            {
                _frame.SourceNavigated -= OnFrameSourceNavigated;
                _frame.NavigationCancelled -= OnFrameNavigationCancelled;
            }
            if (_menuLinks != null)
            {
                _menuLinks.SelectionChanged -= OnMenuSelectionChanged;
            }
            _titleLinks?.RemoveHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OnTitleLinkClick));
            if (_progressStart != null)
            {
                _progressStart.Click -= OnProgressStartClick;
            }
            if (_progressCancel != null)
            {
                _progressCancel.Click -= OnProgressCancelClick;
            }

            base.OnApplyTemplate();

            _frame = GetTemplateChild(PartFrame) as ModernFrame;
            _menuLinks = GetTemplateChild(PartMenuLinks) as Selector;
            _titleLinks = GetTemplateChild(PartTitleLinks) as FrameworkElement;
            _appBar = GetTemplateChild(PartAppBar) as FrameworkElement;
            _progressStart = GetTemplateChild(PartProgressStart) as ButtonBase;
            _progressCancel = GetTemplateChild(PartProgressCancel) as ButtonBase;

            if (_frame != null)
            {
                _frame.SourceNavigated += OnFrameSourceNavigated;
                _frame.NavigationCancelled += OnFrameNavigationCancelled;
                if (ContentSource != null)
                {
                    _frame.Source = ModernFrame.ToAbsolute(ContentSource);
                }
            }
            if (_menuLinks != null)
            {
                _menuLinks.SelectionChanged += OnMenuSelectionChanged;
            }
            _titleLinks?.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OnTitleLinkClick));
            if (_progressStart != null)
            {
                _progressStart.Click += OnProgressStartClick;
            }
            if (_progressCancel != null)
            {
                _progressCancel.Click += OnProgressCancelClick;
            }

            SelectMenuLink();
            UpdateAppBar();
        }

        protected override void OnStateChanged(EventArgs e)
        {
            if (WindowState == WindowState.Minimized && !_canMinimize)
            {
                WindowState = _lastState;
                return;
            }
            if (WindowState != WindowState.Minimized)
            {
                _lastState = WindowState;
            }
            base.OnStateChanged(e);
        }

        private void OnContentSourceChanged()
        {
            if (!_syncing && _frame != null)
            {
                _frame.Source = ModernFrame.ToAbsolute(ContentSource);
            }
            SelectMenuLink();
        }

        private void OnFrameSourceNavigated(Uri source)
        {
            // Keeps ContentSource in step when the frame navigated by itself (e.g. a hyperlink in a page).
            if (source == null || SameSource(source, ContentSource))
            {
                return;
            }
            _syncing = true;
            try
            {
                ContentSource = source;
            }
            finally
            {
                _syncing = false;
            }
        }

        private void OnFrameNavigationCancelled()
        {
            // The page refused to be left: ContentSource goes back to the page still shown.
            var shown = ModernFrame.ToRelative(_frame?.CurrentSource);
            _syncing = true;
            try
            {
                ContentSource = shown;
            }
            finally
            {
                _syncing = false;
            }
        }

        private void SelectMenuLink()
        {
            if (_menuLinks == null)
            {
                return;
            }
            var link = MenuLinks?.FirstOrDefault(l => SameSource(l.Source, ContentSource));
            _syncing = true;
            try
            {
                _menuLinks.SelectedItem = link;
            }
            finally
            {
                _syncing = false;
            }
        }

        private void OnMenuSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_syncing)
            {
                return;
            }
            var link = _menuLinks.SelectedItem as Link;
            if (link?.Source != null && !SameSource(link.Source, ContentSource))
            {
                ContentSource = link.Source;
            }
        }

        private void OnTitleLinkClick(object sender, RoutedEventArgs e)
        {
            var link = (e.OriginalSource as FrameworkElement)?.DataContext as Link;
            if (link?.Source != null)
            {
                LinkNavigator.Navigate(link.Source, this);
                e.Handled = true;
            }
        }

        private void OnProgressStartClick(object sender, RoutedEventArgs e)
        {
            ProgressStart?.Invoke(this, EventArgs.Empty);
        }

        private void OnProgressCancelClick(object sender, RoutedEventArgs e)
        {
            ProgressCancel?.Invoke(this, EventArgs.Empty);
        }

        private void UpdateAppBar()
        {
            if (_appBar != null)
            {
                _appBar.Visibility = _isAppBarShown && AppBarContent != null ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>Same page: compares the text before any '#', ignoring case and a leading '/'.</summary>
        private static bool SameSource(Uri a, Uri b)
        {
            if (a == null || b == null)
            {
                return false;
            }
            return string.Equals(PagePart(a), PagePart(b), StringComparison.OrdinalIgnoreCase);
        }

        private static string PagePart(Uri uri)
        {
            var text = ModernFrame.ToRelative(uri).OriginalString;
            var hash = text.IndexOf('#');
            if (hash >= 0)
            {
                text = text.Substring(0, hash);
            }
            return text.TrimStart('/');
        }
    }
}
