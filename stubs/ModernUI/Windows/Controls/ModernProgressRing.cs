// Part of a stand-in for FirstFloor.ModernUI: a spinning ring.

using System.Windows;
using System.Windows.Controls;

namespace FirstFloor.ModernUI.Windows.Controls
{
    /// <summary>
    /// A spinning ring. Inside a <see cref="ModernWindow"/> it is shown while the window's
    /// IsProgressActive is true; elsewhere it is always shown.
    /// </summary>
    public class ModernProgressRing : Control
    {
        static ModernProgressRing()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ModernProgressRing), new FrameworkPropertyMetadata(typeof(ModernProgressRing)));
        }
    }
}
