/*
 * Prints through PrintDocument, drawing each page in a PrintPage handler. Print sends an RTF
 * template to the default printer after filling in placeholders. PrintDVD draws an embedded cover
 * bitmap with a centred name label on a named printer.
 */
using System;
using System.Reflection;
using System.IO;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BravaTro.Common
{
    public class PrintHelper
    {
        public static void Print(Stream rtfStream, Dictionary<string, string> parameters)
        {
            PrintDocument pr = new PrintDocument();

            pr.PrintPage += delegate(object sender, PrintPageEventArgs e)
            {
                // The RTF stream is read inside the handler while the page renders, so it must
                // stay open until pr.Print returns.
                RichTextBoxPrintCtrl printCtrl = new RichTextBoxPrintCtrl();
                printCtrl.LoadFile(rtfStream, RichTextBoxStreamType.RichText);

                // Each key is replaced at every occurrence by its value. With "$N" mapped to "42",
                // the text "Qty $N, ref $N" becomes "Qty 42, ref 42".
                if (parameters != null)
                    foreach (string p in parameters.Keys)
                        while (printCtrl.Text.Contains(p))                        
                        {
                            printCtrl.SelectionStart = printCtrl.Text.IndexOf(p);
                            printCtrl.SelectionLength = p.Length;
                            printCtrl.SelectedText = parameters[p];                                
                        }

                printCtrl.Print(0, printCtrl.Text.Length, e);
                // Only one page is produced; content past the first page is not printed.
                e.HasMorePages = false;
            };
            pr.Print();
        }

        public static void PrintDVD(string printer, string name)
        {            
            PrintDocument prDoc = new PrintDocument();

            prDoc.PrintPage += delegate(object sender, PrintPageEventArgs e)
            {
                Stream coverStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("BravaTro.Common.Images.DvdCover.bmp");
                Image printContentImage = Image.FromStream(coverStream);

                e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bicubic;
                e.Graphics.PageUnit = GraphicsUnit.Millimeter;
                // With millimetre units, the cover is a 116 mm square whose top-left corner sits 4
                // mm from the left edge and 85 mm from the top.
                e.Graphics.DrawImage(printContentImage, new Rectangle(4, 85, 116, 116));

                // Mono's printer Graphics places text right only in points, with the font sized in
                // world units: the name's millimetres are turned into points (72 / 25.4 a mm).
                e.Graphics.PageUnit = GraphicsUnit.Point;
                Font f = new Font("Arial", 12, FontStyle.Bold, GraphicsUnit.World);
                Brush b = new SolidBrush(Color.FromArgb(40, 76, 42));

                SizeF s = e.Graphics.MeasureString(name, f);
                // The label centre, 63.5 mm by 184 mm, becomes about 180 by 521.6 points.
                // Subtracting half the measured string size then centres the text on that point.
                PointF ptf = new PointF(63.5f * 72 / 25.4f, 184 * 72 / 25.4f);
                ptf.X -= s.Width / 2.0f;
                ptf.Y -= s.Height / 2.0f;

                e.Graphics.DrawString(name, f, b, ptf);

                b.Dispose();
                f.Dispose();
                printContentImage.Dispose();
                coverStream.Dispose();
            };

            // The printer has to be selected before Print starts the job.
            prDoc.DefaultPageSettings.PrinterSettings.PrinterName = printer;
            prDoc.Print();
        }
    }
}
