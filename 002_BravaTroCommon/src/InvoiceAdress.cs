using System;

namespace BravaTro.Common
{
    /// <summary>
    /// The address on the invoice, with the VAT number.
    /// </summary>
    [Serializable]
    public class InvoiceAdress : Adress
    {
        public string Vat { get; set; }
    }
}
