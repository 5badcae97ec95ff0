/*
 * A SOAP client for an update service with three operations (IsLatest, LatestVersion and GetUrl),
 * each offered as a blocking call and as a Begin/End pair. Every method passes its arguments in
 * order to SoapHttpClientProtocol's Invoke or BeginInvoke and casts the first element of the
 * returned array to the operation's result type. The constructor sets the endpoint, which can be
 * changed through Url before a call.
 */
namespace Velsavex.WindowsMobile.WM6DeAmedas.com.velsavex {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="UpdateSoap", Namespace="http://tempuri.org/")]
    public class Update : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public Update() {
            // Every new instance targets this endpoint until Url is reassigned.
            this.Url = "http://updates.example/Update/Update.asmx";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IsLatest", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsLatest(string application, string version) {
            // Invoke looks up the SOAP operation by this name in the attributes on the method of
            // the same name, so the string and the method name must stay equal.
            object[] results = this.Invoke("IsLatest", new object[] {
                        application,
                        version});
            // results[0] holds the deserialized return value; a SOAP fault surfaces earlier, as a
            // SoapException thrown from Invoke.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginIsLatest(string application, string version, System.AsyncCallback callback, object asyncState) {
            // Starts the call without blocking; the callback gets an IAsyncResult carrying
            // asyncState, which must be passed to EndIsLatest.
            return this.BeginInvoke("IsLatest", new object[] {
                        application,
                        version}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndIsLatest(System.IAsyncResult asyncResult) {
            // Blocks until the call begun by BeginIsLatest completes, and throws any error that
            // call met.
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/LatestVersion", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string LatestVersion(string application) {
            // Sends only the application name and returns the version string from the response.
            object[] results = this.Invoke("LatestVersion", new object[] {
                        application});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginLatestVersion(string application, System.AsyncCallback callback, object asyncState) {
            // Pairs with EndLatestVersion in the same way as the IsLatest pair.
            return this.BeginInvoke("LatestVersion", new object[] {
                        application}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndLatestVersion(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetUrl", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetUrl(string application) {
            // Returns the URL string the service sends for the given application name.
            object[] results = this.Invoke("GetUrl", new object[] {
                        application});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetUrl(string application, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetUrl", new object[] {
                        application}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndGetUrl(System.IAsyncResult asyncResult) {
            // Waits on the call begun by BeginGetUrl and casts its single result to string.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
    }
}
