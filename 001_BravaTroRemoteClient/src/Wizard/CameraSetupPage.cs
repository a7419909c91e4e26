/*
 * Lets the user pick a camera and check its picture. The list comes from
 * EncoderHelper.GetVideoDevices with the saved Settings.Default.VideoDevice preselected, and each
 * choice is written back to that setting. The test button starts or stops a live preview drawn
 * into the black panel. The preview field is set only while a preview runs, and leaving or
 * disposing the page ends any preview still on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BravaTro.Common;
using BravaTro.Common.Properties;

namespace BravaTro.RemoteClient.Wizard
{
    /// <summary>
    /// Picks the camera (Settings.VideoDevice) and shows its picture on a panel until the page is
    /// left.
    /// </summary>
    public class CameraSetupPage : WizardPage
    {
        private ComboBox cbDevices;
        private ImageButton bTest;
        private Panel pPreview;
        private Label lStatus;
        private LiveJobProxy preview;

        public CameraSetupPage()
        {
            Title = "Kamera";
            AddText("Válassza ki, melyik kamerával készüljön az interjú, és a Kamerakép gombbal nézze meg a képét! " +
                "Állítsa be a kamerát úgy, hogy az arca a kép közepére essen.", 100, 70);

            cbDevices = DeviceList.Create(new Point(30, 180), ColorText);
            Controls.Add(cbDevices);
            bTest = AddButton("wizard_proba.PNG", "Kamerakép", new Point(480, 176), bTest_Click);
            bTest.Name = "bTest";

            pPreview = new Panel();
            pPreview.BackColor = Color.Black;
            pPreview.Location = new Point(30, 225);
            pPreview.Name = "pPreview";
            pPreview.Size = new Size(384, 288);
            Controls.Add(pPreview);
            lStatus = AddText("", 225, 288);
            lStatus.Location = new Point(430, 225);
            lStatus.Size = new Size(240, 288);

            // The setter runs once here for the preselected device and again on each change of
            // selection. It goes through StopPreview, which writes bTest.Text, so bTest must be
            // created before this call. Switching cameras during a preview stops it, saves the new
            // device and starts the preview again on that device.
            DeviceList.Fill(cbDevices, EncoderHelper.GetVideoDevices(), Settings.Default.VideoDevice, delegate(string device)
            {
                bool wasShowing = preview != null;
                StopPreview();
                Settings.Default.VideoDevice = device;
                if (wasShowing)
                    StartPreview();
            });
            // With no camera listed, nothing is selected and the setter never runs, so the saved
            // setting keeps its old value.
            if (cbDevices.Items.Count == 0)
            {
                bTest.Enabled = false;
                lStatus.Text = "Nem találtam kamerát. Kérem, csatlakoztasson egy kamerát, majd indítsa újra a programot!";
            }
        }

        private void bTest_Click(object sender, EventArgs e)
        {
            if (preview != null)
                StopPreview();
            else
                StartPreview();
        }

        private void StartPreview()
        {
            try
            {
                preview = EncoderHelper.PrepareCameraTest(Settings.Default.VideoDevice, pPreview);
                bTest.Text = "Kép kikapcsolása";
                lStatus.Text = "Ha látja a kamera képét, kattintson a Befejezés gombra!";
            }
            catch (Exception ex)
            {
                // Here StopPreview only resets the button text, since preview is still null when
                // PrepareCameraTest throws.
                StopPreview();
                lStatus.Text = "A kamerát nem sikerült elindítani: " + ex.Message;
            }
        }

        private void StopPreview()
        {
            bTest.Text = "Kamerakép";
            if (preview == null)
                return;
            // The field is cleared before Stop, so a Stop that throws still leaves the page in its
            // not-showing state. The finally block disposes the job and asks the panel to repaint.
            LiveJobProxy stopped = preview;
            preview = null;
            try
            {
                stopped.Stop();
            }
            finally
            {
                stopped.Dispose();
                pPreview.Invalidate();
            }
        }

        protected override void OnPageLeaving()
        {
            StopPreview();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && preview != null)
            {
                preview.Dispose();
                preview = null;
            }
            base.Dispose(disposing);
        }
    }
}
