namespace BravaTro.Common.Pdf
{
    /// <summary>
    /// Content operators that draw an image resource.
    /// </summary>
    public class PageImages
    {
        /// <summary>
        /// Draws the image into the box whose lower left corner is (x, y) in PDF coordinates
        /// (points from the page's lower left corner). Give the result to the content's SetStream.
        /// </summary>
        public string ShowImage(string imageName, double x, double y, double width, double height)
        {
            return "q " + Utility.Num(width) + " 0 0 " + Utility.Num(height) + " " + Utility.Num(x) + " " +
                   Utility.Num(y) + " cm /" + imageName + " Do Q\n";
        }
    }
}
