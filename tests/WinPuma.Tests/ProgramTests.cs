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
        static Process Start(string args = "")
        {
            var info = new ProcessStartInfo("mono", "WinPuma.exe " + args)
            {
                WorkingDirectory = NoName.ApplicationPath,
                UseShellExecute = false,
            };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(info);
        }

        [Fact]
        public void ASecondStartEndsWhileTheFirstRuns()
        {
            // a killed start leaves its lock file behind, unlocked
            string lockfile = Path.Combine(NoName.ApplicationPath, "WinPuma.lck");
            File.Delete(lockfile);
            using (Process first = Start())
            {
                try
                {
                    for (int i = 0; i < 600 && !File.Exists(lockfile); i++) System.Threading.Thread.Sleep(100);
                    using (Process second = Start())
                    {
                        Assert.True(second.WaitForExit(20000));
                        Assert.Equal(0, second.ExitCode);
                    }
                    Assert.False(first.HasExited);
                }
                finally
                {
                    if (!first.HasExited) first.Kill();
                    first.WaitForExit();
                }
            }
        }

        class Splash : ISplashBox
        {
            public void SetStatus(string text) { }
            public void ShowError(string text) { }
        }

        static string InitApp(string ini)
        {
            string cwd = Environment.CurrentDirectory;
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "WinPuma.ini"), ini);
            Environment.CurrentDirectory = dir;
            try
            {
                typeof(Program).GetMethod("initapp", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new Splash() });
                return null;
            }
            catch (TargetInvocationException e)
            {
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
            string ini = File.ReadAllText(Path.Combine(NoName.ApplicationPath, "WinPuma.ini"));

            Assert.Equal("未正确配置服务器!", InitApp(ini));
            Assert.Equal("服务器连接失败", InitApp(ini.Replace("Port=7295", "Port=1")));
        }

        [Fact]
        public void TheLicenceCheckFindsNoCompanyForThisMachine()
        {
            HttpConnection.ApplicationKey = "YOUR-APPLICATION-KEY";
            Program.zg = new HttpConnection();
            Program.zg.Open(NoName.ApplicationPath + "\\WinPuma.ini", "ServerConfig");

            string corpid = Program.GetCorpID(Jalmevik.base_function.GetLocalComputerName(), "127.0.0.1", Jalmevik.base_function.GetLocalMacList());

            Assert.Equal(1, Program.zg.IsCompleted);
            Assert.Equal(string.Empty, corpid);
        }
    }
}
