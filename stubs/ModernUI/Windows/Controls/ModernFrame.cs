// Part of a stand-in for FirstFloor.ModernUI: the frame that shows the page of a ModernWindow.

using System;
using System.Windows.Controls;
using System.Windows.Navigation;
using FirstFloor.ModernUI.Windows.Navigation;
using MuiFragmentNavigationEventArgs = FirstFloor.ModernUI.Windows.Navigation.FragmentNavigationEventArgs;
using MuiNavigatingCancelEventArgs = FirstFloor.ModernUI.Windows.Navigation.NavigatingCancelEventArgs;
using MuiNavigationEventArgs = FirstFloor.ModernUI.Windows.Navigation.NavigationEventArgs;

namespace FirstFloor.ModernUI.Windows.Controls
{
    /// <summary>
    /// A WPF <see cref="Frame"/> without navigation bar and without history. Each navigation loads
    /// a new instance of the page (pages are not cached). Content implementing
    /// <see cref="IContent"/> is told about navigation to, from and to fragments; new content
    /// hears of its fragment right after OnNavigatedTo, before it loads.
    /// Relative sources such as "Pages/Login.xaml" are taken relative to the application
    /// (pack://application:,,,/), so they name pages of the application's assembly.
    /// </summary>
    public class ModernFrame : Frame
    {
        private const string ApplicationBase = "pack://application:,,,/";

        private object _shownContent;

        // Set by a clear (navigation to nothing) until the next navigation.
        private bool _clearing;

        // Set when new content was given its fragment on arrival: WPF's later FragmentNavigation
        // for it is not passed on again.
        private bool _fragmentPassed;

        public ModernFrame()
        {
            NavigationUIVisibility = NavigationUIVisibility.Hidden;
            // Inside a plain Window there is no parent journal, so no history is kept.
            JournalOwnership = JournalOwnership.UsesParentJournal;
            Focusable = false;

            Navigating += OnFrameNavigating;
            Navigated += OnFrameNavigated;
            FragmentNavigation += OnFrameFragmentNavigation;
        }

        /// <summary>Raised after each completed navigation with the relative form of the new source.</summary>
        internal event Action<Uri> SourceNavigated;

        /// <summary>Raised when content cancelled a navigation (IContent.OnNavigatingFrom).</summary>
        internal event Action NavigationCancelled;

        /// <summary>
        /// Navigates from <paramref name="oldValue"/> to <paramref name="newValue"/>. A null
        /// <paramref name="newValue"/> clears the frame; navigating to the current source again
        /// after clearing loads a fresh page.
        /// </summary>
        public void Navigate(Uri oldValue, Uri newValue, NavigationType navigationType)
        {
            var source = ToAbsolute(newValue);
            // While the clear is still pending, WPF would take the page shown for the target and
            // make this a fragment navigation within it, so the page is loaded again instead.
            if (_clearing && source != null && source == CurrentSource)
            {
                _clearing = false;
                Refresh();
                return;
            }
            _clearing = source == null;
            Source = source;
        }

        /// <summary>Drops any kept navigation entries; pages are never cached.</summary>
        internal void ResetContentCache()
        {
            while (CanGoBack)
            {
                RemoveBackEntry();
            }
        }

        /// <summary>"Pages/X.xaml" -> pack://application:,,,/Pages/X.xaml; absolute and null stay as they are.</summary>
        internal static Uri ToAbsolute(Uri uri)
        {
            if (uri == null || uri.IsAbsoluteUri)
            {
                return uri;
            }
            var text = uri.OriginalString;
            if (text.StartsWith("/", StringComparison.Ordinal))
            {
                text = text.Substring(1);
            }
            return new Uri(ApplicationBase + text, UriKind.Absolute);
        }

        /// <summary>pack://application:,,,/Pages/X.xaml -> "Pages/X.xaml"; other sources stay as they are.</summary>
        internal static Uri ToRelative(Uri uri)
        {
            if (uri == null || !uri.IsAbsoluteUri)
            {
                return uri;
            }
            var text = uri.OriginalString;
            if (text.StartsWith(ApplicationBase, StringComparison.OrdinalIgnoreCase))
            {
                return new Uri(text.Substring(ApplicationBase.Length), UriKind.Relative);
            }
            return uri;
        }

        private void OnFrameNavigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            _fragmentPassed = false;
            var content = _shownContent as IContent;
            if (content == null)
            {
                return;
            }
            var args = new MuiNavigatingCancelEventArgs(ToRelative(e.Uri));
            content.OnNavigatingFrom(args);
            if (args.Cancel)
            {
                e.Cancel = true;
                NavigationCancelled?.Invoke();
            }
        }

        private void OnFrameNavigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            var source = ToRelative(e.Uri);
            var previous = _shownContent;
            _shownContent = e.Content;

            if (!ReferenceEquals(previous, e.Content))
            {
                (previous as IContent)?.OnNavigatedFrom(new MuiNavigationEventArgs(source));
                (e.Content as IContent)?.OnNavigatedTo(new MuiNavigationEventArgs(source));
                // The page reads its fragment before it loads; WPF raises FragmentNavigation for
                // new content only after that.
                var text = e.Uri?.OriginalString;
                var index = text?.IndexOf('#') ?? -1;
                if (index >= 0 && e.Content is IContent)
                {
                    ((IContent)e.Content).OnFragmentNavigation(new MuiFragmentNavigationEventArgs(text.Substring(index + 1)));
                    _fragmentPassed = true;
                }
            }

            ResetContentCache();
            SourceNavigated?.Invoke(source);
        }

        private void OnFrameFragmentNavigation(object sender, System.Windows.Navigation.FragmentNavigationEventArgs e)
        {
            var content = Content as IContent;
            if (content == null)
            {
                return;
            }
            if (!_fragmentPassed)
            {
                content.OnFragmentNavigation(new MuiFragmentNavigationEventArgs(e.Fragment));
            }
            _fragmentPassed = false;
            e.Handled = true;
        }
    }
}
