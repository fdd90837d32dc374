/*
 * Shows the provisioned tenants as a list of SelectionData tiles and lets the user open, select or
 * delete one. On load it hides the menu, sets the accent colours and puts a delete button into the
 * window's app bar. It binds a List<SelectionData> as the DataContext, then after a short delay
 * opens a tenant named by the command line, if any. A click opens a tenant through the login page
 * or single sign-on. The Select handler toggles one tile and passes its Tenant to ShowAppBar, and
 * the delete button later reads that tenant back from AppBarContext. Deleting removes the
 * calendar, database file and stored records, then rebuilds the list.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using FirstFloor.ModernUI.Windows.Navigation;
using com.cyvotro.twelve.Windows.App.Handler;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TenantEntity;
using com.cyvotro.twelve.Windows.Utility;

namespace com.cyvotro.twelve.Windows.App.Pages
{
    public partial class Selection : PageBase
    {
        /// <summary>
        /// Delay in milliseconds before the command-line check runs as a task continuation after
        /// PageLoaded returns.
        /// </summary>
        private const int Waiting = 150;

        public Selection()
        {
            InitializeComponent();
        }

        internal override void PageLoaded(object sender, RoutedEventArgs e)
        {
            // While the page is unloading, nothing is set up: no window state, app bar or list.
            if (IsUnloading) return;

            base.PageLoaded(sender, e);

            this.ParentWindow.IsMenuVisible = false;
            this.ParentWindow.IsStartup = true;
            this.ParentWindow.ProgressMessage = string.Empty;
            // ConvertFromString returns object, so each result is cast to Color before being
            // passed on.
            this.ParentWindow.ChangeAccentColor((Color)ColorConverter.ConvertFromString("#1BA1E2"), (Color)ColorConverter.ConvertFromString("#D1D1D1"), (Color)ColorConverter.ConvertFromString("#333333"));

            //creat app bar
            this.ParentWindow.AppBarContent = new ModernButton { ToolTip = "Delete", IconData = System.Windows.Media.Geometry.Parse("M19,4H15.5L14.5,3H9.5L8.5,4H5V6H19M6,19A2,2 0 0,0 8,21H16A2,2 0 0,0 18,19V7H6V19Z"), HorizontalAlignment = System.Windows.HorizontalAlignment.Center, VerticalAlignment = System.Windows.VerticalAlignment.Center, Foreground = (Brush)Application.Current.Resources["AccentForeground"], EllipseDiameter = 40, IconHeight = 22, IconWidth = 22, Cursor = System.Windows.Input.Cursors.Hand };
            ((ModernButton)this.ParentWindow.AppBarContent).Click += this.DeleteClick;

            //load existing tenants
            this.DataContext = TenantDataLayer.Instance.ProvisionedTenants.Select(t => new SelectionData(t)).ToList();

            //check for command line arguments
            Task.Delay(Waiting).ContinueWith(task => this.OpenTenantByArgs());
        }

        /// <summary>
        /// Runs from the Task.Delay continuation, which is not on the UI thread, so the lookup and
        /// navigation are marshalled through Dispatcher.Invoke. If GetTenant returns null, the page
        /// stays on the list.
        /// </summary>
        private void OpenTenantByArgs()
        {
            this.Dispatcher.Invoke(() =>
            {
                var tenant = new LinkHandler(false).GetTenant();
                if (tenant != null)
                {
                    Click(new SelectionData(tenant));
                }
            });
        }

        /// <summary>
        /// The callback acts only on Yes. Any other result returns and leaves the tenant untouched.
        /// </summary>
        private void DeleteClick(object sender, RoutedEventArgs e)
        {
            ModernDialog.ShowMessage("Do you really want to delete the selected tenant?", 
                "Delete tenant", 
                MessageBoxButton.YesNo, 
                this.ParentWindow,
                result =>
                {
                    if(result != MessageBoxResult.Yes) return;

                    // AppBarContext holds the Tenant given to ShowAppBar when a tile was selected.
                    var tenant = (Tenant)this.ParentWindow.AppBarContext;

                    //remove calendar from outlook
                    if (tenant.EnableCalendarExport == true)
                    {
                        // Compares against true, so only an explicit true triggers removal. A
                        // failure to remove the calendar is logged as a warning and deletion
                        // carries on.
                        try
                        {
                            using (var calendar = new OutlookHandler())
                            {
                                calendar.RemoveCalendar(tenant.DisplayName);
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Instance.Log(Level.Warning, "Selection.DeleteClick", ex);
                        }
                    }

                    //delete database
                    try
                    {
                        // A failure to delete the file, such as when it is in use, is logged and
                        // skipped, so the tenant's records are still removed below.
                        File.Delete(tenant.DatabasePath);
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.Log(Level.Warning, "Selection.DeleteClick", ex);
                    }

                    //remove tenant from database
                    tenant.DatabaseCreated = false;
                    // The tenant's translations and the tenant itself are removed, and both are
                    // committed by the one SaveChanges call that follows.
                    TenantDataLayer.Instance.Translations.RemoveRange(tenant.Translations);
                    TenantDataLayer.Instance.Tenants.Remove(tenant);
                    TenantDataLayer.Instance.SaveChanges();

                    //hide app bar
                    this.ParentWindow.HideAppBar();

                    //load existing tenants
                    this.DataContext = TenantDataLayer.Instance.ProvisionedTenants.Select(t => new SelectionData(t)).ToList();
                },
                Translations.AlertButtonYes,
                Translations.AlertButtonNo,
                null,
                null);
        }

        /// <summary>
        /// The sender must be a Grid whose DataContext is a SelectionData, otherwise the casts
        /// throw. The touch overload below does the same.
        /// </summary>
        private void Click(object sender, MouseButtonEventArgs e)
        {
            var context = (SelectionData)((Grid)sender).DataContext;

            this.Click(context);
        }

        private void Click(object sender, TouchEventArgs e)
        {
            var context = (SelectionData)((Grid)sender).DataContext;

            this.Click(context);
        }

        /// <summary>
        /// Toggles the tile. A selected tile is unselected and hides the app bar, and an unselected
        /// one becomes the only selection.
        /// </summary>
        private void Select(object sender, MouseButtonEventArgs e)
        {
            var context = (SelectionData)((Grid)sender).DataContext;

            if (context.Selected)
            {
                this.Unselect(context);   
            }
            else
            {
                this.Select(context);                
            }
        }
        
        /// <summary>
        /// CurrentTenant is set before navigating, so the login page or single sign-on works
        /// against this tenant.
        /// </summary>
        private void Click(SelectionData context)
        {
            Logger.Instance.Log(Level.Info, "Selection.Click", "Selected tenant {0}. Starting login.", context.Tenant.Name);

            //set tenant
            TenantDataLayer.Instance.CurrentTenant = context.Tenant;
            this.ParentWindow.IsTenantSelected = true;
            this.ParentWindow.HideAppBar();

            // A null IsSingleSignOn counts like false and leads to the login page.
            if (TenantDataLayer.Instance.CurrentTenant.IsSingleSignOn != true)
            {
                this.ParentWindow.ContentSource = new System.Uri("Pages/Login.xaml", System.UriKind.Relative);
            }
            else
            {
                // IsLoggedIn is set before DoSingleSignOn is called.
                this.ParentWindow.IsLoggedIn = true;
                this.ParentWindow.DoSingleSignOn();
            }
        }

        /// <summary>
        /// The cast needs DataContext to be the List&lt;SelectionData&gt; set by PageLoaded or by
        /// the delete callback. Clearing every tile first keeps at most one selected.
        /// </summary>
        private void Select(SelectionData context)
        {
            //unselect others
            ((System.Collections.Generic.List<SelectionData>) this.DataContext).ForEach(d => d.Selected = false);
            context.Selected = true;

            Logger.Instance.Log(Level.Info, "Selection.Select", "Selected tenant {0}. Showing app bar.", context.Tenant.Name);
            this.ParentWindow.ShowAppBar(context.Tenant);
        }

        /// <summary>
        /// Only this tile is cleared, and hiding the app bar removes the delete button until
        /// another tile is selected.
        /// </summary>
        private void Unselect(SelectionData context)
        {
            context.Selected = false;
            this.ParentWindow.HideAppBar();
        }
    }
}
