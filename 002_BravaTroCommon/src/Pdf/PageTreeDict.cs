/*
 * Lists the document's pages for the catalog, in the order AddPage was called.
 */
using System.Collections.Generic;

namespace BravaTro.Common.Pdf
{
    public class PageTreeDict
    {
        public int objectNum;
        readonly List<int> pages = new List<int>();

        public PageTreeDict()
        {
            objectNum = Utility.NewObjectNum();
        }

        public void AddPage(int pageNum)
        {
            pages.Add(pageNum);
        }

        public byte[] GetPageTree(long fileOffset, out int len)
        {
            // Each page becomes a reference, so pages 3 and 6 give [3 0 R 6 0 R] /Count 2.
            string kids = string.Join(" ", pages.ConvertAll(Utility.Ref).ToArray());
            return Utility.WriteObject(objectNum, fileOffset, "<< /Type /Pages /Kids [" + kids + "] /Count " + pages.Count + " >>", null, out len);
        }
    }
}
