/*
 * Code-behind for an annotations list control that passes its user events up to the nearest
 * enclosing UserControlBase instead of handling them itself. Document opening and selection go to
 * that ancestor cast as Overview.Annotations. Bookmark opening finds a public OpenBookmark method
 * on whatever the ancestor's type is, by reflection. The selected document is held in a dependency
 * property so XAML can bind it.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Utility;
using com.cyvotro.twelve.Windows.Utility.Assistants;

namespace com.cyvotro.twelve.Windows.App.Controls
{
    /// <summary>
    /// Interaction logic for Annotations.xaml
    /// </summary>
    public partial class Annotations
    {
        public static readonly DependencyProperty SelectedDocumentProperty = DependencyProperty.Register(
            "SelectedDocument",
            typeof (DocumentBase),
            typeof (Annotations));

        public Geometry Icon { get; set; }

        public DocumentBase SelectedDocument
        {
            get { return (DocumentBase) GetValue(SelectedDocumentProperty); }
            set { SetValue(SelectedDocumentProperty, value); }
        }

        public UserControlBase ParentControl
        {
            // The ancestor is searched for again on every read, so it follows the control if it is
            // moved in the visual tree.
            get { return VisualTreeAssistant.FindParent<UserControlBase>(this); }
        }

        public Annotations()
        {
            InitializeComponent();
        }

        private void OpenDocument(object sender, RoutedEventArgs e)
        {
            ((Overview.Annotations) ParentControl).OpenDocument(sender, e);
        }

        private void Select(object sender, MouseButtonEventArgs e)
        {
            ((Overview.Annotations) ParentControl).Select(sender, e);
        }

        public void OpenBookmark(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // GetMethod matches a public method by name alone, so an ancestor with no such method,
            // or with several overloads of it, makes this call throw.
            ParentControl.GetType().GetMethod("OpenBookmark")
                .Invoke(ParentControl, new[] {sender, e});
        }
    }
}
