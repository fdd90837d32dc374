// Stand-in for the Outlook interop assembly (Microsoft.Office.Interop.Outlook), written for this
// project. It is NOT the real assembly: no Outlook is started. Every Application of a process
// shares one in-memory mail profile, as every client of a machine shares the one running Outlook.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>The Outlook program.</summary>
    public class Application
    {
        private static readonly NameSpace Session = new NameSpace();

        /// <summary>Returns the data store of the given type; only "MAPI" exists.</summary>
        public NameSpace GetNamespace(string Type)
        {
            if (!string.Equals(Type, "MAPI", StringComparison.OrdinalIgnoreCase))
            {
                throw new COMException("unknown namespace type: " + Type);
            }
            return Session;
        }
    }
}
