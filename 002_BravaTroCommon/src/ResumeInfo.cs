/*
 * Holds a scenario file name, a resume point, step states keyed by string and controller field
 * values keyed by string, and stores them as XML. XmlSerializer cannot handle Dictionary, so it
 * ignores both dictionaries and reads and writes ListItem arrays built from them instead. Load and
 * Save wrap XmlSerializer, and on any failure they report the error and call
 * ApplicationHelper.Exit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace BravaTro.Common
{
    /// <summary>
    /// This mutable pair has a public parameterless constructor and settable properties, which
    /// XmlSerializer needs in order to read and write it.
    /// </summary>
    public class ListItem<TKey, TValue>
    {
        public ListItem()
        {
        }

        public ListItem(TKey key, TValue value)
        {
            this.key = key;
            this.value = value;
        }

        TKey key;
        TValue value;

        public TKey Key
        {
            get { return key; }
            set { key = value; }
        }

        /// <summary>
        /// Needs to be XML serializable
        /// </summary>
        public TValue Value
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [XmlInclude(typeof(ListItem<string, StepState>))]
    [XmlInclude(typeof(ListItem<string, string>))]
    public class ResumeInfo
    {
        Dictionary<string, StepState> stepStates = new Dictionary<string, StepState>();
        Dictionary<string, string> controllerFields = new Dictionary<string, string>();
        string scenarioFile = "";
        string resumePoint = "";

        public ResumeInfo()
        {
        }

        [XmlIgnore]
        public Dictionary<string, StepState> StepStates
        {
            get { return stepStates; }
        }

        [XmlArray]
        [XmlArrayItem(typeof(ListItem<string, StepState>))]
        public ListItem<string, StepState>[] StepStatesList
        {
            // Each get builds a new array from the dictionary, so changing elements of the
            // returned array leaves the dictionary unchanged.
            get { return DictToKVList<string, StepState>(stepStates); }
            // Setting replaces the whole dictionary. A duplicate key in the array makes Add throw,
            // and a null array throws as well.
            set { stepStates = KVListToDict<string, StepState>(value); }
        }

        [XmlIgnore]
        public Dictionary<string, string> ControllerFields
        {
            get { return controllerFields; }
        }

        /// <summary>
        /// Needs to be XML serializable
        /// </summary>
        [XmlArray]
        [XmlArrayItem(typeof(ListItem<string, string>))]
        public ListItem<string, string>[] ControllerFieldsList
        {
            get { return DictToKVList<string, string>(controllerFields); }
            set { controllerFields = KVListToDict<string, string>(value); }
        }

        public string ScenarioFile
        {
            get { return scenarioFile; }
            set { scenarioFile = value; }
        }

        public string ResumePoint
        {
            get { return resumePoint; }
            set { resumePoint = value; }
        }

        public static ResumeInfo Load(string resumeFile)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ResumeInfo));
                using (StreamReader sr = new StreamReader(resumeFile))
                    return serializer.Deserialize(sr) as ResumeInfo;
            }
            catch (Exception exc)
            {
                // Any failure, such as a missing file or malformed XML, is reported, then
                // ApplicationHelper.Exit is called before null is returned.
                ErrorReport.WriteError("Error loading resume file", exc);
                ApplicationHelper.Exit();
                return null;
            }
        }

        public static void Save(string resumeFile, ResumeInfo resumeInfo)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ResumeInfo));
                // Passing false for append overwrites an existing resume file instead of extending
                // it.
                using (StreamWriter sw = new StreamWriter(resumeFile, false))
                    serializer.Serialize(sw, resumeInfo);
            }
            catch (Exception exc)
            {
                ErrorReport.WriteError("Error saving resume file", exc);
                ApplicationHelper.Exit();
            }
        }

        private ListItem<TKey, TValue>[] DictToKVList<TKey, TValue>(Dictionary<TKey, TValue> dict)
        {
            // The array is sized from Count and filled in enumeration order, one pair per entry,
            // so an empty dictionary gives an empty array.
            ListItem<TKey, TValue>[] retVal = new ListItem<TKey, TValue>[dict.Count];
            int index = 0;
            foreach (KeyValuePair<TKey, TValue> kvp in dict)
            {
                retVal[index] = new ListItem<TKey, TValue>(kvp.Key, kvp.Value);
                index++;
            }

            return retVal;
        }

        private Dictionary<TKey, TValue> KVListToDict<TKey, TValue>(ListItem<TKey, TValue>[] list)
        {
            Dictionary<TKey, TValue> retVal = new Dictionary<TKey, TValue>();
            foreach (ListItem<TKey, TValue> li in list)
                retVal.Add(li.Key, li.Value);

            return retVal;
        }
    }
}
