// Stand-in for the SmaJoint unit (a device) / the IEEE1888 storage server, written from the program's callers.
// A BER-encoded SNMPv1 Trap-PDU (RFC 1157), for system/NET/SNMPTEST.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SmaJointUnit
{
    public static class Snmp
    {
        static byte[] Tlv(byte tag, byte[] content)
        {
            List<byte> b = new List<byte> { tag };
            int n = content.Length;
            if (n < 0x80) b.Add((byte)n);
            else if (n < 0x100) { b.Add(0x81); b.Add((byte)n); }
            else { b.Add(0x82); b.Add((byte)(n >> 8)); b.Add((byte)n); }
            b.AddRange(content);
            return b.ToArray();
        }

        static byte[] Unsigned(byte tag, uint v)
        {
            List<byte> b = new List<byte>();
            do { b.Insert(0, (byte)v); v >>= 8; } while (v != 0);
            if ((b[0] & 0x80) != 0) b.Insert(0, 0);
            return Tlv(tag, b.ToArray());
        }

        static byte[] Oid(uint[] oid)
        {
            List<byte> b = new List<byte> { (byte)(oid[0] * 40 + oid[1]) };
            for (int i = 2; i < oid.Length; i++)
            {
                uint v = oid[i];
                List<byte> sub = new List<byte> { (byte)(v & 0x7f) };
                for (v >>= 7; v != 0; v >>= 7) sub.Insert(0, (byte)(0x80 | (v & 0x7f)));
                b.AddRange(sub);
            }
            return Tlv(0x06, b.ToArray());
        }

        public static byte[] TrapV1(string community, uint[] enterprise, byte[] agent, int generic, int specific, uint ticks)
        {
            // The variable-bindings list is always sent empty here. RFC 1157 allows this, while a
            // real agent's trap may carry bindings.
            byte[] pdu = Tlv(0xa4, new[] {
                Oid(enterprise),
                Tlv(0x40, agent),                 // IpAddress
                Unsigned(0x02, (uint)generic),
                Unsigned(0x02, (uint)specific),
                Unsigned(0x43, ticks),            // TimeTicks
                Tlv(0x30, new byte[0]),           // variable-bindings
            }.SelectMany(x => x).ToArray());
            return Tlv(0x30, new[] {
                Unsigned(0x02, 0),                // version-1
                Tlv(0x04, System.Text.Encoding.ASCII.GetBytes(community)),
                pdu,
            }.SelectMany(x => x).ToArray());
        }
    }
}
