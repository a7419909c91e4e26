/*
 * Lets the user pick a microphone and prove it with a short test recording. The list preselects
 * the saved Settings.Default.AudioDevice and writes each choice back. The button starts a
 * recording job into EncoderHelper.TempFile and, pressed again, stops it, after which StopTest
 * judges the recording by that file. Changing the device, leaving the page or disposing it stops a
 * running test.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BravaTro.Common;
using BravaTro.Common.Properties;

namespace BravaTro.RemoteClient.Wizard
{
    /// <summary>
    /// Picks the microphone (Settings.AudioDevice) and makes a test recording with it into
    /// EncoderHelper.TempFile.
    /// </summary>
    public class MicroSetupPage : WizardPage
    {
        private ComboBox cbDevices;
        private ImageButton bTest;
        private Label lStatus;
        private LiveJobProxy job;

        public MicroSetupPage()
        {
            Title = "Mikrofon";
            AddText("Válassza ki, melyik mikrofonnal készüljön az interjú, majd kattintson a Felvétel gombra és " +
                "mondjon néhány szót! A Leállítás gombbal fejezheti be a próbafelvételt.", 100, 70);

            cbDevices = DeviceList.Create(new Point(30, 190), ColorText);
            Controls.Add(cbDevices);
            bTest = AddButton("wizard_proba.PNG", "Felvétel", new Point(480, 186), bTest_Click);
            bTest.Name = "bTest";
            lStatus = AddText("", 250, 120);

            // Changing microphones ends a running test before the new device is saved; unlike the
            // camera preview, the test is not started again.
            DeviceList.Fill(cbDevices, EncoderHelper.GetAudioDevices(), Settings.Default.AudioDevice,
                delegate(string device) { StopTest(); Settings.Default.AudioDevice = device; });
            if (cbDevices.Items.Count == 0)
            {
                bTest.Enabled = false;
                lStatus.Text = "Nem találtam mikrofont. Kérem, csatlakoztasson egy mikrofont, majd indítsa újra a programot!";
            }
        }

        private void bTest_Click(object sender, EventArgs e)
        {
            if (job != null)
            {
                StopTest();
                return;
            }
            try
            {
                // The previous file is removed first, so the size check in StopTest sees only this
                // recording.
                if (File.Exists(EncoderHelper.TempFile))
                    File.Delete(EncoderHelper.TempFile);
                job = EncoderHelper.PrepareMicroTest(Settings.Default.AudioDevice);
                job.Start();
                bTest.Text = "Leállítás";
                lStatus.Text = "Felvétel folyamatban... Mondjon néhány szót, majd kattintson a Leállítás gombra!";
            }
            catch (Exception ex)
            {
                // If Start throws after job was set, StopTest stops and disposes that job; the
                // status text it writes is then replaced by the error.
                StopTest();
                lStatus.Text = "A mikrofont nem sikerült elindítani: " + ex.Message;
            }
        }

        /// <summary>
        /// Stops a running test recording and tells whether it was made.
        /// </summary>
        private void StopTest()
        {
            if (job == null)
                return;
            // The field is cleared before Stop, so the page reads as idle even when Stop throws,
            // and the job is disposed either way.
            LiveJobProxy stopped = job;
            job = null;
            bTest.Text = "Felvétel";
            try
            {
                stopped.Stop();
            }
            finally
            {
                stopped.Dispose();
            }
            // A test counts as made only when the file exists and is longer than zero bytes; a
            // missing or empty file reports failure.
            lStatus.Text = File.Exists(EncoderHelper.TempFile) && new FileInfo(EncoderHelper.TempFile).Length > 0
                ? "A próbafelvétel elkészült, a mikrofon működik."
                : "A próbafelvétel nem készült el. Kérem, válasszon másik mikrofont!";
        }

        protected override void OnPageLeaving()
        {
            StopTest();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && job != null)
            {
                job.Dispose();
                job = null;
            }
            base.Dispose(disposing);
        }
    }
}
