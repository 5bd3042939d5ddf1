using Jalmevik.FWS;
using Jalmevik.Forest.WinPuma;
using Jalmevik.Space;
using Xunit;

namespace WinPuma.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void ASecondLockFailsWhileTheFirstIsHeld()
        {
            var first = new g.xlocker();
            var second = new g.xlocker();

            Assert.True(first.@lock);
            Assert.False(second.@lock);
            System.GC.KeepAlive(first);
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
