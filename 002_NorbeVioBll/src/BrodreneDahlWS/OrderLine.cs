namespace NorbeVio.Bll.BrodreneDahlWS {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="OrderLine", Namespace="http://www.dahl.no/")]
    public class OrderLine : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string articleNumberField;
        
        private int orderQuantityField;
        
        private System.DateTime deliveryDateField;
        
        private int availableQuantityField;
        
        private string wareHouseIdField;
        
        private bool validField;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string ArticleNumber {
            get {
                return this.articleNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.articleNumberField, value) != true)) {
                    this.articleNumberField = value;
                    this.RaisePropertyChanged("ArticleNumber");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=1)]
        public int OrderQuantity {
            get {
                return this.orderQuantityField;
            }
            set {
                if ((this.orderQuantityField.Equals(value) != true)) {
                    this.orderQuantityField = value;
                    this.RaisePropertyChanged("OrderQuantity");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=2)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
        public int AvailableQuantity {
            get {
                return this.availableQuantityField;
            }
            set {
                if ((this.availableQuantityField.Equals(value) != true)) {
                    this.availableQuantityField = value;
                    this.RaisePropertyChanged("AvailableQuantity");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=5)]
        public bool Valid {
            get {
                return this.validField;
            }
            set {
                if ((this.validField.Equals(value) != true)) {
                    this.validField = value;
                    this.RaisePropertyChanged("Valid");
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
