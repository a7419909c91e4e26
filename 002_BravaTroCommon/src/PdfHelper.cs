/*
 * Writes a one-page A4 certificate PDF: first the header, then the page and content objects, then
 * the catalog, page tree, fonts, image, info, cross-reference table and trailer. Each object is
 * given the file length at the moment it is written, which is its byte offset, the value a PDF
 * cross-reference table records. Text and image go in one content stream, and the certificate data
 * is also stored in the info dictionary.
 */
using System;
using System.IO;
using BravaTro.Common.Pdf;

namespace BravaTro.Common
{
    public static class PdfHelper
    {
        public static void CreateCertificate(string fileName, string interviewCode, string key, string password, string email)
        {
            CatalogDict catalog = new CatalogDict();
            PageTreeDict pageTree = new PageTreeDict();
            FontDict font1 = new FontDict();
            FontDict font2 = new FontDict();
            FontDict font3 = new FontDict();
            FontDict font4 = new FontDict();
            InfoDict info = new InfoDict();

            // The names T1 to T4 are the ones AddText refers to; all certificate text uses T3.
            font1.CreateFontDict("T1", "Times-Roman");
            font2.CreateFontDict("T2", "Times-Italic");
            font3.CreateFontDict("T3", "Times-Bold");
            font4.CreateFontDict("T4", "Courier");

            // Stores key, code and password in the document info, so ParseCertificateInfo can read
            // them back from that string.
            string certificateInfo = StringHelper.GetCertificateInfo(key, interviewCode, password);
            info.SetInfo("Valmera interjú", "Valmera Online Kliens", "Valmera Kft.", "Valmera Online Kliens", "www.emlektrezor.hu", certificateInfo);


            //Utility class with conversion functions
            Utility util = new Utility();

            //Get the pdf file Header
            int len = 0;
            // FileMode.Create truncates any existing file. Every later write appends.
            byte[] header = util.GetHeader("1.5", out len);

            FileStream fw = new FileStream(fileName, FileMode.Create);
            fw.Write(header, 0, len);
            fw.Close();

            //Page and Content dictionaries for pages
            PageDict page1 = new PageDict();
            ContentDict content1 = new ContentDict();

            // 595 by 842 points is A4 portrait.
            PageSize size = new PageSize(595, 842);
            size.SetMargins(10, 10, 10, 10);

            //Create the pages
            page1.CreatePage(pageTree.objectNum, size);
            pageTree.AddPage(page1.objectNum);

            //Set the resources
            page1.AddResource(font1, content1.objectNum);
            page1.AddResource(font2, content1.objectNum);
            page1.AddResource(font3, content1.objectNum);
            page1.AddResource(font4, content1.objectNum);

            // The background image is first saved into the working directory, because
            // CreateImageDict takes a file path.
            string image1Path = Path.Combine(Properties.Settings.Default.WorkingDirectory, "Certificate.jpg");
            ResourceHelper.Images["Certificate.jpg"].Save(image1Path);
            ImageDict imgdict = new ImageDict();
            imgdict.CreateImageDict("I1", image1Path);
            page1.AddImageResource(imgdict.PDFImageName, imgdict, content1.objectNum);

            PageImages pimgs = new PageImages();
            content1.SetStream(pimgs.ShowImage("I1", 0, 0, size.Width, size.Height));

            TextAndTables tt = new TextAndTables(size);
            // The key must split into at least four "--" groups, as GetKeyString produces, or
            // indexing fails. It is printed on two lines of two groups each.
            string[] keyParts = key.Split(new string[] { "--" }, StringSplitOptions.None);

            tt.AddText(307, 340, interviewCode, 12, "T3", Align.LeftAlign);
            tt.AddText(297, 369, keyParts[0] + "--" + keyParts[1], 12, "T3", Align.CenterAlign);
            tt.AddText(297, 386, keyParts[2] + "--" + keyParts[3], 12, "T3", Align.CenterAlign);
            tt.AddText(305, 437, password, 12, "T3", Align.LeftAlign);
            tt.AddText(258, 470, email, 12, "T3", Align.LeftAlign);
            content1.SetStream(tt.EndText());

            //Get page1 bytes
            len = 0;
            // Objects are written in this order and each offset is read just before its write, so
            // the xref table is built only after every object is in the file.
            fw = new FileStream(fileName, FileMode.Append);
            //Write the page1 bytes
            fw.Write(page1.GetPageDict(fw.Length, out len), 0, len);
            fw.Write(content1.GetContentDict(fw.Length, out len), 0, len);
            fw.Close();

            fw = new FileStream(fileName, FileMode.Append);
            fw.Write(catalog.GetCatalogDict(pageTree.objectNum, fw.Length, out len), 0, len);
            fw.Write(pageTree.GetPageTree(fw.Length, out len), 0, len);
            fw.Write(font1.GetFontDict(fw.Length, out len), 0, len);
            fw.Write(font2.GetFontDict(fw.Length, out len), 0, len);
            fw.Write(font3.GetFontDict(fw.Length, out len), 0, len);
            fw.Write(font4.GetFontDict(fw.Length, out len), 0, len);
            fw.Write(imgdict.GetImageDict(fw.Length, out len), 0, len);
            fw.Write(info.GetInfoDict(fw.Length, out len), 0, len);
            fw.Write(util.CreateXrefTable(fw.Length, out len), 0, len);
            fw.Write(util.GetTrailer(catalog.objectNum, info.objectNum, out len), 0, len);
            fw.Close();
        }
    }
}
