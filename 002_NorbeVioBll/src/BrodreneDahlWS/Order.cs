namespace NorbeVio.Bll.BrodreneDahlWS {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Order", Namespace="http://www.dahl.no/")]
    public class Order : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string customerNumberField;
        
        private System.Collections.Generic.List<OrderLine> orderLinesField;
        
        private System.DateTime wantedDeliveryDateField;
        
        private bool deliveryCollectedField;
        
        private string deliveryPostalCodeField;
        
        private string wareHouseIdField;
        
        private System.DateTime orderDateField;
        
        private System.DateTime deliveryDateField;
        
        private string customerOrderNumberField;
        
        private string customerOrderReferenceField;
        
        private string deliveryTextField;
        
        private string deliveryRecipientField;
        
        private string deliveryAddressField;
        
        private string deliveryAddress2Field;
        
        private string deliveryCityField;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string CustomerNumber {
            get {
                return this.customerNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.customerNumberField, value) != true)) {
                    this.customerNumberField = value;
                    this.RaisePropertyChanged("CustomerNumber");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public System.Collections.Generic.List<OrderLine> OrderLines {
            get {
                return this.orderLinesField;
            }
            set {
                if ((object.ReferenceEquals(this.orderLinesField, value) != true)) {
                    this.orderLinesField = value;
                    this.RaisePropertyChanged("OrderLines");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.DateTime WantedDeliveryDate {
            get {
                return this.wantedDeliveryDateField;
            }
            set {
                if ((this.wantedDeliveryDateField.Equals(value) != true)) {
                    this.wantedDeliveryDateField = value;
                    this.RaisePropertyChanged("WantedDeliveryDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
        public bool DeliveryCollected {
            get {
                return this.deliveryCollectedField;
            }
            set {
                if ((this.deliveryCollectedField.Equals(value) != true)) {
                    this.deliveryCollectedField = value;
                    this.RaisePropertyChanged("DeliveryCollected");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string DeliveryPostalCode {
            get {
                return this.deliveryPostalCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.deliveryPostalCodeField, value) != true)) {
                    this.deliveryPostalCodeField = value;
                    this.RaisePropertyChanged("DeliveryPostalCode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string WareHouseId {
            get {
                return this.wareHouseIdField;
            }
            set {
                if ((object.ReferenceEquals(this.wareHouseIdField, value) != true)) {
                    this.wareHouseIdField = value;
                    this.RaisePropertyChanged("WareHouseId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=6)]
        public System.DateTime OrderDate {
            get {
                return this.orderDateField;
            }
            set {
                if ((this.orderDateField.Equals(value) != true)) {
                    this.orderDateField = value;
                    this.RaisePropertyChanged("OrderDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=7)]
        public System.DateTime DeliveryDate {
            get {
                return this.deliveryDateField;
            }
            set {
                if ((this.deliveryDateField.Equals(value) != true)) {
                    this.deliveryDateField = value;
                    this.RaisePropertyChanged("DeliveryDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=8)]
        public string CustomerOrderNumber {
            get {
                return this.customerOrderNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.customerOrderNumberField, value) != true)) {
                    this.customerOrderNumberField = value;
                    this.RaisePropertyChanged("CustomerOrderNumber");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=9)]
        public string CustomerOrderReference {
            get {
                return this.customerOrderReferenceField;
            }
            set {
                if ((object.ReferenceEquals(this.customerOrderReferenceField, value) != true)) {
                    this.customerOrderReferenceField = value;
                    this.RaisePropertyChanged("CustomerOrderReference");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=10)]
        public string DeliveryText {
            get {
                return this.deliveryTextField;
            }
            set {
                if ((object.ReferenceEquals(this.deliveryTextField, value) != true)) {
                    this.deliveryTextField = value;
                    this.RaisePropertyChanged("DeliveryText");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=11)]
        public string DeliveryRecipient {
            get {
                return this.deliveryRecipientField;
            }
            set {
                if ((object.ReferenceEquals(this.deliveryRecipientField, value) != true)) {
                    this.deliveryRecipientField = value;
                    this.RaisePropertyChanged("DeliveryRecipient");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=12)]
        public string DeliveryAddress {
            get {
                return this.deliveryAddressField;
            }
            set {
                if ((object.ReferenceEquals(this.deliveryAddressField, value) != true)) {
                    this.deliveryAddressField = value;
                    this.RaisePropertyChanged("DeliveryAddress");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=13)]
        public string DeliveryAddress2 {
            get {
                return this.deliveryAddress2Field;
            }
            set {
                if ((object.ReferenceEquals(this.deliveryAddress2Field, value) != true)) {
                    this.deliveryAddress2Field = value;
                    this.RaisePropertyChanged("DeliveryAddress2");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=14)]
        public string DeliveryCity {
            get {
                return this.deliveryCityField;
            }
            set {
                if ((object.ReferenceEquals(this.deliveryCityField, value) != true)) {
                    this.deliveryCityField = value;
                    this.RaisePropertyChanged("DeliveryCity");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
