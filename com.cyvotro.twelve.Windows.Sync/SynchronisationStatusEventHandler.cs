using System;

namespace com.cyvotro.twelve.Windows.Sync
{
    /// <summary>
    /// Delegate für ein Event, wenn der Synchronisationsstatus ändert 
    /// </summary>
    public delegate void SynchronisationStatusEventHandler(object sender, SynchronisationStatusEventArgs e);
}
