namespace com.cyvotro.twelve.Windows.Service.NotificationServiceReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="NotificationServiceReference.INotificationService", CallbackContract=typeof(INotificationServiceCallback))]
    public interface INotificationService {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/INotificationService/Register")]
        void Register(string identification, string source, string endpoints);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/INotificationService/Register")]
        System.Threading.Tasks.Task RegisterAsync(string identification, string source, string endpoints);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/INotificationService/Unregister")]
        void Unregister(string identification, string source);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/INotificationService/Unregister")]
        System.Threading.Tasks.Task UnregisterAsync(string identification, string source);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/INotificationService/Send")]
        void Send(string title, string text, System.Windows.Forms.ToolTipIcon icon);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/INotificationService/Send")]
        System.Threading.Tasks.Task SendAsync(string title, string text, System.Windows.Forms.ToolTipIcon icon);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface INotificationServiceCallback {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/INotificationService/OnCallback")]
        void OnCallback(NotificationData notification);
    }
}
