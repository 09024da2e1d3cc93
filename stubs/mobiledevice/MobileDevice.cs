// Stand-in for the mobile app at the other end of ScanToMobileTrans's protocol (ScanToMobileTrans/src/network/*.cs),
// on 127.0.0.1 only. It announces itself over UDP, takes the PC's TCP reply, connects with SCD
// (the password hashed as the PC checks it), reads ACD, then receives files (SFN -> AFN, SFD -> AFD)
// and writes each one to the folder named on its command line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobile;
using TELDANEX.DORBETRA.Image.ScanToOffice.ScanToMobileTrans.common;

namespace ScanToOffice.Stubs
{
    internal static class MobileDevice
    {
        private const uint KeyCode = 0x53574642;          // "SWFB"
        private const uint FileInvalid = 0x00030004;      // answer to an SFN of size 0 (ResultCode.ERR_DEVICE_FILE_INVALID)

        private static int Main(string[] args)
        {
            var opt = new Dictionary<string, string> { { "--name", "Test phone" }, { "--mac", "02AB00000001" }, { "--password", "" },
                                                       { "--interval", "3" }, { "--error-file", "" }, { "--error-status", "00040001" }, { "--slow", "0" } };
            for (int i = 0; i + 1 < args.Length; i += 2) opt[args[i]] = args[i + 1];
            if (!opt.ContainsKey("--pc-port") || !opt.ContainsKey("--out"))
            {
                Console.WriteLine("usage: MobileDevice.exe --pc-port <PORT> --out <folder> [--password pw] [--name n] [--mac 12hex] [--error-file name] [--error-status hex] [--interval s] [--slow ms-per-packet]");
                return 1;
            }
            Directory.CreateDirectory(opt["--out"]);
            byte[] mac = new byte[8];
            for (int i = 0; i < 6; i++) mac[i] = Convert.ToByte(opt["--mac"].Substring(i * 2, 2), 16);

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int myPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            var announce = new Thread(() => Announce(int.Parse(opt["--pc-port"]), mac, myPort, int.Parse(opt["--interval"]))) { IsBackground = true };
            announce.Start();
            Console.WriteLine("announcing on UDP to 127.0.0.1:{0}, listening on {1}", opt["--pc-port"], myPort);

            // The PC's reply to the announcement (TcpSendForBroadcastHeader, 124 bytes + padding).
            byte[] reply;
            using (TcpClient pc = listener.AcceptTcpClient()) reply = ReadExactly(pc.GetStream(), 124);
            int pcPort = (int)BigEndian(reply, 20);
            uint isPassword = BigEndian(reply, 12);
            string pcName = Encoding.UTF8.GetString(reply, 40, 64).TrimEnd('\0');
            Console.WriteLine("PC {0} port {1} password {2}", pcName, pcPort, isPassword == 0 ? "not asked" : "asked");
            // Later replies and scanner status notices are taken and dropped.
            new Thread(() => { while (true) listener.AcceptTcpClient().Close(); }) { IsBackground = true }.Start();

            using (TcpClient client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, pcPort);
                NetworkStream ns = client.GetStream();
                byte[] scd = Scd(opt["--name"], mac, opt["--password"]);
                ns.Write(scd, 0, scd.Length);
                byte[] acd = ReadExactly(ns, 16);
                uint status = BigEndian(acd, 8);
                if (status != 0)
                {
                    Console.WriteLine("refused 0x{0:X8}", status);
                    return 2;
                }
                Console.WriteLine("accepted");
                try
                {
                    while (ReceiveFile(ns, opt["--out"], opt["--error-file"], Convert.ToUInt32(opt["--error-status"], 16), int.Parse(opt["--slow"]))) { }
                }
                catch (IOException) { }
                Console.WriteLine("disconnected");
            }
            return 0;
        }

        private static void Announce(int pcPort, byte[] mac, int myPort, int interval)
        {
            byte[] packet = new byte[28];
            PutBigEndian(packet, 0, KeyCode);
            new byte[] { 127, 0, 0, 1 }.CopyTo(packet, 8);
            Array.Copy(mac, 0, packet, 12, 8);
            PutBigEndian(packet, 20, (uint)myPort);
            using (var udp = new UdpClient())
            {
                while (true)
                {
                    udp.Send(packet, packet.Length, new IPEndPoint(IPAddress.Loopback, pcPort));
                    Thread.Sleep(interval * 1000);
                }
            }
        }

        /// <summary>SCD: version, command, name size, display type, device type, MAC, reserve, password hash, name.</summary>
        private static byte[] Scd(string name, byte[] mac, string password)
        {
            byte[] nameBytes = Encoding.UTF8.GetBytes(name);
            byte[] scd = new byte[44 + nameBytes.Length];
            PutBigEndian(scd, 0, 1);
            Encoding.ASCII.GetBytes("SCD").CopyTo(scd, 4);
            PutBigEndian(scd, 8, (uint)nameBytes.Length);
            scd[12] = 0x20; scd[13] = 0x01;                   // display type: small (0x2001)
            scd[14] = 0x00; scd[15] = 0x02;                   // device type
            Array.Copy(mac, 0, scd, 16, 8);
            // The PC keeps the password as BasicConfigForm stores it and compares the MD5 of that value.
            string stored = string.Empty;
            if (password.Length > 0) Utility.PasswordEncryption(password, ref stored);
            Util.GetPassword(stored).CopyTo(scd, 28);
            nameBytes.CopyTo(scd, 44);
            return scd;
        }

        /// <summary>One file: SFN -> AFN, then SFD packets -> AFD. False when the PC closed the connection.</summary>
        private static bool ReceiveFile(NetworkStream ns, string outDir, string errorFile, uint errorStatus, int slow)
        {
            byte[] sfn = ReadExactly(ns, 20);
            if (sfn == null) return false;
            uint fileSize = BigEndian(sfn, 8);
            int nameSize = (int)BigEndian(sfn, 12);
            byte[] nameBytes = ReadExactly(ns, (nameSize + 3) / 4 * 4);
            string name = Encoding.UTF8.GetString(nameBytes, 0, nameSize);
            uint afnStatus = name == errorFile ? errorStatus : fileSize == 0 ? FileInvalid : 0;
            ns.Write(Answer("AFN", afnStatus), 0, 16);
            Console.WriteLine("SFN {0} {1} bytes -> AFN 0x{2:X8}", name, fileSize, afnStatus);
            if (afnStatus != 0 && afnStatus != FileInvalid) return true;

            using (var data = new MemoryStream())
            {
                uint sendStatus;
                do
                {
                    Thread.Sleep(slow);
                    byte[] sfd = ReadExactly(ns, 24);
                    if (sfd == null) return false;
                    sendStatus = BigEndian(sfd, 8);
                    int payload = (int)BigEndian(sfd, 16) - 24;
                    byte[] chunk = ReadExactly(ns, payload);
                    data.Write(chunk, 0, (int)Math.Min(payload, fileSize - data.Length));
                } while (sendStatus == 0 && data.Length < fileSize);
                ns.Write(Answer("AFD", 0), 0, 16);
                if (sendStatus != 0)
                {
                    Console.WriteLine("SFD {0} ended with send status {1}", name, sendStatus);
                    return true;
                }
                File.WriteAllBytes(Path.Combine(outDir, name), data.ToArray());
                Console.WriteLine("received {0} {1} bytes", name, data.Length);
            }
            return true;
        }

        private static byte[] Answer(string command, uint status)
        {
            byte[] answer = new byte[16];
            PutBigEndian(answer, 0, 1);
            Encoding.ASCII.GetBytes(command).CopyTo(answer, 4);
            PutBigEndian(answer, 8, status);
            return answer;
        }

        private static byte[] ReadExactly(Stream s, int count)
        {
            byte[] buffer = new byte[count];
            for (int read = 0; read < count; )
            {
                int n = s.Read(buffer, read, count - read);
                if (n == 0) return null;
                read += n;
            }
            return buffer;
        }

        private static uint BigEndian(byte[] b, int offset)
        {
            return (uint)(b[offset] << 24 | b[offset + 1] << 16 | b[offset + 2] << 8 | b[offset + 3]);
        }

        private static void PutBigEndian(byte[] b, int offset, uint value)
        {
            b[offset] = (byte)(value >> 24); b[offset + 1] = (byte)(value >> 16); b[offset + 2] = (byte)(value >> 8); b[offset + 3] = (byte)value;
        }
    }
}
