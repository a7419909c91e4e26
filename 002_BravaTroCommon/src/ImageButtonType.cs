using System.Drawing;
using System.IO;

namespace BravaTro.Common
{
    /// <summary>
    /// The picture of an ImageButton: the file name of an embedded image (a key of
    /// ResourceHelper.Images).
    /// </summary>
    public class ImageButtonType
    {
        public ImageButtonType(string imageName)
        {
            ImageName = imageName;
        }

        public string ImageName { get; private set; }

        /// <summary>
        /// Throws FileNotFoundException when no embedded image has this name, so missing art shows
        /// up when the button is built, not as an empty button.
        /// </summary>
        public Image Image
        {
            get
            {
                Image image;
                if (ImageName == null || !ResourceHelper.Images.TryGetValue(ImageName, out image))
                    throw new FileNotFoundException("Button image file not found", ImageName);
                return image;
            }
        }

        public override string ToString()
        {
            return ImageName;
        }
    }
}
