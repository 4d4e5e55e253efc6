// Stand-in for the SmaJoint unit (a device) / the IEEE1888 storage server, written from the program's callers.
// One SmaJoint unit: its own state as FIAP points, measuring, stream subscriptions (TRAP),
// the SNMP test trap and the upload to an IEEE1888 storage.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace SmaJointUnit
{
    public class Unit : FiapServer
    {
        public const string Prefix = "http://telterix.com/SmartMultiTap/SmaJoint/";
        public const int TapMax = 4, OutletMax = 8;

        public readonly IPAddress Address;
        public readonly byte[] Mac;
        public readonly int Taps;
        public readonly string Name;

        TimeSpan clockOffset = TimeSpan.Zero;
        Timer measureTimer;
        DateTimeOffset lastReading;
        readonly double[] energy = new double[TapMax * OutletMax];   // mWh since measuring started
        readonly Random random = new Random();

        class Subscription { public string QueryId, PointId, Callback; public DateTimeOffset Expires; }
        readonly List<Subscription> subscriptions = new List<Subscription>();

        public Unit(IPAddress address, byte[] mac, int taps)
            : base("http://" + address + ":80/services/SmaJoint/")
        {
            Address = address;
            Mac = mac;
            Taps = taps;
            Name = string.Format("SmaJoint-{0:x2}-{1:x2}-{2:x2}", mac[3], mac[4], mac[5]);
            Seed();
        }

        static string Sjis64(string text)
        {
            return Convert.ToBase64String(Encoding.GetEncoding(932).GetBytes(text));
        }

        void Set(string id, string value)
        {
            Store.Put(Prefix + id, Now(), value, false);
        }

        void Seed()
        {
            string mac = string.Join("-", Mac.Select(b => b.ToString("X2")));
            Set("system/NAME", Sjis64(Name));
            Set("system/STATUS", "NORMAL");
            Set("system/MEASURING", "STOP");
            Set("system/INTERVAL", "1");
            Set("system/PASSWORD", "");
            Set("system/NET/SNMPTRAP", "127.0.0.1");
            Set("system/NET/DHCP", "OFF");
            Set("system/NET/IP", Address.ToString());
            Set("system/NET/NETMASK", "255.0.0.0");
            Set("system/NET/GATEWAY", "127.0.0.1");
            Set("system/NET/DNS", "127.0.0.1");
            Set("system/NET/HTTPPORT", "80");
            Set("system/NET/MAC", mac);
            Set("system/SMTP/SERVER", "127.0.0.1");
            Set("system/SMTP/PORT", "25");
            Set("system/SMTP/AUTH", "NONE");
            foreach (string s in new[] { "USER", "PASS", "MAIL1", "MAIL2", "MAIL3", "MAIL4", "MAIL5", "SENDER" })
                Set("system/SMTP/" + s, "");
            Set("system/NTP/CONFIG", "OFF");
            Set("system/NTP/SERVER", "127.0.0.1");
            Set("system/NTP/TIMEZONE", "78");   // (UTC+09:00) 大阪、札幌、東京 (RsSmaJoint_Time.cs:159)
            Set("system/IEEE1888/CONFIG", "OFF");
            Set("system/IEEE1888/HOST", "127.0.0.1:8080");
            Set("system/IEEE1888/PATH", "/storage/");
            Set("system/IEEE1888/PREFIX", "http://telterix.com/SmartMultiTap/" + Name + "/");
            for (int t = 0; t < TapMax; t++)
            {
                bool connected = t < Taps;
                string tap = "Tap/" + t + "/";
                Set(tap + "NAME", Sjis64("TapID" + (t + 1)));
                Set(tap + "STATUS", connected ? "CONNECTED" : "UNCONNECTED");
                Set(tap + "VERSION", connected ? "1.00" : "");
                Set(tap + "EMERGENCY", "DISABLE");
                Set(tap + "THRESHOLD/STATUS", connected ? "NORMAL" : "UNCONNECTED");
                for (int k = 1; k <= 30; k++)
                {
                    string th = tap + "THRESHOLD/" + k + "/";
                    Set(th + "CONFIG", "DISABLE");
                    Set(th + "MODE", "EST");
                    Set(th + "SWITCH", "0");
                    Set(th + "START", "00:00");
                    Set(th + "END", "00:00");
                    Set(th + "VALUE", "0");
                }
                for (int o = 1; o <= OutletMax; o++)
                {
                    string outlet = tap + "Outlet/" + o + "/";
                    Set(outlet + "NAME", Sjis64("コンセント" + o));
                    Set(outlet + "SWITCH", connected ? "ON" : "UNCONNECTED");
                    Set(outlet + "RETURN", connected ? "ON" : "UNCONNECTED");
                    Set(outlet + "TIMER/STATUS", "NORMAL");
                    for (int n = 1; n <= 10; n++) Set(outlet + "TIMER/" + n + "/CONFIG", "DELETE,OFF");
                }
            }
        }

        // The unit's clock, in whole seconds as a device states its times.
        public override DateTimeOffset Now()
        {
            DateTimeOffset now = DateTimeOffset.Now + clockOffset;
            return now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond));
        }

        static bool IsHistory(string id)
        {
            return id.EndsWith("/VOLTE") || id.EndsWith("/CURRENT") || id.EndsWith("/POWER") || id == Prefix + "system/LOG";
        }

        protected override void Write(string id, DateTimeOffset time, string value)
        {
            string rel = id.StartsWith(Prefix) ? id.Substring(Prefix.Length) : id;
            if (rel == "system/TIME")
            {
                // "yyyy-MM-ddTHH:mm:ss" with no offset: the unit's new local time.
                DateTime set = DateTime.Parse(value.Replace('T', ' '), CultureInfo.InvariantCulture);
                clockOffset = set - DateTime.Now;
                return;
            }
            Change(id, time, value);
            if (rel == "system/MEASURING")
            {
                if (value == "START") StartMeasuring();
                else if (value == "STOP") StopMeasuring();
            }
            else if (rel == "system/INTERVAL")
            {
                lock (energy) if (measureTimer != null) measureTimer.Change(IntervalMs(), IntervalMs());
            }
            else if (rel == "system/NET/SNMPTEST" && value == "RUN")
            {
                SendTestTrap();
            }
            else if (rel == "system/SMTP/Test" && value == "RUN")
            {
                Log("[INFO ] : SMTP : test mail.");
            }
        }

        protected override List<Sample> Read(XElement key)
        {
            if ((string)key.Attribute("id") == Prefix + "system/TIME")
            {
                DateTimeOffset now = Now();
                return new List<Sample> { new Sample(now, now.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture)) };
            }
            return base.Read(key);
        }

        // Stores a value and tells the subscribers of that point when its newest value changed.
        void Change(string id, DateTimeOffset time, string value)
        {
            if (!Store.Put(id, time, value, IsHistory(id))) return;
            Sample newest = Store.Newest(id);
            List<Subscription> due;
            lock (subscriptions)
            {
                subscriptions.RemoveAll(s => s.Expires < DateTimeOffset.Now);
                due = subscriptions.Where(s => s.PointId == id).ToList();
            }
            foreach (Subscription s in due) Notify(s, newest);
        }

        void Log(string line)
        {
            DateTimeOffset now = Now();
            Change(Prefix + "system/LOG", now, line);
            Upload(new[] { new KeyValuePair<string, Sample>("LOG", new Sample(now, line)) });
        }

        // ---- stream query (TRAP) ----

        protected override void Stream(XElement query)
        {
            string queryId = (string)query.Attribute("id");
            string ttl = (string)query.Attribute("ttl");
            string callback = (string)query.Attribute("callbackData");
            lock (subscriptions)
            {
                subscriptions.RemoveAll(s => s.QueryId == queryId);
                int seconds;
                if (!int.TryParse(ttl, out seconds) || seconds <= 0 || callback == null) return;
                foreach (XElement key in query.Elements(Gutp + "key"))
                {
                    string id = (string)key.Attribute("id");
                    if (id == null) continue;
                    subscriptions.Add(new Subscription { QueryId = queryId, PointId = id, Callback = callback,
                        Expires = DateTimeOffset.Now.AddSeconds(seconds) });
                }
            }
        }

        // The callback as RsSmaJoint_Trap's listener reads it: prefixes soapenv and ns2, no
        // whitespace between elements, the header holding the query id.
        void Notify(Subscription s, Sample value)
        {
            XElement query = new XElement(Gutp + "query", new XAttribute("id", s.QueryId), new XAttribute("type", "stream"),
                new XElement(Gutp + "key", new XAttribute("id", s.PointId), new XAttribute("attrName", "value"), new XAttribute("trap", "changed")));
            XElement point = new XElement(Gutp + "point", new XAttribute("id", s.PointId),
                new XElement(Gutp + "value", new XAttribute("time", Store.FormatTime(value.Time)), value.Value ?? ""));
            XNamespace soapenv = Soap;
            XElement env = new XElement(soapenv + "Envelope", new XAttribute(XNamespace.Xmlns + "soapenv", Soap.NamespaceName),
                new XElement(soapenv + "Body",
                    new XElement(Fiap + "dataRQ", new XAttribute(XNamespace.Xmlns + "ns2", Fiap.NamespaceName),
                        new XElement(Gutp + "transport", new XAttribute("xmlns", Gutp.NamespaceName),
                            new XElement(Gutp + "header", query),
                            new XElement(Gutp + "body", point)))));
            Post(s.Callback, env.ToString(SaveOptions.DisableFormatting), "http://soap.fiap.org/data");
        }

        // ---- measuring ----

        int IntervalMs()
        {
            int minutes;
            if (!int.TryParse(Store.Get(Prefix + "system/INTERVAL"), out minutes) || minutes < 1) minutes = 1;
            return minutes * 60000;
        }

        void StartMeasuring()
        {
            lock (energy)
            {
                if (measureTimer != null) return;
                Array.Clear(energy, 0, energy.Length);
                lastReading = Now();
                measureTimer = new Timer(_ => Measure(), null, IntervalMs(), IntervalMs());
            }
            Change(Prefix + "system/STATUS", Now(), "MEASURE");
            Log("[INFO ] : SYSTEM : measure start.");
            Measure();
        }

        void StopMeasuring()
        {
            lock (energy)
            {
                if (measureTimer == null) return;
                measureTimer.Dispose();
                measureTimer = null;
            }
            Change(Prefix + "system/STATUS", Now(), "NORMAL");
            Log("[INFO ] : SYSTEM : measure stop.");
        }

        // One reading of every outlet of the connected taps: VOLTE mV, CURRENT mA, POWER mWh (cumulative).
        void Measure()
        {
            var readings = new List<KeyValuePair<string, Sample>>();
            lock (energy)
            {
                if (measureTimer == null) return;
                DateTimeOffset now = Now();
                double hours = Math.Max(0, (now - lastReading).TotalHours);
                lastReading = now;
                for (int t = 0; t < Taps && t < TapMax; t++)
                {
                    for (int o = 1; o <= OutletMax; o++)
                    {
                        string rel = "Tap/" + t + "/Outlet/" + o + "/";
                        bool on = Store.Get(Prefix + rel + "SWITCH") == "ON";
                        int volt = 100000 + random.Next(-1500, 1500);
                        int current = on ? 50 * o + 20 * t + random.Next(0, 40) : 0;
                        int n = t * OutletMax + o - 1;
                        energy[n] += volt / 1000.0 * current / 1000.0 * hours * 1000.0;
                        readings.Add(new KeyValuePair<string, Sample>(rel + "VOLTE", new Sample(now, volt.ToString())));
                        readings.Add(new KeyValuePair<string, Sample>(rel + "CURRENT", new Sample(now, current.ToString())));
                        readings.Add(new KeyValuePair<string, Sample>(rel + "POWER", new Sample(now, ((uint)Math.Round(energy[n])).ToString())));
                    }
                }
            }
            foreach (var r in readings) Change(Prefix + r.Key, r.Value.Time, r.Value.Value);
            Upload(readings);
        }

        // ---- upload to the IEEE1888 storage ----

        void Upload(IEnumerable<KeyValuePair<string, Sample>> points)
        {
            if (Store.Get(Prefix + "system/IEEE1888/CONFIG") != "ON") return;
            string host = Store.Get(Prefix + "system/IEEE1888/HOST") ?? "";
            string path = Store.Get(Prefix + "system/IEEE1888/PATH") ?? "";
            string prefix = Store.Get(Prefix + "system/IEEE1888/PREFIX") ?? "";
            if (!host.StartsWith("127.")) return;   // loopback only
            PostData("http://" + host + path, points.Select(p => new KeyValuePair<string, Sample>(prefix + p.Key, p.Value)).ToList());
        }

        // ---- SNMP test trap ----

        void SendTestTrap()
        {
            IPAddress to;
            if (!IPAddress.TryParse(Store.Get(Prefix + "system/NET/SNMPTRAP") ?? "", out to)) return;
            if (to.AddressFamily != AddressFamily.InterNetwork || to.GetAddressBytes()[0] != 127) return;   // loopback only
            byte[] pdu = Snmp.TrapV1("public", new uint[] { 1, 3, 6, 1, 4, 1, 32473 }, Address.GetAddressBytes(), 6, 1,
                (uint)(Environment.TickCount & int.MaxValue) / 10);
            using (Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                s.Bind(new IPEndPoint(Address, 0));
                s.SendTo(pdu, new IPEndPoint(to, 162));
            }
            Log("[INFO ] : SYSTEM : snmp trap test.");
        }
    }
}
