namespace NorbeVio.Bll.HandymanXmlWS {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.wholesaler.example/WholesalerService")]
    public class Bestilling : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Nullable<int> idBestillingField;
        
        private string navnField;
        
        private System.Nullable<int> idOrdreField;
        
        private string baksystemIdOrdreField;
        
        private string baksystemIdLagerField;
        
        private System.Nullable<int> saksbehandlerField;
        
        private System.Nullable<int> sendtField;
        
        private System.Nullable<int> sendeMetodeField;
        
        private System.Nullable<int> alleMottattField;
        
        private System.Nullable<System.DateTime> bestiltDatoField;
        
        private System.Nullable<int> fraBehovMedOrdreField;
        
        private string levGrossistField;
        
        private string levNavnField;
        
        private string levAdr1Field;
        
        private string levPostNrField;
        
        private string levPostStedField;
        
        private string levMerkesField;
        
        private string grossistProsjektTekstField;
        
        private string referanseField;
        
        private string unikIDField;
        
        private System.Nullable<System.DateTime> levDatoField;
        
        private System.Nullable<bool> pakkseddelMottattField;
        
        private string transportMeldingField;
        
        private TransportCodes transportCodeField;
        
        private string levAdr2Field;
        
        private Grossistprosjekt grossistProsjektField;
        
        private GrossistLager grossistLagerField;
        
        private BestillingVare[] varerField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public System.Nullable<int> IdBestilling {
            get {
                return this.idBestillingField;
            }
            set {
                this.idBestillingField = value;
                this.RaisePropertyChanged("IdBestilling");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Navn {
            get {
                return this.navnField;
            }
            set {
                this.navnField = value;
                this.RaisePropertyChanged("Navn");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public System.Nullable<int> IdOrdre {
            get {
                return this.idOrdreField;
            }
            set {
                this.idOrdreField = value;
                this.RaisePropertyChanged("IdOrdre");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string BaksystemIdOrdre {
            get {
                return this.baksystemIdOrdreField;
            }
            set {
                this.baksystemIdOrdreField = value;
                this.RaisePropertyChanged("BaksystemIdOrdre");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string BaksystemIdLager {
            get {
                return this.baksystemIdLagerField;
            }
            set {
                this.baksystemIdLagerField = value;
                this.RaisePropertyChanged("BaksystemIdLager");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public System.Nullable<int> Saksbehandler {
            get {
                return this.saksbehandlerField;
            }
            set {
                this.saksbehandlerField = value;
                this.RaisePropertyChanged("Saksbehandler");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=6)]
        public System.Nullable<int> Sendt {
            get {
                return this.sendtField;
            }
            set {
                this.sendtField = value;
                this.RaisePropertyChanged("Sendt");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=7)]
        public System.Nullable<int> SendeMetode {
            get {
                return this.sendeMetodeField;
            }
            set {
                this.sendeMetodeField = value;
                this.RaisePropertyChanged("SendeMetode");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=8)]
        public System.Nullable<int> AlleMottatt {
            get {
                return this.alleMottattField;
            }
            set {
                this.alleMottattField = value;
                this.RaisePropertyChanged("AlleMottatt");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=9)]
        public System.Nullable<System.DateTime> BestiltDato {
            get {
                return this.bestiltDatoField;
            }
            set {
                this.bestiltDatoField = value;
                this.RaisePropertyChanged("BestiltDato");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=10)]
        public System.Nullable<int> FraBehovMedOrdre {
            get {
                return this.fraBehovMedOrdreField;
            }
            set {
                this.fraBehovMedOrdreField = value;
                this.RaisePropertyChanged("FraBehovMedOrdre");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public string LevGrossist {
            get {
                return this.levGrossistField;
            }
            set {
                this.levGrossistField = value;
                this.RaisePropertyChanged("LevGrossist");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public string LevNavn {
            get {
                return this.levNavnField;
            }
            set {
                this.levNavnField = value;
                this.RaisePropertyChanged("LevNavn");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public string LevAdr1 {
            get {
                return this.levAdr1Field;
            }
            set {
                this.levAdr1Field = value;
                this.RaisePropertyChanged("LevAdr1");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public string LevPostNr {
            get {
                return this.levPostNrField;
            }
            set {
                this.levPostNrField = value;
                this.RaisePropertyChanged("LevPostNr");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public string LevPostSted {
            get {
                return this.levPostStedField;
            }
            set {
                this.levPostStedField = value;
                this.RaisePropertyChanged("LevPostSted");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public string LevMerkes {
            get {
                return this.levMerkesField;
            }
            set {
                this.levMerkesField = value;
                this.RaisePropertyChanged("LevMerkes");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public string GrossistProsjektTekst {
            get {
                return this.grossistProsjektTekstField;
            }
            set {
                this.grossistProsjektTekstField = value;
                this.RaisePropertyChanged("GrossistProsjektTekst");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public string Referanse {
            get {
                return this.referanseField;
            }
            set {
                this.referanseField = value;
                this.RaisePropertyChanged("Referanse");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public string UnikID {
            get {
                return this.unikIDField;
            }
            set {
                this.unikIDField = value;
                this.RaisePropertyChanged("UnikID");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=20)]
        public System.Nullable<System.DateTime> LevDato {
            get {
                return this.levDatoField;
            }
            set {
                this.levDatoField = value;
                this.RaisePropertyChanged("LevDato");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=21)]
        public System.Nullable<bool> PakkseddelMottatt {
            get {
                return this.pakkseddelMottattField;
            }
            set {
                this.pakkseddelMottattField = value;
                this.RaisePropertyChanged("PakkseddelMottatt");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=22)]
        public string TransportMelding {
            get {
                return this.transportMeldingField;
            }
            set {
                this.transportMeldingField = value;
                this.RaisePropertyChanged("TransportMelding");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=23)]
        public TransportCodes TransportCode {
            get {
                return this.transportCodeField;
            }
            set {
                this.transportCodeField = value;
                this.RaisePropertyChanged("TransportCode");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=24)]
        public string LevAdr2 {
            get {
                return this.levAdr2Field;
            }
            set {
                this.levAdr2Field = value;
                this.RaisePropertyChanged("LevAdr2");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=25)]
        public Grossistprosjekt GrossistProsjekt {
            get {
                return this.grossistProsjektField;
            }
            set {
                this.grossistProsjektField = value;
                this.RaisePropertyChanged("GrossistProsjekt");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=26)]
        public GrossistLager GrossistLager {
            get {
                return this.grossistLagerField;
            }
            set {
                this.grossistLagerField = value;
                this.RaisePropertyChanged("GrossistLager");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=27)]
        public BestillingVare[] Varer {
            get {
                return this.varerField;
            }
            set {
                this.varerField = value;
                this.RaisePropertyChanged("Varer");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.wholesaler.example/WholesalerService")]
    public class BestillingVare : Mottak {
        
        private System.Nullable<int> idBestillingField;
        
        private System.Nullable<int> mottattField;
        
        private System.Nullable<double> antallbrukField;
        
        private System.Nullable<int> lagerstedField;
        
        private System.Nullable<double> antallPakkseddelField;
        
        private string originalVareNummerField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public System.Nullable<int> IdBestilling {
            get {
                return this.idBestillingField;
            }
            set {
                this.idBestillingField = value;
                this.RaisePropertyChanged("IdBestilling");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public System.Nullable<int> Mottatt {
            get {
                return this.mottattField;
            }
            set {
                this.mottattField = value;
                this.RaisePropertyChanged("Mottatt");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public System.Nullable<double> Antallbruk {
            get {
                return this.antallbrukField;
            }
            set {
                this.antallbrukField = value;
                this.RaisePropertyChanged("Antallbruk");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public System.Nullable<int> Lagersted {
            get {
                return this.lagerstedField;
            }
            set {
                this.lagerstedField = value;
                this.RaisePropertyChanged("Lagersted");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public System.Nullable<double> AntallPakkseddel {
            get {
                return this.antallPakkseddelField;
            }
            set {
                this.antallPakkseddelField = value;
                this.RaisePropertyChanged("AntallPakkseddel");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string OriginalVareNummer {
            get {
                return this.originalVareNummerField;
            }
            set {
                this.originalVareNummerField = value;
                this.RaisePropertyChanged("OriginalVareNummer");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.wholesaler.example/WholesalerService")]
    public class AlternateArticleType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string articleNrField;
        
        private string articleNameField;
        
        private int currentStockField;
        
        private int salesPackageField;
        
        private string externalField;
        
        private string leadTimeField;
        
        private string deliveryDateField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ArticleNr {
            get {
                return this.articleNrField;
            }
            set {
                this.articleNrField = value;
                this.RaisePropertyChanged("ArticleNr");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string ArticleName {
            get {
                return this.articleNameField;
            }
            set {
                this.articleNameField = value;
                this.RaisePropertyChanged("ArticleName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int CurrentStock {
            get {
                return this.currentStockField;
            }
            set {
                this.currentStockField = value;
                this.RaisePropertyChanged("CurrentStock");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int SalesPackage {
            get {
                return this.salesPackageField;
            }
            set {
                this.salesPackageField = value;
                this.RaisePropertyChanged("SalesPackage");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string External {
            get {
                return this.externalField;
            }
            set {
                this.externalField = value;
                this.RaisePropertyChanged("External");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string LeadTime {
            get {
                return this.leadTimeField;
            }
            set {
                this.leadTimeField = value;
                this.RaisePropertyChanged("LeadTime");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string DeliveryDate {
            get {
                return this.deliveryDateField;
            }
            set {
                this.deliveryDateField = value;
                this.RaisePropertyChanged("DeliveryDate");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.wholesaler.example/WholesalerService")]
    public class ResponseArticleType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string wareHouseNrField;
        
        private string wareHouseNameField;
        
        private string articleNrField;
        
        private int currentStockField;
        
        private int quantityWantedField;
        
        private int quantityForDeliveryField;
        
        private int salesPackageField;
        
        private string externalField;
        
        private string leadTimeField;
        
        private string deliveryDateField;
        
        private AlternateArticleType alternateArticleField;
        
        private string unknownArticleNumberField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string WareHouseNr {
            get {
                return this.wareHouseNrField;
            }
            set {
                this.wareHouseNrField = value;
                this.RaisePropertyChanged("WareHouseNr");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string WareHouseName {
            get {
                return this.wareHouseNameField;
            }
            set {
                this.wareHouseNameField = value;
                this.RaisePropertyChanged("WareHouseName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string ArticleNr {
            get {
                return this.articleNrField;
            }
            set {
                this.articleNrField = value;
                this.RaisePropertyChanged("ArticleNr");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int CurrentStock {
            get {
                return this.currentStockField;
            }
            set {
                this.currentStockField = value;
                this.RaisePropertyChanged("CurrentStock");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public int QuantityWanted {
            get {
                return this.quantityWantedField;
            }
            set {
                this.quantityWantedField = value;
                this.RaisePropertyChanged("QuantityWanted");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public int QuantityForDelivery {
            get {
                return this.quantityForDeliveryField;
            }
            set {
                this.quantityForDeliveryField = value;
                this.RaisePropertyChanged("QuantityForDelivery");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public int SalesPackage {
            get {
                return this.salesPackageField;
            }
            set {
                this.salesPackageField = value;
                this.RaisePropertyChanged("SalesPackage");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string External {
            get {
                return this.externalField;
            }
            set {
                this.externalField = value;
                this.RaisePropertyChanged("External");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string LeadTime {
            get {
                return this.leadTimeField;
            }
            set {
                this.leadTimeField = value;
                this.RaisePropertyChanged("LeadTime");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public string DeliveryDate {
            get {
                return this.deliveryDateField;
            }
            set {
                this.deliveryDateField = value;
                this.RaisePropertyChanged("DeliveryDate");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public AlternateArticleType AlternateArticle {
            get {
                return this.alternateArticleField;
            }
            set {
                this.alternateArticleField = value;
                this.RaisePropertyChanged("AlternateArticle");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string unknownArticleNumber {
            get {
                return this.unknownArticleNumberField;
            }
            set {
                this.unknownArticleNumberField = value;
                this.RaisePropertyChanged("unknownArticleNumber");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.wholesaler.example/WholesalerService")]
    public class ArticleResponse : object, System.ComponentModel.INotifyPropertyChanged {
        
        private ResponseArticleType[] articlesField;
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Article")]
        public ResponseArticleType[] Articles {
            get {
                return this.articlesField;
            }
            set {
                this.articlesField = value;
                this.RaisePropertyChanged("Articles");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.wholesaler.example/WholesalerService")]
    public class RequestArticleType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string articleNrField;
        
        private int quantityWantedField;
        
        private bool returnAlternateField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ArticleNr {
            get {
                return this.articleNrField;
            }
            set {
                this.articleNrField = value;
                this.RaisePropertyChanged("ArticleNr");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int QuantityWanted {
            get {
                return this.quantityWantedField;
            }
            set {
                this.quantityWantedField = value;
                this.RaisePropertyChanged("QuantityWanted");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool ReturnAlternate {
            get {
                return this.returnAlternateField;
            }
            set {
                this.returnAlternateField = value;
                this.RaisePropertyChanged("ReturnAlternate");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.wholesaler.example/WholesalerService")]
    public class ArticleRequest : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string wareHouseNrField;
        
        private RequestArticleType[] articlesField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string WareHouseNr {
            get {
                return this.wareHouseNrField;
            }
            set {
                this.wareHouseNrField = value;
                this.RaisePropertyChanged("WareHouseNr");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Article")]
        public RequestArticleType[] Articles {
            get {
                return this.articlesField;
            }
            set {
                this.articlesField = value;
                this.RaisePropertyChanged("Articles");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.wholesaler.example/WholesalerService")]
    public class Grossist : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Nullable<int> iD_GrossistField;
        
        private string navnField;
        
        private string idBaksystemField;
        
        private string kategoriField;
        
        private string orgNummerField;
        
        private string ePostAdresseField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public System.Nullable<int> ID_Grossist {
            get {
                return this.iD_GrossistField;
            }
            set {
                this.iD_GrossistField = value;
                this.RaisePropertyChanged("ID_Grossist");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Navn {
            get {
                return this.navnField;
            }
            set {
                this.navnField = value;
                this.RaisePropertyChanged("Navn");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string IdBaksystem {
            get {
                return this.idBaksystemField;
            }
            set {
                this.idBaksystemField = value;
                this.RaisePropertyChanged("IdBaksystem");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string Kategori {
            get {
                return this.kategoriField;
            }
            set {
                this.kategoriField = value;
                this.RaisePropertyChanged("Kategori");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string OrgNummer {
            get {
                return this.orgNummerField;
            }
            set {
                this.orgNummerField = value;
                this.RaisePropertyChanged("OrgNummer");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string ePostAdresse {
            get {
                return this.ePostAdresseField;
            }
            set {
                this.ePostAdresseField = value;
                this.RaisePropertyChanged("ePostAdresse");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.wholesaler.example/WholesalerService")]
    public class GrossistFtp : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Nullable<int> idGrossistFTPField;
        
        private string navnField;
        
        private Grossist grossistField;
        
        private string kundeNrField;
        
        private string brukerIDField;
        
        private string passordField;
        
        private string serverIPField;
        
        private string katalogField;
        
        private System.Nullable<int> fR_FilformatField;
        
        private string katalogPakkseddelField;
        
        private string vSKundeNrField;
        
        private string vSBrukerIDField;
        
        private string vSPassordField;
        
        private string vSServerIPField;
        
        private string vSKommandoField;
        
        private System.Nullable<int> fR_Filformat_VSField;
        
        private System.Nullable<int> fR_Filformat_PakkseddelField;
        
        private System.Nullable<bool> pakkseddelTillattField;
        
        private string filprefiksField;
        
        private System.Nullable<bool> kundeNrTilProsjektField;
        
        private System.Nullable<int> kundeRefInnholdField;
        
        private System.Nullable<bool> pakkseddelMottaBestilltField;
        
        private System.Nullable<bool> bestillingVisBudbilField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public System.Nullable<int> IdGrossistFTP {
            get {
                return this.idGrossistFTPField;
            }
            set {
                this.idGrossistFTPField = value;
                this.RaisePropertyChanged("IdGrossistFTP");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Navn {
            get {
                return this.navnField;
            }
            set {
                this.navnField = value;
                this.RaisePropertyChanged("Navn");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public Grossist Grossist {
            get {
                return this.grossistField;
            }
            set {
                this.grossistField = value;
                this.RaisePropertyChanged("Grossist");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string KundeNr {
            get {
                return this.kundeNrField;
            }
            set {
                this.kundeNrField = value;
                this.RaisePropertyChanged("KundeNr");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string BrukerID {
            get {
                return this.brukerIDField;
            }
            set {
                this.brukerIDField = value;
                this.RaisePropertyChanged("BrukerID");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string Passord {
            get {
                return this.passordField;
            }
            set {
                this.passordField = value;
                this.RaisePropertyChanged("Passord");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string ServerIP {
            get {
                return this.serverIPField;
            }
            set {
                this.serverIPField = value;
                this.RaisePropertyChanged("ServerIP");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string Katalog {
            get {
                return this.katalogField;
            }
            set {
                this.katalogField = value;
                this.RaisePropertyChanged("Katalog");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=8)]
        public System.Nullable<int> FR_Filformat {
            get {
                return this.fR_FilformatField;
            }
            set {
                this.fR_FilformatField = value;
                this.RaisePropertyChanged("FR_Filformat");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public string KatalogPakkseddel {
            get {
                return this.katalogPakkseddelField;
            }
            set {
                this.katalogPakkseddelField = value;
                this.RaisePropertyChanged("KatalogPakkseddel");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public string VSKundeNr {
            get {
                return this.vSKundeNrField;
            }
            set {
                this.vSKundeNrField = value;
                this.RaisePropertyChanged("VSKundeNr");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public string VSBrukerID {
            get {
                return this.vSBrukerIDField;
            }
            set {
                this.vSBrukerIDField = value;
                this.RaisePropertyChanged("VSBrukerID");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public string VSPassord {
            get {
                return this.vSPassordField;
            }
            set {
                this.vSPassordField = value;
                this.RaisePropertyChanged("VSPassord");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public string VSServerIP {
            get {
                return this.vSServerIPField;
            }
            set {
                this.vSServerIPField = value;
                this.RaisePropertyChanged("VSServerIP");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public string VSKommando {
            get {
                return this.vSKommandoField;
            }
            set {
                this.vSKommandoField = value;
                this.RaisePropertyChanged("VSKommando");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=15)]
        public System.Nullable<int> FR_Filformat_VS {
            get {
                return this.fR_Filformat_VSField;
            }
            set {
                this.fR_Filformat_VSField = value;
                this.RaisePropertyChanged("FR_Filformat_VS");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=16)]
        public System.Nullable<int> FR_Filformat_Pakkseddel {
            get {
                return this.fR_Filformat_PakkseddelField;
            }
            set {
                this.fR_Filformat_PakkseddelField = value;
                this.RaisePropertyChanged("FR_Filformat_Pakkseddel");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=17)]
        public System.Nullable<bool> PakkseddelTillatt {
            get {
                return this.pakkseddelTillattField;
            }
            set {
                this.pakkseddelTillattField = value;
                this.RaisePropertyChanged("PakkseddelTillatt");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public string Filprefiks {
            get {
                return this.filprefiksField;
            }
            set {
                this.filprefiksField = value;
                this.RaisePropertyChanged("Filprefiks");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=19)]
        public System.Nullable<bool> KundeNrTilProsjekt {
            get {
                return this.kundeNrTilProsjektField;
            }
            set {
                this.kundeNrTilProsjektField = value;
                this.RaisePropertyChanged("KundeNrTilProsjekt");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=20)]
        public System.Nullable<int> KundeRefInnhold {
            get {
                return this.kundeRefInnholdField;
            }
            set {
                this.kundeRefInnholdField = value;
                this.RaisePropertyChanged("KundeRefInnhold");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=21)]
        public System.Nullable<bool> PakkseddelMottaBestillt {
            get {
                return this.pakkseddelMottaBestilltField;
            }
            set {
                this.pakkseddelMottaBestilltField = value;
                this.RaisePropertyChanged("PakkseddelMottaBestillt");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=22)]
        public System.Nullable<bool> BestillingVisBudbil {
            get {
                return this.bestillingVisBudbilField;
            }
            set {
                this.bestillingVisBudbilField = value;
                this.RaisePropertyChanged("BestillingVisBudbil");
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
