namespace com.cyvotro.twelve.Windows.Service.PushServiceReference {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.cyvotro.net")]
    public partial class PushServiceData : object {
    }
}
