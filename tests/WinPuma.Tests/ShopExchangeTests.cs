/*
 * Integration tests run ShopExchange adapters against the shared sample databases and check the
 * rows they move. Samples.Load resets the data before and after each test, so the tests rely on
 * that reset rather than on separate databases. Adapter connects an adapter from ShopExchange.ini:
 * the source comes from ServerFrom and the target from ServerTo, and every log message is captured
 * in a list. Each test calls StartShopExProcess and then reads the target, exchange and source
 * tables through new TestDb.Connect("") connections, naming each table with its schema. FilesRead
 * uses the captured log to find which files a run read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using g;
using Jalmevik;
using Jalmevik.Data;
using Jalmevik.Forest.Tools.ShopExchange;
using Jalmevik.Space;
using Xunit;
using Xunit.Abstractions;

namespace WinPuma.Tests
{
    /// <summary>
    /// ShopExchange with the prinelix adapter against the sample MIS (mis) and the HQ's exchange database
    /// that stubs/start.sh loads, set up as Program's timer sets it up from ShopExchange.ini.
    /// </summary>
    public class ShopExchangeTests
    {
        /// <summary>
        /// Kept so DisplayLog can copy each transfer message into the xunit output for the test.
        /// </summary>
        readonly ITestOutputHelper output;
        public ShopExchangeTests(ITestOutputHelper output) { this.output = output; }

        /// <summary>
        /// Every adapter built by Adapter, and the one in the last test, reads its connection
        /// sections from this file.
        /// </summary>
        static readonly string Ini = AppInfo.ApplicationPath + "\\ShopExchange.ini";

        /// <summary>
        /// The MisType key under ServerFrom picks the adapter subclass, so the ini decides what
        /// comes back; the first test checks that it is ShopExchange_prinelix.
        /// </summary>
        ShopExchange Adapter(List<string> logs)
        {
            OptionCarry opt1 = new OptionCarry(Ini);
            var shopex = ShopExchange.GetShopExchange(opt1.GetString("ServerFrom", "MisType")) as ShopExchange;
            shopex.iniFile = Ini;
            shopex.LogFile = AppInfo.ApplicationPath + "\\logs\\ShopExchange_test.log";
            // hc connects to the ServerTo section and sqlca to ServerFrom; the tests pass both to
            // StartShopExProcess in that order, source first.
            shopex.hc = new SQLDbConnection();
            shopex.hc.Open(shopex.iniFile, "ServerTo");
            shopex.corpid = opt1.GetString("ServerTo", "corpid");
            shopex.sqlca = new SQLDbConnection();
            shopex.sqlca.Open(shopex.iniFile, "ServerFrom");
            // Each message goes into logs for FilesRead and to the test output; the callback's
            // return value is null.
            shopex.DisplayLog = msg => { logs.Add(msg as string); output.WriteLine(msg as string); return null; };
            return shopex;
        }

        // the files the transfer read for an item, as its log names them
        static string[] FilesRead(List<string> logs, string item)
        {
            // Finds the first log line that is the start marker plus the item name plus six dots,
            // then expects the next line to be the success prefix followed by a JSON array of file
            // paths. Any other next line makes Substring or the JSON parse throw.
            int at = logs.IndexOf("开始读取" + item + "......");
            return Newtonsoft.Json.JsonConvert.DeserializeObject<string[]>(logs[at + 1].Substring("数据读取成功:".Length));
        }

        [Fact]
        public void TheAutomaticTransferBringsMisGoodsInAndSalesOutThenOnlyWhatChanged()
        {
            // This runs again in finally, so the tests that follow start from the same data even
            // when an assertion fails here.
            Samples.Load();
            try
            {
                // the log folder that Program's initapp makes; a first run, with no temp folder yet
                Directory.CreateDirectory(Jalmevik.Forest.WinPuma.Program.LogsPath);
                if (Directory.Exists(Jalmevik.Forest.WinPuma.Program.TempPath)) Directory.Delete(Jalmevik.Forest.WinPuma.Program.TempPath, true);
                // The two HQ sales rows, with kd values hq-sw-1 and hq-sw-2, are what the run must
                // move out to mis.sell_waste_day; the checks below expect db502276 to hold none of
                // them afterwards.
                using (var db = TestDb.Connect(""))
                    db.ExecuteTransaction(@"update mis.commodity set moditime=now()-interval 1 day;
                        update mis.comm_barcode set moditime=now()-interval 1 day;
                        update mis.cur_stock set moditime=now()-interval 1 day;
                        insert into db502276.sell_waste_day(corpid,selldate,posid,receipt,receid,code,amount,sum_sell,depart,price,type,state,kd,selltime) values
                            ('502276',now(),'010101','0009','1001','200001',1,3.00,'010101',3.00,'销售',0,'hq-sw-1',now()),
                            ('502276',now(),'010101','0009','1001','200002',2,13.60,'010101',6.80,'销售',0,'hq-sw-2',now());");
                var logs = new List<string>();
                var shopex = Adapter(logs);
                Assert.IsType<ShopExchange_prinelix>(shopex);
                List<xdic> result = null;
                // Keeps the result list of the run so its table names can be checked in order.
                shopex.DisplayResult = list => { result = list as List<xdic>; return null; };

                shopex.StartShopExProcess(shopex.sqlca, shopex.hc, null);

                using (var db = TestDb.Connect(""))
                {
                    // Goods arrive with fitemid 1001 and 1002, and stock lands in
                    // exchange.cur_stock. Sales move to mis, the lock table is empty again, and
                    // there are four ms_updown rows, the same as the four tables in the result
                    // list.
                    Assert.Equal("200001 绿茶 3.00 1001,200002 饼干 6.80 1002", db.GetString("select group_concat(code,' ',name,' ',price,' ',fitemid order by code) from db502276.commodity where code like '2%'"));
                    Assert.Equal("2", db.GetString("select count(*) from db502276.comm_barcode where code like '2%'"));
                    Assert.Equal("200001 120.0000,200002 40.0000", db.GetString("select group_concat(code,' ',amount order by code) from exchange.cur_stock"));
                    Assert.Equal("hq-sw-1,hq-sw-2", db.GetString("select group_concat(kd order by kd) from mis.sell_waste_day"));
                    Assert.Equal("0", db.GetString("select count(*) from db502276.sell_waste_day"));
                    Assert.Equal("0", db.GetString("select count(*) from exchange.table_lock"));
                    Assert.Equal("4", db.GetString("select count(*) from exchange.ms_updown where type='ShopExchange'"));
                }
                Assert.Equal(new[] { "商品资料", "商品条码", "商品库存", "收银流水" }, result.Select(row => row.GetString("tbname")));
                // The messages also reach the log file on disk, not only the callback.
                Assert.Contains("开始读取商品资料......", File.ReadAllLines(shopex.LogFile));

                // Only 200001 changes between the runs; clearing logs lets FilesRead see only the
                // second run.
                using (var db = TestDb.Connect("")) db.Execute("update mis.commodity set name='绿茶(新)' where code='200001'");
                logs.Clear();
                shopex.StartShopExProcess(shopex.sqlca, shopex.hc, null);

                // On the second run, goods come from exactly one file that holds 200001 and not
                // 200002, and no barcode file is read.
                string[] goods = FilesRead(logs, "商品资料");
                Assert.Single(goods);
                Assert.Contains("'200001'", base_function.ReadAllFormatText(goods[0]));
                Assert.DoesNotContain("'200002'", base_function.ReadAllFormatText(goods[0]));
                Assert.Empty(FilesRead(logs, "商品条码"));
                using (var db = TestDb.Connect(""))
                    Assert.Equal("绿茶(新)", db.GetString("select name from db502276.commodity where code='200001'"));
            }
            finally
            {
                Samples.Load();
            }
        }

        [Fact]
        public void AHeldTableLockStopsASecondTransfer()
        {
            Samples.Load();
            try
            {
                // A ShopExProcess row that is already held stands in for a transfer in progress.
                // The run must bring in no goods and leave that row as it is.
                using (var db = TestDb.Connect("")) db.Execute("insert into exchange.table_lock(name,recdate) values('ShopExProcess',now())");
                var shopex = Adapter(new List<string>());

                shopex.StartShopExProcess(shopex.sqlca, shopex.hc, null);

                using (var db = TestDb.Connect(""))
                {
                    Assert.Equal("0", db.GetString("select count(*) from db502276.commodity where code like '2%'"));
                    Assert.Equal("1", db.GetString("select count(*) from exchange.table_lock"));
                }

                // a transfer that fails after taking the lock lets it go
                using (var db = TestDb.Connect("")) db.ExecuteTransaction("delete from exchange.table_lock; drop table exchange.ms_updown;");
                shopex.StartShopExProcess(shopex.sqlca, shopex.hc, null);
                using (var db = TestDb.Connect("")) Assert.Equal("0", db.GetString("select count(*) from exchange.table_lock"));
            }
            finally
            {
                Samples.Load();
            }
        }
    

        [Fact]
        public void TheJsonAdapterBuildsItsSelectsFromItsMapping()
        {
            // The JSON adapter reads this mapping file; finally deletes it.
            string mapping = AppInfo.ApplicationPath + "\\ShopExchange.json";
            File.WriteAllText(mapping, @"{ ""commodity_table"": ""goods"", ""commodity"": [
                { ""name"": ""code"", ""target"": ""item_no"" },
                { ""name"": ""name"", ""target"": ""item_name"" },
                { ""name"": ""state"", ""default"": ""正常"" },
                { ""name"": ""price"", ""target"": ""(sale_price*1.0)"" },
                { ""name"": ""spec"" } ] }");
            try
            {
                var json = ShopExchange.GetShopExchange("ShopExchange_json") as ShopExchange_json;

                // A target replaces the column and is qualified with the mapping's table, and a
                // default becomes a quoted literal. A target in parentheses stays unqualified, and
                // spec, which has only a name, is left out of this select but kept in the reverse
                // one. New lines are turned into spaces so that layout does not affect the
                // comparison.
                Assert.Equal("select goods.item_no as code, goods.item_name as name, '正常' as state, (sale_price*1.0) as price from goods commodity",
                    json.ConvertFromShopExchange("commodity").Replace(Environment.NewLine, " "));
                Assert.Equal("select commodity.code, commodity.name, commodity.state, commodity.price, commodity.spec from commodity",
                    json.ConvertToShopExchange("commodity").Replace(Environment.NewLine, " "));
                // A table the mapping does not list gives an empty string.
                Assert.Equal(string.Empty, json.ConvertFromShopExchange("comm_barcode"));
            }
            finally
            {
                File.Delete(mapping);
            }
        }
    

        [Fact]
        public void TheItemExchangeBringsEachItemOfTheListToTheTarget()
        {
            Samples.Load();
            try
            {
                // This adapter writes through the HTTP connection zgRemote instead of hc, and the
                // test calls StartShopExProcess with no arguments.
                var shopex = ShopExchange.GetShopExchange("正禾软件") as ShopExchange;
                shopex.sqlca = new SQLDbConnection();
                shopex.sqlca.Open(Ini, "ServerFrom");
                Jalmevik.FWS.HttpConnection.ApplicationKey = "YOUR-APPLICATION-KEY";
                shopex.zgRemote = new Jalmevik.FWS.HttpConnection();
                shopex.zgRemote.Open(AppInfo.ApplicationPath + "\\WinPuma.ini", "ServerConfig");
                shopex.zgRemote.Database = "db502276";
                shopex.corpid = "502276";
                shopex.ab_showmsg = false;

                shopex.StartShopExProcess();

                using (var db = TestDb.Connect(""))
                {
                    Assert.Equal("示例食品厂", db.GetString("select name from db502276.provider where code='P003'"));
                    Assert.Equal("操作员丙", db.GetString("select name from db502276.personnel where code='2001'"));
                    Assert.Equal("绿茶", db.GetString("select name from db502276.commodity where code='200001'"));
                    // The wlface rows record the transfer for each item; the checks read the
                    // provider's stored moditime and count three rows for the other items.
                    Assert.Equal("2000-01-01 00:00:00", db.GetString("select moditime from db502276.wlface where corpid='502276' and tbname='供应商资料'"));
                    Assert.Equal("3", db.GetString("select count(*) from db502276.wlface where tbname in ('商品资料','操作员列表','门店信息')"));
                }
                // The provider transfer leaves a SQL file under Result as well as the rows.
                Assert.True(File.Exists(AppInfo.ApplicationPath + "\\Result\\provider_1.sql"));
            }
            finally
            {
                Samples.Load();
            }
        }
    }
}
