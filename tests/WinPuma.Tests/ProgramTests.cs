/*
 * Starts WinPuma.exe as separate mono processes, and also calls Program's start-up code
 * in-process. Start launches the executable from a chosen directory with MONO_IOMAP=all. The
 * process tests check the single-instance lock file and a three-start update cycle fed from an
 * update source folder. InitApp runs the private initapp by reflection in a scratch directory
 * holding a given ini, and returns the message of the exception it throws, or null. The last test
 * checks that the licence lookup finds no company for this machine.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Jalmevik.FWS;
using Jalmevik.Forest.WinPuma;
using Jalmevik.Space;
using Xunit;

namespace WinPuma.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// dir defaults to the test output folder, which holds WinPuma.exe and WinPuma.ini.
        /// </summary>
        static Process Start(string args = "", string dir = null)
        {
            var info = new ProcessStartInfo("mono", "WinPuma.exe " + args)
            {
                WorkingDirectory = dir ?? AppInfo.ApplicationPath,
                UseShellExecute = false,
            };
            // MONO_IOMAP=all lets mono resolve paths written with backslashes or in another case
            // on a case-sensitive file system.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(info);
        }

        [Fact]
        public void ASecondStartEndsWhileTheFirstRuns()
        {
            // a killed start leaves its lock file behind, unlocked
            string lockfile = Path.Combine(AppInfo.ApplicationPath, "WinPuma.lck");
            // The lock file is deleted first, so the wait below sees the file this run creates and
            // not a leftover.
            File.Delete(lockfile);
            using (Process first = Start())
            {
                try
                {
                    // This waits up to 600 × 100 ms = 60 s for the first instance to create its
                    // lock file, then carries on either way.
                    for (int i = 0; i < 600 && !File.Exists(lockfile); i++) System.Threading.Thread.Sleep(100);
                    using (Process second = Start())
                    {
                        // The second instance must end on its own within 20 s with exit code 0,
                        // while the first keeps running.
                        Assert.True(second.WaitForExit(20000));
                        Assert.Equal(0, second.ExitCode);
                    }
                    Assert.False(first.HasExited);
                }
                finally
                {
                    // Kill is called only on a running process, since Kill on an exited one
                    // throws. WaitForExit makes sure the process is gone before the using disposes
                    // it.
                    if (!first.HasExited) first.Kill();
                    first.WaitForExit();
                }
            }
        }

        [Fact]
        public void AnUpdatePackageIsFetchedByOneStartInstalledByTheNextAndNotAgain()
        {
            // A private copy of the application, so installing the update replaces files there and
            // not in the shared output folder.
            string app = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string source = app + "_source";
            Directory.CreateDirectory(app);
            Directory.CreateDirectory(source);
            foreach (string file in Directory.GetFiles(AppInfo.ApplicationPath))
                File.Copy(file, Path.Combine(app, Path.GetFileName(file)));
            // This adds UpdatePath under [Main], pointing at the source folder, and keeps the rest
            // of the ini as it was.
            File.WriteAllText(Path.Combine(app, "WinPuma.ini"), File.ReadAllText(Path.Combine(app, "WinPuma.ini")).Replace("[Main]", "[Main]\r\nUpdatePath=" + source));
            using (var zip = System.IO.Compression.ZipFile.Open(Path.Combine(source, "WinPuma.zip"), System.IO.Compression.ZipArchiveMode.Create))
            {
                System.IO.Compression.ZipFileExtensions.CreateEntryFromFile(zip, Path.Combine(app, "WinPuma.exe"), "WinPuma.exe");
                // The ini goes into the package as readme.txt, a file the app folder lacks. Its
                // appearance later shows that the package was unpacked.
                System.IO.Compression.ZipFileExtensions.CreateEntryFromFile(zip, Path.Combine(app, "WinPuma.ini"), "readme.txt");
            }
            // package is where a fetched update is expected to be stored, and readme is the marker
            // an install leaves.
            string package = Path.Combine(app, "update", "WinPuma.zip"), readme = Path.Combine(app, "readme.txt"), logs = Path.Combine(app, "logs");
            // each start runs on to initapp (which makes logs) and the licence dialog; it is ended there
            Action<Process> toInitapp = start =>
            {
                // The logs folder appearing shows that the start reached initapp. The wait is up
                // to 60 s.
                for (int i = 0; i < 600 && !Directory.Exists(logs); i++) System.Threading.Thread.Sleep(100);
                Assert.True(Directory.Exists(logs));
                if (!start.HasExited) start.Kill();
                start.WaitForExit();
                // pkill -f matches the pattern against whole command lines, so it catches any
                // process whose command line holds this copy's path.
                Process.Start("pkill", "-f " + app).WaitForExit();   // a start that the update started again
                // The folder is removed so the next start's wait sees a newly made one.
                Directory.Delete(logs, true);
            };
            try
            {
                toInitapp(Start("", app));
                // The first start only fetches the package into update and does not install it, so
                // readme.txt is still absent.
                Assert.True(File.Exists(package));
                Assert.False(File.Exists(readme));

                // The second start installs: readme.txt appears, the old executable is kept as
                // WinPuma.exe.old, and the fetched package is removed.
                toInitapp(Start("", app));   // installs, then starts again
                Assert.True(File.Exists(readme));
                Assert.True(File.Exists(Path.Combine(app, "WinPuma.exe.old")));
                Assert.False(File.Exists(package));

                // The package is still in source. Deleting readme.txt first makes any second
                // install visible, and neither file may come back.
                File.Delete(readme);
                toInitapp(Start("", app));
                Assert.False(File.Exists(package));
                Assert.False(File.Exists(readme));
            }
            finally
            {
                // Any straggler started from the copy is ended before its folder is deleted.
                Process.Start("pkill", "-f " + app).WaitForExit();
                Directory.Delete(app, true);
                Directory.Delete(source, true);
            }
        }

        /// <summary>
        /// A splash with no window, so initapp can report status and errors without showing
        /// anything.
        /// </summary>
        class Splash : ISplashBox
        {
            public void SetStatus(string text) { }
            public void ShowError(string text) { }
        }

        static string InitApp(string ini)
        {
            // The ini is put in a fresh directory that is made current for the call. finally
            // restores the old directory and deletes the scratch one even when initapp throws.
            string cwd = Environment.CurrentDirectory;
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "WinPuma.ini"), ini);
            Environment.CurrentDirectory = dir;
            try
            {
                // initapp is private and static, hence reflection. An exception it throws arrives
                // wrapped in TargetInvocationException.
                typeof(Program).GetMethod("initapp", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new Splash() });
                return null;
            }
            catch (TargetInvocationException e)
            {
                // The inner exception's message is what the assertions compare.
                return e.InnerException.Message;
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void StartUpStopsAtTheLicenceCheckOrAtAnUnreachableServer()
        {
            string ini = File.ReadAllText(Path.Combine(AppInfo.ApplicationPath, "WinPuma.ini"));

            Assert.Equal("未正确配置服务器!", InitApp(ini));
            // Changing Port=7295 to Port=1 makes the server unreachable, so start-up stops with
            // the connection-failure message instead of the first one.
            Assert.Equal("服务器连接失败", InitApp(ini.Replace("Port=7295", "Port=1")));
        }

        [Fact]
        public void TheLicenceCheckFindsNoCompanyForThisMachine()
        {
            HttpConnection.ApplicationKey = "YOUR-APPLICATION-KEY";
            Program.zg = new HttpConnection();
            // This opens the HQ connection as Samples.Hq does, but without choosing a database.
            Program.zg.Open(AppInfo.ApplicationPath + "\\WinPuma.ini", "ServerConfig");

            // The lookup is asked with this machine's name, the loopback address and the local MAC
            // list.
            string corpid = Program.GetCorpID(Jalmevik.base_function.GetLocalComputerName(), "127.0.0.1", Jalmevik.base_function.GetLocalMacList());

            // IsCompleted 1 shows the lookup itself succeeded, so the empty corpid means no match
            // rather than an error.
            Assert.Equal(1, Program.zg.IsCompleted);
            Assert.Equal(string.Empty, corpid);
        }
    }
}
