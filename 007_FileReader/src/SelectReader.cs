/*
 * Loads a directory of fixed-length binary record files into an IDataContainer: families and
 * refrigerants, envelope types and power supplies, motor codes, drawings, compressors with their
 * performance data and envelopes, tandems, condensing units, component models, technical and
 * accessory data, bills of material, day/night records and component filters. LoadData calls the
 * private readers in a fixed order, and each reader runs only if every earlier one succeeded,
 * because later readers look up objects that earlier ones stored in the container. Many files
 * begin with a header row whose version float is checked against the data version from header5.DWM
 * and against the key file, and the results go into the VersionInfo status maps. Compressors
 * without a family travel in a local dictionary from ReadCompressors through ReadPerfData and
 * ReadTandems to ReadCondensingUnits. The performList field carries performance records from
 * ReadPerfData to the RPM, envelope and condensing-unit steps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using SelectBusiness;
using SelectBusiness.SelectObjects;
using SelectBusiness.SelectObjects.Interfaces;
using FileReader.DataModels;

namespace FileReader
{
    /// <summary>
    /// Implements LoadData for SelectDataLoader. An instance is bound to one directory prefix, and
    /// its readers share the performList field during a load. All multi-byte fields are read
    /// through BinaryReader, which is little-endian.
    /// </summary>
    public class SelectReader : SelectDataLoader
    {
        /// <summary>
        /// Minimum data level. ReadHeader accepts a level only if it is at least 990 and its
        /// decimal text ends in 0, so 990 and 1010 pass while 995 and 980 fail. LoadData also
        /// copies the value into VersionInfo.MinDataLevel, and GetRequiredDataLevel returns it.
        /// </summary>
        private const int REQUIRED_DATA_LEVEL = 990;
        /// <summary>
        /// Minimum data version. Each version-checked file marks itself InvalidVersion when its
        /// stored version is below this value. crate5.DWM stores its version as a double and
        /// compares it against 45974 - 0.0001 instead.
        /// </summary>
        private const int REQUIRED_DATA_VERSION = 45974;

        private const string DRAWING_KIND_COMPRESSOR = "c";
        private const string DRAWING_KIND_CONDUNIT = "u";
        private const string DRAWING_KIND_CONTROLVALVE = "v";

        private const string DRAWING_SUBKIND_2D = "2D";
        private const string DRAWING_SUBKIND_3D = "3D";
        private const string DRAWING_SUBKIND_PR = "PR";

        /// <summary>
        /// Key string that ReadKeyFile passes to the decryption helper together with the text of
        /// the key file.
        /// </summary>
        private const string AES_KEY = "abcdefghijklmnop";

        /// <summary>
        /// Directory prefix for every data file. Paths are built by plain concatenation, so a
        /// prefix of "data/" gives "data/comp5.DWM". The value must therefore end with a directory
        /// separator, or every file read fails and its reader returns false.
        /// </summary>
        private readonly string _filepath;
        /// <summary>
        /// Performance records from crate5.DWM keyed by their UInt16 index. ReadPerfData fills this
        /// dictionary and hands it to ReadRPMData, CreateEnvelopes and ReadEnvelopeData.
        /// Compressors pick entries by bks_idx, id_66or50 and id_33, and ReadCondensingUnits reads
        /// it again to resolve uperf_id. For a repeated index, only the first record is stored.
        /// </summary>
        private Dictionary<int, PerformanceData> performList = new Dictionary<int, PerformanceData>();

        /// <summary>
        /// Only stores the prefix. No file is touched until LoadData runs.
        /// </summary>
        public SelectReader(string filepath)
        {
            _filepath = filepath;
        }

        /// <summary>
        /// Runs the whole load into data and returns false if a reader in the chain failed. The
        /// return value reflects reader success only. Key expiry, a missing key and version
        /// problems are reported through data.VersionInfo, and the key checks at the end do not
        /// change the result.
        /// </summary>
        public override bool LoadData(IDataContainer data)
        {
            // The minimums are written before any file is read, so the caller sees them even when
            // the first reader fails.
            data.VersionInfo.MinDataLevel = SelectReader.REQUIRED_DATA_LEVEL;
            data.VersionInfo.MinDataVersion = SelectReader.REQUIRED_DATA_VERSION;

            // Must run before ReadHeader, because the header and every version-checked file test
            // KeyFileExists and compare against KeyVersion, and ReadKeyFile sets both. A missing
            // key file leaves them untouched and the load continues.
            ReadKeyFile(data);

            bool flag = true;
            // Holds the compressors from comp5.DWM that have no family. ReadCompressors fills it,
            // and ReadPerfData attaches performance data and drops entries without any.
            // ReadTandems swaps tandem entries for TandemCompressor objects, and
            // ReadCondensingUnits searches it first when it links a unit to its compressor.
            Dictionary<int, Compressor> hidden = new Dictionary<int, Compressor>();

            // Reads families, refrigerants and the data level and version. Everything after
            // depends on it: compressor, unit and component rows resolve family and refrigerant
            // indexes against it, and the version checks compare with DataVersion.
            flag = ReadHeader(data);
            if (flag)
            {
                // Envelope types and power supplies are looked up later by CreateEnvelopes and
                // ReadCompressors.
                flag = ReadEnvelopeHeaders(data);
            }
            if (flag)
            {
                // Motor codes must exist before ReadCompressors resolves the 20 motor-code slots
                // of each compressor.
                flag = ReadMotorCodes(data);
            }
            if (flag)
            {
                // Drawings must exist before compressors, units and components look up their 2D,
                // 3D and photorealism drawings by id.
                flag = ReadDrawings(data);
            }
            if (flag)
            {
                // Besides hidden, this fills data.Compressors and data.HiddenCompressors, and it
                // adds a condensing unit for each compressor whose family has SetIndex 10.
                flag = ReadCompressors(data, hidden); // fill hidden
            }
            if (flag)
            {
                // Attaches crate5 performance data and envelopes to the compressors just read, and
                // removes compressors without usable data, so it must follow ReadCompressors.
                flag = ReadPerfData(data, hidden);
            }

            if (flag)
            {
                // Runs after ReadPerfData, so the single compressors it links have already been
                // filtered by performance data. A false result, such as a tandem whose
                // capacity-controlled part is not variable speed, stops the chain here.
                flag = ReadTandems(data, hidden);
            }

            if (flag)
            {
                // Needs hidden with the tandems in place and performList filled, because a unit's
                // compressor and its uperf record come from them.
                flag = ReadCondensingUnits(data, hidden);
            }
            if (flag)
            {
                // Component models resolve their families in the 2000 range that ReadHeader gives
                // 'V' rows, and they also need the drawings.
                flag = ReadObbemexModels(data);
            }
            if (flag)
            {
                // Loads the tech headers and binds technical and accessory data to compressors,
                // condensing units and components, so it must follow all three of those readers.
                flag = ReadTechnicalData(data);
            }
            if (flag)
            {
                // Uses the TechHeaders that ReadTechnicalData just stored and the components from
                // ReadObbemexModels.
                flag = ReadObbemexTechnicalData(data);
            }
            if (flag)
            {
                // Bill-of-material rows attach by web id to components, compressors and condensing
                // units, so all three must already be loaded.
                flag = ReadBOMData(data);
            }
            if (flag)
            {
                // Needs nothing else from the container; it only appends to DayNightRecords.
                flag = ReadDayNightData(data);
            }
            if (flag)
            {
                // Filters reference components by index, so this step comes after
                // ReadObbemexModels.
                flag = ReadComponentFilters(data);
            }

            // Drop the compressors of family 22, keeping the order of the others
            var filtered = new Dictionary<int, Compressor>();
            // This runs whether or not the chain above succeeded. The null-conditional test keeps
            // compressors that have no family. Only the dictionary entry is removed; condensing
            // units and tandems that already reference a removed compressor keep that reference.
            var pairs = data.Compressors.Where(c => c.Value?.family?.index != 22).ToList();
            foreach (var pair in pairs)
            {
                filtered[pair.Key] = pair.Value;
            }
            data.Compressors.Clear();
            foreach (var pair in filtered)
            {
                data.Compressors[pair.Key] = pair.Value;
            }

            // DataFileKeyStatus to be updated when there's no key file
            if (!data.VersionInfo.KeyFileExists && data.VersionInfo.DataFilesRequireKey)
            {
                // Clearing first leaves the key-file entry as the only key status, which replaces
                // the per-file OK and InvalidKey entries written by the readers.
                data.VersionInfo.DataFileKeyStatus.Clear();
                data.VersionInfo.IsInvalidKey = true;
                data.VersionInfo.DataFileKeyStatus["SelectOEM.key"] = "NoKeyFile";
            }

            // A key whose decrypted expiry is earlier than now overrides every per-file key
            // status. ReadKeyFile turns an unparsable expiry line into day 0, the OLE Automation
            // epoch, so such a key also counts as expired here.
            if (data.VersionInfo.KeyFileExists
                && data.VersionInfo.DataFilesRequireKey
                && data.VersionInfo.KeyExpiryDate < DateTime.Now
                )
            {
                data.VersionInfo.DataFileKeyStatus.Clear();
                data.VersionInfo.IsInvalidKey = true;
                data.VersionInfo.DataFileKeyStatus["SelectOEM.key"] = "KeyExpired";
            }

            // ReadHeader sets IsInvalidDataStructure when the data level check fails. The version
            // status map is then cut down to the single header5.DWM entry.
            if (data.VersionInfo.IsInvalidDataStructure)
            {
                data.VersionInfo.DataFileVersionStatus.Clear();
                data.VersionInfo.DataFileVersionStatus["header5.DWM"] = "InvalidVersion";
            }

            return flag;
        }


        /// <summary>
        /// Replaces each tandem entry in hidden with a TandemCompressor that references its two
        /// single compressors. Each part is looked up by singleCapCtrlCompIdx or
        /// singleFixSpeedCompIdx, in data.Compressors first and data.HiddenCompressors second. The
        /// method returns true when no tandem is found. It returns false as soon as a tandem cannot
        /// be resolved or its capacity-controlled part reports isVariableSpeed false; tandems
        /// handled before that point stay replaced. Only the local hidden dictionary changes, and
        /// data.HiddenCompressors keeps the original entries.
        /// </summary>
        private bool ReadTandems(IDataContainer data, Dictionary<int, Compressor> hidden)
        {
            Compressor cap;
            Compressor fix;
            bool flag = true;
            var H = hidden;
            // The selection is copied with ToDictionary, so removing and adding entries of H
            // inside the loop does not disturb the enumeration. H is the same object as hidden, so
            // the caller sees the replacements.
            foreach (var kvp in H.Where(c => c.Value.IsNewCoolMediumTemp && c.Value.IsTandem).ToDictionary(c => c.Key, c => c.Value))
            {
                TandemCompressor tmp = new TandemCompressor(kvp.Value);

                // Each || falls back from visible to hidden compressors. cap and fix are used only
                // when both parts were found.
                if ((data.Compressors.TryGetValue(tmp.singleCapCtrlCompIdx, out cap) || data.HiddenCompressors.TryGetValue(tmp.singleCapCtrlCompIdx, out cap)) &&
                    (data.Compressors.TryGetValue(tmp.singleFixSpeedCompIdx, out fix) || data.HiddenCompressors.TryGetValue(tmp.singleFixSpeedCompIdx, out fix)))
                {
                    tmp.CapControlledComp = cap;
                    tmp.FixSpeedComp = fix;
                    // The old key is removed before the tandem is added under tmp.index. That
                    // value comes from the TandemCompressor and need not equal kvp.Key.
                    H.Remove(kvp.Key);
                    H.Add(tmp.index, tmp);
                    // flag holds the result for the current tandem, and the break below stops at
                    // the first false one, so a false return always belongs to the tandem that
                    // ended the loop.
                    flag = cap.isVariableSpeed();
                }
                else
                {
                    flag = false;
                }

                if (flag == false)
                {
                    break;
                }
            }
            return flag;
        }

        /// <summary>
        /// Reads alcoadafit.DWM, which has no header row, as 92-byte records: a UInt16 component
        /// index followed by three 30-byte strings (2 + 3 × 30 = 92). A row becomes a
        /// ComponentFilter linked to the component with that index, provided the component exists
        /// and no filter with the same four values is already stored. A missing file or a read
        /// error is logged and returns false, and filters added before the error stay.
        /// </summary>
        private bool ReadComponentFilters(IDataContainer data)
        {
            bool flag = true;

            BinaryReader reader = null;

            int recordLength = 92;

            var path = _filepath + "alcoadafit.DWM";

            try
            {
                var content = File.ReadAllBytes(path);
                using (var memoryStream = new MemoryStream(content))
                {
                    reader = new BinaryReader(memoryStream);
                    long max = content.Length;
                    long offset2 = 0;
                    // The "OK" status is set as soon as the file opens.
                    data.VersionInfo.DataFileKeyStatus["alcoadafit.DWM"] = "OK";
                    // Only whole records are read, and a trailing fragment shorter than 92 bytes
                    // is ignored. offset is advanced by hand, so each pass must consume exactly 92
                    // bytes from the reader.
                    while (offset2 + recordLength <= max)
                    {
                        var componentWebId = reader.ReadUInt16();
                        // ReadVbString removes only NUL padding, so Trim also drops surrounding
                        // spaces before the values are compared and stored.
                        var manufacturer = ReadVbString(reader, 30)?.Trim();
                        var group = ReadVbString(reader, 30)?.Trim();
                        var compressor = ReadVbString(reader, 30)?.Trim();

                        // This is a linear search by index over all components, not a key lookup.
                        // Rows for unknown components are read and skipped.
                        var c = data.Components.Values.FirstOrDefault(x => { return x.index == componentWebId; });
                        if (c != null)
                        {
                            // Deduplication compares the trimmed strings and the component index,
                            // so repeated rows in the file yield a single filter.
                            if (!data.ComponentFilters.Any(f => { return (f.Manufacturer == manufacturer && f.Group == group && f.Compressor == compressor && f.Component.index == componentWebId); }))
                            {
                                data.ComponentFilters.Add(new ComponentFilter
                                {
                                    Manufacturer = manufacturer,
                                    Group = group,
                                    Compressor = compressor,
                                    Component = c,
                                });
                            }
                        }

                        offset2 += recordLength;
                    }

                    reader.Close(); // first close reader, just in case

                    reader.Close();
                }
            }
            catch (Exception exception)
            {
                exception.ToDebugLog();
                flag = false;
            }

            return flag;
        }

        public static int GetRequiredDataLevel()
        {
            return REQUIRED_DATA_LEVEL;
        }

        /// <summary>
        /// Reads header5.DWM as 50-byte records (2 + 35 + 1 + 1 + 4 + 3 + 2 + 2). The first record
        /// carries the data level and data version, which are validated and stored in VersionInfo.
        /// Every later record is a refrigerant (type 'R') or a family. A failed level check sets
        /// flag to false but the records are still read, so families and refrigerants exist even
        /// when LoadData stops after this reader. Only if flag is still true at the end does each
        /// refrigerant's DataAvailable record whether a matching .REF file sits in the data
        /// directory.
        /// </summary>
        private bool ReadHeader(IDataContainer data)
        {
            bool flag = true;
            BinaryReader reader = null;

            int recordLength = 50;
            var path = _filepath + "header5.DWM";

            try
            {
                var content = File.ReadAllBytes(path);
                using (var memoryStream = new MemoryStream(content))
                {
                    reader = new BinaryReader(memoryStream);
                    long max = content.Length;
                    long offset = 0;

                    try
                    {
                        // The first row holds the data level and the data version
                        int dataLevel = reader.ReadInt16();
                        // The rest of the first record follows the data-row layout: name, type and
                        // brand bytes, the version float in the product-line slot, then fields
                        // that are read and discarded so the reader ends at byte 50.
                        ReadVbString(reader, 35);
                        reader.ReadByte();
                        reader.ReadByte();
                        double dataVersion = reader.ReadSingle();
                        ReadVbString(reader, 3);
                        reader.ReadInt16();
                        reader.ReadInt16();
                        // offset counts bytes consumed by hand. It must match the reader's
                        // position so that the loop test below stops on whole records.
                        offset = recordLength;

                        var internalSuffix = string.Empty;
                        if (dataLevel < 0)
                        {
                            internalSuffix = " [INTERNAL]";
                        }
                        data.VersionInfo.DataFilesRequireKey = true;
                        data.VersionInfo.DataLevel = dataLevel;
                        data.VersionInfo.DataVersion = (int)dataVersion;
                        // Shows the level divided by 100 with two decimals, followed by the
                        // version. A level of 990 with version 45974 gives "9.90 / 45974", and a
                        // level of -990 gives "9.90 / 45974 [INTERNAL]". N2 follows the current
                        // culture, so the decimal separator varies.
                        data.VersionInfo.DataFullVersionInfo = string.Format("{0} / {1}{2}",
                            Math.Abs(dataLevel / 100.0m).ToString("N2"), dataVersion, internalSuffix);

                        // Level test: the decimal text must end in 0 and the value must be at
                        // least 990. 990 and 1010 pass; 995 fails on the last digit and 980 on the
                        // minimum. A negative level, marked internal above, always fails the
                        // minimum.
                        var f = dataLevel.ToString().EndsWith("0") && dataLevel >= SelectReader.REQUIRED_DATA_LEVEL;
                        // From here on, DataFilesRequireKey equals KeyFileExists. The key-version
                        // comparisons in this method and in the later files therefore apply
                        // exactly when a key file was found.
                        data.VersionInfo.DataFilesRequireKey = data.VersionInfo.KeyFileExists;
                        // A bad level is the only check here that also sets IsInvalidDataStructure
                        // and fails the method, which stops LoadData after this reader.
                        if (!f)
                        {
                            data.VersionInfo.DataFileVersionStatus["header5.DWM"] = "InvalidVersion";
                            data.VersionInfo.IsInvalidVersion = true;
                            data.VersionInfo.IsInvalidDataStructure = true;
                            flag = false;
                        }
                        // A low version marks the data invalid but leaves flag true, so loading
                        // continues.
                        if (dataVersion < SelectReader.REQUIRED_DATA_VERSION)
                        {
                            data.VersionInfo.IsInvalidVersion = true;
                            data.VersionInfo.DataFileVersionStatus["header5.DWM"] = "InvalidVersion";
                            f = false;
                        }
                        // The key version must match the data version by absolute value, so a key
                        // version of -45974 matches data version 45974.
                        if (data.VersionInfo.KeyFileExists
                            && data.VersionInfo.DataFilesRequireKey
                            && (Math.Abs((int)dataVersion) != Math.Abs(data.VersionInfo.KeyVersion))
                        )
                        {
                            data.VersionInfo.IsInvalidKey = true;
                            data.VersionInfo.DataFileKeyStatus["header5.DWM"] = "InvalidKey";
                            f = false;
                        }
                        // OK is written only when the level, version and key checks have all
                        // passed.
                        if (f)
                        {
                            data.VersionInfo.DataFileKeyStatus["header5.DWM"] = "OK";
                        }
                    }
                    catch (Exception exception)
                    {
                        exception.ToDebugLog();
                        flag = false;
                    }

                    // Each record after the first is a refrigerant or family row. A trailing
                    // fragment shorter than 50 bytes is ignored.
                    while (offset + recordLength <= max)
                    {
                        // Stored in an int, not a ushort, so the family range offsets below cannot
                        // wrap: 65000 + 2000 stays 67000.
                        int webId = reader.ReadUInt16();
                        var name = ReadVbString(reader, 35);
                        // Type and brand are single bytes cast to char, so only byte values below
                        // 256 can occur.
                        var type = (char)reader.ReadByte();
                        var brand = (char)reader.ReadByte();
                        var productLine = reader.ReadSingle();
                        var classification = ReadVbString(reader, 3);
                        // gwp is stored in GWP, while gwp2 is passed to the Refrigerant
                        // constructor.
                        var gwp = reader.ReadUInt16();
                        var gwp2 = reader.ReadUInt16();

                        if (type == 'R')
                        {
                            // Refrigerants with brand 'G' are stored with brand 'D'.
                            if (brand == 'G')
                            {
                                brand = 'D';
                            }
                            var gas = new Refrigerant(name, productLine, webId, brand, gwp2);
                            gas.classification = classification;
                            gas.GWP = gwp;
                            data.Refrigerants.Add(gas.index, gas);
                        }
                        else
                        {
                            // Family ids from 'U' and 'V' rows are moved into their own ranges by
                            // adding 1000 and 2000. cond5.DWM adds 1000 and obbemexMod.DWM adds 2000
                            // to the family indexes they read, so those lookups land in the same
                            // ranges.
                            if (brand == 'U')
                            {
                                // Example: a 'U' row with id 12 is stored as family 1012, which
                                // cond5.DWM reaches from its stored value 12; a 'V' row with id 12
                                // becomes 2012.
                                webId += 1000;
                            }
                            if (brand == 'V')
                            {
                                webId += 2000;
                            }
                            var family = new Family(name, webId, brand, productLine, type);
                            // Families with a brand other than C, H, U or V are built but not
                            // stored, so later GetFamily calls for them return null. For a
                            // compressor row, that moves the compressor into hidden.
                            switch (brand)
                            {
                                case 'C':
                                case 'H':
                                case 'U':
                                case 'V':
                                    data.Families.Add(family.index, family);
                                    break;
                            }

                        }
                        offset += recordLength;
                    }

                    reader.Close();
                }

            }
            catch (Exception exception)
            {
                exception.ToDebugLog();
                flag = false;
            }

            // Determine presence of .REF-files
            if (flag)
            {
                // Runs only when the header was read and validated without failure. The file name
                // is the refrigerant name plus ".REF" under the same prefix, so a refrigerant
                // named R1 maps to the prefix followed by "R1.REF".
                foreach (var refrigerant in data.Refrigerants.Values)
                {
                    refrigerant.DataAvailable = global::System.IO.File.Exists(_filepath + refrigerant.name + ".REF");
                }

            }

            return flag;
        }

        /// <summary>
        /// Reads envtype5.DWM as 89-byte records (75 + 2 + 2 + 2 + 4 + 4). The first record carries
        /// only the file version, which is checked like the other version-checked files. Records
        /// with a type below 45 become envelope types, and some of those are kept only with a valid
        /// key; records with type 45 or above become power supplies. A failure in the data rows is
        /// logged and returns false, and entries added before it stay.
        /// </summary>
        private bool ReadEnvelopeHeaders(IDataContainer data)
        {
            bool flag = true;
            BinaryReader reader = null;

            int recordLength = 89;
            var path = _filepath + "envtype5.DWM";

            try
            {
                var content = File.ReadAllBytes(path);
                using (var memoryStream = new MemoryStream(content))
                {
                    reader = new BinaryReader(memoryStream);
                    long max = content.Length;
                    long offset = 0;

                    try
                    {
                        //Dummy read the first "unuseful" row
                        ReadVbString(reader, 75);
                        reader.ReadUInt16();
                        reader.ReadInt16();
                        reader.ReadInt16();
                        // The version sits in the p slot of the first record at byte 81 (75 + 2 +
                        // 2 + 2). The float after it is skipped.
                        var VER = reader.ReadSingle();
                        reader.ReadSingle();
                        var f = true;
                        // Three checks are shared by the version-checked files. The truncated
                        // version must equal DataVersion, it must equal KeyVersion when a key file
                        // exists, and it must reach 45974. A stored 45974.6 truncates to 45974 and
                        // passes; 45973.9 truncates to 45973 and fails the first check.
                        if (Math.Abs((int)VER) != Math.Abs(data.VersionInfo.DataVersion))
                        {
                            data.VersionInfo.DataFileVersionStatus["envtype5.DWM"] = "InvalidVersion";
                            data.VersionInfo.IsInvalidVersion = true;
                            f = false;
                        }
                        if (data.VersionInfo.KeyFileExists
                            && data.VersionInfo.DataFilesRequireKey
                            && (Math.Abs((int)VER) != Math.Abs(data.VersionInfo.KeyVersion))
                        )
                        {
                            data.VersionInfo.IsInvalidKey = true;
                            data.VersionInfo.DataFileKeyStatus["envtype5.DWM"] = "InvalidKey";
                            f = false;
                        }
                        if (VER < SelectReader.REQUIRED_DATA_VERSION)
                        {
                            data.VersionInfo.IsInvalidVersion = true;
                            data.VersionInfo.DataFileVersionStatus["envtype5.DWM"] = "InvalidVersion";
                            f = false;
                        }
                        // OK is recorded only when all three checks passed. A failure adds
                        // InvalidVersion or InvalidKey to the matching map instead.
                        if (f)
                        {
                            data.VersionInfo.DataFileKeyStatus["envtype5.DWM"] = "OK";
                        }
                        offset = recordLength;
                    }
                    catch (Exception exception)
                    {
                        exception.ToDebugLog();
                        flag = false;
                    }

                    while (offset + recordLength <= max)
                    {
                        var name = ReadVbString(reader, 75);
                        var webId = reader.ReadUInt16();
                        var pressureIndicator = reader.ReadInt16();
                        var type = reader.ReadInt16();
                        var p = reader.ReadSingle();
                        var f1 = reader.ReadSingle();

                        // The following types are only created with a valid key file:
                        // 3 - 5bar hot gas pressure set by oil cooler (internal, should not be disclosed)
                        // 4 - 5 bar condenser pressure set by oil cooler (internal, should not be disclosed)
                        // 10 - unknown type (not used by any compressors)
                        // 27 - Discharge superheat 7bar pressure drop (not valid, just a placeholder)
                        // 34 - 58.01 Sat. suction temp line (internal, follows curvature of 55°C sat. suction temp line)
                        // 35 - 34.01 Sat. suction temp line (same as above)
                        // 36 - 15.01 Sat. suction temp line (same as above)
                        // 37 - -4.01 Sat. suction temp line (same as above)
                        // 43 - 60.1 Sat. suction temp line (moisture, same as above)
                        // 44 - 15.1 Sat. suction temp line (moisture, same as above)
                        if (type < 45)
                        {
                            // Types outside the restricted set listed above are always stored. A
                            // restricted type is kept only when a key file is present, no key has
                            // been marked invalid so far, and this file's key status is OK.
                            // Otherwise the record is skipped, so CreateEnvelopes finds no header
                            // for envelopes that refer to it and builds none.
                            if (!(type == 3 || type == 4 || type == 10 ||
                                type == 27 || (type >= 34 && type <= 37) || (type >= 43 && type <= 44)))
                            {
                                var envHeader = new EnvelopeType(name, webId, type, pressureIndicator != 0, p, f1);
                                data.EnvelopeTypes.Add(envHeader.index, envHeader);
                            }
                            else if (data.VersionInfo.KeyFileExists
                                && !data.VersionInfo.IsInvalidKey
                                && data.VersionInfo.DataFileKeyStatus["envtype5.DWM"] == "OK")
                            {
                                var envHeader = new EnvelopeType(name, webId, type, pressureIndicator != 0, p, f1);
                                data.EnvelopeTypes.Add(envHeader.index, envHeader);
                            }
                        }
                        else
                        {
                            // Power supply rows put the two floats in crossed order: f1 becomes
                            // the first number and p the second. Math.Round uses banker's
                            // rounding, so 2.5 gives 2 and 3.5 gives 4.
                            var p1 = (int)Math.Round(f1);
                            var p2 = (int)Math.Round(p);
                            var powerSupply = new PowerSupply(name, webId, p1, p2, type);
                            data.PowerSupplies.Add(powerSupply.index, powerSupply);
                        }

                        offset += recordLength;
                    }

                    reader.Close();
                }
            }
            catch (Exception exception)
            {
                exception.ToDebugLog();
                return false;
            }

            return flag;
        }


        /// <summary>
        /// Loads the components from obbemexMod.DWM and links each one to its family, refrigerant,
        /// drawings and correction table. The correction factors are read first, and a failure
        /// there stops the method.
        /// </summary>
        private bool ReadObbemexModels(IDataContainer data)
        {
            // First step is to load the obbemex correction factors
            List<ObbemexCorrectionTable> obbemexCorrectionTables = new List<ObbemexCorrectionTable>();
            // Each model row picks its table by ktIndex, so the tables must be complete before the
            // loop below starts.
            if (!ReadObbemexCorrectionFactors(data, ref obbemexCorrectionTables))
            {
                return false;
            }

            BinaryReader reader = null;

            // 259 bytes: 2 + 2 + 25 + 25 + 2 + 2 + 2 + 4 + 4 + 2 + 2 + 2 + 40 + 35 + 100 + 1 + 1 +
            // 1 + 1 + 4 + 1 + 1.
            int recordLength = 259;
            bool flag = true;

            var path = _filepath + "obbemexMod.DWM";
            try
            {
                var content = File.ReadAllBytes(path);
                using (var memoryStream = new MemoryStream(content))
                {
                    reader = new BinaryReader(memoryStream);
                    long max = content.Length;
                    long offset = 0;

                    try
                    {
                        //Dummy read the first "unuseful" row
                        reader.ReadBytes(60);
                        // The version sits at byte 60 of the first record, in the floatData slot.
                        // The remaining 259 - 64 = 195 bytes are skipped.
                        var VER = reader.ReadSingle();
                        reader.ReadBytes(recordLength - 64);
                        var f = true;
                        if (Math.Abs((int)VER) != Math.Abs(data.VersionInfo.DataVersion))
                        {
                            data.VersionInfo.DataFileVersionStatus["obbemexMod.DWM"] = "InvalidVersion";
                            data.VersionInfo.IsInvalidVersion = true;
                            f = false;
                        }
                        if (data.VersionInfo.KeyFileExists
                            && data.VersionInfo.DataFilesRequireKey
                            && (Math.Abs((int)VER) != Math.Abs(data.VersionInfo.KeyVersion))
                        )
                        {
                            data.VersionInfo.IsInvalidKey = true;
                            data.VersionInfo.DataFileKeyStatus["obbemexMod.DWM"] = "InvalidKey";
                            f = false;
                        }
                        if (VER < SelectReader.REQUIRED_DATA_VERSION)
                        {
                            data.VersionInfo.IsInvalidVersion = true;
                            data.VersionInfo.DataFileVersionStatus["obbemexMod.DWM"] = "InvalidVersion";
                            f = false;
                        }
                        if (f)
                        {
                            data.VersionInfo.DataFileKeyStatus["obbemexMod.DWM"] = "OK";
                        }
                        offset = recordLength;
                    }
                    catch (Exception exception)
                    {
                        exception.ToDebugLog();
                        return false;
                    }

                    while (offset + recordLength <= max)
                    {
                        var webId = reader.ReadUInt16();
                        var iUra = reader.ReadUInt16();
                        var name = ReadVbString(reader, 25);

                        var addText = ReadVbString(reader, 25);
                        // Adding 2000 moves the index into the range ReadHeader gives 'V'
                        // families, so a stored 5 looks up family 2005.
                        var familyIndex = reader.ReadInt16() + 2000;
                        var rawMaterial = reader.ReadInt16();
                        var ktIndex = reader.ReadInt16();

                        var floatData = reader.ReadSingle();
                        var minRPM = reader.ReadSingle();

                        var maxOpRPM = reader.ReadInt16();
                        var maxWorkRPM = reader.ReadInt16();
                        var idDraw3d = reader.ReadInt16();

                        var idIntroText = ReadVbString(reader, 40);
                        var sparePartKey = ReadVbString(reader, 35);
                        var documentationKey = ReadVbString(reader, 100);

                        var oilTypeInd = reader.ReadByte();
                        var oilLevel = reader.ReadByte();
                        var appRange = reader.ReadByte();
                        var weight = reader.ReadByte();
                        var noise = reader.ReadSingle();
                        var motorCodeInd = reader.ReadByte();
                        var deprecated = reader.ReadByte();

                        var family = GetFamily(familyIndex, data);
                        var refrigerant = GetRefrigerant(rawMaterial, data);
                        // Null when no table has this ktIndex; the component then has no
                        // correction table.
                        var obbemexCorrectionTable = obbemexCorrectionTables.FirstOrDefault(t => t.Index == ktIndex);
                        // Rows whose family is not found are dropped entirely. A missing
                        // refrigerant is allowed and leaves refrigerant null.
                        if (family != null)
                        {
                            var compressor = new Component(webId, iUra, name, addText, floatData, minRPM, maxOpRPM,
                                 maxWorkRPM, idDraw3d, idIntroText, sparePartKey, documentationKey, oilTypeInd, oilLevel,
                                 appRange, weight, motorCodeInd, noise, deprecated);

                            // idDraw2d and idDrawPr are set by the Component constructor. A
                            // positive 3D id also replaces idDrawPr before the photorealism
                            // drawing is looked up, so that drawing then equals the 3D drawing.
                            compressor.Drawing2d = GetDrawing(compressor.idDraw2d, data);
                            compressor.Drawing3d = GetDrawing(compressor.idDraw3d, data);
                            if (idDraw3d > 0)
                            {
                                compressor.idDrawPr = idDraw3d;
                            }
                            compressor.PhotoRealismDrawing = GetDrawing(compressor.idDrawPr, data);

                            compressor.family = family;
                            compressor.refrigerant = refrigerant;
                            compressor.CorrectionTable = obbemexCorrectionTable;

                            // The first row with a given webId wins. Later duplicates are dropped
                            // without a log entry.
                            if (!data.Components.ContainsKey(webId))
                            {
                                data.Components.Add(webId, compressor);
                            }
                        }
                        offset += recordLength;
                    }

                    reader.Close();
                }
            }
            catch (Exception exception)
            {
                exception.ToDebugLog();
                return false;
            }

            return flag;
        }

        /// <summary>
        /// Reads alcokorr5.DWM and groups its rows into one ObbemexCorrectionTable per Index, in the
        /// order each index first appears. Records are 261 bytes: 2 + 2 + 1 + 4 + 4 and then 31
        /// doubles of 8 bytes.
        /// </summary>
        private bool ReadObbemexCorrectionFactors(IDataContainer data, ref List<ObbemexCorrectionTable> obbemexCorrectionTables)
        {
            BinaryReader reader = null;

            // The same 261 bytes as the summary: 5 bytes of index, refrigerant code and category,
            // the 4-byte liquid temperature, then the minimum evaporation float and 31 doubles (4
            // + 248 = 252).
            int recordLength = 5 + 4 + 252;
            bool flag = true;

            var path = _filepath + "alcokorr5.DWM";

            try
            {
                var content = File.ReadAllBytes(path);
                using (var memoryStream = new MemoryStream(content))
                {
                    reader = new BinaryReader(memoryStream);
                    long max = content.Length;
                    long offset = 0;

                    try
                    {
                        //Dummy read the first "unuseful" row
                        reader.ReadBytes(5);
                        // The version sits at byte 5, in the liquid temperature slot. The rest of
                        // the first record, 261 - 9 = 252 bytes, is skipped.
                        var VER = reader.ReadSingle();
                        reader.ReadBytes(recordLength - 9);
                        var f = true;
                        if (Math.Abs((int)VER) != Math.Abs(data.VersionInfo.DataVersion))
                        {
                            data.VersionInfo.DataFileVersionStatus["alcokorr5.DWM"] = "InvalidVersion";
                            data.VersionInfo.IsInvalidVersion = true;
                            f = false;
                        }
                        if (data.VersionInfo.KeyFileExists
                            && data.VersionInfo.DataFilesRequireKey
                            && (Math.Abs((int)VER) != Math.Abs(data.VersionInfo.KeyVersion))
                        )
                        {
                            data.VersionInfo.IsInvalidKey = true;
                            data.VersionInfo.DataFileKeyStatus["alcokorr5.DWM"] = "InvalidKey";
                            f = false;
                        }
                        if (VER < SelectReader.REQUIRED_DATA_VERSION)
                        {
                            data.VersionInfo.IsInvalidVersion = true;
                            data.VersionInfo.DataFileVersionStatus["alcokorr5.DWM"] = "InvalidVersion";
                            f = false;
                        }
                        if (f)
                        {
                            data.VersionInfo.DataFileKeyStatus["alcokorr5.DWM"] = "OK";
                        }
                        offset = recordLength;
                    }
                    catch (Exception exception)
                    {
                        exception.ToDebugLog();
                        return false;
                    }
                    // Rows are collected first and grouped only after the whole file is read, so
                    // rows of one table may be spread across the file.
                    List<ObbemexCorrectionDataItem> items = new List<ObbemexCorrectionDataItem>();
                    while (offset + recordLength <= max)
                    {
                        var index = reader.ReadInt16();
                        var refrigerantCode = reader.ReadInt16();
                        char category = (char)reader.ReadByte();
                        var liquidTemp = reader.ReadSingle();
                        var minEvap = reader.ReadSingle();
                        double[] data1 = new double[31];
                        for (int i = 0; i < 31; i++)
                        {
                            data1[i] = reader.ReadDouble();
                        }
                        items.Add(new ObbemexCorrectionDataItem
                        {
                            Index = index,
                            RefrigerantCode = refrigerantCode,
                            Category = category,
                            LiqTemp = liquidTemp,
                            MinEvap = minEvap,
                            Data = data1
                        });

                        offset += recordLength;
                    }

                    reader.Close();

                    // The caller's list is cleared only after a complete read. If an exception
                    // occurs earlier, the list keeps whatever it held.
                    obbemexCorrectionTables.Clear();
                    // Distinct keeps the order of first appearance, and Where keeps file order
                    // inside each group. Rows with indexes 3, 1, 3 give table 3 with two rows,
                    // followed by table 1 with one row.
                    int[] ktIndexes = items.Select(i => i.Index).Distinct().ToArray();

                    for (int j = 0; j < ktIndexes.Length; j++)
                    {
                        int ktIndex = ktIndexes[j];
                        ObbemexCorrectionDataItem[] arr = items.Where(i => i.Index == ktIndex).ToArray();
                        obbemexCorrectionTables.Add(new ObbemexCorrectionTable(arr));
                    }
                }
            }
            catch (Exception exception)
            {
                exception.ToDebugLog();
                return false;
            }
            return flag;
        }

        /// <summary>
        /// Reads alcotech.DWM as 133-byte records (2 + 2 + 25 + 100 + 4). Each item is attached to
        /// the components whose NonUniqueId equals the item's Index, in one of five lists chosen by
        /// the header type. Items whose header id is unknown, negative or zero get a placeholder
        /// TechHeader with kind 'X'. lineNumber counts data rows from 1 and is stored on each item.
        /// The method relies on TechHeaders from ReadTechnicalData and on Components from
        /// ReadObbemexModels.
        /// </summary>
        private bool ReadObbemexTechnicalData(IDataContainer data)
        {
            BinaryReader reader = null;

            int recordLength = 128 + 4 + 1;
            bool flag = true;

            var path = _filepath + "alcotech.DWM";
            List<TechItem> obbemexTechItems = new List<TechItem>();

            try
            {
                var content = File.ReadAllBytes(path);
                using (var memoryStream = new MemoryStream(content))
                {
                    reader = new BinaryReader(memoryStream);
                    long max = content.Length;
                    long offset = 0;

                    try
                    {
                        //Dummy read the first "unuseful" row
                        reader.ReadBytes(129);
                        // The version sits at byte 129, in the value slot. With a 133-byte record
                        // the trailing skip reads zero bytes.
                        var VER = reader.ReadSingle();
                        reader.ReadBytes(recordLength - 133);
                        var f = true;
                        if (Math.Abs((int)VER) != Math.Abs(data.VersionInfo.DataVersion))
                        {
                            data.VersionInfo.DataFileVersionStatus["alcotech.DWM"] = "InvalidVersion";
                            data.VersionInfo.IsInvalidVersion = true;
                            f = false;
                        }
                        if (data.VersionInfo.KeyFileExists
                            && data.VersionInfo.DataFilesRequireKey
                            && (Math.Abs((int)VER) != Math.Abs(data.VersionInfo.KeyVersion))
                        )
                        {
                            data.VersionInfo.IsInvalidKey = true;
                            data.VersionInfo.DataFileKeyStatus["alcotech.DWM"] = "InvalidKey";
                            f = false;
                        }
                        if (VER < SelectReader.REQUIRED_DATA_VERSION)
                        {
                            data.VersionInfo.IsInvalidVersion = true;
                            data.VersionInfo.DataFileVersionStatus["alcotech.DWM"] = "InvalidVersion";
                            f = false;
                        }
                        if (f)
                        {
                            data.VersionInfo.DataFileKeyStatus["alcotech.DWM"] = "OK";
                        }
                        offset = recordLength;
                    }
                    catch (Exception exception)
                    {
                        exception.ToDebugLog();
                        return false;
                    }


                    int lineNumber = 0;
                    while (offset + recordLength <= max)
                    {
                        lineNumber++;

                        var iUra = reader.ReadUInt16();
                        var idHeader = reader.ReadInt16();
                        var itemName = ReadVbString(reader, 25);
                        var itemText = ReadVbString(reader, 100);
                        var itemValue = reader.ReadSingle();

                        TechItem tmpItem;
                        // A positive id with a stored header takes that header's kind. A positive
                        // id without a stored header, or any negative id, gets a placeholder
                        // header with the same id, and an id of 0 gets a placeholder with id -1.
                        if (idHeader > 0)
                        {
                            var h = data.TechHeaders.Values.FirstOrDefault(z => z.Index == idHeader);
                            if (h != null)
                            {
                                tmpItem = new TechItem(iUra, itemName, itemText, h.TechKind, 'V', itemValue, 0, h, lineNumber);
                            }
                            else
                            {
                                tmpItem = new TechItem(iUra, itemName, itemText, 'X', 'V', itemValue, 0, new TechHeader(idHeader, 'V', 'X'), lineNumber);
                            }
                        }
                        else
                        {
                            if (idHeader < 0)
                            {
                                tmpItem = new TechItem(iUra, itemName, itemText, 'X', 'V', itemValue, 0, new TechHeader(idHeader, 'V', 'X'), lineNumber);
                            }
                            else
                            {
                                tmpItem = new TechItem(iUra, itemName, itemText, 'X', 'V', itemValue, 0, new TechHeader(-1, 'V', 'X'), lineNumber);
                            }
                        }

                        obbemexTechItems.Add(tmpItem);
                        // ToList takes a snapshot of the matching components. One item can be
                        // attached to several components that share a NonUniqueId, as the same
                        // object.
                        foreach (var z in data.Components.Where(v => v.Value.NonUniqueId == tmpItem.Index).ToList())
                        {
                            switch (tmpItem.Header.Type)
                            {
                                // Header types other than these five attach nothing to the
                                // component.
                                case TechType.Accessory:
                                    if (tmpItem.Header?.Index > 0)
                                    {
                                        z.Value.ObbemexTechData.Add(tmpItem);
                                    }
                                    break;
                                case TechType.MOPOption:
                                    z.Value.MOPOptions.Add(tmpItem);
                                    break;
                                case TechType.TemperatureRange:
                                    z.Value.TempRanges.Add(tmpItem);
                                    break;
                                case TechType.MaxBulbTemp:
                                    z.Value.MaxBulbTemps.Add(tmpItem);
                                    break;
                                case TechType.Controller:
                                    z.Value.Controllers.Add(tmpItem);
                                    break;
                            }
                        }
                        offset += recordLength;
                    }

                    reader.Close();
                }
            }
            catch (Exception exception)
            {
                exception.ToDebugLog();
                return false;
            }

            return flag;
        }

        /// <summary>
        /// Reads bomdata.DWM, which has no header row, as 72-byte records (2 + 1 + 1 + 10 + 50 + 4
        /// + 4). Each BoMItem gets a row number and is appended to the BoMItems of the component,
        /// compressor or condensing unit with the matching web id. Rows whose owner is missing, or
        /// whose product type is none of the three, attach nothing. A read error stops the file and
        /// returns false, and items appended before it stay.
        /// </summary>
        private bool ReadBOMData(IDataContainer data)
        {
            int recordLength = 2 + 1 + 1 + 10 + 50 + 4 + 4;
            bool flag = true;

            var path = _filepath + "bomdata.DWM";

            List<BoMItem> bomData = new List<BoMItem>();

            try
            {
                var content = File.ReadAllBytes(path);
                using (var memoryStream = new MemoryStream(content))
                {
                    BinaryReader reader = new BinaryReader(memoryStream);
                    long max = content.Length;
                    long offset = 0;

                    // Counting starts at 1 and there is no header row, so rowNumber equals the
                    // record's position in the file.
                    int rowNumber = 1;
                    while (offset + recordLength <= max)
                    {
                        var webId = reader.ReadUInt16();
                        var productClass = reader.ReadChar();
                        var productDbKind = reader.ReadByte();
                        var partNumber = ReadVbString(reader, 10);
                        var partDescription = ReadVbString(reader, 50);
                        var quantityValue = reader.ReadInt32();
                        var quantityUnit = reader.ReadInt32();

                        var item = new BoMItem(rowNumber, webId, productClass, productDbKind, partNumber,
                            partDescription, quantityValue, quantityUnit);
                        bomData.Add(item);

                        // item.ProductType selects the dictionary to search. The is-pattern also
                        // checks the stored object's runtime type before the item is added.
                        switch (item.ProductType)
                        {
                            case ProductClass.Component:
                                if (data.Components.ContainsKey(item.ProductWebId) &&
                                    data.Components[item.ProductWebId] is Component component)
                                {
                                    component.BoMItems.Add(item);
                                }

                                break;
                            case ProductClass.Compressor:
                                if (data.Compressors.ContainsKey(item.ProductWebId) &&
                                    data.Compressors[item.ProductWebId] is Compressor compressor)
                                {
                                    compressor.BoMItems.Add(item);
                                }

                                break;
                            case ProductClass.CondUnit:
                                if (data.CondensingUnits.ContainsKey(item.ProductWebId))
                                {
                                    data.CondensingUnits[item.ProductWebId]?.BoMItems.Add(item);
                                }

                                break;
                        }

                        offset += recordLength;
                        rowNumber++;
                    }

                    reader.Close();
                }
            }
            catch (Exception exception)
            {
                exception.ToDebugLog();
                return false;
            }

            return flag;
        }

        /// <summary>
        /// Reads comp5.DWM as 269-byte records and builds a Compressor for each row whose
        /// refrigerant is known. Rows with a known family go into data.Compressors, and a family
        /// with SetIndex 10 also yields an HLR condensing unit through AddHlrCompressor. Rows
        /// without a family go into both hidden and data.HiddenCompressors. An ArgumentException
        /// from adding, such as a repeated key, is logged and reading continues with the next row;
        /// any other exception ends the read and returns false.
        /// </summary>
        private bool ReadCompressors(IDataContainer data, Dictionary<int, Compressor> hidden)
        {
            BinaryReader reader = null;

            // 269 bytes: 2 + 2 + 30 + 1 + 2 + 2 + 2 + 20 + 2 + 2 + 2 + 4 + 4 + 4 + 2 + 2 + 2 + 2 +
            // 2 + 40 + 2 + 1 + 35 + 100 + 1 + 1.
            int recordLength = 269;

            bool flag = true;

            var path = _filepath + "comp5.DWM";
            try
            {
                var content = File.ReadAllBytes(path);
                using (var memoryStream = new MemoryStream(content))
                {
                    reader = new BinaryReader(memoryStream);
                    long max = content.Length;
                    long offset = 0;

                    try
                    {
                        //Dummy read the first "unuseful" row
                        reader.ReadBytes(67);
                        // The version sits at byte 67, in the evaporating capacity slot. The
                        // remaining 269 - 71 = 198 bytes are skipped.
                        var VER = reader.ReadSingle();
                        reader.ReadBytes(recordLength - 71);
                        var f = true;
                        if (Math.Abs((int)VER) != Math.Abs(data.VersionInfo.DataVersion))
                        {
                            data.VersionInfo.DataFileVersionStatus["comp5.DWM"] = "InvalidVersion";
                            data.VersionInfo.IsInvalidVersion = true;
                            f = false;
                        }
                        if (data.VersionInfo.KeyFileExists
                            && data.VersionInfo.DataFilesRequireKey
                            && (Math.Abs((int)VER) != Math.Abs(data.VersionInfo.KeyVersion))
                        )
                        {
                            data.VersionInfo.IsInvalidKey = true;
                            data.VersionInfo.DataFileKeyStatus["comp5.DWM"] = "InvalidKey";
                            f = false;
                        }
                        if (VER < SelectReader.REQUIRED_DATA_VERSION)
                        {
                            data.VersionInfo.IsInvalidVersion = true;
                            data.VersionInfo.DataFileVersionStatus["comp5.DWM"] = "InvalidVersion";
                            f = false;
                        }
                        if (f)
                        {
                            data.VersionInfo.DataFileKeyStatus["comp5.DWM"] = "OK";
                        }
                        offset = recordLength;
                    }
                    catch (Exception exception)
                    {
                        exception.ToDebugLog();
                        return false;
                    }

                    while (offset + recordLength <= max)
                    {
                        var bksIdx = reader.ReadUInt16();
                        var webId = reader.ReadUInt16();
                        var name = ReadVbString(reader, 30);

                        // Byte removed in webselect3.data.comp.pas, but its still there in the data file
                        reader.ReadByte();

                        // The family index is looked up as stored, without the 1000 or 2000 shift
                        // that cond5.DWM and obbemexMod.DWM apply.
                        var familyIndex = reader.ReadInt16();
                        var rawMaterial = reader.ReadInt16();
                        var powerSupplyIndex = reader.ReadInt16();

                        // Twenty motor-code slots, each a byte index into MotorCodes. Indexes that
                        // do not resolve are skipped below, so the compressor's list keeps only
                        // the resolvable codes in slot order.
                        byte[] motorCodeIndexes = new byte[20];
                        for (int i = 0; i < 20; i++)
                        {
                            motorCodeIndexes[i] = reader.ReadByte();
                        }

                        var mechInd = reader.ReadUInt16();
                        var elecInd = reader.ReadUInt16();
                        var maxRpmAtModSpeed = reader.ReadUInt16();
                        var evapCapacityAtStdCond = reader.ReadSingle();
                        var powerAtStd = reader.ReadSingle();
                        var tevCorrectedCapacityAtStdCond = reader.ReadSingle();
                        var bestKpIdx = reader.ReadUInt16();
                        var id_33 = reader.ReadUInt16();
                        var id_66or50 = reader.ReadUInt16();
                        var idDraw2d = reader.ReadUInt16();
                        var idDraw3d = reader.ReadUInt16();
                        var idIntroText = ReadVbString(reader, 40);
                        var appRange = reader.ReadUInt16();
                        var modulSpeedType = reader.ReadByte();
                        var sparePartKey = ReadVbString(reader, 35);
                        var documentationKey = ReadVbString(reader, 100);
                        var id2D = reader.ReadByte();
                        var id3D = reader.ReadByte();

                        var family = GetFamily(familyIndex, data);
                        var supply = GetSupply(powerSupplyIndex, data);
                        var refrigerant = GetRefrigerant(rawMaterial, data);

                        // Rows with an unknown refrigerant are read and discarded, whatever their
                        // family.
                        if (refrigerant != null)
                        {
                            var compressor = new Compressor(name, webId, mechInd, elecInd, maxRpmAtModSpeed, bksIdx,
                                bestKpIdx, id_33, id_66or50, idDraw2d, idDraw3d, idIntroText,
                                evapCapacityAtStdCond, powerAtStd, tevCorrectedCapacityAtStdCond, modulSpeedType,
                                sparePartKey, documentationKey, id2D, id3D);

                            compressor.Drawing2d = GetDrawing(compressor.idDraw2d, data);
                            compressor.Drawing3d = GetDrawing(compressor.idDraw3d, data);
                            // As for components, a positive 3D drawing id overrides idDrawPr, so
                            // the photorealism drawing becomes the 3D drawing.
                            if (idDraw3d > 0)
                            {
                                compressor.idDrawPr = idDraw3d;
                            }
                            compressor.PhotoRealismDrawing = GetDrawing(compressor.idDrawPr, data);

                            compressor.family = family;
                            compressor.refrigerant = refrigerant;
                            compressor.powerSupply = supply;
                            compressor.appRange = appRange;

                            for (int i = 0; i < 20; i++)
                            {
                                var motCode = GetMotorCode(motorCodeIndexes[i], data);
                                if (motCode != null)
                                {
                                    if (compressor != null && compressor.MotorCodes != null)
                                    {
                                        compressor.MotorCodes.Add(motCode);
                                    }
                                }
                            }

                            // nominalVoltage is set only when the native motor code's value parses
                            // as a whole number. Any other text leaves the compressor's existing
                            // value.
                            var motCode1 = compressor.NativeMotorCode;
                            if (motCode1 != null && int.TryParse(motCode1.value, out int nominalVoltage))
                            {
                                compressor.nominalVoltage = nominalVoltage;
                            }

                            try
                            {
                                if (family != null)
                                {
                                    // A repeated index keeps the first compressor. The duplicate
                                    // is dropped without a log entry, and no HLR unit is made for
                                    // it.
                                    if (!data.Compressors.ContainsKey(compressor.index))
                                    {
                                        data.Compressors.Add(compressor.index, compressor);
                                        // compressor.family was just set to this row's family, so
                                        // SetIndex comes from the family resolved above.
                                        if (compressor.family.SetIndex == 10)
                                        {
                                            compressor.isHlr = true;
                                            AddHlrCompressor(data, compressor);
                                        }
                                    }
                                }
                                else
                                {
                                    // hidden and data.HiddenCompressors receive the same object,
                                    // but later steps replace or remove entries in hidden only.
                                    // hidden.Add runs first, so a duplicate index throws before
                                    // the container is touched.
                                    hidden.Add(compressor.index, compressor);
                                    data.HiddenCompressors.Add(compressor.index, compressor);
                                }
                            }
                            catch (System.ArgumentException argumentException)
                            {
                                argumentException.ToDebugLog();
                            }
                        }
                        offset += recordLength;
                    }

                    reader.Close();
                }
            }
            catch (Exception exception)
            {
                exception.ToDebugLog();
                return false;
            }

            return flag;
        }

        /// <summary>
        /// Wraps an HLR compressor in a CondensingUnit so that it can be selected like a unit. The
        /// unit's index is the negated compressor index, which keeps it apart from cond5.DWM units
        /// whose indexes are read as unsigned values, provided compressor indexes are positive.
        /// Drawing ids, family, appRange and motor codes come from the compressor. The numeric fan
        /// and unit settings are zero, the brand is 'D' and the type is Normal.
        /// </summary>
        private void AddHlrCompressor(IDataContainer data, Compressor compressor)
        {
            var unit = new CondensingUnit(
              compressor.modelName,
              -compressor.index,
              compressor,
              0.0,
              new Fan(0.0),
              0,
              compressor.idDraw2d,
              compressor.idDraw3d,
              compressor.idDrawPr,
              compressor.idIntroText,
              compressor.stdCond,
              0.0,
              0,
              compressor.SparePartsKey,
              0,
              'D',
              CuType.Normal,
              compressor.DocumentationKey,
              compressor.isOfficialModel() ? 1 : 0);

            // The drawing ids are those the compressor holds after its own photorealism override,
            // so the unit shows the same drawings.
            unit.Drawing2d = GetDrawing(unit.idDraw2d, data);
            unit.Drawing3d = GetDrawing(unit.idDraw3d, data);
            unit.PhotoRealismDrawing = GetDrawing(unit.idDrawPr, data);

            unit.family = compressor.family;
            unit.appRange = compressor.appRange;
            foreach (var motorCode in compressor.MotorCodes)
            {
                unit.MotorCodes.Add(motorCode);
            }

            try
            {
                if (!data.CondensingUnits.ContainsKey(unit.index))
                {
                    data.CondensingUnits.Add(unit.index, unit);
                }
            }
            catch (System.ArgumentException argumentException)
            {
                argumentException.ToDebugLog();
            }
        }

        /// <summary>
        /// Reads Draw6.DWM as 83-byte records (2 + 35 + 40 + 3 + 1 + 2) into data.Drawings, keyed
        /// by web id. The first record is skipped without a version check. A failure is logged and
        /// returns false, and drawings read before it stay in the container.
        /// </summary>
        private bool ReadDrawings(IDataContainer data)
        {
            BinaryReader reader = null;

            int recordLength = 83;
            bool flag = true;

            var path = _filepath + "Draw6.DWM";
            try
            {
                var content = File.ReadAllBytes(path);
                using (var memoryStream = new MemoryStream(content))
                {
                    reader = new BinaryReader(memoryStream);
                    long max = content.Length;
                    long offset = 0;

                    try
                    {
                        //Dummy read the first "unuseful" row
                        reader.ReadBytes(recordLength);
                        offset = recordLength;
                    }
                    catch (Exception exception)
                    {
                        exception.ToDebugLog();
                        flag = false;
                    }

                    while (offset + recordLength <= max)
                    {
                        var webId = reader.ReadUInt16();
                        var fileName = ReadVbString(reader, 35);
                        var checksum = ReadVbString(reader, 40);
                        var extension = ReadVbString(reader, 3);
                        var kind = ReadVbString(reader, 1);
                        var subKind = ReadVbString(reader, 2);

                        data.Drawings.Add(webId, new DrawingData(webId, fileName, kind, subKind, checksum, extension));

                        offset += recordLength;
                    }

                    reader.Close();
                }
            }
            catch (Exception exception)
            {
                exception.ToDebugLog();
                flag = false;
            }

            return flag;
        }

        /// <summary>
        /// Reads motcod5.DWM as 83-byte records (2 + 3 + 25 + 15 + 15 + 15 + 4 + 2 + 2) into
        /// data.MotorCodes. The first record carries the file version in the power factor slot at
        /// byte 75. The last MotorCode argument is true only when the stored pole-pair value is 1.
        /// </summary>
        private bool ReadMotorCodes(IDataContainer data)
        {
            BinaryReader reader = null;

            int recordLength = 2 + 3 + 25 + 15 + 15 + 15 + 4 + 2 + 2;
            bool flag = true;

            var path = _filepath + "motcod5.DWM";
            try
            {
                var content = File.ReadAllBytes(path);
                using (var memoryStream = new MemoryStream(content))
                {
                    reader = new BinaryReader(memoryStream);
                    long max = content.Length;
                    long offset = 0;

                    try
                    {
                        //Dummy read the first "unuseful" row
                        reader.ReadBytes(75);
                        var VER = reader.ReadSingle();
                        // Skips the type and pole-pair fields of the first record, for 75 + 4 + 4
                        // = 83 bytes in total.
                        reader.ReadBytes(4);
                        var f = true;
                        if (Math.Abs((int)VER) != Math.Abs(data.VersionInfo.DataVersion))
                        {
                            data.VersionInfo.DataFileVersionStatus["motcod5.DWM"] = "InvalidVersion";
                            data.VersionInfo.IsInvalidVersion = true;
                            f = false;
                        }
                        if (data.VersionInfo.KeyFileExists
                            && data.VersionInfo.DataFilesRequireKey
                            && (Math.Abs((int)VER) != Math.Abs(data.VersionInfo.KeyVersion))
                        )
                        {
                            data.VersionInfo.IsInvalidKey = true;
                            data.VersionInfo.DataFileKeyStatus["motcod5.DWM"] = "InvalidKey";
                            f = false;
                        }
                        if (VER < SelectReader.REQUIRED_DATA_VERSION)
                        {
                            data.VersionInfo.IsInvalidVersion = true;
                            data.VersionInfo.DataFileVersionStatus["motcod5.DWM"] = "InvalidVersion";
                            f = false;
                        }
                        if (f)
                        {
                            data.VersionInfo.DataFileKeyStatus["motcod5.DWM"] = "OK";
                        }
                        offset = recordLength;
                    }
                    catch (Exception exception)
                    {
                        exception.ToDebugLog();
                        flag = false;
                    }

                    while (offset + recordLength <= max)
                    {
                        var idx = reader.ReadUInt16();
                        var phase = ReadVbString(reader, 3);
                        var powerSupply = ReadVbString(reader, 25);
                        var value_50Hz = ReadVbString(reader, 15);
                        var value_60Hz = ReadVbString(reader, 15);
                        var ie42 = ReadVbString(reader, 15);
                        var powerFactor = reader.ReadSingle();
                        var type = reader.ReadUInt16();
                        var polePairs = reader.ReadUInt16();

                        var motorCode = new MotorCode(idx, phase, powerSupply, value_50Hz, value_60Hz, ie42,
                            powerFactor, type, polePairs == 1);

                        data.MotorCodes.Add(motorCode.index, motorCode);

                        offset += recordLength;
                    }

                    reader.Close();
                }
            }
            catch (Exception exception)
            {
                exception.ToDebugLog();
                flag = false;
            }

            return flag;
        }

        /// <summary>
        /// Reads crate5.DWM into performList, then wires performance data to compressors. Order
        /// matters: ReadRPMData sets CapControlData, which CreateEnvelopes needs to mark oil-free
        /// envelopes; CreateEnvelopes must run before ReadEnvelopeData adds points; and the special
        /// envelopes are split off only after their points are in. Compressors in data.Compressors
        /// and hidden are removed at the end if they have no performance record, or if they lack a
        /// power supply and are not screw compressors.
        /// </summary>
        private bool ReadPerfData(IDataContainer data, Dictionary<int, Compressor> hidden)
        {
            bool flag = true;

            // Removals are collected here and applied after the loops, so the dictionaries are not
            // changed while they are being enumerated.
            List<Compressor> tooBeDeletedList = new List<Compressor>();
            List<Compressor> tooBeDeletedList_hidden = new List<Compressor>();

            BinaryReader reader = null;

            // 642 bytes: index 2, a skipped Int16 2, nine doubles 72, type 1, subtype 2, rotind 4,
            // valid flag 1, sixty coefficients 480, six status values 12, then 2 + 2 + 4 + 4 + 2 +
            // 2, six envelope header ids 12, six unit bytes 6, and 4 + 8 + 8 + 4 + 8 at the end.
            int recordLength = 642;
            var path = _filepath + "crate5.DWM";

            try
            {
                var content = File.ReadAllBytes(path);
                using (var memoryStream = new MemoryStream(content))
                {
                    reader = new BinaryReader(memoryStream);
                    long max = content.Length;
                    long offset = 0;

                    try
                    {
                        //Dummy read the first "unuseful" row
                        reader.ReadBytes(4);
                        // This file stores its version as a double at byte 4, not as a float like
                        // the others. The remaining 642 - 12 = 630 bytes of the first record are
                        // skipped.
                        var VER = reader.ReadDouble();
                        reader.ReadBytes(recordLength - 12);
                        var f = true;
                        if (Math.Abs((int)VER) != Math.Abs(data.VersionInfo.DataVersion))
                        {
                            data.VersionInfo.DataFileVersionStatus["crate5.DWM"] = "InvalidVersion";
                            data.VersionInfo.IsInvalidVersion = true;
                            f = false;
                        }
                        if (data.VersionInfo.KeyFileExists
                            && data.VersionInfo.DataFilesRequireKey
                            && (Math.Abs((int)VER) != Math.Abs(data.VersionInfo.KeyVersion))
                        )
                        {
                            data.VersionInfo.IsInvalidKey = true;
                            data.VersionInfo.DataFileKeyStatus["crate5.DWM"] = "InvalidKey";
                            f = false;
                        }
                        // The double is compared with 45974 - 0.0001, so a stored value that falls
                        // just below 45974 through floating-point storage still passes this check.
                        if (VER < SelectReader.REQUIRED_DATA_VERSION - 0.0001)
                        {
                            data.VersionInfo.IsInvalidVersion = true;
                            data.VersionInfo.DataFileVersionStatus["crate5.DWM"] = "InvalidVersion";
                            f = false;
                        }
                        if (f)
                        {
                            data.VersionInfo.DataFileKeyStatus["crate5.DWM"] = "OK";
                        }
                        offset = recordLength;
                    }
                    catch (Exception exception)
                    {
                        exception.ToDebugLog();
                        return false;
                    }

                    while (offset + recordLength <= max)
                    {
                        var index = reader.ReadUInt16();
                        // Index 0 marks an empty record. The else branch skips its remaining 640
                        // bytes so that offset and the stream stay aligned.
                        if (index > 0)
                        {
                            reader.ReadInt16();
                            PerformanceData pd = new PerformanceData();
                            // Only the first record for an index goes into performList. A later
                            // duplicate is still parsed into pd, which keeps the stream aligned,
                            // but that copy is not stored.
                            if (!performList.ContainsKey(index))
                            {
                                performList.Add(index, pd);
                            }

                            pd.index = index;
                            pd.disp = reader.ReadDouble();
                            pd.disp_total = reader.ReadDouble();
                            pd.maxpower = reader.ReadDouble();
                            pd.maxDisTemp = reader.ReadDouble();
                            pd.minps = reader.ReadDouble();
                            pd.maxpr = reader.ReadDouble();
                            pd.minpdiff = reader.ReadDouble();
                            pd.minpd = reader.ReadDouble();
                            pd.maxpd = reader.ReadDouble();
                            var compTyp = reader.ReadByte();
                            // The raw byte and Int16 are cast to the enums without a range check,
                            // so unknown codes keep their numeric value.
                            pd.comp_typ = (CompressorType)compTyp;
                            var compSubTyp = reader.ReadInt16();
                            pd.comp_sub_typ = (CompressorSubType)compSubTyp;
                            pd.rotind = reader.ReadSingle();
                            var validData = reader.ReadByte();
                            pd.valid_data = validData;

                            for (int i = 0; i < 10; i++)
                            {
                                pd.coeffCap[i] = reader.ReadDouble();
                            }
                            for (int i = 0; i < 10; i++)
                            {
                                pd.coeffPel[i] = reader.ReadDouble();
                            }
                            for (int i = 0; i < 10; i++)
                            {
                                pd.coeffI[i] = reader.ReadDouble();
                            }
                            for (int i = 0; i < 10; i++)
                            {
                                pd.coeffMf[i] = reader.ReadDouble();
                            }
                            for (int i = 0; i < 10; i++)
                            {
                                pd.coeffK_VE2[i] = reader.ReadDouble();
                            }
                            for (int i = 0; i < 10; i++)
                            {
                                pd.coeffK_IE[i] = reader.ReadDouble();
                            }
                            for (int i = 0; i < 6; i++)
                            {
                                pd.coeffStatus[i] = reader.ReadInt16();
                            }
                            pd.speed = reader.ReadUInt16();
                            pd.tempType = reader.ReadInt16();
                            pd.gasTemp = reader.ReadSingle();
                            pd.subcooling = reader.ReadSingle();
                            pd.frequence = reader.ReadInt16();
                            pd.status = reader.ReadInt16();
                            List<int> topEnvelopeHeaderIndexes = new List<int>();
                            // Six envelope header ids, one for each envelope slot 0 to 5.
                            // CreateEnvelopes turns each nonzero id that resolves into an envelope
                            // with that slot number.
                            for (int i = 0; i < 6; i++)
                            {
                                topEnvelopeHeaderIndexes.Add(reader.ReadUInt16());
                            }
                            pd.envHeaderIndexes = topEnvelopeHeaderIndexes.ToArray();

                            // Six unit bytes, one per slot: 2 means Celsius and 3 Kelvin, and any
                            // other value sets nothing. They are read in every case so that the
                            // fields after them stay aligned.
                            for (int i = 0; i < 6; i++)
                            {
                                var unitIndex = reader.ReadByte();
                                MeasurementUnits unit = 0;
                                if (unitIndex == 2)
                                {
                                    unit = MeasurementUnits.Celsius;

                                }
                                else if (unitIndex == 3)
                                {
                                    unit = MeasurementUnits.Kelvin;
                                }

                                if (unit != 0)
                                {
                                    foreach (var env in pd.envelopeList)
                                    {
                                        if (env.number == i)
                                        {
                                            env.units = unit;
                                            break;
                                        }
                                    }
                                }
                            }

                            pd.gFactor = reader.ReadSingle();
                            pd.spare1 = reader.ReadDouble();
                            pd.MinimumSuperheat = reader.ReadDouble();
                            pd.gFactor2 = reader.ReadSingle();
                            pd.MinimumSuperheatRiskZone = reader.ReadDouble();
                        }
                        else
                        {
                            reader.ReadBytes(recordLength - 2);
                        }
                        offset += recordLength;
                    }

                    reader.Close();
                }
            }
            catch (Exception exception)
            {
                exception.ToDebugLog();
                flag = false;
            }

            if (flag)
            {
                // ReadRPMData runs only if crate5.DWM was read without error. CreateEnvelopes and
                // the compressor wiring below run either way.
                flag = ReadRPMData(performList, data);
            }
            // Builds the envelopes from the header ids of every stored record, including records
            // stored before a failed read.
            CreateEnvelopes(data, ref performList);

            foreach (var compressor in data.Compressors.Values)
            {
                // bks_idx selects the compressor's main performance record.
                if (performList.TryGetValue(compressor.bks_idx, out PerformanceData performanceData))
                {
                    compressor.data = performanceData;
                    // A compressor without a power supply is kept only when its performance type
                    // is SCREW.
                    if (compressor.powerSupply == null && performanceData.comp_typ != CompressorType.SCREW)
                    {
                        tooBeDeletedList.Add(compressor);
                    }
                    else
                    {
                        foreach (var envelope in performanceData.envelopeList)
                        {
                            envelope.isPressure = compressor.isTL();
                            if (compressor.isOpen())
                            {
                                // Nominal speed at 50 Hz: open compressors get 1450. Otherwise a
                                // synchronous native motor code gives 3000 and any other gives
                                // 2900 / polePairs, so 2 pole pairs give 1450. Without a native
                                // motor code the envelope keeps its existing value.
                                envelope.MotorNominalSpeedAt50Hz = 1450;
                            }
                            else if (compressor.NativeMotorCode != null)
                            {
                                envelope.MotorNominalSpeedAt50Hz = compressor.NativeMotorCode.isSync ?
                                    3000 : 2900 / compressor.NativeMotorCode.polePairs;
                            }
                        }
                        // Part-load records are looked up only when id_66or50 is nonzero, and the
                        // id_33 record also needs id_33 to be nonzero.
                        if (compressor.id_66or50 != 0)
                        {
                            if (performList.TryGetValue(compressor.id_66or50, out performanceData))
                            {
                                compressor.loaded66 = performanceData;
                            }
                            if (compressor.id_33 != 0)
                            {
                                if (performList.TryGetValue(compressor.id_33, out performanceData))
                                {
                                    compressor.loaded33 = performanceData;
                                }
                            }
                        }
                    }
                }
                else
                {
                    tooBeDeletedList.Add(compressor);
                }
            }

            // Hidden compressors get the same treatment. Entries that fail it are removed from
            // hidden but stay in data.HiddenCompressors.
            foreach (var compressor in hidden.Values)
            {
                if (performList.TryGetValue(compressor.bks_idx, out PerformanceData performanceData))
                {
                    compressor.data = performanceData;
                    if (compressor.powerSupply == null && performanceData.comp_typ != CompressorType.SCREW)
                    {
                        tooBeDeletedList_hidden.Add(compressor);
                    }
                    else
                    {
                        foreach (var envelope in performanceData.envelopeList)
                        {
                            envelope.isPressure = compressor.isTL();
                            if (compressor.isOpen())
                            {
                                envelope.MotorNominalSpeedAt50Hz = 1450;
                            }
                            else if (compressor.NativeMotorCode != null)
                            {
                                envelope.MotorNominalSpeedAt50Hz = compressor.NativeMotorCode.isSync ? 3000 : 2900 / compressor.NativeMotorCode.polePairs;
                            }
                        }
                        // Hidden compressors test id_66or50 > 0, and they look up id_33 without
                        // its own zero test. An id that is not in performList just leaves loaded33
                        // unset.
                        if (compressor.id_66or50 > 0)
                        {
                            if (performList.TryGetValue(compressor.id_66or50, out performanceData))
                            {
                                compressor.loaded66 = performanceData;
                            }
                            if (performList.TryGetValue(compressor.id_33, out performanceData))
                            {
                                compressor.loaded33 = performanceData;
                            }
                        }
                    }
                }
                else
                {
                    tooBeDeletedList_hidden.Add(compressor);
                }
            }

            if (flag)
            {
                // Points can be placed only in envelopes that CreateEnvelopes has already made.
                flag = ReadEnvelopeData(performList, data);
            }

            if (flag)
            {
                foreach (var perf in performList.Values)
                {
                    foreach (var envelope in perf.envelopeList)
                    {
                        // Each special envelope kind goes into its own property, and if several
                        // envelopes share a kind, the last one in the list wins. Maximumpowerlimit
                        // and MaxEvapLimit both fill maxPowLine, and both discharge kinds fill
                        // ControlledDischargeEnvelope.
                        if (envelope.header.control == (int)Envelope.EnvelopeNameStringType.Limitedsuperheat)
                        {
                            perf.MaximumSuperheatEnvelope = envelope;
                        }
                        else if (envelope.header.control == (int)Envelope.EnvelopeNameStringType.Maximumpowerlimit || envelope.header.control == (int)Envelope.EnvelopeNameStringType.MaxEvapLimit)
                        {
                            perf.maxPowLine = envelope;
                        }
                        else if (envelope.header.control == (int)Envelope.EnvelopeNameStringType.ControlledDischarge || envelope.header.control == (int)Envelope.EnvelopeNameStringType.VSControlledDischarge)
                        {
                            perf.ControlledDischargeEnvelope = envelope;
                        }
                        else if (envelope.header.control == (int)Envelope.EnvelopeNameStringType.WorkinglimitEnvLimitinsubcool)
                        {
                            perf.WorkingLimitEnvelope = envelope;
                        }
                    }

                    // The special envelopes are taken out of envelopeList so that only ordinary
                    // envelopes remain. RemoveAll then drops those that Envelope.isInvalid
                    // rejects.
                    if (perf.MaximumSuperheatEnvelope != null && perf.envelopeList.Contains(perf.MaximumSuperheatEnvelope))
                    {
                        perf.envelopeList.Remove(perf.MaximumSuperheatEnvelope);
                    }
                    if (perf.maxPowLine != null && perf.envelopeList.Contains(perf.maxPowLine))
                    {
                        perf.envelopeList.Remove(perf.maxPowLine);
                    }
                    if (perf.ControlledDischargeEnvelope != null && perf.envelopeList.Contains(perf.ControlledDischargeEnvelope))
                    {
                        perf.envelopeList.Remove(perf.ControlledDischargeEnvelope);
                    }
                    if (perf.WorkingLimitEnvelope != null && perf.envelopeList.Contains(perf.WorkingLimitEnvelope))
                    {
                        perf.envelopeList.Remove(perf.WorkingLimitEnvelope);
                    }
                    perf.envelopeList.RemoveAll(Envelope.isInvalid);
                }
            }

            // Removal uses c.index, the same key under which ReadCompressors stored the
            // compressor.
            foreach (var c in tooBeDeletedList)
            {
                data.Compressors.Remove(c.index);
            }
            foreach (var c in tooBeDeletedList_hidden)
            {
                hidden.Remove(c.index);
            }

            return flag;
        }

        /// <summary>
        /// Builds each performance record's envelope list from its six header ids. A variable-speed
        /// record (speed &gt; 0) gets a VariableEnvelope only for the even slots 0, 2 and 4,
        /// because ReadEnvelopeData folds the odd slot of each pair into the even one. A
        /// fixed-speed record gets a plain Envelope for every slot whose id resolves. Ids of 0 and
        /// ids whose envelope type was not stored, such as restricted types without a valid key,
        /// produce no envelope.
        /// </summary>
        private void CreateEnvelopes(IDataContainer data, ref Dictionary<int, PerformanceData> performList)
        {
            foreach (var performance in performList.Values)
            {
                var isOilFree = false;
                // CapControlData comes from ReadRPMData. Without it, the envelopes are built as
                // not oil-free.
                if (performance.CapControlData != null)
                {
                    isOilFree = performance.CapControlData.CapControlKind == CapControlMethod.OilFree;
                }
                for (int i = 0; i < 6; i++)
                {
                    if (performance.envHeaderIndexes[i] > 0)
                    {
                        var header = GetEnvelopeHeader(performance.envHeaderIndexes[i], data);
                        if (header != null)
                        {
                            // A speed above 0 marks a variable-speed record. Odd slots are then
                            // skipped here, even when their header id resolves.
                            if (performance.speed > 0)
                            {
                                if ((i % 2) == 0)
                                {
                                    var envelope = new VariableEnvelope(header, i, performance.speed, isOilFree);
                                    performance.envelopeList.Add(envelope);
                                }
                            }
                            else
                            {
                                var envelope = new Envelope(header, i);
                                performance.envelopeList.Add(envelope);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads envdata5.DWM as 15-byte points (2 + 1 + 2 + 4 + 4 + 2) and adds each point to an
        /// envelope of its performance record. Points for unknown performance indexes, or for slots
        /// without an envelope, are dropped. A failure is logged and returns false, and points
        /// added before it stay.
        /// </summary>
        private bool ReadEnvelopeData(Dictionary<int, PerformanceData> performList, IDataContainer data)
        {
            BinaryReader reader = null;

            int recordLength = 11 + 4;
            var path = _filepath + "envdata5.DWM";
            bool flag = true;

            try
            {
                var content = File.ReadAllBytes(path);
                using (var memoryStream = new MemoryStream(content))
                {
                    reader = new BinaryReader(memoryStream);
                    long max = content.Length;
                    long offset = 0;


                    try
                    {
                        //Dummy read the first "unuseful" row
                        reader.ReadBytes(5);
                        // The version sits at byte 5, in the x slot, and 15 - 9 = 6 bytes follow.
                        var VER = reader.ReadSingle();
                        reader.ReadBytes(recordLength - 9);
                        var f = true;
                        if (Math.Abs((int)VER) != Math.Abs(data.VersionInfo.DataVersion))
                        {
                            data.VersionInfo.DataFileVersionStatus["envdata5.DWM"] = "InvalidVersion";
                            data.VersionInfo.IsInvalidVersion = true;
                            f = false;
                        }
                        if (data.VersionInfo.KeyFileExists
                            && data.VersionInfo.DataFilesRequireKey
                            && (Math.Abs((int)VER) != Math.Abs(data.VersionInfo.KeyVersion))
                        )
                        {
                            data.VersionInfo.IsInvalidKey = true;
                            data.VersionInfo.DataFileKeyStatus["envdata5.DWM"] = "InvalidKey";
                            f = false;
                        }
                        if (VER < SelectReader.REQUIRED_DATA_VERSION)
                        {
                            data.VersionInfo.IsInvalidVersion = true;
                            data.VersionInfo.DataFileVersionStatus["envdata5.DWM"] = "InvalidVersion";
                            f = false;
                        }
                        if (f)
                        {
                            data.VersionInfo.DataFileKeyStatus["envdata5.DWM"] = "OK";
                        }
                        offset = recordLength;
                    }
                    catch (Exception exception)
                    {
                        exception.ToDebugLog();
                        flag = false;
                    }

                    while (offset + recordLength <= max)
                    {
                        var tmpPerfIdx = reader.ReadUInt16();
                        // The index decides whether the other 13 bytes are parsed or skipped; both
                        // paths consume the full 15.
                        if (performList.TryGetValue(tmpPerfIdx, out PerformanceData performanceData))
                        {
                            var envIndex = reader.ReadByte();
                            var onOffContIndex = reader.ReadInt16();
                            var x = reader.ReadSingle();
                            var y = reader.ReadSingle();
                            var spanSpeed = reader.ReadUInt16();

                            Envelope env = null;
                            int envIx = envIndex;

                            if (spanSpeed > 0)
                            {
                                // For variable-speed points the slot is rounded down to an even
                                // number: slots 2 and 3 both land on envelope 2, and slot 5 lands
                                // on 4. The point itself keeps its original slot in envIndex.
                                envIx = 2 * (envIndex / 2);
                            }

                            // The loop has no break, so if two envelopes share a number, the last
                            // one receives the point.
                            foreach (var envItem in performanceData.envelopeList)
                            {
                                if (envItem.number == envIx)
                                {
                                    env = envItem;
                                }
                            }
                            if (env != null)
                            {
                                // Coordinates are rounded to three decimals, so 12.34567 becomes
                                // 12.346. A zero on/off index makes the boolean argument true, and
                                // the 'N' character is passed as is.
                                EnvPoint point = new EnvPoint((Math.Round(x * 1000) / 1000), (Math.Round(y * 1000) / 1000), onOffContIndex == 0, 'N', envIndex, spanSpeed);

                                env.add(point);
                            }
                        }
                        else
                        {
                            // Skips the 13 bytes that follow the index of an unknown record.
                            reader.ReadBytes(recordLength - 2);
                        }
                        offset += recordLength;
                    }

                    reader.Close();
                }
            }
            catch (Exception exception)
            {
                exception.ToDebugLog();
                flag = false;
            }

            return flag;
        }

        /// <summary>
        /// Reads rpmdata.DWM as 324-byte records (2 + 2 + 40 × 8). For each known performance index
        /// it stores a CapacityControlObject built from the caps index and forty doubles, and it
        /// sets useRPM on the record's current envelopes. The first record is skipped unchecked,
        /// and unknown indexes skip their remaining 320 bytes.
        /// </summary>
        private bool ReadRPMData(Dictionary<int, PerformanceData> performList, IDataContainer data)
        {
            BinaryReader reader = null;

            int recordLength = 80 + 240 + 2 + 2;
            var path = _filepath + "rpmdata.DWM";
            bool flag = true;

            try
            {
                var content = File.ReadAllBytes(path);
                using (var memoryStream = new MemoryStream(content))
                {
                    reader = new BinaryReader(memoryStream);
                    long max = content.Length;
                    long offset = 0;


                    try
                    {
                        //Dummy read the first "unuseful" row
                        reader.ReadBytes(recordLength);
                        offset = recordLength;
                    }
                    catch (Exception exception)
                    {
                        exception.ToDebugLog();
                        flag = false;
                    }

                    while (offset + recordLength <= max)
                    {
                        var tmpPerfIdx = reader.ReadUInt16();
                        var capsIdx = reader.ReadInt16();

                        if (performList.TryGetValue(tmpPerfIdx, out PerformanceData performanceData))
                        {
                            // Forty doubles make 320 bytes, the same count the else branch skips
                            // for unknown indexes.
                            double[] caps = new double[40];
                            for (int i = 0; i < 40; i++)
                            {
                                caps[i] = reader.ReadDouble();
                            }
                            performanceData.CapControlData = new CapacityControlObject(capsIdx, caps);

                            // useRPM is true only for caps index 1, and any other index sets it to
                            // false.
                            foreach (var envelope in performanceData.envelopeList)
                            {
                                envelope.useRPM = capsIdx == 1 ? true : false;
                            }

                        }
                        else
                        {
                            reader.ReadBytes(recordLength - 4);
                        }
                        offset += recordLength;
                    }

                    reader.Close();
                }
            }
            catch (Exception exception)
            {
                exception.ToDebugLog();
                flag = false;
            }

            return flag;
        }

        /// <summary>
        /// Reads cond5.DWM as 267-byte records and builds a CondensingUnit for each row whose
        /// family and compressor can be resolved. Three side tables are loaded first: condmod.DWM
        /// coefficients for CO2 units, ctrlset.DWM fan controller tables and condSysCh.DWM system
        /// charges. If any of them fails, no unit is read. Each unit's compressor is looked up by
        /// nonUniqueId, first in hidden and then in data.Compressors, and its uperf record comes
        /// from performList.
        /// </summary>
        private bool ReadCondensingUnits(IDataContainer data, Dictionary<int, Compressor> hidden)
        {
            List<NormalisedCondMod> condData;
            List<NormalisedControllerSettings> fanControllerSettings;
            List<CondSystemCharge> condSysCharges;
            // Short-circuit evaluation means a failing table stops the tables after it from being
            // read.
            if (!ReadCondModData(out condData) || !ReadControllerSettingsTableData(out fanControllerSettings) ||
                !ReadCondSysCharge(out condSysCharges))
            {
                return false;
            }

            BinaryReader reader = null;

            // 267 bytes in total. The version float follows the first 52 bytes (index, name,
            // skipped byte, family, compressor id and motor codes) and sits in the floatData slot.
            int recordLength = 52 + 11 + 4 + 200;

            var path = _filepath + "cond5.DWM";
            try
            {
                var content = File.ReadAllBytes(path);
                using (var memoryStream = new MemoryStream(content))
                {
                    reader = new BinaryReader(memoryStream);
                    long max = content.Length;
                    long offset = 0;

                    try
                    {
                        //Dummy read the first "unuseful" row
                        reader.ReadBytes(52);
                        var VER = reader.ReadSingle();
                        reader.ReadBytes(recordLength - 56);
                        var f = true;
                        if (Math.Abs((int)VER) != Math.Abs(data.VersionInfo.DataVersion))
                        {
                            data.VersionInfo.DataFileVersionStatus["cond5.DWM"] = "InvalidVersion";
                            data.VersionInfo.IsInvalidVersion = true;
                            f = false;
                        }
                        if (data.VersionInfo.KeyFileExists
                            && data.VersionInfo.DataFilesRequireKey
                            && (Math.Abs((int)VER) != Math.Abs(data.VersionInfo.KeyVersion))
                        )
                        {
                            data.VersionInfo.IsInvalidKey = true;
                            data.VersionInfo.DataFileKeyStatus["cond5.DWM"] = "InvalidKey";
                            f = false;
                        }
                        if (VER < SelectReader.REQUIRED_DATA_VERSION)
                        {
                            data.VersionInfo.IsInvalidVersion = true;
                            data.VersionInfo.DataFileVersionStatus["cond5.DWM"] = "InvalidVersion";
                            f = false;
                        }
                        if (f)
                        {
                            data.VersionInfo.DataFileKeyStatus["cond5.DWM"] = "OK";
                        }
                        offset = recordLength;
                    }
                    catch (Exception exception)
                    {
                        exception.ToDebugLog();
                        return false;
                    }

                    while (offset + recordLength <= max)
                    {
                        var index = reader.ReadUInt16();
                        var name = ReadVbString(reader, 25);

                        // Byte removed in webselect3.data.comp.pas, but its still there in the data file
                        reader.ReadByte();

                        // Adding 1000 moves the index into the range ReadHeader gives 'U'
                        // families.
                        var familyIndex = reader.ReadInt16() + 1000;
                        var idCompressor = reader.ReadUInt16();

                        byte[] motorCodeIndexes = new byte[20];
                        for (int i = 0; i < 20; i++)
                        {
                            motorCodeIndexes[i] = reader.ReadByte();
                        }

                        var floatData = reader.ReadSingle();
                        var fanParameter = reader.ReadSingle();
                        var idUra = reader.ReadUInt16();
                        var idDraw2d = reader.ReadUInt16();
                        var idDraw3d = reader.ReadUInt16();
                        var idDrawPr = reader.ReadUInt16();
                        var idIntroText = ReadVbString(reader, 40);
                        reader.ReadUInt16();
                        var stdCond = reader.ReadByte();
                        // A positive value is raised by 1.01, so 0.5 becomes 1.51. Zero and
                        // negative values are kept as read.
                        double uRes = reader.ReadSingle();
                        if (uRes > 0)
                        {
                            uRes += 1.01;
                        }
                        var deprecated = reader.ReadUInt16();
                        var sparePartKey = ReadVbString(reader, 35);
                        var customRefrigerant = reader.ReadByte();
                        var brand = (char)reader.ReadByte();
                        var controlTableIndex = reader.ReadByte();
                        var liqReceiverPressure = reader.ReadSingle();
                        var documentationKey = ReadVbString(reader, 100);
                        var officialModel = reader.ReadByte();
                        var uperfId = reader.ReadUInt16();
                        var switchPointTemperature = reader.ReadSingle();
                        var systemDesignCode = reader.ReadByte();
                        var co2Data = new Co2UnitData
                        {
                            LiqReceiverPressure = liqReceiverPressure,
                            SwitchPointTemperature = switchPointTemperature
                        };
                        var family = GetFamily(familyIndex, data);
                        // Hidden compressors, including the TandemCompressor entries placed by
                        // ReadTandems, take priority over visible compressors with the same
                        // nonUniqueId.
                        var compressor = hidden.Select(c => c)
                            .Where(c => c.Value.nonUniqueId == idCompressor).Select(x => x.Value).FirstOrDefault();

                        if (compressor == null)
                        {
                            // A family index of 1034, which is a stored value of 34 after the
                            // shift, prefers visible compressors whose model name starts with "D",
                            // then CO2 compressors. Every other family prefers compressors that
                            // have neither a 'D' brand family nor a name starting with "D".
                            if (family?.index == 1034)
                            {
                                compressor = data.Compressors.Select(c => c)
                                    .Where(c => c.Value.nonUniqueId == idCompressor && c.Value.modelName.StartsWith("D"))
                                    .Select(x => x.Value).FirstOrDefault();
                                if (compressor == null)
                                {
                                    compressor = data.Compressors.Select(c => c)
                                        .Where(c => c.Value.nonUniqueId == idCompressor && c.Value.family.CategoryType == CategoryType.CO2)
                                        .Select(x => x.Value).FirstOrDefault();
                                }
                            }
                            else
                            {
                                compressor = data.Compressors.Select(c => c)
                                    .Where(c => c.Value.nonUniqueId == idCompressor &&
                                                // This is bad, the "isOfficial" should represent if the model is available or not
                                                // Should not be affeceted by the combination of the family and the present model name letter. 
                                                c.Value.family.brand != 'D' &&
                                                !c.Value.modelName.StartsWith("D")).Select(x => x.Value).FirstOrDefault();
                            }
                        }

                        // Last fallback: any visible compressor with this id, whatever its name or
                        // brand.
                        if (compressor == null)
                        {
                            compressor = data.Compressors.Select(c => c)
                                .Where(c => c.Value.nonUniqueId == idCompressor).Select(x => x.Value).FirstOrDefault();
                        }

                        // Rows whose family or compressor is not found are skipped without a log
                        // entry.
                        if (family != null && compressor != null)
                        {
                            // Only table index 1 reads CO2 coefficients. The same value selects
                            // CuType.CO2 below, and 2 selects Normal_SystemCharge.
                            switch (controlTableIndex)
                            {
                                case 1:
                                    // Calculate co2 control parameters
                                    var row = condData.FirstOrDefault(c => (c.IdUra == idUra));
                                    // The condmod row is matched by idUra. Without one, co2Data
                                    // holds only the receiver pressure and switch point taken from
                                    // this record.
                                    if (row != null)
                                    {
                                        co2Data.DeltaTMinSpeedConstantTerm = row.DeltaTMinSpeedConstantTerm;
                                        co2Data.DeltaTMinSpeedFirstDegreeTermCoeff =
                                            row.DeltaTMinSpeedFirstDegreeTermCoeff;
                                        co2Data.FunctionMinSpeed = (int)row.MinSpeedOfFunction;
                                        co2Data.DeltaTMaxSpeedConstantTerm = row.DeltaTMaxSpeedConstantTerm;
                                        co2Data.DeltaTMaxSpeedFirstDegreeTermCoeff =
                                            row.DeltaTMaxSpeedFirstDegreeTermCoeff;
                                        co2Data.FunctionMaxSpeed = (int)row.MaxSpeedOfFunction;

                                        co2Data.P2EquConstantTerm = row.GasCoolerPressEquCoeffs[0];
                                        co2Data.P2EquFirstDegreeTermCoeff = row.GasCoolerPressEquCoeffs[1];
                                        co2Data.P2EquSecondDegreeTermCoeff = row.GasCoolerPressEquCoeffs[2];
                                        co2Data.P2EquThirdDegreeTermCoeff = row.GasCoolerPressEquCoeffs[3];
                                        co2Data.MaxGasCoolerPressure = row.MaxGasCoolerPressAbs;
                                        co2Data.MinTranscriticalGasCoolerPressure = row.MinGasCoolerTransPressAbs;
                                        co2Data.FanPowEqufanAOConstantTerm = row.FanPowerCoeffs[0];
                                        co2Data.FanPowEqufanAO1DegreeTermCoeff = row.FanPowerCoeffs[1];
                                        co2Data.FanPowEqufanAO2DegreeTermCoeff = row.FanPowerCoeffs[2];
                                        co2Data.FanPowEqufanAO3DegreeTermCoeff = row.FanPowerCoeffs[3];
                                        co2Data.FanMaxSpeed = (int)row.FanMaxSpeed;
                                        co2Data.AUEquReynoldsCoefficient = row.ReynoldsCoefficient;
                                        co2Data.AUEquReynoldsExponent = row.ReynoldsExponent;
                                        co2Data.AUEqufanAOExponent = row.FanAOExponent;
                                        // AuxiliaryPowerLoss takes this unit's floatData, not a
                                        // condmod value.
                                        co2Data.AuxiliaryPowerLoss = floatData;
                                        co2Data.GasCoolerSubcooling = row.GasCoolerSubcooling;
                                    }
                                    break;
                            }

                            Fan fan;
                            // New-cool medium-temperature compressors get a ControlledFan. Its
                            // coefficient array is passed highest degree first (third, second,
                            // first, constant), the reverse of the condmod order. Without a
                            // ctrlset row, the maximum relative speed is 0 and the table is a new
                            // empty ControllerSettingsTable.
                            if (compressor.IsNewCoolMediumTemp)
                            {
                                var controllerData =
                                    fanControllerSettings.FirstOrDefault(t => t.IdUra == idUra);
                                var maxCompRelSpeed = controllerData?.MaxRelativeSpeed ?? 0d;
                                var table = controllerData?.Table ?? new ControllerSettingsTable();
                                fan = new ControlledFan(
                                    co2Data.FanMaxSpeed,
                                    new[]
                                    {
                                        co2Data.FanPowEqufanAO3DegreeTermCoeff,
                                        co2Data.FanPowEqufanAO2DegreeTermCoeff,
                                        co2Data.FanPowEqufanAO1DegreeTermCoeff,
                                        co2Data.FanPowEqufanAOConstantTerm,
                                    },
                                    fanParameter,
                                    new FanControllerSettings(maxCompRelSpeed, co2Data.SwitchPointTemperature, table));
                            }
                            else
                            {
                                // Other units get a plain Fan built from the fan parameter alone.
                                fan = new Fan(
                                    fanParameter);
                            }

                            // Create condensing unit
                            var unit = new CondensingUnit(
                                name,
                                index,
                                compressor,
                                floatData,
                                fan,
                                idUra,
                                idDraw2d,
                                idDraw3d,
                                idDrawPr,
                                idIntroText,
                                stdCond,
                                uRes,
                                deprecated,
                                sparePartKey,
                                customRefrigerant,
                                brand,
                                controlTableIndex == 1
                                    ? CuType.CO2
                                    : (controlTableIndex == 2 ? CuType.Normal_SystemCharge : CuType.Normal),
                                documentationKey,
                                officialModel);

                            // Co2Data is set on every unit, CO2 or not.
                            unit.Co2Data = co2Data;
                            unit.Drawing2d = GetDrawing(unit.idDraw2d, data);
                            unit.Drawing3d = GetDrawing(unit.idDraw3d, data);
                            unit.PhotoRealismDrawing = GetDrawing(unit.idDrawPr, data);
                            unit.family = family;
                            unit.appRange = compressor.appRange;
                            unit.systemDesignCode = systemDesignCode;

                            // A uperf_id of 0 means no unit performance record. A nonzero id that
                            // is missing from performList leaves u_data unset.
                            if (uperfId > 0)
                            {
                                unit.uperf_id = uperfId;
                                if (performList.TryGetValue(unit.uperf_id,
                                    out PerformanceData up_data))
                                {
                                    unit.u_data = up_data;
                                }
                            }

                            // Set charge
                            var cond = condSysCharges.Where(i => i.IdCun == index)
                                .FirstOrDefault();

                            // The system charge is matched on the unit index through IdCun. Units
                            // without a row keep SystemCharge unset.
                            if (cond != null)
                            {
                                unit.SystemCharge = new SystemCharge(
                                    cond.MinCharge,
                                    cond.FreeVolumeLPS,
                                    cond.FreeVolumeHPS,
                                    cond.CondenserVolume,
                                    cond.CondensingLineVolume,
                                    cond.LiquidLineVolume,
                                    cond.ReceiverVolume);
                            }

                            // Motor codes are resolved from the unit's own 20 slots, not copied
                            // from its compressor.
                            for (int i = 0; i < 20; i++)
                            {
                                var motCode = GetMotorCode(motorCodeIndexes[i], data);
                                if (motCode != null)
                                {
                                    if (unit != null && unit.MotorCodes != null)
                                    {
                                        unit.MotorCodes.Add(motCode);
                                    }
                                }
                            }

                            try
                            {
                                // The ContainsKey test keeps the first unit stored for an index.
                                if (!data.CondensingUnits.ContainsKey(unit.index))
                                {
                                    data.CondensingUnits.Add(unit.index, unit);
                                }
                            }
                            catch (System.ArgumentException argumentException)
                            {
                                argumentException.ToDebugLog();
                            }
                        }

                        offset += recordLength;
                    }

                    reader.Close();
                }
            }
            catch (Exception exception)
            {
                exception.ToDebugLog();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads ctrlset.DWM as 26-byte rows (2 + 8 + 4 + 4 + 8). The rows of each idUra become one
        /// NormalisedControllerSettings whose grid table holds relative fan speeds over ambient
        /// temperature and relative compressor speed. The first row is skipped. If an id's rows do
        /// not form a full grid, or carry more than one maximum relative speed, the normalising
        /// block throws, logs the error and returns false for the whole file.
        /// </summary>
        private bool ReadControllerSettingsTableData(out List<NormalisedControllerSettings> normalisedData)
        {
            List<ControllerSettingsDataRow> rows = new List<ControllerSettingsDataRow>();
            // Assigned first, so the out list is never null, even when false is returned.
            normalisedData = new List<NormalisedControllerSettings>();

            try
            {
                // Read
                int recordLength = 26;
                var content = File.ReadAllBytes(_filepath + "ctrlset.DWM");
                using (var memoryStream = new MemoryStream(content))
                {
                    BinaryReader reader = new BinaryReader(memoryStream);
                    long max = content.Length;
                    long offset = 0;

                    try
                    {
                        //Dummy read the first "unuseful" row
                        reader.ReadBytes(recordLength);
                        offset = recordLength;
                    }
                    catch (Exception exception)
                    {
                        exception.ToDebugLog();
                        return false;
                    }

                    while (offset + recordLength <= max)
                    {
                        var uraId = reader.ReadUInt16();
                        var maxRelativeSpeed = reader.ReadDouble(); // Max. Val. for depending on Cond. Mod (CondMod.IdUra)
                        var ambient = reader.ReadSingle();
                        var relCompSpeed = reader.ReadSingle();
                        var relFanSpeed = reader.ReadDouble();

                        rows.Add(new ControllerSettingsDataRow
                        {
                            IdUra = uraId,
                            MaxRelativeSpeed = maxRelativeSpeed,
                            Ambient = ambient,
                            RelCompSpeed = relCompSpeed,
                            RelFanSpeed = relFanSpeed
                        });

                        offset += recordLength;
                    }

                    reader.Close();
                }
            }
            catch (Exception exception)
            {
                exception.ToDebugLog();
                return false;
            }

            // Normalise
            try
            {
                int[] distinctIds = rows.Select(d => d.IdUra).Distinct().ToArray();
                for (int i = 0; i < distinctIds.Length; i++)
                {
                    int id = distinctIds[i];
                    var idRows = rows.Where(d => d.IdUra == id).ToArray();
                    var ambients = idRows.Select(d => d.Ambient).Distinct().ToArray();
                    var compRelSpeeds = idRows.Select(d => d.RelCompSpeed).Distinct().ToArray();
                    var maxRelSpeeds = idRows.Select(d => d.MaxRelativeSpeed).Distinct().ToArray();

                    // Grid check: 3 distinct ambients and 4 distinct compressor speeds require
                    // exactly 12 rows. Floats are compared exactly, so 20.0 and 20.0001 count as
                    // two ambients.
                    if (ambients.Length * compRelSpeeds.Length != idRows.Length || maxRelSpeeds.Length != 1)
                    {
                        throw new Exception($"Invalid data in ctrlset.DWM for idUra: {id}");
                    }

                    // One item for each ambient temperature containing all fan speeds for it
                    var relFanSpeedPerAmbient = new double[ambients.Length][];
                    for (int ambientIndex = 0; ambientIndex < ambients.Length; ambientIndex++)
                    {
                        // Each inner array holds the fan speeds for one ambient in file order. The
                        // file must therefore list compressor speeds in the same order for every
                        // ambient, so that the arrays line up with compRelSpeeds.
                        relFanSpeedPerAmbient[ambientIndex] = idRows
                            .Where(d => d.Ambient.Equals(ambients[ambientIndex]))
                            .Select(d => d.RelFanSpeed)
                            .ToArray();
                    }

                    normalisedData.Add(new NormalisedControllerSettings
                    {
                        IdUra = id,
                        MaxRelativeSpeed = maxRelSpeeds[0],
                        Table = new ControllerSettingsTable(ambients, compRelSpeeds, relFanSpeedPerAmbient)
                    });
                }
            }
            catch (Exception exception)
            {
                exception.ToDebugLog();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads condmod.DWM as 44-byte rows (2 + 2 + 4 + 4 + 4 × 8) and merges the rows of each
        /// idUra into one NormalisedCondMod; the equation code decides which fields a row fills.
        /// The first row is skipped. Codes outside 0 to 5 are ignored, and when two rows of one id
        /// set the same field, the later row wins.
        /// </summary>
        private bool ReadCondModData(out List<NormalisedCondMod> condMods)
        {
            // Assigned first, so the out list is never null, even when false is returned.
            condMods = new List<NormalisedCondMod>();
            List<CondMod> modData = new List<CondMod>();

            BinaryReader reader = null;

            try
            {
                // Read

                int recordLength = 2 + 2 + 4 + 4 + 4 * 8;
                var content = File.ReadAllBytes(_filepath + "condmod.DWM");
                using (var memoryStream = new MemoryStream(content))
                {
                    reader = new BinaryReader(memoryStream);
                    long max = content.Length;
                    long offset = 0;

                    try
                    {
                        //Dummy read the first "unuseful" row
                        reader.ReadBytes(recordLength);
                        offset = recordLength;
                    }
                    catch (Exception exception)
                    {
                        exception.ToDebugLog();
                        return false;
                    }

                    while (offset + recordLength <= max)
                    {
                        var uraId = reader.ReadUInt16();
                        var equCode = reader.ReadUInt16();
                        var fctMax = reader.ReadSingle();
                        var fctMin = reader.ReadSingle();

                        double[] equCoeff = new double[4];
                        for (int i = 0; i < 4; i++)
                        {
                            equCoeff[i] = reader.ReadDouble();
                        }

                        modData.Add(new CondMod
                        {
                            IdUra = uraId,
                            EquationCode = equCode,
                            FctMaxLimit = fctMax,
                            FctMinLimit = fctMin,
                            EquTermsNotVariable = equCoeff
                        });

                        offset += recordLength;
                    }
                    reader.Close();
                }
            }
            catch (Exception exception)
            {
                exception.ToDebugLog();
                return false;
            }

            // Normalise

            try
            {

                // Manage data
                int[] idUraArray = modData.Select(d => d.IdUra).Distinct().ToArray();
                for (int i = 0; i < idUraArray.Length; i++)
                {
                    var id = idUraArray[i];
                    var normalisedCondMod = new NormalisedCondMod(id);
                    var filteredCondMod = modData.Where(d => d.IdUra == id).ToArray();
                    foreach (var cond in filteredCondMod)
                    {
                        switch (cond.EquationCode)
                        {
                            // Codes 0 and 1 use only the constant and first-degree terms, together
                            // with the lower or upper limit of the function.
                            case 0:
                                normalisedCondMod.DeltaTMinSpeedConstantTerm = cond.EquTermsNotVariable[0];
                                normalisedCondMod.DeltaTMinSpeedFirstDegreeTermCoeff = cond.EquTermsNotVariable[1];
                                normalisedCondMod.MinSpeedOfFunction = cond.FctMinLimit;
                                break;
                            case 1:
                                normalisedCondMod.DeltaTMaxSpeedConstantTerm = cond.EquTermsNotVariable[0];
                                normalisedCondMod.DeltaTMaxSpeedFirstDegreeTermCoeff = cond.EquTermsNotVariable[1];
                                normalisedCondMod.MaxSpeedOfFunction = cond.FctMaxLimit;
                                break;
                            case 2:
                                // Pressure equation -> gas cooler pressure is clipped
                                normalisedCondMod.GasCoolerPressEquCoeffs = cond.EquTermsNotVariable;
                                // The limits become the minimum transcritical and maximum gas
                                // cooler pressures, and this code fixes the subcooling at 3.0.
                                normalisedCondMod.MinGasCoolerTransPressAbs = cond.FctMinLimit;
                                normalisedCondMod.MaxGasCoolerPressAbs = cond.FctMaxLimit;
                                normalisedCondMod.GasCoolerSubcooling = 3.0;
                                break;
                            case 3:
                                // The fan power coefficients keep the file order, constant term
                                // first. ReadCondensingUnits reverses them for ControlledFan.
                                normalisedCondMod.FanPowerCoeffs = cond.EquTermsNotVariable;
                                normalisedCondMod.FanMaxSpeed = cond.FctMaxLimit;
                                break;
                            case 4:
                                // Only the first three coefficients are used, and the fourth is
                                // ignored.
                                normalisedCondMod.ReynoldsCoefficient = cond.EquTermsNotVariable[0];
                                normalisedCondMod.ReynoldsExponent = cond.EquTermsNotVariable[1];
                                normalisedCondMod.FanAOExponent = cond.EquTermsNotVariable[2];
                                break;
                            case 5:
                                // Pressure equation with subcooling term
                                normalisedCondMod.GasCoolerSubcooling = cond.EquTermsNotVariable[2];
                                // The third coefficient holds the subcooling. It is zeroed in the
                                // same array that becomes GasCoolerPressEquCoeffs, so {a, b, 4.5,
                                // d} gives a subcooling of 4.5 and coefficients {a, b, 0, d}.
                                cond.EquTermsNotVariable[2] = 0;

                                normalisedCondMod.GasCoolerPressEquCoeffs = cond.EquTermsNotVariable;
                                normalisedCondMod.MinGasCoolerTransPressAbs = cond.FctMinLimit;
                                normalisedCondMod.MaxGasCoolerPressAbs = cond.FctMaxLimit;
                                break;
                        }
                    }
                    condMods.Add(normalisedCondMod);
                }
            }
            catch (Exception exception)
            {
                exception.ToDebugLog();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads condSysCh.DWM as 34-byte rows (2 + 8 + 6 × 4) into CondSystemCharge objects, which
        /// ReadCondensingUnits later matches on IdCun. The first row is skipped.
        /// </summary>
        private bool ReadCondSysCharge(out List<CondSystemCharge> condSysCharges)
        {
            // Assigned before the try, so the out list is never null.
            condSysCharges = new List<CondSystemCharge>();

            try
            {
                // Read

                int recordLength = 2 + 8 * 4;
                var content = File.ReadAllBytes(_filepath + "condSysCh.DWM");
                using (var memoryStream = new MemoryStream(content))
                {
                    BinaryReader reader = new BinaryReader(memoryStream);
                    long max = content.Length;
                    long offset = 0;

                    try
                    {
                        //Dummy read the first "unuseful" row
                        reader.ReadBytes(recordLength);
                        offset = recordLength;
                    }
                    catch (Exception exception)
                    {
                        exception.ToDebugLog();
                        return false;
                    }

                    while (offset + recordLength <= max)
                    {
                        var idCun = reader.ReadUInt16();
                        var minCharge = reader.ReadDouble();
                        var freeVolumeLPS = reader.ReadSingle();
                        var freeVolumeHPS = reader.ReadSingle();
                        var condenserVolume = reader.ReadSingle();
                        var condensingLineVolume = reader.ReadSingle();
                        var receiverVolume = reader.ReadSingle();
                        // In the file the receiver volume comes before the liquid line volume, and
                        // each value is still assigned to its own property below.
                        var liquidLinewVolume = reader.ReadSingle();
                        condSysCharges.Add(new CondSystemCharge
                        {
                            IdCun = idCun,
                            MinCharge = minCharge,
                            FreeVolumeLPS = freeVolumeLPS,
                            FreeVolumeHPS = freeVolumeHPS,
                            CondenserVolume = condenserVolume,
                            CondensingLineVolume = condensingLineVolume,
                            ReceiverVolume = receiverVolume,
                            LiquidLineVolume = liquidLinewVolume
                        });

                        offset += recordLength;
                    }

                    reader.Close();
                }
            }
            catch (Exception exception)
            {
                exception.ToDebugLog();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Loads tech headers from header25.DWM, then indexes the items of compTech5.DWM,
        /// condTech5.DWM and access5.DWM into dictionaries keyed by item index. Finally it copies
        /// the matching lists onto compressors, condensing units and components. The target
        /// dictionary depends on the header's TechKind and IdType, and for compressors IdType 'C',
        /// 'M' or 'R' decides whether the item is matched on nonUniqueId, elecInd or mechInd. Any
        /// read failure returns false before binding, so nothing is attached unless all four files
        /// were read.
        /// </summary>
        private bool ReadTechnicalData(IDataContainer data)
        {
            // HEADER

            BinaryReader reader = null;

            bool flag = true;
            // header25.DWM rows are 4 bytes: index, type char and kind char. The first row is
            // skipped.
            int recordLength = 2 + 1 + 1;

            string path = _filepath + "header25.DWM";

            try
            {
                var content = File.ReadAllBytes(path);
                using (var memoryStream = new MemoryStream(content))
                {
                    reader = new BinaryReader(memoryStream);
                    long max = content.Length;
                    long offset = 0;

                    try
                    {
                        //Dummy read the first "unuseful" row
                        reader.ReadBytes(4);
                        offset = recordLength;
                    }
                    catch (Exception exception)
                    {
                        exception.ToDebugLog();
                        return false;
                    }

                    while (offset + recordLength <= max)
                    {
                        var index = reader.ReadUInt16();
                        var typeId = (char)reader.ReadByte();
                        var kindId = (char)reader.ReadByte();
                        var techHeader = new TechHeader(index, typeId, kindId);
                        data.TechHeaders.Add(index, techHeader);

                        offset += recordLength;
                    }

                    reader.Close();
                }
            }
            catch (Exception exception)
            {
                exception.ToDebugLog();
                return false;
            }

            // COMPRESSOR TECH DATA 
            Dictionary<int, List<TechItem>> compMechAccStandCompIndex = new Dictionary<int, List<TechItem>>();
            Dictionary<int, List<TechItem>> compMechAccStandElIndex = new Dictionary<int, List<TechItem>>();
            Dictionary<int, List<TechItem>> compMechAccStandMechIndex = new Dictionary<int, List<TechItem>>();

            Dictionary<int, List<TechItem>> compElAccStandCompIndex = new Dictionary<int, List<TechItem>>();
            Dictionary<int, List<TechItem>> compElAccStandElIndex = new Dictionary<int, List<TechItem>>();
            Dictionary<int, List<TechItem>> compElAccStandMechIndex = new Dictionary<int, List<TechItem>>();

            // 73-byte records (2 + 2 + 65 + 4). The version is the float in the last four bytes of
            // the first record.
            recordLength = 2 + 2 + 65 + 4;

            path = _filepath + "compTech5.DWM";
            reader = null;

            try
            {
                var content = File.ReadAllBytes(path);
                using (var memoryStream = new MemoryStream(content))
                {
                    reader = new BinaryReader(memoryStream);
                    long max = content.Length;
                    long offset = 0;


                    try
                    {
                        // Let's read up the dummy headers
                        reader.ReadBytes(recordLength - 4);
                        double fileDataVersion = reader.ReadSingle();
                        bool flg = true;
                        if (Math.Abs((int)fileDataVersion) != Math.Abs(data.VersionInfo.DataVersion))
                        {
                            data.VersionInfo.DataFileVersionStatus["comptech5.DWM"] = "InvalidVersion";
                            data.VersionInfo.IsInvalidVersion = true;
                            flg = false;
                        }
                        if (data.VersionInfo.KeyFileExists
                            && data.VersionInfo.DataFilesRequireKey
                            && (Math.Abs((int)fileDataVersion) != Math.Abs(data.VersionInfo.KeyVersion))
                        )
                        {
                            data.VersionInfo.IsInvalidKey = true;
                            data.VersionInfo.DataFileKeyStatus["comptech5.DWM"] = "InvalidKey";
                            flg = false;
                        }
                        if (fileDataVersion < SelectReader.REQUIRED_DATA_VERSION)
                        {
                            data.VersionInfo.IsInvalidVersion = true;
                            data.VersionInfo.DataFileVersionStatus["comptech5.DWM"] = "InvalidVersion";
                            flg = false;
                        }
                        if (flg)
                        {
                            data.VersionInfo.DataFileKeyStatus["comptech5.DWM"] = "OK";
                        }
                        offset = recordLength;

                    }
                    catch (Exception exception)
                    {
                        exception.ToDebugLog();
                        return false;
                    }

                    int lineNumber = 0;
                    while (offset + recordLength <= max)
                    {
                        lineNumber++;

                        var idItem = reader.ReadUInt16();
                        var idHeader = reader.ReadUInt16();
                        var itemName = ReadVbString(reader, 65);
                        var itemValue = reader.ReadSingle();

                        // Items whose header id is unknown are dropped.
                        if (data.TechHeaders.ContainsKey(idHeader))
                        {
                            var header = data.TechHeaders[idHeader];

                            if (header != null)
                            {
                                var tmpItem = new TechItem(idItem, itemName, header.TechKind, 'C', itemValue, 0, header, lineNumber);
                                // Kind E/e is electrical and M/m mechanical. Within each, header
                                // IdType C, M and R selects the dictionary that is later matched
                                // on nonUniqueId, elecInd or mechInd. Other kinds and id types are
                                // dropped.
                                switch (header.TechKind)
                                {
                                    case 'E':
                                    case 'e':
                                        switch (tmpItem.Header.IdType)
                                        {
                                            case 'C':
                                                if (!compElAccStandCompIndex.ContainsKey(tmpItem.Index))
                                                {
                                                    compElAccStandCompIndex[tmpItem.Index] = new List<TechItem>();
                                                }
                                                compElAccStandCompIndex[tmpItem.Index].Add(tmpItem);
                                                break;
                                            case 'M':
                                                if (!compElAccStandElIndex.ContainsKey(tmpItem.Index))
                                                {
                                                    compElAccStandElIndex[tmpItem.Index] = new List<TechItem>();
                                                }
                                                compElAccStandElIndex[tmpItem.Index].Add(tmpItem);
                                                break;
                                            case 'R':
                                                if (!compElAccStandMechIndex.ContainsKey(tmpItem.Index))
                                                {
                                                    compElAccStandMechIndex[tmpItem.Index] = new List<TechItem>();
                                                }
                                                compElAccStandMechIndex[tmpItem.Index].Add(tmpItem);
                                                break;
                                        }
                                        break;
                                    case 'M':
                                    case 'm':
                                        switch (tmpItem.Header.IdType)
                                        {
                                            case 'C':
                                                if (!compMechAccStandCompIndex.ContainsKey(tmpItem.Index))
                                                {
                                                    compMechAccStandCompIndex[tmpItem.Index] = new List<TechItem>();
                                                }
                                                compMechAccStandCompIndex[tmpItem.Index].Add(tmpItem);
                                                break;
                                            case 'M':
                                                if (!compMechAccStandElIndex.ContainsKey(tmpItem.Index))
                                                {
                                                    compMechAccStandElIndex[tmpItem.Index] = new List<TechItem>();
                                                }
                                                compMechAccStandElIndex[tmpItem.Index].Add(tmpItem);
                                                break;
                                            case 'R':
                                                if (!compMechAccStandMechIndex.ContainsKey(tmpItem.Index))
                                                {
                                                    compMechAccStandMechIndex[tmpItem.Index] = new List<TechItem>();
                                                }
                                                compMechAccStandMechIndex[tmpItem.Index].Add(tmpItem);
                                                break;
                                        }
                                        break;
                                }
                            }
                        }
                        offset += recordLength;
                    }

                    reader.Close();
                }
            }
            catch (Exception exception)
            {
                exception.ToDebugLog();
                return false;
            }

            // CONDENSING UNIT TECH DATA 

            Dictionary<int, List<TechItem>> condMechAccStandCompIndex = new Dictionary<int, List<TechItem>>();
            Dictionary<int, List<TechItem>> condMechAccStandElIndex = new Dictionary<int, List<TechItem>>();
            Dictionary<int, List<TechItem>> condMechAccStandMechIndex = new Dictionary<int, List<TechItem>>();

            Dictionary<int, List<TechItem>> condElAccStandCompIndex = new Dictionary<int, List<TechItem>>();
            Dictionary<int, List<TechItem>> condElAccStandElIndex = new Dictionary<int, List<TechItem>>();
            Dictionary<int, List<TechItem>> condElAccStandMechIndex = new Dictionary<int, List<TechItem>>();

            Dictionary<int, List<TechItem>> condTubeDiameterData = new Dictionary<int, List<TechItem>>();
            Dictionary<int, List<TechItem>> condDesignPressureData = new Dictionary<int, List<TechItem>>();
            Dictionary<int, List<TechItem>> condMinRequiredSystemData = new Dictionary<int, List<TechItem>>();

            // 43-byte records (2 + 2 + 35 + 4), with the version in the last four bytes of the
            // first record.
            recordLength = 2 + 2 + 35 + 4;
            path = _filepath + "condTech5.DWM";
            reader = null;

            try
            {
                var content = File.ReadAllBytes(path);
                using (var memoryStream = new MemoryStream(content))
                {
                    reader = new BinaryReader(memoryStream);
                    long max = content.Length;
                    long offset = 0;


                    try
                    {
                        // Let's read up the dummy headers
                        reader.ReadBytes(recordLength - 4);
                        double fileDataVersion = reader.ReadSingle();
                        bool flg = true;
                        if (Math.Abs((int)fileDataVersion) != Math.Abs(data.VersionInfo.DataVersion))
                        {
                            data.VersionInfo.DataFileVersionStatus["condtech5.DWM"] = "InvalidVersion";
                            data.VersionInfo.IsInvalidVersion = true;
                            flg = false;
                        }
                        if (data.VersionInfo.KeyFileExists
                            && data.VersionInfo.DataFilesRequireKey
                            && (Math.Abs((int)fileDataVersion) != Math.Abs(data.VersionInfo.KeyVersion))
                        )
                        {
                            data.VersionInfo.IsInvalidKey = true;
                            data.VersionInfo.DataFileKeyStatus["condtech5.DWM"] = "InvalidKey";
                            flg = false;
                        }
                        if (fileDataVersion < SelectReader.REQUIRED_DATA_VERSION)
                        {
                            data.VersionInfo.IsInvalidVersion = true;
                            data.VersionInfo.DataFileVersionStatus["condtech5.DWM"] = "InvalidVersion";
                            flg = false;
                        }
                        if (flg)
                        {
                            data.VersionInfo.DataFileKeyStatus["condtech5.DWM"] = "OK";
                        }
                        offset = recordLength;

                    }
                    catch (Exception exception)
                    {
                        exception.ToDebugLog();
                        return false;
                    }

                    int lineNumber = 0;
                    while (offset + recordLength <= max)
                    {
                        lineNumber++;

                        var idItem = reader.ReadUInt16();
                        var idHeader = reader.ReadUInt16();
                        var itemName = ReadVbString(reader, 35);
                        var itemValue = reader.ReadSingle();

                        if (data.TechHeaders.ContainsKey(idHeader))
                        {
                            var header = data.TechHeaders[idHeader];
                            if (header != null)
                            {
                                var tmpItem = new TechItem(idItem, itemName, header.TechKind, 'U', itemValue, 0, header, lineNumber);
                                switch (header.TechKind)
                                {
                                    case 'E':
                                    case 'e':
                                        switch (tmpItem.Header.IdType)
                                        {
                                            case 'C':
                                                if (!condElAccStandCompIndex.ContainsKey(tmpItem.Index))
                                                {
                                                    condElAccStandCompIndex[tmpItem.Index] = new List<TechItem>();
                                                }
                                                condElAccStandCompIndex[tmpItem.Index].Add(tmpItem);
                                                break;
                                            case 'M':
                                                if (!condElAccStandElIndex.ContainsKey(tmpItem.Index))
                                                {
                                                    condElAccStandElIndex[tmpItem.Index] = new List<TechItem>();
                                                }
                                                condElAccStandElIndex[tmpItem.Index].Add(tmpItem);
                                                break;
                                            case 'R':
                                                if (!condElAccStandMechIndex.ContainsKey(tmpItem.Index))
                                                {
                                                    condElAccStandMechIndex[tmpItem.Index] = new List<TechItem>();
                                                }
                                                condElAccStandMechIndex[tmpItem.Index].Add(tmpItem);
                                                break;
                                        }
                                        break;
                                    case 'M':
                                    case 'm':
                                        switch (tmpItem.Header.IdType)
                                        {
                                            case 'C':
                                                if (!condMechAccStandCompIndex.ContainsKey(tmpItem.Index))
                                                {
                                                    condMechAccStandCompIndex[tmpItem.Index] = new List<TechItem>();
                                                }
                                                condMechAccStandCompIndex[tmpItem.Index].Add(tmpItem);
                                                break;
                                            case 'M':
                                                if (!condMechAccStandElIndex.ContainsKey(tmpItem.Index))
                                                {
                                                    condMechAccStandElIndex[tmpItem.Index] = new List<TechItem>();
                                                }
                                                condMechAccStandElIndex[tmpItem.Index].Add(tmpItem);
                                                break;
                                            case 'R':
                                                if (!condMechAccStandMechIndex.ContainsKey(tmpItem.Index))
                                                {
                                                    condMechAccStandMechIndex[tmpItem.Index] = new List<TechItem>();
                                                }
                                                condMechAccStandMechIndex[tmpItem.Index].Add(tmpItem);
                                                break;
                                        }
                                        break;
                                    // Tube diameter, design pressure and minimum system data are
                                    // keyed only by item index and later matched on the unit's
                                    // mechInd.
                                    case 'D':
                                    case 'd':
                                        if (!condTubeDiameterData.ContainsKey(tmpItem.Index))
                                        {
                                            condTubeDiameterData[tmpItem.Index] = new List<TechItem>();
                                        }
                                        condTubeDiameterData[tmpItem.Index].Add(tmpItem);
                                        break;
                                    case 'P':
                                    case 'p':
                                        if (!condDesignPressureData.ContainsKey(tmpItem.Index))
                                        {
                                            condDesignPressureData[tmpItem.Index] = new List<TechItem>();
                                        }
                                        condDesignPressureData[tmpItem.Index].Add(tmpItem);
                                        break;
                                    case 'R':
                                    case 'r':
                                        if (!condMinRequiredSystemData.ContainsKey(tmpItem.Index))
                                        {
                                            condMinRequiredSystemData[tmpItem.Index] = new List<TechItem>();
                                        }
                                        condMinRequiredSystemData[tmpItem.Index].Add(tmpItem);
                                        break;
                                }
                            }
                        }
                        offset += recordLength;
                    }

                    reader.Close();
                }
            }
            catch (Exception exception)
            {
                exception.ToDebugLog();
                return false;
            }

            // ACCESS

            Dictionary<int, List<TechItem>> isStandardCompIndex = new Dictionary<int, List<TechItem>>();
            Dictionary<int, List<TechItem>> isStandardMechIndex = new Dictionary<int, List<TechItem>>();
            Dictionary<int, List<TechItem>> isStandardElIndex = new Dictionary<int, List<TechItem>>();

            Dictionary<int, List<TechItem>> isNotStandardCompIndex = new Dictionary<int, List<TechItem>>();
            Dictionary<int, List<TechItem>> isNotStandardMechIndex = new Dictionary<int, List<TechItem>>();
            Dictionary<int, List<TechItem>> isNotStandardElIndex = new Dictionary<int, List<TechItem>>();

            // 8-byte records: item, header and reference ids, a type char and a standard char. The
            // first record is skipped unchecked.
            recordLength = 2 + 2 + 2 + 1 + 1;
            path = _filepath + "access5.DWM";
            reader = null;

            try
            {
                var content = File.ReadAllBytes(path);
                using (var memoryStream = new MemoryStream(content))
                {
                    reader = new BinaryReader(memoryStream);
                    long max = content.Length;
                    long offset = 0;


                    try
                    {
                        // Let's read up the dummy headers
                        reader.ReadBytes(recordLength);
                        offset = recordLength;
                    }
                    catch (Exception exception)
                    {
                        exception.ToDebugLog();
                        return false;
                    }

                    int lineNumber = 0;
                    while (offset + recordLength <= max)
                    {
                        lineNumber++;

                        var idItem = reader.ReadUInt16();
                        var idHeader = reader.ReadUInt16();
                        var idRef = reader.ReadUInt16();
                        char idType = (char)reader.ReadByte();
                        char idStd = (char)reader.ReadByte();


                        // Only rows typed R, U or V, in either case, are kept. offset advances
                        // before continue, so skipped rows keep the count aligned.
                        if (idType != 'R' && idType != 'r' && idType != 'U' && idType != 'u' && idType != 'V' && idType != 'v')
                        {
                            offset += recordLength;
                            continue;
                        }

                        if (data.TechHeaders.ContainsKey(idHeader))
                        {

                            var header = data.TechHeaders[idHeader];

                            if (header != null)
                            {
                                var tmpItem = new TechItem(idItem, "", idStd, idType, 0, idRef, header, lineNumber);
                                // 'I' or 'i' marks an included accessory, and any other value
                                // makes it optional.
                                if (idStd == 'I' || idStd == 'i')
                                {
                                    switch (tmpItem.Header.IdType)
                                    {
                                        case 'C':
                                            if (!isStandardCompIndex.ContainsKey(tmpItem.Index))
                                            {
                                                isStandardCompIndex[tmpItem.Index] = new List<TechItem>();
                                            }
                                            isStandardCompIndex[tmpItem.Index].Add(tmpItem);
                                            break;
                                        case 'M':
                                            if (!isStandardElIndex.ContainsKey(tmpItem.Index))
                                            {
                                                isStandardElIndex[tmpItem.Index] = new List<TechItem>();
                                            }
                                            isStandardElIndex[tmpItem.Index].Add(tmpItem);
                                            break;
                                        case 'R':
                                            if (!isStandardMechIndex.ContainsKey(tmpItem.Index))
                                            {
                                                isStandardMechIndex[tmpItem.Index] = new List<TechItem>();
                                            }
                                            isStandardMechIndex[tmpItem.Index].Add(tmpItem);
                                            break;
                                    }
                                }
                                else
                                {
                                    switch (tmpItem.Header.IdType)
                                    {
                                        case 'C':
                                            if (!isNotStandardCompIndex.ContainsKey(tmpItem.Index))
                                            {
                                                isNotStandardCompIndex[tmpItem.Index] = new List<TechItem>();
                                            }
                                            isNotStandardCompIndex[tmpItem.Index].Add(tmpItem);
                                            break;
                                        case 'M':
                                            if (!isNotStandardElIndex.ContainsKey(tmpItem.Index))
                                            {
                                                isNotStandardElIndex[tmpItem.Index] = new List<TechItem>();
                                            }
                                            isNotStandardElIndex[tmpItem.Index].Add(tmpItem);
                                            break;
                                        case 'R':
                                            if (!isNotStandardMechIndex.ContainsKey(tmpItem.Index))
                                            {
                                                isNotStandardMechIndex[tmpItem.Index] = new List<TechItem>();
                                            }
                                            isNotStandardMechIndex[tmpItem.Index].Add(tmpItem);
                                            break;
                                    }
                                }
                            }
                        }
                        offset += recordLength;
                    }

                    reader.Close();
                }
            }
            catch (Exception exception)
            {
                exception.ToDebugLog();
                return false;
            }

            //Let's bind all information joyfully together.

            foreach (var component in data.Compressors.Values)
            {
                // A compressor collects from three keys: nonUniqueId for 'C' items, elecInd for
                // 'M' items and mechInd for 'R' items. The same TechItem object can end up in the
                // lists of several compressors.
                if (compElAccStandCompIndex.ContainsKey(component.nonUniqueId))
                {
                    component.ElectricalData.AddRange(compElAccStandCompIndex[component.nonUniqueId]);
                }
                if (compElAccStandElIndex.ContainsKey(component.elecInd))
                {
                    component.ElectricalData.AddRange(compElAccStandElIndex[component.elecInd]);
                }
                if (compElAccStandMechIndex.ContainsKey(component.mechInd))
                {
                    component.ElectricalData.AddRange(compElAccStandMechIndex[component.mechInd]);
                }

                if (compMechAccStandCompIndex.ContainsKey(component.nonUniqueId))
                {
                    component.MechanicalData.AddRange(compMechAccStandCompIndex[component.nonUniqueId]);
                }
                if (compMechAccStandElIndex.ContainsKey(component.elecInd))
                {
                    component.MechanicalData.AddRange(compMechAccStandElIndex[component.elecInd]);
                }
                if (compMechAccStandMechIndex.ContainsKey(component.mechInd))
                {
                    component.MechanicalData.AddRange(compMechAccStandMechIndex[component.mechInd]);
                }

                if (isNotStandardCompIndex.ContainsKey(component.nonUniqueId))
                {
                    component.AccessoriesOptional.AddRange(isNotStandardCompIndex[component.nonUniqueId]);
                }
                if (isNotStandardElIndex.ContainsKey(component.elecInd))
                {
                    component.AccessoriesOptional.AddRange(isNotStandardElIndex[component.elecInd]);
                }
                if (isNotStandardMechIndex.ContainsKey(component.mechInd))
                {
                    component.AccessoriesOptional.AddRange(isNotStandardMechIndex[component.mechInd]);
                }

                if (isStandardCompIndex.ContainsKey(component.nonUniqueId))
                {
                    component.AccessoriesIncluded.AddRange(isStandardCompIndex[component.nonUniqueId]);
                }
                if (isStandardElIndex.ContainsKey(component.elecInd))
                {
                    component.AccessoriesIncluded.AddRange(isStandardElIndex[component.elecInd]);
                }
                if (isStandardMechIndex.ContainsKey(component.mechInd))
                {
                    component.AccessoriesIncluded.AddRange(isStandardMechIndex[component.mechInd]);
                }
            }

            // Compressors are bound before units because HLR units copy the finished lists of
            // their compressor.
            foreach (var unit in data.CondensingUnits.Values)
            {
                // HLR units take their compressor's data instead of condTech5 and access5 entries.
                if (unit.isHlr)
                {
                    unit.ElectricalData.AddRange(unit.comp.ElectricalData);
                    unit.MechanicalData.AddRange(unit.comp.MechanicalData);
                    unit.AccessoriesOptional.AddRange(unit.comp.AccessoriesOptional);
                    unit.AccessoriesIncluded.AddRange(unit.comp.AccessoriesIncluded);
                }
                else
                {
                    // Other units match electrical and mechanical 'C' and 'M' items on their own
                    // index, and 'R' items on mechInd. Accessory 'M' and 'R' items, as well as
                    // tube, pressure and system data, are matched on mechInd.
                    if (condElAccStandCompIndex.ContainsKey(unit.index))
                    {
                        unit.ElectricalData.AddRange(condElAccStandCompIndex[unit.index]);
                    }
                    if (condElAccStandElIndex.ContainsKey(unit.index))
                    {
                        unit.ElectricalData.AddRange(condElAccStandElIndex[unit.index]);
                    }
                    if (condElAccStandMechIndex.ContainsKey(unit.mechInd))
                    {
                        unit.ElectricalData.AddRange(condElAccStandMechIndex[unit.mechInd]);
                    }

                    if (condMechAccStandCompIndex.ContainsKey(unit.index))
                    {
                        unit.MechanicalData.AddRange(condMechAccStandCompIndex[unit.index]);
                    }
                    if (condMechAccStandElIndex.ContainsKey(unit.index))
                    {
                        unit.MechanicalData.AddRange(condMechAccStandElIndex[unit.index]);
                    }
                    if (condMechAccStandMechIndex.ContainsKey(unit.mechInd))
                    {
                        unit.MechanicalData.AddRange(condMechAccStandMechIndex[unit.mechInd]);
                    }

                    if (isNotStandardCompIndex.ContainsKey(unit.index))
                    {
                        unit.AccessoriesOptional.AddRange(isNotStandardCompIndex[unit.index]);
                    }
                    if (isNotStandardElIndex.ContainsKey(unit.mechInd))
                    {
                        unit.AccessoriesOptional.AddRange(isNotStandardElIndex[unit.mechInd]);
                    }
                    if (isNotStandardMechIndex.ContainsKey(unit.mechInd))
                    {
                        unit.AccessoriesOptional.AddRange(isNotStandardMechIndex[unit.mechInd]);
                    }
                    if (isStandardCompIndex.ContainsKey(unit.index))
                    {
                        unit.AccessoriesIncluded.AddRange(isStandardCompIndex[unit.index]);
                    }
                    if (isStandardElIndex.ContainsKey(unit.mechInd))
                    {
                        unit.AccessoriesIncluded.AddRange(isStandardElIndex[unit.mechInd]);
                    }
                    if (isStandardMechIndex.ContainsKey(unit.mechInd))
                    {
                        unit.AccessoriesIncluded.AddRange(isStandardMechIndex[unit.mechInd]);
                    }

                    if (condTubeDiameterData.ContainsKey(unit.mechInd))
                    {
                        unit.TubeDiameterData.AddRange(condTubeDiameterData[unit.mechInd]);
                    }
                    if (condDesignPressureData.ContainsKey(unit.mechInd))
                    {
                        unit.DesignPressureData.AddRange(condDesignPressureData[unit.mechInd]);
                    }
                    if (condMinRequiredSystemData.ContainsKey(unit.mechInd))
                    {
                        unit.MinRequiredSystemData.AddRange(condMinRequiredSystemData[unit.mechInd]);
                    }
                }
            }

            // Components receive only accessory items, and every dictionary is matched on
            // NonUniqueId.
            foreach (var valve in data.Components.Values)
            {
                if (isNotStandardCompIndex.ContainsKey(valve.NonUniqueId))
                {
                    valve.AccessoriesOptional.AddRange(isNotStandardCompIndex[valve.NonUniqueId]);
                }
                if (isNotStandardElIndex.ContainsKey(valve.NonUniqueId))
                {
                    valve.AccessoriesOptional.AddRange(isNotStandardElIndex[valve.NonUniqueId]);
                }
                if (isNotStandardMechIndex.ContainsKey(valve.NonUniqueId))
                {
                    valve.AccessoriesOptional.AddRange(isNotStandardMechIndex[valve.NonUniqueId]);
                }

                if (isStandardCompIndex.ContainsKey(valve.NonUniqueId))
                {
                    valve.AccessoriesIncluded.AddRange(isStandardCompIndex[valve.NonUniqueId]);
                }
                if (isStandardElIndex.ContainsKey(valve.NonUniqueId))
                {
                    valve.AccessoriesIncluded.AddRange(isStandardElIndex[valve.NonUniqueId]);
                }
                if (isStandardMechIndex.ContainsKey(valve.NonUniqueId))
                {
                    valve.AccessoriesIncluded.AddRange(isStandardMechIndex[valve.NonUniqueId]);
                }
            }


            return flag;
        }

        /// <summary>
        /// Reads dayNight.dat, which has no header row, as 174-byte records: a 26-byte
        /// length-prefixed name, an Int32 tag, twelve floats and two sets of twelve Int32 values (1
        /// + 25 + 4 + 3 × 48). Each record is appended to DayNightRecords. A read error keeps the
        /// records appended so far and returns false.
        /// </summary>
        private bool ReadDayNightData(IDataContainer data)
        {
            BinaryReader reader = null;

            int recordLength = 1 + 25 + 4 + 12 * 4 + 12 * 4 + 12 * 4;
            var path = _filepath + "dayNight.dat";

            try
            {
                var content = File.ReadAllBytes(path);
                using (var memoryStream = new MemoryStream(content))
                {
                    reader = new BinaryReader(memoryStream);
                    long max = content.Length;
                    long offset = 0;

                    while (offset + recordLength <= max)
                    {
                        // ReadDelphiString consumes 1 + 25 bytes whatever the stored length, which
                        // keeps the record aligned.
                        var name = ReadDelphiString(reader, 25);
                        var tag = reader.ReadInt32();
                        List<double> temperatures = new List<double>();
                        for (int i = 0; i < 12; i++)
                        {
                            temperatures.Add(reader.ReadSingle());
                        }
                        List<int> days = new List<int>();
                        for (int i = 0; i < 12; i++)
                        {
                            days.Add(reader.ReadInt32());
                        }
                        List<int> nights = new List<int>();
                        for (int i = 0; i < 12; i++)
                        {
                            nights.Add(reader.ReadInt32());
                        }

                        var record = new DayNightRecord
                        {
                            Name = name,
                            Tag = tag,
                            Temperatures = temperatures.ToArray(),
                            Days = days.ToArray(),
                            Nights = nights.ToArray()
                        };

                        data.DayNightRecords.Add(record);

                        offset += recordLength;
                    }

                    reader.Close();
                }
            }
            catch (Exception exception)
            {
                exception.ToDebugLog();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads a length byte, then reads length more bytes and decodes only the first Len of them
        /// with UTF-7, so the stream advances by the fixed field size. A length byte above length
        /// makes GetString throw, which ends the caller's read.
        /// </summary>
        private static string ReadDelphiString(BinaryReader Reader, int length)
        {
            byte Len = Reader.ReadByte();
            return Encoding.UTF7.GetString(Reader.ReadBytes(length), 0, Len);
        }

        /// <summary>
        /// Reads number bytes and maps each byte to the char with the same code, then trims NUL
        /// characters from both ends; new char[1] is an array holding one '\0'. Spaces and inner
        /// NULs are kept, so "AB\0\0" gives "AB" and "AB  \0" gives "AB  ". It never returns null,
        /// and it consumes exactly number bytes unless the stream ends first.
        /// </summary>
        private static string ReadVbString(BinaryReader stream, int number)
        {
            string result = "";
            char ch = 'c';

            for (int i = 0; i < number; ++i)
            {
                ch = (char)stream.ReadByte();
                result += ch.ToString();
            }

            result = result.Trim(new char[1]);

            return result;
        }

        /// <summary>
        /// The Get helpers return null for a missing key instead of throwing, so each caller
        /// decides whether a row without its target is kept or dropped.
        /// </summary>
        private static Family GetFamily(int index, IDataContainer data)
        {
            if (!data.Families.ContainsKey(index))
            {
                return null;
            }
            return data.Families[index];
        }

        private static PowerSupply GetSupply(int index, IDataContainer data)
        {
            if (!data.PowerSupplies.ContainsKey(index))
            {
                return null;
            }
            return data.PowerSupplies[index];
        }

        private static Refrigerant GetRefrigerant(int index, IDataContainer data)
        {
            if (!data.Refrigerants.ContainsKey(index))
            {
                return null;
            }
            return data.Refrigerants[index];
        }

        /// <summary>
        /// CreateEnvelopes skips a slot when this returns null.
        /// </summary>
        private static EnvelopeType GetEnvelopeHeader(int index, IDataContainer data)
        {
            if (!data.EnvelopeTypes.ContainsKey(index))
            {
                return null;
            }
            return data.EnvelopeTypes[index];
        }

        private static MotorCode GetMotorCode(int index, IDataContainer data)
        {
            if (!data.MotorCodes.ContainsKey(index))
            {
                return null;
            }
            return data.MotorCodes[index];
        }

        /// <summary>
        /// An id without a stored drawing, such as 0 when no drawing has web id 0, returns null and
        /// leaves the drawing property unset.
        /// </summary>
        private static DrawingData GetDrawing(int index, IDataContainer data)
        {
            if (!data.Drawings.ContainsKey(index))
            {
                return null;
            }
            return data.Drawings[index];
        }

        /// <summary>
        /// Reads the key file from the data directory, if present, and sets KeyFileExists,
        /// KeyExpiryDate and KeyVersion. The file text is read as ISO-8859-1 and decrypted with
        /// AES_KEY. Line feeds are then removed, the text is split on carriage returns, and the
        /// first two lines hold the expiry as an OLE Automation day number and the key version. A
        /// missing file changes nothing, and an exception marks the key invalid while KeyFileExists
        /// stays true.
        /// </summary>
        private void ReadKeyFile(IDataContainer data)
        {
            var keyPath = _filepath + "SelectOEM.key";
            if (File.Exists(keyPath))
            {
                data.VersionInfo.KeyFileExists = true;
                try
                {
                    var lines = SelectBusiness.Encryption.AesDecryptStringFromBytes(
                        File.ReadAllText(keyPath, Encoding.GetEncoding("ISO-8859-1")),
                        AES_KEY).Replace("\n", string.Empty)
                            .Split(new[] { "\r" }, StringSplitOptions.RemoveEmptyEntries);
                    // With fewer than two lines nothing is set, so KeyExpiryDate and KeyVersion
                    // keep their previous values.
                    if (lines.Length > 1)
                    {
                        // TryParse results are not checked. A non-numeric line gives 0, which sets
                        // the expiry to the OLE Automation epoch (LoadData then treats the key as
                        // expired) and the key version to 0, which the absolute-value comparisons
                        // match only against a data version of 0.
                        int.TryParse(lines[0], out int oaDate);
                        int.TryParse(lines[1], out int kv);
                        data.VersionInfo.KeyExpiryDate = DateTime.FromOADate(oaDate);
                        data.VersionInfo.KeyVersion = kv;
                    }
                }
                catch (Exception exception)
                {
                    exception.ToDebugLog();
                    data.VersionInfo.IsInvalidKey = true;
                }
            }
        }
    }
}
