// Stand-in for System.Management (Mono's ManagementObjectSearcher.Get throws
// NotImplementedException). It answers only queries of Win32_Processor, with the ProcessorId
// built from this machine's /proc/cpuinfo the way Windows builds it from CPUID leaf 1:
// the feature flags (EDX) then the processor signature (EAX), as 16 hex digits.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        /// <summary>
        /// Linux flag names of the CPUID leaf 1 EDX bits, bit 0 first ("" for reserved bits).
        /// </summary>
        private static readonly string[] EdxFlags = {
            "fpu", "vme", "de", "pse", "tsc", "msr", "pae", "mce", "cx8", "apic", "", "sep",
            "mtrr", "pge", "mca", "cmov", "pat", "pse36", "pn", "clflush", "", "dts", "acpi", "mmx",
            "fxsr", "sse", "sse2", "ss", "ht", "tm", "ia64", "pbe" };

        private readonly string query;

        public ManagementObjectSearcher(string queryString)
        {
            query = queryString;
        }

        public ManagementObjectCollection Get()
        {
            // Unlike System.Management, which runs any WQL query through WMI, this stub throws
            // NotSupportedException for every query that does not name Win32_Processor. It also
            // ignores the rest of the query, such as the selected properties and any WHERE clause,
            // and always returns one object holding ProcessorId alone.
            if (query.IndexOf("Win32_Processor", StringComparison.OrdinalIgnoreCase) < 0)
                throw new NotSupportedException("The stand-in answers only Win32_Processor queries: " + query);
            Dictionary<string, object> properties = new Dictionary<string, object>();
            properties["ProcessorId"] = ProcessorId(FirstProcessor());
            return new ManagementObjectCollection(new ManagementObject(properties));
        }

        /// <summary>
        /// The "name : value" lines of the first processor in /proc/cpuinfo.
        /// </summary>
        private static Dictionary<string, string> FirstProcessor()
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines("/proc/cpuinfo"))
            {
                if (line.Trim().Length == 0 && fields.Count > 0)
                    break;
                int colon = line.IndexOf(':');
                if (colon > 0)
                    fields[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
            }
            return fields;
        }

        private static string ProcessorId(Dictionary<string, string> cpu)
        {
            int family = Number(cpu, "cpu family"), model = Number(cpu, "model"), stepping = Number(cpu, "stepping");
            uint eax = (uint)(stepping & 0xF) | (uint)(model & 0xF) << 4 | (uint)(model >> 4 & 0xF) << 16;
            eax |= family > 0xF ? 0xF00u | (uint)(family - 0xF & 0xFF) << 20 : (uint)family << 8;
            uint edx = 0;
            string flags;
            if (cpu.TryGetValue("flags", out flags))
            {
                List<string> present = new List<string>(flags.Split(' '));
                for (int bit = 0; bit < EdxFlags.Length; bit++)
                    if (EdxFlags[bit].Length > 0 && present.Contains(EdxFlags[bit]))
                        edx |= 1u << bit;
            }
            return edx.ToString("X8") + eax.ToString("X8");
        }

        private static int Number(Dictionary<string, string> cpu, string name)
        {
            string value;
            int number;
            return cpu.TryGetValue(name, out value) && int.TryParse(value, out number) ? number : 0;
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> objects = new List<ManagementObject>();

        internal ManagementObjectCollection(params ManagementObject[] objects)
        {
            this.objects.AddRange(objects);
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties;

        internal ManagementObject(Dictionary<string, object> properties)
        {
            this.properties = properties;
        }

        public object this[string propertyName]
        {
            // Asking for any other property throws KeyNotFoundException here, where
            // System.Management throws ManagementException.
            get { return properties[propertyName]; }
        }
    }
}
