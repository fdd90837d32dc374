/*
 * Code-behind for a page that shows committees and their members. On load it creates or refreshes
 * its ConstitutionData, and click handlers store the clicked committee or member in that data as
 * the selection.
 */
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Utility;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using FWForms = System.Windows.Forms;

namespace com.cyvotro.twelve.Windows.App.Pages {
    public partial class Constitution : PageBase {
        public ConstitutionData Data {
            get { return (ConstitutionData)DataContext; }
        }

        public Constitution() {
            InitializeComponent();
        }

        internal override void PageLoaded(object sender, RoutedEventArgs e) {
            if (IsUnloading)
                return;

            base.PageLoaded(sender, e);

            // A DataContext that is already a ConstitutionData is refreshed with GetData rather
            // than replaced, so the same instance is kept.
            if (!(DataContext is ConstitutionData))
                DataContext = new ConstitutionData();
            else
                Data.GetData();

            CheckDialogs();
        }

        void SelectCommittee(object sender, RoutedEventArgs e) {
            // The item comes from the sender's DataContext; clicks on elements bound to anything
            // else are ignored.
            Committee committee = ((FrameworkElement)sender).DataContext as Committee;

            if (committee == null)
                return;

            Data.SelectedCommittee = committee;
        }

        void SelectMember(object sender, RoutedEventArgs e) {
            CommitteePerson member = ((FrameworkElement)sender).DataContext as CommitteePerson;

            if (member == null)
                return;

            Data.SelectedMember = member;
        }

        void Navigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e) {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri));
            // Marking the event handled stops the hyperlink from also navigating inside the page.
            e.Handled = true;
        }
    }
}
