#pragma warning disable 1591

namespace LibraryRTCM2M.sylavioM2MConnect {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <summary>
    /// Client of the RTCM2MServer web service: SMS to and from the clock modems. Only the calls
    /// that RTCM2MHandler makes; the service URL comes from GetURL.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="RTCM2MServerSoap", Namespace="http://m2m-service.example/")]
    public class RTCM2MServer : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Sends one message to the modem with the given IMSI, using the agency credentials. The
        /// service's integer result is returned without interpretation.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://m2m-service.example/SendSMS", RequestNamespace="http://m2m-service.example/", ResponseNamespace="http://m2m-service.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SendSMS(string agencyname, string password, string imsi, string message) {
            // The arguments are matched to the request's parameters by position, so their order
            // must follow the declared parameter order.
            object[] results = this.Invoke("SendSMS", new object[] {
                        agencyname,
                        password,
                        imsi,
                        message});
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// count is passed to the service as is.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://m2m-service.example/ReadSMS", RequestNamespace="http://m2m-service.example/", ResponseNamespace="http://m2m-service.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int ReadSMS(string agencyname, string password, int count, out string[] messages, out string[] senders) {
            object[] results = this.Invoke("ReadSMS", new object[] {
                        agencyname,
                        password,
                        count});
            // The out parameters come after the return value, in declared order. The casts throw
            // InvalidCastException if the service returns other types.
            messages = ((string[])(results[1]));
            senders = ((string[])(results[2]));
            return ((int)(results[0]));
        }
    }
}

#pragma warning restore 1591
