using System.Windows;
using System.Windows.Controls;
using com.cyvotro.twelve.Windows.App.Controls;

namespace com.cyvotro.twelve.Windows.App.Controls.Buttons
{
    /// <summary>
    /// Interaction logic for HandWrittenNotes.xaml
    /// </summary>
    public partial class HandWrittenNotes : UserControlBase
    {
        #region constructor

        /// <summary>
        /// Initializes a new instance of the HandWrittenNotes class.
        /// </summary>
        /// <param name="dataContext">The data context.</param>
        public HandWrittenNotes(object dataContext)
        {
            // InitializeComponent must run before DataContext and before any setter, because
            // HandWrittenNotesButton is null until the XAML is loaded.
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
            // Write-only: the value is forwarded to the inner button and not stored here, so
            // reading it back is not possible.
            set
            {
                HandWrittenNotesButton.EllipseDiameter = value;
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
                HandWrittenNotesButton.IconHeight = value;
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
                HandWrittenNotesButton.IconWidth = value;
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
                HandWrittenNotesButton.ToolTip = value;
            }
        }


        #endregion
    }
}
