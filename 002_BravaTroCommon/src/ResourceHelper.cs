/*
 * Loads the assembly's embedded resources into dictionaries keyed by the part of each resource
 * name after a fixed prefix. Each property builds its dictionary on first access and keeps it in a
 * static field for later calls. Images, Icons and Scenarios share Load, which copies each stream
 * before handing it to a reader, while Questions parses one text resource line by line. GetStream
 * returns a named resource stream directly, without caching.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace BravaTro.Common
{
    /// <summary>
    /// The embedded images, icons, scenarios and question texts, each keyed by its file name (the
    /// questions by their index), loaded once on first use.
    /// </summary>
    public static class ResourceHelper
    {
        const string ImagePrefix = "BravaTro.Common.Images.";
        const string IconPrefix = "BravaTro.Common.Icons.";
        const string ScenarioPrefix = "BravaTro.RemoteClient.Scenarios.";
        const string QuestionsResource = "BravaTro.RemoteClient.Questions.txt";

        /// <summary>
        /// These are static rather than per thread, so once built, a dictionary is shared by every
        /// caller.
        /// </summary>
        static Dictionary<string, Image> images;
        static Dictionary<string, Icon> icons;
        static Dictionary<string, string> scenarios;
        static Dictionary<int, string> questions;

        public static Dictionary<string, Image> Images
        {
            get { return images ?? (images = Load(ImagePrefix, s => Image.FromStream(s))); }
        }

        public static Dictionary<string, Icon> Icons
        {
            get { return icons ?? (icons = Load(IconPrefix, s => new Icon(s))); }
        }

        public static Dictionary<string, string> Scenarios
        {
            get { return scenarios ?? (scenarios = Load(ScenarioPrefix, s => new StreamReader(s).ReadToEnd())); }
        }

        /// <summary>
        /// The question texts, one a line as "index&lt;TAB&gt;text".
        /// </summary>
        public static Dictionary<int, string> Questions
        {
            get
            {
                if (questions == null)
                {
                    var result = new Dictionary<int, string>();
                    using (var reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(QuestionsResource)))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            // Splits at the first tab only, so the text may itself contain tabs. A
                            // line with no tab is skipped, a non-numeric index makes int.Parse
                            // throw, and a repeated index keeps the later text.
                            string[] parts = line.Split(new[] { '\t' }, 2);
                            if (parts.Length == 2)
                                result[int.Parse(parts[0])] = parts[1];
                        }
                    }
                    // Assigned only after the whole resource is read, so a failed parse leaves
                    // questions null and the next access tries again.
                    questions = result;
                }
                return questions;
            }
        }

        public static Stream GetStream(string name)
        {
            // Returns null when no resource has exactly that name.
            return Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
        }

        /// <summary>
        /// Keys drop the prefix, so "BravaTro.Common.Images.logo.png" becomes "logo.png"; a
        /// resource name without the prefix is skipped.
        /// </summary>
        static Dictionary<string, T> Load<T>(string prefix, Func<Stream, T> read)
        {
            var result = new Dictionary<string, T>();
            Assembly assembly = Assembly.GetExecutingAssembly();
            foreach (string name in assembly.GetManifestResourceNames())
            {
                if (!name.StartsWith(prefix))
                    continue;
                using (Stream stream = assembly.GetManifestResourceStream(name))
                {
                    // Image and Icon keep reading their stream, so they get a copy of their own.
                    var copy = new MemoryStream();
                    stream.CopyTo(copy);
                    // CopyTo leaves the copy positioned at its end; rewinding lets the reader
                    // start from the first byte.
                    copy.Position = 0;
                    result[name.Substring(prefix.Length)] = read(copy);
                }
            }
            return result;
        }
    }
}
