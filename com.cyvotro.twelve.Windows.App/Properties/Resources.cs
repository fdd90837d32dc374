using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;

namespace com.cyvotro.twelve.Windows.App.Properties
{
    /// <summary>
    /// The App's resources: texts, and the files under Resources/ embedded in the assembly
    /// (icon, sounds, the handwritten notes template, and one quick reference guide per language;
    /// a PDF such as "QuickReferenceGuide_English.pdf" is read as "QuickReferenceGuide_English").
    /// </summary>
    internal class Resources : ResourceManager
    {
        private static Resources _resourceManager;

        internal static ResourceManager ResourceManager => _resourceManager ?? (_resourceManager = new Resources());

        internal static string NotifyIconText => "twelve";

        internal static string NotifyIconContextMenuItemOpen => "Open";

        internal static string NotifyIconContextMenuItemClose => "Close";

        internal static Icon TwelveIcon => new Icon(Open("twelve.ico"));

        internal static Stream beep => Open("beep.wav");

        internal static Stream error => Open("error.wav");

        /// <summary>
        /// The blank page new handwritten notes start from.
        /// </summary>
        internal static byte[] HandWrittenNotes => (byte[])ResourceManager.GetObject("HandWrittenNotes");

        /// <summary>
        /// The PDF of that name as bytes, or null when there is none.
        /// </summary>
        public override object GetObject(string name, CultureInfo culture)
        {
            using (var stream = Open(name + ".pdf"))
            {
                if (stream == null) return null;
                var data = new MemoryStream();
                stream.CopyTo(data);
                return data.ToArray();
            }
        }

        public override object GetObject(string name) => GetObject(name, null);

        private static Stream Open(string file)
        {
            return Assembly.GetExecutingAssembly().GetManifestResourceStream("com.cyvotro.twelve.Windows.App.Resources." + file);
        }
    }
}
