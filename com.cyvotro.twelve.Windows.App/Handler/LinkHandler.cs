using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using com.cyvotro.twelve.Windows.Common.MessengerModel;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TenantEntity;
using com.cyvotro.twelve.Windows.Utility;
using GalaSoft.MvvmLight.Messaging;

namespace com.cyvotro.twelve.Windows.App.Handler
{
    /// <summary>
    /// Opens twelve links, given on the command line or clicked inside the App:
    /// <c>twelve://tenant/meeting/id</c> (My Meetings with the meeting selected),
    /// <c>twelve://tenant/folder/id</c> (an information folder) and
    /// <c>twelve://tenant/information/id[/page]</c> (an information document). tenant is the
    /// tenant's Name. A link that can't be opened raises <see cref="LinkErrorNotification"/>.
    /// </summary>
    public class LinkHandler
    {
        private const string Scheme = "twelve";
        private static bool _argumentHandled;
        private readonly bool _consumeArgument;

        /// <param name="consumeArgument">
        /// Whether the command-line link is used up by <see cref="ParseArgs"/>, so it is not
        /// opened again at the next tenant selection.
        /// </param>
        public LinkHandler(bool consumeArgument)
        {
            _consumeArgument = consumeArgument;
        }

        /// <summary>
        /// The first twelve link on the command line that has not been used up, or null.
        /// </summary>
        internal static Uri Argument
        {
            get
            {
                if (_argumentHandled) return null;
                return Environment.GetCommandLineArgs().Skip(1)
                    .Select(a => Uri.TryCreate(a, UriKind.Absolute, out var uri) ? uri : null)
                    .FirstOrDefault(u => u != null && u.Scheme == Scheme);
            }
        }

        /// <summary>
        /// The provisioned tenant the command-line link names, or null.
        /// </summary>
        public Tenant GetTenant()
        {
            var link = Argument;
            if (link == null) return null;
            var name = Uri.UnescapeDataString(link.Host);
            return TenantDataLayer.Instance.ProvisionedTenants.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Opens the command-line link, if there is one.
        /// </summary>
        public void ParseArgs()
        {
            var link = Argument;
            if (link == null) return;
            if (_consumeArgument) _argumentHandled = true;
            ParseUri(link.OriginalString);
        }

        /// <summary>
        /// Opens a link of the current tenant.
        /// </summary>
        public void ParseUri(string uri)
        {
            try
            {
                var target = Parse(uri, TenantDataLayer.Instance.CurrentTenant?.Name);
                if (target == null || !TwelveDataLayer.IsInitialized)
                {
                    Messenger.Default.Send(new LinkErrorNotification());
                    return;
                }
                var window = (MainWindow)Application.Current.MainWindow;
                var data = TwelveDataLayer.Instance;
                switch (target.Item1)
                {
                    case "meeting" when data.MeetingsSet.Any(m => m.Id == target.Item2):
                        window.ContentSource = new Uri("Pages/Personal.xaml#" + target.Item2, UriKind.Relative);
                        return;
                    case "folder":
                        var documentType = data.DocumentTypesSet.Find(target.Item2);
                        if (documentType == null) break;
                        Show(window, new DocumentTypeNotification { DocumentType = documentType });
                        return;
                    case "information":
                        var document = data.InformationDocumentsSet.Find(target.Item2);
                        if (document == null) break;
                        Show(window, new InformationDocumentNotification { DocumentType = document, Page = target.Item3 });
                        return;
                }
                Messenger.Default.Send(new LinkErrorNotification());
            }
            catch (Exception exception)
            {
                Logger.Instance.Log(Level.Error, "LinkHandler.ParseUri", exception, uri);
                Messenger.Default.Send(new LinkErrorNotification());
            }
        }

        /// <summary>
        /// Splits a link of the tenant into kind, id and page (0 when none); null when the link
        /// is not a twelve link of that tenant, or its kind, id or page can't be read.
        /// </summary>
        internal static Tuple<string, int, int> Parse(string uri, string tenant)
        {
            if (!Uri.TryCreate(uri, UriKind.Absolute, out var link) || link.Scheme != Scheme
                || !string.Equals(Uri.UnescapeDataString(link.Host), tenant, StringComparison.OrdinalIgnoreCase))
                return null;
            var parts = link.AbsolutePath.Trim('/').Split('/');
            int id, page = 0;
            if (parts.Length < 2 || parts.Length > 3 || !int.TryParse(parts[1], out id)
                || (parts.Length == 3 && !int.TryParse(parts[2], out page)))
                return null;
            var kind = parts[0].ToLowerInvariant();
            if (kind != "meeting" && kind != "folder" && kind != "information") return null;
            return Tuple.Create(kind, id, page);
        }

        /// <summary>
        /// Opens the information page and hands it the notification once the page has loaded.
        /// </summary>
        private static void Show<T>(MainWindow window, T notification)
        {
            window.ContentSource = new Uri("Pages/Auxiliary.xaml", UriKind.Relative);
            window.Dispatcher.BeginInvoke(new Action(() => Messenger.Default.Send(notification)), DispatcherPriority.ApplicationIdle);
        }
    }
}
