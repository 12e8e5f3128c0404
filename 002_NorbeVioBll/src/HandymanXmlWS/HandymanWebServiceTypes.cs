namespace NorbeVio.Bll.HandymanXmlWS {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BestillingVare))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.wholesaler.example/WholesalerService")]
    public class Mottak : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string vareNummerField;
        
        private string beskrivelseField;
        
        private string enhetField;
        
        private System.Nullable<double> prisField;
        
        private System.Nullable<double> mVASatsField;
        
        private System.Nullable<double> antallField;
        
        private System.Nullable<double> restAntallField;
        
        private System.Nullable<double> bestillingsEnhetField;
        
        private string vareNummer2Field;
        
        private string vareGruppeField;
        
        private System.Nullable<double> kostPrisField;
        
        private string uRLField;
        
        private System.Nullable<int> linjeNummerField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string VareNummer {
            get {
                return this.vareNummerField;
            }
            set {
                this.vareNummerField = value;
                this.RaisePropertyChanged("VareNummer");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Beskrivelse {
            get {
                return this.beskrivelseField;
            }
            set {
                this.beskrivelseField = value;
                this.RaisePropertyChanged("Beskrivelse");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string Enhet {
            get {
                return this.enhetField;
            }
            set {
                this.enhetField = value;
                this.RaisePropertyChanged("Enhet");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public System.Nullable<double> Pris {
            get {
                return this.prisField;
            }
            set {
                this.prisField = value;
                this.RaisePropertyChanged("Pris");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public System.Nullable<double> MVASats {
            get {
                return this.mVASatsField;
            }
            set {
                this.mVASatsField = value;
                this.RaisePropertyChanged("MVASats");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public System.Nullable<double> Antall {
            get {
                return this.antallField;
            }
            set {
                this.antallField = value;
                this.RaisePropertyChanged("Antall");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=6)]
        public System.Nullable<double> RestAntall {
            get {
                return this.restAntallField;
            }
            set {
                this.restAntallField = value;
                this.RaisePropertyChanged("RestAntall");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=7)]
        public System.Nullable<double> BestillingsEnhet {
            get {
                return this.bestillingsEnhetField;
            }
            set {
                this.bestillingsEnhetField = value;
                this.RaisePropertyChanged("BestillingsEnhet");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string VareNummer2 {
            get {
                return this.vareNummer2Field;
            }
            set {
                this.vareNummer2Field = value;
                this.RaisePropertyChanged("VareNummer2");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public string VareGruppe {
            get {
                return this.vareGruppeField;
            }
            set {
                this.vareGruppeField = value;
                this.RaisePropertyChanged("VareGruppe");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=10)]
        public System.Nullable<double> KostPris {
            get {
                return this.kostPrisField;
            }
            set {
                this.kostPrisField = value;
                this.RaisePropertyChanged("KostPris");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public string URL {
            get {
                return this.uRLField;
            }
            set {
                this.uRLField = value;
                this.RaisePropertyChanged("URL");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=12)]
        public System.Nullable<int> LinjeNummer {
            get {
                return this.linjeNummerField;
            }
            set {
                this.linjeNummerField = value;
                this.RaisePropertyChanged("LinjeNummer");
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
    public class Pakkseddel : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Nullable<System.DateTime> datoField;
        
        private string ordreNrField;
        
        private string lagerNrField;
        
        private string grossistIDField;
        
        private string grossistReferanseField;
        
        private Mottak[] mottakListField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public System.Nullable<System.DateTime> Dato {
            get {
                return this.datoField;
            }
            set {
                this.datoField = value;
                this.RaisePropertyChanged("Dato");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string OrdreNr {
            get {
                return this.ordreNrField;
            }
            set {
                this.ordreNrField = value;
                this.RaisePropertyChanged("OrdreNr");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string LagerNr {
            get {
                return this.lagerNrField;
            }
            set {
                this.lagerNrField = value;
                this.RaisePropertyChanged("LagerNr");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string GrossistID {
            get {
                return this.grossistIDField;
            }
            set {
                this.grossistIDField = value;
                this.RaisePropertyChanged("GrossistID");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string GrossistReferanse {
            get {
                return this.grossistReferanseField;
            }
            set {
                this.grossistReferanseField = value;
                this.RaisePropertyChanged("GrossistReferanse");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=5)]
        public Mottak[] MottakList {
            get {
                return this.mottakListField;
            }
            set {
                this.mottakListField = value;
                this.RaisePropertyChanged("MottakList");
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
    public class GrossistLager : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Nullable<int> idGrossistLagerField;
        
        private System.Nullable<int> fR_GrossistField;
        
        private string idBaksystemField;
        
        private string idFraGrossistField;
        
        private System.Nullable<int> lagerTypeField;
        
        private string navnField;
        
        private string adresse1Field;
        
        private string gatenummerField;
        
        private string adresse2Field;
        
        private string postNummerField;
        
        private string postStedField;
        
        private string kundeNrField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public System.Nullable<int> IdGrossistLager {
            get {
                return this.idGrossistLagerField;
            }
            set {
                this.idGrossistLagerField = value;
                this.RaisePropertyChanged("IdGrossistLager");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public System.Nullable<int> FR_Grossist {
            get {
                return this.fR_GrossistField;
            }
            set {
                this.fR_GrossistField = value;
                this.RaisePropertyChanged("FR_Grossist");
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
        public string IdFraGrossist {
            get {
                return this.idFraGrossistField;
            }
            set {
                this.idFraGrossistField = value;
                this.RaisePropertyChanged("IdFraGrossist");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public System.Nullable<int> LagerType {
            get {
                return this.lagerTypeField;
            }
            set {
                this.lagerTypeField = value;
                this.RaisePropertyChanged("LagerType");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string Navn {
            get {
                return this.navnField;
            }
            set {
                this.navnField = value;
                this.RaisePropertyChanged("Navn");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string Adresse1 {
            get {
                return this.adresse1Field;
            }
            set {
                this.adresse1Field = value;
                this.RaisePropertyChanged("Adresse1");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string Gatenummer {
            get {
                return this.gatenummerField;
            }
            set {
                this.gatenummerField = value;
                this.RaisePropertyChanged("Gatenummer");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string Adresse2 {
            get {
                return this.adresse2Field;
            }
            set {
                this.adresse2Field = value;
                this.RaisePropertyChanged("Adresse2");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public string PostNummer {
            get {
                return this.postNummerField;
            }
            set {
                this.postNummerField = value;
                this.RaisePropertyChanged("PostNummer");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public string PostSted {
            get {
                return this.postStedField;
            }
            set {
                this.postStedField = value;
                this.RaisePropertyChanged("PostSted");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public string KundeNr {
            get {
                return this.kundeNrField;
            }
            set {
                this.kundeNrField = value;
                this.RaisePropertyChanged("KundeNr");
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
    public class Grossistprosjekt : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Nullable<int> idGrossistProsjektField;
        
        private System.Nullable<int> fR_GrossistField;
        
        private string idBaksystemField;
        
        private string idFraGrossistField;
        
        private string navnField;
        
        private System.Nullable<bool> hovedavtaleField;
        
        private string kundeNrField;
        
        private string adresse1Field;
        
        private string gatenummerField;
        
        private string adresse2Field;
        
        private string postNummerField;
        
        private string postStedField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public System.Nullable<int> IdGrossistProsjekt {
            get {
                return this.idGrossistProsjektField;
            }
            set {
                this.idGrossistProsjektField = value;
                this.RaisePropertyChanged("IdGrossistProsjekt");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public System.Nullable<int> FR_Grossist {
            get {
                return this.fR_GrossistField;
            }
            set {
                this.fR_GrossistField = value;
                this.RaisePropertyChanged("FR_Grossist");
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
        public string IdFraGrossist {
            get {
                return this.idFraGrossistField;
            }
            set {
                this.idFraGrossistField = value;
                this.RaisePropertyChanged("IdFraGrossist");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string Navn {
            get {
                return this.navnField;
            }
            set {
                this.navnField = value;
                this.RaisePropertyChanged("Navn");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public System.Nullable<bool> Hovedavtale {
            get {
                return this.hovedavtaleField;
            }
            set {
                this.hovedavtaleField = value;
                this.RaisePropertyChanged("Hovedavtale");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string KundeNr {
            get {
                return this.kundeNrField;
            }
            set {
                this.kundeNrField = value;
                this.RaisePropertyChanged("KundeNr");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string Adresse1 {
            get {
                return this.adresse1Field;
            }
            set {
                this.adresse1Field = value;
                this.RaisePropertyChanged("Adresse1");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string Gatenummer {
            get {
                return this.gatenummerField;
            }
            set {
                this.gatenummerField = value;
                this.RaisePropertyChanged("Gatenummer");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public string Adresse2 {
            get {
                return this.adresse2Field;
            }
            set {
                this.adresse2Field = value;
                this.RaisePropertyChanged("Adresse2");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public string PostNummer {
            get {
                return this.postNummerField;
            }
            set {
                this.postNummerField = value;
                this.RaisePropertyChanged("PostNummer");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public string PostSted {
            get {
                return this.postStedField;
            }
            set {
                this.postStedField = value;
                this.RaisePropertyChanged("PostSted");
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
    public class WarehousesResponseType : object, System.ComponentModel.INotifyPropertyChanged {
        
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
    public class ProjectListType : object, System.ComponentModel.INotifyPropertyChanged {
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
