/*
 * Drives the WinPuma windows and PumaExchange against local TestDb databases and the sample HQ.
 * AfterLicenceCheck fills Program's static fields: options, company and shop codes, HQ connection,
 * local Puma connection and SYS profile. The tests call it before creating w_main or calling
 * GetPosUpdateSQL. The window test loads the shop's poslist, waits for the POS list box to fill,
 * then stops a background work. The other tests cover DatabaseInit re-creating a table, an update
 * script overwriting existing POS rows, and the SQL window showing rows or an error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using g;
using Jalmevik;
using Jalmevik.FWS;
using Jalmevik.Forest;
using Jalmevik.Forest.WinPuma;
using Jalmevik.Space;
using Xunit;

namespace WinPuma.Tests
{
    /// <summary>
    /// The main window and the recover/dump dialogs, with Program's state set as initapp sets it after the licence check.
    /// </summary>
    public class MainWindowTests
    {

        /// <summary>
        /// These fields are static and process-wide, so each test that calls this overwrites the
        /// values left by the previous one.
        /// </summary>
        static void AfterLicenceCheck(TestDb puma)
        {
            Program.opt = new OptionCarry(AppInfo.ApplicationPath + "\\WinPuma.ini");
            Program.CorpID = "502276";
            Program.ShopCode = "0101";
            Program.MisType = "jalmevik";
            Program.zg = Samples.Hq();
            Program.sqlca = puma.Conn;
            Program.SYS.corpid = Program.CorpID;
            Program.SYS.organ = Program.ShopCode;
            // The shop name is read from the HQ's sys_organ row for 0101, so the window title
            // depends on the HQ sample data.
            Program.SYS.name = Program.zg.GetString("select name from sys_organ where code='0101'");
        }


        [Fact]
        public void TheMainWindowShowsPumaFirstAndOneItemPerPos()
        {
            using (var puma = new TestDb("window"))
            {
                // the shop's poslist as Mis2Puma downloads it
                puma.Conn.Execute(new ExData_Function().TBCreateSQL("poslist"));
                // The temp file's path serves only as the name prefix for the generated insert
                // files. 100 is the size argument.
                var files = Samples.Hq().SQLBuildMariaDBInsertFile("select * from poslist", "", System.IO.Path.GetTempFileName(), "replace", 100);
                foreach (string file in files) Assert.True(puma.Conn.ExecuteSQLTransaction(Jalmevik.base_function.ReadAllFormatText(file)));
                AfterLicenceCheck(puma);

                var window = new w_main();
                window.Show();
                // -1 for both due time and period is Timeout.Infinite, so the window's periodic
                // full sync never fires during this test.
                window.timer.Change(-1, -1);   // the full sync is another test's
                // Until pumps window messages so the list box can fill. Three items means the Puma
                // entry plus the two POS rows from poslist.
                Samples.Until(() => window.PosListBox.Items.Count == 3, 30);

                var items = window.PosListBox.Items.Cast<PosBase>().ToList();
                Assert.IsType<PosPuma>(items[0]);
                // Skip(1) drops the Puma entry, leaving the POS names in poslist order.
                Assert.Equal(new[] { "010101", "010102" }, items.Skip(1).Select(pos => pos.Name));
                Assert.EndsWith(" -- [0101]示例一店", window.Text);
                Assert.Contains(window.LogBox.Items.Cast<string>(), line => line.EndsWith("PUMA准备就绪。"));

                // a stopped work ends as aborted
                var work = new PosBase("TEST", window.PosListBox);
                // The work body sleeps 30 s, far longer than the test waits, so it can only end
                // through Stop.
                work.Start(state => System.Threading.Thread.Sleep(30000), null);
                // Half a second lets the work actually start before it is stopped.
                System.Threading.Thread.Sleep(500);
                work.Stop();
                // This waits up to 10 s for a log line and progress 100, the state an ended work
                // reaches, before reading Status.
                Samples.Until(() => work.Logs.Count > 0 && work.WorkingProgressValue == 100, 10);
                Assert.Equal(WorkStatus.Aborted, work.Status);
                window.Close();
            }
        }

        [Fact]
        public void DatabaseInitRecreatesADroppedPumaTable()
        {
            using (var puma = new TestDb("init"))
            {
                var exchange = new PumaExchange();
                string error = string.Empty;
                // DatabaseInit returns 0 on success. This first call creates the Puma tables.
                Assert.Equal(0, exchange.DatabaseInit(puma.Conn, "PUMA", ref error));
                puma.Conn.Execute("drop table commodity");

                // The second call must notice that commodity is missing, create it again, and
                // leave error empty.
                Assert.Equal(0, exchange.DatabaseInit(puma.Conn, "PUMA", ref error));
                Assert.True(puma.Conn.ExistsTable("commodity"));
                Assert.Equal(string.Empty, error);
            }

            // the dialog lets its Puma connection go when it closes
            var form = new w_recover();
            form.Show();
            // The two IsConnected checks bracket the dialog's lifetime: connected while shown,
            // disconnected after Close.
            Assert.True(form.sqlca.IsConnected);
            form.Close();
            Assert.False(form.sqlca.IsConnected);
        }

        [Fact]
        public void GetPosUpdateSQLLeavesPumasRowsOnThePos()
        {
            using (var puma = new TestDb("pumarows"))
            using (var pos = new TestDb("posrows"))
            {
                var ex = new ExData_Function();
                puma.Conn.Execute(ex.TBCreateSQL("code_list"));
                pos.Conn.Execute(ex.TBCreateSQL("code_list"));
                // code_list's key is the unique index PK_CODE_LIST (CORPID, CLASS, CODE), not its primary key ND: both rows share CORPID and CLASS
                puma.Conn.Execute("insert into code_list(corpid,class,code,name) values('502276','01','0001','现金'),('502276','01','0002','银行卡')");
                // The POS already holds 0001 under another name, so the script must overwrite that
                // row rather than fail on the unique index.
                pos.Conn.Execute("insert into code_list(corpid,class,code,name) values('502276','01','0001','旧')");
                AfterLicenceCheck(puma);

                // With an early cut-off date, every Puma code_list row is expected in the script
                // for POS 010101.
                string sql = new PumaExchange().GetPosUpdateSQL(puma.Conn, "010101", "code_list", new DateTime(2000, 1, 1));
                Assert.True(pos.Conn.ExecuteSQLTransaction(sql), pos.Conn.ErrorMessage);

                string all = "select corpid,class,code,name from code_list order by code";
                // Comparing the full result text shows both that the old name was replaced and
                // that the missing row was added.
                Assert.Equal(puma.Conn.GetSQLResult(all), pos.Conn.GetSQLResult(all));
            }
        }

        [Fact]
        public void ExecuteShowsAQuerysRowsAndABadQuerysError()
        {
            using (var window = new Jalmevik.Forest.WinPuma.ExecuteSQL.w_execute())
            {
                // The query reads information_schema, so it needs no sample data. More than 5 rows
                // is only a sanity bound.
                window.Run("select table_name from information_schema.tables where table_schema='mysql' order by 1");
                Assert.True((window.Grid.DataSource as DataTable).Rows.Count > 5);

                window.Run("select * from no_such_table");
                // A failing query clears the grid's DataSource and puts the server's message,
                // which names the table, in Status.
                Assert.Null(window.Grid.DataSource);
                Assert.Contains("no_such_table", window.Status.Text);
            }
        }
    }
}
