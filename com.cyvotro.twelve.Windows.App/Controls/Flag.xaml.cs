/*
 * Hosts the FlagButton element and forwards write-only size and tooltip settings to it, binding
 * the whole control to a data object supplied at construction.
 */
using System.Windows.Controls;
using FirstFloor.ModernUI.Windows.Controls;

namespace com.cyvotro.twelve.Windows.App.Controls {
    /// <summary>
    /// Interaction logic for Flag.xaml
    /// </summary>
    public partial class Flag : UserControl {
        public Flag(object dataContext) {
            InitializeComponent();

            // Set after InitializeComponent, so the XAML bindings resolve against the object
            // passed in.
            DataContext = dataContext;
        }

        /// <summary>
        /// Setter-only properties: values are pushed straight onto FlagButton and cannot be read
        /// back from this control.
        /// </summary>
        public double EllipseDiameter {
            set {
                FlagButton.EllipseDiameter = value;
            }
        }

        public double IconHeight {
            set {
                FlagButton.IconHeight = value;
            }
        }

        public double IconWidth {
            set {
                FlagButton.IconWidth = value;
            }
        }

        public string ModernButtonToolTip {
            set {
                FlagButton.ToolTip = value;
            }
        }
    }
}
