namespace BravaTro.Common.Service {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum CodeType {
        
        /// <remarks/>
        Invalid,
        
        /// <remarks/>
        Kedvezmény,
        
        /// <remarks/>
        EgyszerűKedvezményKeretében,
        
        /// <remarks/>
        ÁtalányKeretében,
        
        /// <remarks/>
        Aktiválási
    }
}
