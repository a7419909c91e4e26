using System.Text;

namespace BravaTro.Common.Pdf
{
    /// <summary>
    /// A page's content stream; each SetStream call adds its operators after the earlier ones.
    /// </summary>
    public class ContentDict
    {
        public int objectNum;
        readonly StringBuilder stream = new StringBuilder();

        public ContentDict()
        {
            objectNum = Utility.NewObjectNum();
        }

        public void SetStream(string content)
        {
            stream.Append(content);
        }

        public byte[] GetContentDict(long fileOffset, out int len)
        {
            byte[] data = Utility.ToBytes(stream.ToString());
            return Utility.WriteObject(objectNum, fileOffset, "<< /Length " + data.Length + " >>", data, out len);
        }
    }
}
