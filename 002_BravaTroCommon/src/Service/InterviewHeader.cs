namespace BravaTro.Common.Service {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class InterviewHeader {
        
        private long interviewCodeField;
        
        private string emailField;
        
        private InterviewType interviewTypeField;
        
        /// <remarks/>
        public long InterviewCode {
            get {
                return this.interviewCodeField;
            }
            set {
                this.interviewCodeField = value;
            }
        }
        
        /// <remarks/>
        public string Email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }
        
        /// <remarks/>
        public InterviewType InterviewType {
            get {
                return this.interviewTypeField;
            }
            set {
                this.interviewTypeField = value;
            }
        }
    }
}
