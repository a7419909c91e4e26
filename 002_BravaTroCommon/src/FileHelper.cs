using System;
using System.IO;
using System.Net;
using BravaTro.Common.Properties;

namespace BravaTro.Common
{
    public static class FileHelper
    {
        /// <summary>
        /// An http, https or ftp address.
        /// </summary>
        public static bool IsRemoteUrl(string url)
        {
            return !string.IsNullOrEmpty(url)
                && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                    || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)
                    || url.StartsWith("ftp://", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A file:// address, a path in the working directory ($WorkingDirectory$) or a rooted path.
        /// </summary>
        public static bool IsLocalUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
                return false;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("$WorkingDirectory$"))
                return true;
            try
            {
                return Path.IsPathRooted(url);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// A local file exists, or a remote address answers a HEAD request.
        /// </summary>
        public static bool Exists(string url)
        {
            if (!IsRemoteUrl(url))
                return File.Exists(url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : url);
            try
            {
                WebRequest request = WebRequest.Create(url);
                request.Method = "HEAD";
                using (request.GetResponse())
                    return true;
            }
            catch (WebException)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes the files of the working directory; a file still held open is left there.
        /// </summary>
        public static void CleanWorkingDirectory()
        {
            string directory = Settings.Default.WorkingDirectory;
            if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
                return;
            foreach (string file in Directory.GetFiles(directory))
            {
                try
                {
                    File.Delete(file);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }
    }
}
