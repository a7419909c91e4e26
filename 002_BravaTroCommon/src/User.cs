/*
 * Holds a customer's account and invoice data in a form XmlSerializer can write and read. The
 * password hash is left out of the XML and is recomputed from Password whenever Password is
 * assigned, including during deserialization.
 */
using System;

namespace BravaTro.Common
{
    [Serializable]
    public class User
    {
        #region Keys

        public string Password
        {
            get { return password; }
            set
            {
                // A null password becomes "", so the hash is always computed from a string.
                if (value == null) value = "";
                password = value;
                PasswordHash = EncryptionHelper.GetPasswordHash(password);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string PasswordHash { get; private set; }

        public string Email { get; set; }
        public bool NeedsInvoice { get; set; }

        public DateTime Recorded { get; set; }
        public DateTime Archived { get; set; }
        public DateTime Expires { get; set; }
        public DateTime Uploaded { get; set; }
        public DateTime Downloaded { get; set; }

        public InvoiceAdress InvoiceAdress { get; set; }
        public Adress InvoicePostalAdress { get; set; }

        #endregion

        public User()
        {
            // The field initializer has already run, so this hashes the empty password until
            // Password is set.
            PasswordHash = EncryptionHelper.GetPasswordHash(password);
            InvoiceAdress = new InvoiceAdress();
            InvoicePostalAdress = new InvoiceAdress();
        }

        private string password = "";
    }
}
