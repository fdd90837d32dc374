// Stand-in for the Outlook interop assembly (Microsoft.Office.Interop.Outlook), written for this
// project. It is NOT the real assembly: only the values OutlookHandler uses are declared.
namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>The default folders of a mail profile; here only the calendar.</summary>
    public enum OlDefaultFolders
    {
        olFolderCalendar = 9
    }

    /// <summary>The kinds of item a folder can create; here only appointments.</summary>
    public enum OlItemType
    {
        olAppointmentItem = 1
    }
}
