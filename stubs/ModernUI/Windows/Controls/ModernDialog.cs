// Part of a stand-in for FirstFloor.ModernUI: a dialog window with a row of buttons, an app bar and
// a static ShowMessage.

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;

namespace FirstFloor.ModernUI.Windows.Controls
{
    /// <summary>
    /// A window showing its Content, an app bar (see <see cref="ShowAppBar"/>) and the buttons in
    /// <see cref="Buttons"/>. <see cref="OkButton"/> and <see cref="CancelButton"/> run
    /// <see cref="CloseCommand"/>, which sets <see cref="MessageBoxResult"/> and closes the dialog.
    /// Open dialogs are listed in <see cref="Dialogs"/>.
    /// </summary>
    [TemplatePart(Name = PartAppBar, Type = typeof(FrameworkElement))]
    public class ModernDialog : Window
    {
        private const string PartAppBar = "PART_AppBar";

        public static readonly DependencyProperty ButtonsProperty = DependencyProperty.Register(
            nameof(Buttons), typeof(IEnumerable<Button>), typeof(ModernDialog), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty AppBarContentProperty = DependencyProperty.Register(
            nameof(AppBarContent), typeof(object), typeof(ModernDialog),
            new FrameworkPropertyMetadata(null, (d, e) => ((ModernDialog)d).UpdateAppBar()));

        private readonly ICommand _closeCommand;
        private Button _okButton;
        private Button _cancelButton;
        private FrameworkElement _appBar;
        private bool _isAppBarShown;
        private bool _isListed;
        private bool _isClosed;

        static ModernDialog()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ModernDialog), new FrameworkPropertyMetadata(typeof(ModernDialog)));
            Dialogs = new List<ModernDialog>();
        }

        public ModernDialog()
        {
            _closeCommand = new CloseDialogCommand(this);
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;
            MinWidth = 320;
            MinHeight = 180;
            MaxWidth = 640;
            Buttons = new[] { CreateButton("Close", MessageBoxResult.None) };
        }

        /// <summary>The dialogs shown and not yet closed (a dialog is added when first shown and removed when closed).</summary>
        public static List<ModernDialog> Dialogs { get; }

        /// <summary>The buttons shown at the bottom, left to right; null or empty shows none.</summary>
        public IEnumerable<Button> Buttons
        {
            get { return (IEnumerable<Button>)GetValue(ButtonsProperty); }
            set { SetValue(ButtonsProperty, value); }
        }

        /// <summary>A button "OK" that closes the dialog with MessageBoxResult.OK.</summary>
        public Button OkButton => _okButton ?? (_okButton = CreateButton("OK", MessageBoxResult.OK));

        /// <summary>A button "Cancel" that closes the dialog with MessageBoxResult.Cancel.</summary>
        public Button CancelButton => _cancelButton ?? (_cancelButton = CreateButton("Cancel", MessageBoxResult.Cancel));

        /// <summary>
        /// Closes the dialog; a MessageBoxResult parameter becomes <see cref="MessageBoxResult"/>. When a
        /// Closing handler cancels, the dialog stays open and MessageBoxResult goes back to None.
        /// </summary>
        public ICommand CloseCommand => _closeCommand;

        /// <summary>How the dialog was closed; None when closed by the window's close button.</summary>
        public MessageBoxResult MessageBoxResult { get; private set; }

        /// <summary>The content of the app bar, shown after <see cref="ShowAppBar"/> until <see cref="HideAppBar"/>.</summary>
        public object AppBarContent
        {
            get { return GetValue(AppBarContentProperty); }
            set { SetValue(AppBarContentProperty, value); }
        }

        /// <summary>Shows the app bar for <paramref name="context"/> (the selected item).</summary>
        public void ShowAppBar(object context)
        {
            _isAppBarShown = true;
            UpdateAppBar();
        }

        /// <summary>Hides the app bar.</summary>
        public void HideAppBar()
        {
            _isAppBarShown = false;
            UpdateAppBar();
        }

        /// <summary>
        /// Shows <paramref name="text"/> (BBCode) in a modal dialog titled <paramref name="title"/> with the
        /// buttons of <paramref name="button"/>, calls <paramref name="callback"/> with the result and returns it
        /// (None when the dialog was closed with the window's close button).
        /// Labels: Yes = button1, No = button2, OK = button3 (else button1), Cancel = button4 (else button2,
        /// for OKCancel); a missing label is "Yes", "No", "OK" or "Cancel". So both
        /// (…, yesText, noText, okText) and (…, button1: okText) give sensible buttons.
        /// Called from another thread, the dialog is shown on the application's UI thread and the
        /// callback runs on the calling thread.
        /// </summary>
        public static MessageBoxResult ShowMessage(string text, string title, MessageBoxButton button, Window owner = null,
            Action<MessageBoxResult> callback = null, string button1 = null, string button2 = null, string button3 = null,
            string button4 = null)
        {
            MessageBoxResult result;
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher != null && !dispatcher.CheckAccess())
            {
                result = (MessageBoxResult)dispatcher.Invoke(
                    new Func<MessageBoxResult>(() => ShowMessageDialog(text, title, button, owner, button1, button2, button3, button4)));
            }
            else
            {
                result = ShowMessageDialog(text, title, button, owner, button1, button2, button3, button4);
            }
            callback?.Invoke(result);
            return result;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _appBar = GetTemplateChild(PartAppBar) as FrameworkElement;
            UpdateAppBar();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            if (Owner == null && WindowStartupLocation == WindowStartupLocation.CenterOwner)
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            base.OnSourceInitialized(e);
            if (!_isListed)
            {
                _isListed = true;
                Dialogs.Add(this);
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            _isClosed = true;
            Dialogs.Remove(this);
            base.OnClosed(e);
        }

        private static MessageBoxResult ShowMessageDialog(string text, string title, MessageBoxButton button, Window owner,
            string button1, string button2, string button3, string button4)
        {
            var dialog = new ModernDialog
            {
                Title = title,
                Content = new BBCodeBlock { BBCode = text, Margin = new Thickness(0, 0, 0, 8) }
            };

            var buttons = new List<Button>();
            switch (button)
            {
                case MessageBoxButton.OK:
                    buttons.Add(dialog.CreateButton(button3 ?? button1 ?? "OK", MessageBoxResult.OK));
                    break;
                case MessageBoxButton.OKCancel:
                    buttons.Add(dialog.CreateButton(button3 ?? button1 ?? "OK", MessageBoxResult.OK));
                    buttons.Add(dialog.CreateButton(button4 ?? button2 ?? "Cancel", MessageBoxResult.Cancel));
                    break;
                case MessageBoxButton.YesNo:
                    buttons.Add(dialog.CreateButton(button1 ?? "Yes", MessageBoxResult.Yes));
                    buttons.Add(dialog.CreateButton(button2 ?? "No", MessageBoxResult.No));
                    break;
                case MessageBoxButton.YesNoCancel:
                    buttons.Add(dialog.CreateButton(button1 ?? "Yes", MessageBoxResult.Yes));
                    buttons.Add(dialog.CreateButton(button2 ?? "No", MessageBoxResult.No));
                    buttons.Add(dialog.CreateButton(button4 ?? "Cancel", MessageBoxResult.Cancel));
                    break;
            }
            buttons[0].IsDefault = true;
            dialog.Buttons = buttons;

            var ownerWindow = owner ?? Application.Current?.MainWindow;
            if (ownerWindow != null && ownerWindow.CheckAccess() && ownerWindow.IsVisible
                && new WindowInteropHelper(ownerWindow).Handle != IntPtr.Zero)
            {
                dialog.Owner = ownerWindow;
            }
            else
            {
                dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            dialog.ShowDialog();
            return dialog.MessageBoxResult;
        }

        private Button CreateButton(string content, MessageBoxResult result)
        {
            return new Button
            {
                Content = content,
                Command = _closeCommand,
                CommandParameter = result,
                MinWidth = 80,
                Margin = new Thickness(8, 0, 0, 0)
            };
        }

        private void CloseWith(MessageBoxResult result)
        {
            MessageBoxResult = result;
            Close();
            if (!_isClosed)
            {
                // A Closing handler kept the dialog open.
                MessageBoxResult = MessageBoxResult.None;
            }
        }

        private void UpdateAppBar()
        {
            if (_appBar != null)
            {
                _appBar.Visibility = _isAppBarShown && AppBarContent != null ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private sealed class CloseDialogCommand : ICommand
        {
            private readonly ModernDialog _dialog;

            public CloseDialogCommand(ModernDialog dialog)
            {
                _dialog = dialog;
            }

            public event EventHandler CanExecuteChanged
            {
                add { }
                remove { }
            }

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                _dialog.CloseWith(parameter is MessageBoxResult ? (MessageBoxResult)parameter : MessageBoxResult.None);
            }
        }
    }
}
