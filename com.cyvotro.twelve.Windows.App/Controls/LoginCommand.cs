/*
 * Command that wraps another ICommand and runs it only after the given Login reports valid input
 * through Validate. CanExecute always returns true, so the gate is applied when the command runs,
 * not by disabling the button it is bound to.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace com.cyvotro.twelve.Windows.App.Controls
{
    public class LoginCommand : ICommand, INotifyPropertyChanged
    {
        private readonly Login _login;
        private readonly ICommand _command;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // A failed validation ends the call silently, and a null inner command makes a passing
            // validation do nothing.
            if (!_login.Validate())
            {
                return;
            }
            _command?.Execute(parameter);
        }

        public event EventHandler CanExecuteChanged;

        public LoginCommand(Login login, ICommand command)
        {
            _login = login;
            _command = command;
        }

        protected virtual void OnCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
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
