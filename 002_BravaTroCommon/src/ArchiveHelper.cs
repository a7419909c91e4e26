/*
 * Keeps per-directory state as small files in that directory: a status word, a free-space figure,
 * an XML-serialized user and an XML-serialized file list. Each setter overwrites its file and each
 * getter reads it back. A missing file reads as Undefined, 0 or null. GetDirsByStatus scans the
 * subdirectories of an archive folder and reads each one's status file to pick the matches.
 * GetLastServerActivity reads the modification time of the same file that SetAvailableSpace
 * rewrites.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml.Serialization;

namespace BravaTro.Common
{
    public class ArchiveHelper
    {
        // files
        public static void SetStatus(string directory, Status status)
        {
            File.WriteAllText(Path.Combine(directory, Constants.StatusFile), status.ToString(),Encoding.UTF8);
        }

        public static Status GetStatus(string directory)
        {
            var statusFile = Path.Combine(directory, Constants.StatusFile);
            if (!File.Exists(statusFile)) return Status.Undefined;
            var value = File.ReadAllText(statusFile, Encoding.UTF8);
            // Enum.Parse throws if the file holds text that is not a Status name, so a file
            // written by other means can break GetDirsByStatus for the whole scan.
            return (Status)Enum.Parse(typeof(Status), value);
        }

        static object syncRoot = new Object();

        public static void SetAvailableSpace(string databaseDir, string databaseDrive)
        {
            // Reduces inputs such as "D:\" or "D:" to the bare letter "D", so the WMI path below
            // becomes win32_logicaldisk.deviceid="D:".
            databaseDrive = databaseDrive.Replace("\\", "").Replace(":", "");
            var file = Path.Combine(databaseDir, Constants.SpaceFile);
            using (var disk = new System.Management.ManagementObject("win32_logicaldisk.deviceid=\"" + databaseDrive + ":\""))
            {
                disk.Get();
                var free = (UInt64)disk["FreeSpace"];
                // Rewriting this file also moves its last write time, which GetLastServerActivity
                // reports.
                File.WriteAllText(file, free.ToString(),Encoding.UTF8);
            }
        }

        public static UInt64 GetAvailableSpace(string databaseDir)
        {
            var file = Path.Combine(databaseDir, Constants.SpaceFile);
            if (!File.Exists(file))
                return 0;
            return UInt64.Parse(File.ReadAllText(file, Encoding.UTF8));
        }

        public static DateTime GetLastServerActivity(string databaseDir)
        {
            var file = Path.Combine(databaseDir, Constants.SpaceFile);
            // No existence check here, unlike GetAvailableSpace; FileInfo returns a fixed
            // placeholder time rather than throwing when the file is absent.
            return new FileInfo(file).LastWriteTime;
        }


        public static void SetUser(string directory, User user)
        {
            var file = Path.Combine(directory, Constants.UserFile);
            var serializer = new XmlSerializer(typeof(User));
            // FileMode.Create truncates any earlier user file, so a shorter document leaves no
            // leftover XML.
            using (var stream = new FileStream(file, FileMode.Create))
            {
                serializer.Serialize(stream, user);
            }
        }

        public static User GetUser(string directory)
        {
            var file = Path.Combine(directory, Constants.UserFile);
            if (!File.Exists(file))
            {
                return null;
            }

            var serializer = new XmlSerializer(typeof(User));
            using (var stream = new FileStream(file, FileMode.Open))
            {
                return (User)serializer.Deserialize(stream);
            }
        }
        
        public static IList<string> GetDirsByStatus(string archiveDirectory, Status status)
        {
            var result = new List<string>();
            var dirs = Directory.GetDirectories(archiveDirectory);
            foreach (var dir in dirs)
            {
                // Subdirectories without a status file read as Undefined, so asking for Undefined
                // also returns folders that were never marked.
                if (GetStatus(dir) == status)
                {
                    result.Add(dir);
                }
            }

            return result;
        }



        public static void SetFileList(string directory, List<string> files)
        {
            var file = Path.Combine(directory, Constants.ListFile);
            var serializer = new XmlSerializer(typeof(List<string>));
            using (var stream = new FileStream(file, FileMode.Create))
            {
                serializer.Serialize(stream, files);
            }
        }

        public static List<string> GetFileList(string directory)
        {
            var file = Path.Combine(directory, Constants.ListFile);
            if (!File.Exists(file))
            {
                return null;
            }

            var serializer = new XmlSerializer(typeof(List<string>));
            using (var stream = new FileStream(file, FileMode.Open))
            {
                return (List<string>)serializer.Deserialize(stream);
            }
        }
    }
}
