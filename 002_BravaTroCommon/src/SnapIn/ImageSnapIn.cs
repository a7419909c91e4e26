using System.Drawing;
using System.Windows.Forms;

namespace BravaTro.Common.SnapIn
{
    /// <summary>
    /// Shows an embedded image (ResourceHelper.Images) where a Play step has no video.
    /// </summary>
    public class ImageSnapIn : SnapInBase
    {
        private readonly PictureBox pImage = new PictureBox();

        public ImageSnapIn(string imageName)
        {
            BackColor = Color.FromArgb(228, 234, 221);
            pImage.Dock = DockStyle.Fill;
            pImage.SizeMode = PictureBoxSizeMode.Zoom;
            pImage.Image = ResourceHelper.Images[imageName];
            Controls.Add(pImage);
        }
    }
}
