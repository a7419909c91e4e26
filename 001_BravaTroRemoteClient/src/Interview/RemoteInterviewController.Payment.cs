using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using BravaTro.Common;
using BravaTro.Common.Properties;

namespace BravaTro.RemoteClient.Interview
{
    /// <summary>
    /// The snap-in side of the controller: what the type picker and the payment page set, moving
    /// on or ending the interview, and the files the uploader reads when it ends.
    /// </summary>
    public partial class RemoteInterviewController
    {
        private string questions = Constants.NormalQuestions;

        public long InterviewCode { get; set; }
        public long PaymentCode { get; set; }
        public long PromotionCode { get; set; }
        public User User { get; set; } = new User();

        /// <summary>
        /// "Normal" or "Free", the names of InterviewType.
        /// </summary>
        public string InterviewType { get; set; }
        public double Price { get; set; }
        public bool IsPaid { get; set; }
        public bool IsRegistered { get; set; }

        /// <summary>
        /// The same value as User.NeedsInvoice, which the payment page sends to the service.
        /// </summary>
        public bool IsInvoiceRequired
        {
            get { return User.NeedsInvoice; }
            set { User.NeedsInvoice = value; }
        }

        /// <summary>
        /// The question interval ("" the normal questions, "0" the free answer). The downloader
        /// fetches the chosen questions' clips.
        /// </summary>
        public string Questions
        {
            get { return questions; }
            set
            {
                questions = value;
                if (Scenario != null)
                {
                    Scenario.Downloader.EnqueueQuestions(value);
                }
            }
        }

        /// <summary>
        /// Ends the shown snap-in and goes on to the scenario's next step. A user who has no
        /// password yet gets the interview's password here, before the interview is created.
        /// </summary>
        public void Next()
        {
            if (string.IsNullOrEmpty(User.Password))
            {
                User.Password = RandomHelper.GetLong(8).ToString("D8");
            }
            Scenario.DisplayForm.EnqueueAction(DisplayActionEnum.Abort);
            Scenario.ExecuteNextStep();
        }

        /// <summary>
        /// Ends the interview. With recorded answers it first leaves the files for the uploader
        /// and the certificate for the user.
        /// </summary>
        public void Finish()
        {
            if (Directory.Exists(Settings.Default.WorkingDirectory) &&
                Directory.GetFiles(Settings.Default.WorkingDirectory, "a???.wmv").Length > 0)
            {
                WriteFinishFiles();
            }
            // The interview is over: the next start must not offer to resume it.
            File.Delete(Path.Combine(Settings.Default.WorkingDirectory, Constants.ResumeFile));
            Scenario.DisplayForm.EnqueueAction(DisplayActionEnum.Abort);
            Scenario.Finish();
        }

        /// <summary>
        /// The certificate, kept outside the working directory that the uploader empties.
        /// </summary>
        private string CertificateFile
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                                    "Valmera_tanusitvany_" + InterviewCode + ".pdf");
            }
        }

        private void WriteFinishFiles()
        {
            string workingDirectory = Settings.Default.WorkingDirectory;
            byte[] key = EncryptionHelper.GenerateKey();

            File.WriteAllText(Path.Combine(workingDirectory, Constants.InterviewCodeFile), InterviewCode.ToString());
            File.WriteAllBytes(Path.Combine(workingDirectory, Constants.InterviewKeyFile), key);
            File.WriteAllText(Path.Combine(workingDirectory, Constants.InterviewPasswordFile), User.Password);

            PdfHelper.CreateCertificate(CertificateFile, StringHelper.FormatInterviewCode(InterviewCode),
                                        StringHelper.GetKeyString(key), User.Password, User.Email ?? "");
        }

        /// <summary>
        /// The Code step "Print file=...": prints the RTF document Documents/file with the
        /// interview's values in place of its [parameters] on the default printer, then goes on.
        /// </summary>
        public void Print(string file)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                { "[InterviewCode]", StringHelper.FormatInterviewCode(InterviewCode) },
                { "[Email]", User.Email ?? "" },
                { "[Password]", User.Password }
            };
            try
            {
                using (Stream document = ResourceHelper.GetStream("BravaTro.RemoteClient.Documents." + file))
                {
                    PrintHelper.Print(document, parameters);
                }
            }
            catch (InvalidPrinterException)
            {
                NotificationForm.ShowDialog("A nyomtatás nem sikerült: nincs beállított nyomtató.");
            }
            Next();
        }
    }
}
