using System.Drawing;
using System.Windows.Forms;

namespace BravaTro.Common.SnapIn
{
    /// <summary>
    /// Shows a text in large letters where a Play step has no video.
    /// </summary>
    public class TextSnapIn : SnapInBase
    {
        private readonly Label lText = new Label();

        public TextSnapIn(string text)
        {
            BackColor = Color.FromArgb(228, 234, 221);
            lText.Dock = DockStyle.Fill;
            lText.Font = new Font("Arial", 20F, FontStyle.Bold);
            lText.ForeColor = Color.FromArgb(22, 62, 35);
            lText.Padding = new Padding(30);
            lText.TextAlign = ContentAlignment.MiddleCenter;
            lText.Text = text ?? "";
            Controls.Add(lText);
        }
    }
}
