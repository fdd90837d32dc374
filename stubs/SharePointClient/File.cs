// Stand-in for the SharePoint client library (Microsoft.SharePoint.Client), written for this
// project. It is NOT the real library: SaveBinaryDirect writes the upload into a local folder
// instead of a SharePoint document library.
using System;
using System.Configuration;
using System.IO;

namespace Microsoft.SharePoint.Client
{
    /// <summary>A file in a document library; here only the direct upload.</summary>
    public class File
    {
        /// <summary>appSettings key naming the folder that plays the SharePoint server.</summary>
        public const string FolderSetting = "SharePointFolder";

        /// <summary>
        /// The folder that plays the server: appSettings "SharePointFolder" of the running program,
        /// else "SharePointClient" under the temp directory.
        /// </summary>
        public static string Folder
        {
            get
            {
                var folder = ConfigurationManager.AppSettings[FolderSetting];
                return Path.GetFullPath(string.IsNullOrWhiteSpace(folder)
                    ? Path.Combine(Path.GetTempPath(), "SharePointClient")
                    : Environment.ExpandEnvironmentVariables(folder));
            }
        }

        /// <summary>
        /// Stores the stream (from its current position) as Folder + serverRelativeUrl, for example
        /// "/sites/support/Logs/a.zip" -> &lt;Folder&gt;/sites/support/Logs/a.zip (escaped characters
        /// such as %20 are decoded; missing folders are made). With overwriteIfExists false an
        /// existing file is an error (IOException). The context's credentials are not checked.
        /// </summary>
        public static void SaveBinaryDirect(ClientContext context, string serverRelativeUrl, Stream stream, bool overwriteIfExists)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            if (serverRelativeUrl == null) throw new ArgumentNullException(nameof(serverRelativeUrl));
            if (stream == null) throw new ArgumentNullException(nameof(stream));
            context.ThrowIfDisposed();

            var target = LocalPath(serverRelativeUrl);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            using (var file = new FileStream(target, overwriteIfExists ? FileMode.Create : FileMode.CreateNew, FileAccess.Write))
            {
                stream.CopyTo(file);
            }
        }

        /// <summary>Where SaveBinaryDirect puts serverRelativeUrl; it must stay inside Folder.</summary>
        public static string LocalPath(string serverRelativeUrl)
        {
            var relative = Uri.UnescapeDataString(serverRelativeUrl.Split('?', '#')[0])
                .Replace('\\', '/').Trim('/');
            if (relative.Length == 0)
            {
                throw new ArgumentException("the server-relative URL names no file: " + serverRelativeUrl, nameof(serverRelativeUrl));
            }
            var root = Folder;
            var target = Path.GetFullPath(Path.Combine(root, relative.Replace('/', Path.DirectorySeparatorChar)));
            var rootWithSeparator = root.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (!target.StartsWith(rootWithSeparator, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("the server-relative URL leaves the folder: " + serverRelativeUrl, nameof(serverRelativeUrl));
            }
            return target;
        }
    }
}
