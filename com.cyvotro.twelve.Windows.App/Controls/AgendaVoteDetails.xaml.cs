using System.Linq;
using System.Windows;
using System.Windows.Controls;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;

namespace com.cyvotro.twelve.Windows.App.Controls
{
    /// <summary>
    /// The user's vote on an agenda item (its DataContext): Yes, No or Undecided, starting from
    /// the agenda's PreVoteResult. While the vote is not open the choice can't be changed.
    /// </summary>
    public partial class AgendaVoteDetails : UserControl
    {
        public AgendaVoteDetails()
        {
            InitializeComponent();
            DataContextChanged += (sender, e) =>
            {
                var result = (DataContext as Agenda)?.PreVoteResult;
                foreach (var button in Buttons)
                {
                    button.IsChecked = (string)button.Tag == result;
                }
            };
        }

        /// <summary>
        /// Whether the vote can be given or changed.
        /// </summary>
        public bool IsOpen
        {
            get { return PnlDecisions.IsEnabled; }
            set { PnlDecisions.IsEnabled = value; }
        }

        /// <summary>
        /// The chosen decision; the agenda's earlier one when none is chosen.
        /// </summary>
        public string Decision
        {
            get { return (string)Buttons.FirstOrDefault(b => b.IsChecked == true)?.Tag ?? (DataContext as Agenda)?.PreVoteResult; }
        }

        private RadioButton[] Buttons => new[] { RbYes, RbNo, RbUndecided };
    }
}
