namespace NorbeVio.Bll.HandymanXmlWS {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class WholeSalerServiceSoapClient : System.ServiceModel.ClientBase<NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap>, NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap {
        
        private System.ServiceModel.ClientBase<NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap>.BeginOperationDelegate onBeginTestDelegate;
        
        private System.ServiceModel.ClientBase<NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap>.EndOperationDelegate onEndTestDelegate;
        
        private System.Threading.SendOrPostCallback onTestCompletedDelegate;
        
        private System.ServiceModel.ClientBase<NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap>.BeginOperationDelegate onBeginGetStockDelegate;
        
        private System.ServiceModel.ClientBase<NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap>.EndOperationDelegate onEndGetStockDelegate;
        
        private System.Threading.SendOrPostCallback onGetStockCompletedDelegate;
        
        private System.ServiceModel.ClientBase<NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap>.BeginOperationDelegate onBeginSendOrderDelegate;
        
        private System.ServiceModel.ClientBase<NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap>.EndOperationDelegate onEndSendOrderDelegate;
        
        private System.Threading.SendOrPostCallback onSendOrderCompletedDelegate;
        
        private System.ServiceModel.ClientBase<NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap>.BeginOperationDelegate onBeginGetDeliveryNotesDelegate;
        
        private System.ServiceModel.ClientBase<NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap>.EndOperationDelegate onEndGetDeliveryNotesDelegate;
        
        private System.Threading.SendOrPostCallback onGetDeliveryNotesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap>.BeginOperationDelegate onBeginGetDeliveryNoteDelegate;
        
        private System.ServiceModel.ClientBase<NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap>.EndOperationDelegate onEndGetDeliveryNoteDelegate;
        
        private System.Threading.SendOrPostCallback onGetDeliveryNoteCompletedDelegate;
        
        private System.ServiceModel.ClientBase<NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap>.BeginOperationDelegate onBeginDeleteDeliveryNoteDelegate;
        
        private System.ServiceModel.ClientBase<NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap>.EndOperationDelegate onEndDeleteDeliveryNoteDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteDeliveryNoteCompletedDelegate;
        
        private System.ServiceModel.ClientBase<NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap>.BeginOperationDelegate onBeginGetWarehousesDelegate;
        
        private System.ServiceModel.ClientBase<NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap>.EndOperationDelegate onEndGetWarehousesDelegate;
        
        private System.Threading.SendOrPostCallback onGetWarehousesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap>.BeginOperationDelegate onBeginGetProjectsDelegate;
        
        private System.ServiceModel.ClientBase<NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap>.EndOperationDelegate onEndGetProjectsDelegate;
        
        private System.Threading.SendOrPostCallback onGetProjectsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap>.BeginOperationDelegate onBeginOpenDelegate;
        
        private System.ServiceModel.ClientBase<NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap>.EndOperationDelegate onEndOpenDelegate;
        
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap>.BeginOperationDelegate onBeginCloseDelegate;
        
        private System.ServiceModel.ClientBase<NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap>.EndOperationDelegate onEndCloseDelegate;
        
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;
        
        public WholeSalerServiceSoapClient() : 
                base(WholeSalerServiceSoapClient.GetDefaultBinding(), WholeSalerServiceSoapClient.GetDefaultEndpointAddress()) {
        }
        
        public WholeSalerServiceSoapClient(EndpointConfiguration endpointConfiguration) : 
                base(WholeSalerServiceSoapClient.GetBindingForEndpoint(endpointConfiguration), WholeSalerServiceSoapClient.GetEndpointAddress(endpointConfiguration)) {
        }
        
        public WholeSalerServiceSoapClient(EndpointConfiguration endpointConfiguration, string remoteAddress) : 
                base(WholeSalerServiceSoapClient.GetBindingForEndpoint(endpointConfiguration), new System.ServiceModel.EndpointAddress(remoteAddress)) {
        }
        
        public WholeSalerServiceSoapClient(EndpointConfiguration endpointConfiguration, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(WholeSalerServiceSoapClient.GetBindingForEndpoint(endpointConfiguration), remoteAddress) {
        }
        
        public WholeSalerServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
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
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains an HttpCookieContainerBindingElement.");
                }
            }
        }
        
        public event System.EventHandler<NorbeVio.Bll.HandymanXmlWS.TestCompletedEventArgs> TestCompleted;
        
        public event System.EventHandler<NorbeVio.Bll.HandymanXmlWS.GetStockCompletedEventArgs> GetStockCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SendOrderCompleted;
        
        public event System.EventHandler<NorbeVio.Bll.HandymanXmlWS.GetDeliveryNotesCompletedEventArgs> GetDeliveryNotesCompleted;
        
        public event System.EventHandler<NorbeVio.Bll.HandymanXmlWS.GetDeliveryNoteCompletedEventArgs> GetDeliveryNoteCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteDeliveryNoteCompleted;
        
        public event System.EventHandler<NorbeVio.Bll.HandymanXmlWS.GetWarehousesCompletedEventArgs> GetWarehousesCompleted;
        
        public event System.EventHandler<NorbeVio.Bll.HandymanXmlWS.GetProjectsCompletedEventArgs> GetProjectsCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap.BeginTest(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginTest(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        NorbeVio.Bll.HandymanXmlWS.Pakkseddel NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap.EndTest(System.IAsyncResult result) {
            return base.Channel.EndTest(result);
        }
        
        private System.IAsyncResult OnBeginTest(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap)(this)).BeginTest(callback, asyncState);
        }
        
        private object[] OnEndTest(System.IAsyncResult result) {
            NorbeVio.Bll.HandymanXmlWS.Pakkseddel retVal = ((NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap)(this)).EndTest(result);
            return new object[] {
                    retVal};
        }
        
        private void OnTestCompleted(object state) {
            if ((this.TestCompleted != null)) {
                System.ServiceModel.ClientBase<WholeSalerServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WholeSalerServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.TestCompleted(this, new TestCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void TestAsync() {
            this.TestAsync(null);
        }
        
        public void TestAsync(object userState) {
            if ((this.onBeginTestDelegate == null)) {
                this.onBeginTestDelegate = new System.ServiceModel.ClientBase<WholeSalerServiceSoap>.BeginOperationDelegate(this.OnBeginTest);
            }
            if ((this.onEndTestDelegate == null)) {
                this.onEndTestDelegate = new System.ServiceModel.ClientBase<WholeSalerServiceSoap>.EndOperationDelegate(this.OnEndTest);
            }
            if ((this.onTestCompletedDelegate == null)) {
                this.onTestCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnTestCompleted);
            }
            base.InvokeAsync(this.onBeginTestDelegate, null, this.onEndTestDelegate, this.onTestCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap.BeginGetStock(NorbeVio.Bll.HandymanXmlWS.GetStockRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetStock(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetStock(NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger, NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp, NorbeVio.Bll.HandymanXmlWS.ArticleRequest StockQuery, System.AsyncCallback callback, object asyncState) {
            NorbeVio.Bll.HandymanXmlWS.GetStockRequest inValue = new NorbeVio.Bll.HandymanXmlWS.GetStockRequest();
            inValue.instillinger = instillinger;
            inValue.grossistftp = grossistftp;
            inValue.StockQuery = StockQuery;
            return ((NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap)(this)).BeginGetStock(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        NorbeVio.Bll.HandymanXmlWS.GetStockResponse NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap.EndGetStock(System.IAsyncResult result) {
            return base.Channel.EndGetStock(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private NorbeVio.Bll.HandymanXmlWS.ArticleResponse EndGetStock(System.IAsyncResult result) {
            NorbeVio.Bll.HandymanXmlWS.GetStockResponse retVal = ((NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap)(this)).EndGetStock(result);
            return retVal.StockQuery;
        }
        
        private System.IAsyncResult OnBeginGetStock(object[] inValues, System.AsyncCallback callback, object asyncState) {
            NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger = ((NorbeVio.Bll.HandymanXmlWS.Instillinger)(inValues[0]));
            NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp = ((NorbeVio.Bll.HandymanXmlWS.GrossistFtp)(inValues[1]));
            NorbeVio.Bll.HandymanXmlWS.ArticleRequest StockQuery = ((NorbeVio.Bll.HandymanXmlWS.ArticleRequest)(inValues[2]));
            return this.BeginGetStock(instillinger, grossistftp, StockQuery, callback, asyncState);
        }
        
        private object[] OnEndGetStock(System.IAsyncResult result) {
            NorbeVio.Bll.HandymanXmlWS.ArticleResponse retVal = this.EndGetStock(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetStockCompleted(object state) {
            if ((this.GetStockCompleted != null)) {
                System.ServiceModel.ClientBase<WholeSalerServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WholeSalerServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetStockCompleted(this, new GetStockCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetStockAsync(NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger, NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp, NorbeVio.Bll.HandymanXmlWS.ArticleRequest StockQuery) {
            this.GetStockAsync(instillinger, grossistftp, StockQuery, null);
        }
        
        public void GetStockAsync(NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger, NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp, NorbeVio.Bll.HandymanXmlWS.ArticleRequest StockQuery, object userState) {
            if ((this.onBeginGetStockDelegate == null)) {
                this.onBeginGetStockDelegate = new System.ServiceModel.ClientBase<WholeSalerServiceSoap>.BeginOperationDelegate(this.OnBeginGetStock);
            }
            if ((this.onEndGetStockDelegate == null)) {
                this.onEndGetStockDelegate = new System.ServiceModel.ClientBase<WholeSalerServiceSoap>.EndOperationDelegate(this.OnEndGetStock);
            }
            if ((this.onGetStockCompletedDelegate == null)) {
                this.onGetStockCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetStockCompleted);
            }
            base.InvokeAsync(this.onBeginGetStockDelegate, new object[] {
                        instillinger,
                        grossistftp,
                        StockQuery}, this.onEndGetStockDelegate, this.onGetStockCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap.BeginSendOrder(NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger, NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp, NorbeVio.Bll.HandymanXmlWS.Bestilling order, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSendOrder(instillinger, grossistftp, order, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap.EndSendOrder(System.IAsyncResult result) {
            base.Channel.EndSendOrder(result);
        }
        
        private System.IAsyncResult OnBeginSendOrder(object[] inValues, System.AsyncCallback callback, object asyncState) {
            NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger = ((NorbeVio.Bll.HandymanXmlWS.Instillinger)(inValues[0]));
            NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp = ((NorbeVio.Bll.HandymanXmlWS.GrossistFtp)(inValues[1]));
            NorbeVio.Bll.HandymanXmlWS.Bestilling order = ((NorbeVio.Bll.HandymanXmlWS.Bestilling)(inValues[2]));
            return ((NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap)(this)).BeginSendOrder(instillinger, grossistftp, order, callback, asyncState);
        }
        
        private object[] OnEndSendOrder(System.IAsyncResult result) {
            ((NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap)(this)).EndSendOrder(result);
            return null;
        }
        
        private void OnSendOrderCompleted(object state) {
            if ((this.SendOrderCompleted != null)) {
                System.ServiceModel.ClientBase<WholeSalerServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WholeSalerServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SendOrderCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SendOrderAsync(NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger, NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp, NorbeVio.Bll.HandymanXmlWS.Bestilling order) {
            this.SendOrderAsync(instillinger, grossistftp, order, null);
        }
        
        public void SendOrderAsync(NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger, NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp, NorbeVio.Bll.HandymanXmlWS.Bestilling order, object userState) {
            if ((this.onBeginSendOrderDelegate == null)) {
                this.onBeginSendOrderDelegate = new System.ServiceModel.ClientBase<WholeSalerServiceSoap>.BeginOperationDelegate(this.OnBeginSendOrder);
            }
            if ((this.onEndSendOrderDelegate == null)) {
                this.onEndSendOrderDelegate = new System.ServiceModel.ClientBase<WholeSalerServiceSoap>.EndOperationDelegate(this.OnEndSendOrder);
            }
            if ((this.onSendOrderCompletedDelegate == null)) {
                this.onSendOrderCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSendOrderCompleted);
            }
            base.InvokeAsync(this.onBeginSendOrderDelegate, new object[] {
                        instillinger,
                        grossistftp,
                        order}, this.onEndSendOrderDelegate, this.onSendOrderCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap.BeginGetDeliveryNotes(NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger, NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDeliveryNotes(instillinger, grossistftp, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        string[] NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap.EndGetDeliveryNotes(System.IAsyncResult result) {
            return base.Channel.EndGetDeliveryNotes(result);
        }
        
        private System.IAsyncResult OnBeginGetDeliveryNotes(object[] inValues, System.AsyncCallback callback, object asyncState) {
            NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger = ((NorbeVio.Bll.HandymanXmlWS.Instillinger)(inValues[0]));
            NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp = ((NorbeVio.Bll.HandymanXmlWS.GrossistFtp)(inValues[1]));
            return ((NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap)(this)).BeginGetDeliveryNotes(instillinger, grossistftp, callback, asyncState);
        }
        
        private object[] OnEndGetDeliveryNotes(System.IAsyncResult result) {
            string[] retVal = ((NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap)(this)).EndGetDeliveryNotes(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetDeliveryNotesCompleted(object state) {
            if ((this.GetDeliveryNotesCompleted != null)) {
                System.ServiceModel.ClientBase<WholeSalerServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WholeSalerServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetDeliveryNotesCompleted(this, new GetDeliveryNotesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetDeliveryNotesAsync(NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger, NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp) {
            this.GetDeliveryNotesAsync(instillinger, grossistftp, null);
        }
        
        public void GetDeliveryNotesAsync(NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger, NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp, object userState) {
            if ((this.onBeginGetDeliveryNotesDelegate == null)) {
                this.onBeginGetDeliveryNotesDelegate = new System.ServiceModel.ClientBase<WholeSalerServiceSoap>.BeginOperationDelegate(this.OnBeginGetDeliveryNotes);
            }
            if ((this.onEndGetDeliveryNotesDelegate == null)) {
                this.onEndGetDeliveryNotesDelegate = new System.ServiceModel.ClientBase<WholeSalerServiceSoap>.EndOperationDelegate(this.OnEndGetDeliveryNotes);
            }
            if ((this.onGetDeliveryNotesCompletedDelegate == null)) {
                this.onGetDeliveryNotesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDeliveryNotesCompleted);
            }
            base.InvokeAsync(this.onBeginGetDeliveryNotesDelegate, new object[] {
                        instillinger,
                        grossistftp}, this.onEndGetDeliveryNotesDelegate, this.onGetDeliveryNotesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap.BeginGetDeliveryNote(NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger, NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp, string deliverynoteid, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDeliveryNote(instillinger, grossistftp, deliverynoteid, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        NorbeVio.Bll.HandymanXmlWS.Pakkseddel NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap.EndGetDeliveryNote(System.IAsyncResult result) {
            return base.Channel.EndGetDeliveryNote(result);
        }
        
        private System.IAsyncResult OnBeginGetDeliveryNote(object[] inValues, System.AsyncCallback callback, object asyncState) {
            NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger = ((NorbeVio.Bll.HandymanXmlWS.Instillinger)(inValues[0]));
            NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp = ((NorbeVio.Bll.HandymanXmlWS.GrossistFtp)(inValues[1]));
            string deliverynoteid = ((string)(inValues[2]));
            return ((NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap)(this)).BeginGetDeliveryNote(instillinger, grossistftp, deliverynoteid, callback, asyncState);
        }
        
        private object[] OnEndGetDeliveryNote(System.IAsyncResult result) {
            NorbeVio.Bll.HandymanXmlWS.Pakkseddel retVal = ((NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap)(this)).EndGetDeliveryNote(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetDeliveryNoteCompleted(object state) {
            if ((this.GetDeliveryNoteCompleted != null)) {
                System.ServiceModel.ClientBase<WholeSalerServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WholeSalerServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetDeliveryNoteCompleted(this, new GetDeliveryNoteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetDeliveryNoteAsync(NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger, NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp, string deliverynoteid) {
            this.GetDeliveryNoteAsync(instillinger, grossistftp, deliverynoteid, null);
        }
        
        public void GetDeliveryNoteAsync(NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger, NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp, string deliverynoteid, object userState) {
            if ((this.onBeginGetDeliveryNoteDelegate == null)) {
                this.onBeginGetDeliveryNoteDelegate = new System.ServiceModel.ClientBase<WholeSalerServiceSoap>.BeginOperationDelegate(this.OnBeginGetDeliveryNote);
            }
            if ((this.onEndGetDeliveryNoteDelegate == null)) {
                this.onEndGetDeliveryNoteDelegate = new System.ServiceModel.ClientBase<WholeSalerServiceSoap>.EndOperationDelegate(this.OnEndGetDeliveryNote);
            }
            if ((this.onGetDeliveryNoteCompletedDelegate == null)) {
                this.onGetDeliveryNoteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDeliveryNoteCompleted);
            }
            base.InvokeAsync(this.onBeginGetDeliveryNoteDelegate, new object[] {
                        instillinger,
                        grossistftp,
                        deliverynoteid}, this.onEndGetDeliveryNoteDelegate, this.onGetDeliveryNoteCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap.BeginDeleteDeliveryNote(NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger, NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp, string deliverynoteid, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteDeliveryNote(instillinger, grossistftp, deliverynoteid, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap.EndDeleteDeliveryNote(System.IAsyncResult result) {
            base.Channel.EndDeleteDeliveryNote(result);
        }
        
        private System.IAsyncResult OnBeginDeleteDeliveryNote(object[] inValues, System.AsyncCallback callback, object asyncState) {
            NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger = ((NorbeVio.Bll.HandymanXmlWS.Instillinger)(inValues[0]));
            NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp = ((NorbeVio.Bll.HandymanXmlWS.GrossistFtp)(inValues[1]));
            string deliverynoteid = ((string)(inValues[2]));
            return ((NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap)(this)).BeginDeleteDeliveryNote(instillinger, grossistftp, deliverynoteid, callback, asyncState);
        }
        
        private object[] OnEndDeleteDeliveryNote(System.IAsyncResult result) {
            ((NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap)(this)).EndDeleteDeliveryNote(result);
            return null;
        }
        
        private void OnDeleteDeliveryNoteCompleted(object state) {
            if ((this.DeleteDeliveryNoteCompleted != null)) {
                System.ServiceModel.ClientBase<WholeSalerServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WholeSalerServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteDeliveryNoteCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DeleteDeliveryNoteAsync(NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger, NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp, string deliverynoteid) {
            this.DeleteDeliveryNoteAsync(instillinger, grossistftp, deliverynoteid, null);
        }
        
        public void DeleteDeliveryNoteAsync(NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger, NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp, string deliverynoteid, object userState) {
            if ((this.onBeginDeleteDeliveryNoteDelegate == null)) {
                this.onBeginDeleteDeliveryNoteDelegate = new System.ServiceModel.ClientBase<WholeSalerServiceSoap>.BeginOperationDelegate(this.OnBeginDeleteDeliveryNote);
            }
            if ((this.onEndDeleteDeliveryNoteDelegate == null)) {
                this.onEndDeleteDeliveryNoteDelegate = new System.ServiceModel.ClientBase<WholeSalerServiceSoap>.EndOperationDelegate(this.OnEndDeleteDeliveryNote);
            }
            if ((this.onDeleteDeliveryNoteCompletedDelegate == null)) {
                this.onDeleteDeliveryNoteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteDeliveryNoteCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteDeliveryNoteDelegate, new object[] {
                        instillinger,
                        grossistftp,
                        deliverynoteid}, this.onEndDeleteDeliveryNoteDelegate, this.onDeleteDeliveryNoteCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap.BeginGetWarehouses(NorbeVio.Bll.HandymanXmlWS.GetWarehousesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetWarehouses(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetWarehouses(NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger, NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp, System.AsyncCallback callback, object asyncState) {
            NorbeVio.Bll.HandymanXmlWS.GetWarehousesRequest inValue = new NorbeVio.Bll.HandymanXmlWS.GetWarehousesRequest();
            inValue.instillinger = instillinger;
            inValue.grossistftp = grossistftp;
            return ((NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap)(this)).BeginGetWarehouses(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        NorbeVio.Bll.HandymanXmlWS.GetWarehousesResponse NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap.EndGetWarehouses(System.IAsyncResult result) {
            return base.Channel.EndGetWarehouses(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private NorbeVio.Bll.HandymanXmlWS.WarehousesResponseType EndGetWarehouses(System.IAsyncResult result) {
            NorbeVio.Bll.HandymanXmlWS.GetWarehousesResponse retVal = ((NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap)(this)).EndGetWarehouses(result);
            return retVal.Warehouses;
        }
        
        private System.IAsyncResult OnBeginGetWarehouses(object[] inValues, System.AsyncCallback callback, object asyncState) {
            NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger = ((NorbeVio.Bll.HandymanXmlWS.Instillinger)(inValues[0]));
            NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp = ((NorbeVio.Bll.HandymanXmlWS.GrossistFtp)(inValues[1]));
            return this.BeginGetWarehouses(instillinger, grossistftp, callback, asyncState);
        }
        
        private object[] OnEndGetWarehouses(System.IAsyncResult result) {
            NorbeVio.Bll.HandymanXmlWS.WarehousesResponseType retVal = this.EndGetWarehouses(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetWarehousesCompleted(object state) {
            if ((this.GetWarehousesCompleted != null)) {
                System.ServiceModel.ClientBase<WholeSalerServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WholeSalerServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetWarehousesCompleted(this, new GetWarehousesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetWarehousesAsync(NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger, NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp) {
            this.GetWarehousesAsync(instillinger, grossistftp, null);
        }
        
        public void GetWarehousesAsync(NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger, NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp, object userState) {
            if ((this.onBeginGetWarehousesDelegate == null)) {
                this.onBeginGetWarehousesDelegate = new System.ServiceModel.ClientBase<WholeSalerServiceSoap>.BeginOperationDelegate(this.OnBeginGetWarehouses);
            }
            if ((this.onEndGetWarehousesDelegate == null)) {
                this.onEndGetWarehousesDelegate = new System.ServiceModel.ClientBase<WholeSalerServiceSoap>.EndOperationDelegate(this.OnEndGetWarehouses);
            }
            if ((this.onGetWarehousesCompletedDelegate == null)) {
                this.onGetWarehousesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetWarehousesCompleted);
            }
            base.InvokeAsync(this.onBeginGetWarehousesDelegate, new object[] {
                        instillinger,
                        grossistftp}, this.onEndGetWarehousesDelegate, this.onGetWarehousesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap.BeginGetProjects(NorbeVio.Bll.HandymanXmlWS.GetProjectsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProjects(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetProjects(NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger, NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp, System.AsyncCallback callback, object asyncState) {
            NorbeVio.Bll.HandymanXmlWS.GetProjectsRequest inValue = new NorbeVio.Bll.HandymanXmlWS.GetProjectsRequest();
            inValue.instillinger = instillinger;
            inValue.grossistftp = grossistftp;
            return ((NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap)(this)).BeginGetProjects(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        NorbeVio.Bll.HandymanXmlWS.GetProjectsResponse NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap.EndGetProjects(System.IAsyncResult result) {
            return base.Channel.EndGetProjects(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private NorbeVio.Bll.HandymanXmlWS.ProjectListType EndGetProjects(System.IAsyncResult result) {
            NorbeVio.Bll.HandymanXmlWS.GetProjectsResponse retVal = ((NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap)(this)).EndGetProjects(result);
            return retVal.Projects;
        }
        
        private System.IAsyncResult OnBeginGetProjects(object[] inValues, System.AsyncCallback callback, object asyncState) {
            NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger = ((NorbeVio.Bll.HandymanXmlWS.Instillinger)(inValues[0]));
            NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp = ((NorbeVio.Bll.HandymanXmlWS.GrossistFtp)(inValues[1]));
            return this.BeginGetProjects(instillinger, grossistftp, callback, asyncState);
        }
        
        private object[] OnEndGetProjects(System.IAsyncResult result) {
            NorbeVio.Bll.HandymanXmlWS.ProjectListType retVal = this.EndGetProjects(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetProjectsCompleted(object state) {
            if ((this.GetProjectsCompleted != null)) {
                System.ServiceModel.ClientBase<WholeSalerServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WholeSalerServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetProjectsCompleted(this, new GetProjectsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetProjectsAsync(NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger, NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp) {
            this.GetProjectsAsync(instillinger, grossistftp, null);
        }
        
        public void GetProjectsAsync(NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger, NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp, object userState) {
            if ((this.onBeginGetProjectsDelegate == null)) {
                this.onBeginGetProjectsDelegate = new System.ServiceModel.ClientBase<WholeSalerServiceSoap>.BeginOperationDelegate(this.OnBeginGetProjects);
            }
            if ((this.onEndGetProjectsDelegate == null)) {
                this.onEndGetProjectsDelegate = new System.ServiceModel.ClientBase<WholeSalerServiceSoap>.EndOperationDelegate(this.OnEndGetProjects);
            }
            if ((this.onGetProjectsCompletedDelegate == null)) {
                this.onGetProjectsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetProjectsCompleted);
            }
            base.InvokeAsync(this.onBeginGetProjectsDelegate, new object[] {
                        instillinger,
                        grossistftp}, this.onEndGetProjectsDelegate, this.onGetProjectsCompletedDelegate, userState);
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
                System.ServiceModel.ClientBase<WholeSalerServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WholeSalerServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new System.ServiceModel.ClientBase<NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap>.BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new System.ServiceModel.ClientBase<NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap>.EndOperationDelegate(this.OnEndOpen);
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
                System.ServiceModel.ClientBase<WholeSalerServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WholeSalerServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new System.ServiceModel.ClientBase<NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap>.BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new System.ServiceModel.ClientBase<NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap>.EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        protected override NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap CreateChannel() {
            return new WholeSalerServiceSoapClientChannel(this);
        }
        
        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.WholeSalerServiceSoap)) {
                System.ServiceModel.BasicHttpBinding result = new System.ServiceModel.BasicHttpBinding();
                result.MaxBufferSize = int.MaxValue;
                result.MaxReceivedMessageSize = int.MaxValue;
                return result;
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.WholeSalerServiceSoap)) {
                return new System.ServiceModel.EndpointAddress("http://wholesaler.example/HandymanTestWS/WholeSalerService.asmx");
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.Channels.Binding GetDefaultBinding() {
            return WholeSalerServiceSoapClient.GetBindingForEndpoint(EndpointConfiguration.WholeSalerServiceSoap);
        }
        
        private static System.ServiceModel.EndpointAddress GetDefaultEndpointAddress() {
            return WholeSalerServiceSoapClient.GetEndpointAddress(EndpointConfiguration.WholeSalerServiceSoap);
        }
        
        private class WholeSalerServiceSoapClientChannel : System.ServiceModel.ClientBase<NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap>.ChannelBase<NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap>, NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap {
            
            public WholeSalerServiceSoapClientChannel(System.ServiceModel.ClientBase<NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoap> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginTest(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("Test", _args, callback, asyncState);
                return _result;
            }
            
            public NorbeVio.Bll.HandymanXmlWS.Pakkseddel EndTest(System.IAsyncResult result) {
                object[] _args = new object[0];
                NorbeVio.Bll.HandymanXmlWS.Pakkseddel _result = ((NorbeVio.Bll.HandymanXmlWS.Pakkseddel)(base.EndInvoke("Test", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetStock(NorbeVio.Bll.HandymanXmlWS.GetStockRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetStock", _args, callback, asyncState);
                return _result;
            }
            
            public NorbeVio.Bll.HandymanXmlWS.GetStockResponse EndGetStock(System.IAsyncResult result) {
                object[] _args = new object[0];
                NorbeVio.Bll.HandymanXmlWS.GetStockResponse _result = ((NorbeVio.Bll.HandymanXmlWS.GetStockResponse)(base.EndInvoke("GetStock", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSendOrder(NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger, NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp, NorbeVio.Bll.HandymanXmlWS.Bestilling order, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = instillinger;
                _args[1] = grossistftp;
                _args[2] = order;
                System.IAsyncResult _result = base.BeginInvoke("SendOrder", _args, callback, asyncState);
                return _result;
            }
            
            public void EndSendOrder(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SendOrder", _args, result);
            }
            
            public System.IAsyncResult BeginGetDeliveryNotes(NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger, NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = instillinger;
                _args[1] = grossistftp;
                System.IAsyncResult _result = base.BeginInvoke("GetDeliveryNotes", _args, callback, asyncState);
                return _result;
            }
            
            public string[] EndGetDeliveryNotes(System.IAsyncResult result) {
                object[] _args = new object[0];
                string[] _result = ((string[])(base.EndInvoke("GetDeliveryNotes", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetDeliveryNote(NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger, NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp, string deliverynoteid, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = instillinger;
                _args[1] = grossistftp;
                _args[2] = deliverynoteid;
                System.IAsyncResult _result = base.BeginInvoke("GetDeliveryNote", _args, callback, asyncState);
                return _result;
            }
            
            public NorbeVio.Bll.HandymanXmlWS.Pakkseddel EndGetDeliveryNote(System.IAsyncResult result) {
                object[] _args = new object[0];
                NorbeVio.Bll.HandymanXmlWS.Pakkseddel _result = ((NorbeVio.Bll.HandymanXmlWS.Pakkseddel)(base.EndInvoke("GetDeliveryNote", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginDeleteDeliveryNote(NorbeVio.Bll.HandymanXmlWS.Instillinger instillinger, NorbeVio.Bll.HandymanXmlWS.GrossistFtp grossistftp, string deliverynoteid, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = instillinger;
                _args[1] = grossistftp;
                _args[2] = deliverynoteid;
                System.IAsyncResult _result = base.BeginInvoke("DeleteDeliveryNote", _args, callback, asyncState);
                return _result;
            }
            
            public void EndDeleteDeliveryNote(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DeleteDeliveryNote", _args, result);
            }
            
            public System.IAsyncResult BeginGetWarehouses(NorbeVio.Bll.HandymanXmlWS.GetWarehousesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetWarehouses", _args, callback, asyncState);
                return _result;
            }
            
            public NorbeVio.Bll.HandymanXmlWS.GetWarehousesResponse EndGetWarehouses(System.IAsyncResult result) {
                object[] _args = new object[0];
                NorbeVio.Bll.HandymanXmlWS.GetWarehousesResponse _result = ((NorbeVio.Bll.HandymanXmlWS.GetWarehousesResponse)(base.EndInvoke("GetWarehouses", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetProjects(NorbeVio.Bll.HandymanXmlWS.GetProjectsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetProjects", _args, callback, asyncState);
                return _result;
            }
            
            public NorbeVio.Bll.HandymanXmlWS.GetProjectsResponse EndGetProjects(System.IAsyncResult result) {
                object[] _args = new object[0];
                NorbeVio.Bll.HandymanXmlWS.GetProjectsResponse _result = ((NorbeVio.Bll.HandymanXmlWS.GetProjectsResponse)(base.EndInvoke("GetProjects", _args, result)));
                return _result;
            }
        }
        
        public enum EndpointConfiguration {
            
            WholeSalerServiceSoap,
        }
    }
}
