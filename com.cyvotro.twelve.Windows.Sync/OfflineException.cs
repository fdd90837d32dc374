/*
 * Exception whose message is always the fixed text "Offline".
 */
using System;

namespace com.cyvotro.twelve.Windows.Sync
{
    public class OfflineException : Exception
    {
        public OfflineException()
            : base("Offline")
        { }
    }
}
