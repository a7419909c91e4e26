using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Runs a test body on an STA thread, as WinForms needs, and rethrows what it threw.
    /// </summary>
    static class Sta
    {
        public static void Run(Action body)
        {
            Exception error = null;
            var thread = new Thread(() => { try { body(); } catch (Exception e) { error = e; } });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            if (!thread.Join(TimeSpan.FromMinutes(3))) throw new TimeoutException("UI test hung");
            if (error != null) throw new Exception("UI test failed", error);
        }

        /// <summary>
        /// Pumps messages until the condition holds or the time runs out.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 20000)
        {
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                if (DateTime.Now > end) return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }
    }

    /// <summary>
    /// Answers the modal dialogs that the code under test opens on this thread (NotificationForm,
    /// MessageBox, InputDialog ...): a timer ticks inside their message loop, records each
    /// dialog's texts and closes it with the answer the test chose.
    /// </summary>
    sealed class Dialogs : IDisposable
    {
        readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
        readonly HashSet<Form> known;
        public readonly List<string> Texts = new List<string>();
        public Func<Form, DialogResult> Answer = f => DialogResult.OK;
        public Action<Form> Fill = f => { };

        public Dialogs()
        {
            known = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (known.Contains(form) || !form.Modal || !form.Visible) continue;
                    known.Add(form);
                    Texts.Add(string.Join("\n", AllTexts(form)));
                    Fill(form);
                    form.DialogResult = Answer(form);
                }
            };
            timer.Start();
        }

        static IEnumerable<string> AllTexts(Control control)
        {
            yield return control.Text;
            foreach (Control child in control.Controls)
                foreach (string text in AllTexts(child))
                    yield return text;
        }

        public string All { get { return string.Join("\n---\n", Texts); } }

        public void Dispose()
        {
            timer.Dispose();
        }
    }

    static class Upload
    {
        /// <summary>
        /// The service stand-in's data folder, as the test command sets it.
        /// </summary>
        public static readonly string Data = Environment.GetEnvironmentVariable("MKSERVICE_DATA") ?? "/tmp/mkservice-data";

        /// <summary>
        /// A priced normal interview on the service stand-in whose password is "jelszo".
        /// </summary>
        public static long CreateInterview(BravaTro.Common.Service.MKService service)
        {
            return service.CreateInterview("a@example.com", BravaTro.Common.EncryptionHelper.GetPasswordHash("jelszo"), false,
                "", "", "", "", "", "", "", "", "", "", "", 0, 1, BravaTro.Common.Service.InterviewType.Normal);
        }

        /// <summary>
        /// The uploader thread's body, run on the calling thread, where Dialogs answers its
        /// questions.
        /// </summary>
        public static void ProcessFiles(BravaTro.Common.InterviewUploader uploader)
        {
            typeof(BravaTro.Common.InterviewUploader).GetMethod("ProcessFiles", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(uploader, null);
        }
    }
}
