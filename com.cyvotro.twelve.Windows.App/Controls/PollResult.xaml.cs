/*
 * Results view for a Poll read from its DataContext. PollDetail.ShowVotes places it as the content
 * of a dialog whose DataContext is that same Poll, so Data resolves through DataContext
 * inheritance.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;

namespace com.cyvotro.twelve.Windows.App.Controls
{
    /// <summary>
    /// Interaction logic for PollResult.xaml
    /// </summary>
    public partial class PollResult : INotifyPropertyChanged
    {
        /// <summary>
        /// The cast throws when the DataContext is not a Poll, and Data is null when no DataContext
        /// is set.
        /// </summary>
        public Poll Data
        {
            get { return (Poll) DataContext; }
        }

        #region Constructors and Destructors

        public PollResult()
        {
            InitializeComponent();
        }

        #endregion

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
