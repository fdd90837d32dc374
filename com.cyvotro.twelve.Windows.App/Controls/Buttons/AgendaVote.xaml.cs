using System.Windows;
using System.Windows.Controls;
using com.cyvotro.twelve.Windows.App.Controls;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;

namespace com.cyvotro.twelve.Windows.App.Controls.Buttons
{
    /// <summary>
    /// Interaction logic for AgendaVote.xaml
    /// </summary>
    public partial class AgendaVote : UserControlBase
    {
        #region fields

        /// <summary>
        /// Casts DataContext on every read. It throws InvalidCastException if DataContext is not an
        /// Agenda and gives null if DataContext is null.
        /// </summary>
        private Agenda _data => (Agenda)DataContext;

        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the AgendaVote class.
        /// </summary>
        /// <param name="dataContext">The data context.</param>
        public AgendaVote(object dataContext)
        {
            // InitializeComponent must run before the setters below, because AgendaVoteButton is
            // only created when the XAML is loaded.
            InitializeComponent();
            DataContext = dataContext;
        }

        #endregion

        #region  methods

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
                AgendaVoteButton.EllipseDiameter = value;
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
                AgendaVoteButton.IconHeight = value;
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
                AgendaVoteButton.IconWidth = value;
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
                // The tooltip goes on the inner button, not on this control.
                AgendaVoteButton.ToolTip = value;
            }
        }


        #endregion
    }
}
