/*
 * Checks the certificate, archive, key, encryption, link, printing and error-dialog helpers, often
 * through outside tools. Run starts pdftotext, pdftoppm or pdfinfo and fails the test on a
 * non-zero exit or any text on stderr. The printing test instead finds the default CUPS printer
 * with lpstat and waits for cups-pdf to write a new PDF under the home folder. NewDir gives each
 * test an emptied folder under the temp path. Key strings, encrypted files, archive entries and
 * the .lnk file are checked by round trips or by their bytes. Dialog tests run in Sta.Run, with
 * Dialogs collecting what is shown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BravaTro.Common;
using BravaTro.Common.Properties;
using BravaTro.Common.ShellLinks;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The certificate PDF, the shell link, the archive files, the key and certificate strings,
    /// encryption, printing on the cups-pdf printer and the error dialog.
    /// </summary>
    public class FinishTests
    {
        /// <summary>
        /// Deletes the folder with its contents first, so files of an earlier run cannot satisfy an
        /// assertion.
        /// </summary>
        static string NewDir(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "finish-tests", name);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Runs a tool and returns its output; it must succeed without a word on stderr.
        /// </summary>
        static string Run(string file, string args)
        {
            // UTF-8 output keeps the accented letters intact for the Contains checks on
            // pdftotext's text.
            var p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, StandardOutputEncoding = Encoding.UTF8 });
            string output = p.StandardOutput.ReadToEnd(), error = p.StandardError.ReadToEnd();
            p.WaitForExit();
            // The message carries the command and its stderr, so a failure shows what the tool
            // said.
            Assert.True(p.ExitCode == 0 && error == "", file + " " + args + ": " + error);
            return output;
        }

        [Fact]
        public void CertificatePdfShowsCodeKeyPasswordAndEmail()
        {
            string dir = NewDir("pdf"), pdf = Path.Combine(dir, "tanusitvany.pdf");
            Settings.Default.WorkingDirectory = dir;
            string key = StringHelper.GetKeyString(EncryptionHelper.GenerateKey());
            // The fourth argument comes back below as the password, pipes included, and the second
            // as the code.
            PdfHelper.CreateCertificate(pdf, "1234-5678-9012", key, "Őszi űrlap||||", "ugyfel@example.hu");

            // The key string has four parts joined by --, and the text must hold it as two halves:
            // parts 0 and 1, then parts 2 and 3.
            string[] parts = key.Split(new[] { "--" }, StringSplitOptions.None);
            string text = Run("pdftotext", "-layout " + pdf + " -");
            foreach (string s in new[] { "1234-5678-9012", parts[0] + "--" + parts[1], parts[2] + "--" + parts[3], "Őszi űrlap||||", "ugyfel@example.hu" })
                Assert.Contains(s, text);

            // pdftoppm complains on stderr about a wrong cross-reference table; the page has the texts in black.
            Run("pdftoppm", "-png -r 40 " + pdf + " " + Path.Combine(dir, "page"));
            // The low -r 40 resolution keeps this scan short. i walks the page row by row, with x
            // = i % Width and y = i / Width, so on a 100-pixel-wide page i = 250 is (50, 2); one
            // pixel darker than half brightness passes.
            using (var page = new Bitmap(Path.Combine(dir, "page-1.png")))
                Assert.Contains(Enumerable.Range(0, page.Width * page.Height), i => page.GetPixel(i % page.Width, i / page.Width).GetBrightness() < 0.5f);

            // The document's keywords carry the certificate info.
            string keywords = Run("pdfinfo", pdf).Split('\n').First(l => l.StartsWith("Keywords:")).Substring(9).Trim();
            StringHelper.ParseCertificateInfo(keywords, out string k, out string code, out string password);
            Assert.Equal(new[] { key, "1234-5678-9012", "Őszi űrlap||||" }, new[] { k, code, password });
        }

        [Fact]
        public void KeyStringRoundTripsAndRejectsWrongLengthOrDigit()
        {
            byte[] key = EncryptionHelper.GenerateKey();
            string s = StringHelper.GetKeyString(key);
            // The key string splits into four parts at --.
            Assert.Equal(4, s.Split(new[] { "--" }, StringSplitOptions.None).Length);
            // Spaces in place of -- parse back to the same bytes.
            Assert.Equal(key, StringHelper.ParseKeyString(s.Replace("--", " ")));
            // A 31-byte key is refused.
            Assert.Throws<ArgumentException>(() => StringHelper.GetKeyString(new byte[31]));
            // Dropping the first character leaves a string of the wrong length, which fails with a
            // UserException.
            Assert.Throws<UserException>(() => StringHelper.ParseKeyString(s.Substring(1)));
            // 0G replaces the first two characters, and the message names that pair.
            Assert.Contains("Hibás szám:0G", Assert.Throws<UserException>(() => StringHelper.ParseKeyString("0G" + s.Substring(2))).Message);
        }

        [Fact]
        public void EncryptedFileDecryptsToTheOriginal()
        {
            string dir = NewDir("crypt"), plain = Path.Combine(dir, "Video.wmv"), enc = Path.Combine(dir, "Video.enc"), back = Path.Combine(dir, "back.wmv");
            // 2,500,000 bytes from a Random seeded with 7 give the same data on every run.
            var data = new byte[2500000];
            new Random(7).NextBytes(data);
            File.WriteAllBytes(plain, data);
            byte[] key = EncryptionHelper.GenerateKey();
            var progress = new List<int>();
            EncryptionHelper.Encrypt(key, plain, enc, p => progress.Add(p));
            // The last progress report is 100.
            Assert.Equal(100, progress.Last());
            // The first 64 bytes of the encrypted file differ from the plain data.
            Assert.NotEqual(data.Take(64), File.ReadAllBytes(enc).Take(64));
            // Decrypt is given null for the progress callback.
            EncryptionHelper.Decrypt(key, enc, back, null);
            Assert.Equal(data, File.ReadAllBytes(back));
        }

        [Fact]
        public void ArchiveKeepsUserStatusFileListAndSpace()
        {
            string root = NewDir("archive"), a = Path.Combine(root, "a"), b = Path.Combine(root, "b");
            Directory.CreateDirectory(a);
            Directory.CreateDirectory(b);

            var user = new User { Password = "titok", Email = "ugyfel@example.hu", NeedsInvoice = true, Recorded = new DateTime(2020, 1, 2) };
            user.InvoiceAdress.Vat = "12345678-2-42";
            user.InvoicePostalAdress.City = "Pécs";
            ArchiveHelper.SetUser(a, user);
            User back = ArchiveHelper.GetUser(a);
            Assert.Equal(new object[] { user.PasswordHash, "ugyfel@example.hu", true, user.Recorded, "12345678-2-42", "Pécs" },
                         new object[] { back.PasswordHash, back.Email, back.NeedsInvoice, back.Recorded, back.InvoiceAdress.Vat, back.InvoicePostalAdress.City });
            Assert.IsType<InvoiceAdress>(back.InvoicePostalAdress);
            // A folder with no user written gives null.
            Assert.Null(ArchiveHelper.GetUser(b));

            // Status is Undefined until it is set.
            Assert.Equal(Status.Undefined, ArchiveHelper.GetStatus(a));
            ArchiveHelper.SetStatus(a, Status.Uploaded);
            ArchiveHelper.SetStatus(b, Status.Archived);
            Assert.Equal(Status.Uploaded, ArchiveHelper.GetStatus(a));
            // Only a is listed, since b carries Archived.
            Assert.Equal(new[] { a }, ArchiveHelper.GetDirsByStatus(root, Status.Uploaded));

            // A folder without a file list gives null, not an empty list.
            Assert.Null(ArchiveHelper.GetFileList(a));
            var files = new List<string> { "Video.wmv", "Válasz 1.wmv" };
            ArchiveHelper.SetFileList(a, files);
            Assert.Equal(files, ArchiveHelper.GetFileList(a));

            // Space.txt is what SetAvailableSpace writes (it asks WMI, which Mono lacks).
            Assert.Equal(0UL, ArchiveHelper.GetAvailableSpace(root));
            File.WriteAllText(Path.Combine(root, "Space.txt"), "123456789012");
            Assert.Equal(123456789012UL, ArchiveHelper.GetAvailableSpace(root));
            // The last server activity is Space.txt's write time.
            Assert.Equal(File.GetLastWriteTime(Path.Combine(root, "Space.txt")), ArchiveHelper.GetLastServerActivity(root));
        }

        [Fact]
        public void LinkIsCreatedAndRemovedWhereTheFolderExists()
        {
            string desktop = Path.Combine(NewDir("link"), "Desktop");
            // Mono takes the desktop folder from XDG_DESKTOP_DIR, as the next assertion checks.
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
            Assert.Equal(desktop, Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            string lnk = Path.Combine(desktop, "Valmera Interjúfeltöltés.lnk");

            Link.Update(Environment.SpecialFolder.Desktop, "/opt/valmera/BravaTro.RemoteClient.exe", "Valmera Interjúfeltöltés", "/upload", true);
            byte[] bytes = File.ReadAllBytes(lnk);
            // A .lnk file starts with its header size, 0x4C, followed by the shell-link class id.
            Assert.Equal(0x4C, BitConverter.ToInt32(bytes, 0));
            Assert.Equal(new Guid("00021401-0000-0000-C000-000000000046"), new Guid(bytes.Skip(4).Take(16).ToArray()));
            // LinkInfo holds the target's path (ANSI and Unicode); the arguments follow as counted Unicode.
            Func<byte[], bool> has = part => BitConverter.ToString(bytes).Contains(BitConverter.ToString(part));
            Assert.True(has(Encoding.ASCII.GetBytes("/opt/valmera/BravaTro.RemoteClient.exe\0")));
            Assert.True(has(Encoding.Unicode.GetBytes("/opt/valmera/BravaTro.RemoteClient.exe\0")));
            Assert.True(has(Encoding.Unicode.GetBytes("\u0007/upload")));

            // Called with false, Update deletes the link.
            Link.Update(Environment.SpecialFolder.Desktop, "/opt/valmera/BravaTro.RemoteClient.exe", "Valmera Interjúfeltöltés", "", false);
            Assert.False(File.Exists(lnk));

            // Mono has no Startup folder: registering the upload at startup changes nothing.
            Assert.Equal("", Environment.GetFolderPath(Environment.SpecialFolder.Startup));
            // Neither this call nor UnRegisterStartup may throw; there is no other check.
            Link.Update(Environment.SpecialFolder.Startup, "/opt/valmera/BravaTro.RemoteClient.exe", "Valmera Interjúfeltöltés", "/upload", true);
            ApplicationHelper.UnRegisterStartup();
        }

        /// <summary>
        /// The folder where cups-pdf is expected to write its PDFs.
        /// </summary>
        static readonly string PdfOut = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");

        static string Printer()
        {
            // lpstat -d prints system default destination: followed by the queue name, so system
            // default destination: PDF gives PDF. Both streams are read so that a missing default
            // shows in the message.
            var p = Process.Start(new ProcessStartInfo("lpstat", "-d") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
            p.WaitForExit();
            Assert.True(output.Contains("system default destination: "), "No default printer (start cupsd and add the cups-pdf queue, see NOTES.md): " + output);
            return output.Split(new[] { "destination: " }, StringSplitOptions.None)[1].Trim();
        }

        /// <summary>
        /// An absent folder gives an empty list, so a first print still counts as new.
        /// </summary>
        static string[] Pdfs() { return Directory.Exists(PdfOut) ? Directory.GetFiles(PdfOut, "*.pdf") : new string[0]; }

        /// <summary>
        /// The text of the PDF that cups-pdf writes next, once its size stays the same.
        /// </summary>
        static string Printed(string[] before)
        {
            string pdf = null;
            // Waits up to 60 seconds for a non-empty PDF that was not in before; the lambda also
            // stores it in pdf.
            Assert.True(Sta.WaitFor(() => (pdf = Pdfs().Except(before).FirstOrDefault(f => new FileInfo(f).Length > 0)) != null, 60000), "cups-pdf wrote nothing to " + PdfOut);
            // size starts at -1 and takes the file's length on each pass, with 500 ms between
            // reads, so the loop ends once two reads half a second apart agree, e.g. 10240 then
            // 10240.
            for (long size = -1; size != new FileInfo(pdf).Length; Thread.Sleep(500))
                size = new FileInfo(pdf).Length;
            // Quoting keeps a path with spaces as one argument.
            return Run("pdftotext", "\"" + pdf + "\" -");
        }

        [Fact]
        public void RtfAndDvdCoverComeOutOfThePdfPrinter()
        {
            string printer = Printer();
            // The accented letters are written as RTF \' hex escapes, and [KOD] is the placeholder
            // the dictionary below replaces.
            const string rtf = @"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\pard\qc\b\fs36 Tan\'fas\'edtv\'e1ny\b0\par\pard\fs24 Interj\'fak\'f3d: [KOD]\par}";
            Sta.Run(() =>
            {
                // A page too short for the text: Print gives back where the next page starts.
                using (var ctrl = new RichTextBoxPrintCtrl())
                using (var bitmap = new Bitmap(850, 1100))
                using (var g = Graphics.FromImage(bitmap))
                {
                    ctrl.Text = string.Join("\n", Enumerable.Repeat("Egy sor a tanúsítványból, amely a lap szélén tördelődik.", 30));
                    // A 300 by 200 area holds only part of 30 lines, so Print returns the index
                    // where the next page starts, which must lie inside the text.
                    int next = ctrl.Print(0, ctrl.TextLength, new PrintPageEventArgs(g, new Rectangle(50, 50, 300, 200), new Rectangle(0, 0, 850, 1100), new PageSettings()));
                    Assert.InRange(next, 1, ctrl.TextLength - 1);
                    // From that index a 5000-high area takes the rest, and Print returns
                    // TextLength.
                    Assert.Equal(ctrl.TextLength, ctrl.Print(next, ctrl.TextLength, new PrintPageEventArgs(g, new Rectangle(50, 50, 300, 5000), new Rectangle(0, 0, 850, 1100), new PageSettings())));
                }

                // PDFs already present are listed first, so only the new one is read.
                string[] before = Pdfs();
                PrintHelper.Print(new MemoryStream(Encoding.ASCII.GetBytes(rtf)), new Dictionary<string, string> { { "[KOD]", "1234-5678-9012" } });
                string text = Printed(before);
                Assert.Contains("Tanúsítvány", text);
                Assert.Contains("Interjúkód: 1234-5678-9012", text);
            });

            // Listed after the first print, so only the DVD cover's PDF counts.
            string[] printed = Pdfs();
            PrintHelper.PrintDVD(printer, "Kovács Anna interjúja");
            Assert.Contains("Kovács Anna interjúja", Printed(printed));
        }

        [Fact]
        public void ErrorDialogShowsTheMessageInANotificationForm()
        {
            Sta.Run(() =>
            {
                using (var dialogs = new Dialogs())
                {
                    // Both calls return OK; without an argument the text still holds the phrase
                    // checked below.
                    Assert.Equal(DialogResult.OK, ErrorDialog.Show("Nem sikerült menteni."));
                    Assert.Equal(DialogResult.OK, ErrorDialog.Show());
                    // Dialogs caught one text per call.
                    Assert.Equal(2, dialogs.Texts.Count);
                    Assert.Contains("Nem sikerült menteni.", dialogs.Texts[0]);
                    Assert.Contains("forduljon kollégánkhoz", dialogs.Texts[1]);
                }
            });
        }
    }
}
