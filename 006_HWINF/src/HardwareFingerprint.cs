/*
 * Reads hardware identifiers from Windows Management Instrumentation and turns them into strings
 * for identifying the machine. HardwareInfo.UniqueId returns the MAC address of a network adapter.
 * It finds it by asking WMI for every Win32_NetworkAdapter instance, wrapping each in a WMIObject
 * and reading properties as WMIProperty results. CpuId, BiosId and BaseId build strings from
 * single property values returned by WMI.Identifier, which gives an empty string when nothing is
 * found. printNetworkAdapterInfo dumps adapter properties to a text file by briefly redirecting
 * Console output inside WMI.ListAllPropertiesOfManagementObject.
 */
using System;
using System.Management;//make sure to import this as reference in Solution Manager
using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace HWINF
{
    public class HardwareInfo
    {
        /// <summary>
        /// Computed on each read, so every access runs a fresh WMI query; the result is null when
        /// no adapter qualifies.
        /// </summary>
        public String UniqueId
        {
            get
            {
                return MacId();
            }
        }

        /// <summary>
        /// Get Cpu Id with WMI
        /// </summary>
        /// <returns>Cpu Id</returns>
        static string CpuId()
        {
            //Uses first CPU identifier available in order of preference
            //Don't get all identifiers, as very time consuming
            string retVal = WMI.Identifier("Win32_Processor", "UniqueId");
            // Each fallback step runs a new WMI query, and these comparisons rely on Identifier
            // signalling absence with an empty string.
            if (retVal == "") //If no UniqueID, use ProcessorID
            {
                retVal = WMI.Identifier("Win32_Processor", "ProcessorId");
                if (retVal == "") //If no ProcessorId, use Name
                {
                    // Clock speed is appended only on this branch, so a value from UniqueId or
                    // ProcessorId is returned on its own.
                    retVal = WMI.Identifier("Win32_Processor", "Name");
                    if (retVal == "") //If no Name, use Manufacturer
                    {
                        retVal = WMI.Identifier("Win32_Processor", "Manufacturer");
                    }
                    //Add clock speed for extra security
                    retVal += WMI.Identifier("Win32_Processor", "MaxClockSpeed");
                }
            }
            return retVal;
        }

        /// <summary>
        /// Get BIOS Id with WMI
        /// </summary>
        /// <returns>BIOS Id for Manufacturer, Version, Identification Code, Serial Number and Release Date</returns>
        static string BiosId()
        {
            // Six BIOS values are joined with no separator, so a missing property adds an empty
            // string and the boundaries between values cannot be recovered from the result.
            return WMI.Identifier("Win32_BIOS", "Manufacturer")
            + WMI.Identifier("Win32_BIOS", "SMBIOSBIOSVersion")
            + WMI.Identifier("Win32_BIOS", "IdentificationCode")
            + WMI.Identifier("Win32_BIOS", "SerialNumber")
            + WMI.Identifier("Win32_BIOS", "ReleaseDate")
            + WMI.Identifier("Win32_BIOS", "Version");
        }

        /// <summary>
        /// Get BaseBoard Id with WMI
        /// </summary>
        /// <returns>BaseBoard Id for BaseBoard Serial Number, Manufacturer, Model Name</returns>
        static string BaseId()
        {
            // Like BiosId, this joins four baseboard values directly, with empty strings for
            // properties that could not be read.
            return WMI.Identifier("Win32_BaseBoard", "Model")
            + WMI.Identifier("Win32_BaseBoard", "Manufacturer")
            + WMI.Identifier("Win32_BaseBoard", "Name")
            + WMI.Identifier("Win32_BaseBoard", "SerialNumber");
        }


        static String MacId()
        {   //For more options see http://msdn.microsoft.com/en-us/library/windows/desktop/aa394216.aspx
            String retVal = null;

            // Get all instances of Win32_NetworkAdapter ordered by their index
            // http://msdn.microsoft.com/en-us/library/windows/desktop/aa394216.aspx
            var adapter = WMI.ListManagementObjects("Win32_NetworkAdapter").Cast<WMIObject>().OrderBy(o => Int32.Parse(o.SearchForProperty("Index").Value));
            foreach (var adap in adapter)
            {
                // IsEmpty is true when the adapter has no MACAddress property or its value is
                // null, so such adapters are skipped.
                if (!adap.SearchForProperty("MACAddress").IsEmpty)
                {
                    // An adapter whose ServiceName is vpnva is passed over even when it has a MAC
                    // address.
                    if (!(adap.SearchForProperty("ServiceName").Value).Equals("vpnva"))
                    {
                        // The break keeps the first match. For example, adapters with Index 0 (no
                        // MAC), 1 (vpnva) and 2 (MAC present) yield the MAC of index 2.
                        retVal = adap.SearchForProperty("MACAddress").Value;
                        break;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Creates or overwrites output.txt in the current working directory. If opening fails, it
        /// reports the error on the console and writes nothing.
        /// </summary>
        internal static void printNetworkAdapterInfo()
        {
            FileStream file;
            StreamWriter tw;
            try
            {
                file = new FileStream("./output.txt", FileMode.Create, FileAccess.Write);
                tw = new StreamWriter(file);
            }
            catch (Exception e)
            {
                Console.WriteLine("Cannot open output.txt for writing");
                Console.WriteLine(e.Message);
                return;
            }
            // Configuration records are written before adapter records, both through the same
            // writer.
            WMI.ListAllPropertiesOfManagementObject("Win32_NetworkAdapterConfiguration", tw);
            WMI.ListAllPropertiesOfManagementObject("Win32_NetworkAdapter", tw);

            // Closing the writer flushes its buffered text into the file before the stream itself
            // is closed.
            tw.Close();
            file.Close();

        }//printNetworkAdapterInfo

    }

    class WMI
    {

        /// <summary>
        /// Returns the named property from the first instance whose wmiMustBeTrue property reads as
        /// the text True. An empty string means no such instance had a readable value.
        /// </summary>
        internal static string Identifier(string wmiClass, string wmiProperty, string wmiMustBeTrue)
        {
            string result = "";
            var mc = new ManagementClass(wmiClass);
            var moc = mc.GetInstances();
            foreach (var o in moc)
            {
                if (o[wmiMustBeTrue].ToString() == "True")
                {
                    if (result == "")
                    {
                        try
                        {
                            // A null property value makes ToString throw, and the empty catch then
                            // moves on to the next instance.
                            result = o[wmiProperty].ToString();
                            break;
                        }
                        catch
                        {
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same lookup without a filter: the first instance whose property can be read and turned
        /// into text supplies the result.
        /// </summary>
        internal static string Identifier(string wmiClass, string wmiProperty)
        {
            string result = "";
            var mc = new ManagementClass(wmiClass);
            var moc = mc.GetInstances();
            foreach (var o in moc)
            {
                if (result == "")
                {
                    try
                    {
                        result = o[wmiProperty].ToString();
                        break;
                    }
                    catch
                    {
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// List all properties of the ManagementObjects that a given WMI class has
        /// </summary>
        /// <param name="wmiclass">Name of the WMI class you want to list</param>
        /// <param name="output">Text writer to output list to</param>
        internal static void ListAllPropertiesOfManagementObject(string wmiclass, TextWriter output)
        {
            // The WQL statement is built by appending the class name to a select over the
            // root\\cimv2 namespace.
            ManagementObjectSearcher moSearch = new ManagementObjectSearcher("root\\cimv2", "select * from " + wmiclass);
            ManagementObjectCollection managementObjectCollection = moSearch.Get();
            // Console output is swapped to the given writer so the WriteLine calls below go into
            // it, and the previous writer is put back after the loop.
            TextWriter previous = Console.Out;

            Console.SetOut(output);

            Console.WriteLine("There are {0} {1}: ", managementObjectCollection.Count, wmiclass);


            foreach (var o in managementObjectCollection)
            {
                var moProperties = ((ManagementObject)o).Properties;

                foreach (PropertyData property in moProperties)
                {
                    // Properties with null values are left out, so the listing shows only
                    // populated fields.
                    if (property.Value != null)
                    {
                        Console.WriteLine("{0} property name: {1}", wmiclass, property.Name);
                        Console.WriteLine("{0} property value: {1}", wmiclass, property.Value);
                    }
                }

                // A separator line follows each object so records can be told apart.
                Console.WriteLine("---------------------------------------");
            }
            Console.SetOut(previous);

        }//ListAllPropertiesOfManagementObject


        /// <summary>
        /// Wraps every instance of the class in a WMIObject, in the order WMI returns them. The
        /// list is empty if there are none.
        /// </summary>
        internal static List<WMIObject> ListManagementObjects(string wmiclass)
        {
            ManagementObjectSearcher moSearch = new ManagementObjectSearcher("root\\cimv2", "select * from " + wmiclass);
            ManagementObjectCollection managementObjectCollection = moSearch.Get();
            var res = new List<WMIObject>();

            foreach (ManagementObject obj in managementObjectCollection)
            {
                res.Add(new WMIObject(obj));
            }

            return res;

        }//List<WMIObject>: ListManagementObjects


    }

    class WMIObject
    {

        /// <summary>
        /// The wrapped instance; every lookup reads its Properties collection afresh.
        /// </summary>
        private ManagementObject obj;

        internal WMIObject(ManagementObject obj)
        {
            this.obj = obj;
        }//WMIObject(ManagementObject)

        /// <summary>
        /// Scans the properties linearly for an exact, case-sensitive name match. The result keeps
        /// IsEmpty true and Value null when no property matches or the match holds null; otherwise
        /// Value is the value's text.
        /// </summary>
        internal WMIProperty SearchForProperty(string propertyName)
        {
            PropertyDataCollection props = obj.Properties;
            var result = new WMIProperty();

            foreach (PropertyData prop in props)
            {
                if (prop.Name != null)
                {
                    if (prop.Name.Equals(propertyName))
                    {
                        if (prop.Value == null)
                            break;

                        result.Value = prop.Value.ToString();
                        result.IsEmpty = false;
                        break;
                    }//if
                }//if
            }//foreach

            return result;
        }//WMIProperty: SearchForProperty

    }//WMIObject

    /// <summary>
    /// Result holder for SearchForProperty; a new instance starts empty with a null Value.
    /// </summary>
    class WMIProperty
    {
        internal string Value { get; set; }
        internal bool IsEmpty { get; set; }

        internal WMIProperty()
        {
            IsEmpty = true;
        }
    }//WMIProperty

}//namespace
