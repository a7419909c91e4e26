using System;
using System.IO;
using System.Text;

namespace BravaTro.Common.ShellLinks
{
    /// <summary>
    /// Shell links (.lnk files) written in their binary format (MS-SHLLINK) without COM: a header,
    /// the target's local path (LinkInfo), then the description, the working directory and the
    /// command-line arguments as Unicode strings.
    /// </summary>
    public static class Link
    {
        const int HasLinkInfo = 0x02, HasName = 0x04, HasWorkingDir = 0x10, HasArguments = 0x20, IsUnicode = 0x80;
        static readonly Guid LinkClsid = new Guid("00021401-0000-0000-C000-000000000046");

        /// <summary>
        /// Creates (or rewrites) the link "name.lnk" in the special folder that starts target with
        /// arguments, or removes it when create is false. Where the system has no such folder
        /// (Mono's Startup) there is nothing to update.
        /// </summary>
        public static void Update(Environment.SpecialFolder folder, string target, string name, string arguments, bool create)
        {
            string folderPath = Environment.GetFolderPath(folder);
            if (string.IsNullOrEmpty(folderPath))
                return;

            string linkPath = Path.Combine(folderPath, name + ".lnk");
            if (!create)
            {
                if (File.Exists(linkPath))
                    File.Delete(linkPath);
                return;
            }

            Directory.CreateDirectory(folderPath);
            File.WriteAllBytes(linkPath, CreateLink(target, name, arguments ?? ""));
        }

        static byte[] CreateLink(string target, string description, string arguments)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            FileInfo targetInfo = new FileInfo(target);

            // ShellLinkHeader (76 bytes)
            w.Write(0x4C);
            w.Write(LinkClsid.ToByteArray());
            w.Write(HasLinkInfo | HasName | HasWorkingDir | HasArguments | IsUnicode);
            w.Write(0x80);                                              // FILE_ATTRIBUTE_NORMAL
            long creation = 0, access = 0, write = 0, size = 0;
            if (targetInfo.Exists)
            {
                creation = targetInfo.CreationTimeUtc.ToFileTimeUtc();
                access = targetInfo.LastAccessTimeUtc.ToFileTimeUtc();
                write = targetInfo.LastWriteTimeUtc.ToFileTimeUtc();
                size = targetInfo.Length;
            }
            w.Write(creation);
            w.Write(access);
            w.Write(write);
            w.Write((uint)Math.Min(size, uint.MaxValue));
            w.Write(0);                                                 // IconIndex
            w.Write(1);                                                 // SW_SHOWNORMAL
            w.Write((short)0);                                          // HotKey
            w.Write((short)0);
            w.Write(0);
            w.Write(0);

            WriteLinkInfo(w, target);

            WriteString(w, description);
            WriteString(w, Path.GetDirectoryName(target) ?? "");
            WriteString(w, arguments);

            w.Write(0);                                                 // TerminalBlock
            w.Flush();
            return ms.ToArray();
        }

        /// <summary>
        /// LinkInfo with a VolumeID (fixed drive, no label) and the local base path, in the
        /// system's ANSI code page and in Unicode.
        /// </summary>
        static void WriteLinkInfo(BinaryWriter w, string target)
        {
            const int headerSize = 0x24;
            byte[] volumeId = new byte[17];
            BitConverter.GetBytes(17).CopyTo(volumeId, 0);               // VolumeIDSize
            BitConverter.GetBytes(3).CopyTo(volumeId, 4);                // DRIVE_FIXED
            BitConverter.GetBytes(0x10).CopyTo(volumeId, 12);            // VolumeLabelOffset: empty label

            byte[] basePath = Ansi(target);
            byte[] basePathUnicode = Encoding.Unicode.GetBytes(target + "\0");

            int volumeIdOffset = headerSize;
            int basePathOffset = volumeIdOffset + volumeId.Length;
            int suffixOffset = basePathOffset + basePath.Length;
            int basePathUnicodeOffset = suffixOffset + 1;
            int suffixUnicodeOffset = basePathUnicodeOffset + basePathUnicode.Length;
            int linkInfoSize = suffixUnicodeOffset + 2;

            w.Write(linkInfoSize);
            w.Write(headerSize);
            w.Write(1);                                                 // VolumeIDAndLocalBasePath
            w.Write(volumeIdOffset);
            w.Write(basePathOffset);
            w.Write(0);                                                 // no network path
            w.Write(suffixOffset);
            w.Write(basePathUnicodeOffset);
            w.Write(suffixUnicodeOffset);
            w.Write(volumeId);
            w.Write(basePath);
            w.Write((byte)0);                                           // empty CommonPathSuffix
            w.Write(basePathUnicode);
            w.Write((short)0);
        }

        static byte[] Ansi(string s)
        {
            byte[] result = new byte[s.Length + 1];
            for (int i = 0; i < s.Length; i++)
                result[i] = s[i] < 256 ? (byte)s[i] : (byte)'?';
            return result;
        }

        /// <summary>
        /// StringData: a character count, then UTF-16LE characters without terminator.
        /// </summary>
        static void WriteString(BinaryWriter w, string s)
        {
            w.Write((ushort)s.Length);
            w.Write(Encoding.Unicode.GetBytes(s));
        }
    }
}
