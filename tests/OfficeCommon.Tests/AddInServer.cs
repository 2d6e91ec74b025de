/*
 * Runs the built stubs/AddInServer as a child dotnet process on a free loopback port, and gives
 * tests its URL, its captured output and a logged-in client. The constructor blocks until the root
 * page answers, and Dispose kills the process.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;

namespace OfficeCommon.Tests
{
    // Starts stubs/AddInServer on 127.0.0.1 at a free port with its seed data; one per test class.
    public sealed class AddInServer : IDisposable
    {
        public readonly string Url;
        public readonly StringBuilder Output = new StringBuilder();
        readonly Process proc;

        public static string Built(string key)
        {
            // Reads build-time values, such as the path of a built program, from AssemblyMetadata
            // attributes on the test assembly. First throws when the key is missing.
            return typeof(AddInServer).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == key).Value;
        }

        public static readonly string SeedData = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Built("AddInServer")), "data.json");

        public AddInServer() : this("")
        {
        }

        internal AddInServer(string args)
        {
            // Port 0 lets the system pick a free port, which is read and then released so the
            // server process can bind it.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port + "/";
            l.Stop();
            proc = Process.Start(new ProcessStartInfo("dotnet", "\"" + Built("AddInServer") + "\" --urls " + Url + " " + args) { UseShellExecute = false, RedirectStandardOutput = true });
            proc.OutputDataReceived += (s, e) => { lock (Output) Output.AppendLine(e.Data); };
            proc.BeginOutputReadLine();
            // Polls the root URL up to 200 times, 100 ms apart, so it waits about 20 seconds
            // before giving up.
            for (var i = 0; i < 200; i++)
            {
                try
                {
                    using (var wc = new WebClient())
                        wc.DownloadString(Url);
                    return;
                }
                catch (WebException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new ApplicationException("AddInServer did not start at " + Url);
        }

        public WebSpisClient Client(string pwd = "heslo")
        {
            return new WebSpisClient(Url, "novak", PwdHash.Get(pwd), null);
        }

        public void Dispose()
        {
            proc.Kill();
            proc.WaitForExit();
        }
    }
}
