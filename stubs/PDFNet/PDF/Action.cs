// Part of the stand-in for PDFTron PDFNet, written for this project. It is NOT the real library.

namespace pdftron.PDF
{
    /// <summary>
    /// an action; the stand-in knows go-to actions only
    /// </summary>
    public class Action
    {
        /// <summary>where it leads; null for "no action"</summary>
        internal readonly Destination Dest;

        /// <summary>made by the stand-in only</summary>
        internal Action(Destination destination)
        {
            Dest = destination;
        }

        /// <summary>an action that goes to a destination</summary>
        public static Action CreateGoto(Destination destination)
        {
            return new Action(destination);
        }

        /// <summary>false for the "no action" object (e.g. of a bookmark without action)</summary>
        public bool IsValid()
        {
            return Dest != null;
        }

        /// <summary>the destination; for "no action" a destination without page</summary>
        public Destination GetDest()
        {
            return Dest ?? new Destination(null, null);
        }
    }
}
