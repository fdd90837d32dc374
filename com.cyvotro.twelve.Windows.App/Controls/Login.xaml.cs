using System.Windows.Controls;

namespace com.cyvotro.twelve.Windows.App.Controls
{
    /// <summary>
    /// Password entry shown in a dialog: a new password with its confirmation when the password
    /// is changed, or the password the server now expects after it refused the stored one.
    /// </summary>
    public partial class Login : UserControl
    {
        public LoginData Data
        {
            get { return (LoginData)DataContext; }
        }

        public Login(string username, string message, bool changePassword)
        {
            InitializeComponent();
            DataContext = new LoginData { Username = username, Message = message, ChangePassword = changePassword };
            Loaded += (sender, e) => PbPassword.Focus();
        }

        /// <summary>
        /// Pushes the typed passwords into Data and checks them; focus goes to the first invalid
        /// box.
        /// </summary>
        public bool Validate()
        {
            Data.DoValidation = true;
            PbPassword.GetBindingExpression(Utility.Assistants.PasswordBoxAssistant.BoundPassword)?.UpdateSource();
            PbPasswordConfirm.GetBindingExpression(Utility.Assistants.PasswordBoxAssistant.BoundPassword)?.UpdateSource();

            if (Validation.GetHasError(PbPassword))
            {
                PbPassword.Focus();
                return false;
            }
            if (Validation.GetHasError(PbPasswordConfirm))
            {
                PbPasswordConfirm.Focus();
                return false;
            }
            return true;
        }
    }
}
