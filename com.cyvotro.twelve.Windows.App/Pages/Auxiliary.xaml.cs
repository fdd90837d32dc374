#region using

using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using FirstFloor.ModernUI.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using com.cyvotro.twelve.Windows.App.Controls;
using com.cyvotro.twelve.Windows.Common.MessengerModel;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Utility;
using Collaboration = com.cyvotro.twelve.Windows.App.Controls.Collaboration;

#endregion

namespace com.cyvotro.twelve.Windows.App.Pages
{
	/// <summary>
	/// Interaction logic for Auxiliary.xaml
	/// </summary>
	public partial class Auxiliary
	{
		#region Private properties

		/// <summary>
		/// Gets the data.
		/// </summary>
		/// <value>
		/// The data.
		/// </value>
		public AuxiliaryData Data
		{
			get { return (AuxiliaryData)DataContext; }
		}

		#endregion

		#region Contructor

		/// <summary>
		/// Initializes a new instance of the <see cref="Auxiliary"/> class.
		/// </summary>
		public Auxiliary()
		{
			InitializeComponent();
		}

		#endregion

		#region Event implementation

		/// <summary>
		/// Method to call when a DocumentType is notified
		/// </summary>
		/// <param name="notification">The notification.</param>
		private void DocumentTypeNotification(DocumentTypeNotification notification)
		{
			// Check if the notification is valid
			if (notification != null && !(notification.DocumentType is DocumentType))
				return;

			// Reached only when the notified DocumentType is a DocumentType, so the cast cannot
			// fail here.
			TryToOpenDocumentType((DocumentType)notification.DocumentType);
		}

		/// <summary>
		/// Method to call when a InformationDocument is notified
		/// </summary>
		/// <param name="notification">The notification.</param>
		private void InformationDocumentNotification(InformationDocumentNotification notification)
		{
			// Check if the notification is valid
			if (!(notification.DocumentType is InformationDocument))
				return;

			// Only notifications carrying an InformationDocument get this far; the cast inside
			// relies on that check.
			TryToOpenInformationDocument(notification);
		}

		#endregion

		#region Loading/Unloading

		/// <summary>
		/// Called if the page is loaded.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
		internal override void PageLoaded(object sender, RoutedEventArgs e)
		{
			// Register to the messenger
			Messenger.Default.Register<DocumentTypeNotification>(this, DocumentTypeNotification);

			// Register to the messenger
			Messenger.Default.Register<InformationDocumentNotification>(this, InformationDocumentNotification);

			// Check if the page is unloading
			if (IsUnloading)
				return;

			// The messenger registrations above run before the unloading check, so they happen on
			// every load, even one that stops here.
			base.PageLoaded(sender, e);

			// Create a new panel for the appbar
			var stackpanel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };

			// The collaboration button appears only when both the setting and the licence allow
			// it.
			if (SystemParameters.ShowCollaboration && LicensingService.LicenseFeedbackCollaboration)
			{
				// Create the button for the collaboration
				var buttonCollaborate = new ModernButton
				{
					ToolTip = Translations.ButtonCollaborateAuxiliary,
					IconData = Geometry.Parse("M16,9C18.33,9 23,10.17 23,12.5V15H17V12.5C17,11 16.19,9.89 15.04,9.05L16,9M8,9C10.33,9 15,10.17 15,12.5V15H1V12.5C1,10.17 5.67,9 8,9M8,7A3,3 0 0,1 5,4A3,3 0 0,1 8,1A3,3 0 0,1 11,4A3,3 0 0,1 8,7M16,7A3,3 0 0,1 13,4A3,3 0 0,1 16,1A3,3 0 0,1 19,4A3,3 0 0,1 16,7M9,16.75V19H15V16.75L18.25,20L15,23.25V21H9V23.25L5.75,20L9,16.75Z"),
					HorizontalAlignment = HorizontalAlignment.Center,
					VerticalAlignment = VerticalAlignment.Center,
					Foreground = (Brush)Application.Current.Resources["AccentForeground"],
					EllipseDiameter = 40,
					IconHeight = 22,
					IconWidth = 22,
					Cursor = Cursors.Hand
				};
				buttonCollaborate.Click += CollaborateClick;

				// Add the button
				stackpanel.Children.Add(buttonCollaborate);
			}

			// Create the DataContext
			if (!(DataContext is AuxiliaryData))
			{
				// The first load creates the data; later loads reload the existing instance, so
				// the Flag below and the bindings keep the same object.
				DataContext = new AuxiliaryData();
			}
			else
			{
				Data.GetData();
			}

			// Create flags for the appbar
			var flag = new Flag(DataContext)
			{
				HorizontalAlignment = HorizontalAlignment.Center,
				VerticalAlignment = VerticalAlignment.Center,
				Padding = new Thickness(5, 0, 0, 0),
				ModernButtonToolTip = Translations.ButtonFlagAuxiliary

			};

			// Add the flag to the internal panel
			stackpanel.Children.Add(flag);

			// Add the panel to the titlebar
			ParentWindow.AppBarContent = stackpanel;

			// Check the dialogs
			CheckDialogs();
		}

		/// <summary>
		/// Called if the page is unloaded.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
		internal override void PageUnloaded(object sender, RoutedEventArgs e)
		{
			// Unregister from the messenger
			Messenger.Default.Unregister<DocumentTypeNotification>(this, DocumentTypeNotification);

			// Unregister from the messenger
			Messenger.Default.Unregister<InformationDocumentNotification>(this, InformationDocumentNotification);

			// Base method to call
			base.PageUnloaded(sender, e);

			// Unselect the current document
			Data.SelectedDocument = null;
		}

		#endregion

		#region Event handling

		/// <summary>
		/// Method to call if a click is done on the collaboration button
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void CollaborateClick(object sender, RoutedEventArgs e)
		{
			Collaboration.OpenCollaboration(Data.SelectedDocument);
			// Redraws the items so changes made through collaboration appear in the list.
			ListBox.Items.Refresh();
		}

		/// <summary>
		/// Method to call when a documenttype is selected
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void SelectDocumentType(object sender, RoutedEventArgs e)
		{
			// Cast the object
			var documenttype = ((FrameworkElement)sender).DataContext as DocumentType;
			if (documenttype == null)
				return;

			// Change the folder
			Data.SelectedDocumentType = documenttype;
		}
		/// <summary>
		/// Method to call when a document is opened
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void OpenDocument(object sender, RoutedEventArgs e)
		{
			// Cast the object
			var document = ((FrameworkElement)sender).DataContext as InformationDocument;
			if (document == null)
				return;

			OpenViewer(document);
		}

		/// <summary>
		/// Opens the viewer.
		/// </summary>
		/// <param name="document">The document.</param>
		/// <param name="page">The page to show.</param>
		private void OpenViewer(InformationDocument document, int page = 0)
		{
			// Each permission is compared with true, so a null value counts as not allowed.
			Viewer.OpenViewer(document, ParentWindow, document.DocumentType.AllowAnnotations == true, document.DocumentType.AllowPrinting == true, document.DocumentType.AllowSharing == true, null, null, page);

			// The list, the document and the current folder are refreshed after the viewer call so
			// they show the state it leaves behind.
			ListBox.Items.Refresh();
			document.Refresh();
			Data.SelectedDocumentType.Refresh();
		}
		/// <summary>
		/// Method to call when a document is selected
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void Select(object sender, MouseButtonEventArgs e)
		{
			// Cast the object
			var document = ((FrameworkElement)sender).DataContext as DocumentBase;
			// Selection is matched by Id, not by reference. A second right-click on the same
			// document clears the selection and hides the app bar.
			if (document == null)
				return;

			// Check if the item is already selected or not
			if (Data.SelectedDocument != null && Data.SelectedDocument.Id == document.Id)
			{
				// Close the edition of the item
				Data.SelectedDocument = null;

				// Hide the appbar
				ParentWindow.HideAppBar();

				return;
			}

			// Select the new object to edit
			Data.SelectedDocument = document;

			// Show the appbar
			ParentWindow.ShowAppBar(Data.SelectedDocument);
		}
		/// <summary>
		/// Method to call if a click is done on the back button
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void OnBackButtonClick(object sender, RoutedEventArgs e)
		{
			Data.Back();
		}
		#endregion

		#region Private method

		/// <summary>
		/// Opens the notified DocumentType
		/// </summary>
		/// <param name="documentType">The document type.</param>
		private void TryToOpenDocumentType(DocumentType documentType)
		{
			// List of document
			List<DocumentType> parentPathFolders = null;
			// The notified type is selected unless it has no parent at all.
			DocumentType currentDocumentType = documentType;

			// Find all element for the breadcrumb
			if (!documentType.ParentDocumentType.HasValue)
			{
				// With no parent, the root folders are listed and the first root is selected
				// instead of the notified type. That selection is null when there are no roots.
				parentPathFolders = TwelveDataLayer.Instance.InformationDocumentTypes.ToList();
				currentDocumentType = parentPathFolders.FirstOrDefault();
			}
			else
			{
				// Check if the parent is the root
				if (documentType.ParentDocumentType.Value == 0)
				{
					// Parent 0 means the type sits at the root, so its siblings are the root
					// folders.
					parentPathFolders = TwelveDataLayer.Instance.InformationDocumentTypes.ToList();
				}
				else
				{
					// Get all document types for the parent
					parentPathFolders = TwelveDataLayer.Instance.DocumentTypesSet.Where(w => w.ParentDocumentType == documentType.ParentDocumentType).ToList();
				}
			}

			// The breadcrumb row lists the siblings of the selected folder.
			Data.DocumentTypes = new System.Collections.ObjectModel.ObservableCollection<DocumentType>(parentPathFolders);
			Data.SelectedDocumentType = currentDocumentType;
			Data.Refresh();
		}

		/// <summary>
		/// Opens the notified InformationDocument
		/// </summary>
		/// <param name="notification">The notification.</param>
		private void TryToOpenInformationDocument(InformationDocumentNotification notification)
		{
			var page = notification.Page;

			// Get the document
			var informationDocument = (InformationDocument)notification.DocumentType;

			// A document whose folder Id matches no type is ignored.
			var documentType = TwelveDataLayer.Instance.DocumentTypesSet.FirstOrDefault(type => type.Id == informationDocument.IdDocumentType);
			if (documentType == null)
				return;

			// Returns null for a folder without a parent, so a document in such a folder is never
			// opened.
			var parentPathFolders = GetFoldersByParentId(documentType.ParentDocumentType);
			if (parentPathFolders == null)
				return;

			Data.SelectedDocumentType = documentType;
			Data.DocumentTypes = new System.Collections.ObjectModel.ObservableCollection<DocumentType>(parentPathFolders);
			Data.Refresh();

			// Opens at the notified page. OpenViewer defaults to page 0 when no page is passed.
			OpenViewer(informationDocument, page);
		}

		/// <summary>
		/// Lists the folders that share the given parent. For example, null gives null, 0 gives the
		/// root folders, and 7 gives every type whose parent is 7.
		/// </summary>
		private List<DocumentType> GetFoldersByParentId(int? parentId)
		{
			List<DocumentType> breadcrumbElements;
			switch (parentId)
			{
				case null:
					{
						// Null stays distinct from an empty list, so callers can tell a folder
						// with no parent from a parent with no children.
						return null;
					}
				case 0:
					// Get the root document
					breadcrumbElements = TwelveDataLayer.Instance.InformationDocumentTypes.ToList();
					break;
				default:
					// Get the document types of the parent
					breadcrumbElements = TwelveDataLayer.Instance.DocumentTypesSet.Where(type => type.ParentDocumentType == parentId).ToList();
					break;
			}
			return breadcrumbElements;
		}
		#endregion
	}
}
