/*
 * Base class for the configuration wizard's pages: it lays out a fixed 700x600 page with a title
 * label and four image buttons along the bottom, and derived pages add their own labels and
 * buttons through AddText and AddButton. The Buttons flags decide which of the four buttons are
 * visible. Each click first runs OnPageLeaving and then raises the matching event, so a page can
 * stop its own work before the listener reacts. The page does not navigate itself; it only reports
 * the clicks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BravaTro.Common;

namespace BravaTro.RemoteClient.Wizard
{
    /// <summary>
    /// A page of the configuration wizard: its title on top, the page's own controls, and along
    /// the bottom the Cancel, Prev, Next and Finish buttons that Buttons shows.
    /// </summary>
    public class WizardPage : UserControl
    {
        public event EventHandler CancelClicked;
        public event EventHandler NextClicked;
        public event EventHandler PrevClicked;
        public event EventHandler FinishClicked;

        /// <summary>
        /// Shared by the title, the texts and the button captions; derived pages reach it because
        /// it is protected.
        /// </summary>
        protected static readonly Color ColorText = Color.FromArgb(22, 62, 35);

        private WizardButton buttons;

        public WizardPage()
        {
            InitializeComponent();
            // Going through the setter rather than the field hides all four buttons at once, so
            // the visibilities match the flags from the start.
            Buttons = WizardButton.None;
        }

        public string Title
        {
            get { return lTitle.Text; }
            set { lTitle.Text = value; }
        }

        public WizardButton Buttons
        {
            get { return buttons; }
            set
            {
                buttons = value;
                // Each button follows its own flag bit, so Next | Finish shows both; Next and
                // Finish sit at the same point (523, 534), one over the other.
                bPrev.Visible = (value & WizardButton.Prev) != 0;
                bNext.Visible = (value & WizardButton.Next) != 0;
                bCancel.Visible = (value & WizardButton.Cancel) != 0;
                bFinish.Visible = (value & WizardButton.Finish) != 0;
            }
        }

        /// <summary>
        /// Called when one of the buttons leaves the page, before the wizard hears of it. Pages
        /// stop their device tests here.
        /// </summary>
        protected virtual void OnPageLeaving()
        {
        }

        /// <summary>
        /// All four click handlers go through here, so OnPageLeaving always runs before the event.
        /// A null handler (no subscriber) only skips raising the event.
        /// </summary>
        private void LeavePage(EventHandler handler)
        {
            OnPageLeaving();
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void bCancel_Click(object sender, EventArgs e)
        {
            LeavePage(CancelClicked);
        }

        private void bPrev_Click(object sender, EventArgs e)
        {
            LeavePage(PrevClicked);
        }

        private void bNext_Click(object sender, EventArgs e)
        {
            LeavePage(NextClicked);
        }

        private void bFinish_Click(object sender, EventArgs e)
        {
            LeavePage(FinishClicked);
        }

        /// <summary>
        /// A label for the page's text, placed below the title.
        /// </summary>
        protected Label AddText(string text, int top, int height)
        {
            Label label = new Label();
            label.ForeColor = ColorText;
            // Left edge 30 and width 640 leave a 30-pixel margin on each side of the 700-wide
            // page, as the title has; the Right anchor widens the label with the page.
            label.Location = new Point(30, top);
            label.Size = new Size(640, height);
            label.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label.Text = text;
            Controls.Add(label);
            return label;
        }

        /// <summary>
        /// A button of the page with the generic button picture and its caption.
        /// </summary>
        protected ImageButton AddButton(string name, string text, Point location, EventHandler click)
        {
            ImageButton button = new ImageButton();
            button.ButtonCursor = Cursors.Hand;
            // Setting Image reads the picture to size the button, and ImageButtonType throws
            // FileNotFoundException for a name that is not an embedded image, so a missing picture
            // fails while the page is built.
            button.Image = new ImageButtonType(name);
            button.IsTransparent = false;
            button.Location = location;
            button.Name = name;
            button.ForeColor = ColorText;
            button.Text = text;
            button.Click += click;
            Controls.Add(button);
            return button;
        }

        /// <summary>
        /// AddButton only needs Controls, so it already works here. It names each button after its
        /// image file, and the names set right after it override that.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.FromArgb(228, 234, 221);
            this.Font = new Font("Arial Narrow", 12.75F);
            this.Name = "WizardPage";
            this.Size = new Size(700, 600);
            // 
            // lTitle
            // 
            this.lTitle = new Label();
            this.lTitle.Font = new Font("Arial Narrow", 20.25F, FontStyle.Bold);
            this.lTitle.ForeColor = ColorText;
            this.lTitle.Location = new Point(30, 35);
            this.lTitle.Name = "lTitle";
            this.lTitle.Size = new Size(640, 40);
            this.lTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.Controls.Add(this.lTitle);

            this.bCancel = AddButton("wizard_megszakitas.PNG", "Mégsem", new Point(30, 534), this.bCancel_Click);
            this.bCancel.Name = "bCancel";
            this.bCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.bPrev = AddButton("general_vissza.PNG", "Vissza", new Point(360, 534), this.bPrev_Click);
            this.bPrev.Name = "bPrev";
            this.bPrev.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.bNext = AddButton("wizard_tovabb.PNG", "Tovább", new Point(523, 534), this.bNext_Click);
            this.bNext.Name = "bNext";
            this.bNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.bFinish = AddButton("wizard_befejezes.PNG", "Befejezés", new Point(523, 534), this.bFinish_Click);
            this.bFinish.Name = "bFinish";
            this.bFinish.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Created in InitializeComponent, which the constructor calls before anything else uses
        /// them.
        /// </summary>
        private Label lTitle;
        private ImageButton bCancel;
        private ImageButton bPrev;
        private ImageButton bNext;
        private ImageButton bFinish;
    }
}
