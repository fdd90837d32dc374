using System;
using System.Windows;
using System.Windows.Controls;
using FirstFloor.ModernUI.Windows.Controls;
using com.cyvotro.twelve.Windows.App.Pages;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.Helper;
using SystemParameters = com.cyvotro.twelve.Windows.Data.Helper.SystemParameters;

namespace com.cyvotro.twelve.Windows.App.Controls {
	/// <summary>
	/// The Control handlers are not attached here; they run only once wired to the control's
	/// events.
	/// </summary>
	public class UserControlBase : UserControl {
		#region Variables

		private bool _unloading;

		#endregion

		#region Properties

		/// <summary>
		/// The cast throws if the main window is not a MainWindow. ParentPage likewise needs the
		/// window content to be a PageBase.
		/// </summary>
		public MainWindow ParentWindow => (MainWindow)Application.Current.MainWindow;

		/// <summary>
		///     Used to determine if a control is unloading or not
		///     Each time the user control is unloaded, this value will flip.
		/// </summary>
		internal bool IsUnloading => _unloading;

		/// <summary>
		///     Get the parent page from the window
		/// </summary>
		public PageBase ParentPage => (PageBase)ParentWindow.Content;

		/// <summary>
		///     Get the translations from the parent window
		/// </summary>
		public Translations Translations => ParentWindow.Translations;

		public SystemParameters SystemParameters => ParentWindow.SystemParameters;

		#endregion

		#region Override UserControl Events
		
		internal virtual void ControlInitialized(object sender, EventArgs e) {
		}

		internal virtual void ControlLoaded(object sender, RoutedEventArgs e) {
			// Calls the main window directly, so even a control inside a ModernDialog hides the
			// main window's bar.
			ParentWindow.HideAppBar();
		}

		internal virtual void ControlUnloaded(object sender, RoutedEventArgs e) {
			// Never reset on load, so the value is true after an odd number of unloads.
			_unloading = !_unloading;
		}

		#endregion

		#region AppBar-Functions

		internal void HideAppBar() {
			// Only the direct parent is checked. A dialog further up the tree falls back to the
			// main window.
			ModernDialog md = Parent as ModernDialog;

			if (md != null) md.HideAppBar();
			else ((MainWindow)Application.Current.MainWindow).HideAppBar();
		}

		internal void ShowAppBar(EntityBase data) {
			ModernDialog md= Parent as ModernDialog ;

			if (md != null) md.ShowAppBar(data);
			else ((MainWindow)Application.Current.MainWindow).ShowAppBar(data);
		}

		#endregion
	}
}
