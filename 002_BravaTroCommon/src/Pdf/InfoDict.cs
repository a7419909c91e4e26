/*
 * Holds the document metadata. SetInfo builds the entries, each text as a UTF-16 hex string, plus
 * the creation date, and GetInfoDict wraps them; without SetInfo the dictionary is empty.
 */
using System;

namespace BravaTro.Common.Pdf
{
    /// <summary>
    /// The document information dictionary.
    /// </summary>
    public class InfoDict
    {
        public int objectNum;
        string info = "";

        public InfoDict()
        {
            objectNum = Utility.NewObjectNum();
        }

        public void SetInfo(string title, string subject, string author, string creator, string producer, string keywords)
        {
            DateTime now = DateTime.Now;
            TimeSpan zone = TimeZoneInfo.Local.GetUtcOffset(now);
            // The date takes the form D:YYYYMMDDHHmmSS plus the local offset, whose sign comes
            // from the comparison because Abs drops it from Hours and Minutes; UTC−05:30 gives
            // -05'30'.
            string date = "D:" + now.ToString("yyyyMMddHHmmss") + (zone < TimeSpan.Zero ? "-" : "+") +
                          Math.Abs(zone.Hours).ToString("00") + "'" + Math.Abs(zone.Minutes).ToString("00") + "'";

            info = "/Title " + Utility.TextString(title) + " /Subject " + Utility.TextString(subject) +
                   " /Author " + Utility.TextString(author) + " /Creator " + Utility.TextString(creator) +
                   " /Producer " + Utility.TextString(producer) + " /Keywords " + Utility.TextString(keywords) +
                   " /CreationDate (" + date + ")";
        }

        public byte[] GetInfoDict(long fileOffset, out int len)
        {
            return Utility.WriteObject(objectNum, fileOffset, "<< " + info + " >>", null, out len);
        }
    }
}
