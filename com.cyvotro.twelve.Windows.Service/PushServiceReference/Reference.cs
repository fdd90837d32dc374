namespace com.cyvotro.twelve.Windows.Service.PushServiceReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="PushServiceReference.IPushService", CallbackContract=typeof(IPushServiceCallback), SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IPushService {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IPushService/Register")]
        void Register(string identification);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IPushService/Register")]
        System.Threading.Tasks.Task RegisterAsync(string identification);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IPushService/Unregister")]
        void Unregister(string identification);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IPushService/Unregister")]
        System.Threading.Tasks.Task UnregisterAsync(string identification);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IPushService/Send")]
        void Send(string identification, string message, string key);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IPushService/Send")]
        System.Threading.Tasks.Task SendAsync(string identification, string message, string key);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IPushServiceCallback {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IPushService/OnCallback")]
        void OnCallback(PushServiceData notification);
    }
}
