/*
 * Print lays out and draws one page at a time. First it copies the font and colour of every
 * character in the range by moving the selection over it, then puts the selection back. Next it
 * builds each line from Piece runs that Measure sizes, and draws them on a shared baseline. The
 * returned index is where the next page should start. Print saves and restores the caller's
 * Graphics state and selection, so it can be called again for each page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace BravaTro.Common
{
    /// <summary>
    /// A RichTextBox that prints its text. Mono has no EM_FORMATRANGE, so the text is laid out
    /// here: words wrap inside the page's margins, each keeps its font (bold, size, ...) and
    /// colour, and each paragraph its alignment. It draws in points with fonts sized in world
    /// units: Mono's printer Graphics places text right only so.
    /// </summary>
    public class RichTextBoxPrintCtrl : RichTextBox
    {
        /// <summary>
        /// A run of characters with one font and colour. X is first its offset inside its word,
        /// then inside the line; Height and Ascent come from the font's line spacing and cell
        /// ascent.
        /// </summary>
        class Piece
        {
            public string Text;
            public Font Font;
            public Color Color;
            public float X, Width, Height, Ascent;
        }

        /// <summary>
        /// Draws the characters from charFrom up to charTo onto the page, in e.MarginBounds, and
        /// returns the index of the first character that did not fit (charTo when all did).
        /// </summary>
        public int Print(int charFrom, int charTo, PrintPageEventArgs e)
        {
            string text = Text;
            // An end past the text is clamped; when charFrom >= charTo nothing is drawn and
            // charFrom is returned.
            charTo = Math.Min(charTo, text.Length);
            Graphics g = e.Graphics;
            // PageUnit and PageScale are changed below, and the Restore at the end undoes them.
            GraphicsState state = g.Save();
            g.PageUnit = GraphicsUnit.Point;
            g.PageScale = 1;
            // MarginBounds is in hundredths of an inch.
            RectangleF area = new RectangleF(e.MarginBounds.X * 0.72f, e.MarginBounds.Y * 0.72f, e.MarginBounds.Width * 0.72f, e.MarginBounds.Height * 0.72f);
            // One world-unit copy per distinct font, so runs can be compared with Equals and each
            // copy is disposed once at the end. With a Point page unit and scale 1, a 12-point
            // font draws 12 points high.
            Dictionary<Font, Font> printFonts = new Dictionary<Font, Font>();
            Func<Font, Font> printFont = font =>
            {
                if (!printFonts.ContainsKey(font))
                    printFonts[font] = new Font(font.FontFamily, font.SizeInPoints, font.Style, GraphicsUnit.World);
                return printFonts[font];
            };

            // Reading formats moves the selection, so it is saved here and set back before
            // returning.
            int selectionStart = SelectionStart, selectionLength = SelectionLength;
            Font[] fonts = new Font[Math.Max(charTo - charFrom, 0)];
            Color[] colors = new Color[fonts.Length];
            for (int i = 0; i < fonts.Length; i++)
            {
                Select(charFrom + i, 1);
                fonts[i] = printFont(SelectionFont ?? Font);
                colors[i] = SelectionColor;
            }

            // GenericTypographic adds no padding, so separately measured runs sit flush.
            // MeasureTrailingSpaces makes spaces count in widths.
            StringFormat format = (StringFormat)StringFormat.GenericTypographic.Clone();
            format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;

            float y = area.Top;
            int pos = charFrom;
            while (pos < charTo)
            {
                // The alignment comes from the paragraph at the start of this line, so each
                // wrapped line reads it again.
                Select(pos, 0);
                HorizontalAlignment alignment = SelectionAlignment;

                // One line: whole words (with their trailing spaces) while they fit.
                List<Piece> line = new List<Piece>();
                float lineWidth = 0, ascent = 0, descent = 0;
                int next = pos;
                while (next < charTo && text[next] != '\n')
                {
                    // A word is its visible characters up to wordEnd plus its trailing spaces up
                    // to end; "ab  cd" from 0 gives wordEnd 2 and end 4.
                    int end = next;
                    while (end < charTo && text[end] != '\n' && !char.IsWhiteSpace(text[end]))
                        end++;
                    int wordEnd = end;
                    while (end < charTo && text[end] != '\n' && char.IsWhiteSpace(text[end]))
                        end++;

                    List<Piece> word = new List<Piece>();
                    float width = 0, visibleWidth = 0;
                    for (int start = next; start < end; )
                    {
                        int runEnd = start + 1;
                        while (runEnd < end && fonts[runEnd - charFrom].Equals(fonts[start - charFrom]) && colors[runEnd - charFrom] == colors[start - charFrom])
                            runEnd++;
                        // A tab is measured and drawn as four spaces but still counts as one
                        // character.
                        Piece piece = Measure(g, format, text.Substring(start, runEnd - start).Replace("\t", "    "), fonts[start - charFrom], colors[start - charFrom]);
                        piece.X = width;
                        width += piece.Width;
                        if (start < wordEnd)
                            visibleWidth = piece.X + (runEnd <= wordEnd ? piece.Width : Measure(g, format, text.Substring(start, wordEnd - start), piece.Font, piece.Color).Width);
                        word.Add(piece);
                        start = runEnd;
                    }

                    // The first word of a line is always placed, even if wider than the page, so
                    // every line moves pos forward.
                    if (line.Count > 0 && lineWidth + visibleWidth > area.Width)
                        break;
                    foreach (Piece piece in word)
                    {
                        piece.X += lineWidth;
                        line.Add(piece);
                        ascent = Math.Max(ascent, piece.Ascent);
                        descent = Math.Max(descent, piece.Height - piece.Ascent);
                    }
                    lineWidth += width;
                    next = end;
                }

                // A line stays empty only when it starts at a line break.
                if (line.Count == 0)
                {
                    // An empty line is as high as the font of its line break.
                    Font font = pos < charTo ? fonts[pos - charFrom] : printFont(Font);
                    Piece empty = Measure(g, format, " ", font, ForeColor);
                    ascent = empty.Ascent;
                    descent = empty.Height - empty.Ascent;
                }

                // The page ends here unless this is its first line: a line taller than the page is
                // still drawn, so the caller always makes progress.
                if (y + ascent + descent > area.Bottom && y > area.Top)
                    break;

                float trailing = 0;
                if (line.Count > 0)
                {
                    Piece last = line[line.Count - 1];
                    // Alignment ignores the last word's trailing spaces. With a width of 400 and a
                    // lineWidth of 310, of which 10 is trailing, centring gives an offset of (400
                    // − 310 + 10) / 2 = 50.
                    trailing = last.Width - Measure(g, format, last.Text.TrimEnd(), last.Font, last.Color).Width;
                }
                float offset = area.Left;
                if (alignment == HorizontalAlignment.Center)
                    offset += (area.Width - lineWidth + trailing) / 2;
                else if (alignment == HorizontalAlignment.Right)
                    offset += area.Width - lineWidth + trailing;

                foreach (Piece piece in line)
                    using (Brush brush = new SolidBrush(piece.Color))
                        g.DrawString(piece.Text, piece.Font, brush, offset + piece.X, y + ascent - piece.Ascent, format);

                y += ascent + descent;
                pos = next;
                // The line break is consumed here; after a wrap, pos is already at the next word,
                // because the spaces went with the previous word.
                if (pos < charTo && text[pos] == '\n')
                    pos++;
            }

            Select(selectionStart, selectionLength);
            g.Restore(state);
            format.Dispose();
            foreach (Font font in printFonts.Values)
                font.Dispose();
            // A result below charTo means the page filled before the range ended.
            return pos;
        }

        static Piece Measure(Graphics g, StringFormat format, string text, Font font, Color color)
        {
            FontFamily family = font.FontFamily;
            // Line height is the size scaled by spacing over em height: 12 × 2355 / 2048 ≈ 13.8.
            // Ascent is then 13.8 × 1854 / 2355 ≈ 10.9.
            float height = font.Size * family.GetLineSpacing(font.Style) / family.GetEmHeight(font.Style);
            // Empty text is given zero width without being measured.
            return new Piece
            {
                Text = text,
                Font = font,
                Color = color,
                Width = text.Length == 0 ? 0 : g.MeasureString(text, font, PointF.Empty, format).Width,
                Height = height,
                Ascent = height * family.GetCellAscent(font.Style) / family.GetLineSpacing(font.Style)
            };
        }
    }
}
