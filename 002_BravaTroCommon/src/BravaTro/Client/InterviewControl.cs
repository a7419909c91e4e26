/*
 * Shows up to six image buttons at a time by moving them into one of seven stacked table layouts
 * and bringing that layout to the front. Both SetButtons overloads replace the shared buttons list
 * and then call RefreshButtons. RefreshButtons keeps the buttons whose condition holds, places
 * them in the panels for that count in list order, and centers them. Clicks on buttons built from
 * ControlButton definitions go through button_Clicked, which drops repeat clicks and runs the
 * definition's Execute. The Load handler docks every layout before the first refresh, so only
 * z-order decides which layout is visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BravaTro.Common;

namespace BravaTro.Client
{
    public partial class InterviewControl : UserControl, IControlForm
    {
        /// <summary>
        /// Current buttons in display order; a visible button's position in this list decides which
        /// panel slot it gets.
        /// </summary>
        private List<ImageButton> buttons = new List<ImageButton>();

        /// <summary>
        /// Set when the control is constructed, so a click in the first second after construction
        /// is ignored.
        /// </summary>
        private DateTime lastClickTime = DateTime.Now;

        public InterviewControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Returns true when the last accepted click was at most 1.0 s ago. The timestamp moves
        /// only on accepted clicks: with clicks at 0, 0.5, 1.0 and 1.5 s, only 0 and 1.5 are
        /// accepted.
        /// </summary>
        private Boolean DoubleClickProtection()
        {
            Boolean protect = false;

            if ((DateTime.Now - this.lastClickTime).TotalSeconds <= 1.0)
                protect = true;
            else
                this.lastClickTime = DateTime.Now;

            return protect;
        }

        #region IControlForm Members

        /// <summary>
        /// Calls from other threads are re-run on the UI thread through Invoke. Each definition
        /// becomes an ImageButton whose Tag holds the definition, which RefreshButtons and
        /// button_Clicked read back later.
        /// </summary>
        public void SetButtons(List<ControlButton> controlButtons)
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate { this.SetButtons(controlButtons); });
                return;
            }

            // Detaches the handler from old buttons before the list is cleared, so they no longer
            // run their definitions.
            foreach (ImageButton button in this.buttons)
                if (button.Tag != null)
                    button.Click -= this.button_Clicked;

            this.buttons.Clear();

            foreach (ControlButton buttonDefinition in controlButtons)
            {
                ImageButton button = ImageButton.GetButton(buttonDefinition.Image);
                button.Tag = buttonDefinition;
                button.Click += this.button_Clicked;

                button.IsTransparent = true;

                this.buttons.Add(button);
            }

            this.RefreshButtons();
            // Processes pending window messages, such as repaints, before returning to the caller.
            Application.DoEvents();
        }

        /// <summary>
        /// Takes the buttons as given and does not attach button_Clicked; their Tag alone decides
        /// filtering in RefreshButtons and what GetButtons returns.
        /// </summary>
        public void SetButtons(List<ImageButton> imageButtons)
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate { this.SetButtons(imageButtons); });
                return;
            }

            foreach (ImageButton button in this.buttons)
                if (button.Tag != null)
                    button.Click -= this.button_Clicked;

            this.buttons.Clear();

            foreach (ImageButton button in imageButtons)
                this.buttons.Add(button);

            this.RefreshButtons();
            Application.DoEvents();
        }

        /// <summary>
        /// Returns one entry per button in list order; the entry is null when the button's Tag is
        /// not a ControlButton.
        /// </summary>
        public List<ControlButton> GetButtons()
        {
            List<ControlButton> controlButtons = new List<ControlButton>();

            foreach (ImageButton button in this.buttons)
                controlButtons.Add(button.Tag as ControlButton);

            return controlButtons;
        }

        /// <summary>
        /// A button with no ControlButton tag is always shown; the others are shown only when
        /// EvaluateCondition returns true. For example, five buttons with two false conditions
        /// leave three, which go to pButton31 to pButton33 in list order before layout3button is
        /// brought to the front. More than six visible buttons throws.
        /// </summary>
        public void RefreshButtons()
        {
            List<ImageButton> actualButtons = new List<ImageButton>();

            foreach (ImageButton button in this.buttons)
            {
                ControlButton controlButton = button.Tag as ControlButton;
                if ((controlButton == null) || controlButton.EvaluateCondition())
                    actualButtons.Add(button);
            }

            switch (actualButtons.Count)
            {
                case 0:
                    // With no visible buttons, only the logo layout shows.
                    this.layout0button.BringToFront();
                    break;

                case 1:
                    // With a single button, it is placed directly in the table cell, and Anchor
                    // None centers it there without AlignButton.
                    this.layout1button.Controls.Clear();

                    this.layout1button.Controls.Add(actualButtons[0]);

                    foreach (ImageButton button in actualButtons)
                        button.Anchor = AnchorStyles.None;

                    this.layout1button.BringToFront();
                    break;

                case 2:
                    // Slots are cleared first so buttons from an earlier refresh don't remain in
                    // them; adding a control to a panel also takes it out of its previous parent.
                    this.pButton21.Controls.Clear();
                    this.pButton22.Controls.Clear();

                    this.pButton21.Controls.Add(actualButtons[0]);
                    this.pButton22.Controls.Add(actualButtons[1]);

                    // Alignment must follow the Add calls, since AlignButton reads the button's
                    // parent.
                    foreach (ImageButton button in actualButtons)
                        this.AlignButton(button);

                    this.layout2button.BringToFront();
                    break;

                case 3:
                    this.pButton31.Controls.Clear();
                    this.pButton32.Controls.Clear();
                    this.pButton33.Controls.Clear();

                    this.pButton31.Controls.Add(actualButtons[0]);
                    this.pButton32.Controls.Add(actualButtons[1]);
                    this.pButton33.Controls.Add(actualButtons[2]);

                    foreach (ImageButton button in actualButtons)
                        this.AlignButton(button);

                    this.layout3button.BringToFront();
                    break;

                case 4:
                    this.pButton41.Controls.Clear();
                    this.pButton42.Controls.Clear();
                    this.pButton43.Controls.Clear();
                    this.pButton44.Controls.Clear();

                    this.pButton41.Controls.Add(actualButtons[0]);
                    this.pButton42.Controls.Add(actualButtons[1]);
                    this.pButton43.Controls.Add(actualButtons[2]);
                    this.pButton44.Controls.Add(actualButtons[3]);

                    foreach (ImageButton button in actualButtons)
                        this.AlignButton(button);

                    this.layout4button.BringToFront();
                    break;

                case 5:
                    this.pButton51.Controls.Clear();
                    this.pButton52.Controls.Clear();
                    this.pButton53.Controls.Clear();
                    this.pButton54.Controls.Clear();
                    this.pButton55.Controls.Clear();

                    this.pButton51.Controls.Add(actualButtons[0]);
                    this.pButton52.Controls.Add(actualButtons[1]);
                    this.pButton53.Controls.Add(actualButtons[2]);
                    this.pButton54.Controls.Add(actualButtons[3]);
                    this.pButton55.Controls.Add(actualButtons[4]);

                    foreach (ImageButton button in actualButtons)
                        this.AlignButton(button);

                    this.layout5button.BringToFront();
                    break;

                case 6:
                    this.pButton61.Controls.Clear();
                    this.pButton62.Controls.Clear();
                    this.pButton63.Controls.Clear();
                    this.pButton64.Controls.Clear();
                    this.pButton65.Controls.Clear();
                    this.pButton66.Controls.Clear();

                    this.pButton61.Controls.Add(actualButtons[0]);
                    this.pButton62.Controls.Add(actualButtons[1]);
                    this.pButton63.Controls.Add(actualButtons[2]);
                    this.pButton64.Controls.Add(actualButtons[3]);
                    this.pButton65.Controls.Add(actualButtons[4]);
                    this.pButton66.Controls.Add(actualButtons[5]);

                    foreach (ImageButton button in actualButtons)
                        this.AlignButton(button);

                    this.layout6button.BringToFront();
                    break;

                default:
                    throw new Exception("Csak 0, 1, 2, 3, 4, 5 vagy 6 gomb látszhat egyszerre");
            }
        }

        /// <summary>
        /// Centers the button in its parent panel using the panel's size at this moment: for a
        /// 103x70 panel and an 80x40 button, the location is (11, 15). A button whose parent is not
        /// a Panel is left where it is.
        /// </summary>
        private void AlignButton(ImageButton button)
        {
            Panel panel = button.Parent as Panel;
            if (panel == null)
                return;

            button.Location = new System.Drawing.Point((panel.Width - button.Width) / 2, (panel.Height - button.Height) / 2);
        }

        /// <summary>
        /// Any exception from the Tag cast or from Execute is logged as a warning and is not passed
        /// on to the event loop.
        /// </summary>
        private void button_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (this.DoubleClickProtection())
                    return;

                ImageButton button = sender as ImageButton;
                if (button == null)
                    return;

                ControlButton controlButton = (ControlButton)button.Tag;

                controlButton.Execute();
            }
            catch (Exception ex)
            {
                ErrorReport.WriteWarning("Unexpected error during button_Clicked", ex);
            }
        }

        #endregion

        /// <summary>
        /// The designer places the layouts side by side; filling the control with all of them
        /// stacks them, so BringToFront in RefreshButtons alone selects the visible one.
        /// </summary>
        private void InterviewControl_Load(object sender, EventArgs e)
        {
            this.layout0button.Dock = System.Windows.Forms.DockStyle.Fill;

            this.layout1button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout2button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout3button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout4button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout5button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout6button.Dock = System.Windows.Forms.DockStyle.Fill;

            this.RefreshButtons();
        }
    }
}
