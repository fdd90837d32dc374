// Stand-in for the organisation's twelve web service (IVRService), written for this project.
// What the server holds, in memory: users, the items of every list (twelve.Sync's DTOs as they
// are), and per user what that user has acknowledged, read, annotated and noted. Loaded from a
// plain XML data file (see Load); nothing is written back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using com.cyvotro.twelve.Windows.Sync.TwelveServiceReference;

namespace TwelveServer
{
    /// <summary>One item of a list: a DTO plus what the server keeps about it.</summary>
    public class ServerItem
    {
        /// <summary>List name: the DTO name without "Type", e.g. "Committee", "MyFiles".</summary>
        public string List { get; set; }
        /// <summary>Server id (Id, or ProjectTaskId / ProjectTaskPersonStatusId).</summary>
        public int Id { get; set; }
        /// <summary>The DTO (e.g. CommitteeType). Operation/GotItem/IsValid are set per answer.</summary>
        public object Dto { get; set; }
        /// <summary>Bumped on every change; a user is sent the item until he acknowledged this revision.</summary>
        public int Revision { get; set; } = 1;
        /// <summary>Deleted items stay as tombstones and are sent as "delete" to users who had them.</summary>
        public bool Deleted { get; set; }
        /// <summary>Full path of the document file, read into DocumentBlob on every answer; null when the blob is held in the DTO.</summary>
        public string File { get; set; }
        /// <summary>Person ids who get the item; null for everybody.</summary>
        public HashSet<int> Persons { get; set; }

        public string Key => List + "/" + Id;

        public T As<T>() => (T)Dto;
    }

    /// <summary>A user of the service and the server-side state of that user.</summary>
    public class ServerUser
    {
        /// <summary>As the client sends it: lower-case, "domain\user" for UniqueId tenants.</summary>
        public string Name { get; set; }
        public string Password { get; set; }
        public int PersonId { get; set; }
        public DateTime PasswordExpires { get; set; } = new DateTime(2099, 12, 31);
        /// <summary>Certificate replacement offered to this user: PFX file and its password (null = none).</summary>
        public string ReplacementCertificateFile { get; set; }
        public string ReplacementCertificatePassword { get; set; }
        public bool ReplacementPending { get; set; }
        /// <summary>Message of the last AcknowledgeCertificateReplacement.</summary>
        public string ReplacementMessage { get; set; }

        /// <summary>"List/Id" → revision the user acknowledged.</summary>
        public Dictionary<string, int> Acknowledged { get; } = new Dictionary<string, int>();
        /// <summary>"List/Id" → revision last sent to the user (what an acknowledgement confirms).</summary>
        public Dictionary<string, int> Sent { get; } = new Dictionary<string, int>();
        /// <summary>"List/Id" → read date (DocumentPerson, GetMyFilesReadDate, SetPollReadDate).</summary>
        public Dictionary<string, DateTime> ReadDates { get; } = new Dictionary<string, DateTime>();
        /// <summary>"List/Id" → Base64 annotation (WriteAnnotation); sent back in AnnotationBlob.</summary>
        public Dictionary<string, string> Annotations { get; } = new Dictionary<string, string>();
        /// <summary>Agenda id → personal agenda notes (WriteAgenda); sent back in AgendaNotes.</summary>
        public Dictionary<int, string> AgendaNotes { get; } = new Dictionary<int, string>();
    }

    /// <summary>
    /// Everything the server holds. The service locks this object for every call; lock it too when
    /// reading it while the server runs.
    /// </summary>
    public class ServerData
    {
        /// <summary>All list names, in the order the client synchronises them.</summary>
        public static readonly string[] Lists =
        {
            "Committee", "Person", "CommitteePerson", "Meeting", "DocumentType", "Agenda", "AgendaPersonDocument",
            "TextBlock", "SystemParameter", "MyFiles", "InformationDocument", "Document", "AgendaDocument", "Poll",
            "PollDocument", "PollItem", "PollVote", "SignatureDocument", "CollaborationDocument", "TaskDocument",
            "ProjectTaskCategory", "ProjectTask", "ProjectTaskDocument", "ProjectTaskPersonStatus"
        };

        public string VersionCode { get; set; } = "4.5.0 01/01/2026";
        /// <summary>When true (default) every call but GetVersion/GetLogin needs a FormsLoginToken header.</summary>
        public bool RequireLoginToken { get; set; } = true;
        public List<ServerUser> Users { get; } = new List<ServerUser>();
        public List<ServerItem> Items { get; } = new List<ServerItem>();
        /// <summary>What the provisioning server serves, one entry per customer (see ProvisioningServer).</summary>
        public List<ProvisioningCustomer> Provisioning { get; } = new List<ProvisioningCustomer>();
        /// <summary>Login token → user.</summary>
        public Dictionary<string, ServerUser> Tokens { get; } = new Dictionary<string, ServerUser>();

        /// <summary>The DTO type of a list, e.g. "Document" → DocumentType, "DocumentType" → DocumentTypeType.</summary>
        public static Type DtoType(string list) =>
            Lists.Contains(list) ? typeof(CommitteeType).Assembly.GetType(typeof(CommitteeType).Namespace + "." + list + "Type", true) : null;

        /// <summary>The DTO properties holding the server id (the first one is the main key).</summary>
        public static string[] KeyProperties(string list)
        {
            switch (list)
            {
                case "ProjectTask": return new[] { "ProjectTaskId" };
                case "ProjectTaskPersonStatus": return new[] { "ProjectTaskPersonStatusId" };
                case "ProjectTaskDocument": return new[] { "Id", "ProjectTaskDocumentId" };
                case "SignatureDocument": return new[] { "Id", "SignatureDocumentId" };
                case "TaskDocument": return new[] { "Id", "TaskDocumentId" };
                default: return new[] { "Id" };
            }
        }

        public IEnumerable<ServerItem> ItemsOf(string list) => Items.Where(i => i.List == list);

        /// <summary>The item of a list with that server id (deleted ones included), or null.</summary>
        public ServerItem Find(string list, int id) => Items.FirstOrDefault(i => i.List == list && i.Id == id);

        /// <summary>The live (not deleted) DTOs of one type, e.g. Get&lt;PollVoteType&gt;().</summary>
        public IEnumerable<T> Get<T>() => Items.Where(i => !i.Deleted && i.Dto is T).Select(i => (T)i.Dto);

        /// <summary>
        /// The user of that name (case-insensitive); a name without domain also finds a single
        /// "domain\name" user, since GetLogin gets the bare user name.
        /// </summary>
        public ServerUser FindUser(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            var user = Users.FirstOrDefault(u => string.Equals(u.Name, name, StringComparison.OrdinalIgnoreCase));
            if (user != null || name.Contains("\\")) return user;
            var matches = Users.Where(u => string.Equals(u.Name.Substring(u.Name.IndexOf('\\') + 1), name, StringComparison.OrdinalIgnoreCase)).ToList();
            return matches.Count == 1 ? matches[0] : null;
        }

        /// <summary>Adds a new item under a new server id (unique over all lists).</summary>
        public ServerItem Add(string list, object dto, IEnumerable<int> persons = null)
        {
            var item = new ServerItem { List = list, Id = NextId(), Dto = dto, Persons = persons == null ? null : new HashSet<int>(persons) };
            SetKey(item);
            Items.Add(item);
            return item;
        }

        public int NextId() => Items.Count == 0 ? 1 : Items.Max(i => i.Id) + 1;

        /// <summary>Writes the item's server id into the DTO's key properties.</summary>
        public static void SetKey(ServerItem item)
        {
            foreach (var name in KeyProperties(item.List)) SetProperty(item.Dto, name, item.Id);
        }

        /// <summary>Sets a DTO property by name; does nothing when the type has no such property.</summary>
        public static void SetProperty(object dto, string name, object value)
        {
            var property = dto.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (property != null && property.CanWrite) property.SetValue(dto, value);
        }

        /// <summary>Reads a DTO property by name; null when the type has no such property.</summary>
        public static object GetProperty(object dto, string name) =>
            dto.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance)?.GetValue(dto);

        /// <summary>A deep copy of a DTO (DataContractSerializer round trip).</summary>
        public static T Clone<T>(T dto)
        {
            var serializer = new DataContractSerializer(dto.GetType());
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, dto);
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }

        /// <summary>
        /// Reads the data file. Root element TwelveServer (attributes VersionCode, RequireLoginToken);
        /// child elements User (Name, Password, PersonId, PasswordExpires, ReplacementCertificateFile,
        /// ReplacementCertificatePassword), Provisioning (one customer of the provisioning server, see
        /// ProvisioningCustomer.Load) and one element per item, named after its list, whose
        /// attributes are the DTO's property names, plus File (document file, relative to the data
        /// file) and Persons (person ids, ';'-separated, who get the item; default everybody).
        /// Numbers and booleans in XML form, dates as xs:dateTime (2026-03-01T10:00:00).
        /// </summary>
        public static ServerData Load(string path)
        {
            var data = new ServerData();
            var directory = Path.GetDirectoryName(Path.GetFullPath(path));
            var root = XDocument.Load(path, LoadOptions.SetLineInfo).Root;
            if (root == null || root.Name.LocalName != "TwelveServer") throw new InvalidDataException(path + ": the root element must be <TwelveServer>.");
            data.VersionCode = (string)root.Attribute("VersionCode") ?? data.VersionCode;
            data.RequireLoginToken = (bool?)root.Attribute("RequireLoginToken") ?? true;
            var pending = new List<ServerItem>();
            foreach (var element in root.Elements())
            {
                var name = element.Name.LocalName;
                string where = path + ":" + ((IXmlLineInfo)element).LineNumber + ": ";
                if (name == "User")
                {
                    var user = new ServerUser();
                    foreach (var attribute in element.Attributes()) Assign(user, attribute, where);
                    if (string.IsNullOrEmpty(user.Name)) throw new InvalidDataException(where + "a User needs a Name.");
                    if (user.ReplacementCertificateFile != null)
                    {
                        user.ReplacementCertificateFile = Path.Combine(directory, user.ReplacementCertificateFile);
                        user.ReplacementPending = true;
                    }
                    data.Users.Add(user);
                    continue;
                }
                if (name == "Provisioning")
                {
                    data.Provisioning.Add(ProvisioningCustomer.Load(element, directory, where));
                    continue;
                }
                var type = DtoType(name) ?? throw new InvalidDataException(where + "unknown element <" + name + ">; expected User, Provisioning or one of " + string.Join(", ", Lists) + ".");
                var item = new ServerItem { List = name, Dto = Activator.CreateInstance(type) };
                foreach (var attribute in element.Attributes())
                {
                    switch (attribute.Name.LocalName)
                    {
                        case "File": item.File = Path.Combine(directory, attribute.Value); break;
                        case "Persons": item.Persons = new HashSet<int>(ParseIds(attribute.Value)); break;
                        default: Assign(item.Dto, attribute, where); break;
                    }
                }
                if (item.File != null && !System.IO.File.Exists(item.File)) throw new InvalidDataException(where + "file not found: " + item.File);
                if (item.File != null && string.IsNullOrEmpty((string)GetProperty(item.Dto, "PhysicalType")))
                    SetProperty(item.Dto, "PhysicalType", Path.GetExtension(item.File).ToLowerInvariant());
                item.Id = KeyProperties(name).Select(k => (int)GetProperty(item.Dto, k)).FirstOrDefault(v => v != 0);
                if (item.Id != 0 && data.Find(name, item.Id) != null) throw new InvalidDataException(where + "a second " + name + " with id " + item.Id + ".");
                // The client keeps documents and agenda documents in one table, and DocumentPerson
                // mixes document and information-document ids: their ids must not overlap.
                if (item.Id != 0 && SharedIds.Contains(name) && data.Items.Any(i => i.Id == item.Id && SharedIds.Contains(i.List)))
                    throw new InvalidDataException(where + "id " + item.Id + " is already used by a Document, AgendaDocument or InformationDocument.");
                // Agendas are written back by their external AgendaId; without one it is the id.
                if (item.Dto is AgendaType agenda && agenda.AgendaId == 0) agenda.AgendaId = item.Id;
                data.Items.Add(item);
                if (item.Id == 0) pending.Add(item); else SetKey(item);
            }
            // Items without an id get new ones after all given ids are known.
            foreach (var item in pending)
            {
                item.Id = data.NextId();
                SetKey(item);
                if (item.Dto is AgendaType agenda && agenda.AgendaId == 0) agenda.AgendaId = item.Id;
            }
            return data;
        }

        private static readonly string[] SharedIds = { "Document", "AgendaDocument", "InformationDocument" };

        /// <summary>"1;2, 3" → 1, 2, 3.</summary>
        public static IEnumerable<int> ParseIds(string text) =>
            (text ?? "").Split(new[] { ';', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse);

        private static void Assign(object target, XAttribute attribute, string where)
        {
            var property = target.GetType().GetProperty(attribute.Name.LocalName, BindingFlags.Public | BindingFlags.Instance);
            if (property == null || !property.CanWrite)
                throw new InvalidDataException(where + "<" + attribute.Parent.Name.LocalName + "> has no property " + attribute.Name.LocalName + ".");
            var text = attribute.Value;
            var type = property.PropertyType;
            try
            {
                object value = type == typeof(string) ? text
                    : type == typeof(int) ? XmlConvert.ToInt32(text)
                    : type == typeof(bool) ? XmlConvert.ToBoolean(text)
                    : type == typeof(DateTime) ? XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind)
                    : throw new InvalidDataException(where + "property " + property.Name + " cannot be given in the data file.");
                property.SetValue(target, value);
            }
            catch (FormatException ex)
            {
                throw new InvalidDataException(where + attribute.Name.LocalName + "=\"" + text + "\": " + ex.Message, ex);
            }
        }
    }
}
