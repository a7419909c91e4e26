/*
 * A modal dialog that shows an error report read-only and scrollable, and reduces the user's
 * choice to OK (send) or Cancel through the static ShowDialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravaTro.Common.GUI
{
    /// <summary>
    /// Shows an error text and asks whether the error report may be sent. OK means send, Cancel
    /// means keep it.
    /// </summary>
    public class SendErrorDialog : Form
    {
        private TextBox tMessage;
        private Label lQuestion;
        private Button bSend;
        private Button bCancel;

        public SendErrorDialog(string message)
        {
            InitializeComponent();
            // A CRLF first becomes LF, then every LF becomes Environment.NewLine, so text with
            // lone LFs, which a multiline TextBox does not break on, still shows its lines; null
            // shows as empty.
            tMessage.Text = (message ?? "").Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
            // Leaves the caret at the start with nothing selected.
            tMessage.Select(0, 0);
        }

        private void InitializeComponent()
        {
            tMessage = new TextBox();
            lQuestion = new Label();
            bSend = new Button();
            bCancel = new Button();

            tMessage.Multiline = true;
            tMessage.ReadOnly = true;
            tMessage.ScrollBars = ScrollBars.Both;
            tMessage.WordWrap = false;
            tMessage.BackColor = SystemColors.Window;
            tMessage.Location = new Point(12, 12);
            tMessage.Size = new Size(496, 220);
            tMessage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            lQuestion.Text = "Elküldi ezt a hibajelentést a szoftver készítőinek?";
            lQuestion.Location = new Point(12, 240);
            lQuestion.Size = new Size(496, 36);
            lQuestion.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            bSend.Text = "Küldés";
            bSend.DialogResult = DialogResult.OK;
            bSend.Location = new Point(312, 282);
            bSend.Size = new Size(95, 28);
            bSend.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            bCancel.Text = "Mégse";
            bCancel.DialogResult = DialogResult.Cancel;
            bCancel.Location = new Point(413, 282);
            bCancel.Size = new Size(95, 28);
            bCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            Text = "Hibajelentés";
            ClientSize = new Size(520, 322);
            MinimumSize = new Size(360, 240);
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = true;
            TopMost = true;
            MaximizeBox = false;
            MinimizeBox = false;
            AcceptButton = bSend;
            CancelButton = bCancel;
            Controls.AddRange(new Control[] { tMessage, lQuestion, bSend, bCancel });
        }

        /// <summary>
        /// Shows the error text (read-only, scrollable) and returns OK when the user chose to send
        /// the report.
        /// </summary>
        public static DialogResult ShowDialog(string message)
        {
            using (SendErrorDialog dialog = new SendErrorDialog(message))
            {
                // Any result other than OK, such as closing the window, counts as Cancel.
                return dialog.ShowDialog() == DialogResult.OK ? DialogResult.OK : DialogResult.Cancel;
            }
        }
    }
}
