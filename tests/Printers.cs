using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A temporary DEVICE_DIR with socat printers: a USB printer that sends back what it gets and
    /// an LPT1 printer that keeps what it printed in LPT1.out.
    /// </summary>
    public sealed class Printers : IDisposable
    {
        public const string UsbName = "usb#vid_0483&pid_5720#0001#{28d78fad-5a12-11d1-ae5b-0000f803a8c2}";
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "devices-" + Guid.NewGuid().ToString("N"));
        private readonly List<Process> socats = new List<Process>();

        public Printers()
        {
            Directory.CreateDirectory(Dir);
            Environment.SetEnvironmentVariable("DEVICE_DIR", Dir);
            Start("\"PTY,link=" + UsbPath + ",raw,echo=0\" EXEC:cat", UsbPath);
            Start("-u \"PTY,link=" + LptPath + ",raw,echo=0\" \"OPEN:" + LptPath + ".out,creat,append\"", LptPath);
        }

        public string UsbPath { get { return Path.Combine(Dir, UsbName); } }
        public string LptPath { get { return Path.Combine(Dir, "LPT1"); } }

        private void Start(string arguments, string link)
        {
            socats.Add(Process.Start(new ProcessStartInfo("socat", arguments) { UseShellExecute = false }));
            for (int i = 0; i < 100 && !File.Exists(link); i++) Thread.Sleep(50);
        }

        public void Dispose()
        {
            foreach (Process socat in socats) { socat.Kill(); socat.WaitForExit(); }
            Directory.Delete(Dir, true);
        }
    }

    /// <summary>
    /// DEVICE_DIR is shared by the whole process and the printers by every test, so the tests
    /// that use the printers run one at a time.
    /// </summary>
    [CollectionDefinition("Printers")]
    public class PrintersCollection : ICollectionFixture<Printers>
    {
    }
}
