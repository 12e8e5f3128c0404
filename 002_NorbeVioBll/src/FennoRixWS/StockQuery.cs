namespace NorbeVio.Bll.FennoRixWS
{
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.ComponentModel;
    using System.ServiceModel;


    [GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [DebuggerStepThroughAttribute()]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://Fennorix.Handyman.Schemas/StockQueryRequest")]
    public class StockQuery : object, INotifyPropertyChanged {
        
        private uint wareHouseNrField;
        
        private ArrayOfStockQueryArticleArticle[] articleListField;
        
        private string userField;
        
        private string passwordField;
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public uint WareHouseNr {
            get {
                return this.wareHouseNrField;
            }
            set {
                this.wareHouseNrField = value;
                this.RaisePropertyChanged("WareHouseNr");
            }
        }
        
        [XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        [XmlArrayItemAttribute("Article", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public ArrayOfStockQueryArticleArticle[] ArticleList {
            get {
                return this.articleListField;
            }
            set {
                this.articleListField = value;
                this.RaisePropertyChanged("ArticleList");
            }
        }
        
        [XmlAttributeAttribute()]
        public string user {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
                this.RaisePropertyChanged("user");
            }
        }
        
        [XmlAttributeAttribute()]
        public string password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
                this.RaisePropertyChanged("password");
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [DebuggerStepThroughAttribute()]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://Fennorix.Handyman.Schemas/StockQueryRequest")]
    public class ArrayOfStockQueryArticleArticle : object, INotifyPropertyChanged {
        
        private uint articleNrField;
        
        private uint quantityField;
        
        private uint returnAlternateField;
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public uint ArticleNr {
            get {
                return this.articleNrField;
            }
            set {
                this.articleNrField = value;
                this.RaisePropertyChanged("ArticleNr");
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public uint Quantity {
            get {
                return this.quantityField;
            }
            set {
                this.quantityField = value;
                this.RaisePropertyChanged("Quantity");
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public uint ReturnAlternate {
            get {
                return this.returnAlternateField;
            }
            set {
                this.returnAlternateField = value;
                this.RaisePropertyChanged("ReturnAlternate");
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [DebuggerStepThroughAttribute()]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://Fennorix.Handyman.Schemas/StockQueryResponse")]
    public class StockQuery1 : object, INotifyPropertyChanged {
        
        private ArrayOfStockQueryArticle1Article[] articleListField;
        
        [XmlArrayAttribute(Order=0)]
        [XmlArrayItemAttribute("Article", IsNullable=false)]
        public ArrayOfStockQueryArticle1Article[] ArticleList {
            get {
                return this.articleListField;
            }
            set {
                this.articleListField = value;
                this.RaisePropertyChanged("ArticleList");
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [DebuggerStepThroughAttribute()]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://Fennorix.Handyman.Schemas/StockQueryResponse")]
    public class ArrayOfStockQueryArticle1Article : object, INotifyPropertyChanged {

        private uint wareHouseNrField;
        
        private string wareHouseNameField;
        
        private uint articleNrField;
        
        private uint currentStockField;
        
        private uint quantityWantedField;
        
        private uint quantityForDeliveryField;
        
        private uint salesPackageField;
        
        private string externalField;
        
        private uint leadTimeField;

        private bool leadTimeFieldSpecified;
        
        private DateTime deliveryDateField;

        private bool deliveryDateFieldSpecified;
        
        private ArrayOfStockQueryArticle1ArticleAlternateArticle alternateArticleField;
        
        private string unknownArticleNumberField;
        
        [XmlElementAttribute(Order=0)]
        public uint WareHouseNr {
            get {
                return this.wareHouseNrField;
            }
            set {
                this.wareHouseNrField = value;
                this.RaisePropertyChanged("WareHouseNr");
            }
        }
        
        [XmlElementAttribute(Order=1)]
        public string WareHouseName {
            get {
                return this.wareHouseNameField;
            }
            set {
                this.wareHouseNameField = value;
                this.RaisePropertyChanged("WareHouseName");
            }
        }
        
        [XmlElementAttribute(Order=2)]
        public uint ArticleNr {
            get {
                return this.articleNrField;
            }
            set {
                this.articleNrField = value;
                this.RaisePropertyChanged("ArticleNr");
            }
        }
        
        [XmlElementAttribute(Order=3)]
        public uint CurrentStock {
            get {
                return this.currentStockField;
            }
            set {
                this.currentStockField = value;
                this.RaisePropertyChanged("CurrentStock");
            }
        }
        
        [XmlElementAttribute(Order=4)]
        public uint QuantityWanted {
            get {
                return this.quantityWantedField;
            }
            set {
                this.quantityWantedField = value;
                this.RaisePropertyChanged("QuantityWanted");
            }
        }
        
        [XmlElementAttribute(Order=5)]
        public uint QuantityForDelivery {
            get {
                return this.quantityForDeliveryField;
            }
            set {
                this.quantityForDeliveryField = value;
                this.RaisePropertyChanged("QuantityForDelivery");
            }
        }
        
        [XmlElementAttribute(Order=6)]
        public uint SalesPackage {
            get {
                return this.salesPackageField;
            }
            set {
                this.salesPackageField = value;
                this.RaisePropertyChanged("SalesPackage");
            }
        }
        
        [XmlElementAttribute(Order=7)]
        public string External {
            get {
                return this.externalField;
            }
            set {
                this.externalField = value;
                this.RaisePropertyChanged("External");
            }
        }
        
        [XmlElementAttribute(Order=8)]
        public uint LeadTime {
            get {
                return this.leadTimeField;
            }
            set {
                this.leadTimeField = value;
                this.RaisePropertyChanged("LeadTime");
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool LeadTimeSpecified {
            get {
                return this.leadTimeFieldSpecified;
            }
            set {
                this.leadTimeFieldSpecified = value;
                this.RaisePropertyChanged("LeadTimeSpecified");
            }
        }
        
        [XmlElementAttribute(DataType="date", Order=9)]
        public System.DateTime DeliveryDate {
            get {
                return this.deliveryDateField;
            }
            set {
                this.deliveryDateField = value;
                this.RaisePropertyChanged("DeliveryDate");
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool DeliveryDateSpecified {
            get {
                return this.deliveryDateFieldSpecified;
            }
            set {
                this.deliveryDateFieldSpecified = value;
                this.RaisePropertyChanged("DeliveryDateSpecified");
            }
        }
        
        [XmlElementAttribute(Order=10)]
        public ArrayOfStockQueryArticle1ArticleAlternateArticle AlternateArticle {
            get {
                return this.alternateArticleField;
            }
            set {
                this.alternateArticleField = value;
                this.RaisePropertyChanged("AlternateArticle");
            }
        }
        
        [XmlAttributeAttribute()]
        public string unknownArticleNumber {
            get {
                return this.unknownArticleNumberField;
            }
            set {
                this.unknownArticleNumberField = value;
                this.RaisePropertyChanged("unknownArticleNumber");
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [DebuggerStepThroughAttribute()]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://Fennorix.Handyman.Schemas/StockQueryResponse")]
    public class ArrayOfStockQueryArticle1ArticleAlternateArticle : object, INotifyPropertyChanged {

        private uint articleNrField;
        
        private string articleNameField;
        
        private uint currentStockField;
        
        private uint salesPackageField;
        
        private string externalField;
        
        private uint leadTimeField;

        private bool leadTimeFieldSpecified;
        
        private DateTime deliveryDateField;

        private bool deliveryDateFieldSpecified;
        
        [XmlElementAttribute(Order=0)]
        public uint ArticleNr {
            get {
                return this.articleNrField;
            }
            set {
                this.articleNrField = value;
                this.RaisePropertyChanged("ArticleNr");
            }
        }
        
        [XmlElementAttribute(Order=1)]
        public string ArticleName {
            get {
                return this.articleNameField;
            }
            set {
                this.articleNameField = value;
                this.RaisePropertyChanged("ArticleName");
            }
        }
        
        [XmlElementAttribute(Order=2)]
        public uint CurrentStock {
            get {
                return this.currentStockField;
            }
            set {
                this.currentStockField = value;
                this.RaisePropertyChanged("CurrentStock");
            }
        }
        
        [XmlElementAttribute(Order=3)]
        public uint SalesPackage {
            get {
                return this.salesPackageField;
            }
            set {
                this.salesPackageField = value;
                this.RaisePropertyChanged("SalesPackage");
            }
        }
        
        [XmlElementAttribute(Order=4)]
        public string External {
            get {
                return this.externalField;
            }
            set {
                this.externalField = value;
                this.RaisePropertyChanged("External");
            }
        }
        
        [XmlElementAttribute(Order=5)]
        public uint LeadTime {
            get {
                return this.leadTimeField;
            }
            set {
                this.leadTimeField = value;
                this.RaisePropertyChanged("LeadTime");
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool LeadTimeSpecified {
            get {
                return this.leadTimeFieldSpecified;
            }
            set {
                this.leadTimeFieldSpecified = value;
                this.RaisePropertyChanged("LeadTimeSpecified");
            }
        }
        
        [XmlElementAttribute(DataType="date", Order=6)]
        public System.DateTime DeliveryDate {
            get {
                return this.deliveryDateField;
            }
            set {
                this.deliveryDateField = value;
                this.RaisePropertyChanged("DeliveryDate");
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool DeliveryDateSpecified {
            get {
                return this.deliveryDateFieldSpecified;
            }
            set {
                this.deliveryDateFieldSpecified = value;
                this.RaisePropertyChanged("DeliveryDateSpecified");
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
