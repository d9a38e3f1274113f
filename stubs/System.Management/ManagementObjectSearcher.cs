// Stand-in for WMI (System.Management), whose Mono build throws from ManagementObjectSearcher.Get().
// It answers one query, for this machine's one computer system; its Manufacturer is read from
// /sys/class/dmi/id/sys_vendor, and is null where that file is absent.
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        private string queryString;

        public ManagementObjectSearcher(string scope, string queryString)
        {
            this.queryString = queryString;
        }

        public List<ManagementObject> Get()
        {
            if (!queryString.Equals("Select * from Win32_ComputerSystem", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException(queryString);
            string vendor = "/sys/class/dmi/id/sys_vendor";
            ManagementObject system = new ManagementObject();
            system.Properties["Manufacturer"] = File.Exists(vendor) ? File.ReadAllText(vendor).Trim() : null;
            return new List<ManagementObject> { system };
        }
    }

    public class ManagementObject
    {
        internal Dictionary<string, object> Properties = new Dictionary<string, object>();

        public object GetPropertyValue(string propertyName)
        {
            return Properties[propertyName];
        }
    }
}
