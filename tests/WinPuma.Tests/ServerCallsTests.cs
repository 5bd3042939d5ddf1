/*
 * Runs ShopExchange's server-side calls, mostly through the prinelix adapter, against the sample
 * HQ company db502276. Calls go both through HttpConnection and through a direct TestDb
 * connection. The constructor and Dispose reload the sample data, so each test starts from the
 * loaded rows and may write bills, goods and push times freely. Connections yields the two kinds
 * of connection in turn, and Prinelix builds an adapter with company 502276 and organ 0101 set.
 * The tests cover pushing bills and goods requests, reading bills and lines, goods searches,
 * platform functions and device checks, push times, server lists and sys_profile lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using g;
using Jalmevik;
using Jalmevik.Data;
using Jalmevik.FWS;
using Jalmevik.Forest.Tiger;
using Jalmevik.Forest.Tools.ShopExchange;
using Jalmevik.Space;
using Xunit;

namespace WinPuma.Tests
{
    /// <summary>
    /// ShopExchange's public calls that other programs make on a server connection, with the sample HQ:
    /// through HttpConnection (the HQ stand-in) and through SQLDbConnection (its MariaDB), each test loading it afresh.
    /// </summary>
    public class ServerCallsTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test and disposes it afterwards, so the data is
        /// reloaded before and after every test.
        /// </summary>
        public ServerCallsTests() { Samples.Load(); }
        public void Dispose() { Samples.Load(); }


        /// <summary>
        /// Yields lazily, one new connection per loop step: the HQ over HTTP, then its MariaDB
        /// database directly.
        /// </summary>
        static IEnumerable<IForestConnection> Connections()
        {
            yield return Samples.Hq();
            yield return TestDb.Connect("db502276");
        }

        static ShopExchange_prinelix Prinelix()
        {
            // The as cast yields null if this MisType maps to another adapter class.
            var shopex = ShopExchange.GetShopExchange("正禾软件") as ShopExchange_prinelix;
            shopex.corpid = "502276";
            shopex.organ = "0101";
            return shopex;
        }

        [Fact]
        public void PushedBillsLandWithTheServersBillNumbers()
        {
            var shopex = Prinelix();
            using (var zg = Samples.Hq())
            {
                // One sale with one line of 2 × 1.50 = 3.00 and one cash tender of 3.00.
                var sale = new xdic("selldate", DateTime.Now, "posid", "010101", "receipt", "0007", "client", "C0010001", "returngoods", 1,
                    "salesitems", new object[] { new xdic("code", "000001", "barcode", "6901234500011", "amount", 2, "sum_sell", 3.00m, "price", 1.50m) },
                    "salestender", new object[] { new xdic("payment", "现金", "sum_sell", 3.00m) });
                // The table name and rows are written as a sale bill, which the assertions read
                // back from sell_fath and sell_chi.
                Assert.True(shopex.UpdataToServer(zg, "client_sell", new object[] { sale }));

                // A new-goods request from provider P001. Its id reappears in the remark of the
                // request bill the server creates.
                var request = new xdic("id", "REQ-7", "corpid", "502276", "provider", "P001", "busdate", DateTime.Now,
                    "detail", new object[] { new xdic("code", "300001", "name", "新品", "sort", "01", "price", 9.90m) });
                Assert.True(shopex.UpCommodityToServer(zg, request));

                // Single holds because the data was reloaded before this test, so the pushed sale
                // is the only bill.
                var bill = (zg.GetSQLJSon("select id,billid,cash,verifier from sell_fath") as List<xdic>).Single();
                // The server numbers the bill: 01 followed by ten digits.
                Assert.Matches(@"^01\d{10}$", bill.GetString("id"));
                // billid joins the POS id, today's date as yyMMdd and the receipt number, e.g.
                // 010101,yyMMdd,0007.
                Assert.Equal("010101," + DateTime.Now.ToString("yyMMdd") + ",0007", bill.GetString("billid"));
                Assert.Equal(3.00m, bill.GetDecimal("cash"));
                Assert.Equal("SYSTEM", bill.GetString("verifier"));
                // The cost price comes from the server's data for the item, not from the pushed
                // price of 1.50.
                Assert.Equal("0.8000", zg.GetString("select costprice from sell_chi where id='" + bill.GetString("id") + "'"));
                Assert.Matches(@"^01DJ\d{10}$", zg.GetString("select id from commodity_req_fath where remark='REQ-7自动生成!'"));
                Assert.Equal("单品 1", zg.GetString("select concat(nature,' ',ifstock) from commodity_req_chi where code='300001'"));   // P001 is 经销

                // a long upload goes in batches, and one that fails is reported, the last as the others
                string upload = string.Concat(Enumerable.Repeat("select '" + new string('x', 1000) + "';\r\n", 150));
                // 150 lines of just over 1000 characters each, about 150 KB in all.
                Assert.True(shopex.UpdataToServer(zg, upload));
                // The failing statement is appended after the last line, so this checks that the
                // final batch's error is reported too.
                Assert.False(shopex.UpdataToServer(zg, upload + "insert into no_such_table values(1);\r\n"));
            }
        }

        [Fact]
        public void ABillComesWithItsLinesAndATransferIsTakenIn()
        {
            var shopex = Prinelix();
            foreach (IForestConnection hc in Connections())
            {
                // Both connections must give the same receipt bill from P001, with amount 34
                // matching its lines' 24 + 10.
                var bills = shopex.GetBillFromServer(hc, new xdic("bill_type", "商品验收单", "provider", "P001"));
                Assert.Equal("0101YS0001", bills.Single().GetString("id"));
                Assert.Equal(34m, bills.Single().GetDecimal("amount"));
                var lines = shopex.GetBillDetailFromServer(hc, new xdic("id", "0101YS0001"));
                Assert.Equal(new[] { "000001 矿泉水 24", "000002 方便面 10" },
                    lines.Select(row => row.GetString("code") + " " + row.GetString("name") + " " + row.GetInt32("amount")));
            }
            using (var zg = Samples.Hq())
            {
                Assert.Equal("0101DB0001", shopex.GetBillFromServer(zg, new xdic("bill_type", "未复核调拨单")).Single().GetString("id"));
                // Taking in the transfer removes it from the list of unreviewed transfers.
                shopex.bill_treasurer(zg, new xdic("bill_type", "商品调拨单", "id", "0101DB0001", "operator", "1001"));
                Assert.Empty(shopex.GetBillFromServer(zg, new xdic("bill_type", "未复核调拨单")));
                // bill_treasurer refuses a receipt bill with a plain Exception. Assert.Throws
                // requires that exact type.
                Assert.Throws<Exception>(() => shopex.bill_treasurer(zg, new xdic("bill_type", "商品验收单", "id", "0101YS0001")));
                // A query pair on missing tables yields null rather than throwing.
                Assert.Null(shopex.GetExchangeBillInfo(zg, "select * from no_such_fath;\r\nselect * from no_such_chi"));
            }
        }

        [Fact]
        public void GoodsAreFoundByCodeBarcodeProviderAndCategory()
        {
            var shopex = Prinelix();
            using (var sc = TestDb.Connect("db502276"))
            {
                // Each key is sent as reqBarCode. The value lists the expected codes, comma-joined
                // in the order returned.
                var asked = new Dictionary<string, string>
                {
                    { "000002", "000002" },             // a code
                    { "6901234500035", "000003" },      // a barcode
                    { "@500028", "000002" },            // part of a barcode
                    { "#P001", "000001,000002" },       // a provider
                    { "供应商=P001", "000001,000002" },  // a provider, named in Chinese
                    { "$02", "000003" },                // a category
                    { "方便", "000002" },                // part of a name
                };
                foreach (var ask in asked)
                {
                    var found = shopex.GetCommodityList(sc, new xdic("reqData", new xdic("reqBarCode", ask.Key)));
                    // The found rows sit under reqData.CommodityInfo in the returned structure.
                    var rows = xdic_ext.query(found, "reqData.CommodityInfo") as List<xdic>;
                    Assert.Equal(ask.Value, string.Join(",", rows.Select(row => row.GetString("code"))));
                }
                // The goods search throws over the HTTP connection, which is why these cases use
                // the direct database connection.
                Assert.Throws<Exception>(() => shopex.GetCommodityList(Samples.Hq(), new xdic("reqData", new xdic("reqBarCode", "000001"))));

                // the request's own query, whose condition holds a subquery
                var own = shopex.GetCommodityList(sc, new xdic("reqData", new xdic("reqBarCode", "000002"),
                    "sql", "select commodity.code from commodity where commodity.code in (select code from comm_barcode)"));
                Assert.Equal("000002", (xdic_ext.query(own, "reqData.CommodityInfo") as List<xdic>).Single().GetString("code"));
                // A failing query of the request's own leaves CommodityInfo absent instead of
                // throwing.
                var failed = shopex.GetCommodityList(sc, new xdic("reqData", new xdic("reqBarCode", "000002"), "sql", "select commodity.code from commodity where no_such_column=1"));
                Assert.Null(xdic_ext.query(failed, "reqData.CommodityInfo"));
                // asked for the sales floor, goods sold on any counter come first
                sc.Execute("insert into commodity(corpid,code,name,sort,provider,state) values('502276','000000','礼盒','01','P001','正常')");
                var floor = shopex.GetCommodityList(sc, new xdic("reqData", new xdic("reqBarCode", "#P001"), "depart", "卖场"));
                Assert.Equal("000001,000002,000000", string.Join(",", (xdic_ext.query(floor, "reqData.CommodityInfo") as List<xdic>).Select(row => row.GetString("code"))));
                // the platform's goods window
                var window = shopex.GetPlatformAPIJson(sc, new xdic("window", "commodityinfo", "appname", "fox", "txtInput", "方便"));
                Assert.Equal("000002", window.Single().GetString("code"));
            }
        }

        [Fact]
        public void PlatformCallsRunTheServersFunctionsAndRefuseBadRequests()
        {
            var shopex = Prinelix();
            foreach (IForestConnection hc in Connections())
            {
                // hc is also set on the adapter, because CheckDeviceInfo takes no connection
                // argument.
                shopex.hc = hc;
                var stock = shopex.GetPlatformAPIJson(hc, new xdic("window", "w_stock_query", "appname", "fox", "code", "000001,000002"));
                // The sample stock is 300 for 000001 and 50 for 000002.
                Assert.Equal(new[] { "000001 300", "000002 50" }, stock.Select(row => row.GetString("code") + " " + row.GetInt32("amount")));

                // A request without a window, and one naming an unknown window, both raise
                // ServerWarningException carrying the server's message.
                Assert.Equal("请求参数不完整", Assert.Throws<ServerWarningException>(() => shopex.GetPlatformAPIJson(hc, new xdic("appname", "fox"))).Message);
                Assert.Equal("功能暂未定义!", Assert.Throws<ServerWarningException>(() => shopex.GetPlatformAPIJson(hc, new xdic("window", "w_nothing", "appname", "fox"))).Message);

                // In the sample device data, PDA-01 passes and PDA-02 is refused.
                shopex.CheckDeviceInfo("fox", "PDA-01", 1);
                Assert.Equal("当前设备已被禁用!", Assert.Throws<ServerWarningException>(() => shopex.CheckDeviceInfo("fox", "PDA-02", 1)).Message);
            }
        }

        [Fact]
        public void PushTimesReadBackWhatWasSaved()
        {
            var shopex = Prinelix();
            foreach (IForestConnection hc in Connections())
            {
                // Nothing has been saved for goods yet, so the lookup gives null.
                Assert.Null(shopex.GetPushApplicationDataTime(hc, new xdic("organ", "0101", "type", "goods")));
                shopex.SetPushApplicationDataTime(hc, "0101", "goods", "2024-05-06 07:08:09");
                Assert.Equal("2024-05-06 07:08:09", shopex.GetPushApplicationDataTime(hc, new xdic("organ", "0101", "type", "goods")).GetString("lastdate"));
                // A type containing a quote checks that the value is escaped on its way to the
                // server.
                shopex.SetPushApplicationDataTime(hc, "0101", "men's", "2024-05-07 07:08:09");
                Assert.Equal("2024-05-07 07:08:09", shopex.GetPushApplicationDataTime(hc, new xdic("organ", "0101", "type", "men's")).GetString("lastdate"));
                // The data is reloaded so the second connection starts without the times written
                // through the first.
                Samples.Load();
            }

            // the base class keeps them in ini\<organ_code>.ini
            var json = ShopExchange.GetShopExchange("ShopExchange_json") as ShopExchange;
            // A random organ_code gives a new ini file, which is deleted at the end.
            json.organ_code = "t" + Guid.NewGuid().ToString("N").Substring(0, 6);
            json.SetPushApplicationDataTime(null, "0101", "goods", "2024-05-06 07:08:09");
            Assert.Equal("2024-05-06 07:08:09", json.GetPushApplicationDataTime(null, new xdic("organ", "0101")).GetString("Lastdate"));
            File.Delete(AppInfo.ApplicationPath + "\\ini\\" + json.organ_code + ".ini");
        }

        [Fact]
        public void ServerListsComeFromTheirServers()
        {
            using (var zg = Samples.Hq())
            {
                // GetServerList returns both organs.
                Assert.Equal(new[] { "0001", "0101" }, Prinelix().GetServerList(zg).Select(row => row.GetString("code")));
                var server = Prinelix().GetCurrentServerInfo(zg);
                Assert.Equal("0101", server.GetString("code"));
                // GetCurrentServerInfo returns the adapter's organ 0101, with a ServerList holding
                // only that organ.
                Assert.Equal(new[] { "0101" }, (server["ServerList"] as List<xdic>).Select(row => row.GetString("code")));
            }
            // The WUSOFT adapter reads the same organ list from the mis database.
            using (var mis = TestDb.Connect("mis"))
                Assert.Equal(new[] { "0001", "0101" }, (ShopExchange.GetShopExchange("WUSOFT") as ShopExchange).GetServerList(mis).Select(row => row.GetString("code")));
        }

        [Fact]
        public void SysProfileListsComeFromTheConnectionItsCallerSets()
        {
            using (var zg = Samples.Hq())
            {
                // a department with no nature is not one of the kinds kept
                Assert.True(zg.ExecuteSQL("insert into sys_depart(corpid,organ,code,name,grade,nature,state) values('502276','0101','010102','一店仓库','1','','正常')"), zg.ErrorMessage);
                // sys_profile reads through the hc its caller sets. organ, organ_code and receid
                // decide whose lists are built.
                var profile = new sys_profile { hc = zg, organ = "0101", organ_code = "0101", receid = "1001" };
                // Only 010101 is listed, because the inserted 010102 has an empty nature.
                Assert.Equal(new[] { "010101" }, profile.sys_depart.Select(row => row.GetString("code")));
                Assert.Equal(new[] { "010101" }, profile.__sys_depart.Select(row => row.GetString("code")));
                Assert.Equal(new[] { "0001", "0101" }, profile.sys_organ.Select(row => row.GetString("code")));
                // __sys_organ gives each organ's name as [code]name and lists only 0101.
                Assert.Equal(new[] { "[0101]示例一店" }, profile.__sys_organ.Select(row => row.GetString("name")));

                var other = new sys_profile { hc = zg, organ = "0202", organ_code = "0202" };
                // An organ with no departments gives an empty list rather than an error.
                Assert.Empty(other.__sys_depart);
            }
        }
    }
}
