/*
 * Formats and parses interview codes, 32-byte keys and the certificate info string. GetKeyString
 * and ParseKeyString undo each other, and so do GetCertificateInfo and ParseCertificateInfo.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace BravaTro.Common
{
    public static class StringHelper
    {
        public static string FormatInterviewCode(long code)
        {
            return InsertSeparators(code.ToString(), 4, "-");
        }

        public static string FormatPromotionCode(long code)
        {
            return InsertSeparators(code.ToString(), 4, "-");
        }

        /// <summary>
        /// Example: "123456789" with 4 and "-" gives "1234-5678-9". No separator is added at the
        /// end, and an empty string gives "".
        /// </summary>
        public static string InsertSeparators(string s, int partLength, string separator)
        {
            int cp = 0;
            string result = "";

            while (cp < s.Length)
            {
                string part = s.Substring(cp, Math.Min(s.Length - cp, partLength));

                result = result + part;
                cp += partLength;
                if (cp < s.Length)
                {
                    result += separator;
                }
            }

            return result;
        }

        public static string RemoveSeparators(this string s)
        {
            return s.Replace("-", "").Replace(" ", "");
        }

        /// <summary>
        /// Writes each byte as two hex digits. After odd indices below 31 it adds "--" when i is 7,
        /// 15 or 23 and "-" otherwise. The result is 16 four-digit blocks in four groups, such as
        /// "AABB-CCDD-EEFF-0011--...".
        /// </summary>
        public static string GetKeyString(byte[] key)
        {
            if (key == null || key.Length != 32)
            {
                throw new ArgumentException("Invalid key", "key");
            }

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < 32; i++)
            {
                sb.Append(BitConverter.ToString(new byte[] { key[i] }));
                if ((i < 31) && (i > 0) && ((i % 2) == 1))
                {
                    if ((i % 8) == 7)
                    {
                        sb.Append("--");
                    }
                    else
                    {
                        sb.Append("-");
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Removes every dash and space and requires exactly 64 hex digits. Each pair is parsed in
        /// base 16, and a bad pair is named in the UserException.
        /// </summary>
        public static byte[] ParseKeyString(string keyString)
        {
            keyString = keyString.Replace("-", "").Replace(" ", "");

            if (keyString.Length != 64)
            {
                throw new UserException("A kód pontosan 16 négykarakteres blokkból kell álljon");
            }

            byte[] result = new byte[32];

            for (int i = 0; i < 32; i++)
            {
                string actNumber = "<ismeretlen>";
                try
                {
                    actNumber = keyString.Substring(i * 2, 2);
                    result[i] = Convert.ToByte(actNumber, 16);
                }
                catch
                {
                    throw new UserException("Hibás szám:" + actNumber);
                }
            }

            return result;
        }

        public static string GetCertificateInfo(string key, string interviewCode, string password)
        {
            // The password is Base64-encoded so it cannot contain the "||||" separator. Key and
            // code are stored as given.
            password = Convert.ToBase64String(Encoding.UTF8.GetBytes(password));
            return key + "||||" + interviewCode + "||||" + password;
        }

        public static void ParseCertificateInfo(string certificateInfo, out string key, out string interviewCode, out string password)
        {
            // Expects at least three parts in key, code, password order, as GetCertificateInfo
            // writes them.
            string[] parts = certificateInfo.Split(new string[] { "||||" }, StringSplitOptions.None);
            key = parts[0];
            interviewCode = parts[1];
            password = Encoding.UTF8.GetString(Convert.FromBase64String(parts[2]));
        }
    }
}
