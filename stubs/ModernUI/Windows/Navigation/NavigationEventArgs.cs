// Part of a stand-in for FirstFloor.ModernUI: arguments of IContent navigation callbacks.

using System;
using System.ComponentModel;

namespace FirstFloor.ModernUI.Windows.Navigation
{
    /// <summary>
    /// A completed navigation; Source is the page navigated to.
    /// </summary>
    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(Uri source)
        {
            Source = source;
        }

        /// <summary>The page navigated to (null when the frame was cleared).</summary>
        public Uri Source { get; }
    }

    /// <summary>
    /// A navigation about to happen; Source is the page to be shown. Set Cancel to stop it.
    /// </summary>
    public class NavigatingCancelEventArgs : CancelEventArgs
    {
        public NavigatingCancelEventArgs(Uri source)
        {
            Source = source;
        }

        /// <summary>The page to be shown (null when the frame is to be cleared).</summary>
        public Uri Source { get; }
    }

    /// <summary>
    /// A navigation to a fragment; Fragment is the text after '#' in the source.
    /// </summary>
    public class FragmentNavigationEventArgs : EventArgs
    {
        public FragmentNavigationEventArgs(string fragment)
        {
            Fragment = fragment;
        }

        /// <summary>The fragment, without the '#'.</summary>
        public string Fragment { get; }
    }
}
