/*
 * Builds a small fixed-size dialog in code: a prompt label above one text box, masked when
 * isPassword is true, and OK and Cancel buttons whose DialogResult closes the form.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BravaTro.RemoteClient.Interview
{
    /// <summary>
    /// Asks for one value, e.g. the activation password. After ShowDialog, Text is the typed
    /// value.
    /// </summary>
    public class InputDialog : Form
    {
        private readonly Label lPrompt = new Label();
        private readonly TextBox tValue = new TextBox();
        private readonly Button bOk = new Button();
        private readonly Button bCancel = new Button();

        public InputDialog(string prompt, bool isPassword)
        {
            // base.Text is used because the new Text property below hides the form caption; plain
            // Text here would fill the text box instead of the title bar.
            base.Text = "Emléktrezor";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 120);
            BackColor = Color.FromArgb(228, 234, 221);
            ForeColor = Color.FromArgb(22, 62, 35);
            Font = new Font("Arial Narrow", 12F);

            lPrompt.Text = prompt;
            lPrompt.SetBounds(12, 10, 336, 24);
            tValue.SetBounds(12, 40, 336, 24);
            tValue.UseSystemPasswordChar = isPassword;

            bOk.Text = "OK";
            // A button with a DialogResult closes a modal form with that result when clicked, so
            // no Click handler is needed.
            bOk.DialogResult = DialogResult.OK;
            bOk.SetBounds(168, 80, 85, 28);
            bCancel.Text = "Mégse";
            bCancel.DialogResult = DialogResult.Cancel;
            bCancel.SetBounds(263, 80, 85, 28);

            Controls.AddRange(new Control[] { lPrompt, tValue, bOk, bCancel });
            // Enter presses OK and Esc presses Cancel.
            AcceptButton = bOk;
            CancelButton = bCancel;
        }

        /// <summary>
        /// The typed value (the caption is not this Text).
        /// </summary>
        public new string Text
        {
            get { return tValue.Text; }
            set { tValue.Text = value; }
        }
    }
}
