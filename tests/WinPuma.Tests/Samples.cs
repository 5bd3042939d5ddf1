using System.Diagnostics;
using System.IO;
using Jalmevik.Space;
using Xunit;

namespace WinPuma.Tests
{
    /// <summary>
    /// Loads the sample HQ, MIS and POS data afresh with the stand-in's loader (stubs/HQServer), as stubs/start.sh does.
    /// </summary>
    static class Samples
    {
        static readonly string Stubs = Path.GetFullPath(Path.Combine(NoName.ApplicationPath, "../../../../../stubs/HQServer/bin/out"));

        static void Stub(string args)
        {
            var info = new ProcessStartInfo("mono", "HQServer.exe " + args) { WorkingDirectory = Stubs, UseShellExecute = false };
            using (var p = Process.Start(info)) { p.WaitForExit(); Assert.Equal(0, p.ExitCode); }
        }

        public static void Load()
        {
            Stub("load WinPuma.ini");
            Stub("pos WinPuma.ini 127.0.0.2 010101");
            Stub("pos WinPuma.ini 127.0.0.3 010102");
        }
    }
}
