/*
 * Carries data level, version and key checks in one object, with per-file key and version status
 * held in string dictionaries. Both constructors allocate the two dictionaries, so they start
 * empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace SelectBusiness.SelectObjects
{
    public class DataVersionInfo
    {
        public int MinDataLevel { get; set; }
        public int DataLevel { get; set; }
        public int MinDataVersion { get; set; }
        public int DataVersion { get; set; }
        public String DataFullVersionInfo { get; set; }
        public Dictionary<String, String> DataFileKeyStatus { get; set; }
        public Dictionary<String, String> DataFileVersionStatus { get; set; }
        public bool KeyFileExists { get; set; }
        public bool DataFilesRequireKey { get; set; }
        public bool SoftwareRequiresKey { get; set; }
        public bool IsInvalidKey { get; set; }
        public bool IsInvalidVersion { get; set; }
        public bool IsInvalidDataStructure { get; set; }
        public DateTime KeyExpiryDate { get; set; }
        public int KeyVersion { get; set; }
        public DataVersionInfo()
        {
            DataFileKeyStatus = new Dictionary<string, string>();
            DataFileVersionStatus = new Dictionary<string, string>();
        }
        /// <summary>
        /// date is an OLE Automation date converted with DateTime.FromOADate, and an out-of-range
        /// value throws ArgumentException. The parameterless constructor leaves KeyExpiryDate at
        /// DateTime's default.
        /// </summary>
        public DataVersionInfo(double date, int version)
        {
            KeyExpiryDate = DateTime.FromOADate(date);
            KeyVersion = version;
            DataFileKeyStatus = new Dictionary<string, string>();
            DataFileVersionStatus = new Dictionary<string, string>();
        }
    }
}
