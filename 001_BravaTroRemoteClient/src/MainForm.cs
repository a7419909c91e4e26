using System;
using System.Drawing;
using System.Windows.Forms;
using BravaTro.Common;
using BravaTro.Common.Properties;

namespace BravaTro.RemoteClient
{
    /// <summary>
    /// The program's one window. It shows the configuration wizard until the devices are set up,
    /// then the interview, and when the interview's host closes it uploads the interview.
    /// </summary>
    public class MainForm : Form
    {
        private Panel pView;
        private Label lUpload;
        private InterviewHost host;
        private Control view;
        private bool isUploading;

        public MainForm()
        {
            InitializeComponent();

            if (!Settings.Default.IsConfigured)
            {
                ConfigurationWizard wizard = new ConfigurationWizard();
                wizard.Closed += new EventHandler(wizard_Closed);
                SetView(wizard, "Emléktrezor – beállítás");
            }
            else
                SetView(CreateHost(), "Emléktrezor – interjú");
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Reveal(view, null);
        }

        /// <summary>
        /// Adds the view hidden, filling the window. The window takes the view's size as its
        /// designer, scaled to this machine's font, gives it (1000x600 on the designer's).
        /// </summary>
        private void SetView(Control view, string title)
        {
            this.view = view;
            Text = title;
            ClientSize = view.Size;
            if (Visible)
                CenterToScreen();
            view.Dock = DockStyle.Fill;
            view.Visible = false;
            pView.Controls.Add(view);
        }

        /// <summary>
        /// A plain panel grows from the middle until it fills the window; then the old view goes
        /// and the new one shows. The view itself is shown only at its full size: the interview
        /// host places its capture window when it loads.
        /// </summary>
        private void Reveal(Control view, Control old)
        {
            Panel cover = new Panel();
            cover.BackColor = BackColor;
            cover.Bounds = new Rectangle(pView.Width / 2, pView.Height / 2, 0, 0);
            pView.Controls.Add(cover);
            cover.BringToFront();

            Animation animation = new Animation();
            animation.Control = cover;
            animation.TargetLocation = AnimationLocation.Fill;
            animation.StepCount = 10;
            animation.Interval = 25;
            animation.Finished += delegate
            {
                if (old != null)
                {
                    pView.Controls.Remove(old);
                    old.Dispose();
                }
                view.Visible = true;
                view.BringToFront();
                pView.Controls.Remove(cover);
                cover.Dispose();
                animation.Dispose();
            };
            animation.Start();
        }

        void wizard_Closed(object sender, EventArgs e)
        {
            if (!Settings.Default.IsConfigured)
            {
                // Cancel: the program ends without a saved configuration.
                Close();
                return;
            }

            SetView(CreateHost(), "Emléktrezor – interjú");
            Reveal(view, (Control)sender);
        }

        private InterviewHost CreateHost()
        {
            host = new InterviewHost(Constants.DefaultScenarioFile);
            host.Closed += new EventHandler(host_Closed);
            return host;
        }

        /// <summary>
        /// The host may close from its own threads; the upload runs on the window's thread, which
        /// keeps pumping messages while it waits.
        /// </summary>
        void host_Closed(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(host_Closed), sender, e);
                return;
            }
            if (isUploading || IsDisposed)
                return;

            host.Visible = false;
            // Nothing to upload when the interview ended without answers.
            if (Program.Uploader.IsUploadAvailable())
            {
                isUploading = true;
                lUpload.Visible = true;
                lUpload.BringToFront();
                Program.Uploader.InitUpload();
                Program.Uploader.WaitForFinished();
                isUploading = false;
                if (Program.Uploader.IsSuccess)
                    NotificationForm.ShowDialog("Interjúját feltöltöttük és elmentettük.");
                else
                    NotificationForm.ShowDialog("Az interjú feltöltése megszakadt.");
            }
            Close();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // During the upload the tray icon's menu suspends or aborts it, not the window.
            if (isUploading && e.CloseReason == CloseReason.UserClosing)
                e.Cancel = true;
            base.OnFormClosing(e);
        }

        /// <summary>
        /// The interview host leaves its main loop thread and player running when it closes, so
        /// after an interview the program's threads are stopped too.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (host != null)
                ApplicationHelper.Exit();
        }

        private void InitializeComponent()
        {
            this.pView = new Panel();
            this.lUpload = new Label();
            this.SuspendLayout();
            // 
            // pView
            // 
            this.pView.Dock = DockStyle.Fill;
            this.pView.Name = "pView";
            // 
            // lUpload
            // 
            this.lUpload.Dock = DockStyle.Fill;
            this.lUpload.Font = new Font("Arial Narrow", 15.75F);
            this.lUpload.ForeColor = Color.FromArgb(22, 62, 35);
            this.lUpload.Name = "lUpload";
            this.lUpload.Text = "Interjúját most vágjuk, titkosítjuk és feltöltjük a szerverünkre. Ez hosszabb ideig is eltarthat; a folyamat állását a tálcán lévő ikon mutatja.\r\n\r\nKérem, ne kapcsolja ki a számítógépet!";
            this.lUpload.TextAlign = ContentAlignment.MiddleCenter;
            this.lUpload.Visible = false;
            // 
            // MainForm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.FromArgb(228, 234, 221);
            this.Controls.Add(this.pView);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ResourceHelper.Icons["BravaTro.ico"];
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Emléktrezor – beállítás";
            this.pView.Controls.Add(this.lUpload);
            this.ResumeLayout(false);
        }
    }
}
