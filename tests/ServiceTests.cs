/*
 * Calls the MKService client and the helpers built on it. ServiceTests starts the service once per
 * class, then checks prices, code kinds, fault codes, payment confirmation, error reports and the
 * interview uploader. The tests share one password hash and create fresh interviews through
 * Tests.Upload.CreateInterview, so no test depends on another's records. Stub endpoints on port
 * 8780 change server state mid-test: markpaid marks an interview paid, and failchunks makes chunk
 * uploads fail. Dialog answers and captured texts come from Dialogs inside Sta.Run.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using BravaTro.Common;
using BravaTro.Common.Properties;
using BravaTro.Common.Service;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The service calls through the code that makes them, against the MKService stand-in (started
    /// here by stubs/MKService/start.sh unless it already runs).
    /// </summary>
    public class ServiceTests
    {
        /// <summary>
        /// Upload clears and refills this directory for every call, so it holds only the files of
        /// the latest upload.
        /// </summary>
        static readonly string Work = Path.Combine(Path.GetTempPath(), "service-tests");
        static readonly string Hash = EncryptionHelper.GetPasswordHash("jelszo");
        readonly MKService service = new MKService();

        /// <summary>
        /// Runs the start script once, before the first use of the class, and blocks until it
        /// exits.
        /// </summary>
        static ServiceTests()
        {
            Process.Start("bash", Path.Combine(Repo(), "stubs/MKService/start.sh")).WaitForExit();
        }

        /// <summary>
        /// CallerFilePath fills in this source file's path at compile time; going up two directory
        /// levels, from the file to tests and then to its parent, gives the repository root.
        /// </summary>
        static string Repo([CallerFilePath] string file = "") { return Path.GetDirectoryName(Path.GetDirectoryName(file)); }

        long Create()
        {
            // Qualified with the namespace because this class declares its own Upload method,
            // which would otherwise hide the Upload type in this scope.
            return Tests.Upload.CreateInterview(service);
        }

        static ErrorCode Fault(Action call)
        {
            // Assert.Throws requires exactly SoapException, not a derived type; ExceptionHelper
            // then reads the error code from the fault.
            return ExceptionHelper.GetErrorCode(Assert.Throws<SoapException>(call));
        }

        [Fact]
        public void StartChecksReachTheServiceAndAcceptThisVersion()
        {
            Assert.True(NetworkHelper.CheckInternetConnection());
            Assert.True(NetworkHelper.CheckVersion());
        }

        [Fact]
        public void PricesFollowTheCodeAndType()
        {
            // With no code a normal interview costs 24900. Code ...001 gives 19920, which is 80
            // percent of 24900. Code ...002 makes a free interview 14900, and code ...003 makes it
            // 0.
            Assert.Equal(24900, service.GetPrice(InterviewType.Normal, 0));
            Assert.Equal(19920, service.GetPrice(InterviewType.Normal, 100000000001));
            Assert.Equal(14900, service.GetPrice(InterviewType.Free, 100000000002));
            Assert.Equal(0, service.GetPrice(InterviewType.Free, 100000000003));
        }

        [Fact]
        public void CodeKindsComeFromTheTableAndPaymentCodes()
        {
            // Codes 001 to 004 map to four different kinds; 1234 is not in the table and comes
            // back as Invalid.
            var kinds = new[] { 100000000001, 100000000002, 100000000003, 100000000004, 1234 }.Select(service.GetCodeType).ToArray();
            Assert.Equal(new[] { CodeType.Kedvezmény, CodeType.EgyszerűKedvezményKeretében, CodeType.ÁtalányKeretében, CodeType.Aktiválási, CodeType.Invalid }, kinds);
            // A payment code issued for a new interview is classed as an activation code.
            Assert.Equal(CodeType.Aktiválási, service.GetCodeType(service.GetNewPaymentCode(Create(), Hash)));
        }

        [Fact]
        public void FaultsCarryTheirErrorCode()
        {
            long code = Create();
            Assert.Equal(ErrorCode.UserPasswordMismatch, Fault(() => service.GetNewPaymentCode(code, EncryptionHelper.GetPasswordHash("rossz"))));
            Assert.Equal(ErrorCode.InterviewIdWrong, Fault(() => service.GetInterviewHeaderByPaymentCode(1234, Hash)));
            Assert.Equal(ErrorCode.NonExistentInterviewCode, Fault(() => service.ConfirmPayment(1234, Hash, PaymentType.Req)));
            byte[] buffer = { 1, 2, 3 };
            service.SetInterviewFinished(code, "jelszo", new byte[64]);
            // Zeroed hashes do not match the buffer {1, 2, 3}, so the service rejects the chunk
            // with InvalidBufferHash after the interview has been marked finished.
            Assert.Equal(ErrorCode.InvalidBufferHash, Fault(() => service.UploadInterviewPart(code, new byte[64], buffer, new byte[64], 3)));
        }

        [Fact]
        public void PaymentStaysUnpaidUntilTheBillingMarksIt()
        {
            long code = Create();
            long paymentCode = service.GetNewPaymentCode(code, Hash);
            Assert.StartsWith("http://127.0.0.1:", service.GetPaymentUrl(paymentCode, PaymentType.ByCard, code, Hash));
            // Before markpaid is called, a card payment is not confirmed, even though a payment
            // URL was issued.
            Assert.False(service.ConfirmPayment(code, Hash, PaymentType.ByCard));
            // Marks this interview paid on the server side, so the next ConfirmPayment call has
            // the billing state it checks.
            new WebClient().DownloadString("http://127.0.0.1:8780/stub/markpaid?interviewCode=" + code);
            Assert.True(service.ConfirmPayment(code, Hash, PaymentType.ByCard));
            // With code ...003 and price 0, a free interview confirms at once with
            // PaymentType.Req, with no markpaid call.
            long free = service.CreateInterview("b@example.com", Hash, false, "", "", "", "", "", "", "", "", "", "", "", 100000000003, 0, InterviewType.Free);
            Assert.True(service.ConfirmPayment(free, Hash, PaymentType.Req));
        }

        [Fact]
        public void SentErrorReportIsKeptOnlyAfterOk()
        {
            string errors = Path.Combine(Tests.Upload.Data, "errors");
            int before = Directory.GetFiles(errors).Length;
            // Both reports are written on the Sta.Run thread while Dialogs answers: Cancel for the
            // first, OK for the second.
            Sta.Run(() =>
            {
                using (var dialogs = new Dialogs { Answer = f => DialogResult.Cancel })
                {
                    ErrorReport.WriteError("nem küldött hiba");
                    dialogs.Answer = f => DialogResult.OK;
                    ErrorReport.WriteError("küldött hiba", new InvalidOperationException("ok"));
                }
            });
            string[] files = Directory.GetFiles(errors);
            // Only the OK-answered report may reach the errors directory, so the count grows by
            // exactly one. The new file must hold both the message and the exception type name.
            Assert.Equal(before + 1, files.Length);
            Assert.Contains(files, f => File.ReadAllText(f).Contains("küldött hiba") && File.ReadAllText(f).Contains("InvalidOperationException"));
        }

        /// <summary>
        /// Writes the files the uploader finds after an interview (code, password, encrypted video)
        /// and runs its upload thread's body here, where dialogs can answer its questions.
        /// </summary>
        static InterviewUploader Upload(long code, byte[] video, bool password)
        {
            // Any file left from an earlier test is deleted, so the uploader finds only the code,
            // the optional password and the encrypted video.
            Directory.CreateDirectory(Work);
            foreach (string file in Directory.GetFiles(Work)) File.Delete(file);
            Settings.Default.WorkingDirectory = Work;
            File.WriteAllText(Path.Combine(Work, Constants.InterviewCodeFile), code.ToString());
            if (password) File.WriteAllText(Path.Combine(Work, Constants.InterviewPasswordFile), "jelszo");
            File.WriteAllBytes(Path.Combine(Work, Constants.EncryptedFile), video);
            var uploader = new InterviewUploader();
            // ProcessFiles runs the upload body on this thread, so the result and any dialogs are
            // in place when it returns.
            Tests.Upload.ProcessFiles(uploader);
            return uploader;
        }

        [Fact]
        public void UploadResumesAtTheHeldOffsetAndRetriesDamagedChunks()
        {
            long code = Create();
            // Two full packages plus 1000 bytes make three chunks, and the fixed seed gives the
            // same bytes on every run.
            var video = new byte[Constants.UploadPackageSize * 2 + 1000];
            new Random(1).NextBytes(video);
            byte[] fileHash = EncryptionHelper.GetShaHash(video);
            service.SetInterviewFinished(code, "jelszo", fileHash);
            byte[] first = video.Take(Constants.UploadPackageSize).ToArray();
            // The first chunk is uploaded directly, so the uploader has to resume at offset
            // UploadPackageSize instead of starting over.
            service.UploadInterviewPart(code, fileHash, first, EncryptionHelper.GetShaHash(first), first.Length);
            // Makes the next three chunk uploads fail, so the uploader has to retry them without
            // asking the user.
            new WebClient().DownloadString("http://127.0.0.1:8780/stub/failchunks?count=3&interviewCode=" + code);
            Sta.Run(() =>
            {
                using (var dialogs = new Dialogs())
                {
                    Assert.True(Upload(code, video, true).IsSuccess);
                    Assert.Empty(dialogs.Texts);
                }
            });
            // The server must hold all bytes, UploadPackageSize * 2 + 1000, and the encrypted file
            // must be gone by the end.
            Assert.Equal(video.Length, service.GetUploadStatus(code, fileHash));
            service.FinishUpload(code, fileHash);
            Assert.False(File.Exists(Path.Combine(Work, Constants.EncryptedFile)));
        }

        [Fact]
        public void FileNotTheRegisteredOneIsOfferedForDeletion()
        {
            // Kept (No) or deleted (Yes), nothing was uploaded: the upload is not a success.
            foreach (DialogResult answer in new[] { DialogResult.No, DialogResult.Yes })
            {
                long code = Create();
                // The registered hash is of {1} while the file holds {2}, so the uploader finds it
                // is not the registered file.
                service.SetInterviewFinished(code, "jelszo", EncryptionHelper.GetShaHash(new byte[] { 1 }));
                Sta.Run(() =>
                {
                    using (var dialogs = new Dialogs { Answer = f => answer })
                    {
                        // The private msgbox_text field is read only when the form has one; other
                        // forms add null, which the Contains check below skips.
                        dialogs.Fill = f => dialogs.Texts.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f));
                        Assert.False(Upload(code, new byte[] { 2 }, false).IsSuccess);
                        Assert.Contains(dialogs.Texts, t => t != null && t.Contains("megsérült"));
                    }
                });
                // Answering No keeps both the encrypted file and the code file; answering Yes
                // deletes both.
                Assert.Equal(answer == DialogResult.No, File.Exists(Path.Combine(Work, Constants.EncryptedFile)));
                Assert.Equal(answer == DialogResult.No, File.Exists(Path.Combine(Work, Constants.InterviewCodeFile)));
            }
        }
    }
}
