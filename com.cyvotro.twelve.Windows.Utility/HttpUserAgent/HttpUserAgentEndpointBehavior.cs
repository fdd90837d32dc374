using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace com.cyvotro.twelve.Windows.Utility.HttpUserAgent
{
    /// <summary>
    /// client endpoint behaviour that sets the User-Agent HTTP header of each request
    /// </summary>
    public class HttpUserAgentEndpointBehavior : IEndpointBehavior, IClientMessageInspector
    {
        /// <summary>
        /// the user-agent sent
        /// </summary>
        readonly string _userAgent;

        /// <summary>
        /// creates the behaviour
        /// </summary>
        /// <param name="userAgent">value of the User-Agent header</param>
        public HttpUserAgentEndpointBehavior(string userAgent)
        {
            _userAgent = userAgent;
        }

        /// <summary>
        /// sets the header on the request's HTTP properties, creating them when absent
        /// </summary>
        /// <param name="request"></param>
        /// <param name="channel"></param>
        /// <returns>null (no correlation state)</returns>
        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            if (string.IsNullOrEmpty(_userAgent)) return null;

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
            property.Headers[HttpRequestHeader.UserAgent] = _userAgent;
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
