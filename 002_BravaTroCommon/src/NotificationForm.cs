/*
 * A program-wide message dialog with either one button or a yes/no pair, sized to its text. The
 * static ShowDialog picks the thread it opens on. From another thread, it is the thread of the
 * last visible form that is not a NotificationForm. With no such form, a new STA thread is used
 * when the caller is not STA. Otherwise it is the calling thread. The constructor measures the
 * message, places the buttons below it and sizes the window to fit both.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace BravaTro.Common
{
    /// <summary>
    /// The program's message box: a modal dialog with the message and "Rendben", or "Igen" and
    /// "Nem". It can be called from any thread, also before the main window exists.
    /// </summary>
    public class NotificationForm : Form
    {
        private static readonly Color ColorText = Color.FromArgb(22, 62, 35);
        private static readonly Color ColorButton = Color.FromArgb(200, 214, 184);
        /// <summary>
        /// Width of the message label; the window adds a 30-pixel margin on each side, and the
        /// button positions are centred on this width.
        /// </summary>
        private const int TextWidth = 440;

        public static DialogResult ShowDialog(string message)
        {
            return ShowDialog(message, false);
        }

        /// <summary>
        /// Returns Yes or No when yesNo, OK otherwise. From another thread the dialog opens on the
        /// thread of the visible window it belongs to; without one, on an STA thread of its own.
        /// </summary>
        public static DialogResult ShowDialog(string message, bool yesNo)
        {
            Form owner = FindOwner();
            // A form's controls belong to the thread that created its handle, so the dialog is
            // shown through Invoke on that thread, and the caller blocks until the user answers.
            if (owner != null && owner.InvokeRequired)
                return (DialogResult)owner.Invoke(new Func<DialogResult>(() => Show(message, yesNo, owner)));

            // WinForms dialogs need an STA thread. A caller without an owner on a non-STA thread
            // gets a fresh STA thread, and Join keeps the call blocking.
            if (owner == null && Thread.CurrentThread.GetApartmentState() != ApartmentState.STA)
            {
                DialogResult result = DialogResult.None;
                Exception error = null;
                Thread thread = new Thread(() =>
                {
                    try { result = Show(message, yesNo, null); }
                    catch (Exception ex) { error = ex; }
                });
                thread.SetApartmentState(ApartmentState.STA);
                // A background thread does not keep the process alive if the application exits
                // while the dialog is open.
                thread.IsBackground = true;
                thread.Start();
                thread.Join();
                // An exception from the dialog thread is rethrown on the caller's thread, with its
                // stack trace restarted here.
                if (error != null)
                    throw error;
                return result;
            }

            return Show(message, yesNo, owner);
        }

        private static Form FindOwner()
        {
            Form owner = null;
            try
            {
                // The last matching form in OpenForms wins. Other NotificationForms are skipped,
                // so one notification never owns another.
                foreach (Form form in Application.OpenForms)
                    if (!(form is NotificationForm) && !form.IsDisposed && form.IsHandleCreated && form.Visible)
                        owner = form;
            }
            catch (InvalidOperationException)
            {
                // The list changed while it was read on another thread: no owner then.
                owner = null;
            }
            return owner;
        }

        private static DialogResult Show(string message, bool yesNo, Form owner)
        {
            using (NotificationForm form = new NotificationForm(message, yesNo, owner != null))
            {
                DialogResult result = owner != null ? form.ShowDialog(owner) : form.ShowDialog();
                // Any result but Yes counts as No, including Escape through CancelButton; in the
                // one-button case every result becomes OK.
                if (yesNo)
                    return result == DialogResult.Yes ? DialogResult.Yes : DialogResult.No;
                return DialogResult.OK;
            }
        }

        private NotificationForm(string message, bool yesNo, bool hasOwner)
        {
            SuspendLayout();
            Text = "Emléktrezor";
            Font = new Font("Arial Narrow", 12.75F);
            BackColor = Color.FromArgb(228, 234, 221);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowIcon = false;
            // With an owner, the dialog is centred on it and has no taskbar entry. Without one, it
            // is top-most, shown in the taskbar and centred on the screen.
            ShowInTaskbar = !hasOwner;
            TopMost = !hasOwner;
            StartPosition = hasOwner ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
            AutoScaleMode = AutoScaleMode.None;

            // Measured with word wrap at 440 wide. The height is held between 40 and 480, so a
            // measured 25 becomes 40, while 600 becomes 480 and the rest of the text is cut off.
            Size textSize = TextRenderer.MeasureText(message ?? "", Font, new Size(TextWidth, 10000), TextFormatFlags.WordBreak);
            int textHeight = Math.Min(Math.Max(textSize.Height, 40), 480);

            Label lMessage = new Label();
            lMessage.Name = "lMessage";
            lMessage.ForeColor = ColorText;
            lMessage.Location = new Point(30, 25);
            lMessage.Size = new Size(TextWidth, textHeight);
            lMessage.Text = message;
            Controls.Add(lMessage);

            // The buttons go 25 pixels below the label. With the smallest label this is 25 + 40 +
            // 25 = 90.
            int top = lMessage.Bottom + 25;
            if (yesNo)
            {
                // Yes sits at 30 + 220 - 130 = 120 and No at 260, each 120 wide, which leaves a
                // 20-pixel gap centred on x 250, the middle of the label.
                Button bYes = AddButton("Igen", DialogResult.Yes, new Point(30 + TextWidth / 2 - 130, top));
                Button bNo = AddButton("Nem", DialogResult.No, new Point(30 + TextWidth / 2 + 10, top));
                AcceptButton = bYes;
                CancelButton = bNo;
            }
            else
            {
                // OK at 190 spans 190 to 310 around 250. As both Accept and Cancel button, it
                // makes Enter and Escape both close with OK.
                Button bOk = AddButton("Rendben", DialogResult.OK, new Point(30 + TextWidth / 2 - 60, top));
                AcceptButton = bOk;
                CancelButton = bOk;
            }

            // Width is 440 + 60 = 500; height adds the 36-pixel button and a 20-pixel bottom
            // margin, e.g. 90 + 56 = 146 for the shortest text.
            ClientSize = new Size(TextWidth + 60, top + 36 + 20);
            ResumeLayout(false);
        }

        private Button AddButton(string text, DialogResult result, Point location)
        {
            Button button = new Button();
            // Names the button "b" plus its caption, e.g. "bIgen".
            button.Name = "b" + text;
            button.Text = text;
            button.DialogResult = result;
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderColor = ColorText;
            button.BackColor = ColorButton;
            button.ForeColor = ColorText;
            button.Cursor = Cursors.Hand;
            button.Location = location;
            button.Size = new Size(120, 36);
            Controls.Add(button);
            return button;
        }
    }
}
