// Stand-in helper for Expression Encoder 4 and Windows Media Player: reads and writes the stand-in
// media file (first line "STANDIN-MEDIA <duration in ms>", then free lines such as "part <name> <ms>").
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Microsoft.Expression.Encoder
{
    internal static class StandinMedia
    {
        public const string Magic = "STANDIN-MEDIA";

        public static long ReadDuration(string fileName)
        {
            string first;
            using (var reader = new StreamReader(fileName, Encoding.UTF8))
                first = reader.ReadLine();
            var parts = (first ?? "").Split(' ');
            long ms;
            if (parts.Length < 2 || parts[0] != Magic || !long.TryParse(parts[1], out ms) || ms < 0)
                throw new InvalidDataException("Not a media file: " + fileName);
            return ms;
        }

        public static void Write(string fileName, long durationMs, IEnumerable<string> lines)
        {
            var text = new StringBuilder(Magic + " " + durationMs + "\n");
            foreach (var line in lines)
                text.Append(line).Append('\n');
            File.WriteAllText(fileName, text.ToString(), new UTF8Encoding(false));
        }
    }

}
