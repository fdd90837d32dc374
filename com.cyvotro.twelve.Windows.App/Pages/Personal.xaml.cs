/*
 * Shows a month-by-month calendar of entries beside a detail area that switches between a meeting
 * detail pane and a project tasks pane. An integer id parsed from a navigation fragment is held
 * until the next page load, which then builds a fresh PersonalData with it. Without a pending id,
 * an existing PersonalData is refreshed instead. The month buttons move SelectedDate and can skip
 * empty months. Selecting an entry or a tab clears the selection in both panes and shows only one
 * of them.
 */
using System;
using System.Windows;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Navigation;
using com.cyvotro.twelve.Windows.App.Controls;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Utility;
using System.Windows.Controls;
using com.cyvotro.twelve.Windows.Sync;
using Microsoft.Win32;

namespace com.cyvotro.twelve.Windows.App.Pages
{
    public partial class Personal : PageBase, IContent
    {
        /// <summary>
        /// Pending id from OnFragmentNavigation; PageLoaded consumes it and then clears it.
        /// </summary>
        public System.Int32? _preSelectId;
        /// <summary>
        /// A direct cast: it gives null while DataContext is unset and throws if DataContext holds
        /// another type, so it is only usable once PageLoaded has assigned a PersonalData.
        /// </summary>
        public PersonalData Data { get { return (PersonalData)DataContext; } }

        public Personal()
        {
            InitializeComponent();
        }

        internal override void PageLoaded(object sender, RoutedEventArgs e)
        {
            if (IsUnloading)
                return;
            base.PageLoaded(sender, e);
            
            // A pending id forces a new PersonalData even if one already exists. Clearing the id
            // means a later load takes the refresh branch.
            if (!(DataContext is PersonalData) || _preSelectId.HasValue)
            {
                DataContext = new PersonalData(_preSelectId);
                _preSelectId = null;
            }
            else
            {
                Data.GetData();
            }

            // With task management unlicensed, the project tasks tab is hidden.
            if (!LicensingService.LicenseTaskManagement)
            {
                ProjectTasksTab.Visibility = Visibility.Collapsed;
            }
            CheckDialogs();
        }

        internal override void PageUnloaded(object sender, RoutedEventArgs e)
        {
            base.PageUnloaded(sender, e);
           
        }

        private void CollaborateClick(object sender, RoutedEventArgs e)
        {
            CtlMeetingDetail.Collaborate();
        }

        private void BtnPrevClick(object sender, RoutedEventArgs e)
        {
            Data.SelectedDate = Data.SelectedDate.AddMonths(-1);
            // With SkipEmptyMonths on, it keeps stepping back while the month shown has no entries
            // but earlier entries exist. Example: from March, with entries only in December, it
            // visits February and January and stops at December.
            if (SystemParameters.SkipEmptyMonths)
            {
                while (!Data.HasCalendarEntries && Data.HasPrevCalendarEntries)
                {
                    Data.SelectedDate = Data.SelectedDate.AddMonths(-1);
                }
            }
        }

        private void BtnNextClick(object sender, RoutedEventArgs e)
        {
            Data.SelectedDate = Data.SelectedDate.AddMonths(1);
            // Mirror of BtnPrevClick, stepping forward while later entries exist.
            if (SystemParameters.SkipEmptyMonths)
            {
                while (!Data.HasCalendarEntries && Data.HasNextCalendarEntries)
                {
                    Data.SelectedDate = Data.SelectedDate.AddMonths(1);
                }
            }
        }

        private void Select(object sender, RoutedEventArgs e)
        {
            // Both panes are reset and the meeting detail tab is forced before the sender is
            // checked. A sender without an ICalendarEntry therefore still switches the view but
            // leaves the selected entry unchanged.
            CtlMeetingDetail.SelectedDocument = null;
            CtlProjectTasks.SelectedProjectTask = null;
            ParentWindow.HideAppBar();
            CtlMeetingDetail.Visibility = System.Windows.Visibility.Visible;
            CtlProjectTasks.Visibility = System.Windows.Visibility.Collapsed;
            MeetingDetailTab.IsSelected = true;
            ProjectTasksTab.IsSelected = false;

            var cal = ((FrameworkElement)sender).DataContext as ICalendarEntry;
            if (cal == null)
                return;

            Data.SelectedCalendarEntry = cal;
        }

        #region IContent
        public void OnFragmentNavigation(FirstFloor.ModernUI.Windows.Navigation.FragmentNavigationEventArgs e)
        {
            Int32 localSelectId;
            // A non-numeric fragment leaves any pending id untouched.
            if (Int32.TryParse(e.Fragment, out localSelectId))
                _preSelectId = localSelectId;
        }

        public void OnNavigatedFrom(FirstFloor.ModernUI.Windows.Navigation.NavigationEventArgs e)
        {
        }

        public void OnNavigatedTo(FirstFloor.ModernUI.Windows.Navigation.NavigationEventArgs e)
        {
        }

        public void OnNavigatingFrom(FirstFloor.ModernUI.Windows.Navigation.NavigatingCancelEventArgs e)
        {
        }
        #endregion

        private void OnMeetingDetailSelected(object sender, RoutedEventArgs e)
        {
            ParentWindow.HideAppBar();
            // Unlike Select, this handler checks each control for null before using it.
            if (CtlMeetingDetail != null)
            {
                CtlMeetingDetail.SelectedDocument = null;
                CtlMeetingDetail.Visibility = Visibility.Visible;
            }
            if (CtlProjectTasks != null)
            {
                CtlProjectTasks.SelectedProjectTask = null;
                CtlProjectTasks.Visibility = Visibility.Collapsed;
            }
        }

        private void OnProjectTasksSelected(object sender, RoutedEventArgs e)
        {
            // Mirror of OnMeetingDetailSelected, with the task pane shown and the meeting pane
            // collapsed.
            ParentWindow.HideAppBar();
            if (CtlProjectTasks != null)
            {
                CtlProjectTasks.SelectedProjectTask = null;
                CtlProjectTasks.Visibility = Visibility.Visible;
            }
            if (CtlMeetingDetail != null)
            {
                CtlMeetingDetail.SelectedDocument = null;
                CtlMeetingDetail.Visibility = Visibility.Collapsed;
            }
        }
    }
}
