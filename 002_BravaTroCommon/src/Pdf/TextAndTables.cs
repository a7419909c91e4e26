using System;
using System.Text;

namespace BravaTro.Common.Pdf
{
    /// <summary>
    /// Collects text lines for a page's content stream. Positions are in points measured from the
    /// page's top left corner (as on the printed page); a line is kept inside the page's margins.
    /// </summary>
    public class TextAndTables
    {
        readonly PageSize size;
        readonly StringBuilder text = new StringBuilder();

        public TextAndTables(PageSize size)
        {
            this.size = size;
        }

        /// <summary>
        /// Adds a line whose baseline is y points below the page's top edge; x is where the line
        /// starts, centres or ends by the alignment. fontName is a name given to CreateFontDict.
        /// </summary>
        public void AddText(double x, double y, string line, double fontSize, string fontName, Align align)
        {
            byte[] encoded = FontDict.Encode(line ?? "");
            double width = FontDict.GetTextWidth(fontName, encoded, fontSize);

            if (align == Align.CenterAlign)
                x -= width / 2;
            else if (align == Align.RightAlign)
                x -= width;
            x = Math.Max(size.LeftMargin, Math.Min(x, size.Width - size.RightMargin - width));

            StringBuilder hex = new StringBuilder();
            foreach (byte b in encoded)
                hex.Append(b.ToString("X2"));

            text.Append("/").Append(fontName).Append(" ").Append(Utility.Num(fontSize)).Append(" Tf\n");
            text.Append("1 0 0 1 ").Append(Utility.Num(x)).Append(" ").Append(Utility.Num(size.Height - y)).Append(" Tm\n");
            text.Append("<").Append(hex).Append("> Tj\n");
        }

        /// <summary>
        /// The lines added so far as one text object, for the content's SetStream.
        /// </summary>
        public string EndText()
        {
            string result = "BT\n" + text + "ET\n";
            text.Length = 0;
            return result;
        }
    }
}
