/*
 * Edits one text field of an Agenda, chosen at construction by the dialog type. Loading copies
 * AgendaNotes or Minutes into TextEditorBox, and Save copies the box text back. Both steps throw
 * for Unknown and do nothing for any type other than AgendaNotes or Minutes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Controls;

using com.cyvotro.twelve.Windows.App.Common;
using com.cyvotro.twelve.Windows.Common;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;

namespace com.cyvotro.twelve.Windows.App.Controls
{
    /// <summary>
    /// Interaction logic for TextEditor.xaml
    /// </summary>
    public partial class TextEditor : UserControlBase, INotifyPropertyChanged
	{
		private DialogTypes _dialogTypes;
		
		public TextEditor(DialogTypes dialogTypes)
		{
			InitializeComponent();
			
			// Assigned to the field directly, so no PropertyChanged is raised during construction.
			_dialogTypes = dialogTypes;
			// OnLoaded runs on every Loaded event, so adding the control to a tree again reloads
			// the text from the Agenda over unsaved edits.
			Loaded += OnLoaded;
		}
		
		public Agenda Data{ get { return (Agenda)DataContext; } }
		
		public DialogTypes DialogTypes
		{
			get
			{
				return _dialogTypes;
			}
			
			private set
			{
				if(DialogTypes == value)
					return;
				
				_dialogTypes = value;
				OnPropertyChanged("DialogTypes");
			}
		}
			
		public void Save()
		{
			if(DialogTypes == DialogTypes.Unknown)
				throw new Exception("The dialog type - Unknown");
			
			// Save only assigns the Agenda property; nothing here persists it.
			if(DialogTypes == DialogTypes.AgendaNotes)
				Data.AgendaNotes = TextEditorBox.Text;
			
			if(DialogTypes == DialogTypes.Minutes)
				Data.Minutes = TextEditorBox.Text;
		}
		
		private void OnLoaded(object sender, System.EventArgs e)
		{
			if(DialogTypes == DialogTypes.Unknown)
				throw new Exception("The dialog type - Unknown");
			
			
			if(DialogTypes == DialogTypes.AgendaNotes)
				TextEditorBox.Text = Data.AgendaNotes;
			
			if(DialogTypes == DialogTypes.Minutes)
				TextEditorBox.Text = Data.Minutes;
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
