using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using com.cyvotro.twelve.Windows.App.Controls;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.Helper;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Utility;
using FirstFloor.ModernUI.Windows.Controls;

namespace com.cyvotro.twelve.Windows.App.Pages
{
	/// <summary>
	/// Logique d'interaction pour Search.xaml
	/// </summary>
	public partial class Search
	{
		#region Properties

		/// <summary>
		/// Gets data as search data.
		/// </summary>
		/// <value>The data.</value>
		public SearchData Data => (SearchData)DataContext;

		#endregion //Properties

		/// <summary>
		/// Initializes a new instance of the <see cref="Search"/> class.
		/// </summary>
		public Search()
		{
			InitializeComponent();
		}

		#region Functions

		/// <summary>
		/// Pages the loaded.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		internal override void PageLoaded(object sender, RoutedEventArgs e)
		{
			// A page that is being unloaded skips all set-up, including the base class work.
			if (IsUnloading)
				return;

			base.PageLoaded(sender, e);

			// The first load creates the search state. Later loads keep the same SearchData, so
			// the search text, sort column and direction survive navigation, and GetData is called
			// on it again.
			if (DataContext is SearchData == false)
			{
				DataContext = new SearchData();
			}
			else
			{
				Data.GetData();
			}

			TbSearch.Focus();

			CheckDialogs();
		}

		/// <summary>
		/// Opens the document.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void OpenDocument(object sender, RoutedEventArgs e)
		{
			// The sender is the row Grid from the item template, and its DataContext is the result
			// item. A result is either a document or a meeting agenda, and anything else is
			// ignored.
			DocumentBase document = ((FrameworkElement)sender).DataContext as DocumentBase;
			if (document == null)
			{
				//Open Meetings with question and comment capabilities.
				Agenda agenda = ((FrameworkElement)sender).DataContext as Agenda;
				if (agenda == null)
					return;

				ModernDialog dlg = new ModernDialog()
				{
					Title = agenda.Meeting.Title,
					MinWidth = ActualWidth / 2,
					MinHeight = ActualHeight / 3 * 2,
					Content = new MeetingDetail()
					{
						DataContext = agenda.Meeting
					}
				};
				// Keeps the dialog within the working area of its screen. WorkingArea is in device
				// pixels, so it is divided by the DPI scale to get WPF units. For example, 1920 px
				// at 150% scaling (M11 = 1.5) gives 1280. Setting Min, Max and the size to the
				// same value fixes that dimension.
				dlg.SizeChanged += (o, args) =>
				{
					Window window = (Window)o;
					System.Windows.Interop.WindowInteropHelper wih = new System.Windows.Interop.WindowInteropHelper(window);
					var activeScreen = System.Windows.Forms.Screen.FromHandle(wih.Handle);

					System.Windows.Interop.HwndSource source = (System.Windows.Interop.HwndSource)PresentationSource.FromVisual(window);
					// There is no presentation source or composition target before the window is
					// connected, and in that case no clamping is done.
					if (source?.CompositionTarget != null)
					{
						var dpiFactor = source.CompositionTarget.TransformToDevice;

						double maxWidth = activeScreen.WorkingArea.Width / dpiFactor.M11;
						if (window.MinWidth > maxWidth || window.Width > maxWidth)
						{
							window.MinWidth = maxWidth;
							window.Width = maxWidth;
							window.MaxWidth = maxWidth;
							window.Left = activeScreen.WorkingArea.Left / dpiFactor.M11;
						}

						double maxHeight = activeScreen.WorkingArea.Height / dpiFactor.M22;
						if (window.MinHeight > maxHeight || window.Height > maxHeight)
						{
							window.MinHeight = maxHeight;
							window.Height = maxHeight;
							window.MaxHeight = maxHeight;
							window.Top = activeScreen.WorkingArea.Top / dpiFactor.M22;
						}
					}
				};

				StackPanel panel = new StackPanel
				{
					Orientation = Orientation.Horizontal,
					HorizontalAlignment = HorizontalAlignment.Center,
					VerticalAlignment = VerticalAlignment.Center
				};

				//Collaboration.
				if (SystemParameters.ShowCollaboration
					&& LicensingService.LicenseFeedbackCollaboration)
				{
					var buttonCollaborate = new ModernButton
					{
						ToolTip = Translations.ButtonCollaborateMyMeetings,
						IconData = System.Windows.Media.Geometry.Parse("M16,9C18.33,9 23,10.17 23,12.5V15H17V12.5C17,11 16.19,9.89 15.04,9.05L16,9M8,9C10.33,9 15,10.17 15,12.5V15H1V12.5C1,10.17 5.67,9 8,9M8,7A3,3 0 0,1 5,4A3,3 0 0,1 8,1A3,3 0 0,1 11,4A3,3 0 0,1 8,7M16,7A3,3 0 0,1 13,4A3,3 0 0,1 16,1A3,3 0 0,1 19,4A3,3 0 0,1 16,7M9,16.75V19H15V16.75L18.25,20L15,23.25V21H9V23.25L5.75,20L9,16.75Z"),
						HorizontalAlignment = HorizontalAlignment.Center,
						VerticalAlignment = VerticalAlignment.Center,
						Foreground = (System.Windows.Media.Brush)Application.Current.Resources["AccentForeground"],
						EllipseDiameter = 30,
						IconHeight = 16,
						IconWidth = 16,
						Cursor = Cursors.Hand
					};

					// dlg.Content is always the MeetingDetail created above.
					buttonCollaborate.Click += (o, args) => ((MeetingDetail)dlg.Content).Collaborate();

					panel.Children.Add(buttonCollaborate);
				}

				// For meetings -> add the flag button
				Flag flag = new Flag((MeetingDetail)dlg.Content)
				{
					HorizontalAlignment = HorizontalAlignment.Center,
					VerticalAlignment = VerticalAlignment.Center,
					EllipseDiameter = 30,
					IconHeight = 16,
					IconWidth = 16,
					ModernButtonToolTip = Translations.ButtonFlagSearch,
					Padding = new Thickness(5, 0, 0, 0)
				};
				panel.Children.Add(flag);

				dlg.AppBarContent = panel;
				var okButton = dlg.OkButton;
				okButton.Content = com.cyvotro.twelve.Windows.Data.Helper.Translations.Instance.MessageOk;

				// invisibilisation du bouton cancel
				dlg.Buttons = new Button[] { okButton };

				dlg.ShowDialog();
			}
			else
			{
				if (document is Poll)
				{
					PollViewer.OpenViewer((Poll)document, ParentWindow, null, null, Data.Search);
				}
				else
				{
					bool allowAnnotations = true;
					bool allowPrinting = true;
					bool allowSharing = true;
					if (document is Data.TwelveEntity.Document)
					{
						// For document and information document types, a null flag counts as not
						// allowed. Signature documents keep annotations but lose printing and
						// sharing. Any other type allows all three.
						allowAnnotations = ((Data.TwelveEntity.Document)document).DocumentType.AllowAnnotations ?? false;
						allowPrinting = ((Data.TwelveEntity.Document)document).DocumentType.AllowPrinting ?? false;
						allowSharing = ((Data.TwelveEntity.Document)document).DocumentType.AllowSharing ?? false;
					}
					else if (document is InformationDocument)
					{
						allowAnnotations = ((InformationDocument)document).DocumentType.AllowAnnotations ?? false;
						allowPrinting = ((InformationDocument)document).DocumentType.AllowPrinting ?? false;
						allowSharing = ((InformationDocument)document).DocumentType.AllowSharing ?? false;
					}
					else if (document is SignatureDocument)
					{
						allowPrinting = false;
						allowSharing = false;
					}
					Viewer.OpenViewer(document, ParentWindow, allowAnnotations, allowPrinting, allowSharing, null, Data.Search, -1);
				}
			}
		}

		/// <summary>
		/// Searches the document.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void SearchDocument(object sender, RoutedEventArgs e)
		{
			// The progress indicator is switched off afterwards only if this call switched it on,
			// so an operation already showing progress keeps it.
			bool resetProgressBar = false;
			if (!ParentWindow.IsProgressActive)
			{
				resetProgressBar = true;
				ParentWindow.IsProgressActive = true;
			}

			BtnSearch.IsEnabled = false;
			BtnSearch.Cursor = Cursors.Wait;
			Cursor = Cursors.Wait;
			new Thread(resetProgress =>
			{
				SearchData data = null;
				// DataContext is a dependency property of the page and must be read on the UI
				// thread.
				Dispatcher.Invoke(() => data = Data);

				// The query runs on the worker thread so the UI stays responsive while it
				// executes. A failing query is logged, and the state below is restored all the same.
				try
				{
					data.Documents = TwelveDataLayer.Instance.Search(data.Search, data.Sort, data.Asc);
				}
				catch (Exception exception)
				{
					Logger.Instance.Log(Level.Error, "Search.SearchDocument", exception);
				}

				// Cursor, button and progress state belong to the UI and are restored through the
				// dispatcher.
				Dispatcher.Invoke(() =>
				{
					BtnSearch.Cursor = Cursors.Hand;
					BtnSearch.IsEnabled = true;
					Cursor = null;

					if ((bool)resetProgress)
						ParentWindow.IsProgressActive = false;
				});
			}).Start(resetProgressBar);
		}

		/// <summary>
		/// Searches the key down.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
		private void SearchKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key != Key.Return)
				return;

			// Moving focus off the TextBox first pushes its text into Data.Search, because a
			// TextBox Text binding updates the source on lost focus by default.
			BtnSearch.Focus();

			SearchDocument(sender, e);
		}

		/// <summary>
		/// Sorts by the specified sender.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.Input.InputEventArgs"/> instance containing the event data.</param>
		private void Sort(object sender, InputEventArgs e)
		{
			// The header Grid name (DocumentTitle, Information, SearchDate, Type, ViewDate) is the
			// sort key. Clicking the current column flips the direction, and a new column starts
			// ascending.
			if (Data.Sort == ((Grid)sender).Name)
			{
				Data.Asc = !Data.Asc;
			}
			else
			{
				Data.Sort = ((Grid)sender).Name;
				Data.Asc = true;
			}

			SearchDocument(sender, e);
		}
        
		#endregion //Functions
	}
}
