namespace BravaTro.Common.Service {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum PaymentType {
        
        /// <remarks/>
        Phone,
        
        /// <remarks/>
        BankTransfer,
        
        /// <remarks/>
        ByCard,
        
        /// <remarks/>
        Hack,
        
        /// <remarks/>
        Req
    }
}
