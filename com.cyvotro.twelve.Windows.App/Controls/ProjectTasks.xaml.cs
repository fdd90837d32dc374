/*
 * Lists the project tasks of the Meeting held in DataContext and lets the user sort, open, create,
 * select and soft-delete them. New and deleted tasks go through the shared TwelveDataLayer
 * instance and are saved at once, then the list and the meeting are refreshed. Selecting a task
 * puts a prebuilt trash-can button into the parent window's app bar. That button deletes whichever
 * task is selected when it is clicked. Unloading clears the selection.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Common;

using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Controls;

namespace com.cyvotro.twelve.Windows.App.Controls
{
    /// <summary>
    /// Interaction logic for ProjectTasks.xaml
    /// </summary>
    public partial class ProjectTasks : UserControlBase, INotifyPropertyChanged
	{
		private StackPanel _taskAppBarContent;

		public ProjectTasks()
		{
			this.InitializeComponent();
			
			// Built once and reused as app-bar content for every selection, so its click handler
			// reads SelectedProjectTask at click time instead of capturing a task.
			var trashcan = new ModernButton
			{
				HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
				VerticalAlignment = System.Windows.VerticalAlignment.Center,
				Foreground = (System.Windows.Media.Brush)Application.Current.Resources["AccentForeground"],
				EllipseDiameter = 40.0,
				IconHeight = 22.0,
				IconWidth = 22.0,
				Cursor = Cursors.Hand,
				ToolTip = Translations.ButtonRemove,
				IconData = Geometry.Parse("M19,4H15.5L14.5,3H9.5L8.5,4H5V6H19M6,19A2,2 0 0,0 8,21H16A2,2 0 0,0 18,19V7H6V19Z")
			};
			
			trashcan.Click += (sender, e) => Delete();
			
			_taskAppBarContent = new StackPanel
			{
				Name = "TaskAppBarContent",
				Orientation = System.Windows.Controls.Orientation.Horizontal,
				HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
				VerticalAlignment = System.Windows.VerticalAlignment.Center,
				Children = {trashcan}
			};
		}
		
		internal override void ControlUnloaded(object sender, RoutedEventArgs e)
		{
			base.ControlUnloaded(sender, e);
			
			// Clearing raises PropertyChanged, so bindings drop the selected task when the control
			// leaves the tree.
			SelectedProjectTask = null;
		}
		
		/// <summary>
		/// Throws InvalidCastException if DataContext holds anything other than a Meeting.
		/// </summary>
		public Meeting Data{ get { return (Meeting)DataContext; } }
		
		private ProjectTask _selectedProjectTask;
		public ProjectTask SelectedProjectTask
		{
			get
			{
				return _selectedProjectTask;
			}
			
			set
			{
				// The static Equals handles null on either side, so clearing an already empty
				// selection raises no event.
				if(Equals(_selectedProjectTask, value))
					return;
				
				_selectedProjectTask = value;
				OnPropertyChanged("SelectedProjectTask");
			}
		}
		
		public UserControlBase ParentControl
		{
			get
			{
				return com.cyvotro.twelve.Windows.Utility.Assistants.VisualTreeAssistant.FindParent<UserControlBase>(this);
			}
		}

		private void Sort(object sender, InputEventArgs e)
		{
			// The clicked column grid's Name is the sort key: clicking the current column flips
			// the direction, clicking another switches to it ascending.
			if(Data.ProjectTasksSort == ((Grid)sender).Name)
			{
				Data.ProjectTasksAsc = !Data.ProjectTasksAsc;
			}
			else
			{
				Data.ProjectTasksSort = ((Grid)sender).Name;
				Data.ProjectTasksAsc = true;
			}
		}
		
		private void OpenProjectTask(object sender, System.Windows.RoutedEventArgs e)
		{
			var projectTask = ((FrameworkElement)sender).DataContext as ProjectTask;

			ProjectTaskViewer.Open(projectTask,
			                       false,
			                       () =>
			                       {
			                       	ProjectTasksListBox.Items.Refresh();
			                       });
		}
		
		private void NewProjectTask(object sender, System.Windows.RoutedEventArgs e)
		{
			// New tasks get an Id below every existing one and at most -1: ids 5 and 8 give a
			// minimum of 5, capped to 0, so Id -1; ids -3 and 4 give -4; an empty set gives -1.
			var lowestId = TwelveDataLayer.Instance.ProjectTasksSet.Any() ? TwelveDataLayer.Instance.ProjectTasksSet.Min(p=>p.Id) : 0;
			if(lowestId > 0)
				lowestId = 0;

			var projectTask = new ProjectTask
			{
				Id = lowestId - 1,
				Meeting = Data,
				IdMeeting = Data.Id,
				ProjectTaskCommitteeOwner = Data.Committee,
				IdProjectTaskCommitteeOwner = Data.IdCommittee,
				ProjectTaskInitiator =TwelveDataLayer.Instance.CurrentPerson,
				IdProjectTaskInitiator = TwelveDataLayer.Instance.CurrentPerson.Id,
				Changed = true,
				Deleted = false,
				ProjectTaskGuid = Guid.NewGuid().ToString("D")
			};
			
			TwelveDataLayer.Instance.ProjectTasksSet.Add(projectTask);
			TwelveDataLayer.Instance.SaveChanges();
			
			// Saved before the viewer opens; the callback refreshes both the list and the meeting
			// because a task was added.
			ProjectTaskViewer.Open(projectTask,
			                       true,
			                       () =>
			                       {
			                       	ProjectTasksListBox.Items.Refresh();
			                       	Data.Refresh();
			                       });
		}
		
		public void Delete()
		{
			if(SelectedProjectTask != null)
			{
				// The task is flagged deleted and changed rather than removed from the set, then
				// saved.
				SelectedProjectTask.Deleted = true;
				SelectedProjectTask.Changed = true;
				
				TwelveDataLayer.Instance.SaveChanges();
				
				SelectedProjectTask = null;
				ParentWindow.HideAppBar();
				
				ProjectTasksListBox.Items.Refresh();
				Data.Refresh();
				
				// Project task synchronisation runs right away only when the AutoSyncOnStartup
				// setting is on.
				if(Properties.Settings.Default.AutoSyncOnStartup)
					Sync.Synchronisation.Instance.RunProjectTask();
			}
			
		}
		
		private void SelectProjectTask(object sender, MouseButtonEventArgs e)
		{
			// Without delete permission a click selects nothing, so the delete app bar never
			// appears.
			if(!Data.HasProjectTaskPermissionDelete)
				return;
			
			var task = (ProjectTask)((FrameworkElement)sender).DataContext;
			
			// Compared by Id, a click on the task already selected deselects it and hides the app
			// bar.
			if(SelectedProjectTask != null && SelectedProjectTask.Id == task.Id)
			{
				SelectedProjectTask = null;
				ParentWindow.HideAppBar();
			}
			else
			{
				SelectedProjectTask = task;
				
				ParentWindow.AppBarContent = _taskAppBarContent;
				ParentWindow.ShowAppBar(SelectedProjectTask);
			}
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
