/*
 * Poll detail control, bound to a Poll as its DataContext, that opens the poll viewer or shows the
 * vote results. OpenPoll gives the viewer the enclosing ModernDialog when the control sits
 * directly inside one, and otherwise the parent window. ShowVotes builds a modal dialog around a
 * PollResult that shares the same Poll. The dialog starts at two thirds of the parent window's
 * size, and each size change clamps it to the screen it is on.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using FirstFloor.ModernUI.Windows.Controls;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;

namespace com.cyvotro.twelve.Windows.App.Controls
{
    /// <summary>
    /// Interaction logic for PollDetail.xaml
    /// </summary>
    public partial class PollDetail : INotifyPropertyChanged
    {
        #region Public Properties

        public Poll Data
        {
            get { return (Poll) DataContext; }
        }

        #endregion

        #region Constructors and Destructors

        public PollDetail()
        {
            InitializeComponent();
        }

        #endregion

        private void OpenPoll(object sender, RoutedEventArgs e)
        {
            PollViewer.OpenViewer(
                Data,
                (Parent as ModernDialog) != null ? (ModernDialog) Parent : ParentWindow);
        }

        private void ShowVotes(object sender, RoutedEventArgs e)
        {
            PollResult result = new PollResult();

            // The minimum is two thirds of the parent's rendered size, so a 1200 by 900 parent
            // gives a dialog of at least 800 by 600.
            ModernDialog dialog = new ModernDialog
            {
                Title = Data.Title,
                DataContext = Data,
                Content = result,
                MinHeight = ParentWindow.ActualHeight/3*2,
                MinWidth = ParentWindow.ActualWidth/3*2
            };
            dialog.SizeChanged += (o, args) =>
            {
                Window window = (Window) o;
                WindowInteropHelper helper = new WindowInteropHelper(window);
                System.Windows.Forms.Screen screen = System.Windows.Forms.Screen.FromHandle(helper.Handle);
                HwndSource source = (HwndSource) PresentationSource.FromVisual(window);
                // Without a presentation source or composition target the DPI scale is unknown, so
                // the size is left as it is.
                if (source?.CompositionTarget != null)
                {
                    // WorkingArea is measured in device pixels and WPF sizes in device-independent
                    // units, so dividing by the transform's scale converts them: at 150% scaling
                    // M11 is 1.5, and a 1920-pixel working area gives a maxWidth of 1280.
                    Matrix transform = source.CompositionTarget.TransformToDevice;
                    double maxWidth = screen.WorkingArea.Width/transform.M11;
                    if (window.MinWidth > maxWidth || window.Width > maxWidth)
                    {
                        // Setting the minimum, width and maximum together stops the two-thirds
                        // minimum from pushing the size back past the screen. The left edge is
                        // then moved to the working area's left edge.
                        window.MinWidth = maxWidth;
                        window.Width = maxWidth;
                        window.MaxWidth = maxWidth;
                        window.Left = screen.WorkingArea.Left / transform.M11;
                    }
                    double maxHeight = screen.WorkingArea.Height/transform.M22;
                    if (window.MinHeight > maxHeight || window.Height > maxHeight)
                    {
                        // Same clamp as for the width, using the vertical scale M22.
                        window.MinHeight = maxHeight;
                        window.Height = maxHeight;
                        window.MaxHeight = maxHeight;
                        window.Top = screen.WorkingArea.Top / transform.M22;
                    }
                }
            };
            // Only the dialog's own OK button is kept, relabelled from Translations.
            Button okButton = dialog.OkButton;
            okButton.Content = Translations.MessageOk;
            dialog.Buttons = new[] {okButton};
            dialog.ShowDialog();
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
