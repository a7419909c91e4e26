/*
 * Wizard page where the user picks an interview type, sees its price and can enter a code that
 * changes what is offered. Typing in the code box hides the selection panel and Next until the
 * code is validated. Validation asks the service for the code's type and enables the matching
 * radio buttons; for an activation code it asks for a password and loads the header of a paid
 * interview. The price, the invoice checkbox and Next's visibility are recomputed through
 * PriceSetting_Changed and UpdateView whenever the type, the contract box or the code changes.
 * Pressing Next copies the choices, the price and any activation data onto the controller and
 * advances it.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using BravaTro.Common;
using BravaTro.Common.Service;
using BravaTro.Common.SnapIn;
using System.Web.Services.Protocols;

namespace BravaTro.RemoteClient.Interview
{
    public partial class TypePickerSnapIn : SnapInBase
    {
        /// <summary>
        /// Set true only after an activation code passes both the password and the payment checks.
        /// Any edit of the code box clears it, so bNext_Click copies activation data only for the
        /// code validated last.
        /// </summary>
        bool isActivationCode = false;
        /// <summary>
        /// Filled by the activation path of bValidateCode_Click and read in bNext_Click only while
        /// isActivationCode is true. The password is kept as typed and is hashed only when sent to
        /// the service.
        /// </summary>
        InterviewHeader activationHeader = null;
        string activationPassword = "";
        /// <summary>
        /// Counts failed validations, including wrong passwords and unpaid activation codes. It is
        /// never reset, so the fourth failure during the page's life locks the code box.
        /// </summary>
        int invalidCodeCount = 0;

        public TypePickerSnapIn()
        {
            InitializeComponent();
        }

        /// <summary>
        /// UpdateView runs first, then the price is fetched for the default Normal type with an
        /// empty code (parsed as 0), which runs UpdateView again.
        /// </summary>
        void TypePickerSnapIn_Load(object sender, EventArgs e)
        {
            UpdateView();
            PriceSetting_Changed(null, null);
        }

        #region SnapInBase Members

        public override void Activate()
        {
        }

        public override bool IsFullScreen
        {
            get { return true; }
        }

        #endregion

        public TypePickerSnapIn(RemoteInterviewController controller)
        {
        }

        void UpdateView()
        {
            // ^ binds tighter than &&, so Next shows only when exactly one type is checked and the
            // contract box is ticked; e.g. Normal checked with the contract unticked gives false.
            bNext.Visible = rbFree.Checked ^ rbNormal.Checked && cbContract.Checked;
        }

        /// <summary>
        /// Throws when neither radio button is checked, so every price lookup relies on one of them
        /// being selected.
        /// </summary>
        InterviewType GetInterviewType()
        {
            if (rbNormal.Checked)
                return InterviewType.Normal;
            else if (rbFree.Checked)
                return InterviewType.Free;
            else
                throw new NotSupportedException("Unsupported interview type");
        }

        void lContract_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://www.memory-service.example/szerzodes.doc");
        }

        void cbInvoice_Click(object sender, EventArgs e)
        {
            UpdateView();
        }

        void cbContract_Click(object sender, EventArgs e)
        {
            UpdateView();
        }

        /// <summary>
        /// Handles CheckedChanged for both radio buttons and is also called directly with nulls. It
        /// asks the service for the price of the current type and code, then shows or hides the
        /// invoice option.
        /// </summary>
        void PriceSetting_Changed(object sender, EventArgs e)
        {
            using (new WaitCursor(this))
            {
                long promotionCode;
                // TryParse leaves 0 when the text is empty or not a number, so a code like "abc"
                // is priced as no code.
                long.TryParse(tPromotionCode.Text.RemoveSeparators(), out promotionCode);

                double price = Service.GetPrice(GetInterviewType(), promotionCode);
                lPrice.Text = price.ToString() + " Ft";

                // A zero price hides the invoice box, and bNext_Click then ignores its checked
                // state because it tests Visible.
                cbInvoice.Visible = price != 0;

                UpdateView();
            }
        }

        void bBack_Click(object sender, EventArgs e)
        {
            Controller.Finish();
        }

        void bNext_Click(object sender, EventArgs e)
        {
            // The code is parsed again rather than cached, so the value used is whatever the box
            // holds now.
            long promotionCode;
            long.TryParse(tPromotionCode.Text.RemoveSeparators(), out promotionCode);

            // Activation marks the interview paid and registered, and copies its code and account
            // from the header fetched during validation.
            if (isActivationCode)
            {
                Controller.IsPaid = true;
                Controller.IsInvoiceRequired = false;
                Controller.IsRegistered = true;
                Controller.InterviewCode = activationHeader.InterviewCode;
                Controller.User.Email = activationHeader.Email;
                Controller.User.Password = activationPassword;
            }

            // Invoice stays required if it was already set; otherwise it comes from the box, but
            // only while the box is visible. For an activation code the line above forced false,
            // so only the box decides.
            Controller.IsInvoiceRequired = Controller.IsInvoiceRequired || (cbInvoice.Visible && cbInvoice.Checked);
            Controller.InterviewType = GetInterviewType().ToString();
            Controller.PromotionCode = promotionCode;
            Controller.Price = Service.GetPrice(GetInterviewType(), promotionCode);

            // A free result overrides any invoice request: e.g. a price of 0 with the box ticked
            // still ends as false.
            if (Controller.Price == 0)
                Controller.IsInvoiceRequired = false;
            if (rbFree.Checked)
                Controller.Questions = Constants.FreeQuestions;

            Controller.Next();
        }

        void tPromotionCode_TextChanged(object sender, EventArgs e)
        {
            // An empty box restores the plain type choice: the selection panel is shown, both
            // types are enabled and the price is recomputed for code 0.
            if (tPromotionCode.Text == "")
            {
                pSelection.Show();
                isActivationCode = false;
                lPromotionType.Hide();
                lInvalidPromotionCode.Hide();
                rbFree.Enabled = true;
                rbNormal.Enabled = true;
                PriceSetting_Changed(null, null);
                UpdateView();
            }
            else
            {
                // Any other edit voids a previous validation and hides Next until the validate
                // button is pressed again.
                isActivationCode = false;
                bValidateCode.Show();
                pSelection.Hide();
                lPromotionType.Hide();
                lInvalidPromotionCode.Hide();
                bNext.Hide();
            }
        }

        void bValidateCode_Click(object sender, EventArgs e)
        {
            // The old cursor is restored in finally, so early returns and rethrown exceptions also
            // put it back.
            Cursor oldCursor = Cursor;

            try
            {
                Cursor = Cursors.WaitCursor;

                long promotionCode;
                long.TryParse(tPromotionCode.Text.RemoveSeparators(), out promotionCode);

                CodeType codeType = Service.GetCodeType(promotionCode);
                switch (codeType)
                {
                    // This code allows only Normal: Free is disabled and Normal is forced on
                    // before the price is recomputed with the code.
                    case CodeType.EgyszerűKedvezményKeretében:
                        rbFree.Enabled = false;
                        rbNormal.Enabled = true;
                        rbNormal.Checked = true;

                        lPromotionType.Text = "Kedvezményes normál interjú";
                        lPromotionType.Visible = true; 
                        bValidateCode.Hide();
                        pSelection.Show();
                        PriceSetting_Changed(null, null);

                        // Mirrors UpdateView's contract rule, since the code edit had hidden Next.
                        if (cbContract.Checked)
                            bNext.Show();
                        break;
                    // Same as the case above, with Free as the only allowed type.
                    case CodeType.ÁtalányKeretében:
                        rbNormal.Enabled = false;
                        rbFree.Enabled = true;
                        rbFree.Checked = true;

                        lPromotionType.Text = "Kedvezményes kötetlen interjú";
                        lPromotionType.Visible = true; 
                        bValidateCode.Hide();
                        pSelection.Show();
                        PriceSetting_Changed(null, null);

                        if (cbContract.Checked)
                            bNext.Show();
                        break;
                    // Both types stay allowed and the current choice is kept; only the price
                    // changes with the code.
                    case CodeType.Kedvezmény:
                        rbNormal.Enabled = true;
                        rbFree.Enabled = true;

                        lPromotionType.Text = "Kedvezményes interjú";
                        lPromotionType.Visible = true; 
                        bValidateCode.Hide();
                        pSelection.Show();
                        PriceSetting_Changed(null, null);

                        if (cbContract.Checked)
                            bNext.Show();
                        break;
                    case CodeType.Aktiválási:
                        InputDialog dlg = new InputDialog("Kérem adja meg a jelszavát!", true);

                        // Cancelling the password dialog leaves the validate button visible and
                        // does not count as a failed attempt.
                        if (DialogResult.OK != dlg.ShowDialog()) return;

                        activationPassword = dlg.Text;

                        try
                        {
                            // Only the password hash is sent. A password mismatch reported through
                            // SoapException is handled as an invalid code; any other fault
                            // propagates to the caller.
                            activationHeader = Service.GetInterviewHeaderByPaymentCode(promotionCode, EncryptionHelper.GetPasswordHash(activationPassword));
                        }
                        catch (SoapException ex)
                        {
                            ErrorCode error = ExceptionHelper.GetErrorCode(ex);
                            if (ErrorCode.UserPasswordMismatch == error)
                            {
                                MessageBox.Show("Érvénytelen jelszó");
                                goto case CodeType.Invalid;
                            }
                            else
                            {
                                throw;
                            }
                        }

                        // A header alone is not enough: the payment must also be confirmed,
                        // otherwise this too counts as a failed attempt.
                        if (!Service.ConfirmPayment(activationHeader.InterviewCode, EncryptionHelper.GetPasswordHash(activationPassword), PaymentType.Req))
                        {
                            MessageBox.Show("Az interjú még nincs kifizetve");
                            goto case CodeType.Invalid;
                        }

                        // The selection panel stays hidden here. The radio buttons are set from
                        // the paid interview so that GetInterviewType matches it, and Next shows
                        // without the contract check.
                        rbFree.Checked = (activationHeader.InterviewType == InterviewType.Free);
                        rbNormal.Checked = (activationHeader.InterviewType == InterviewType.Normal);

                        lPromotionType.Text = "Fizetett interjú";
                        lPromotionType.Visible = true; 
                        isActivationCode = true;
                        bValidateCode.Hide();
                        bNext.Show();
                        break;
                    case CodeType.Invalid:

                        invalidCodeCount++;
                        bValidateCode.Hide();
                        lInvalidPromotionCode.Show();     

                        // On exactly the fourth failure the code is cleared, which fires
                        // TextChanged and restores the normal type selection. The box is then
                        // hidden, so no further codes can be tried.
                        if (invalidCodeCount == 4)
                        {
                            MessageBox.Show("Túl sok hibás próbálkozás. A kedvezménykód letiltva");

                            tPromotionCode.Text = "";
                            tPromotionCode.Hide();
                            bValidateCode.Hide();
                        }
                        break;

                    default:
                        throw new NotSupportedException("Invalid CodeType");
                }

            }
            finally
            {
                Cursor = oldCursor;
            }
        }
    }
}
