/*
 * Lets the user pick one person in a modal dialog and passes the choice to a callback. GetPerson
 * builds the picker with a PersonPickerData made from the excluded and included ids, then shows a
 * dialog with no buttons. Clicking a person runs Select, which stores the person and closes the
 * dialog with OK. Closing it any other way leaves SelectedPerson null. When the dialog closes, the
 * callback receives SelectedPerson, so callers must handle null.
 */
namespace com.cyvotro.twelve.Windows.App.Controls
{
    using com.cyvotro.twelve.Windows.Data.Helper;
    using com.cyvotro.twelve.Windows.Data.TwelveEntity;
    using FirstFloor.ModernUI.Windows.Controls;
    using System;
    using System.Windows;
    using System.ComponentModel;
    using System.Windows.Controls;
    using System.Collections.Generic;
    using System.Windows.Interop;
    using System.Windows.Forms;
    using System.Windows.Media;
    using Screen = System.Windows.Forms.Screen;

    /// <summary>
    /// Interaction logic for PersonPicker.xaml
    /// </summary>
    public partial class PersonPicker : UserControlBase, INotifyPropertyChanged
    {
        #region Members
        /// <summary>
        /// Person chosen by Select; it stays null until a click.
        /// </summary>
        private Person _selectedPerson;
        #endregion

        #region Properties
        /// <summary>
        /// Cast of DataContext, which GetPerson sets to the PersonPickerData.
        /// </summary>
        public PersonPickerData Data { get { return (PersonPickerData)DataContext; } }
        public Person SelectedPerson
        {
            get { return _selectedPerson; }
            set
            {
                if (Equals(_selectedPerson, value)) return;
                _selectedPerson = value;
                OnPropertyChanged(nameof(SelectedPerson));
            }
        }

        #endregion
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PersonPicker" /> class.
        /// </summary>
        public PersonPicker()
        {
            InitializeComponent();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Use to create a person picker modern dialog
        /// </summary>
        /// <param name="exclude"></param>
        /// <param name="closed"></param>
        /// <param name="include"></param>
        /// <returns></returns>
        public static ModernDialog GetPerson(IEnumerable<int?> exclude, Action<Person> closed, IEnumerable<int> include = null)
        {
            // The exclude and include id lists go straight to PersonPickerData, which decides what
            // is listed; include defaults to null.
            var picker = new PersonPicker
            {
                DataContext = new PersonPickerData(exclude, include),
            };

            // With no buttons, the dialog ends only by clicking a person or closing the window.
            var dialog = new ModernDialog
            {
                Title = Translations.Instance.AddPersons,
                Content = picker,
                Buttons = null
            };

            // The same working-area clamp as the collaboration dialog: pixel sizes are divided by
            // the DPI scale, and a window larger than the area is pinned to it and moved to its
            // edge.
            dialog.SizeChanged += (o, args) =>
            {
                var window = (Window)o;

                var wih = new WindowInteropHelper(window);
                var screen = Screen.FromHandle(wih.Handle);

                var presentationSource = (HwndSource)PresentationSource.FromVisual(window);
                if (presentationSource?.CompositionTarget == null) return;

                var matrix = presentationSource.CompositionTarget.TransformToDevice;

                var dipWidth = screen.WorkingArea.Width / matrix.M11;
                if (window.MinWidth > dipWidth || window.Width > dipWidth)
                {
                    window.MinWidth = dipWidth;
                    window.Width = dipWidth;
                    window.MaxWidth = dipWidth;
                    window.Left = screen.WorkingArea.Left / matrix.M11;
                }

                var dipHeight = screen.WorkingArea.Height / matrix.M22;
                if (window.MinHeight > dipHeight || window.Height > dipHeight)
                {
                    window.MinHeight = dipHeight;
                    window.Height = dipHeight;
                    window.MaxHeight = dipHeight;
                    window.Top = screen.WorkingArea.Top / matrix.M22;
                }
            };

            // Pass the selected person to the callback when the dialog is closed
            dialog.Closed += (sender, args) => { closed(picker.SelectedPerson); };

            // Blocks until closed, and the callback runs inside this call, before GetPerson
            // returns.
            dialog.ShowDialog();

            // The returned dialog has already been closed.
            return dialog;
        }

        /// <summary>
        /// Click on a person. Close modern dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Select(object sender, RoutedEventArgs e)
        {
            // A click on an element whose DataContext is not a Person does nothing.
            var p = ((FrameworkElement)sender).DataContext as Person;

            if (p == null)
                return;

            // SelectedPerson is set before the dialog closes, so the Closed handler passes this
            // person to the callback.
            SelectedPerson = p;
            (Parent as ModernDialog)?.CloseCommand.Execute(MessageBoxResult.OK);
        }
        #endregion

        #region Implement INotifyPropertyChanged

        /// <summary>
        /// Multicast event for property change notifications.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies listeners that a property value has changed.
        /// </summary>
        /// <param name="propertyName">Name of the property used to notify listeners.</param>
        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copies the handler first, so an unsubscribe between the null check and the call
            // cannot cause a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
