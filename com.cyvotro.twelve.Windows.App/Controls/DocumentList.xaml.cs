/*
 * Document list control that keeps only its own list refresh and forwards the SelectedDocument
 * read and the open, select and collaborate actions by reflection to the control that
 * VisualTreeAssistant.FindParent returns for it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;

namespace com.cyvotro.twelve.Windows.App.Controls
{
    /// <summary>
    /// Interaction logic for DocumentList.xaml
    /// </summary>
    public partial class DocumentList : UserControlBase, INotifyPropertyChanged
	{
		public DocumentList()
		{
			this.InitializeComponent();
		}

		public UserControlBase ParentControl
		{
			get
			{
				return com.cyvotro.twelve.Windows.Utility.Assistants.VisualTreeAssistant.FindParent<UserControlBase>(this);
			}
		}

		public DocumentBase SelectedDocument
		{
			get
			{
				return (DocumentBase)ParentControl.GetType().GetProperty("SelectedDocument").GetValue(ParentControl);
			}			
		}

		private void OpenDocument(object sender, System.Windows.RoutedEventArgs e)
		{
			ParentControl.GetType().GetMethod("OpenDocument").Invoke(ParentControl, new object[]{sender, e});
		}

		private void Select(object sender, MouseButtonEventArgs e)
		{
			// The parent must declare exactly one public method named Select: none gives a null
			// method and a throw on Invoke, several give an ambiguous-match error.
			ParentControl.GetType().GetMethod("Select").Invoke(ParentControl, new object[]{sender, e});
		}
		
		public void Collaborate()
		{
			// Invokes the parent's Collaborate with an empty argument array.
			ParentControl.GetType().GetMethod("Collaborate").Invoke(ParentControl, new object[]{});
		}
		
		internal void Refresh()
		{
			// Regenerates the list box view so changes made to items in place show without
			// replacing the item source.
			DocumentsListBox.Items.Refresh();
		}

		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		public virtual void OnPropertyChanged(string propertyName)
		{
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
