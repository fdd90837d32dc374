/*
 * Exception whose message is always the fixed text "Unavailable".
 */
using System;

namespace com.cyvotro.twelve.Windows.Sync
{
    public class UnavailableException : Exception
    {
        public UnavailableException()
            : base("Unavailable")
        { }
    }
}
