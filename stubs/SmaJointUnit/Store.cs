// Stand-in for the SmaJoint unit (a device) / the IEEE1888 storage server, written from the program's callers.
// The point store: id -> (time, value) history, and the storage-query selection on it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace SmaJointUnit
{
    public class Sample
    {
        public DateTimeOffset Time;
        public string Value;
        public Sample(DateTimeOffset time, string value) { Time = time; Value = value; }
    }

    public class Store
    {
        readonly Dictionary<string, List<Sample>> points = new Dictionary<string, List<Sample>>();
        public readonly object Lock = new object();

        // Adds a value; with keepHistory false the point holds only its newest value (a setting).
        // Returns true when the point's newest value text changed.
        public bool Put(string id, DateTimeOffset time, string value, bool keepHistory)
        {
            lock (Lock)
            {
                List<Sample> list;
                if (!points.TryGetValue(id, out list)) { list = new List<Sample>(); points[id] = list; }
                string before = list.Count > 0 ? list[list.Count - 1].Value : null;
                bool hadAny = list.Count > 0;
                if (!keepHistory) list.Clear();
                int i = list.Count;
                while (i > 0 && list[i - 1].Time > time) i--;
                list.Insert(i, new Sample(time, value));
                string after = list[list.Count - 1].Value;
                return !hadAny || before != after || (keepHistory && i == list.Count - 1);
            }
        }

        public Sample Newest(string id)
        {
            lock (Lock)
            {
                List<Sample> list;
                if (points.TryGetValue(id, out list) && list.Count > 0) return list[list.Count - 1];
                return null;
            }
        }

        public string Get(string id)
        {
            Sample s = Newest(id);
            return s == null ? null : s.Value;
        }

        // The values of the key's id within gteq/lt/lteq on time, or only the earliest/latest.
        public List<Sample> Select(XElement key)
        {
            string id = (string)key.Attribute("id");
            List<Sample> result = new List<Sample>();
            if (id == null) return result;
            DateTimeOffset? gteq = ParseTime((string)key.Attribute("gteq"));
            DateTimeOffset? lt = ParseTime((string)key.Attribute("lt"));
            DateTimeOffset? lteq = ParseTime((string)key.Attribute("lteq"));
            lock (Lock)
            {
                List<Sample> list;
                if (points.TryGetValue(id, out list))
                {
                    foreach (Sample s in list)
                    {
                        if (gteq.HasValue && s.Time < gteq.Value) continue;
                        if (lt.HasValue && s.Time >= lt.Value) continue;
                        if (lteq.HasValue && s.Time > lteq.Value) continue;
                        result.Add(s);
                    }
                }
            }
            string select = (string)key.Attribute("select");
            if (result.Count > 1 && select == "maximum") result = new List<Sample> { result[result.Count - 1] };
            if (result.Count > 1 && select == "minimum") result = new List<Sample> { result[0] };
            return result;
        }

        // The program writes bounds both as "yyyy-MM-dd HH:mm:ss+09:00" and as ISO.
        public static DateTimeOffset? ParseTime(string text)
        {
            if (string.IsNullOrEmpty(text)) return null;
            return DateTimeOffset.Parse(text.Trim().Replace(' ', 'T'), System.Globalization.CultureInfo.InvariantCulture);
        }

        public static string FormatTime(DateTimeOffset t)
        {
            return t.ToString("yyyy-MM-dd'T'HH:mm:ss.fffffffzzz", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
