using System.Windows;
using com.cyvotro.twelve.Windows.Data;

namespace com.cyvotro.twelve.Windows.App.Pages
{
    /// <summary>
    /// The polls of the user, by date; the selected one is shown with its actions (open, see the
    /// votes).
    /// </summary>
    public partial class Voting : PageBase
    {
        public Voting()
        {
            InitializeComponent();
        }

        internal override void PageLoaded(object sender, RoutedEventArgs e)
        {
            if (IsUnloading)
                return;
            base.PageLoaded(sender, e);
            DataContext = TwelveDataLayer.Instance.FilteredPolls;
            CheckDialogs();
        }
    }
}
