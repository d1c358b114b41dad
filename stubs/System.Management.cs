// Stand-in for System.Management (WMI), which these machines lack: the classes and members that
// MachineCodeGenerator calls, answered from this machine where Linux shows the value. Where it
// does not, the query finds nothing, as WMI does for an instance that isn't there.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace System.Management
{
    public class ManagementObject
    {
        private readonly string path;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public ManagementObject(string path)
        {
            this.path = path;
        }

        internal ManagementObject(string name, object value)
        {
            this.values[name] = value;
        }

        public object this[string propertyName]
        {
            get { return this.GetPropertyValue(propertyName); }
        }

        public PropertyDataCollection Properties
        {
            get { return new PropertyDataCollection(this); }
        }

        /// <summary>
        /// Binds win32_logicaldisk.deviceid="c:" to the file system that holds /.
        /// </summary>
        public void Get()
        {
            string serial = null;
            if (string.Equals(this.path, "win32_logicaldisk.deviceid=\"c:\"", StringComparison.OrdinalIgnoreCase))
            {
                serial = Machine.RootVolumeSerial();
            }
            if (serial != null)
            {
                this.values["VolumeSerialNumber"] = serial;
            }
        }

        public object GetPropertyValue(string propertyName)
        {
            object value;
            this.values.TryGetValue(propertyName, out value);
            return value;
        }
    }

    public class PropertyDataCollection
    {
        private readonly ManagementObject owner;

        internal PropertyDataCollection(ManagementObject owner)
        {
            this.owner = owner;
        }

        public PropertyData this[string propertyName]
        {
            get { return new PropertyData(this.owner.GetPropertyValue(propertyName)); }
        }
    }

    public class PropertyData
    {
        internal PropertyData(object value)
        {
            this.Value = value;
        }

        public object Value { get; private set; }
    }

    public class ManagementClass
    {
        private readonly string className;

        public ManagementClass(string className)
        {
            this.className = className;
        }

        public ManagementObjectCollection GetInstances()
        {
            List<ManagementObject> instances = new List<ManagementObject>();
            string value = null;
            string property = null;
            if (string.Equals(this.className, "Win32_Processor", StringComparison.OrdinalIgnoreCase))
            {
                value = Machine.ProcessorId();
                property = "ProcessorId";
            }
            else if (string.Equals(this.className, "Win32_BaseBoard", StringComparison.OrdinalIgnoreCase))
            {
                value = Machine.Read("/sys/class/dmi/id/board_serial");
                property = "SerialNumber";
            }
            if (!string.IsNullOrEmpty(value))
            {
                instances.Add(new ManagementObject(property, value));
            }
            return new ManagementObjectCollection(instances);
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> instances;

        internal ManagementObjectCollection(List<ManagementObject> instances)
        {
            this.instances = instances;
        }

        public ManagementObjectEnumerator GetEnumerator()
        {
            return new ManagementObjectEnumerator(this.instances.GetEnumerator());
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public class ManagementObjectEnumerator : IEnumerator, IDisposable
        {
            private List<ManagementObject>.Enumerator inner;

            internal ManagementObjectEnumerator(List<ManagementObject>.Enumerator inner)
            {
                this.inner = inner;
            }

            public ManagementObject Current
            {
                get { return this.inner.Current; }
            }

            object IEnumerator.Current
            {
                get { return this.Current; }
            }

            public bool MoveNext()
            {
                return this.inner.MoveNext();
            }

            public void Reset()
            {
                throw new NotSupportedException();
            }

            public void Dispose()
            {
            }
        }
    }

    internal static class Machine
    {
        internal static string Read(string path)
        {
            try
            {
                return File.ReadAllText(path).Trim();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The identifying fields of the first processor in /proc/cpuinfo, each as four hex
        /// digits: family, model and stepping on x86; implementer, variant, part and revision on
        /// Arm.
        /// </summary>
        internal static string ProcessorId()
        {
            string cpuinfo = Machine.Read("/proc/cpuinfo");
            if (cpuinfo == null)
            {
                return null;
            }
            Dictionary<string, string> fields = new Dictionary<string, string>();
            string firstProcessor = cpuinfo.Split(new string[] { "\n\n" }, StringSplitOptions.None)[0];
            foreach (string line in firstProcessor.Split('\n'))
            {
                int colon = line.IndexOf(':');
                if (colon > 0)
                {
                    fields[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                }
            }
            string[][] layouts = new string[][]
            {
                new string[] { "cpu family", "model", "stepping" },
                new string[] { "CPU implementer", "CPU variant", "CPU part", "CPU revision" }
            };
            foreach (string[] layout in layouts)
            {
                if (layout.All(fields.ContainsKey))
                {
                    return string.Concat(layout.Select(name => Machine.ParseNumber(fields[name]).ToString("X4")));
                }
            }
            return null;
        }

        private static int ParseNumber(string text)
        {
            return text.StartsWith("0x") ? int.Parse(text.Substring(2), NumberStyles.HexNumber) : int.Parse(text);
        }

        /// <summary>
        /// The device number of the file system mounted at /, from /proc/self/mountinfo, as eight
        /// hex digits.
        /// </summary>
        internal static string RootVolumeSerial()
        {
            string mountinfo = Machine.Read("/proc/self/mountinfo");
            if (mountinfo == null)
            {
                return null;
            }
            foreach (string line in mountinfo.Split('\n'))
            {
                string[] parts = line.Split(' ');
                if (parts.Length > 4 && parts[4] == "/")
                {
                    string[] device = parts[2].Split(':');
                    return ((int.Parse(device[0]) << 20) | int.Parse(device[1])).ToString("X8");
                }
            }
            return null;
        }
    }
}
