// Stand-in for the local notification service, written for this project: how NotificationData goes
// over the wire. The App's NotificationServiceClient carries equivalent classes (nested), so both
// ends write and read the same XML.
//
// NotificationData is an XmlSerializer type (XmlType, namespace http://www.cyvotro.net) that the App
// and twelve.Service declare in different CLR namespaces, and neither contract names a serializer.
// With the default DataContractSerializer each side would expect its own CLR namespace (and the
// private fields of a [Serializable] type). So parameters whose type carries [XmlType] are written
// with the XmlSerializer, everything else (strings, ToolTipIcon) as before. It is done through a
// DataContractSerializerOperationBehavior because Mono builds the client's callback dispatcher from
// that behavior only (an XmlSerializerOperationBehavior is ignored there).
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel.Description;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace NotificationService
{
    /// <summary>DataContractSerializerOperationBehavior that hands [XmlType] parameters to the XmlSerializer.</summary>
    public class XmlTypeOperationBehavior : DataContractSerializerOperationBehavior
    {
        public XmlTypeOperationBehavior(OperationDescription operation) : base(operation)
        {
        }

        /// <summary>Replaces the DataContractSerializerOperationBehavior of every operation (callback included).</summary>
        public static void Apply(ContractDescription contract)
        {
            foreach (var operation in contract.Operations)
            {
                var old = operation.Behaviors.Find<DataContractSerializerOperationBehavior>();
                if (old is XmlTypeOperationBehavior) continue;
                var behavior = new XmlTypeOperationBehavior(operation);
                if (old != null)
                {
                    behavior.MaxItemsInObjectGraph = old.MaxItemsInObjectGraph;
                    behavior.IgnoreExtensionDataObject = old.IgnoreExtensionDataObject;
                    behavior.DataContractSurrogate = old.DataContractSurrogate;
                    operation.Behaviors.Remove(old);
                }
                operation.Behaviors.Add(behavior);
            }
        }

        public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
        {
            return XmlTypeSerializer.Handles(type) ? new XmlTypeSerializer(type, name, ns) : base.CreateSerializer(type, name, ns, knownTypes);
        }

        public override XmlObjectSerializer CreateSerializer(Type type, XmlDictionaryString name, XmlDictionaryString ns, IList<Type> knownTypes)
        {
            return XmlTypeSerializer.Handles(type) ? new XmlTypeSerializer(type, name.Value, ns.Value) : base.CreateSerializer(type, name, ns, knownTypes);
        }
    }

    /// <summary>XmlObjectSerializer over System.Xml.Serialization.XmlSerializer, for one message part.</summary>
    public class XmlTypeSerializer : XmlObjectSerializer
    {
        private static readonly Dictionary<string, XmlSerializer> Cache = new Dictionary<string, XmlSerializer>();
        private static readonly XmlSerializerNamespaces NoNamespaces = new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty });

        private readonly string _name;
        private readonly string _ns;
        private readonly XmlSerializer _serializer;

        public XmlTypeSerializer(Type type, string name, string ns)
        {
            _name = name;
            _ns = ns ?? "";
            // XmlSerializer(Type, XmlRootAttribute) builds new code on every call, so one per part.
            var key = type.AssemblyQualifiedName + "|" + _name + "|" + _ns;
            lock (Cache)
            {
                if (!Cache.TryGetValue(key, out _serializer))
                {
                    _serializer = new XmlSerializer(type, new XmlRootAttribute(_name) { Namespace = _ns, IsNullable = true });
                    Cache.Add(key, _serializer);
                }
            }
        }

        /// <summary>true for classes marked [XmlType] and not [DataContract].</summary>
        public static bool Handles(Type type)
        {
            return type != null && type.IsClass
                && type.IsDefined(typeof(XmlTypeAttribute), false)
                && !type.IsDefined(typeof(DataContractAttribute), false);
        }

        public override void WriteObject(XmlDictionaryWriter writer, object graph)
        {
            _serializer.Serialize(writer, graph, NoNamespaces);
        }

        public override void WriteStartObject(XmlDictionaryWriter writer, object graph)
        {
            writer.WriteStartElement(_name, _ns);
        }

        public override void WriteObjectContent(XmlDictionaryWriter writer, object graph)
        {
            var document = new XDocument();
            using (var inner = document.CreateWriter())
            {
                _serializer.Serialize(inner, graph, NoNamespaces);
            }
            foreach (var attribute in document.Root.Attributes())
            {
                if (attribute.IsNamespaceDeclaration) continue;
                writer.WriteAttributeString(attribute.Name.LocalName, attribute.Name.NamespaceName, attribute.Value);
            }
            foreach (var node in document.Root.Nodes())
            {
                node.WriteTo(writer);
            }
        }

        public override void WriteEndObject(XmlDictionaryWriter writer)
        {
            writer.WriteEndElement();
        }

        public override bool IsStartObject(XmlDictionaryReader reader)
        {
            reader.MoveToContent();
            return reader.IsStartElement(_name, _ns);
        }

        public override object ReadObject(XmlDictionaryReader reader, bool verifyObjectName)
        {
            reader.MoveToContent();
            if (verifyObjectName && !reader.IsStartElement(_name, _ns))
            {
                throw new SerializationException(string.Format("Expecting element '{0}' from namespace '{1}', found '{2}' from '{3}'.",
                    _name, _ns, reader.LocalName, reader.NamespaceURI));
            }
            return _serializer.Deserialize(reader);
        }
    }
}
