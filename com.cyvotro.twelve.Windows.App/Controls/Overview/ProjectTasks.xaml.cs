/*
 * Lists project tasks that can be sorted by clicking header grids. Each task opens in
 * ProjectTaskViewer, and the list reloads afterwards.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using com.cyvotro.twelve.Windows.Data.Helper;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;

namespace com.cyvotro.twelve.Windows.App.Controls.Overview
{
  partial class ProjectTasks
  {
    #region Properties

    public ProjectTasksData Data
    {
      get { return (ProjectTasksData)DataContext; }
    }

    #endregion

    #region Constructor

    public ProjectTasks()
    {
      InitializeComponent();
    }

    #endregion

    #region Events

    internal override void ControlLoaded(object sender, RoutedEventArgs e)
    {
      if (IsUnloading) return;

      base.ControlLoaded(sender, e);

      // The first load creates the data object. Later loads keep the existing one and only reload
      // its data.
      if (!(DataContext is ProjectTasksData))
      {
        DataContext = new ProjectTasksData();
      }
      else
      {
        Data.GetData();
      }
    }

    private void Sort(object sender, InputEventArgs e)
    {
      // The grid's Name is the sort key. Clicking the same header twice flips the order, first
      // ascending then descending. A new header always starts ascending.
      if (Data.Sort == ((Grid)sender).Name)
      {
        Data.Asc = !Data.Asc;
      }
      else
      {
        Data.Sort = ((Grid)sender).Name;
        Data.Asc = true;
      }

      Data.GetData();
    }

    private void OpenProjectTasks(object sender, RoutedEventArgs e)
    {
      // The callback refreshes the list's items and then fetches the data again, so edits made in
      // the viewer show up.
      ProjectTaskViewer.Open(((FrameworkElement)sender).DataContext as ProjectTask, false, () =>
        {
          ProjectTasksListBox.Items.Refresh();
          Data.GetData();
        });
    }
    #endregion
  }
}
