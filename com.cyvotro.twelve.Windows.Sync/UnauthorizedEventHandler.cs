/*
 * Delegate signature for events that deliver UnauthorizedEventArgs to their subscribers.
 */
namespace com.cyvotro.twelve.Windows.Sync
{
    public delegate void UnauthorizedEventHandler(object sender, UnauthorizedEventArgs e);
}
