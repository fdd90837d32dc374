/*
 * Event payload carrying one untyped object, which handlers must cast.
 */
using System;
using System.Threading.Tasks;

namespace com.cyvotro.twelve.Windows.Sync
{
    public class UnauthorizedEventArgs : EventArgs
    {
        public object Task { get; set; }
    }
}
