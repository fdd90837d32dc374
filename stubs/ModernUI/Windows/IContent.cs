// Part of a stand-in for FirstFloor.ModernUI: navigation callbacks for pages shown in a ModernFrame.

using FirstFloor.ModernUI.Windows.Navigation;

namespace FirstFloor.ModernUI.Windows
{
    /// <summary>
    /// Implemented by page content that wants to hear about navigation of the ModernFrame showing it.
    /// </summary>
    public interface IContent
    {
        /// <summary>The frame navigates to a fragment (the part after '#') of this content.</summary>
        void OnFragmentNavigation(FragmentNavigationEventArgs e);

        /// <summary>The frame has navigated away from this content.</summary>
        void OnNavigatedFrom(NavigationEventArgs e);

        /// <summary>The frame has navigated to this content.</summary>
        void OnNavigatedTo(NavigationEventArgs e);

        /// <summary>The frame is about to navigate away from this content; setting Cancel keeps it.</summary>
        void OnNavigatingFrom(NavigatingCancelEventArgs e);
    }
}
