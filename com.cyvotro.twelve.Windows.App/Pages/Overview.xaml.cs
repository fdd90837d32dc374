using System.Windows;

namespace com.cyvotro.twelve.Windows.App.Pages
{
    /// <summary>
    /// The home page shown after login: the tenant and the signed-in person, the next meeting,
    /// the open tasks, the annotated documents and the project tasks.
    /// </summary>
    public partial class Overview : PageBase
    {
        public OverviewData Data
        {
            get { return DataContext as OverviewData; }
        }

        public Overview()
        {
            InitializeComponent();
            TasksTab.IsSelected = true;
        }

        private void OnTasksSelected(object sender, RoutedEventArgs e)
        {
            CtlHomeList.Content = new Controls.Overview.Tasks();
        }

        private void OnAnnotationsSelected(object sender, RoutedEventArgs e)
        {
            CtlHomeList.Content = new Controls.Overview.Annotations();
        }

        internal override void PageLoaded(object sender, RoutedEventArgs e)
        {
            if (IsUnloading)
                return;
            base.PageLoaded(sender, e);

            if (Data == null)
                DataContext = new OverviewData();
            else
                Data.GetData();
            CheckDialogs();
        }

        /// <summary>
        /// Reads the home page's data again, so its lists and counts follow a synchronisation or
        /// a change made on the page.
        /// </summary>
        public void UpdateCounter()
        {
            // A control that has not loaded yet still shows the page's data and reads its own when
            // it loads.
            Data?.GetData();
            var homeList = (FrameworkElement)CtlHomeList.Content;
            (homeList.DataContext as Controls.Overview.TasksData)?.GetData();
            (homeList.DataContext as Controls.Overview.AnnotationsData)?.GetData();
            (CtlProjectTasks.DataContext as Controls.Overview.ProjectTasksData)?.GetData();
        }
    }
}
