/*
 * Agenda detail control that keeps a drag-hover flag and toggles an agenda's open state itself,
 * but forwards every other action, and its SelectedDocument and SelectedAgenda reads, by
 * reflection to the control that VisualTreeAssistant.FindParent returns for it. That parent is
 * looked up again on each access. Each forwarded call needs the parent's type to declare a public
 * member of that name, or GetProperty or GetMethod returns null and the call throws.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using com.cyvotro.twelve.Windows.Data.TwelveEntity;

using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Controls;

namespace com.cyvotro.twelve.Windows.App.Controls
{
    /// <summary>
    /// Interaction logic for AgendaDetail.xaml
    /// </summary>
    public partial class AgendaDetail : UserControlBase, INotifyPropertyChanged
	{
		/// <summary>
		/// Registered without metadata, so its default value is false.
		/// </summary>
		public static readonly DependencyProperty IsDragMouseOverProperty = DependencyProperty.Register("IsDragMouseOver", typeof(bool), typeof(AgendaDetail));

		public AgendaDetail()
		{
			this.InitializeComponent();
		}

		public bool IsDragMouseOver
		{
			get
			{
				return (bool)this.GetValue(IsDragMouseOverProperty);
			}

			set
			{
				// PropertyChanged is raised only on a real change, and only through this wrapper;
				// a binding or direct SetValue changes the value without the event.
				if (this.IsDragMouseOver != value)
				{
					this.SetValue(IsDragMouseOverProperty, value);
					this.OnPropertyChanged("IsDragMouseOver");
				}
			}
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
				// Reads the parent's public SelectedDocument property by reflection and casts it,
				// throwing if the value is not a DocumentBase.
				return (DocumentBase)ParentControl.GetType().GetProperty("SelectedDocument").GetValue(ParentControl);
			}
		}

		public Agenda SelectedAgenda
		{
			get
			{
				return (Agenda)ParentControl.GetType().GetProperty("SelectedAgenda").GetValue(ParentControl);
			}
		}

		private void OpenDocument(object sender, System.Windows.RoutedEventArgs e)
		{
			ParentControl.GetType().GetMethod("OpenDocument").Invoke(ParentControl, new object[]{sender, e});
		}

		private void OpenMyFileDocument(object sender, System.Windows.RoutedEventArgs e)
		{
			// Forwards to the parent's OpenDocument, the same target as OpenDocument above.
			ParentControl.GetType().GetMethod("OpenDocument").Invoke(ParentControl, new object[]{sender, e});
		}
		
		private void OpenAgendaDocument(object sender, System.Windows.RoutedEventArgs e)
		{
			var agenda = ((FrameworkElement)sender).DataContext as Agenda;
			// Clicks whose DataContext is not an Agenda, or whose agenda cannot open, are ignored;
			// each accepted click flips IsAgendaOpen, so a second click closes it.
			if(agenda == null || !agenda.CanOpen)
				return;
			
			agenda.IsAgendaOpen = !agenda.IsAgendaOpen;
		}

		private void SelectAgendaDocument(object sender, System.Windows.RoutedEventArgs e)
		{
			ParentControl.GetType().GetMethod("SelectAgendaDocument").Invoke(ParentControl, new object[]{sender, e});
		}

		private void Select(object sender, MouseButtonEventArgs e)
		{
			ParentControl.GetType().GetMethod("Select").Invoke(ParentControl, new object[]{sender, e});
		}
		
		private void OpenHandWrittenNote(object sender, System.Windows.RoutedEventArgs e)
		{
			ParentControl.GetType().GetMethod("OpenAgendaPersonDocument").Invoke(ParentControl, new object[]{sender, e});
		}
		
		public void Collaborate()
		{
			ParentControl.GetType().GetMethod("Collaborate").Invoke(ParentControl, new object[]{});
		}
		
		private void Grid_Drop(object sender, DragEventArgs e)
		{
			ParentControl.GetType().GetMethod("MyFileDrop").Invoke(ParentControl, new object[]{sender, e});
		}

		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		public virtual void OnPropertyChanged(string propertyName)
		{
			// Copying the delegate first means a handler removed between the check and the call
			// cannot cause a null invocation.
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
