/*
 * Holds the program's persisted options and the older shapes of those options. Each class is laid
 * out for XML serialization. Settings keeps most scalar options as XML attributes and stores its
 * source path list as one separator-joined attribute string. LegacySettings, LegacyTask and
 * LegacyReplacement carry no attribute markup, so the serializer writes their public members as
 * child elements. The non-default constructors copy every argument straight into the matching
 * property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Processing
{
    [Serializable]
    public class Settings
    {
        /// <summary>
        /// The serializer calls this parameterless constructor before reading. Because it chains to
        /// the full constructor, any attribute missing from the XML keeps its value from the Common
        /// defaults.
        /// </summary>
        public Settings()
            : this(false)
        { }

        public Settings(bool initializeValues)
        {
            this.TaskList = new List<Task>();
            // This goes through the SourcePathList setter, so it leaves XMLSourcePaths as an empty
            // string rather than null.
            this.SourcePathList = new List<string>();
            this.DeleteInvalidFiles = Common.DEFAULT_DELETE_INVALID_FILES;
            this.MoveToRecycleBin = Common.DEFAULT_MOVE_TO_RECYCLEBIN;
            this.DeleteEmptyFolders = Common.DEFAULT_DELETE_EMPTY_FOLDERS;
            this.ExtractArchives = Common.DEFAULT_EXTRACT_ARCHIVE;
            this.DeleteLockedArchiveFiles = Common.DEFAULT_DELETE_LOCKED_ARCHIVE_FILES;
            this.LogFilter = Common.DEFAULT_LOG_LEVEL_FILTER;
            this.CheckNewVersion = Common.DEFAULT_CHECK_NEW_VERSION;
            this.BackupDayCount = Common.DEFAULT_BACKUP_DAY_COUNT;
            this.FirstRun = Common.DEFAULT_FIRST_RUN;
            this.ServiceIsActive = Common.DEFAULT_SERVICE_IS_ACTIVE;
            this.ActionOnDuplicate = Common.DEFAULT_ACTION_ON_DUPLICATE;
        }

        /// <summary>
        /// This is a public field with no attribute, so the serializer writes it as a child element
        /// holding one entry per task.
        /// </summary>
        public List<Task> TaskList;

        /// <summary>
        /// This string is the only stored form of the source paths; SourcePathList reads and writes
        /// it.
        /// </summary>
        [XmlAttribute("Sources")]
        public string XMLSourcePaths { get; set; }

        /// <summary>
        /// Marked as ignored so the paths are not written twice: once here and once in the joined
        /// Sources attribute.
        /// </summary>
        [XmlIgnore]
        public List<string> SourcePathList
        {
            // The getter builds a new list on every call. Adding to the returned list does not
            // change the settings; assign a whole list instead.
            get
            {
                if (string.IsNullOrEmpty(this.XMLSourcePaths))
                {
                    return new List<String>();
                }
                else
                {
                    // Empty pieces are dropped, so two adjacent separators, or one at either end,
                    // produce no blank path. A path that itself contains the separator comes back
                    // split in two.
                    return this.XMLSourcePaths.Split(new string[] { Common.LIST_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries).ToList();
                }
            }
            set
            {
                // string.Join throws on a null list. An empty list produces an empty string, which
                // the getter turns back into an empty list.
                this.XMLSourcePaths = string.Join(Common.LIST_SEPARATOR, value);
            }
        }

        [XmlAttribute("DeleteInvalidFiles")] public bool DeleteInvalidFiles { get; set; }
        [XmlAttribute("DeleteEmptyFolders")] public bool DeleteEmptyFolders { get; set; }
        [XmlAttribute("MoveToRecycleBin")] public bool MoveToRecycleBin { get; set; }
        [XmlAttribute("ExtractArchives")] public bool ExtractArchives { get; set; }
        [XmlAttribute("DeleteLockedArchiveFiles")] public bool DeleteLockedArchiveFiles { get; set; }
        [XmlAttribute("LogFilter")] public LogLevel LogFilter { get; set; }
        [XmlAttribute("CheckNewVersion")] public bool CheckNewVersion { get; set; }
        /// <summary>
        /// This is stored as a decimal, so fractional day counts survive a round trip.
        /// </summary>
        [XmlAttribute("BackupDayCount")] public decimal BackupDayCount { get; set; }
        [XmlAttribute("FirstRun")] public bool FirstRun { get; set; }
        [XmlAttribute("ServiceIsActive")] public bool ServiceIsActive { get; set; }
        /// <summary>
        /// Stored as a plain int, so the XML holds a number rather than a name.
        /// </summary>
        [XmlAttribute("ActionOnDuplicate")] public int ActionOnDuplicate { get; set; }
    }

    [Serializable]
    public class LegacySettings
    {
        public LegacySettings()
            : this(false)
        { }

        public LegacySettings(bool initializeValues)
        {
            // Only these six options get defaults here. The legacy class has no version check,
            // backup, first-run, service or duplicate options.
            this.TaskList = new List<LegacyTask>();
            this.SourcePathList = new List<string>();
            this.DeleteInvalidFiles = Common.DEFAULT_DELETE_INVALID_FILES;
            this.MoveToRecycleBin = Common.DEFAULT_MOVE_TO_RECYCLEBIN;
            this.DeleteEmptyFolders = Common.DEFAULT_DELETE_EMPTY_FOLDERS;
            this.ExtractArchives = Common.DEFAULT_EXTRACT_ARCHIVE;
            this.DeleteLockedArchiveFiles = Common.DEFAULT_DELETE_LOCKED_ARCHIVE_FILES;
            this.LogFilter = Common.DEFAULT_LOG_LEVEL_FILTER;
        }

        public List<string> SourcePathList { get; set; }
        public bool DeleteInvalidFiles { get; set; }
        public bool DeleteEmptyFolders { get; set; }
        public bool MoveToRecycleBin { get; set; }
        public bool ExtractArchives { get; set; }
        public bool DeleteLockedArchiveFiles { get; set; }
        public LogLevel LogFilter { get; set; }

        public List<LegacyTask> TaskList;
    }

    [Serializable]
    public class LegacyTask
    {
        private LegacyTask() { }

        /// <summary>
        /// Every argument is stored as given, including the list references. Nothing checks that
        /// MinSize is at most MaxSize.
        /// </summary>
        public LegacyTask(string aName, bool aIsActive, string aContaining, bool aUseRegex, Location aLocation, List<string> aTypes,
            int aMinSize, int aMaxSize, string aDestinationPath, List<LegacyReplacement> aReplacementList)
        {
            this.Name = aName;
            this.IsActive = aIsActive;
            this.Containing = aContaining;
            this.UseRegex = aUseRegex;
            this.Location = aLocation;
            this.Types = aTypes;
            this.MinSize = aMinSize;
            this.MaxSize = aMaxSize;
            this.DestinationPath = aDestinationPath;
            this.ReplacementList = aReplacementList;
        }

        public List<LegacyReplacement> ReplacementList { get; set; }
        public string Name { get; set; }
        public string Containing { get; set; }
        public bool IsActive { get; set; }
        public bool UseRegex { get; set; }
        public Location Location { get; set; }
        public List<string> Types { get; set; }
        public int MaxSize { get; set; }
        public int MinSize { get; set; }
        public string DestinationPath { get; set; }
    }

    [Serializable]
    public class LegacyReplacement
    {
        private LegacyReplacement() { }
        /// <summary>
        /// All four values are kept exactly as passed; the text and regex flags are not validated
        /// here.
        /// </summary>
        public LegacyReplacement(string aFromText, string aToText, bool aUseRegex, bool aCaseSensitive)
        {
            this.FromText = aFromText;
            this.ToText = aToText;
            this.UseRegex = aUseRegex;
            this.CaseSensitive = aCaseSensitive;
        }

        public string FromText { get; set; }
        public string ToText { get; set; }
        public bool UseRegex { get; set; }
        public bool CaseSensitive { get; set; }
    }
}
