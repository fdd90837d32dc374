/*
 * Detail control for one PollItem, bound as its DataContext, that reads the user's vote from three
 * checkable buttons and holds a comment and an open flag for binding. Comment and IsOpen raise
 * PropertyChanged only when the value really changes, so setting the same value twice sends one
 * notice.
 */
using System;
using System.ComponentModel;
using System.Windows;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;

namespace com.cyvotro.twelve.Windows.App.Controls
{
    /// <summary>
    /// Interaction logic for PollItemDetail.xaml
    /// </summary>
    public partial class PollItemDetail : INotifyPropertyChanged
    {
        #region Fields

        private string _comment;

        private bool _isOpen;

        #endregion

        #region Public Properties

        public PollItem Data
        {
            get { return (PollItem) DataContext; }
        }

        /// <summary>
        /// Returns the DataContext string of the first checked button, in yes, no, abstain order.
        /// DecisionNoVote is not read here, so choosing it, or nothing, yields null.
        /// </summary>
        public string Decision
        {
            get
            {
                if (DecisionYes.IsChecked == true)
                {
                    // Each button's DataContext holds its decision value, so the result is
                    // whatever string the XAML puts there, and a non-string DataContext makes the
                    // cast throw.
                    return (string) DecisionYes.DataContext;
                }
                if (DecisionNo.IsChecked == true)
                {
                    return (string) DecisionNo.DataContext;
                }
                if (DecisionAbstention.IsChecked == true)
                {
                    return (string) DecisionAbstention.DataContext;
                }
                return null;
            }
        }

        public string Comment
        {
            get { return _comment; }
            set
            {
                // With ordinal comparison a change in letter case alone counts as a change. Null
                // to null is no change, but null to an empty string is one.
                if (string.Equals(_comment, value, StringComparison.Ordinal))
                {
                    return;
                }
                _comment = value;
                OnPropertyChanged("Comment");
            }
        }

        public bool IsOpen
        {
            get { return _isOpen; }
            set
            {
                if (_isOpen == value)
                {
                    return;
                }
                _isOpen = value;
                OnPropertyChanged("IsOpen");
            }
        }

        #endregion

        #region Constructors and Destructors

        public PollItemDetail()
        {
            InitializeComponent();
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copying the delegate to a local first keeps a handler removed on another thread between
        /// the check and the call from turning into a call on null.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
