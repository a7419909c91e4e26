namespace BravaTro.Common.Pdf
{
    /// <summary>
    /// The document catalog. Creating it starts a new document: the objects created after it are
    /// numbered from 2 on.
    /// </summary>
    public class CatalogDict
    {
        public int objectNum;

        public CatalogDict()
        {
            Utility.StartDocument();
            objectNum = Utility.NewObjectNum();
        }

        public byte[] GetCatalogDict(int pageTreeNum, long fileOffset, out int len)
        {
            return Utility.WriteObject(objectNum, fileOffset, "<< /Type /Catalog /Pages " + Utility.Ref(pageTreeNum) + " >>", null, out len);
        }
    }
}
