/*
 * Event payload pairing a synchronisation status with an untyped data object.
 */
using System;

namespace com.cyvotro.twelve.Windows.Sync
{
    public class SynchronisationStatusEventArgs : EventArgs
    {
        public SynchronisationStatus Status { get; set; }
        public object Data { get; set; }
    }
}
