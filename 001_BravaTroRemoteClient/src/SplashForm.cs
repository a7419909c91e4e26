using System;
using System.Drawing;
using System.Windows.Forms;
using BravaTro.Common;

namespace BravaTro.RemoteClient
{
    /// <summary>
    /// The small borderless window with the logo that shows while the start checks run.
    /// </summary>
    public class SplashForm : Form
    {
        private static SplashForm instance;

        /// <summary>
        /// Shows the splash and paints it at once, since the checks that follow run on the same
        /// thread without a message loop. A second call does nothing.
        /// </summary>
        public static new void Show()
        {
            if (instance != null)
                return;
            instance = new SplashForm();
            ((Form)instance).Show();
            // The window's parts are painted as the display maps them, which takes a few rounds.
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            instance.Refresh();
        }

        /// <summary>
        /// Closes the splash; does nothing when it is not shown.
        /// </summary>
        public static new void Hide()
        {
            if (instance == null)
                return;
            SplashForm form = instance;
            instance = null;
            form.Close();
            form.Dispose();
        }

        private SplashForm()
        {
            ImageButton bLogo = new ImageButton();
            Label lWait = new Label();
            SuspendLayout();

            bLogo.ButtonCursor = Cursors.WaitCursor;
            bLogo.Image = new ImageButtonType("inditas_Logo.PNG");
            bLogo.IsTransparent = false;
            bLogo.Location = new Point((360 - bLogo.Width) / 2, 30);

            lWait.Font = new Font("Arial Narrow", 12.75F);
            lWait.ForeColor = Color.FromArgb(22, 62, 35);
            lWait.Location = new Point(0, 110);
            lWait.Size = new Size(360, 30);
            lWait.Text = "A program indul, kérem várjon...";
            lWait.TextAlign = ContentAlignment.MiddleCenter;

            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.FromArgb(228, 234, 221);
            ClientSize = new Size(360, 160);
            Controls.Add(bLogo);
            Controls.Add(lWait);
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Emléktrezor";
            TopMost = true;
            ResumeLayout(false);
        }
    }
}
