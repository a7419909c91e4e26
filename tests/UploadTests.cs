/*
 * Tests run the uploader end to end against a scratch working directory. Prepare empties that
 * directory, writes the named answer clips, registers an interview with the service and stores its
 * code and password files. The tests then drive the uploader on an STA thread with dialogs
 * captured. They check the files left behind and, after a successful run, decrypt the uploaded
 * blob to read the order of its joined parts. Private members are reached through reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using BravaTro.Common;
using BravaTro.Common.Properties;
using BravaTro.Common.Service;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The end of an interview as the uploader finds it: joined, encrypted, registered and
    /// uploaded to the service stand-in; and the tray menu's suspend and abort.
    /// </summary>
    public class UploadTests
    {
        /// <summary>
        /// Every test shares this directory, so each Prepare call clears it before writing.
        /// </summary>
        static readonly string Work = Path.Combine(Path.GetTempPath(), "upload-tests");
        readonly MKService service = new MKService();

        /// <summary>
        /// Callers add any question clips and the key file after this returns.
        /// </summary>
        long Prepare(params string[] answers)
        {
            Directory.CreateDirectory(Work);
            // Files left by an earlier run, such as the encrypted file or key, would change the
            // outcome; only top-level files are removed.
            foreach (string file in Directory.GetFiles(Work)) File.Delete(file);
            Settings.Default.WorkingDirectory = Work;
            foreach (string answer in answers)
                File.WriteAllText(Path.Combine(Work, answer), "STANDIN-MEDIA 4000\n");
            // The returned code later names the uploaded blob, code + ".bin".
            long code = Upload.CreateInterview(service);
            File.WriteAllText(Path.Combine(Work, Constants.InterviewCodeFile), code.ToString());
            File.WriteAllText(Path.Combine(Work, Constants.InterviewPasswordFile), "jelszo");
            return code;
        }

        [Fact]
        public void AnsweredInterviewIsJoinedEncryptedAndUploaded()
        {
            long code = Prepare("a101.wmv", "a102.wmv");
            File.WriteAllText(Path.Combine(Work, "q101.wmv"), "STANDIN-MEDIA 2000\n");
            // The uploader reads the key from the key file; the test keeps its copy to decrypt the
            // result.
            byte[] key = EncryptionHelper.GenerateKey();
            File.WriteAllBytes(Path.Combine(Work, Constants.InterviewKeyFile), key);
            // A clip that fails to download leaves the later downloads free to run.
            Assert.Throws<WebException>(() => Downloader.Download(Settings.Default.MediaStoreUrl + "/nincs.wmv"));
            Sta.Run(() =>
            {
                using (var dialogs = new Dialogs())
                {
                    var uploader = new InterviewUploader();
                    Upload.ProcessFiles(uploader);
                    // dialogs.All becomes the failure message, so the text of any dialog shown
                    // appears if the upload fails.
                    Assert.True(uploader.IsSuccess, dialogs.All);
                }
            });
            Assert.Empty(Directory.GetFiles(Work, "*.wmv"));
            Assert.False(File.Exists(Path.Combine(Work, Constants.EncryptedFile)));

            string video = Path.Combine(Work, "uploaded.wmv");
            // The same key must open the blob the uploader produced.
            EncryptionHelper.Decrypt(key, Path.Combine(Upload.Data, "uploads", code + ".bin"), video, null);
            // Each "part" line carries the clip name as its second field.
            string[] parts = File.ReadAllLines(video).Where(l => l.StartsWith("part ")).Select(l => l.Split(' ')[1]).ToArray();
            // Intro, each answer after its question (a102 has no question clip here), then the outro;
            // the answers lose their last three seconds.
            Assert.Equal(new[] { "Intro1.wmv", "Intro2.wmv", "Intro3.wmv", "q101.wmv", "a101.wmv", "a102.wmv", "Outro1.wmv" }, parts);
            // Worked case: a101 was written as 4000, and cutting three seconds leaves 1000.
            Assert.Contains("part a101.wmv 1000", File.ReadAllLines(video));
        }

        [Fact]
        public void EncoderStartedAgainAfterItsRunDoesNothing()
        {
            Prepare("a101.wmv");
            var encoder = new InterviewEncoder();
            MethodInfo start = typeof(InterviewEncoder).GetMethod("Start", BindingFlags.NonPublic | BindingFlags.Instance);
            // The same argument array is used for both calls, so the second Start is identical to
            // the first.
            object[] arguments = { 1L, EncryptionHelper.GenerateKey() };
            start.Invoke(encoder, arguments);
            // Waits at most 60000 ms for the first run to finish.
            Assert.True(Sta.WaitFor(() => encoder.IsFinished, 60000));
            start.Invoke(encoder, arguments);
            Assert.True(encoder.IsFinished && encoder.IsEncodingSuccessful);
        }

        [Fact]
        public void SuspendKeepsTheFilesAndAbortRemovesThem()
        {
            // Each menu item gets a freshly prepared directory.
            foreach (string item in new[] { "mSuspend_Click", "mAbort_Click" })
            {
                Prepare();
                // The content is irrelevant; only whether the file still exists afterwards is
                // checked.
                File.WriteAllBytes(Path.Combine(Work, Constants.EncryptedFile), new byte[] { 1, 2, 3 });
                Sta.Run(() =>
                {
                    // Every dialog is answered Yes, confirming the suspend or abort.
                    using (var dialogs = new Dialogs { Answer = f => DialogResult.Yes })
                    {
                        var uploader = new InterviewUploader();
                        typeof(InterviewUploader).GetMethod(item, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(uploader, new object[] { null, EventArgs.Empty });
                        Upload.ProcessFiles(uploader);
                        Assert.False(uploader.IsSuccess);
                        if (item == "mAbort_Click")
                        {
                            // The next upload's tray menu can suspend or abort it again.
                            uploader.InitUpload();
                            uploader.WaitForFinished();
                            // The tray icon is private, so it is read through reflection.
                            var icon = (NotifyIcon)typeof(InterviewUploader).GetField("icon", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(uploader);
                            Assert.True(icon.ContextMenuStrip.Enabled);
                        }
                    }
                });
                // Only suspend leaves the encrypted file and code file in place.
                Assert.Equal(item == "mSuspend_Click", File.Exists(Path.Combine(Work, Constants.EncryptedFile)));
                Assert.Equal(item == "mSuspend_Click", File.Exists(Path.Combine(Work, Constants.InterviewCodeFile)));
            }
        }
    }
}
