// Stand-in for WMI (System.Management): only the members DPKTool calls, answering from this
// machine. Win32_BaseBoard SerialNumber: the stand-in firmware's board serial ($DPK_FIRMWARE/serial);
// Win32_PhysicalMemory Capacity: /proc/meminfo; Win32_DiskDrive MediaType, Size, Index: /sys/block,
// with its Win32_DiskPartition BootPartition (the partition that holds /);
// WmiMonitorBasicDisplayParams MaxHorizontalImageSize, MaxVerticalImageSize: the X display's size.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace System.Management
{
    public class ManagementBaseObject
    {
        internal Dictionary<string, object> Properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public object this[string propertyName]
        {
            // A missing property throws KeyNotFoundException here; System.Management throws
            // ManagementException.
            get { return Properties[propertyName]; }
            set { Properties[propertyName] = value; }
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        // The /sys/block folder of a disk, for GetRelated
        internal string SysPath;

        public ManagementObjectCollection GetRelated(string relatedClass)
        {
            List<ManagementObject> list = new List<ManagementObject>();
            if (SysPath != null && relatedClass.Equals("Win32_DiskPartition", StringComparison.OrdinalIgnoreCase))
            {
                string root = RootDevice();
                List<string> parts = Directory.GetDirectories(SysPath).Where(d => File.Exists(Path.Combine(d, "partition"))).OrderBy(d => d).ToList();
                // A disk without partitions whose file system holds / counts as its own partition.
                if (parts.Count == 0 && Read(SysPath, "dev") == root)
                    parts.Add(SysPath);
                foreach (string part in parts)
                {
                    ManagementObject mo = new ManagementObject();
                    mo["BootPartition"] = Read(part, "dev") == root;
                    list.Add(mo);
                }
            }
            return new ManagementObjectCollection(list);
        }

        internal static string Read(string dir, string file)
        {
            string path = Path.Combine(dir, file);
            return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
        }

        // major:minor of the file system mounted on /
        static string RootDevice()
        {
            string dev = null;
            foreach (string line in File.ReadAllLines("/proc/self/mountinfo"))
            {
                string[] f = line.Split(' ');
                if (f.Length > 4 && f[4] == "/")
                    dev = f[2];
            }
            return dev;
        }
    }

    public class ManagementClass : ManagementObject
    {
        string className;

        public ManagementClass(string path)
        {
            className = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            return new ManagementObjectCollection(Instances.Of(className));
        }
    }

    public class ManagementObjectSearcher
    {
        string className;

        public ManagementObjectSearcher(string queryString)
        {
            // "select * from CLASS": the class is the word after FROM.
            string[] words = queryString.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int from = Array.FindIndex(words, w => w.Equals("from", StringComparison.OrdinalIgnoreCase));
            // Only the class name is taken. A WHERE clause is ignored here, while WMI filters by
            // it.
            className = from >= 0 && from + 1 < words.Length ? words[from + 1] : "";
        }

        /// <summary>
        /// The scope is ignored here; System.Management queries the namespace it names.
        /// </summary>
        public ManagementObjectSearcher(string scope, string queryString) : this(queryString)
        {
        }

        public ManagementObjectCollection Get()
        {
            return new ManagementObjectCollection(Instances.Of(className));
        }
    }

    public class ManagementObjectCollection
    {
        List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public ManagementObjectEnumerator GetEnumerator()
        {
            return new ManagementObjectEnumerator(objects);
        }

        // Disposed at the end of each foreach, as the framework's enumerator is.
        public class ManagementObjectEnumerator : IDisposable
        {
            List<ManagementObject> objects;
            int index = -1;

            internal ManagementObjectEnumerator(List<ManagementObject> objects)
            {
                this.objects = objects;
            }

            public ManagementBaseObject Current
            {
                get { return objects[index]; }
            }

            public bool MoveNext()
            {
                return ++index < objects.Count;
            }

            public void Dispose()
            {
            }
        }
    }

    static class Instances
    {
        public static List<ManagementObject> Of(string className)
        {
            List<ManagementObject> list = new List<ManagementObject>();
            switch (className.ToLower())
            {
                case "win32_baseboard":
                    string dir = Environment.GetEnvironmentVariable("DPK_FIRMWARE");
                    string serial = dir == null ? null : ManagementObject.Read(dir, "serial");
                    list.Add(New("SerialNumber", string.IsNullOrEmpty(serial) ? "To be filled by O.E.M." : serial));
                    break;
                case "win32_physicalmemory":
                    // "MemTotal:       24683716 kB"
                    string total = File.ReadAllLines("/proc/meminfo").First(l => l.StartsWith("MemTotal:"));
                    list.Add(New("Capacity", ulong.Parse(total.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1]) * 1024));
                    break;
                case "win32_diskdrive":
                    // Disks backed by a device (not loop, zram, device-mapper); size in 512-byte sectors.
                    uint index = 0;
                    foreach (string disk in Directory.GetDirectories("/sys/block").OrderBy(d => d).Where(d => Directory.Exists(Path.Combine(d, "device"))))
                    {
                        ManagementObject mo = New("MediaType", ManagementObject.Read(disk, "removable") == "1" ? "Removable Media" : "Fixed hard disk media");
                        mo["Size"] = ulong.Parse(ManagementObject.Read(disk, "size")) * 512;
                        mo["Index"] = index++;
                        mo.SysPath = disk;
                        list.Add(mo);
                    }
                    break;
                case "wmimonitorbasicdisplayparams":
                    // Centimetres, from the X display's size in millimetres; no display, no monitor.
                    IntPtr display = XOpenDisplay(IntPtr.Zero);
                    if (display == IntPtr.Zero)
                        break;
                    int screen = XDefaultScreen(display);
                    ManagementObject monitor = New("MaxHorizontalImageSize", (byte)((XDisplayWidthMM(display, screen) + 5) / 10));
                    monitor["MaxVerticalImageSize"] = (byte)((XDisplayHeightMM(display, screen) + 5) / 10);
                    XCloseDisplay(display);
                    list.Add(monitor);
                    break;
            }
            return list;
        }

        static ManagementObject New(string property, object value)
        {
            ManagementObject mo = new ManagementObject();
            mo[property] = value;
            return mo;
        }

        [DllImport("libX11")]
        static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11")]
        static extern int XDefaultScreen(IntPtr display);
        [DllImport("libX11")]
        static extern int XDisplayWidthMM(IntPtr display, int screen);
        [DllImport("libX11")]
        static extern int XDisplayHeightMM(IntPtr display, int screen);
        [DllImport("libX11")]
        static extern int XCloseDisplay(IntPtr display);
    }
}
