using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace BravaTro.Common.Pdf
{
    /// <summary>
    /// The file header, the cross-reference table and the trailer. The objects of the document
    /// being written get their numbers here when they are created (the catalog, created first,
    /// starts a new document), and each Get*Dict call records the file offset of its object.
    /// </summary>
    public class Utility
    {
        [ThreadStatic]
        static int lastObjectNum;
        [ThreadStatic]
        static SortedDictionary<int, long> offsets;
        [ThreadStatic]
        static long xrefOffset;

        internal static void StartDocument()
        {
            lastObjectNum = 0;
            offsets = new SortedDictionary<int, long>();
            xrefOffset = 0;
            FontDict.ClearFonts();
        }

        internal static int NewObjectNum()
        {
            if (offsets == null)
                StartDocument();
            return ++lastObjectNum;
        }

        /// <summary>
        /// Records where the object starts and returns its bytes ("n 0 obj ... endobj").
        /// </summary>
        internal static byte[] WriteObject(int objectNum, long fileOffset, string body, byte[] stream, out int len)
        {
            if (offsets == null)
                StartDocument();
            offsets[objectNum] = fileOffset;

            List<byte> result = new List<byte>();
            result.AddRange(ToBytes(objectNum + " 0 obj\n" + body + "\n"));
            if (stream != null)
            {
                result.AddRange(ToBytes("stream\n"));
                result.AddRange(stream);
                result.AddRange(ToBytes("\nendstream\n"));
            }
            result.AddRange(ToBytes("endobj\n"));
            len = result.Count;
            return result.ToArray();
        }

        internal static byte[] ToBytes(string s)
        {
            return Encoding.ASCII.GetBytes(s);
        }

        internal static string Ref(int objectNum)
        {
            return objectNum + " 0 R";
        }

        internal static string Num(double value)
        {
            return Math.Round(value, 3).ToString("0.###", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A text string as UTF-16BE with byte order mark, written as a hex string, so any
        /// character survives.
        /// </summary>
        internal static string TextString(string text)
        {
            StringBuilder sb = new StringBuilder("<FEFF");
            foreach (byte b in Encoding.BigEndianUnicode.GetBytes(text ?? ""))
                sb.Append(b.ToString("X2"));
            return sb.Append(">").ToString();
        }

        public byte[] GetHeader(string version, out int len)
        {
            // The comment line of bytes above 127 marks the file as binary.
            List<byte> result = new List<byte>(ToBytes("%PDF-" + version + "\n%"));
            result.AddRange(new byte[] { 0xE2, 0xE3, 0xCF, 0xD3, (byte)'\n' });
            len = result.Count;
            return result.ToArray();
        }

        /// <summary>
        /// The cross-reference table of every object numbered so far; fileOffset is where the
        /// table itself starts (the trailer's startxref).
        /// </summary>
        public byte[] CreateXrefTable(long fileOffset, out int len)
        {
            if (offsets == null)
                StartDocument();
            xrefOffset = fileOffset;

            StringBuilder sb = new StringBuilder();
            sb.Append("xref\n0 ").Append(lastObjectNum + 1).Append("\n");
            sb.Append("0000000000 65535 f \n");
            for (int i = 1; i <= lastObjectNum; i++)
            {
                long offset;
                if (offsets.TryGetValue(i, out offset))
                    sb.Append(offset.ToString("0000000000")).Append(" 00000 n \n");
                else
                    sb.Append("0000000000 00000 f \n");
            }
            byte[] result = ToBytes(sb.ToString());
            len = result.Length;
            return result;
        }

        public byte[] GetTrailer(int catalogNum, int infoNum, out int len)
        {
            string trailer = "trailer\n<< /Size " + (lastObjectNum + 1) + " /Root " + Ref(catalogNum) + " /Info " + Ref(infoNum) + " >>\n" +
                             "startxref\n" + xrefOffset + "\n%%EOF\n";
            byte[] result = ToBytes(trailer);
            len = result.Length;
            return result;
        }
    }
}
