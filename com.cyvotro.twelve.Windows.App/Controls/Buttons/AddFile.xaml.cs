using System.Windows;
using System.Windows.Controls;
using com.cyvotro.twelve.Windows.App.Controls;

namespace com.cyvotro.twelve.Windows.App.Controls.Buttons
{
    /// <summary>
    /// Interaction logic for AddFile.xaml
    /// </summary>
    public partial class AddFile : UserControlBase
    {
        #region constructor

        /// <summary>
        /// Initializes a new instance of the AddFile class.
        /// </summary>
        /// <param name="dataContext">The data context.</param>
        public AddFile(object dataContext)
        {
            // InitializeComponent must run first, because AddFileButton is null until the XAML is
            // loaded and the setters below would throw.
            InitializeComponent();
            DataContext = dataContext;
        }

        #endregion

        #region methods

        /// <summary>
        /// Sets the ellipse diameter.
        /// </summary>
        /// <value>The ellipse diameter.</value>
        public double EllipseDiameter
        {
            // These properties are write-only and forward to the inner button. Nothing is stored
            // here, so a value cannot be read back from this control.
            set
            {
                AddFileButton.EllipseDiameter = value;
            }
        }

        /// <summary>
        /// Sets the height of the icon.
        /// </summary>
        /// <value>The height of the icon.</value>
        public double IconHeight
        {
            set
            {
                AddFileButton.IconHeight = value;
            }
        }

        /// <summary>
        /// Sets the width of the icon.
        /// </summary>
        /// <value>The width of the icon.</value>
        public double IconWidth
        {
            set
            {
                AddFileButton.IconWidth = value;
            }
        }

        /// <summary>
        /// Sets the modern button tool tip.
        /// </summary>
        /// <value>The modern button tool tip.</value>
        public string ModernButtonToolTip
        {
            set
            {
                // The tooltip is set on the inner button, not on this control.
                AddFileButton.ToolTip = value;
            }
        }


        #endregion
    }
}
