using System.Windows;
using com.cyvotro.twelve.Windows.Data;

namespace com.cyvotro.twelve.Windows.App.Pages
{
    /// <summary>
    /// The home page shown after login: the tenant and the signed-in person.
    /// </summary>
    public partial class Overview : PageBase
    {
        public Overview()
        {
            InitializeComponent();
        }

        internal override void PageLoaded(object sender, RoutedEventArgs e)
        {
            if (IsUnloading)
                return;
            base.PageLoaded(sender, e);
            UpdateCounter();
        }

        /// <summary>
        /// Shows the page's data again after a synchronisation or a change of read state.
        /// </summary>
        public void UpdateCounter()
        {
            TbTenant.Text = TenantDataLayer.Instance.CurrentTenant?.DisplayName;
            var person = TwelveDataLayer.IsInitialized ? TwelveDataLayer.Instance.CurrentPerson : null;
            TbPerson.Text = person?.Fullname;
        }
    }
}
