/*
 * Builds one page object. CreatePage sets its parent page tree and media box, AddResource and
 * AddImageResource collect fonts and images by name, and GetPageDict writes these as the page's
 * resources with a reference to its content stream. CreatePage must come first, since the media
 * box reads the size.
 */
using System.Collections.Generic;
using System.Text;

namespace BravaTro.Common.Pdf
{
    public class PageDict
    {
        public int objectNum;
        int parentNum;
        PageSize size;
        int contentNum;
        /// <summary>
        /// Sorted by name, so resources are written in the same order whatever order they were
        /// added in; adding a name again replaces its object.
        /// </summary>
        readonly SortedDictionary<string, int> fonts = new SortedDictionary<string, int>();
        readonly SortedDictionary<string, int> images = new SortedDictionary<string, int>();

        public PageDict()
        {
            objectNum = Utility.NewObjectNum();
        }

        public void CreatePage(int parentNum, PageSize size)
        {
            this.parentNum = parentNum;
            this.size = size;
        }

        /// <summary>
        /// Makes the font usable on the page; contentNum is the page's content stream.
        /// </summary>
        public void AddResource(FontDict font, int contentNum)
        {
            fonts[font.FontName] = font.objectNum;
            // The last AddResource or AddImageResource call decides the content stream; while
            // contentNum stays 0, the page gets no /Contents.
            this.contentNum = contentNum;
        }

        public void AddImageResource(string imageName, ImageDict image, int contentNum)
        {
            images[imageName] = image.objectNum;
            this.contentNum = contentNum;
        }

        public byte[] GetPageDict(long fileOffset, out int len)
        {
            StringBuilder sb = new StringBuilder("<< /Type /Page /Parent ");
            sb.Append(Utility.Ref(parentNum));
            // Sizes are integer points; a size of 595 by 842 gives [0 0 595 842].
            sb.Append(" /MediaBox [0 0 ").Append(size.Width).Append(" ").Append(size.Height).Append("]");
            sb.Append(" /Resources << /ProcSet [/PDF /Text /ImageB /ImageC]");
            AppendNames(sb, "Font", fonts);
            AppendNames(sb, "XObject", images);
            sb.Append(" >>");
            if (contentNum != 0)
                sb.Append(" /Contents ").Append(Utility.Ref(contentNum));
            sb.Append(" >>");
            return Utility.WriteObject(objectNum, fileOffset, sb.ToString(), null, out len);
        }

        static void AppendNames(StringBuilder sb, string key, SortedDictionary<string, int> names)
        {
            // An empty collection writes no key at all, so a text-only page gets no /XObject
            // entry. Otherwise a single font gives " /Font << /T1 5 0 R >>".
            if (names.Count == 0)
                return;
            sb.Append(" /").Append(key).Append(" <<");
            foreach (KeyValuePair<string, int> name in names)
                sb.Append(" /").Append(name.Key).Append(" ").Append(Utility.Ref(name.Value));
            sb.Append(" >>");
        }
    }
}
