/*
 * Adds a settable GotItem flag alongside the inherited IsValid flag.
 */
namespace com.cyvotro.twelve.Windows.Sync
{
    public interface ITwelveServiceItemType : ITwelveServiceType
    {
        bool GotItem { get; set; }
    }
}
