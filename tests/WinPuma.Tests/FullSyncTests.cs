/*
 * Drives the complete sync through w_main. Open resets every database, fills the static Program
 * state that the window and PosPuma read, initialises the local Puma database and shows the window
 * with its timers halted. Sync then fires one timer beat and waits for it to finish. The tests
 * check what lands in Puma, on each POS and at HQ after one or more beats.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Jalmevik;
using Jalmevik.Data;
using Jalmevik.FWS;
using Jalmevik.Forest.WinPuma;
using Jalmevik.Space;
using Xunit;
using Xunit.Abstractions;

namespace WinPuma.Tests
{
    /// <summary>
    /// The full sync (PosPuma.StartTraffic) as the main window's TimerHandler runs it, with the HQ stand-in,
    /// the local Puma database and the two POS terminals that stubs/start.sh starts; each test loads them afresh.
    /// </summary>
    public class FullSyncTests : IDisposable
    {
        readonly ITestOutputHelper output;
        public FullSyncTests(ITestOutputHelper output) { this.output = output; }

        public static SQLDbConnection Pos(string address)
        {
            // Connects straight to a terminal's maxpos on port 3306 with the [POS] login, so
            // Program.opt must already be set, as Open does.
            var pos = new SQLDbConnection { ServerName = address, ServerPort = "3306", Logid = Program.opt.GetString("POS", "Logid"), LogPass = Program.opt.GetString("POS", "LogPass"), Database = "maxpos" };
            pos.Open();
            return pos;
        }


        // the other tests read the samples as stubs/start.sh leaves them
        public void Dispose()
        {
            // xUnit disposes each test's instance after the test runs, so this reload follows
            // every test in the class.
            Samples.Load();
        }

        w_main Open()
        {
            Samples.Load();
            // The local puma database starts empty, so each test sees a complete first copy from
            // HQ.
            using (var admin = TestDb.Connect("")) admin.Execute("drop database if exists puma; create database puma;");

            Program.opt = new OptionCarry(AppInfo.ApplicationPath + "\\WinPuma.ini");
            Program.CorpID = "502276";
            Program.ShopCode = "0101";
            Program.MisType = "jalmevik";
            Program.TimerSencond = 3600;
            Program.zg = Samples.Hq();
            Program.zg.Connect();
            Program.sqlca = new SQLDbConnection();
            Program.sqlca.Open(AppInfo.ApplicationPath + "\\WinPuma.ini", "Main");
            Program.SYS.corpid = Program.CorpID;
            Program.SYS.organ = Program.ShopCode;
            // The shop's name comes from HQ's sys_organ row for 0101, over the zg connection
            // opened just above.
            Program.SYS.name = Program.zg.GetString("select name from sys_organ where code='0101'");

            // the shop's database as `WinPuma recover` initialises it
            string error = string.Empty;
            // DatabaseInit must return 0 here; any failure text would come back through error.
            Assert.Equal(0, new PumaExchange().DatabaseInit(Program.sqlca, "PUMA", ref error));

            var window = new w_main();
            window.Show();
            // A due time and period of -1 stop both timers, so no run starts by itself and only
            // Sync drives the work.
            window.timer.Change(-1, -1);
            window._timer.Change(-1, -1);
            // Puma is set some time after Show, so Open waits for it before handing the window
            // back.
            Samples.Until(() => window.Puma != null);
            return window;
        }


        // one beat of the main window's sync timer
        PosPuma Sync(w_main window)
        {
            // Calls the timer's handler directly, as one beat would, then halts the timer again so
            // no second beat overlaps the wait.
            window.TimerHandler(null);
            window.timer.Change(-1, -1);
            // Waits up to 240 for the run to end, then writes every POS log line to the test
            // output so a failure can be traced.
            Samples.Until(() => !window.Puma.IsWorking, 240);
            foreach (PosBase item in window.PosListBox.Items)
                foreach (var log in item.Logs) output.WriteLine(item.Name + " " + log.message + " " + item.StatusInfo);
            return window.Puma;
        }

        [Fact]
        public void OneSyncBringsGoodsToPumaAndEachPosAndTheSalesToHQ()
        {
            var window = Open();
            try
            {
                Assert.Equal(WorkStatus.OK, Sync(window).Status);     // HQ -> Puma, with the shop's poslist
                Assert.Equal(WorkStatus.OK, Sync(window).Status);     // and now each POS
                string goods = "select code,name,price from commodity order by code";
                // GetSQLResult joins columns with tabs and rows with CRLF.
                Assert.Equal("000001\t矿泉水\t1.50\r\n000002\t方便面\t12.50\r\n000003\t洗衣粉\t15.80", Program.sqlca.GetSQLResult(goods));
                foreach (string address in new[] { "127.0.0.2", "127.0.0.3" })
                    using (var pos = Pos(address))
                    {
                        // Each terminal must hold exactly Puma's goods and two cashiers, with
                        // empty sell_waste_day and sys_lock tables.
                        Assert.Equal(Program.sqlca.GetSQLResult(goods), pos.GetSQLResult(goods));
                        Assert.Equal("2", pos.GetString("select count(*) from receiver"));
                        Assert.Equal("0", pos.GetString("select count(*) from sell_waste_day"));
                        Assert.Equal("0", pos.GetString("select count(*) from sys_lock"));
                    }
                using (var zg = Samples.Hq())
                {
                    // HQ receives two sales records from each terminal, keyed by POS id.
                    Assert.Equal("010101-sw-1,010101-sw-2,010102-sw-1,010102-sw-2", zg.GetString("select group_concat(kd order by kd) from sell_waste_day"));
                    Assert.Equal("2", zg.GetString("select count(*) from account_integral"));
                    // one row for each item of the list in each run: PUMA, then PUMA and the two POS
                    Assert.Equal("PUMA,PUMA,010101,010102", zg.GetString("select group_concat(oprname order by nd) from operator_log"));
                }
            }
            finally
            {
                window.Close();
            }
        }
    

        [Fact]
        public void ASecondSyncMovesOnlyWhatChanged()
        {
            var window = Open();
            try
            {
                using (var zg = Samples.Hq())
                    Assert.True(zg.ExecuteSQLTransaction("update commodity set moditime=now()-interval 1 day;update sell_data set moditime=now()-interval 1 day;update comm_barcode set moditime=now()-interval 1 day;"));
                Sync(window);
                // Two beats reach every POS; the commodity and barcode snapshots taken next are
                // the baseline.
                Assert.Equal(WorkStatus.OK, Sync(window).Status);
                string copied = "select group_concat(code,' ',moditime order by code) from commodity";
                string before = Program.sqlca.GetString(copied);
                string barcodes = Program.sqlca.GetString("select group_concat(barcode,' ',moditime) from comm_barcode");

                using (var zg = Samples.Hq())
                    Assert.True(zg.ExecuteSQLTransaction("update sell_data set price=1.60 where code='000001';"));
                // Waits over a second, so the next beat starts in a later second than the update.
                System.Threading.Thread.Sleep(1100);
                Assert.Equal(WorkStatus.OK, Sync(window).Status);

                using (var pos = Pos("127.0.0.2"))
                    Assert.Equal("1.60", pos.GetString("select price from commodity where code='000001'"));
                string after = Program.sqlca.GetString(copied);
                // Only 000001, first in code order, gets a new moditime; the other goods and every
                // barcode keep theirs, so unchanged rows were not copied again.
                Assert.NotEqual(before.Split(',')[0], after.Split(',')[0]);
                Assert.Equal(before.Split(',').Skip(1), after.Split(',').Skip(1));
                Assert.Equal(barcodes, Program.sqlca.GetString("select group_concat(barcode,' ',moditime) from comm_barcode"));
            }
            finally
            {
                window.Close();
            }
        }

        [Fact]
        public void APosWhoseDatabaseIsDownIsMarkedAndTheOtherStillSyncs()
        {
            var window = Open();
            try
            {
                // 010102 answers ping at 127.0.0.4, where no database runs
                using (var zg = Samples.Hq())
                    Assert.True(zg.ExecuteSQLTransaction("update poslist set ipaddress='127.0.0.4' where posid='010102';"));
                Sync(window);
                // The run as a whole still ends OK, while only the unreachable terminal is marked
                // Error, with the reason in its log and status text.
                Assert.Equal(WorkStatus.OK, Sync(window).Status);

                var down = window.PosListBox.Items.Cast<PosBase>().Single(pos => pos.Name == "010102");
                Assert.Equal(WorkStatus.Error, down.Status);
                Assert.Contains(down.Logs, log => log.message.StartsWith("执行错误: 无法连接POS数据库"));
                Assert.StartsWith("无法连接POS数据库", down.StatusInfo);
                var up = window.PosListBox.Items.Cast<PosBase>().Single(pos => pos.Name == "010101");
                Assert.Equal(WorkStatus.OK, up.Status);
                using (var pos = Pos("127.0.0.2"))
                    Assert.Equal("3", pos.GetString("select count(*) from commodity"));
            }
            finally
            {
                window.Close();
            }
        }
    }
}
