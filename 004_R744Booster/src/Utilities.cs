using System;
using Microsoft.Win32;
using System.Windows.Forms;

namespace R744Booster.Utilities
{
    /// <summary>
    /// Start-up helpers: the machine's unique id and whether the program's registry key exists.
    /// </summary>
    public class Utilities
    {
        /// <summary>
        /// The hardware id from HWINF, or an empty string where the hardware cannot be queried
        /// (WMI is not available everywhere), so that the start goes on.
        /// </summary>
        public string getUniqueId()
        {
            try
            {
                return new HWINF.HardwareInfo().UniqueId ?? string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// True when the current user's registry holds the key Software\[ProductName].
        /// </summary>
        public bool getRegistrySubKeyExists()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\" + Application.ProductName))
            {
                return key != null;
            }
        }
    }
}
