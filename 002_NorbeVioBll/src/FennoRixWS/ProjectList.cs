namespace NorbeVio.Bll.FennoRixWS
{
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [DebuggerStepThroughAttribute()]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://Fennorix.Handyman.Schemas")]
    public class ProjectlistReq : object, System.ComponentModel.INotifyPropertyChanged {

        private string userField;

        private string passwordField;

        private string accountNrField;

        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string user {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
                this.RaisePropertyChanged("user");
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
                this.RaisePropertyChanged("password");
            }
        }
        
        [XmlAttributeAttribute()]
        public string accountNr {
            get {
                return this.accountNrField;
            }
            set {
                this.accountNrField = value;
                this.RaisePropertyChanged("accountNr");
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

    [GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [DebuggerStepThroughAttribute()]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://Fennorix.Handyman.Schemas")]
    public class ProjectList : object, System.ComponentModel.INotifyPropertyChanged {

        private ProjectListProject[] projectField;

        private string accountNrField;

        [XmlElementAttribute("Project", Order=0)]
        public ProjectListProject[] Project {
            get {
                return this.projectField;
            }
            set {
                this.projectField = value;
                this.RaisePropertyChanged("Project");
            }
        }
        
        [XmlAttributeAttribute()]
        public string accountNr {
            get {
                return this.accountNrField;
            }
            set {
                this.accountNrField = value;
                this.RaisePropertyChanged("accountNr");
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
