using System;
using System.Windows.Forms;
using BravaTro.Common;
using BravaTro.Common.SnapIn;

namespace BravaTro.RemoteClient.Interview
{
    /// <summary>
    /// Asks a user who is not registered yet for the e-mail address and, when an invoice is
    /// required, for the invoice's data; the payment page sends them with the new interview.
    /// </summary>
    public partial class RegistrationSnapIn : SnapInBase
    {
        public RegistrationSnapIn()
        {
            InitializeComponent();
        }

        public override void Activate()
        {
            pInvoice.Visible = Controller.IsInvoiceRequired;
            UpdateView();
        }

        public override bool IsFullScreen
        {
            get { return true; }
        }

        /// <summary>
        /// Next is shown only when the e-mail is given and, with an invoice, the invoice's address
        /// and the postal address (unless it is the same) are filled; the VAT number may be empty.
        /// </summary>
        void UpdateView()
        {
            bool filled = IsFilled(tEmail);
            if (Controller.IsInvoiceRequired)
                filled = filled && IsFilled(tInvoiceName, tInvoiceCountry, tInvoiceCity, tInvoiceStreet, tInvoicePostalCode)
                    && (cbSameAdress.Checked || IsFilled(tPostalName, tPostalCountry, tPostalCity, tPostalStreet, tPostalPostalCode));
            bNext.Visible = filled;
        }

        static bool IsFilled(params TextBox[] boxes)
        {
            foreach (TextBox box in boxes)
                if (box.Text.Trim() == "")
                    return false;
            return true;
        }

        static void SetAdress(Adress adress, TextBox name, TextBox country, TextBox city, TextBox street, TextBox postalCode)
        {
            adress.Name = name.Text.Trim();
            adress.Country = country.Text.Trim();
            adress.City = city.Text.Trim();
            adress.Street = street.Text.Trim();
            adress.PostalCode = postalCode.Text.Trim();
        }

        void Field_Changed(object sender, EventArgs e)
        {
            UpdateView();
        }

        void cbSameAdress_CheckedChanged(object sender, EventArgs e)
        {
            pPostal.Enabled = !cbSameAdress.Checked;
            UpdateView();
        }

        void bBack_Click(object sender, EventArgs e)
        {
            Controller.Finish();
        }

        void bNext_Click(object sender, EventArgs e)
        {
            User user = Controller.User;
            user.Email = tEmail.Text.Trim();
            if (Controller.IsInvoiceRequired)
            {
                SetAdress(user.InvoiceAdress, tInvoiceName, tInvoiceCountry, tInvoiceCity, tInvoiceStreet, tInvoicePostalCode);
                user.InvoiceAdress.Vat = tInvoiceVat.Text.Trim();
                if (cbSameAdress.Checked)
                    SetAdress(user.InvoicePostalAdress, tInvoiceName, tInvoiceCountry, tInvoiceCity, tInvoiceStreet, tInvoicePostalCode);
                else
                    SetAdress(user.InvoicePostalAdress, tPostalName, tPostalCountry, tPostalCity, tPostalStreet, tPostalPostalCode);
            }
            Controller.IsRegistered = true;
            Controller.Next();
        }
    }
}
