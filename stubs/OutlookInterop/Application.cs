// Stand-in for the Outlook interop assembly (Microsoft.Office.Interop.Outlook), written for this
// project. It is NOT the real assembly: no Outlook is started. Every Application of a process
// shares one in-memory mail profile, as every client of a machine shares the one running Outlook.
// Setting the environment variable OUTLOOK_STANDIN_ABSENT=1 makes the constructor fail as it does
// on a machine without Outlook (COMException, class not registered).
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>The Outlook program.</summary>
    public class Application
    {
        /// <summary>HRESULT REGDB_E_CLASSNOTREG, what COM reports when Outlook is not installed.</summary>
        private const int ClassNotRegistered = unchecked((int)0x80040154);

        private static readonly NameSpace Session = new NameSpace();

        public Application()
        {
            if (Environment.GetEnvironmentVariable("OUTLOOK_STANDIN_ABSENT") == "1")
            {
                throw new COMException("Class not registered (Outlook stand-in: OUTLOOK_STANDIN_ABSENT=1)", ClassNotRegistered);
            }
        }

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
