/*
 * Writes font dictionaries for the standard Type1 fonts and measures text for layout.
 * CreateFontDict stores the resource name and base font on the instance and also in a per-thread
 * table that maps resource names to base fonts. Encode turns a string into one byte per character
 * in the fonts' encoding, and GetTextWidth looks up the base font in that table to choose a width
 * table. TextAndTables.AddText calls Encode and then GetTextWidth to place a line, so a font must
 * be registered before any text in it is measured. Utility.StartDocument calls ClearFonts, so
 * registrations last only for the document being written on that thread.
 */
using System;
using System.Collections.Generic;

namespace BravaTro.Common.Pdf
{
    /// <summary>
    /// One of the standard Type1 fonts (Times-*, Courier*, Helvetica*, ...), which a viewer has
    /// without embedding. Text is encoded as WinAnsi, and the Hungarian Ő ő Ű ű take four codes
    /// that WinAnsi leaves unused.
    /// </summary>
    public class FontDict
    {
        /// <summary>
        /// Taken from Utility at construction, so the order in which objects are created fixes
        /// their numbers; the page resources and the cross-reference table refer to it.
        /// </summary>
        public int objectNum;

        /// <summary>
        /// Both FontName and BaseFont stay null until CreateFontDict sets them.
        /// </summary>
        public string FontName { get; private set; }
        public string BaseFont { get; private set; }

        /// <summary>
        /// ThreadStatic gives each thread its own table, and that table starts as null. An
        /// initializer would run only on the first thread, so CreateFontDict creates the table
        /// lazily instead.
        /// </summary>
        [ThreadStatic]
        static Dictionary<string, string> baseFonts;

        public FontDict()
        {
            objectNum = Utility.NewObjectNum();
        }

        /// <summary>
        /// fontName is the resource name that the text refers to (e.g. "T1"), baseFont the
        /// standard font's name (e.g. "Times-Roman").
        /// </summary>
        public void CreateFontDict(string fontName, string baseFont)
        {
            FontName = fontName;
            BaseFont = baseFont;
            if (baseFonts == null)
                baseFonts = new Dictionary<string, string>();
            // Registering the same resource name again replaces its base font, so widths follow
            // the latest call.
            baseFonts[fontName] = baseFont;
        }

        /// <summary>
        /// Needs CreateFontDict first, because the name and base font come from it. The
        /// /Differences codes are 128 plus the SpecialChars positions 1, 13, 15 and 16, which are
        /// the codes Encode gives those characters.
        /// </summary>
        public byte[] GetFontDict(long fileOffset, out int len)
        {
            string dict = "<< /Type /Font /Subtype /Type1 /Name /" + FontName + " /BaseFont /" + BaseFont +
                          " /Encoding << /Type /Encoding /BaseEncoding /WinAnsiEncoding" +
                          " /Differences [129 /Ohungarumlaut 141 /ohungarumlaut 143 /Uhungarumlaut 144 /uhungarumlaut] >> >>";
            return Utility.WriteObject(objectNum, fileOffset, dict, null, out len);
        }

        internal static void ClearFonts()
        {
            baseFonts = null;
        }

        /// <summary>
        /// The text in the fonts' encoding; a character it lacks becomes '?'.
        /// </summary>
        internal static byte[] Encode(string text)
        {
            // One output byte per UTF-16 char, so a character outside the basic plane (a surrogate
            // pair) becomes two bytes, each '?'.
            byte[] result = new byte[text.Length];
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                int special = c == 0 ? -1 : SpecialChars.IndexOf(c);
                // Codes 32..126 and 160..255 are written as their own value. Anything else is
                // looked up in SpecialChars: a char at position 1 gives 128 + 1 = 129, while a
                // char found nowhere (a tab, code 127, a CJK letter) becomes '?' (63).
                if ((c >= 32 && c < 127) || (c >= 160 && c <= 255))
                    result[i] = (byte)c;
                else
                    result[i] = (byte)(special >= 0 ? 128 + special : '?');
            }
            return result;
        }

        /// <summary>
        /// Width of the encoded text in points, for a font registered by CreateFontDict.
        /// </summary>
        internal static double GetTextWidth(string fontName, byte[] text, double fontSize)
        {
            // A name never registered on this thread leaves baseFont null and falls through to the
            // fixed 600-unit width.
            string baseFont = null;
            if (baseFonts != null)
                baseFonts.TryGetValue(fontName, out baseFont);

            short[] widths = null;
            // Only the three Times faces have tables; any other base font, Helvetica included, is
            // measured at 600 units per glyph.
            if (baseFont == "Times-Roman") widths = TimesRomanWidths;
            else if (baseFont == "Times-Italic") widths = TimesItalicWidths;
            else if (baseFont == "Times-Bold") widths = TimesBoldWidths;

            double units = 0;
            // Encode never yields a byte below 32 ('?' is 63 and special codes are 128..159), so b
            // - 32 stays within the 224 entries of each table (codes 32..255).
            foreach (byte b in text)
                // Courier's glyphs are all 600 units wide; an unknown font is measured as Courier.
                units += widths == null ? 600 : widths[b - 32];
            // Widths are in 1/1000 em, so the sum times the size over 1000 gives points. For
            // example, "AB" in Times-Roman at 12 pt is (722 + 667) × 12 / 1000 = 16.668, and in
            // Courier at 10 pt it is (600 + 600) × 10 / 1000 = 12.
            return units * fontSize / 1000.0;
        }

        // Characters of codes 128..159 (with the Hungarian letters where WinAnsi has none).
        const string SpecialChars = "\u20AC\u0150\u201A\u0192\u201E\u2026\u2020\u2021\u02C6\u2030\u0160\u2039\u0152\u0151\u017D\u0170" +
                                    "\u0171\u2018\u2019\u201C\u201D\u2022\u2013\u2014\u02DC\u2122\u0161\u203A\u0153\u0000\u017E\u0178";

        // Glyph widths (1/1000 em) of codes 32..255 in the encoding above, from the fonts' metrics.
        static readonly short[] TimesRomanWidths = {
            250, 333, 408, 500, 500, 833, 778, 180, 333, 333, 500, 564, 250, 333, 250, 278,
            500, 500, 500, 500, 500, 500, 500, 500, 500, 500, 278, 278, 564, 564, 564, 444,
            921, 722, 667, 667, 722, 611, 556, 722, 722, 333, 389, 722, 611, 889, 722, 722,
            556, 722, 667, 556, 611, 722, 722, 944, 722, 722, 611, 333, 278, 333, 469, 500,
            333, 444, 500, 444, 500, 444, 333, 500, 500, 278, 278, 500, 278, 778, 500, 500,
            500, 500, 333, 389, 278, 500, 500, 722, 500, 500, 444, 480, 200, 480, 541, 350,
            500, 722, 333, 500, 444, 1000, 500, 500, 333, 1000, 556, 333, 889, 500, 611, 722,
            500, 333, 333, 444, 444, 350, 500, 1000, 333, 980, 389, 333, 722, 350, 444, 722,
            250, 333, 500, 500, 500, 500, 200, 500, 333, 760, 276, 500, 564, 333, 760, 333,
            400, 564, 300, 300, 333, 500, 453, 250, 333, 300, 310, 500, 750, 750, 750, 444,
            722, 722, 722, 722, 722, 722, 889, 667, 611, 611, 611, 611, 333, 333, 333, 333,
            722, 722, 722, 722, 722, 722, 722, 564, 722, 722, 722, 722, 722, 722, 556, 500,
            444, 444, 444, 444, 444, 444, 667, 444, 444, 444, 444, 444, 278, 278, 278, 278,
            500, 500, 500, 500, 500, 500, 500, 564, 500, 500, 500, 500, 500, 500, 500, 500,
        };
        /// <summary>
        /// Same layout as TimesRomanWidths: entry i is the width of code 32 + i, with 16 codes a
        /// row.
        /// </summary>
        static readonly short[] TimesItalicWidths = {
            250, 333, 420, 500, 500, 833, 778, 214, 333, 333, 500, 675, 250, 333, 250, 278,
            500, 500, 500, 500, 500, 500, 500, 500, 500, 500, 333, 333, 675, 675, 675, 500,
            920, 611, 611, 667, 722, 611, 611, 722, 722, 333, 444, 667, 556, 833, 667, 722,
            611, 722, 611, 500, 556, 722, 611, 833, 611, 556, 556, 389, 278, 389, 422, 500,
            333, 500, 500, 444, 500, 444, 278, 500, 500, 278, 278, 444, 278, 722, 500, 500,
            500, 500, 389, 389, 278, 500, 444, 667, 444, 444, 389, 400, 275, 400, 541, 350,
            500, 722, 333, 500, 556, 889, 500, 500, 333, 1000, 500, 333, 944, 500, 556, 722,
            500, 333, 333, 556, 556, 350, 500, 889, 333, 980, 389, 333, 667, 350, 389, 556,
            250, 389, 500, 500, 500, 500, 275, 500, 333, 760, 276, 500, 675, 333, 760, 333,
            400, 675, 300, 300, 333, 500, 523, 250, 333, 300, 310, 500, 750, 750, 750, 500,
            611, 611, 611, 611, 611, 611, 889, 667, 611, 611, 611, 611, 333, 333, 333, 333,
            722, 667, 722, 722, 722, 722, 722, 675, 722, 722, 722, 722, 722, 556, 611, 500,
            500, 500, 500, 500, 500, 500, 667, 444, 444, 444, 444, 444, 278, 278, 278, 278,
            500, 500, 500, 500, 500, 500, 500, 675, 500, 500, 500, 500, 500, 444, 500, 444,
        };
        /// <summary>
        /// Indexed like the other tables; for example, code 65 ('A') is entry 33, which is 722
        /// units here.
        /// </summary>
        static readonly short[] TimesBoldWidths = {
            250, 333, 555, 500, 500, 1000, 833, 278, 333, 333, 500, 570, 250, 333, 250, 278,
            500, 500, 500, 500, 500, 500, 500, 500, 500, 500, 333, 333, 570, 570, 570, 500,
            930, 722, 667, 722, 722, 667, 611, 778, 778, 389, 500, 778, 667, 944, 722, 778,
            611, 778, 722, 556, 667, 722, 722, 1000, 722, 722, 667, 333, 278, 333, 581, 500,
            333, 500, 556, 444, 556, 444, 333, 500, 556, 278, 333, 556, 278, 833, 556, 500,
            556, 556, 444, 389, 333, 556, 500, 722, 500, 500, 444, 394, 220, 394, 520, 350,
            500, 778, 333, 500, 500, 1000, 500, 500, 333, 1000, 556, 333, 1000, 500, 667, 722,
            556, 333, 333, 500, 500, 350, 500, 1000, 333, 1000, 389, 333, 722, 350, 444, 722,
            250, 333, 500, 500, 500, 500, 220, 500, 333, 747, 300, 500, 570, 333, 747, 333,
            400, 570, 300, 300, 333, 556, 540, 250, 333, 300, 330, 500, 750, 750, 750, 500,
            722, 722, 722, 722, 722, 722, 1000, 722, 667, 667, 667, 667, 389, 389, 389, 389,
            722, 722, 778, 778, 778, 778, 778, 570, 778, 722, 722, 722, 722, 722, 611, 556,
            500, 500, 500, 500, 500, 500, 722, 444, 444, 444, 444, 444, 278, 278, 278, 278,
            500, 556, 500, 500, 500, 500, 500, 570, 500, 556, 556, 556, 556, 500, 556, 500,
        };
    }
}
