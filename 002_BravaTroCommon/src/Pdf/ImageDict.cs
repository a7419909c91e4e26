/*
 * Embeds a JPEG file as an image object without decoding it. CreateImageDict reads the whole file
 * and takes its width, height, component count and precision from the first start-of-frame
 * segment. GetImageDict then writes those values into the dictionary, with the unchanged file
 * bytes as the stream. CreateImageDict must run before GetImageDict.
 */
using System.IO;

namespace BravaTro.Common.Pdf
{
    /// <summary>
    /// A JPEG image XObject: the file's bytes are embedded as they are (DCTDecode).
    /// </summary>
    public class ImageDict
    {
        public int objectNum;
        byte[] jpeg;
        int width, height, components, bitsPerComponent;

        public string PDFImageName { get; private set; }

        public ImageDict()
        {
            objectNum = Utility.NewObjectNum();
        }

        public void CreateImageDict(string imageName, string jpegPath)
        {
            PDFImageName = imageName;
            jpeg = File.ReadAllBytes(jpegPath);
            ReadFrameHeader();
        }

        /// <summary>
        /// Reads size, components and precision from the JPEG's start-of-frame segment.
        /// </summary>
        void ReadFrameHeader()
        {
            // A JPEG must start with FF D8. A file shorter than four bytes or without that start
            // throws InvalidDataException, as does one whose segments end or break off before a
            // frame header.
            if (jpeg.Length < 4 || jpeg[0] != 0xFF || jpeg[1] != 0xD8)
                throw new InvalidDataException("Nem JPEG kép.");

            int pos = 2;
            while (pos + 4 <= jpeg.Length)
            {
                if (jpeg[pos] != 0xFF)
                    break;
                byte marker = jpeg[pos + 1];
                // FF FF is fill before a marker; stepping on by one byte re-reads the second FF as
                // the start of the segment.
                if (marker == 0xFF)
                {
                    pos++;
                    continue;
                }
                // The two-byte length counts itself and the payload but not the marker, hence pos
                // += 2 + segmentLength below; a segment at 2 with length 16 moves pos to 20.
                int segmentLength = (jpeg[pos + 2] << 8) | jpeg[pos + 3];
                // SOF0..SOF15 except DHT (C4), JPG (C8) and DAC (CC)
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC && pos + 9 < jpeg.Length)
                {
                    // The check pos + 9 < Length above keeps the components byte readable. Height
                    // and width are big-endian, so the bytes 02 80 give 640.
                    bitsPerComponent = jpeg[pos + 4];
                    height = (jpeg[pos + 5] << 8) | jpeg[pos + 6];
                    width = (jpeg[pos + 7] << 8) | jpeg[pos + 8];
                    components = jpeg[pos + 9];
                    return;
                }
                pos += 2 + segmentLength;
            }
            throw new InvalidDataException("A JPEG képben nincs képkeret.");
        }

        public byte[] GetImageDict(long fileOffset, out int len)
        {
            // One component is written as grey and four as CMYK; every other count, 3 included, is
            // written as RGB.
            string colorSpace = components == 1 ? "/DeviceGray" : components == 4 ? "/DeviceCMYK" : "/DeviceRGB";
            string dict = "<< /Type /XObject /Subtype /Image /Name /" + PDFImageName + " /Width " + width + " /Height " + height +
                          " /ColorSpace " + colorSpace + " /BitsPerComponent " + bitsPerComponent +
                          " /Filter /DCTDecode /Length " + jpeg.Length + " >>";
            return Utility.WriteObject(objectNum, fileOffset, dict, jpeg, out len);
        }
    }
}
