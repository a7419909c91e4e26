/*
 * Drives the remote-interview scenario's snap-ins through their private controls, reached by
 * reflection. Run loads a four-step scenario into a Host that is both the display and the control
 * form and shows one snap-in at a time. It then gives the test the host, the controller and a
 * Dialogs that records message-box texts. F, Click, Visible and Text reach named private fields
 * and raise Click as a user would, and Code, ToRegistration, ToPayment and Fill chain these into
 * the steps before each page. The tests check prices and code kinds, registration data, payment
 * choices, the files and PDFs written at finish and print, and a free run through the real
 * InterviewHost.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using BravaTro.Common;
using BravaTro.Common.Properties;
using BravaTro.Common.Service;
using BravaTro.Common.SnapIn;
using BravaTro.RemoteClient.Interview;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The type picker, the registration page, the payment page and the controller, run as a scenario against the service
    /// stand-in, on a display that shows each snap-in at once the way InterviewHost does.
    /// </summary>
    public class SnapInTests
    {
        /// <summary>
        /// The registration step is skipped once IsRegistered holds, and the payment step once
        /// IsPaid holds. An activation code or a zero price can therefore move the picker straight
        /// to the final Play step, which shows as a TextSnapIn in the assertions.
        /// </summary>
        const string Xml = @"<Scenario name='t' codebehind='BravaTro.RemoteClient.Interview.RemoteInterviewController'>
  <SnapIn codebehind='BravaTro.RemoteClient.Interview.TypePickerSnapIn'/>
  <SnapIn codebehind='BravaTro.RemoteClient.Interview.RegistrationSnapIn' condition='!IsRegistered'/>
  <SnapIn codebehind='BravaTro.RemoteClient.Interview.PaymentSnapIn' condition='!IsPaid'/>
  <Play file='empty'><AlternativeText>Kész</AlternativeText><Button text='Vége' image='Folytatas.png' action='Finish'/></Play>
</Scenario>";

        /// <summary>
        /// Shows each snap-in as the only child control, filling the form, and keeps it in Shown so
        /// tests can read the current page; Stop only records that it was called.
        /// </summary>
        class Host : Form, IDisplayForm, IControlForm
        {
            public SnapInBase Shown;
            public bool Stopped;
            public void EnqueueAction(DisplayActionEnum action)
            {
                // Abort deactivates and removes the current snap-in only when there is one; other
                // actions without a snap-in are ignored.
                if (action == DisplayActionEnum.Abort && Shown != null) { Shown.DeActivate(); Controls.Remove(Shown); Shown = null; }
            }
            public void EnqueueAction(DisplayActionEnum action, string parameter) { }
            /// <summary>
            /// Clearing first means the previous snap-in is dropped before the new one is added,
            /// docked and activated.
            /// </summary>
            public void EnqueueAction(DisplayActionEnum action, SnapInBase snapIn)
            {
                Controls.Clear();
                Shown = snapIn;
                snapIn.Dock = DockStyle.Fill;
                Controls.Add(snapIn);
                snapIn.Activate();
            }
            public event EventHandler PlaybackFinished;
            public void Stop() { Stopped = true; }
            public string TimerText { get; set; }
            public string IndexText { get; set; }
            public void SetButtons(List<ControlButton> buttons) { }
        }

        static readonly string Work = Path.Combine(Path.GetTempPath(), "snapin-tests");

        static SnapInTests()
        {
            // Same start script as the service tests; it runs once, the first time this class is
            // used.
            Process.Start("bash", Path.Combine(Repo(), "stubs/MKService/start.sh")).WaitForExit();
        }

        static string Repo([CallerFilePath] string file = "") { return Path.GetDirectoryName(Path.GetDirectoryName(file)); }

        static T F<T>(object o, string name)
        {
            // Looks up private instance fields on the object's runtime type only, so a field
            // declared in a base class is not found; a missing name makes GetField return null and
            // the call then throws.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        static void Click(object o, string button)
        {
            // Raises the protected OnClick through reflection. Invoke dispatches to the control's
            // override, so a CheckBox with AutoCheck also toggles its state, as a real click
            // would, before the Click handlers run.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(F<Control>(o, button), new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Control.Visible is false whenever a parent is hidden, which is why Run shows the host
        /// before the scenario executes.
        /// </summary>
        static bool Visible(object o, string name) { return F<Control>(o, name).Visible; }

        static string Text(object o, string name) { return F<Control>(o, name).Text; }

        /// <summary>
        /// Starts the scenario in a shown host and runs the test on it; MessageBox texts and the
        /// password the InputDialog gets go through dialogs.
        /// </summary>
        static void Run(Action<Host, RemoteInterviewController, Dialogs> test)
        {
            // Everything in the scenario runs inside Sta.Run, including the test body, so forms
            // and dialogs are created and used on that one thread.
            Sta.Run(() =>
            {
                Directory.CreateDirectory(Work);
                foreach (string file in Directory.GetFiles(Work)) File.Delete(file);
                Settings.Default.WorkingDirectory = Work;
                // Registering the XML under a file name lets Scenario.Load find it among the
                // scenario resources by that name.
                ResourceHelper.Scenarios["SnapInTest.xml"] = Xml;
                Scenario scenario = Scenario.Load("SnapInTest.xml");
                using (var host = new Host { Width = 700, Height = 600 })
                using (var dialogs = new Dialogs())
                {
                    // Every dialog shown during the test passes through Fill; only forms with a
                    // msgbox_text field add their text. Tests may chain more handlers with +=.
                    dialogs.Fill = f =>
                    {
                        FieldInfo message = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (message != null) dialogs.Texts.Add((string)message.GetValue(f));
                    };
                    scenario.ControlForm = host;
                    scenario.DisplayForm = host;
                    host.Show();
                    // Execute shows the first snap-in, the type picker, through the host before
                    // the test body runs.
                    scenario.Execute();
                    test(host, (RemoteInterviewController)scenario.Controller, dialogs);
                }
            });
        }

        static string PdfText(string pdf)
        {
            // pdftotext writes the extracted text to standard output when the target is "-", and
            // this returns all of it.
            return Process.Start(new ProcessStartInfo("pdftotext", "\"" + pdf + "\" -") { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false }).StandardOutput.ReadToEnd();
        }

        static void Code(object picker, string code)
        {
            // Setting the text and clicking validate repeats what a user does when entering a
            // promotion code.
            F<TextBox>(picker, "tPromotionCode").Text = code;
            Click(picker, "bValidateCode");
        }

        [Fact]
        public void TypePickerShowsPricesAndNextOnlyWithContract()
        {
            Run((host, c, dialogs) =>
            {
                var picker = Assert.IsType<TypePickerSnapIn>(host.Shown);
                // With no code and the normal type the picker shows the base price. The invoice
                // box is offered, and Next stays hidden until the contract box is ticked.
                Assert.Equal("24900 Ft", Text(picker, "lPrice"));
                Assert.True(Visible(picker, "cbInvoice"));
                Assert.False(Visible(picker, "bNext"));
                Click(picker, "cbContract");
                Assert.True(Visible(picker, "bNext"));
                // Switching to the free type changes the price at once to 14900, without any
                // button click.
                F<RadioButton>(picker, "rbFree").Checked = true;
                Assert.Equal("14900 Ft", Text(picker, "lPrice"));
            });
        }

        [Fact]
        public void EachCodeKindGivesItsLabelAndPrice()
        {
            Run((host, c, dialogs) =>
            {
                var picker = host.Shown;
                // The dashed form 1000-0000-0001 is accepted as code 100000000001 and gives 80
                // percent of 24900, which is 19920.
                Code(picker, "1000-0000-0001");
                Assert.Equal("Kedvezményes interjú", Text(picker, "lPromotionType"));
                Assert.Equal("19920 Ft", Text(picker, "lPrice"));
                // Code ...002 on the normal type halves the price to 12450 and locks the type
                // choice by disabling the free option.
                Code(picker, "100000000002");
                Assert.Equal("Kedvezményes normál interjú", Text(picker, "lPromotionType"));
                Assert.Equal("12450 Ft", Text(picker, "lPrice"));
                Assert.False(F<RadioButton>(picker, "rbFree").Enabled);
                // Code ...003 switches to the free type at 0 Ft and hides the invoice box, since
                // there is nothing to bill.
                Code(picker, "100000000003");
                Assert.Equal("Kedvezményes kötetlen interjú", Text(picker, "lPromotionType"));
                Assert.Equal("0 Ft", Text(picker, "lPrice"));
                Assert.True(F<RadioButton>(picker, "rbFree").Checked);
                Assert.False(Visible(picker, "cbInvoice"));
            });
        }

        [Fact]
        public void FourthInvalidCodeDisablesTheCodeBox()
        {
            Run((host, c, dialogs) =>
            {
                var picker = host.Shown;
                // After three invalid codes the warning shows but the code box stays open.
                for (int i = 1; i <= 3; i++) Code(picker, "99" + i);
                Assert.True(Visible(picker, "lInvalidPromotionCode"));
                Assert.True(Visible(picker, "tPromotionCode"));
                // The fourth invalid attempt hides the code box and shows a message containing
                // "Túl sok hibás próbálkozás".
                Code(picker, "994");
                Assert.False(Visible(picker, "tPromotionCode"));
                Assert.Contains("Túl sok hibás próbálkozás", dialogs.All);
            });
        }

        [Fact]
        public void ActivationCodeNeedsItsPasswordAndAPaidInterview()
        {
            var service = new MKService();
            var owner = new User { Password = "87654321" };
            // An interview with price 24900 that nobody has paid gets a payment code, so the test
            // can enter a real activation code that is still unpaid.
            long unpaid = service.CreateInterview("x@example.com", owner.PasswordHash, false, "", "", "", "", "", "", "", "", "", "", "", 0, 24900, InterviewType.Normal);
            long unpaidCode = service.GetNewPaymentCode(unpaid, owner.PasswordHash);
            Run((host, c, dialogs) =>
            {
                var picker = host.Shown;
                string password = "rossz";
                // The closure reads password when the dialog appears, so changing the variable
                // between Code calls changes the answer the next InputDialog receives.
                dialogs.Fill += f => { if (f is InputDialog) ((InputDialog)f).Text = password; };
                Code(picker, "100000000004");
                Assert.Contains("Érvénytelen jelszó", dialogs.All);
                password = "87654321";
                // With the owner's correct password, an unpaid interview is still refused, and the
                // invalid-code label shows.
                Code(picker, unpaidCode.ToString());
                Assert.Contains("Az interjú még nincs kifizetve", dialogs.All);
                Assert.True(Visible(picker, "lInvalidPromotionCode"));
                password = "titok";
                // Code ...004 with "titok" is accepted as a paid interview. After Next, both
                // conditions are false, so registration and payment are skipped, and the user's
                // email and password come from the service.
                Code(picker, "100000000004");
                Assert.Equal("Fizetett interjú", Text(picker, "lPromotionType"));
                Click(picker, "bNext");
                Assert.IsType<TextSnapIn>(host.Shown);
                Assert.True(c.IsPaid && c.IsRegistered);
                Assert.Equal("aktivalas@example.com", c.User.Email);
                Assert.Equal("titok", c.User.Password);
            });
        }

        static RegistrationSnapIn ToRegistration(Host host, bool invoice)
        {
            var picker = host.Shown;
            // Click toggles the contract checkbox, which reveals Next; the invoice box is set
            // directly.
            Click(picker, "cbContract");
            F<CheckBox>(picker, "cbInvoice").Checked = invoice;
            Click(picker, "bNext");
            return Assert.IsType<RegistrationSnapIn>(host.Shown);
        }

        static void Fill(object page, string prefix, params string[] values)
        {
            // Values go to fields in this order, each named prefix plus field; passing five values
            // leaves the Vat box untouched.
            string[] fields = { "Name", "Country", "City", "Street", "PostalCode", "Vat" };
            for (int i = 0; i < values.Length; i++)
                F<TextBox>(page, prefix + fields[i]).Text = values[i];
        }

        static PaymentSnapIn ToPayment(Host host, bool invoice)
        {
            var registration = ToRegistration(host, invoice);
            // Only the email is always filled; invoice details, including VAT, are added when an
            // invoice is asked for.
            F<TextBox>(registration, "tEmail").Text = "vevo@example.com";
            if (invoice)
                Fill(registration, "tInvoice", "Minta Kft.", "Magyarország", "Budapest", "Fő utca 1.", "1011", "12345678-2-41");
            Click(registration, "bNext");
            return Assert.IsType<PaymentSnapIn>(host.Shown);
        }

        [Fact]
        public void RegistrationSendsEmailAndInvoiceDataWithTheNewInterview()
        {
            Run((host, c, dialogs) =>
            {
                var registration = ToRegistration(host, true);
                // With invoice requested, the invoice panel shows and Next stays hidden until the
                // email and the invoice name, country, city, street and postal code are set; VAT
                // is not needed.
                Assert.True(Visible(registration, "pInvoice"));
                F<TextBox>(registration, "tEmail").Text = "vevo@example.com";
                Assert.False(Visible(registration, "bNext"));
                Fill(registration, "tInvoice", "Minta Kft.", "Magyarország", "Budapest", "Fő utca 1.", "1011");
                Assert.True(Visible(registration, "bNext"));
                // Unticking the same-address box asks for a separate postal address, hiding Next
                // again until that address is filled.
                F<CheckBox>(registration, "cbSameAdress").Checked = false;
                Assert.False(Visible(registration, "bNext"));
                Fill(registration, "tPostal", "Minta Kft. postázó", "Magyarország", "Szeged", "Kert utca 2.", "6720");
                Click(registration, "bNext");
                Assert.IsType<PaymentSnapIn>(host.Shown);
                Assert.True(c.IsRegistered);

                // The service keeps each interview as an XML file named after its code. VAT was
                // left blank, so it is stored as an empty element.
                string record = File.ReadAllText(Path.Combine(Upload.Data, "interviews", c.InterviewCode + ".xml"));
                foreach (string value in new[] { "<Email>vevo@example.com<", "<NeedsInvoice>true<", "<InvoiceName>Minta Kft.<", "<InvoiceCity>Budapest<", "<InvoicePostalCode>1011<", "<InvoiceVat />", "<PostalCity>Szeged<", "<PostalStreet>Kert utca 2.<" })
                    Assert.Contains(value, record);

                // GetFields and SetFields carry the user into a new controller. The postal city
                // lands in InvoicePostalAdress and the invoice street in InvoiceAdress.
                var fields = new Dictionary<string, string>();
                c.GetFields(fields);
                var resumed = new RemoteInterviewController();
                resumed.SetFields(fields);
                Assert.Equal("Szeged", resumed.User.InvoicePostalAdress.City);
                Assert.Equal("Fő utca 1.", resumed.User.InvoiceAdress.Street);
                Assert.Equal("vevo@example.com", resumed.User.Email);
            });
        }

        [Fact]
        public void RegistrationWithoutInvoiceNeedsOnlyTheEmail()
        {
            Run((host, c, dialogs) =>
            {
                var registration = ToRegistration(host, false);
                Assert.False(Visible(registration, "pInvoice"));
                Assert.False(Visible(registration, "bNext"));
                // An email of only spaces does not count as filled, so Next stays hidden.
                F<TextBox>(registration, "tEmail").Text = "  ";
                Assert.False(Visible(registration, "bNext"));
                F<TextBox>(registration, "tEmail").Text = "vevo@example.com";
                Assert.True(Visible(registration, "bNext"));
                // Back from registration stops the host without registering.
                Click(registration, "bBack");
                Assert.True(host.Stopped);
                Assert.False(c.IsRegistered);
            });
        }

        [Fact]
        public void PaymentCreatesTheInterviewAndWaitsForThePayment()
        {
            Run((host, c, dialogs) =>
            {
                var payment = ToPayment(host, true);
                // Reaching the payment page means the interview was created with both codes and an
                // eight-digit generated password.
                Assert.True(c.InterviewCode > 0 && c.PaymentCode > 0);
                Assert.True(c.User.NeedsInvoice);
                Assert.Matches("^[0-9]{8}$", c.User.Password);
                Assert.Contains(StringHelper.FormatInterviewCode(c.InterviewCode), Text(payment, "lCard"));
                Assert.Contains(StringHelper.InsertSeparators(c.PaymentCode.ToString(), 4, "-"), Text(payment, "lTransfer"));
                Assert.Contains("24900", Text(payment, "lError"));

                // For each way to pay, Next without a completed payment shows the error panel, and
                // bErrorNext returns to the same way's panel.
                foreach (var way in new[] { "Card", "Transfer", "Phone" })
                {
                    F<Panel>(payment, "p" + way).Show();
                    Click(payment, "b" + way + "Next");
                    Assert.True(Visible(payment, "pError"));
                    Click(payment, "bErrorNext");
                    Assert.True(Visible(payment, "p" + way));
                }
                // 1234 is not this interview's payment code, so the error message mentions the
                // activation code, and bErrorPaymentType goes back to the choice of payment type.
                F<TextBox>(payment, "tTransferActivation").Text = "1234";
                Click(payment, "bTransferNext");
                Assert.Contains("aktiváló kód", Text(payment, "lErrorMessage"));
                Click(payment, "bErrorPaymentType");
                Assert.True(Visible(payment, "pPaymentType"));

                // Once the server marks the interview paid, entering its own payment code
                // completes payment and moves on to the final step.
                new WebClient().DownloadString("http://127.0.0.1:8780/stub/markpaid?interviewCode=" + c.InterviewCode);
                F<TextBox>(payment, "tTransferActivation").Text = c.PaymentCode.ToString();
                Click(payment, "bTransferNext");
                Assert.IsType<TextSnapIn>(host.Shown);
                Assert.Equal("", c.Questions);
            });
        }

        [Fact]
        public void ErrorPageExitEndsTheInterview()
        {
            Run((host, c, dialogs) =>
            {
                var payment = ToPayment(host, false);
                Click(payment, "bCardNext");
                Click(payment, "bErrorExit");
                Assert.True(host.Stopped);
                Assert.Empty(Directory.GetFiles(Work, "*.tmp"));
            });
        }

        [Fact]
        public void FinishWithAnswersLeavesUploadFilesAndCertificate()
        {
            Run((host, c, dialogs) =>
            {
                // Setting code, email and password directly stands in for the earlier steps; the
                // single answer file gives Finish something to package.
                c.InterviewCode = 123456789012;
                c.User.Email = "teszt@example.com";
                c.User.Password = "12345678";
                File.WriteAllText(Path.Combine(Work, "a001.wmv"), "STANDIN-MEDIA 1000");
                c.Finish();
                Assert.True(host.Stopped);
                Assert.Equal("123456789012", File.ReadAllText(Path.Combine(Work, Constants.InterviewCodeFile)));
                Assert.Equal("12345678", File.ReadAllText(Path.Combine(Work, Constants.InterviewPasswordFile)));
                byte[] key = File.ReadAllBytes(Path.Combine(Work, Constants.InterviewKeyFile));
                // The interview key written next to the code and password files is 32 bytes long.
                Assert.Equal(32, key.Length);
                // The certificate is written to the user's Personal folder under a name that
                // includes the interview code.
                string pdf = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Valmera_tanusitvany_123456789012.pdf");
                string text = PdfText(pdf);
                // The PDF is deleted right after its text is read, before the checks, so a failed
                // assertion does not leave it behind.
                File.Delete(pdf);
                // The certificate shows the code in groups of four, so 123456789012 appears as
                // 1234-5678-9012.
                Assert.Contains("1234-5678-9012", text);
                // Splitting the key string on "--" with no options keeps empty entries; the fourth
                // part must appear in the certificate.
                Assert.Contains(StringHelper.GetKeyString(key).Split(new[] { "--" }, 0)[3], text);
                Assert.Contains("teszt@example.com", text);
            });
        }

        [Fact]
        public void PrintStepPrintsTheDataSheetAndGoesOn()
        {
            Run((host, c, dialogs) =>
            {
                string pdfs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "PDF");
                Directory.CreateDirectory(pdfs);
                string[] before = Directory.GetFiles(pdfs);
                // Marking the interview paid and registered means both conditional steps are
                // skipped after printing.
                c.IsPaid = c.IsRegistered = true;
                c.InterviewCode = 987654321098;
                c.User.Password = "87654321";
                c.User.Email = "adatlap@example.com";
                c.Print("Adatlap.rtf");
                Assert.IsType<TextSnapIn>(host.Shown);
                // The scenario moves on at once while the PDF appears later, so this polls for up
                // to 60000 ms for a file not in the earlier snapshot whose text holds
                // 9876-5432-1098.
                Assert.True(Sta.WaitFor(() => Directory.GetFiles(pdfs).Except(before).Any(f => PdfText(f).Contains("9876-5432-1098")), 60000));
                string sheet = PdfText(Directory.GetFiles(pdfs).Except(before).First());
                Assert.Contains("87654321", sheet);
                Assert.Contains("adatlap@example.com", sheet);
            });
        }
    
        [Fact]
        public void FreeInterviewSkipsPaymentAtPriceZeroInTheInterviewHost()
        {
            Sta.Run(() =>
            {
                Directory.CreateDirectory(Work);
                Settings.Default.WorkingDirectory = Work;
                ResourceHelper.Scenarios["SnapInTest.xml"] = Xml;
                using (var form = new Form { Width = 1400, Height = 800 })
                {
                    // Unlike Run, this uses the real InterviewHost in its own form and does not
                    // clear Work first.
                    var host = new InterviewHost("SnapInTest.xml") { Dock = DockStyle.Fill };
                    bool closed = false;
                    host.Closed += (o, e) => closed = true;
                    form.Controls.Add(host);
                    form.Show();
                    // A snap-in may sit in the full-screen panel or the normal one; the
                    // full-screen panel is checked first.
                    Func<Control> shown = () => F<Panel>(host, "pFullScreenSnapIn").Controls.Cast<Control>().Concat(F<Panel>(host, "pSnapIn").Controls.Cast<Control>()).FirstOrDefault();
                    Assert.True(Sta.WaitFor(() => shown() is TypePickerSnapIn));
                    var picker = shown();
                    // Code ...003 makes the price zero, so the invoice ticked below is not
                    // required and the payment step is skipped.
                    Code(picker, "100000000003");
                    Click(picker, "cbContract");
                    F<CheckBox>(picker, "cbInvoice").Checked = true;
                    Click(picker, "bNext");
                    Assert.True(Sta.WaitFor(() => shown() is RegistrationSnapIn));
                    F<TextBox>(shown(), "tEmail").Text = "vevo@example.com";
                    Click(shown(), "bNext");
                    Assert.True(Sta.WaitFor(() => shown() is TextSnapIn));
                    var c = (RemoteInterviewController)F<Scenario>(host, "scenario").Controller;
                    Assert.True(c.InterviewCode > 0);
                    // The free run leaves Questions as "0", while the paid path in
                    // PaymentCreatesTheInterviewAndWaitsForThePayment leaves it empty.
                    Assert.Equal("0", c.Questions);
                    Assert.False(c.IsInvoiceRequired);
                    // Finishing the scenario must raise the host's Closed event before the form is
                    // disposed.
                    c.Finish();
                    Assert.True(closed);
                }
            });
        }
    }
}
