using System.Windows;
using System.Windows.Controls;

namespace com.cyvotro.twelve.Windows.Utility.Assistants
{
    /// <summary>
    /// makes the password of a PasswordBox bindable, both ways, through the attached property
    /// BoundPassword
    /// </summary>
    /// <remarks>
    /// PasswordBox.Password is no dependency property. A class handler for PasswordChanged copies
    /// the password of every PasswordBox that has BoundPassword set or bound into BoundPassword,
    /// so typing reaches the source even when the source value never changes first; a new
    /// BoundPassword value is copied into the box.
    /// </remarks>
    public static class PasswordBoxAssistant
    {
        /// <summary>
        /// the password of a PasswordBox as attached property (binds two-way by default)
        /// </summary>
        public static readonly DependencyProperty BoundPassword =
            DependencyProperty.RegisterAttached("BoundPassword", typeof(string), typeof(PasswordBoxAssistant),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnBoundPasswordChanged));

        static PasswordBoxAssistant()
        {
            EventManager.RegisterClassHandler(typeof(PasswordBox), PasswordBox.PasswordChangedEvent, new RoutedEventHandler(OnPasswordChanged));
        }

        /// <summary>
        /// reads BoundPassword
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static string GetBoundPassword(DependencyObject element)
        {
            return (string)element.GetValue(BoundPassword);
        }

        /// <summary>
        /// sets BoundPassword (and with it the password of a PasswordBox)
        /// </summary>
        /// <param name="element"></param>
        /// <param name="value"></param>
        public static void SetBoundPassword(DependencyObject element, string value)
        {
            element.SetValue(BoundPassword, value);
        }

        /// <summary>
        /// copies a new BoundPassword into the box unless the box holds it already (which keeps
        /// the caret while typing)
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        static void OnBoundPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = d as PasswordBox;
            var password = (string)e.NewValue ?? string.Empty;
            if (box != null && box.Password != password)
            {
                box.Password = password;
            }
        }

        /// <summary>
        /// copies the typed password into BoundPassword of a box that uses it
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            var box = sender as PasswordBox;
            if (box == null || box.ReadLocalValue(BoundPassword) == DependencyProperty.UnsetValue)
            {
                return;
            }

            if (GetBoundPassword(box) != box.Password)
            {
                SetBoundPassword(box, box.Password);
            }
        }
    }
}
