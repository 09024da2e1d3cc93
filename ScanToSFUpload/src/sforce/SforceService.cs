using System;
using System.ComponentModel;
using System.Configuration;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace ScanToSFUpload.sforce {
    
    /// <summary>
    /// SOAP client of the Salesforce enterprise API (urn:enterprise.soap.sforce.com), with the calls
    /// that the library makes. The endpoint is the public login endpoint unless the calling program's
    /// .config names another in appSettings key "ScanToSFUpload.sforce.SforceService".
    /// </summary>
    [System.Web.Services.WebServiceBindingAttribute(Name="SoapBinding", Namespace="urn:enterprise.soap.sforce.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(sObject))]
    public partial class SforceService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Version 20.0 of the enterprise endpoint. It is used only when the configuration key is
        /// missing or empty.
        /// </summary>
        private const string DefaultUrl = "https://login.salesforce.com/services/Soap/c/20.0";
        
        // Read before the first client is built: under Mono, building one reloads the configuration.
        private static readonly string ConfiguredUrl = ConfigurationManager.AppSettings["ScanToSFUpload.sforce.SforceService"];
        
        /// <summary>
        /// Sent as a SOAP header by every method marked with
        /// SoapHeaderAttribute("SessionHeaderValue"); it stays null until a caller assigns it.
        /// </summary>
        private SessionHeader sessionHeaderValueField;
        
        public SforceService() {
            // An empty value in appSettings falls back to the default, the same as a missing key.
            this.Url = string.IsNullOrEmpty(ConfiguredUrl) ? DefaultUrl : ConfiguredUrl;
        }
        
        /// <summary>
        /// Must hold a valid session ID before logout, query, queryMore, describeGlobal,
        /// describeSObjects or create is called. login itself carries no session header.
        /// </summary>
        public SessionHeader SessionHeaderValue {
            get {
                return this.sessionHeaderValueField;
            }
            set {
                this.sessionHeaderValueField = value;
            }
        }
        
        /// <summary>
        /// Hides the inherited protected method to make it public. Every Async method here passes
        /// null as the user state.
        /// </summary>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        /// <summary>
        /// Document/literal wrapped: the arguments become child elements of a "login" element in
        /// the enterprise namespace, and the SOAPAction is empty.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:enterprise.soap.sforce.com", ResponseNamespace="urn:enterprise.soap.sforce.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("result")]
        public LoginResult login(string username, string password) {
            // The first response part is the "result" element named by the return attribute.
            object[] results = this.Invoke("login", new object[] {username, password});
            return ((LoginResult)(results[0]));
        }
        
        private SendOrPostCallback loginOperationCompleted;
        
        public event loginCompletedEventHandler loginCompleted;
        
        public void loginAsync(string username, string password) {
            // The callback delegate is built once per instance and reused for later calls.
            if ((this.loginOperationCompleted == null)) {
                this.loginOperationCompleted = new SendOrPostCallback(this.OnloginOperationCompleted);
            }
            // Returns at once. The completion event is raised through the synchronization context
            // that is current when the call starts, e.g. on the UI thread of a form.
            this.InvokeAsync("login", new object[] {username, password}, this.loginOperationCompleted, null);
        }
        
        private void OnloginOperationCompleted(object arg) {
            // With no handler attached, the result is dropped, including any error.
            if ((this.loginCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Error and Cancelled are passed through so that handlers can test them before
                // reading Result.
                this.loginCompleted(this, new loginCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// logout ends the session named in the header; the response carries no result.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SessionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:enterprise.soap.sforce.com", ResponseNamespace="urn:enterprise.soap.sforce.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void logout() {
            this.Invoke("logout", new object[0]);
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("SessionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:enterprise.soap.sforce.com", ResponseNamespace="urn:enterprise.soap.sforce.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("result")]
        public QueryResult query(string queryString) {
            // Returns the first batch of rows. When the result is not done, its queryLocator is
            // passed to queryMore for the next batch.
            object[] results = this.Invoke("query", new object[] {queryString});
            return ((QueryResult)(results[0]));
        }
        
        private SendOrPostCallback queryOperationCompleted;
        
        public event queryCompletedEventHandler queryCompleted;
        
        public void queryAsync(string queryString) {
            if ((this.queryOperationCompleted == null)) {
                this.queryOperationCompleted = new SendOrPostCallback(this.OnqueryOperationCompleted);
            }
            this.InvokeAsync("query", new object[] {queryString}, this.queryOperationCompleted, null);
        }
        
        private void OnqueryOperationCompleted(object arg) {
            if ((this.queryCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.queryCompleted(this, new queryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("SessionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:enterprise.soap.sforce.com", ResponseNamespace="urn:enterprise.soap.sforce.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("result")]
        public QueryResult queryMore(string queryLocator) {
            // queryLocator comes from the previous QueryResult and is sent unchanged.
            object[] results = this.Invoke("queryMore", new object[] {queryLocator});
            return ((QueryResult)(results[0]));
        }
        
        private SendOrPostCallback queryMoreOperationCompleted;
        
        public event queryMoreCompletedEventHandler queryMoreCompleted;
        
        public void queryMoreAsync(string queryLocator) {
            if ((this.queryMoreOperationCompleted == null)) {
                this.queryMoreOperationCompleted = new SendOrPostCallback(this.OnqueryMoreOperationCompleted);
            }
            this.InvokeAsync("queryMore", new object[] {queryLocator}, this.queryMoreOperationCompleted, null);
        }
        
        private void OnqueryMoreOperationCompleted(object arg) {
            if ((this.queryMoreCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.queryMoreCompleted(this, new queryMoreCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("SessionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:enterprise.soap.sforce.com", ResponseNamespace="urn:enterprise.soap.sforce.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("result")]
        public DescribeGlobalResult describeGlobal() {
            // Lists the object types available to the session's user.
            object[] results = this.Invoke("describeGlobal", new object[0]);
            return ((DescribeGlobalResult)(results[0]));
        }
        
        private SendOrPostCallback describeGlobalOperationCompleted;
        
        public event describeGlobalCompletedEventHandler describeGlobalCompleted;
        
        public void describeGlobalAsync() {
            if ((this.describeGlobalOperationCompleted == null)) {
                this.describeGlobalOperationCompleted = new SendOrPostCallback(this.OndescribeGlobalOperationCompleted);
            }
            this.InvokeAsync("describeGlobal", new object[0], this.describeGlobalOperationCompleted, null);
        }
        
        private void OndescribeGlobalOperationCompleted(object arg) {
            if ((this.describeGlobalCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.describeGlobalCompleted(this, new describeGlobalCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("SessionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:enterprise.soap.sforce.com", ResponseNamespace="urn:enterprise.soap.sforce.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("result")]
        public DescribeSObjectResult[] describeSObjects([System.Xml.Serialization.XmlElementAttribute("sObjectType")] string[] sObjectType) {
            // The array is written as repeated sObjectType elements directly in the request, with
            // no wrapper element; e.g. two names give two sibling elements.
            object[] results = this.Invoke("describeSObjects", new object[] {sObjectType});
            return ((DescribeSObjectResult[])(results[0]));
        }
        
        private SendOrPostCallback describeSObjectsOperationCompleted;
        
        public event describeSObjectsCompletedEventHandler describeSObjectsCompleted;
        
        public void describeSObjectsAsync(string[] sObjectType) {
            if ((this.describeSObjectsOperationCompleted == null)) {
                this.describeSObjectsOperationCompleted = new SendOrPostCallback(this.OndescribeSObjectsOperationCompleted);
            }
            this.InvokeAsync("describeSObjects", new object[] {sObjectType}, this.describeSObjectsOperationCompleted, null);
        }
        
        private void OndescribeSObjectsOperationCompleted(object arg) {
            if ((this.describeSObjectsCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.describeSObjectsCompleted(this, new describeSObjectsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("SessionHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:enterprise.soap.sforce.com", ResponseNamespace="urn:enterprise.soap.sforce.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("result")]
        public SaveResult[] create([System.Xml.Serialization.XmlElementAttribute("sObjects")] sObject[] sObjects) {
            // Returns one SaveResult per record, in the same order. A record that fails is
            // reported in its SaveResult rather than by an exception. The array is written as
            // repeated sObjects elements, as in describeSObjects.
            object[] results = this.Invoke("create", new object[] {sObjects});
            return ((SaveResult[])(results[0]));
        }
        
        private SendOrPostCallback createOperationCompleted;
        
        public event createCompletedEventHandler createCompleted;
        
        public void createAsync(sObject[] sObjects) {
            if ((this.createOperationCompleted == null)) {
                this.createOperationCompleted = new SendOrPostCallback(this.OncreateOperationCompleted);
            }
            this.InvokeAsync("create", new object[] {sObjects}, this.createOperationCompleted, null);
        }
        
        private void OncreateOperationCompleted(object arg) {
            if ((this.createCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.createCompleted(this, new createCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
    
    public delegate void loginCompletedEventHandler(object sender, loginCompletedEventArgs e);
    
    public partial class loginCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal loginCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public LoginResult Result {
            get {
                // On failure this throws TargetInvocationException wrapping the call's error, and
                // InvalidOperationException after cancellation. Read Error or Cancelled first to
                // avoid that.
                this.RaiseExceptionIfNecessary();
                return ((LoginResult)(this.results[0]));
            }
        }
    }
    
    public delegate void queryCompletedEventHandler(object sender, queryCompletedEventArgs e);
    
    public partial class queryCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal queryCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public QueryResult Result {
            get {
                // Checks for an error and for cancellation before the cast, as in the login
                // result.
                this.RaiseExceptionIfNecessary();
                return ((QueryResult)(this.results[0]));
            }
        }
    }
    
    public delegate void queryMoreCompletedEventHandler(object sender, queryMoreCompletedEventArgs e);
    
    public partial class queryMoreCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal queryMoreCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public QueryResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((QueryResult)(this.results[0]));
            }
        }
    }
    
    public delegate void describeGlobalCompletedEventHandler(object sender, describeGlobalCompletedEventArgs e);
    
    public partial class describeGlobalCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal describeGlobalCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public DescribeGlobalResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((DescribeGlobalResult)(this.results[0]));
            }
        }
    }
    
    public delegate void describeSObjectsCompletedEventHandler(object sender, describeSObjectsCompletedEventArgs e);
    
    public partial class describeSObjectsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal describeSObjectsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public DescribeSObjectResult[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Throws instead of returning when the call failed or was cancelled.
                return ((DescribeSObjectResult[])(this.results[0]));
            }
        }
    }
    
    public delegate void createCompletedEventHandler(object sender, createCompletedEventArgs e);
    
    public partial class createCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal createCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SaveResult[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SaveResult[])(this.results[0]));
            }
        }
    }
}
