// Stand-in for WMI (System.Management), compiled in place of it when not building on Windows:
// Mono's ManagementObjectSearcher.Get() is not implemented. "select * from CLASS" answers one
// object per line of the file CLASS.txt in the folder named by the environment variable
// WMI_STUB_DIR: the line is the object's Name, every other property is null. No folder or no
// file gives no objects; a file that can't be read throws, as a failing query does.
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    internal class ManagementObjectSearcher : IDisposable
    {
        private readonly string queryString;

        public ManagementObjectSearcher(string queryString)
        {
            this.queryString = queryString;
        }

        public List<ManagementObject> Get()
        {
            List<ManagementObject> objects = new List<ManagementObject>();
            string folder = Environment.GetEnvironmentVariable("WMI_STUB_DIR");
            string className = queryString.Substring(queryString.LastIndexOf(' ') + 1);
            if (folder == null || !Directory.Exists(folder))
            {
                return objects;
            }
            try
            {
                foreach (string name in File.ReadAllLines(Path.Combine(folder, className + ".txt")))
                {
                    objects.Add(new ManagementObject(name));
                }
            }
            catch (FileNotFoundException)
            {
            }
            return objects;
        }

        public void Dispose()
        {
        }
    }

    internal class ManagementObject
    {
        public ManagementObject(string name)
        {
            Properties = new PropertyDataCollection(name);
        }

        public PropertyDataCollection Properties { get; private set; }
    }

    internal class PropertyDataCollection
    {
        private readonly string name;

        public PropertyDataCollection(string name)
        {
            this.name = name;
        }

        public PropertyData this[string propertyName]
        {
            get { return new PropertyData(propertyName == "Name" ? name : null); }
        }
    }

    internal class PropertyData
    {
        public PropertyData(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }
}
