using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace com.cyvotro.twelve.Windows.Utility.HttpFormsLoginToken
{
    /// <summary>
    /// client endpoint behaviour that sends the forms login token as an HTTP header with each request
    /// </summary>
    public class HttpFormsLoginTokenEndpointBehavior : IEndpointBehavior, IClientMessageInspector
    {
        /// <summary>
        /// name of the HTTP header that carries the token
        /// </summary>
        public const string HeaderName = "FormsLoginToken";

        /// <summary>
        /// gives the current token
        /// </summary>
        readonly Func<string> _token;

        /// <summary>
        /// creates the behaviour
        /// </summary>
        /// <param name="token">called on each request; the header is sent only when it gives a non-empty token</param>
        public HttpFormsLoginTokenEndpointBehavior(Func<string> token)
        {
            _token = token ?? throw new ArgumentNullException(nameof(token));
        }

        /// <summary>
        /// adds the header to the request's HTTP properties, creating them when absent
        /// </summary>
        /// <param name="request"></param>
        /// <param name="channel"></param>
        /// <returns>null (no correlation state)</returns>
        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            var token = _token();
            if (string.IsNullOrEmpty(token)) return null;

            object value;
            HttpRequestMessageProperty property;
            if (request.Properties.TryGetValue(HttpRequestMessageProperty.Name, out value) && value is HttpRequestMessageProperty)
            {
                property = (HttpRequestMessageProperty)value;
            }
            else
            {
                property = new HttpRequestMessageProperty();
                request.Properties[HttpRequestMessageProperty.Name] = property;
            }
            property.Headers[HeaderName] = token;
            return null;
        }

        /// <summary>
        /// nothing to do on replies
        /// </summary>
        /// <param name="reply"></param>
        /// <param name="correlationState"></param>
        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }

        /// <summary>
        /// adds this object as message inspector of the client
        /// </summary>
        /// <remarks>
        /// MessageInspectors rather than ClientMessageInspectors: Mono's ClientRuntime throws
        /// NotImplementedException for the latter.
        /// </remarks>
        /// <param name="endpoint"></param>
        /// <param name="clientRuntime"></param>
        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            clientRuntime.MessageInspectors.Add(this);
        }

        /// <summary>
        /// not used
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="bindingParameters"></param>
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        /// <summary>
        /// not used (client-side behaviour)
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="endpointDispatcher"></param>
        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        /// <summary>
        /// not used
        /// </summary>
        /// <param name="endpoint"></param>
        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }
}
