using System;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using Microsoft.Win32;
using SmartMultiTap.IEEE1888;
using Xunit;

namespace SmartMultiTap.Tests
{
    /// <summary>
    /// The SmaJoint unit stand-in (stubs/SmaJointUnit), started once for all tests: two units and
    /// a storage on loopback addresses of their own.
    /// </summary>
    public sealed class Units : IDisposable
    {
        public const string Unit1 = "SmaJoint-a0-00-12", Unit1Address = "127.0.0.12";
        public const string Unit2 = "SmaJoint-a0-00-13", Unit2Address = "127.0.0.13";
        public const string Storage = "127.0.0.11:8080";
        readonly Process process;

        public Units()
        {
            string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));
            ProcessStartInfo start = new ProcessStartInfo("mono",
                "stubs/SmaJointUnit/bin/Debug/net48/SmaJointUnit.exe"
                + " --unit " + Unit1Address + ",00-C0-D0-A0-00-12,4"
                + " --unit " + Unit2Address + ",00-C0-D0-A0-00-13,2"
                + " --storage " + Storage + "/storage/");
            start.WorkingDirectory = root;
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            process = Process.Start(start);
            // Waits for three lines of output, one per endpoint passed above. A null line means
            // the process closed its output first, so the fixture fails instead of letting tests
            // run against nothing.
            for (int listening = 0; listening < 3; listening++)
            {
                if (process.StandardOutput.ReadLine() == null)
                    throw new InvalidOperationException("the unit stand-in did not start");
            }
        }

        /// <summary>Registers the units as 操作 → SmaJointの追加/削除 leaves them.</summary>
        public static void Register(params string[] names)
        {
            RegistryKey key = Registry.CurrentUser.CreateSubKey(RsMain.RegPath);
            for (int i = 0; i < names.Length; i++)
            {
                key.SetValue("SmartJoint" + (i + 1), names[i]);
                // Any name other than Unit1 gets Unit2's address.
                key.SetValue(names[i], names[i] == Unit1 ? Unit1Address : Unit2Address);
            }
            key.SetValue("RsSmaJointCount", names.Length.ToString());
            key.Close();
        }

        public const string Prefix = "http://telterix.com/SmartMultiTap/SmaJoint/";

        static FIAPServiceSoapClient Client(string address)
        {
            FIAPServiceSoapClient client = new FIAPServiceSoapClient();
            // Each unit answers on port 80 of its own loopback address.
            client.Endpoint.Address = new EndpointAddress("http://" + address + ":80/services/SmaJoint/");
            return client;
        }

        /// <summary>The newest value of a unit's point, read over FIAP as the panes read it.</summary>
        public static string Read(string address, string id)
        {
            transport t = new transport();
            t.header = new header();
            t.header.query = new query();
            t.header.query.id = Guid.NewGuid().ToString();
            // A storage query that selects the maximum by time asks for the newest value only.
            t.header.query.type = queryType.storage;
            t.header.query.key = new[] { new key() };
            t.header.query.key[0].id = Prefix + id;
            t.header.query.key[0].attrName = attrNameType.time;
            t.header.query.key[0].select = selectType.maximum;
            t.header.query.key[0].selectSpecified = true;
            Client(address).query(ref t);
            value[] values = t.body.point[0].value;
            // Takes the last returned value, or null when the point has none. Only the first point
            // of the reply is read.
            return values == null || values.Length == 0 ? null : values[values.Length - 1].Value;
        }

        /// <summary>Writes one value of a unit's point over FIAP.</summary>
        public static void Write(string address, string id, string text, DateTime time)
        {
            transport t = new transport();
            t.body = new body();
            t.body.point = new[] { new point() };
            t.body.point[0].id = Prefix + id;
            t.body.point[0].value = new[] { new value() };
            t.body.point[0].value[0].time = time;
            t.body.point[0].value[0].timeSpecified = true;
            t.body.point[0].value[0].Value = text;
            Client(address).data(ref t);
        }

        /// <summary>Writes one value of a point (its full id) to the storage over FIAP, as a unit uploads it.</summary>
        public static void WriteStorage(string id, string text, DateTime time)
        {
            transport t = new transport();
            t.body = new body();
            t.body.point = new[] { new point() };
            // Unlike Write, the id is used as given, with no Prefix added.
            t.body.point[0].id = id;
            t.body.point[0].value = new[] { new value() };
            t.body.point[0].value[0].time = time;
            t.body.point[0].value[0].timeSpecified = true;
            t.body.point[0].value[0].Value = text;
            FIAPServiceSoapClient client = new FIAPServiceSoapClient();
            client.Endpoint.Address = new EndpointAddress("http://" + Storage + "/storage/");
            client.data(ref t);
        }

        public void Dispose()
        {
            process.Kill();
            // Waits so the process has really ended before Dispose returns.
            process.WaitForExit();
        }
    }

    /// <summary>
    /// Test classes marked [Collection("program")] share one Units instance, and xUnit does not run
    /// them in parallel with each other.
    /// </summary>
    [CollectionDefinition("program")]
    public class ProgramCollection : ICollectionFixture<Units>
    {
    }
}
