namespace NorbeVio.Bll.BrodreneDahlWS {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class GetDeliveryInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetDeliveryInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public NorbeVio.Bll.BrodreneDahlWS.Order Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((NorbeVio.Bll.BrodreneDahlWS.Order)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class OrderServiceSoapClient : System.ServiceModel.ClientBase<NorbeVio.Bll.BrodreneDahlWS.OrderServiceSoap>, NorbeVio.Bll.BrodreneDahlWS.OrderServiceSoap {
        
        private System.ServiceModel.ClientBase<NorbeVio.Bll.BrodreneDahlWS.OrderServiceSoap>.BeginOperationDelegate onBeginGetDeliveryInfoDelegate;
        
        private System.ServiceModel.ClientBase<NorbeVio.Bll.BrodreneDahlWS.OrderServiceSoap>.EndOperationDelegate onEndGetDeliveryInfoDelegate;
        
        private System.Threading.SendOrPostCallback onGetDeliveryInfoCompletedDelegate;
        
        public OrderServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public event System.EventHandler<NorbeVio.Bll.BrodreneDahlWS.GetDeliveryInfoCompletedEventArgs> GetDeliveryInfoCompleted;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult NorbeVio.Bll.BrodreneDahlWS.OrderServiceSoap.BeginGetDeliveryInfo(NorbeVio.Bll.BrodreneDahlWS.GetDeliveryInfoRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDeliveryInfo(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetDeliveryInfo(string userName, string password, NorbeVio.Bll.BrodreneDahlWS.Order order, System.AsyncCallback callback, object asyncState) {
            NorbeVio.Bll.BrodreneDahlWS.GetDeliveryInfoRequest inValue = new NorbeVio.Bll.BrodreneDahlWS.GetDeliveryInfoRequest();
            inValue.Body = new NorbeVio.Bll.BrodreneDahlWS.GetDeliveryInfoRequestBody();
            inValue.Body.userName = userName;
            inValue.Body.password = password;
            inValue.Body.order = order;
            return ((NorbeVio.Bll.BrodreneDahlWS.OrderServiceSoap)(this)).BeginGetDeliveryInfo(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        NorbeVio.Bll.BrodreneDahlWS.GetDeliveryInfoResponse NorbeVio.Bll.BrodreneDahlWS.OrderServiceSoap.EndGetDeliveryInfo(System.IAsyncResult result) {
            return base.Channel.EndGetDeliveryInfo(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private NorbeVio.Bll.BrodreneDahlWS.Order EndGetDeliveryInfo(System.IAsyncResult result) {
            NorbeVio.Bll.BrodreneDahlWS.GetDeliveryInfoResponse retVal = ((NorbeVio.Bll.BrodreneDahlWS.OrderServiceSoap)(this)).EndGetDeliveryInfo(result);
            return retVal.Body.GetDeliveryInfoResult;
        }
        
        private System.IAsyncResult OnBeginGetDeliveryInfo(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string userName = ((string)(inValues[0]));
            string password = ((string)(inValues[1]));
            NorbeVio.Bll.BrodreneDahlWS.Order order = ((NorbeVio.Bll.BrodreneDahlWS.Order)(inValues[2]));
            return this.BeginGetDeliveryInfo(userName, password, order, callback, asyncState);
        }
        
        private object[] OnEndGetDeliveryInfo(System.IAsyncResult result) {
            NorbeVio.Bll.BrodreneDahlWS.Order retVal = this.EndGetDeliveryInfo(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetDeliveryInfoCompleted(object state) {
            if ((this.GetDeliveryInfoCompleted != null)) {
                System.ServiceModel.ClientBase<NorbeVio.Bll.BrodreneDahlWS.OrderServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<NorbeVio.Bll.BrodreneDahlWS.OrderServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetDeliveryInfoCompleted(this, new NorbeVio.Bll.BrodreneDahlWS.GetDeliveryInfoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetDeliveryInfoAsync(string userName, string password, NorbeVio.Bll.BrodreneDahlWS.Order order) {
            this.GetDeliveryInfoAsync(userName, password, order, null);
        }
        
        public void GetDeliveryInfoAsync(string userName, string password, NorbeVio.Bll.BrodreneDahlWS.Order order, object userState) {
            if ((this.onBeginGetDeliveryInfoDelegate == null)) {
                this.onBeginGetDeliveryInfoDelegate = new System.ServiceModel.ClientBase<NorbeVio.Bll.BrodreneDahlWS.OrderServiceSoap>.BeginOperationDelegate(this.OnBeginGetDeliveryInfo);
            }
            if ((this.onEndGetDeliveryInfoDelegate == null)) {
                this.onEndGetDeliveryInfoDelegate = new System.ServiceModel.ClientBase<NorbeVio.Bll.BrodreneDahlWS.OrderServiceSoap>.EndOperationDelegate(this.OnEndGetDeliveryInfo);
            }
            if ((this.onGetDeliveryInfoCompletedDelegate == null)) {
                this.onGetDeliveryInfoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDeliveryInfoCompleted);
            }
            base.InvokeAsync(this.onBeginGetDeliveryInfoDelegate, new object[] {
                        userName,
                        password,
                        order}, this.onEndGetDeliveryInfoDelegate, this.onGetDeliveryInfoCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult NorbeVio.Bll.BrodreneDahlWS.OrderServiceSoap.BeginSubmitOrder(NorbeVio.Bll.BrodreneDahlWS.SubmitOrderRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSubmitOrder(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        NorbeVio.Bll.BrodreneDahlWS.SubmitOrderResponse NorbeVio.Bll.BrodreneDahlWS.OrderServiceSoap.EndSubmitOrder(System.IAsyncResult result) {
            return base.Channel.EndSubmitOrder(result);
        }
        
        protected override NorbeVio.Bll.BrodreneDahlWS.OrderServiceSoap CreateChannel() {
            return new OrderServiceSoapClientChannel(this);
        }
        
        private class OrderServiceSoapClientChannel : System.ServiceModel.ClientBase<NorbeVio.Bll.BrodreneDahlWS.OrderServiceSoap>.ChannelBase<NorbeVio.Bll.BrodreneDahlWS.OrderServiceSoap>, NorbeVio.Bll.BrodreneDahlWS.OrderServiceSoap {
            
            public OrderServiceSoapClientChannel(System.ServiceModel.ClientBase<NorbeVio.Bll.BrodreneDahlWS.OrderServiceSoap> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginGetDeliveryInfo(NorbeVio.Bll.BrodreneDahlWS.GetDeliveryInfoRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetDeliveryInfo", _args, callback, asyncState);
                return _result;
            }
            
            public NorbeVio.Bll.BrodreneDahlWS.GetDeliveryInfoResponse EndGetDeliveryInfo(System.IAsyncResult result) {
                object[] _args = new object[0];
                NorbeVio.Bll.BrodreneDahlWS.GetDeliveryInfoResponse _result = ((NorbeVio.Bll.BrodreneDahlWS.GetDeliveryInfoResponse)(base.EndInvoke("GetDeliveryInfo", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSubmitOrder(NorbeVio.Bll.BrodreneDahlWS.SubmitOrderRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SubmitOrder", _args, callback, asyncState);
                return _result;
            }
            
            public NorbeVio.Bll.BrodreneDahlWS.SubmitOrderResponse EndSubmitOrder(System.IAsyncResult result) {
                object[] _args = new object[0];
                NorbeVio.Bll.BrodreneDahlWS.SubmitOrderResponse _result = ((NorbeVio.Bll.BrodreneDahlWS.SubmitOrderResponse)(base.EndInvoke("SubmitOrder", _args, result)));
                return _result;
            }
        }
    }
}
