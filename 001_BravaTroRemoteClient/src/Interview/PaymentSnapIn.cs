/*
 * A full-screen payment step: on activation it registers the interview with the service from the
 * user's invoice data and, unless the price is zero, fetches a payment code and fills placeholders
 * in the instruction labels. Five stacked panels act as pages, and ShowPage makes one of them
 * visible at a time. The card, transfer and phone pages each ask the service to confirm payment.
 * Success advances the Controller; failure shows the error page and records in errorReturnPanel
 * which page to go back to. A transfer activation code can instead attach the session to an
 * existing interview, replacing the Controller's codes, email, type and question set before
 * confirming.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using BravaTro.Common;
using BravaTro.Common.Service;
namespace BravaTro.RemoteClient.Interview
{
    /// <summary>
    /// The Payment Snap
    /// </summary>
    public partial class PaymentSnapIn : Common.SnapIn.SnapInBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentSnapIn"/> class.
        /// </summary>
        public PaymentSnapIn()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Implements SnapInBase.Activate
        /// </summary>
        public override void Activate()
        {
            // Each activation calls CreateInterview again and overwrites Controller.InterviewCode
            // with the new result.
            InitCodes();
        }

        /// <summary>
        /// Creates the InterviewCode &amp; PaymentCode.
        /// </summary>
        private void InitCodes()
        {
            // Enum.Parse throws ArgumentException if Controller.InterviewType does not name an
            // InterviewType member. The returned code is used by every later service call on this
            // page.
            Controller.InterviewCode = Service.CreateInterview(
                                    Controller.User.Email
                                    , Controller.User.PasswordHash
                                    , Controller.User.NeedsInvoice
                                    , Controller.User.InvoiceAdress.Name, Controller.User.InvoiceAdress.Country, Controller.User.InvoiceAdress.City, Controller.User.InvoiceAdress.Street, Controller.User.InvoiceAdress.PostalCode, Controller.User.InvoiceAdress.Vat
                                    , Controller.User.InvoicePostalAdress.Name, Controller.User.InvoicePostalAdress.Country, Controller.User.InvoicePostalAdress.City, Controller.User.InvoicePostalAdress.Street, Controller.User.InvoicePostalAdress.PostalCode
                                    , Controller.PromotionCode
                                    , Controller.Price
                                    , (InterviewType)Enum.Parse(typeof(InterviewType), Controller.InterviewType)
                                    );

            // A zero price skips payment entirely: no payment code is fetched and the labels are
            // never filled.
            if (Controller.Price == 0)
                Controller.Next();
            else
            {
                // The payment code must exist before SetVariables, because the labels substitute
                // both codes.
                Controller.PaymentCode = Service.GetNewPaymentCode(Controller.InterviewCode, Controller.User.PasswordHash);
                SetVariables();
            }
        }

        private void PaymentSnapIn_Load(object sender, EventArgs e)
        {
            // The designer gives the panels scattered positions and sizes; filling makes each page
            // cover the whole control, so visibility alone decides what is shown.
            pPaymentType.Dock = DockStyle.Fill;
            pCard.Dock = DockStyle.Fill;
            pTransfer.Dock = DockStyle.Fill;
            pPhone.Dock = DockStyle.Fill;
            pError.Dock = DockStyle.Fill;

            ShowPage(pPaymentType);
        }

        private void SetVariables()
        {
            SetVariables(lPhone);
            SetVariables(lCard);
            SetVariables(lTransfer);
            SetVariables(lImportant);
            SetVariables(lError);
        }

        /// <summary>
        /// Can run more than once for the same label, for example after a transfer code links
        /// another interview.
        /// </summary>
        private void SetVariables(Label label)
        {
            // On the first call the template text is stored in Tag. Later calls restore the
            // template from Tag, so the placeholders can be substituted again with new values
            // instead of being lost after the first replacement.
            if (label.Tag == null)
                label.Tag = label.Text;
            else
                label.Text = (string)label.Tag;

            // Both codes are formatted with StringHelper.InsertSeparators using group size 4 and
            // "-". Price uses the default, culture-dependent ToString.
            label.Text = label.Text.Replace("{InterviewCode}", StringHelper.InsertSeparators(Controller.InterviewCode.ToString(), 4, "-"))
                                            .Replace("{PaymentCode}", StringHelper.InsertSeparators(Controller.PaymentCode.ToString(), 4, "-"))
                                            .Replace("{Price}", Controller.Price.ToString());
        }

        /// <summary>
        /// Only the panel passed in stays visible. Passing a panel outside these five hides all of
        /// them.
        /// </summary>
        private void ShowPage(Panel page)
        {
            pPaymentType.Visible = (page == pPaymentType);
            pCard.Visible = (page == pCard);
            pTransfer.Visible = (page == pTransfer);
            pPhone.Visible = (page == pPhone);
            pError.Visible = (page == pError);
        }

        public override bool IsFullScreen { get { return true; } }

        #region Actions

        /// <summary>
        /// Only shows a notice. The designer also starts bPhone hidden.
        /// </summary>
        private void bPhone_Click(object sender, EventArgs e)
        {
            MessageBox.Show("A mobilfizetés egyelőre nem elérhető.\r\n\r\n" +
                            "Megértését és türelmét köszönjük.");
        }

        private void bCard_Click(object sender, EventArgs e)
        {
            ShowPage(pCard);
        }

        private void bTransfer_Click(object sender, EventArgs e)
        {
            ShowPage(pTransfer);
        }



        private void bPhoneNext_Click(object sender, EventArgs e)
        {
            if (Service.ConfirmPayment(Controller.InterviewCode, Controller.User.PasswordHash, PaymentType.Phone))
            {
                Controller.Next();
            }
            else
            {
                // errorReturnPanel must be set before showing pError, because bErrorNext_Click
                // returns to it.
                errorReturnPanel = pPhone;
                lErrorMessage.Text = "Kérem, ellenőrizze, hogy megkapta-e a '...' szövegű megerősítő SMS-t!";
                ShowPage(pError);
            }
        }

        private void bTransferNext_Click(object sender, EventArgs e)
        {
            long paymentCode = 0;
            InterviewHeader linkedInterviewHeader = null;
            // Separators are stripped before parsing. Empty, non-numeric or zero input leaves
            // paymentCode at 0, which skips linking.
            if (!long.TryParse(StringHelper.RemoveSeparators(tTransferActivation.Text), out paymentCode))
                paymentCode = 0;
            if (paymentCode != 0)
            {
                try
                {
                    linkedInterviewHeader = Service.GetInterviewHeaderByPaymentCode(paymentCode, Controller.User.PasswordHash);
                }
                catch (System.Web.Services.Protocols.SoapException ex)
                {
                    // Only InterviewIdWrong is treated as an unknown code. Any other SOAP error
                    // propagates to the caller.
                    ErrorCode code = ExceptionHelper.GetErrorCode(ex);
                    if (ErrorCode.InterviewIdWrong == code)
                        linkedInterviewHeader = null;
                    else
                        throw;
                }
                if (linkedInterviewHeader != null)
                {
                    // The Controller fields are overwritten before the type switch, so an
                    // unsupported type throws after they have already changed.
                    Controller.InterviewCode = linkedInterviewHeader.InterviewCode;
                    Controller.PaymentCode = paymentCode;
                    Controller.User.Email = linkedInterviewHeader.Email;
                    Controller.InterviewType = linkedInterviewHeader.InterviewType.ToString();
                    switch (linkedInterviewHeader.InterviewType)
                    {
                        case InterviewType.Prepare:
                        case InterviewType.Normal:
                            Controller.Questions = Constants.NormalQuestions;
                            break;
                        case InterviewType.Interview:
                        case InterviewType.Free:
                            Controller.Questions = Constants.FreeQuestions;
                            break;
                        default:
                            throw new NotSupportedException("Unsupported InterviewType" + linkedInterviewHeader.InterviewType);
                    }
                    // Re-renders the labels from their saved templates with the linked codes.
                    SetVariables();
                }
            }

            // Confirmation runs whether or not a code was linked, using whichever InterviewCode is
            // current.
            if (Service.ConfirmPayment(Controller.InterviewCode, Controller.User.PasswordHash, PaymentType.BankTransfer))
                Controller.Next();
            else
            {
                errorReturnPanel = pTransfer;
                lErrorMessage.Text = "Kérem, ellenőrizze, hogy helyes-e a megadott aktiváló kód!";
                ShowPage(pError);
            }
        }

        private void bTransferFinish_Click(object sender, EventArgs e)
        {
            Controller.Finish();
        }

        private void bCardPay_Click(object sender, EventArgs e)
        {
            // Each click fetches a fresh payment code before building the URL. Process.Start opens
            // the URL with the shell's default handler.
            Controller.PaymentCode = Service.GetNewPaymentCode(Controller.InterviewCode, Controller.User.PasswordHash);
            Process.Start(Service.GetPaymentUrl(Controller.PaymentCode, PaymentType.ByCard, Controller.InterviewCode, Controller.User.PasswordHash));
        }

        private void bCardNext_Click(object sender, EventArgs e)
        {
            // bCardPay_Click is expected to have opened the payment page first. This only asks the
            // service whether a card payment was recorded.
            if (Service.ConfirmPayment(Controller.InterviewCode, Controller.User.PasswordHash, PaymentType.ByCard))
                Controller.Next();
            else
            {
                errorReturnPanel = pCard;
                lErrorMessage.Text = "Kérem, ellenőrizze, hogy megkapta-e a banktól a fizetést megerősítő emailt.";
                ShowPage(pError);
            }
        }

        private void bErrorNext_Click(object sender, EventArgs e)
        {
            // Returns to the page whose confirmation failed.
            ShowPage(errorReturnPanel);
        }

        private void bErrorPaymentType_Click(object sender, EventArgs e)
        {
            ShowPage(pPaymentType);
        }

        private void bErrorExit_Click(object sender, EventArgs e)
        {
            // Leaves the wizard without confirming payment, the same as bTransferFinish_Click.
            Controller.Finish();
        }

        private void lPayHack_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(Service.GetPaymentUrl(Controller.PaymentCode, PaymentType.Hack, Controller.InterviewCode, Controller.User.PasswordHash));
        }

        #endregion
    }
}
