using System.Windows;
using System.Windows.Controls;
using com.cyvotro.twelve.Windows.App.Controls;

namespace com.cyvotro.twelve.Windows.App.Controls.Buttons
{
    /// <summary>
    /// Interaction logic for AgendaNotes.xaml
    /// </summary>
    public partial class AgendaNotes : UserControlBase
    {
        #region constructor

        /// <summary>
        /// Initializes a new instance of the AgendaNotes class.
        /// </summary>
        /// <param name="dataContext">The data context.</param>
        public AgendaNotes(object dataContext)
        {
            // InitializeComponent must run before DataContext is set and before any setter,
            // because AgendaNotesButton does not exist until the XAML is loaded.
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
            // Write-only: the value goes straight to the inner button and is not kept here, so it
            // cannot be read back.
            set
            {
                AgendaNotesButton.EllipseDiameter = value;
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
                AgendaNotesButton.IconHeight = value;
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
                AgendaNotesButton.IconWidth = value;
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
                AgendaNotesButton.ToolTip = value;
            }
        }


        #endregion
    }
}
