using System.Windows;
using System.Windows.Controls;
using com.cyvotro.twelve.Windows.App.Controls;

namespace com.cyvotro.twelve.Windows.App.Controls.Buttons
{
    /// <summary>
    /// Interaction logic for Minutes.xaml
    /// </summary>
    public partial class Minutes : UserControlBase
    {
        #region constructor

        /// <summary>
        /// Initializes a new instance of the Minutes class.
        /// </summary>
        /// <param name="dataContext">The data context.</param>
        public Minutes(object dataContext)
        {
            // InitializeComponent must run first, because MinutesButton is null until the XAML is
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
            // Write-only: the value is forwarded to the inner button and never stored, so it
            // cannot be read back.
            set
            {
                MinutesButton.EllipseDiameter = value;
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
                MinutesButton.IconHeight = value;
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
                MinutesButton.IconWidth = value;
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
                // The tooltip is applied to the inner button rather than to this user control.
                MinutesButton.ToolTip = value;
            }
        }


        #endregion
    }
}
