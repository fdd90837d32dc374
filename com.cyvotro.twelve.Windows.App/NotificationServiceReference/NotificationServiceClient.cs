// Client of the local notification service (INotificationService, duplex), in the style of a
// generated WCF client. Its counterpart for tests on Linux is the stand-in for the local
// notification service, stubs/NotificationService. The endpoint comes from App.config
// (system.serviceModel/client/endpoint with contract "NotificationServiceReference.INotificationService").
namespace com.cyvotro.twelve.Windows.App.NotificationServiceReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface INotificationServiceChannel : INotificationService, System.ServiceModel.IClientChannel {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class NotificationServiceClient : System.ServiceModel.DuplexClientBase<INotificationService>, INotificationService {
        
        public NotificationServiceClient(System.ServiceModel.InstanceContext callbackInstance) : 
                base(callbackInstance) {
            UseXmlSerializer(this.Endpoint.Contract);
        }
        
        public NotificationServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) : 
                base(callbackInstance, endpointConfigurationName) {
            UseXmlSerializer(this.Endpoint.Contract);
        }
        
        public NotificationServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
            UseXmlSerializer(this.Endpoint.Contract);
        }
        
        public NotificationServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
            UseXmlSerializer(this.Endpoint.Contract);
        }
        
        public NotificationServiceClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress) {
            UseXmlSerializer(this.Endpoint.Contract);
        }
        
        public void Register(string identification, string source, string endpoints) {
            base.Channel.Register(identification, source, endpoints);
        }
        
        public System.Threading.Tasks.Task RegisterAsync(string identification, string source, string endpoints) {
            return base.Channel.RegisterAsync(identification, source, endpoints);
        }
        
        public void Unregister(string identification, string source) {
            base.Channel.Unregister(identification, source);
        }
        
        public System.Threading.Tasks.Task UnregisterAsync(string identification, string source) {
            return base.Channel.UnregisterAsync(identification, source);
        }
        
        public void Send(string title, string text, System.Windows.Forms.ToolTipIcon icon) {
            base.Channel.Send(title, text, icon);
        }
        
        public System.Threading.Tasks.Task SendAsync(string title, string text, System.Windows.Forms.ToolTipIcon icon) {
            return base.Channel.SendAsync(title, text, icon);
        }
        
        /// <summary>
        /// NotificationData is an XmlSerializer type (XmlType, namespace http://www.cyvotro.net) and the
        /// service declares it in another CLR namespace, so with the default DataContractSerializer the
        /// two ends would not read each other. Parameters whose type carries [XmlType] are therefore
        /// written with the XmlSerializer, the others as before; the service (and its stand-in,
        /// stubs/NotificationService) does the same. Done through the DataContractSerializer behavior
        /// because Mono builds the callback dispatcher from that behavior only. Runs before the
        /// channel factory opens.
        /// </summary>
        private static void UseXmlSerializer(System.ServiceModel.Description.ContractDescription contract) {
            foreach (System.ServiceModel.Description.OperationDescription operation in contract.Operations) {
                var old = operation.Behaviors.Find<System.ServiceModel.Description.DataContractSerializerOperationBehavior>();
                if ((old is XmlTypeOperationBehavior)) {
                    continue;
                }
                var behavior = new XmlTypeOperationBehavior(operation);
                if ((old != null)) {
                    behavior.MaxItemsInObjectGraph = old.MaxItemsInObjectGraph;
                    behavior.IgnoreExtensionDataObject = old.IgnoreExtensionDataObject;
                    behavior.DataContractSurrogate = old.DataContractSurrogate;
                    operation.Behaviors.Remove(old);
                }
                operation.Behaviors.Add(behavior);
            }
        }
        
        private sealed class XmlTypeOperationBehavior : System.ServiceModel.Description.DataContractSerializerOperationBehavior {
            
            public XmlTypeOperationBehavior(System.ServiceModel.Description.OperationDescription operation) : 
                    base(operation) {
            }
            
            public override System.Runtime.Serialization.XmlObjectSerializer CreateSerializer(System.Type type, string name, string ns, System.Collections.Generic.IList<System.Type> knownTypes) {
                return XmlTypeSerializer.Handles(type) ? new XmlTypeSerializer(type, name, ns) : base.CreateSerializer(type, name, ns, knownTypes);
            }
            
            public override System.Runtime.Serialization.XmlObjectSerializer CreateSerializer(System.Type type, System.Xml.XmlDictionaryString name, System.Xml.XmlDictionaryString ns, System.Collections.Generic.IList<System.Type> knownTypes) {
                return XmlTypeSerializer.Handles(type) ? new XmlTypeSerializer(type, name.Value, ns.Value) : base.CreateSerializer(type, name, ns, knownTypes);
            }
        }
        
        /// <summary>XmlObjectSerializer over the XmlSerializer, for one message part.</summary>
        private sealed class XmlTypeSerializer : System.Runtime.Serialization.XmlObjectSerializer {
            
            private static readonly System.Collections.Generic.Dictionary<string, System.Xml.Serialization.XmlSerializer> Cache = new System.Collections.Generic.Dictionary<string, System.Xml.Serialization.XmlSerializer>();
            
            private static readonly System.Xml.Serialization.XmlSerializerNamespaces NoNamespaces = new System.Xml.Serialization.XmlSerializerNamespaces(new[] { System.Xml.XmlQualifiedName.Empty });
            
            private readonly string name;
            
            private readonly string ns;
            
            private readonly System.Xml.Serialization.XmlSerializer serializer;
            
            public XmlTypeSerializer(System.Type type, string name, string ns) {
                this.name = name;
                this.ns = ns ?? "";
                // XmlSerializer(Type, XmlRootAttribute) generates code on every call: one per part.
                var key = type.AssemblyQualifiedName + "|" + this.name + "|" + this.ns;
                lock (Cache) {
                    if (!Cache.TryGetValue(key, out this.serializer)) {
                        this.serializer = new System.Xml.Serialization.XmlSerializer(type, new System.Xml.Serialization.XmlRootAttribute(this.name) { Namespace = this.ns, IsNullable = true });
                        Cache.Add(key, this.serializer);
                    }
                }
            }
            
            public static bool Handles(System.Type type) {
                return type != null && type.IsClass
                    && type.IsDefined(typeof(System.Xml.Serialization.XmlTypeAttribute), false)
                    && !type.IsDefined(typeof(System.Runtime.Serialization.DataContractAttribute), false);
            }
            
            public override void WriteObject(System.Xml.XmlDictionaryWriter writer, object graph) {
                this.serializer.Serialize(writer, graph, NoNamespaces);
            }
            
            public override void WriteStartObject(System.Xml.XmlDictionaryWriter writer, object graph) {
                writer.WriteStartElement(this.name, this.ns);
            }
            
            public override void WriteObjectContent(System.Xml.XmlDictionaryWriter writer, object graph) {
                var document = new System.Xml.XmlDocument();
                using (var inner = document.CreateNavigator().AppendChild()) {
                    this.serializer.Serialize(inner, graph, NoNamespaces);
                }
                foreach (System.Xml.XmlAttribute attribute in document.DocumentElement.Attributes) {
                    if (attribute.NamespaceURI == "http://www.w3.org/2000/xmlns/") {
                        continue;
                    }
                    writer.WriteAttributeString(attribute.LocalName, attribute.NamespaceURI, attribute.Value);
                }
                foreach (System.Xml.XmlNode node in document.DocumentElement.ChildNodes) {
                    node.WriteTo(writer);
                }
            }
            
            public override void WriteEndObject(System.Xml.XmlDictionaryWriter writer) {
                writer.WriteEndElement();
            }
            
            public override bool IsStartObject(System.Xml.XmlDictionaryReader reader) {
                reader.MoveToContent();
                return reader.IsStartElement(this.name, this.ns);
            }
            
            public override object ReadObject(System.Xml.XmlDictionaryReader reader, bool verifyObjectName) {
                reader.MoveToContent();
                if (verifyObjectName && !reader.IsStartElement(this.name, this.ns)) {
                    throw new System.Runtime.Serialization.SerializationException(string.Format("Expecting element '{0}' from namespace '{1}', found '{2}' from '{3}'.", this.name, this.ns, reader.LocalName, reader.NamespaceURI));
                }
                return this.serializer.Deserialize(reader);
            }
        }
    }
}
