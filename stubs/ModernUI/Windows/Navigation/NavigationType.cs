// Part of a stand-in for FirstFloor.ModernUI: kinds of frame navigation.

namespace FirstFloor.ModernUI.Windows.Navigation
{
    /// <summary>
    /// The kind of a navigation of a ModernFrame.
    /// </summary>
    public enum NavigationType
    {
        /// <summary>A navigation to a (new) source.</summary>
        New
    }
}
