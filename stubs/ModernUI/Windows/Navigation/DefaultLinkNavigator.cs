// Part of a stand-in for FirstFloor.ModernUI: opens links, either as a page of a ModernWindow or with the shell.

using System;
using System.Diagnostics;
using System.Windows;
using FirstFloor.ModernUI.Windows.Controls;

namespace FirstFloor.ModernUI.Windows.Navigation
{
    /// <summary>
    /// Opens a link. A relative or pack:// link becomes the ContentSource of the ModernWindow
    /// holding <c>source</c> (or of the application's main window when that is a ModernWindow);
    /// any other absolute link (http, https, mailto, tel, file ...) is handed to the shell.
    /// </summary>
    public class DefaultLinkNavigator
    {
        /// <summary>
        /// Opens <paramref name="uri"/>; <paramref name="source"/> is the element the link came from.
        /// </summary>
        public void Navigate(Uri uri, FrameworkElement source)
        {
            if (uri == null)
            {
                return;
            }

            if (uri.IsAbsoluteUri && !string.Equals(uri.Scheme, "pack", StringComparison.OrdinalIgnoreCase))
            {
                Process.Start(new ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true });
                return;
            }

            var window = source as ModernWindow;
            if (window == null && source != null)
            {
                window = Window.GetWindow(source) as ModernWindow;
            }
            if (window == null && Application.Current != null)
            {
                window = Application.Current.MainWindow as ModernWindow;
            }
            if (window == null)
            {
                throw new InvalidOperationException("No ModernWindow found to show " + uri.OriginalString + ".");
            }
            window.ContentSource = uri;
        }
    }
}
