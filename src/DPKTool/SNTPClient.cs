/*
 * Gets the time from an SNTP server. Connect sends one 48-byte UDP request to port 123 and keeps
 * the answer, and ReceiveTimestamp decodes the server's receive time from bytes 32 to 39 of it.
 * That buffer is the only state the two share; before any successful Connect it is all zeros, and
 * ReceiveTimestamp gives the 1900 epoch. SetLocalTime is declared here with the SystemTime layout
 * it takes.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace DPKTool
{
    /// <summary>
    /// Win32 SYSTEMTIME, as SetLocalTime takes it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SystemTime
    {
        /// <summary>
        /// The order and ushort width of these fields must match SYSTEMTIME, since the struct is
        /// passed by reference with sequential layout.
        /// </summary>
        public ushort vYear;
        public ushort vMonth;
        public ushort vDayOfWeek;
        public ushort vDay;
        public ushort vHour;
        public ushort vMinute;
        public ushort vSecond;
        public ushort vMilliseconds;
    }

    /// <summary>
    /// 从SNTP服务器(UDP 123)读取服务器时间
    /// </summary>
    public class SNTPClient
    {
        private const int SNTPDataLength = 48;
        /// <summary>
        /// Eight bytes: 32-bit seconds, then a 32-bit fraction, both big-endian.
        /// </summary>
        private const int ReceiveTimestampOffset = 32;
        private static readonly DateTime NtpEpoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private readonly string host;
        private byte[] SNTPData = new byte[SNTPDataLength];

        [DllImport("kernel32.dll")]
        public static extern bool SetLocalTime(ref SystemTime time);

        public SNTPClient(string host)
        {
            this.host = host;
        }

        /// <summary>
        /// The time the server received the request, as local time.
        /// </summary>
        public DateTime ReceiveTimestamp
        {
            get
            {
                ulong seconds = 0, fraction = 0;
                for (int i = 0; i < 4; i++)
                {
                    // The value is assembled big-endian: seconds bytes 00 00 01 00 give 256.
                    seconds = (seconds << 8) | SNTPData[ReceiveTimestampOffset + i];
                    fraction = (fraction << 8) | SNTPData[ReceiveTimestampOffset + 4 + i];
                }
                // The fraction counts 1/2^32 of a second: 0x80000000 adds 500 ms.
                double milliseconds = seconds * 1000.0 + fraction * 1000.0 / 0x100000000L;
                return NtpEpoch.AddMilliseconds(milliseconds).ToLocalTime();
            }
        }

        /// <summary>
        /// Sends one client request (version 3, mode 3) and waits up to 5 seconds for the answer;
        /// throws when none comes.
        /// </summary>
        public void Connect()
        {
            using (UdpClient client = new UdpClient())
            {
                // In milliseconds; when no answer arrives, Receive throws.
                client.Client.ReceiveTimeout = 5000;
                client.Connect(host, 123);
                byte[] request = new byte[SNTPDataLength];
                // 0x1B sets leap indicator 0, version 3 and mode 3; the other 47 bytes stay zero.
                request[0] = 0x1B;
                client.Send(request, request.Length);
                IPEndPoint server = new IPEndPoint(IPAddress.Any, 0);
                byte[] answer = client.Receive(ref server);
                if (answer.Length < SNTPDataLength)
                    throw new Exception("Invalid SNTP answer from " + host);
                // Reached only with a full-length answer, so a failed call keeps the previous
                // data.
                SNTPData = answer;
            }
        }
    }
}
