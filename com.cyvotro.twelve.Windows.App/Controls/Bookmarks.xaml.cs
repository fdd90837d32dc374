/*
 * Code-behind for a bookmarks control that hands its bookmark-open event to a public method named
 * OpenBookmark. That method is found by reflection on the nearest UserControlBase ancestor, looked
 * up in the visual tree when the event fires.
 */
using System.Windows;
using System.Windows.Controls;
using com.cyvotro.twelve.Windows.Utility;
using com.cyvotro.twelve.Windows.Utility.Assistants;

namespace com.cyvotro.twelve.Windows.App.Controls
{
    /// <summary>
    /// Interaction logic for Bookmarks.xaml
    /// </summary>
    public partial class Bookmarks
    {
        public UserControlBase ParentControl
        {
            get { return VisualTreeAssistant.FindParent<UserControlBase>(this); }
        }

        public Bookmarks()
        {
            InitializeComponent();
        }

        private void OpenBookmark(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            ParentControl.GetType().GetMethod("OpenBookmark")
                .Invoke(ParentControl, new[] {sender, e});
        }
    }
}
