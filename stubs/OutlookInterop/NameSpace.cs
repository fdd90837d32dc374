// Stand-in for the Outlook interop assembly (Microsoft.Office.Interop.Outlook), written for this
// project. It is NOT the real assembly: the profile holds only an in-memory calendar folder.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>The MAPI session: the folders of the current mail profile.</summary>
    public class NameSpace
    {
        private readonly MAPIFolder _calendar = new MAPIFolder("Calendar", null);

        internal NameSpace()
        {
        }

        /// <summary>Returns a default folder of the profile; only the calendar exists.</summary>
        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            if (FolderType != OlDefaultFolders.olFolderCalendar)
            {
                throw new COMException("the stand-in has no default folder " + FolderType);
            }
            return _calendar;
        }
    }
}
