using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravaTro.Common
{
    /// <summary>
    /// A clickable picture. It draws its ImageButtonType's image over the whole control, its Text
    /// (if any) centred on it, lighter under the mouse and darker while pressed.
    /// </summary>
    public class ImageButton : Control
    {
        private ImageButtonType image;
        private Cursor buttonCursor = Cursors.Hand;
        private bool isTransparent;
        private bool isHover;
        private bool isPressed;

        public ImageButton()
        {
            // No OptimizedDoubleBuffer: under Mono a child control with it stays unpainted until
            // something invalidates it.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.Selectable, false);
            Cursor = buttonCursor;
        }

        /// <summary>
        /// A new button showing the named embedded image, fixed to the image's size.
        /// </summary>
        public static ImageButton GetButton(string imageName)
        {
            ImageButton button = new ImageButton();
            button.Image = new ImageButtonType(imageName);
            button.MinimumSize = button.Size;
            button.MaximumSize = button.Size;
            return button;
        }

        /// <summary>
        /// Setting it sizes the button to the image. Designers set MaximumSize, MinimumSize and
        /// Size afterwards, and those win; the image is always stretched over the button.
        /// </summary>
        public ImageButtonType Image
        {
            get { return image; }
            set
            {
                image = value;
                if (image != null)
                    Size = image.Image.Size;
                Invalidate();
            }
        }

        /// <summary>
        /// The mouse cursor over the enabled button.
        /// </summary>
        public Cursor ButtonCursor
        {
            get { return buttonCursor; }
            set
            {
                buttonCursor = value;
                if (Enabled)
                    Cursor = value;
            }
        }

        /// <summary>
        /// True: the parent shows through the image's transparent parts. False: they show the
        /// button's BackColor.
        /// </summary>
        public bool IsTransparent
        {
            get { return isTransparent; }
            set
            {
                isTransparent = value;
                BackColor = value ? Color.Transparent : Color.Empty;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (image != null)
                e.Graphics.DrawImage(image.Image, ClientRectangle);

            Color overlay = !Enabled ? Color.FromArgb(110, Color.Gray)
                : isPressed ? Color.FromArgb(50, Color.Black)
                : isHover ? Color.FromArgb(50, Color.White)
                : Color.Empty;
            if (overlay != Color.Empty)
                using (Brush brush = new SolidBrush(overlay))
                    e.Graphics.FillRectangle(brush, ClientRectangle);

            if (!String.IsNullOrEmpty(Text))
                TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            Cursor = Enabled ? buttonCursor : Cursors.Default;
            Invalidate();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            isHover = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            isHover = false;
            isPressed = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                isPressed = true;
                Invalidate();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            isPressed = false;
            Invalidate();
            base.OnMouseUp(e);
        }
    }
}
