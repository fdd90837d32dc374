// Part of a stand-in for FirstFloor.ModernUI: a button drawn as a round icon with optional text.

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace FirstFloor.ModernUI.Windows.Controls
{
    /// <summary>
    /// A button showing <see cref="IconData"/> (sized <see cref="IconWidth"/> x <see cref="IconHeight"/>)
    /// inside a circle of <see cref="EllipseDiameter"/>, followed by its Content when there is one.
    /// <see cref="IsSelected"/> fills the circle with the accent colour.
    /// </summary>
    public class ModernButton : Button
    {
        public static readonly DependencyProperty IconDataProperty = DependencyProperty.Register(
            nameof(IconData), typeof(Geometry), typeof(ModernButton), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty EllipseDiameterProperty = DependencyProperty.Register(
            nameof(EllipseDiameter), typeof(double), typeof(ModernButton), new FrameworkPropertyMetadata(22d));

        public static readonly DependencyProperty IconWidthProperty = DependencyProperty.Register(
            nameof(IconWidth), typeof(double), typeof(ModernButton), new FrameworkPropertyMetadata(12d));

        public static readonly DependencyProperty IconHeightProperty = DependencyProperty.Register(
            nameof(IconHeight), typeof(double), typeof(ModernButton), new FrameworkPropertyMetadata(12d));

        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
            nameof(IsSelected), typeof(bool), typeof(ModernButton), new FrameworkPropertyMetadata(false));

        static ModernButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ModernButton), new FrameworkPropertyMetadata(typeof(ModernButton)));
        }

        /// <summary>The icon's shape.</summary>
        public Geometry IconData
        {
            get { return (Geometry)GetValue(IconDataProperty); }
            set { SetValue(IconDataProperty, value); }
        }

        /// <summary>The diameter of the circle around the icon.</summary>
        public double EllipseDiameter
        {
            get { return (double)GetValue(EllipseDiameterProperty); }
            set { SetValue(EllipseDiameterProperty, value); }
        }

        /// <summary>The width of the icon.</summary>
        public double IconWidth
        {
            get { return (double)GetValue(IconWidthProperty); }
            set { SetValue(IconWidthProperty, value); }
        }

        /// <summary>The height of the icon.</summary>
        public double IconHeight
        {
            get { return (double)GetValue(IconHeightProperty); }
            set { SetValue(IconHeightProperty, value); }
        }

        /// <summary>Whether the button is shown as selected (e.g. the active tool).</summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
    }
}
