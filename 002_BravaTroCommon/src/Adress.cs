using System;
using System.Xml.Serialization;

namespace BravaTro.Common
{
    /// <summary>
    /// A postal address. XmlInclude lets an Adress-typed property hold an InvoiceAdress.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(InvoiceAdress))]
    public class Adress
    {
        public string Name { get; set; }
        public string Country { get; set; }
        public string City { get; set; }
        public string Street { get; set; }
        public string PostalCode { get; set; }
    }
}
