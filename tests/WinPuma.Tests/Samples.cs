using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Jalmevik.FWS;
using Jalmevik.Space;
using Xunit;

namespace WinPuma.Tests
{
    /// <summary>
    /// The sample HQ, MIS and POS data that stubs/start.sh loads, and what the tests share to reach them.
    /// </summary>
    static class Samples
    {
        static readonly string Stubs = Path.GetFullPath(Path.Combine(AppInfo.ApplicationPath, "../../../../../stubs/HQServer/bin/out"));

        static void Stub(string args)
        {
            var info = new ProcessStartInfo("mono", "HQServer.exe " + args) { WorkingDirectory = Stubs, UseShellExecute = false };
            // a non-zero exit fails the test at once, so no test goes on against a half-loaded
            // sample
            using (var p = Process.Start(info)) { p.WaitForExit(); Assert.Equal(0, p.ExitCode); }
        }

        /// <summary>
        /// The sample company's database on the HQ stand-in, as WinPuma.ini [ServerConfig] names it.
        /// </summary>
        public static HttpConnection Hq()
        {
            // ApplicationKey is static, so it is set before every connection made here
            HttpConnection.ApplicationKey = "YOUR-APPLICATION-KEY";
            var zg = new HttpConnection();
            zg.Open(AppInfo.ApplicationPath + "\\WinPuma.ini", "ServerConfig");
            zg.Database = "db502276";
            return zg;
        }

        /// <summary>
        /// Runs the window's messages until done() or the time is up.
        /// </summary>
        public static void Until(Func<bool> done, int seconds = 30)
        {
            var watch = Stopwatch.StartNew();
            // stops at whichever comes first; running out of time returns quietly, so the caller
            // asserts on the outcome itself
            while (!done() && watch.Elapsed.TotalSeconds < seconds)
            {
                Application.DoEvents();
                // a 50 ms pause between rounds keeps the loop from spinning: 30 seconds allows
                // about 600 rounds
                System.Threading.Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Loads the sample data afresh with the stand-in's loader (stubs/HQServer).
        /// </summary>
        public static void Load()
        {
            // the full load first, then one pos call for each till, 010101 and 010102
            Stub("load WinPuma.ini");
            Stub("pos WinPuma.ini 127.0.0.2 010101");
            Stub("pos WinPuma.ini 127.0.0.3 010102");
        }
    }
}
