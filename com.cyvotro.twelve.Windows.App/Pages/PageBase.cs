/*
 * Base page that wires the Initialized, Loaded and Unloaded events to virtual hooks for
 * subclasses. It reaches the application's main window, cast to MainWindow, for translations,
 * system parameters and shell state. On load it resets the shell's title, menu, app bar and
 * background and refreshes navigation, and CheckDialogs shows every listed dialog and viewer.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using com.cyvotro.twelve.Windows.Data.Helper;
using FirstFloor.ModernUI.Windows.Controls;
using SystemParameters = com.cyvotro.twelve.Windows.Data.Helper.SystemParameters;

namespace com.cyvotro.twelve.Windows.App.Pages
{
    public class PageBase : Page
    {
        private bool _unloading = false;

        public PageBase()
        {
            Initialized += (sender, e) => PageInitialized(sender, e);
            Loaded += (sender, e) => PageLoaded(sender, e);
            Unloaded += (sender, e) => PageUnloaded(sender, e);
        }

        /// <summary>
        /// Translations, SystemParameters, PageLoaded and CheckDialogs all go through this cast,
        /// which throws if the application's main window is not a MainWindow.
        /// </summary>
        public MainWindow ParentWindow
        {
            get { return (MainWindow)System.Windows.Application.Current.MainWindow; }
        }
        internal bool IsUnloading
        {
            get { return _unloading; }
        }

        public Translations Translations
        {
            get { return this.ParentWindow.Translations; }
        }

        public SystemParameters SystemParameters
        {
            get { return this.ParentWindow.SystemParameters; }
        }

        internal virtual void PageInitialized(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Overrides need to call this base method to get this page's Title copied to the window,
        /// the menu shown and the app bar hidden with its content cleared.
        /// </summary>
        internal virtual void PageLoaded(object sender, RoutedEventArgs e)
        {

            this.ParentWindow.PageTitle = this.Title;
            this.ParentWindow.IsMenuVisible = true;
            this.ParentWindow.AppBarContent = null;
            this.ParentWindow.BackgroundContent = null;
            this.ParentWindow.IsStartup = false;
            this.ParentWindow.HideAppBar();
            this.ParentWindow.UpdateNavigation();
        }

        internal virtual void PageUnloaded(object sender, RoutedEventArgs e)
        {
            // Flips the flag rather than setting it, so IsUnloading is true after an odd number of
            // Unloaded events and false after an even number.
            this._unloading = !this._unloading;
        }

        internal void CheckDialogs()
        {
            if (ModernDialog.Dialogs.Count > 0)
            {
                ModernDialog.Dialogs.ForEach(d => d.Show());
            }
            if (this.ParentWindow.Viewers.Count>0)
            {
                this.ParentWindow.Viewers.ForEach(d=>d.Show());
            }
        }

        internal virtual void WindowClosing(object sender, CancelEventArgs e)
        {
        }
    }
}
