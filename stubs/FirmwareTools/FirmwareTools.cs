// Stand-in for the BIOS and the tools DPKTool runs on it, which can't be had here: OA3Tool (also
// playing the key server's part in a server-based /assemble and /Report), AfuWin, OATool,
// Amidewin, H2OSDE-W, asl and `wmic bios`. One program, embedded under every tool's name, acting by
// the name it was started as, on the firmware folder named by DPK_FIRMWARE:
//   key      the product key in the MSDM table (absent or empty: no key)
//   keyid    its key ID
//   serial   the board serial number
//   vendor   the BIOS manufacturer line (absent: American Megatrends Inc.)
//   keys     "<keyid> <key>" lines of every key assembled, so a written key's ID is known
//   issued   the key server's count of keys handed out
//   reported the key IDs reported to the key server, one a line
// Started as FirmwareTools with "sntp <address> <minutes>" it stands in for the key
// server's time: it answers SNTP requests with this machine's clock shifted by <minutes>.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Xml;

namespace FirmwareTools
{
    static class Program
    {
        const string KeyChars = "BCDFGHJKMPQRTVWXY2346789";

        static readonly string Firmware = Environment.GetEnvironmentVariable("DPK_FIRMWARE");

        static int Main(string[] args)
        {
            string name = Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location).ToLower();
            if (args.Length > 2 && args[0] == "sntp")
                return Sntp(args[1], int.Parse(args[2]));
            if (string.IsNullOrEmpty(Firmware))
            {
                Console.WriteLine("DPK_FIRMWARE is not set");
                return 1;
            }
            if (name.StartsWith("oa3tool"))
                return OA3Tool(args);
            if (name.StartsWith("afuwin"))
                return AfuWin(args);
            if (name.StartsWith("oatool"))
                return OATool(args);
            if (name == "amidewin" || name == "h2osde-w")
                return WriteSerial(args);
            if (name == "asl")
                return Asl(args);
            if (name == "wmic" && args.Length > 0 && args[0].ToLower() == "bios")
            {
                string vendor = Read("vendor");
                Console.WriteLine("Manufacturer\r\n" + (vendor.Length > 0 ? vendor : "American Megatrends Inc."));
                return 0;
            }
            Console.WriteLine("Unknown command: " + name + " " + string.Join(" ", args));
            return 1;
        }

        static int OA3Tool(string[] args)
        {
            string command = args.Length > 0 ? args[0].ToLower() : string.Empty;
            if (command == "/validate")
            {
                Console.WriteLine(HasKey() ? "Validation succeeded" : "No product key in the firmware");
                return HasKey() ? 0 : 1;
            }
            XmlDocument cfg = new XmlDocument();
            try
            {
                cfg.Load(Option(args, "/ConfigFile"));
            }
            catch (Exception e)
            {
                Console.WriteLine("Cannot read the configuration file: " + e.Message);
                return 2;
            }
            // A configuration with ServerBased talks to the key server, which must be an IP address.
            bool serverBased = cfg.SelectSingleNode("/OA3/ServerBased") != null;
            string server = Node(cfg, "/OA3/ServerBased/KeyProviderServerLocation/IPAddress");
            if (serverBased && !IPAddress.TryParse(server, out _))
            {
                Console.WriteLine("Invalid key server address: " + server);
                return 3;
            }
            if (command == "/assemble")
                return Assemble(cfg, serverBased);
            if (command == "/report")
                return Report(cfg, serverBased, Option(args, "/LogTrace"));
            Console.WriteLine("Unknown command: " + command);
            return 1;
        }

        static int Assemble(XmlDocument cfg, bool serverBased)
        {
            string key;
            string keyId;
            if (serverBased)
            {
                int.TryParse(Read("issued"), out int issued);
                issued++;
                Write("issued", issued.ToString());
                keyId = (3300000000000L + issued).ToString();
                key = NewKey(issued);
            }
            else
            {
                XmlDocument input = new XmlDocument();
                try
                {
                    input.Load(Local(Node(cfg, "/OA3/FileBased/InputKeyXMLFile")));
                }
                catch (Exception e)
                {
                    Console.WriteLine("Cannot read the key XML file: " + e.Message);
                    return 4;
                }
                key = Node(input, "/Key/ProductKey") ?? string.Empty;
                keyId = Node(input, "/Key/ProductKeyID") ?? string.Empty;
                if (key.Length != 29 || keyId.Length == 0)
                {
                    Console.WriteLine("The key XML file holds no product key and key ID");
                    return 5;
                }
            }
            File.AppendAllText(Path.Combine(Firmware, "keys"), keyId + " " + key + "\n");
            File.WriteAllBytes(Local(Node(cfg, "/OA3/OutputData/AssembledBinaryFile")), Binary(key));
            if (serverBased)
                WriteKeyXml(Node(cfg, "/OA3/OutputData/ReportedXMLFile"), key, keyId);
            Console.WriteLine("Assembled key ID " + keyId);
            return 0;
        }

        static int Report(XmlDocument cfg, bool serverBased, string logTrace)
        {
            if (!HasKey())
            {
                Console.WriteLine("No product key in the firmware");
                return 6;
            }
            string keyId = Read("keyid");
            WriteKeyXml(Node(cfg, "/OA3/OutputData/ReportedXMLFile"), Read("key"), keyId);
            if (serverBased && !Lines("reported").Contains(keyId))
                File.AppendAllText(Path.Combine(Firmware, "reported"), keyId + "\n");
            if (logTrace != null)
                File.WriteAllText(logTrace, DateTime.Now + " Reported key ID " + keyId + (serverBased ? " to the key server" : string.Empty) + "\r\n");
            Console.WriteLine("Reported key ID " + keyId);
            return 0;
        }

        static int AfuWin(string[] args)
        {
            string command = args.Length > 0 ? args[0] : string.Empty;
            if (command.ToUpper() == "/OAD")
                return EraseKey(183);
            if (command.ToUpper().StartsWith("/A"))
                return WriteKey(command.Substring(2), 191);
            Console.WriteLine("Unknown command: " + command);
            return 1;
        }

        // OATool reads its refusal exit codes from the OATool.ini beside it.
        static int OATool(string[] args)
        {
            string ini = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "OATool.ini");
            string[] settings = File.Exists(ini) ? File.ReadAllLines(ini) : new string[0];
            Func<string, int> code = setting => int.TryParse(settings.Where(l => l.StartsWith(setting + "=")).Select(l => l.Substring(setting.Length + 1)).FirstOrDefault(), out int c) ? c : 1;
            if (args.Contains("-E"))
                return EraseKey(code("KeyNotExist"));
            if (args.Length > 1 && args[1] == "-keychk")
                return WriteKey(args[0], code("KeyExist"));
            Console.WriteLine("Unknown command: " + string.Join(" ", args));
            return 1;
        }

        static int WriteKey(string binFile, int refusal)
        {
            if (HasKey())
            {
                Console.WriteLine("The firmware already holds a product key");
                return refusal;
            }
            binFile = Unquoted(Local(binFile));
            byte[] bin = File.Exists(binFile) ? File.ReadAllBytes(binFile) : new byte[0];
            if (bin.Length != 41 || BitConverter.ToInt32(bin, 8) != 29)
            {
                Console.WriteLine("Not an OA3 binary: " + binFile);
                return 2;
            }
            string key = Encoding.ASCII.GetString(bin, 12, 29);
            string known = Lines("keys").LastOrDefault(l => l.EndsWith(" " + key));
            Write("key", key);
            Write("keyid", known == null ? string.Empty : known.Split(' ')[0]);
            Console.WriteLine("Product key written");
            return 0;
        }

        static int EraseKey(int refusal)
        {
            if (!HasKey())
            {
                Console.WriteLine("No product key to erase");
                return refusal;
            }
            File.Delete(Path.Combine(Firmware, "key"));
            File.Delete(Path.Combine(Firmware, "keyid"));
            Console.WriteLine("Product key erased");
            return 0;
        }

        // Amidewin /BS "<sn>" and H2OSDE-W -BS "<sn>".
        static int WriteSerial(string[] args)
        {
            int at = Array.FindIndex(args, a => a.Length == 3 && a.Substring(1).ToUpper() == "BS");
            if (at < 0 || at + 1 >= args.Length)
            {
                Console.WriteLine("Usage: /BS \"<serial number>\"");
                return 1;
            }
            Write("serial", args[at + 1]);
            Console.WriteLine("Board serial number written");
            return 0;
        }

        // asl /tab=msdm /c: dumps the MSDM table into the working folder.
        static int Asl(string[] args)
        {
            if (!args.Contains("/tab=msdm") || !HasKey())
            {
                Console.WriteLine("No MSDM table");
                return 1;
            }
            File.WriteAllBytes("msdm.bin", Encoding.ASCII.GetBytes("MSDM").Concat(Binary(Read("key"))).ToArray());
            return 0;
        }

        static int Sntp(string address, int minutes)
        {
            using (UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Parse(address), 123)))
            {
                Console.WriteLine("SNTP on {0}:123, this machine's clock {1:+0;-0} minutes", address, minutes);
                while (true)
                {
                    IPEndPoint client = null;
                    byte[] request = udp.Receive(ref client);
                    if (request.Length < 48)
                        continue;
                    byte[] answer = new byte[48];
                    // Leap indicator 0, the client's version, mode 4 (server); stratum 1.
                    answer[0] = (byte)((request[0] & 0x38) | 4);
                    answer[1] = 1;
                    // Originate = the client's transmit time; reference, receive and transmit = now.
                    Array.Copy(request, 40, answer, 24, 8);
                    DateTime now = DateTime.UtcNow.AddMinutes(minutes);
                    foreach (int at in new[] { 16, 32, 40 })
                        NtpTime(answer, at, now);
                    udp.Send(answer, answer.Length, client);
                }
            }
        }

        static void NtpTime(byte[] packet, int at, DateTime utc)
        {
            ulong value = (ulong)((utc - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds * 4294967296.0);
            for (int i = 7; i >= 0; i--, value >>= 8)
                packet[at + i] = (byte)value;
        }

        // The OA3 binary: version 1, data type 1, data length 29 (little-endian 32-bit), then the key.
        static byte[] Binary(string key)
        {
            return BitConverter.GetBytes(1).Concat(BitConverter.GetBytes(1)).Concat(BitConverter.GetBytes(29)).Concat(Encoding.ASCII.GetBytes(key)).ToArray();
        }

        // Five groups of five; the last group counts the keys issued, so none comes twice.
        static string NewKey(int issued)
        {
            Random random = new Random();
            char[] chars = new char[25];
            for (int i = 24; i >= 0; i--)
            {
                chars[i] = KeyChars[i >= 20 ? issued % 24 : random.Next(24)];
                if (i >= 20)
                    issued /= 24;
            }
            return string.Join("-", Enumerable.Range(0, 5).Select(g => new string(chars, g * 5, 5)));
        }

        static void WriteKeyXml(string file, string key, string keyId)
        {
            File.WriteAllText(Local(file), string.Format("<Key><ProductKey>{0}</ProductKey><ProductKeyID>{1}</ProductKeyID></Key>", key, keyId));
        }

        static bool HasKey()
        {
            return Read("key").Length > 0;
        }

        static string Read(string file)
        {
            string path = Path.Combine(Firmware, file);
            return File.Exists(path) ? File.ReadAllText(path).Trim() : string.Empty;
        }

        static string[] Lines(string file)
        {
            return Read(file).Split('\n').Select(l => l.Trim()).ToArray();
        }

        static void Write(string file, string text)
        {
            File.WriteAllText(Path.Combine(Firmware, file), text);
        }

        static string Node(XmlDocument doc, string path)
        {
            return doc.SelectSingleNode(path)?.InnerText;
        }

        // "/ConfigFile=path" as the program passes it (its quotes are gone by now).
        static string Option(string[] args, string name)
        {
            string arg = args.FirstOrDefault(a => a.StartsWith(name + "=", StringComparison.OrdinalIgnoreCase));
            return arg == null ? null : Local(arg.Substring(name.Length + 1));
        }

        // Mono drops a backslash that stands outside quotes in a started program's arguments, so an
        // unquoted "Offline\OA3.bin" arrives as "OfflineOA3.bin": put back the one separator that
        // names an existing file.
        static string Unquoted(string path)
        {
            for (int i = path.LastIndexOf('/') + 2; !File.Exists(path) && i < path.Length; i++)
            {
                if (File.Exists(path.Insert(i, "/")))
                    return path.Insert(i, "/");
            }
            return path;
        }

        // The program's paths are Windows paths, relative to the working folder or under it.
        static string Local(string path)
        {
            return path.Trim('"').Replace('\\', '/');
        }
    }
}
