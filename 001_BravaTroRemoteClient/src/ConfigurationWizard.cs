using System;
using System.Collections.Generic;
using System.Windows.Forms;

using BravaTro.Common;
using BravaTro.Common.Properties;
using BravaTro.RemoteClient.Wizard;

namespace BravaTro.RemoteClient
{
    /// <summary>
    /// Hosts the wizard pages in pWizard with a side menu of page labels and arrows. Closed is
    /// raised on both Finish and Cancel, so a listener can tell them apart only by
    /// Settings.Default.IsConfigured.
    /// </summary>
    public class ConfigurationWizard : UserControl, ICloseable
    {

        public event EventHandler Closed;

        private List<WizardPage> Pages;
        private List<PictureBox> PageArrows;

        private List<Label> PageLabels;
        private int activePage;
        public int ActivePage
        {
            get
            {
                return activePage;
            }
            set
            {
                // Prev on the first page or Next on the last lands here. An out-of-range value
                // throws instead of being clamped.
                if (value < 0 || value >= Pages.Count)
                {
                    throw new IndexOutOfRangeException("There is no wizard page with index: " + value);
                }
                activePage = value;
                // All pages are docked Fill in the same panel, so bringing one to the front is
                // what shows it.
                Pages[activePage].BringToFront();

                for (int i = 0; i < Pages.Count; i++)
                {
                    if (i != activePage)
                    {
                        PageLabels[i].ForeColor = Constants.ColorWizardFont;
                        // The last page has no arrow, so PageArrows is one shorter than Pages and
                        // must not be indexed for it.
                        if (i != Pages.Count - 1)
                        {
                            PageArrows[i].Image = ResourceHelper.Images["wizard_Arrow.png"];
                        }
                    }
                    else
                    {
                        PageLabels[i].ForeColor = Constants.ColorWizardSelectedFont;
                        if (i != Pages.Count - 1)
                        {
                            PageArrows[i].Image = ResourceHelper.Images["wizard_SelectedArrow.png"];
                        }
                    }

                }

            }

        }

        public ConfigurationWizard()
        {
            InitializeComponent();

            Pages = new List<WizardPage>() {
            new WelcomePage(),
            new SpeakerSetupPage(),
            new MicroSetupPage(),
            new CameraSetupPage()
            };
            PageArrows = new List<PictureBox>();
            PageLabels = new List<Label>();

            if (Pages.Count > 0)
            {
                // Labels sit on even rows and arrows on the odd rows between them, so n pages need
                // 2n-1 rows. For example, 4 pages need 7 rows (0 to 6).
                tPageButtons.RowCount = Pages.Count * 2 - 1;
            }
            // RowStyles is padded so that indexes i*2 and i*2+1 exist for every page used below.
            while (tPageButtons.RowStyles.Count < tPageButtons.RowCount)
            {
                tPageButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            }

            for (int i = 0; i < Pages.Count; i++)
            {
                this.pWizard.Controls.Add(Pages[i]);

                Label l = new Label();
                l.Anchor = AnchorStyles.None;
                l.Text = Pages[i].Title.ToUpper();
                l.Font = Constants.FontWizardMenu;
                l.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                l.AutoSize = false;
                PageLabels.Add(l);
                tPageButtons.Controls.Add(l);
                tPageButtons.RowStyles[i * 2].SizeType = SizeType.Absolute;
                tPageButtons.RowStyles[i * 2].Height = 30f;
                l.Dock = DockStyle.Fill;

                if (i < Pages.Count - 1)
                {
                    PictureBox pb = new PictureBox();
                    pb.SizeMode = PictureBoxSizeMode.AutoSize;
                    PageArrows.Add(pb);
                    tPageButtons.Controls.Add(pb);
                    tPageButtons.RowStyles[i * 2 + 1].SizeType = SizeType.Percent;
                    // This is integer division, so the arrow rows split 100 percent evenly and
                    // truncated. With 4 pages, each of the 3 arrow rows gets 33.
                    tPageButtons.RowStyles[i * 2 + 1].Height = 100 / (Pages.Count - 1);
                    pb.Image = ResourceHelper.Images["wizard_Arrow.png"];
                    pb.Anchor = AnchorStyles.None;
                }

                if (i == 0)
                {
                    // The i == 0 branch wins, so a lone page would get no Finish button.
                    Pages[i].Buttons = WizardButton.Next | WizardButton.Cancel;
                }
                else if (i == Pages.Count - 1)
                {
                    Pages[i].Buttons = WizardButton.Prev | WizardButton.Cancel | WizardButton.Finish;
                }
                else
                {
                    Pages[i].Buttons = WizardButton.Prev | WizardButton.Next | WizardButton.Cancel;
                }

                Pages[i].Dock = DockStyle.Fill;

                Pages[i].CancelClicked += new EventHandler(ConfigurationWizard_CancelClicked);
                Pages[i].NextClicked += new EventHandler(ConfigurationWizard_NextClicked);
                Pages[i].PrevClicked += new EventHandler(ConfigurationWizard_PrevClicked);
                Pages[i].FinishClicked += new EventHandler(ConfigurationWizard_FinishClicked);
            }

        }


        private void ConfigurationWizard_Load(object sender, EventArgs e)
        {
            // Label colors and the selected arrow are painted only when ActivePage is set. This
            // first assignment applies them.
            ActivePage = 0;
        }

        void ConfigurationWizard_FinishClicked(object sender, EventArgs e)
        {
            // Only Finish persists IsConfigured, and it is saved before Closed is raised. Cancel
            // closes without changing it.
            Settings.Default.IsConfigured = true;
            Settings.Default.Save();
            if (Closed != null) Closed(this, EventArgs.Empty);
        }

        void ConfigurationWizard_PrevClicked(object sender, EventArgs e)
        {
            ActivePage--;
        }

        void ConfigurationWizard_NextClicked(object sender, EventArgs e)
        {
            ActivePage++;
        }

        void ConfigurationWizard_CancelClicked(object sender, EventArgs e)
        {
            if (Closed != null) Closed(this, EventArgs.Empty);
        }


        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tPageButtons = new System.Windows.Forms.TableLayoutPanel();
            this.pWizard = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.imageButton1 = new BravaTro.Common.ImageButton();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tPageButtons
            // 
            this.tPageButtons.ColumnCount = 1;
            this.tPageButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 300F));
            this.tPageButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tPageButtons.Location = new System.Drawing.Point(0, 50);
            this.tPageButtons.Name = "tPageButtons";
            this.tPageButtons.RowCount = 1;
            this.tPageButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tPageButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 454F));
            this.tPageButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 454F));
            this.tPageButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 454F));
            this.tPageButtons.Size = new System.Drawing.Size(300, 411);
            this.tPageButtons.TabIndex = 0;
            // 
            // pWizard
            // 
            this.pWizard.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(234)))), ((int)(((byte)(221)))));
            this.pWizard.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pWizard.Location = new System.Drawing.Point(0, 0);
            this.pWizard.Margin = new System.Windows.Forms.Padding(0, 1, 1, 0);
            this.pWizard.Name = "pWizard";
            this.pWizard.Size = new System.Drawing.Size(700, 600);
            this.pWizard.TabIndex = 10;
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.Black;
            this.panel5.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel5.Location = new System.Drawing.Point(699, 0);
            this.panel5.Margin = new System.Windows.Forms.Padding(0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(1, 600);
            this.panel5.TabIndex = 11;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(214)))), ((int)(((byte)(184)))));
            this.panel1.Controls.Add(this.imageButton1);
            this.panel1.Controls.Add(this.tPageButtons);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(700, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(300, 600);
            this.panel1.TabIndex = 12;
            // 
            // imageButton1
            // 
            this.imageButton1.ButtonCursor = System.Windows.Forms.Cursors.Hand;
            this.imageButton1.Image = new BravaTro.Common.ImageButtonType("wizard_Logo.PNG");
            this.imageButton1.IsTransparent = false;
            this.imageButton1.Location = new System.Drawing.Point(53, 524);
            this.imageButton1.MaximumSize = new System.Drawing.Size(227, 53);
            this.imageButton1.MinimumSize = new System.Drawing.Size(227, 53);
            this.imageButton1.Name = "imageButton1";
            this.imageButton1.Size = new System.Drawing.Size(227, 53);
            this.imageButton1.TabIndex = 1;
            // 
            // ConfigurationWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(234)))), ((int)(((byte)(221)))));
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.panel5);
            this.Controls.Add(this.pWizard);
            this.Controls.Add(this.panel1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ConfigurationWizard";
            this.Size = new System.Drawing.Size(1000, 600);
            this.Load += new System.EventHandler(this.ConfigurationWizard_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.TableLayoutPanel tPageButtons;
        private System.Windows.Forms.Panel pWizard;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel1;
        private ImageButton imageButton1;
    }
}
