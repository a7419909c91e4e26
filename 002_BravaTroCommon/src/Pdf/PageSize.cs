/*
 * Holds the page dimensions for the media box, and the margins within which TextAndTables keeps
 * its lines.
 */
namespace BravaTro.Common.Pdf
{
    /// <summary>
    /// Page size and margins in PDF points (1/72 inch).
    /// </summary>
    public class PageSize
    {
        public int Width { get; private set; }
        public int Height { get; private set; }
        public int LeftMargin { get; private set; }
        public int TopMargin { get; private set; }
        public int RightMargin { get; private set; }
        public int BottomMargin { get; private set; }

        public PageSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Until this is called every margin is 0, so lines may reach the left and right page
        /// edges.
        /// </summary>
        public void SetMargins(int left, int top, int right, int bottom)
        {
            LeftMargin = left;
            TopMargin = top;
            RightMargin = right;
            BottomMargin = bottom;
        }
    }
}
