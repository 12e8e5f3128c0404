#pragma warning disable 1591

namespace NorbeVio.Bll.FennoRixWS {
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class getwarehousesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        public getwarehousesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public Warehouses Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Warehouses)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class WebService_HandymanWSSoapClient : System.ServiceModel.ClientBase<WebService_HandymanWSSoap>, WebService_HandymanWSSoap {
        
        private System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.BeginOperationDelegate onBeginstockqueryDelegate;
        
        private System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.EndOperationDelegate onEndstockqueryDelegate;
        
        private System.Threading.SendOrPostCallback onstockqueryCompletedDelegate;
        
        private System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.BeginOperationDelegate onBegingetprojectlistDelegate;
        
        private System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.EndOperationDelegate onEndgetprojectlistDelegate;
        
        private System.Threading.SendOrPostCallback ongetprojectlistCompletedDelegate;
        
        private System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.BeginOperationDelegate onBegingetwarehousesDelegate;
        
        private System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.EndOperationDelegate onEndgetwarehousesDelegate;
        
        private System.Threading.SendOrPostCallback ongetwarehousesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.BeginOperationDelegate onBeginOpenDelegate;
        
        private System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.EndOperationDelegate onEndOpenDelegate;
        
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.BeginOperationDelegate onBeginCloseDelegate;
        
        private System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.EndOperationDelegate onEndCloseDelegate;
        
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;
        
        public WebService_HandymanWSSoapClient() : 
                base(WebService_HandymanWSSoapClient.GetDefaultBinding(), WebService_HandymanWSSoapClient.GetDefaultEndpointAddress()) {
        }
        
        public WebService_HandymanWSSoapClient(EndpointConfiguration endpointConfiguration) : 
                base(WebService_HandymanWSSoapClient.GetBindingForEndpoint(endpointConfiguration), WebService_HandymanWSSoapClient.GetEndpointAddress(endpointConfiguration)) {
        }
        
        public WebService_HandymanWSSoapClient(EndpointConfiguration endpointConfiguration, string remoteAddress) : 
                base(WebService_HandymanWSSoapClient.GetBindingForEndpoint(endpointConfiguration), new System.ServiceModel.EndpointAddress(remoteAddress)) {
        }
        
        public WebService_HandymanWSSoapClient(EndpointConfiguration endpointConfiguration, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(WebService_HandymanWSSoapClient.GetBindingForEndpoint(endpointConfiguration), remoteAddress) {
        }
        
        public WebService_HandymanWSSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Net.CookieContainer CookieContainer {
            get {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    return httpCookieContainerManager.CookieContainer;
                }
                else {
                    return null;
                }
            }
            set {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    httpCookieContainerManager.CookieContainer = value;
                }
                else {
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains an Htt" +
                            "pCookieContainerBindingElement.");
                }
            }
        }
        
        public event System.EventHandler<stockqueryCompletedEventArgs> stockqueryCompleted;
        
        public event System.EventHandler<getprojectlistCompletedEventArgs> getprojectlistCompleted;
        
        public event System.EventHandler<getwarehousesCompletedEventArgs> getwarehousesCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult WebService_HandymanWSSoap.Beginstockquery(stockqueryRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.Beginstockquery(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult Beginstockquery(StockQuery StockQuery, System.AsyncCallback callback, object asyncState) {
            stockqueryRequest inValue = new stockqueryRequest();
            inValue.StockQuery = StockQuery;
            return ((WebService_HandymanWSSoap)(this)).Beginstockquery(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        stockqueryResponse WebService_HandymanWSSoap.Endstockquery(System.IAsyncResult result) {
            return base.Channel.Endstockquery(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private StockQuery1 Endstockquery(System.IAsyncResult result) {
            stockqueryResponse retVal = ((WebService_HandymanWSSoap)(this)).Endstockquery(result);
            return retVal.StockQuery;
        }
        
        private System.IAsyncResult OnBeginstockquery(object[] inValues, System.AsyncCallback callback, object asyncState) {
            StockQuery StockQuery = ((StockQuery)(inValues[0]));
            return this.Beginstockquery(StockQuery, callback, asyncState);
        }
        
        private object[] OnEndstockquery(System.IAsyncResult result) {
            StockQuery1 retVal = this.Endstockquery(result);
            return new object[] {
                    retVal};
        }
        
        private void OnstockqueryCompleted(object state) {
            if ((this.stockqueryCompleted != null)) {
                System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.stockqueryCompleted(this, new stockqueryCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void stockqueryAsync(StockQuery StockQuery) {
            this.stockqueryAsync(StockQuery, null);
        }
        
        public void stockqueryAsync(StockQuery StockQuery, object userState) {
            if ((this.onBeginstockqueryDelegate == null)) {
                this.onBeginstockqueryDelegate = new System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.BeginOperationDelegate(this.OnBeginstockquery);
            }
            if ((this.onEndstockqueryDelegate == null)) {
                this.onEndstockqueryDelegate = new System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.EndOperationDelegate(this.OnEndstockquery);
            }
            if ((this.onstockqueryCompletedDelegate == null)) {
                this.onstockqueryCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnstockqueryCompleted);
            }
            base.InvokeAsync(this.onBeginstockqueryDelegate, new object[] {
                        StockQuery}, this.onEndstockqueryDelegate, this.onstockqueryCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult WebService_HandymanWSSoap.Begingetprojectlist(getprojectlistRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.Begingetprojectlist(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult Begingetprojectlist(ProjectlistReq ProjectlistReq, System.AsyncCallback callback, object asyncState) {
            getprojectlistRequest inValue = new getprojectlistRequest();
            inValue.ProjectlistReq = ProjectlistReq;
            return ((WebService_HandymanWSSoap)(this)).Begingetprojectlist(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getprojectlistResponse WebService_HandymanWSSoap.Endgetprojectlist(System.IAsyncResult result) {
            return base.Channel.Endgetprojectlist(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private ProjectList Endgetprojectlist(System.IAsyncResult result) {
            getprojectlistResponse retVal = ((WebService_HandymanWSSoap)(this)).Endgetprojectlist(result);
            return retVal.ProjectList;
        }
        
        private System.IAsyncResult OnBegingetprojectlist(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ProjectlistReq ProjectlistReq = ((ProjectlistReq)(inValues[0]));
            return this.Begingetprojectlist(ProjectlistReq, callback, asyncState);
        }
        
        private object[] OnEndgetprojectlist(System.IAsyncResult result) {
            ProjectList retVal = this.Endgetprojectlist(result);
            return new object[] {
                    retVal};
        }
        
        private void OngetprojectlistCompleted(object state) {
            if ((this.getprojectlistCompleted != null)) {
                System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.getprojectlistCompleted(this, new getprojectlistCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void getprojectlistAsync(ProjectlistReq ProjectlistReq) {
            this.getprojectlistAsync(ProjectlistReq, null);
        }
        
        public void getprojectlistAsync(ProjectlistReq ProjectlistReq, object userState) {
            if ((this.onBegingetprojectlistDelegate == null)) {
                this.onBegingetprojectlistDelegate = new System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.BeginOperationDelegate(this.OnBegingetprojectlist);
            }
            if ((this.onEndgetprojectlistDelegate == null)) {
                this.onEndgetprojectlistDelegate = new System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.EndOperationDelegate(this.OnEndgetprojectlist);
            }
            if ((this.ongetprojectlistCompletedDelegate == null)) {
                this.ongetprojectlistCompletedDelegate = new System.Threading.SendOrPostCallback(this.OngetprojectlistCompleted);
            }
            base.InvokeAsync(this.onBegingetprojectlistDelegate, new object[] {
                        ProjectlistReq}, this.onEndgetprojectlistDelegate, this.ongetprojectlistCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult WebService_HandymanWSSoap.Begingetwarehouses(getwarehousesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.Begingetwarehouses(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult Begingetwarehouses(WareHouseReq WareHouseReq, System.AsyncCallback callback, object asyncState) {
            getwarehousesRequest inValue = new getwarehousesRequest();
            inValue.WareHouseReq = WareHouseReq;
            return ((WebService_HandymanWSSoap)(this)).Begingetwarehouses(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getwarehousesResponse WebService_HandymanWSSoap.Endgetwarehouses(System.IAsyncResult result) {
            return base.Channel.Endgetwarehouses(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private Warehouses Endgetwarehouses(System.IAsyncResult result) {
            getwarehousesResponse retVal = ((WebService_HandymanWSSoap)(this)).Endgetwarehouses(result);
            return retVal.Warehouses;
        }
        
        private System.IAsyncResult OnBegingetwarehouses(object[] inValues, System.AsyncCallback callback, object asyncState) {
            WareHouseReq WareHouseReq = ((WareHouseReq)(inValues[0]));
            return this.Begingetwarehouses(WareHouseReq, callback, asyncState);
        }
        
        private object[] OnEndgetwarehouses(System.IAsyncResult result) {
            Warehouses retVal = this.Endgetwarehouses(result);
            return new object[] {
                    retVal};
        }
        
        private void OngetwarehousesCompleted(object state) {
            if ((this.getwarehousesCompleted != null)) {
                System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.getwarehousesCompleted(this, new getwarehousesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void getwarehousesAsync(WareHouseReq WareHouseReq) {
            this.getwarehousesAsync(WareHouseReq, null);
        }
        
        public void getwarehousesAsync(WareHouseReq WareHouseReq, object userState) {
            if ((this.onBegingetwarehousesDelegate == null)) {
                this.onBegingetwarehousesDelegate = new System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.BeginOperationDelegate(this.OnBegingetwarehouses);
            }
            if ((this.onEndgetwarehousesDelegate == null)) {
                this.onEndgetwarehousesDelegate = new System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.EndOperationDelegate(this.OnEndgetwarehouses);
            }
            if ((this.ongetwarehousesCompletedDelegate == null)) {
                this.ongetwarehousesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OngetwarehousesCompleted);
            }
            base.InvokeAsync(this.onBegingetwarehousesDelegate, new object[] {
                        WareHouseReq}, this.onEndgetwarehousesDelegate, this.ongetwarehousesCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginOpen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(callback, asyncState);
        }
        
        private object[] OnEndOpen(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndOpen(result);
            return null;
        }
        
        private void OnOpenCompleted(object state) {
            if ((this.OpenCompleted != null)) {
                System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.EndOperationDelegate(this.OnEndOpen);
            }
            if ((this.onOpenCompletedDelegate == null)) {
                this.onOpenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOpenCompleted);
            }
            base.InvokeAsync(this.onBeginOpenDelegate, null, this.onEndOpenDelegate, this.onOpenCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginClose(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginClose(callback, asyncState);
        }
        
        private object[] OnEndClose(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndClose(result);
            return null;
        }
        
        private void OnCloseCompleted(object state) {
            if ((this.CloseCompleted != null)) {
                System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        protected override WebService_HandymanWSSoap CreateChannel() {
            return new WebService_HandymanWSSoapClientChannel(this);
        }
        
        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.WebService_HandymanWSSoap)) {
                System.ServiceModel.BasicHttpBinding result = new System.ServiceModel.BasicHttpBinding();
                result.MaxBufferSize = int.MaxValue;
                result.MaxReceivedMessageSize = int.MaxValue;
                return result;
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.WebService_HandymanWSSoap)) {
                return new System.ServiceModel.EndpointAddress("http://localhost/HandymanWS_Proxy/WebService_HandymanWS.asmx");
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.Channels.Binding GetDefaultBinding() {
            return WebService_HandymanWSSoapClient.GetBindingForEndpoint(EndpointConfiguration.WebService_HandymanWSSoap);
        }
        
        private static System.ServiceModel.EndpointAddress GetDefaultEndpointAddress() {
            return WebService_HandymanWSSoapClient.GetEndpointAddress(EndpointConfiguration.WebService_HandymanWSSoap);
        }
        
        private class WebService_HandymanWSSoapClientChannel : System.ServiceModel.ClientBase<WebService_HandymanWSSoap>.ChannelBase<WebService_HandymanWSSoap>, WebService_HandymanWSSoap {
            
            public WebService_HandymanWSSoapClientChannel(System.ServiceModel.ClientBase<WebService_HandymanWSSoap> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult Beginstockquery(stockqueryRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("stockquery", _args, callback, asyncState);
                return _result;
            }
            
            public stockqueryResponse Endstockquery(System.IAsyncResult result) {
                object[] _args = new object[0];
                stockqueryResponse _result = ((stockqueryResponse)(base.EndInvoke("stockquery", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult Begingetprojectlist(getprojectlistRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("getprojectlist", _args, callback, asyncState);
                return _result;
            }
            
            public getprojectlistResponse Endgetprojectlist(System.IAsyncResult result) {
                object[] _args = new object[0];
                getprojectlistResponse _result = ((getprojectlistResponse)(base.EndInvoke("getprojectlist", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult Begingetwarehouses(getwarehousesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("getwarehouses", _args, callback, asyncState);
                return _result;
            }
            
            public getwarehousesResponse Endgetwarehouses(System.IAsyncResult result) {
                object[] _args = new object[0];
                getwarehousesResponse _result = ((getwarehousesResponse)(base.EndInvoke("getwarehouses", _args, result)));
                return _result;
            }
        }
        
        public enum EndpointConfiguration {
            
            WebService_HandymanWSSoap,
        }
    }
}
#pragma warning restore 1591
