// Stand-in for the organisation's provisioning web server (the files the App's Download class
// fetches when a tenant is provisioned), written for this project. Plain HTTP on
// http://127.0.0.1:PORT/, answering from the <Provisioning> elements of the data file:
//   /<customer>/configuration.xml   XML configuration (404 for a Legacy customer)
//   /<customer>/configuration.txt   legacy configuration: web service URL, root CA URL, intermediate CA URLs
//   /<customer>/ca1.cer .. ca3.cer  the CA certificate files (CaFile1..3)
//   /<customer>/<user>.pfx          a user's client certificate (user escaped, "BOARD%5Canna.pfx")
// Anything else is 404. A customer with AdminUser asks for HTTP Basic authentication.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace TwelveServer
{
    /// <summary>One &lt;Provisioning&gt; element of the data file: what one customer's provisioning serves.</summary>
    public class ProvisioningCustomer
    {
        /// <summary>Customer name as it appears in the URL (matched case-insensitively).</summary>
        public string Customer { get; set; }
        public string DefaultDomain { get; set; }
        /// <summary>Web service URL handed out; null = the address of the running TwelveServer.</summary>
        public string WebServiceUrl { get; set; }
        public string AuthenticationMethod { get; set; }
        public string IdentificationField { get; set; }
        /// <summary>True: only the legacy configuration.txt exists (configuration.xml is 404).</summary>
        public bool Legacy { get; set; }
        /// <summary>Full paths of the CA files 1 (root), 2 and 3 (intermediate); null where none.</summary>
        public string[] CaFiles { get; } = new string[3];
        /// <summary>When set, every file of the customer needs HTTP Basic credentials of this user.</summary>
        public string AdminUser { get; set; }
        public string AdminPassword { get; set; }
        /// <summary>Customer user (as in the URL, case-insensitive) → full path of the client PFX.</summary>
        public Dictionary<string, string> ClientCertificates { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Reads &lt;Provisioning Customer="" DefaultDomain="" WebServiceUrl="" AuthenticationMethod=""
        /// IdentificationField="" Legacy="false" CaFile1="" CaFile2="" CaFile3="" AdminUser="" AdminPassword=""&gt;
        /// with &lt;Client User="" File=""/&gt; children; files relative to the data file.
        /// </summary>
        public static ProvisioningCustomer Load(XElement element, string directory, string where)
        {
            var customer = new ProvisioningCustomer();
            foreach (var attribute in element.Attributes())
            {
                var value = attribute.Value;
                switch (attribute.Name.LocalName)
                {
                    case "Customer": customer.Customer = value; break;
                    case "DefaultDomain": customer.DefaultDomain = value; break;
                    case "WebServiceUrl": customer.WebServiceUrl = value; break;
                    case "AuthenticationMethod": customer.AuthenticationMethod = value; break;
                    case "IdentificationField": customer.IdentificationField = value; break;
                    case "Legacy": customer.Legacy = value == "true" || (value == "false" ? false : throw new InvalidDataException(where + "Legacy must be true or false.")); break;
                    case "CaFile1": customer.CaFiles[0] = ExistingFile(directory, value, where); break;
                    case "CaFile2": customer.CaFiles[1] = ExistingFile(directory, value, where); break;
                    case "CaFile3": customer.CaFiles[2] = ExistingFile(directory, value, where); break;
                    case "AdminUser": customer.AdminUser = value; break;
                    case "AdminPassword": customer.AdminPassword = value; break;
                    default: throw new InvalidDataException(where + "<Provisioning> has no attribute " + attribute.Name.LocalName + ".");
                }
            }
            if (string.IsNullOrEmpty(customer.Customer)) throw new InvalidDataException(where + "a Provisioning needs a Customer.");
            foreach (var child in element.Elements())
            {
                var user = (string)child.Attribute("User");
                var file = (string)child.Attribute("File");
                if (child.Name.LocalName != "Client" || string.IsNullOrEmpty(user) || string.IsNullOrEmpty(file) || child.Attributes().Count() != 2)
                    throw new InvalidDataException(where + "<Provisioning> holds only <Client User=\"...\" File=\"...\" /> elements.");
                customer.ClientCertificates[user] = ExistingFile(directory, file, where);
            }
            return customer;
        }

        private static string ExistingFile(string directory, string file, string where)
        {
            var path = Path.Combine(directory, file);
            if (!File.Exists(path)) throw new InvalidDataException(where + "file not found: " + path);
            return path;
        }
    }

    /// <summary>
    /// The provisioning web server: an HttpListener on http://127.0.0.1:PORT/ answering GET/HEAD
    /// from ServerData.Provisioning, one request at a time.
    /// </summary>
    public class ProvisioningServer : IDisposable
    {
        private readonly ServerData _data;
        private readonly Uri _serviceAddress;
        private HttpListener _listener;
        private Thread _thread;

        /// <param name="data">the data whose Provisioning list is served (locked per request)</param>
        /// <param name="serviceAddress">web service URL handed out when a customer names none</param>
        public ProvisioningServer(ServerData data, Uri serviceAddress)
        {
            _data = data ?? throw new ArgumentNullException(nameof(data));
            _serviceAddress = serviceAddress;
        }

        /// <summary>http://127.0.0.1:PORT/ (the provisioning URL to give the App).</summary>
        public Uri Address { get; private set; }

        /// <summary>One line per request is written here when set.</summary>
        public TextWriter Log { get; set; }

        public void Start(int port)
        {
            if (_listener != null) throw new InvalidOperationException("The provisioning server is already running.");
            Address = new Uri("http://127.0.0.1:" + port + "/");
            var listener = new HttpListener();
            listener.Prefixes.Add(Address.ToString());
            listener.Start();
            _listener = listener;
            _thread = new Thread(() => Serve(listener)) { IsBackground = true, Name = "ProvisioningServer" };
            _thread.Start();
        }

        public void Stop()
        {
            var listener = _listener;
            _listener = null;
            if (listener == null) return;
            try { listener.Close(); }
            catch (ObjectDisposedException) { }
            _thread?.Join(TimeSpan.FromSeconds(5));
            _thread = null;
        }

        public void Dispose() => Stop();

        private void Serve(HttpListener listener)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    return; // stopped
                }
                try
                {
                    Answer(context);
                }
                catch (Exception ex)
                {
                    Trace(context.Request, 500, ex.Message);
                    try { context.Response.StatusCode = 500; context.Response.Close(); }
                    catch (Exception) { }
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            int status;
            string note = null;
            byte[] body = null;
            string contentType = null;

            var path = request.RawUrl.Split('?')[0];
            var segments = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
            ProvisioningCustomer customer;
            lock (_data)
            {
                customer = segments.Length == 2 ? _data.Provisioning.FirstOrDefault(c => string.Equals(c.Customer, segments[0], StringComparison.OrdinalIgnoreCase)) : null;
            }

            if (request.HttpMethod != "GET" && request.HttpMethod != "HEAD")
            {
                status = 405;
            }
            else if (customer == null)
            {
                status = 404;
            }
            else if (!Authorized(customer, request, out note))
            {
                status = 401;
                response.AddHeader("WWW-Authenticate", "Basic realm=\"twelve provisioning\"");
            }
            else
            {
                lock (_data)
                {
                    body = FileOf(customer, segments[1], out contentType);
                }
                status = body == null ? 404 : 200;
            }

            Trace(request, status, note);
            response.StatusCode = status;
            if (body != null)
            {
                response.ContentType = contentType;
                response.ContentLength64 = body.Length;
                if (request.HttpMethod == "GET") response.OutputStream.Write(body, 0, body.Length);
            }
            response.Close();
        }

        /// <summary>The bytes of one file of a customer, or null when there is no such file.</summary>
        private byte[] FileOf(ProvisioningCustomer customer, string name, out string contentType)
        {
            contentType = null;
            switch (name.ToLowerInvariant())
            {
                case "configuration.xml":
                    if (customer.Legacy) return null;
                    contentType = "application/xml";
                    return Encoding.UTF8.GetBytes(XmlConfiguration(customer));
                case "configuration.txt":
                    contentType = "text/plain; charset=utf-8";
                    return Encoding.UTF8.GetBytes(TextConfiguration(customer));
                case "ca1.cer":
                case "ca2.cer":
                case "ca3.cer":
                    var caFile = customer.CaFiles[name[2] - '1'];
                    contentType = "application/pkix-cert";
                    return caFile == null ? null : File.ReadAllBytes(caFile);
            }
            if (name.EndsWith(".pfx", StringComparison.OrdinalIgnoreCase)
                && customer.ClientCertificates.TryGetValue(name.Substring(0, name.Length - 4), out var pfx))
            {
                contentType = "application/x-pkcs12";
                return File.ReadAllBytes(pfx);
            }
            return null;
        }

        /// <summary>The web service URL handed out to the customer (null when none is known).</summary>
        public string ServiceUrl(ProvisioningCustomer customer) => customer.WebServiceUrl ?? _serviceAddress?.ToString();

        /// <summary>Absolute URLs of the customer's CA files 1-3 on this server (null where none).</summary>
        public string[] CaUrls(ProvisioningCustomer customer) =>
            Enumerable.Range(0, 3).Select(i => customer.CaFiles[i] == null ? null
                : new Uri(Address, Uri.EscapeDataString(customer.Customer) + "/ca" + (i + 1) + ".cer").ToString()).ToArray();

        /// <summary>&lt;configuration&gt; with one element per value the customer has.</summary>
        public string XmlConfiguration(ProvisioningCustomer customer)
        {
            var ca = CaUrls(customer);
            var values = new[]
            {
                Tuple.Create("defaultDomain", customer.DefaultDomain),
                Tuple.Create("webServiceUrl", ServiceUrl(customer)),
                Tuple.Create("addressCAUrl1", ca[0]),
                Tuple.Create("addressCAUrl2", ca[1]),
                Tuple.Create("addressCAUrl3", ca[2]),
                Tuple.Create("authenticationMethod", customer.AuthenticationMethod),
                Tuple.Create("identificationField", customer.IdentificationField)
            };
            var root = new XElement("configuration", values.Where(v => v.Item2 != null).Select(v => new XElement(v.Item1, v.Item2)));
            return new XDeclaration("1.0", "utf-8", null) + Environment.NewLine + root;
        }

        /// <summary>Line 1 web service URL, line 2 root CA URL, then intermediate CA URLs (CRLF).</summary>
        public string TextConfiguration(ProvisioningCustomer customer)
        {
            var lines = new List<string> { ServiceUrl(customer) ?? "" };
            lines.AddRange(CaUrls(customer).Select(u => u ?? ""));
            while (lines.Count > 1 && lines[lines.Count - 1] == "") lines.RemoveAt(lines.Count - 1);
            return string.Join("\r\n", lines) + "\r\n";
        }

        /// <summary>
        /// No AdminUser: anyone. Else HTTP Basic with AdminUser/AdminPassword; a "DOMAIN\user" sent
        /// for an AdminUser without domain counts by its user part.
        /// </summary>
        private static bool Authorized(ProvisioningCustomer customer, HttpListenerRequest request, out string note)
        {
            note = null;
            if (string.IsNullOrEmpty(customer.AdminUser)) return true;
            var header = request.Headers["Authorization"];
            if (header == null || !header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                note = "no credentials";
                return false;
            }
            string decoded;
            try
            {
                decoded = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
            }
            catch (FormatException)
            {
                note = "malformed credentials";
                return false;
            }
            var colon = decoded.IndexOf(':');
            var user = colon < 0 ? decoded : decoded.Substring(0, colon);
            var password = colon < 0 ? "" : decoded.Substring(colon + 1);
            var bare = customer.AdminUser.Contains("\\") ? user : user.Substring(user.IndexOf('\\') + 1);
            var ok = string.Equals(bare, customer.AdminUser, StringComparison.OrdinalIgnoreCase) && password == customer.AdminPassword;
            note = (ok ? "as " : "refused ") + user;
            return ok;
        }

        private void Trace(HttpListenerRequest request, int status, string note)
        {
            var log = Log;
            if (log == null) return;
            lock (log) log.WriteLine("{0:HH:mm:ss} provisioning {1} {2}: {3}{4}", DateTime.Now, request.HttpMethod, request.RawUrl, status, note == null ? "" : " (" + note + ")");
        }
    }
}
