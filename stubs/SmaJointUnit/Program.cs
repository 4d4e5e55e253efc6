// Stand-in for the SmaJoint unit (a device) / the IEEE1888 storage server, written from the program's callers.
// Usage: SmaJointUnit.exe [--unit IP,MAC,TAPS]... [--storage HOST:PORT/PATH/]...
//   e.g. --unit 127.0.0.2,00-C0-D0-A0-00-02,4 --storage 127.0.0.1:8080/storage/
// Runs until killed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SmaJointUnit
{
    static class Program
    {
        const int DiscoveryPort = 55778;

        static int Main(string[] args)
        {
            List<Unit> units = new List<Unit>();
            List<FiapServer> storages = new List<FiapServer>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--unit" && i + 1 < args.Length)
                {
                    string[] p = args[++i].Split(',');
                    byte[] mac = p[1].Split('-', ':').Select(h => Convert.ToByte(h, 16)).ToArray();
                    units.Add(new Unit(IPAddress.Parse(p[0]), mac, p.Length > 2 ? int.Parse(p[2]) : 4));
                }
                else if (args[i] == "--storage" && i + 1 < args.Length)
                {
                    string a = args[++i];
                    if (!a.EndsWith("/")) a += "/";
                    storages.Add(new FiapServer("http://" + a));
                }
                else
                {
                    Console.Error.WriteLine("usage: SmaJointUnit.exe [--unit IP,MAC,TAPS]... [--storage HOST:PORT/PATH/]...");
                    return 2;
                }
            }
            if (units.Count + storages.Count == 0)
            {
                Console.Error.WriteLine("usage: SmaJointUnit.exe [--unit IP,MAC,TAPS]... [--storage HOST:PORT/PATH/]...");
                return 2;
            }

            // Discovery: one socket per unit (unicast probes, and every reply goes out from it)
            // and one on 127.0.0.255 for the probe the program sends to x.y.z.255.
            Dictionary<Unit, Socket> unitSockets = new Dictionary<Unit, Socket>();
            foreach (Unit u in units)
            {
                Socket s = Bind(new IPEndPoint(u.Address, DiscoveryPort));
                unitSockets[u] = s;
                Unit unit = u;
                Listen(s, (probe, from) => Reply(unitSockets[unit], unit, from));
            }
            if (units.Count > 0)
            {
                Socket b = Bind(new IPEndPoint(IPAddress.Parse("127.0.0.255"), DiscoveryPort));
                Listen(b, (probe, from) => { foreach (Unit u in units) Reply(unitSockets[u], u, from); });
            }

            Warm(units);
            foreach (Unit u in units)
            {
                u.Start();
                Console.WriteLine("unit {0} ({1}, {2} taps): FIAP {3}, discovery udp {0}:{4}", u.Address, u.Name, u.Taps, u.Url, DiscoveryPort);
            }
            foreach (FiapServer s in storages)
            {
                s.Start();
                Console.WriteLine("storage: FIAP {0}", s.Url);
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        // A real unit answers within the program's 100 ms receive timeout; the first answer of
        // each socket here is slower (the runtime compiles it), so each is asked once at start.
        static void Warm(List<Unit> units)
        {
            if (units.Count == 0) return;
            byte[] probe = new byte[32];
            probe[0] = 0x05; probe[1] = 0x84; probe[2] = 0x00; probe[3] = 0x02;
            using (Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                s.ReceiveTimeout = 5000;
                List<IPAddress> targets = units.Select(u => u.Address).ToList();
                targets.Add(IPAddress.Parse("127.0.0.255"));
                byte[] buf = new byte[64];
                foreach (IPAddress a in targets)
                {
                    s.SendTo(probe, new IPEndPoint(a, DiscoveryPort));
                    EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    try { s.ReceiveFrom(buf, ref from); } catch (SocketException) { }
                }
            }
        }

        static Socket Bind(IPEndPoint ep)
        {
            Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            s.Bind(ep);
            return s;
        }

        // Answers each 32-byte probe whose bytes 0-3 are 05 84 00 02.
        static void Listen(Socket s, Action<byte[], EndPoint> onProbe)
        {
            Thread t = new Thread(() =>
            {
                byte[] buf = new byte[1500];
                while (true)
                {
                    EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    int n;
                    try { n = s.ReceiveFrom(buf, ref from); }
                    catch (SocketException) { continue; }
                    if (n >= 32 && buf[0] == 0x05 && buf[1] == 0x84 && buf[2] == 0x00 && buf[3] == 0x02)
                        onProbe(buf.Take(n).ToArray(), from);
                }
            });
            t.IsBackground = true;
            t.Start();
        }

        // 32 bytes, bytes 22-27 the unit's MAC, sent from the unit's own address to the sender only.
        static void Reply(Socket s, Unit u, EndPoint to)
        {
            byte[] reply = new byte[32];
            reply[0] = 0x05; reply[1] = 0x84; reply[2] = 0x00; reply[3] = 0x02;
            Array.Copy(u.Mac, 0, reply, 22, 6);
            try { s.SendTo(reply, to); }
            catch (SocketException e) { Console.Error.WriteLine("discovery reply to " + to + ": " + e.Message); }
        }
    }
}
