// Stand-in for WMI (System.Management), which Mono does not implement: only the members that
// ERROR_LOG.cs calls, answering the three WMI classes of the version dialog from what this Linux
// machine reports in /etc/os-release, /proc and /sys/class/dmi/id. As in WMI, a value the machine
// does not report, or does not let be read, is null. The files are read below the folder WMI_ROOT
// names, if it is set.
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace System.Management {
    public class ManagementClass : IDisposable {
        private readonly string _className;
        public ManagementClass(string path) {
            _className = path;
        }
        public ManagementObjectCollection GetInstances() {
            return new ManagementObjectCollection(_className);
        }
        public void Dispose() {
        }
    }
    public class ManagementObjectSearcher : IDisposable {
        private readonly string _className;
        public ManagementObjectSearcher(string queryString) {
            // The class answered is the word after FROM, e.g. "SELECT * FROM Win32_Processor".
            string[] words = queryString.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            int from = Array.FindIndex(words, w => w.Equals("FROM", StringComparison.OrdinalIgnoreCase));
            _className = words[from + 1];
        }
        public ManagementObjectCollection Get() {
            return new ManagementObjectCollection(_className);
        }
        public void Dispose() {
        }
    }
    public class ManagementObjectCollection : IEnumerable<ManagementObject>, IDisposable {
        private readonly List<ManagementObject> _objects = new List<ManagementObject>();
        internal ManagementObjectCollection(string className) {
            Dictionary<string, object> properties = new Dictionary<string, object>();
            switch (className) {
                case "Win32_OperatingSystem":
                    properties["Caption"] = Field("/etc/os-release", "PRETTY_NAME", '=');
                    // MemTotal is "<n> kB"; WMI also gives TotalVisibleMemorySize in kilobytes.
                    properties["TotalVisibleMemorySize"] = Field("/proc/meminfo", "MemTotal", ':')?.Split(' ')[0];
                    break;
                case "Win32_ComputerSystemProduct":
                    properties["Vendor"] = Text("/sys/class/dmi/id/sys_vendor");
                    properties["Name"] = Text("/sys/class/dmi/id/product_name");
                    properties["IdentifyingNumber"] = Text("/sys/class/dmi/id/product_serial");
                    break;
                case "Win32_Processor":
                    properties["Name"] = Field("/proc/cpuinfo", "model name", ':');
                    break;
                default:
                    return;
            }
            _objects.Add(new ManagementObject(properties));
        }
        private static string Text(string path) {
            try {
                return File.ReadAllText(Environment.GetEnvironmentVariable("WMI_ROOT") + path).Trim();
            } catch (Exception) {
                return null;
            }
        }
        // The value of the first "key<separator>value" line of a file, without quotes.
        private static string Field(string path, string key, char separator) {
            foreach (string line in (Text(path) ?? String.Empty).Split('\n')) {
                int at = line.IndexOf(separator);
                if (at > 0 && line.Substring(0, at).Trim() == key) {
                    return line.Substring(at + 1).Trim().Trim('"');
                }
            }
            return null;
        }
        public IEnumerator<ManagementObject> GetEnumerator() {
            return _objects.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }
        public void Dispose() {
        }
    }
    public class ManagementObject {
        private readonly Dictionary<string, object> _properties;
        internal ManagementObject(Dictionary<string, object> properties) {
            _properties = properties;
        }
        public object this[string propertyName] => _properties[propertyName];
    }
}
