namespace NorbeVio.Bll.HandymanXmlWS {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/WholesalerService")]
    public class Instillinger : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string klientIDField;
        
        private string firmaNavnField;
        
        private string orgNummerField;
        
        private string installasjonsGUIDField;
        
        private string avdAdresse1Field;
        
        private string avdGateNummerField;
        
        private string avdAdresse2Field;
        
        private string avdPostnrField;
        
        private string avdPoststedField;
        
        private string ansattGUIDField;
        
        private string ansattNavnField;
        
        private string languageCodeField;
        
        private string ansattAvdNavn;
        
        private string ansattTlf;
        
        private string ansattEmail;
        
        private string languageCode2;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string KlientID {
            get {
                return this.klientIDField;
            }
            set {
                this.klientIDField = value;
                this.RaisePropertyChanged("KlientID");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string FirmaNavn {
            get {
                return this.firmaNavnField;
            }
            set {
                this.firmaNavnField = value;
                this.RaisePropertyChanged("FirmaNavn");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string OrgNummer {
            get {
                return this.orgNummerField;
            }
            set {
                this.orgNummerField = value;
                this.RaisePropertyChanged("OrgNummer");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string InstallasjonsGUID {
            get {
                return this.installasjonsGUIDField;
            }
            set {
                this.installasjonsGUIDField = value;
                this.RaisePropertyChanged("InstallasjonsGUID");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string AvdAdresse1 {
            get {
                return this.avdAdresse1Field;
            }
            set {
                this.avdAdresse1Field = value;
                this.RaisePropertyChanged("AvdAdresse1");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string AvdGateNummer {
            get {
                return this.avdGateNummerField;
            }
            set {
                this.avdGateNummerField = value;
                this.RaisePropertyChanged("AvdGateNummer");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string AvdAdresse2 {
            get {
                return this.avdAdresse2Field;
            }
            set {
                this.avdAdresse2Field = value;
                this.RaisePropertyChanged("AvdAdresse2");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string AvdPostnr {
            get {
                return this.avdPostnrField;
            }
            set {
                this.avdPostnrField = value;
                this.RaisePropertyChanged("AvdPostnr");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string AvdPoststed {
            get {
                return this.avdPoststedField;
            }
            set {
                this.avdPoststedField = value;
                this.RaisePropertyChanged("AvdPoststed");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public string AnsattGUID {
            get {
                return this.ansattGUIDField;
            }
            set {
                this.ansattGUIDField = value;
                this.RaisePropertyChanged("AnsattGUID");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public string AnsattNavn {
            get {
                return this.ansattNavnField;
            }
            set {
                this.ansattNavnField = value;
                this.RaisePropertyChanged("AnsattNavn");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public string LanguageCode {
            get {
                return this.languageCodeField;
            }
            set {
                this.languageCodeField = value;
                this.RaisePropertyChanged("LanguageCode");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public string AnsattAvdNavn {
            get {
                return this.ansattAvdNavn;
            }
            set {
                this.ansattAvdNavn = value;
                this.RaisePropertyChanged("AnsattAvdNavn");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public string AnsattTlf {
            get {
                return this.ansattTlf;
            }
            set {
                this.ansattTlf = value;
                this.RaisePropertyChanged("AnsattTlf");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public string AnsattEmail {
            get {
                return this.ansattEmail;
            }
            set {
                this.ansattEmail = value;
                this.RaisePropertyChanged("AnsattEmail");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public string LanguageCode2 {
            get {
                return this.languageCode2;
            }
            set {
                this.languageCode2 = value;
                this.RaisePropertyChanged("LanguageCode2");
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
