// Stand-in for PDFTron PDFNet, written for this project. It is NOT the real library and holds only
// what twelve.Utility's PdfNetHelper and the App (viewer, tools, signing, printing) call.
// See PDF/PDFDoc.cs for how documents are kept and PDF/PDFViewWPF.cs for what the view shows.

namespace pdftron
{
    /// <summary>
    /// library start and stop
    /// </summary>
    public static class PDFNet
    {
        /// <summary>
        /// guards <see cref="IsInitialized"/>
        /// </summary>
        static readonly object Sync = new object();

        /// <summary>
        /// true between <see cref="Initialize"/> and <see cref="Terminate"/>
        /// </summary>
        static bool _initialized;

        /// <summary>
        /// true between Initialize and Terminate
        /// </summary>
        public static bool IsInitialized
        {
            get { lock (Sync) return _initialized; }
        }

        /// <summary>
        /// starts the library; calling it again while started does nothing
        /// </summary>
        /// <remarks>
        /// The stand-in needs no key and no native code. Documents work whether or not the library
        /// is started, so a Terminate from one thread does not break documents open in another.
        /// </remarks>
        public static void Initialize()
        {
            lock (Sync) _initialized = true;
        }

        /// <summary>
        /// stops the library; calling it while stopped does nothing
        /// </summary>
        public static void Terminate()
        {
            lock (Sync) _initialized = false;
        }
    }
}
