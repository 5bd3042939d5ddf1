/*
 * Checks the SQL that ShopExchange adapters build for each MIS product without reaching that
 * product's database. MisServer implements IForestConnection: it records each query and answers
 * every GetString or GetSQLResult with one fixed timestamp. Its other query and execute calls
 * throw NotSupportedException. The Adapters table drives one test over each listed adapter,
 * checking the source table, alias and company code of each item. The remaining tests run selected
 * adapters' SQL on a local MariaDB TestDb, or inspect the text directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using g;
using Jalmevik.Data;
using Jalmevik.Forest.Tools.ShopExchange;
using Xunit;
using Xunit.Abstractions;

namespace WinPuma.Tests
{
    public class MisSyntaxTests
    {
        readonly ITestOutputHelper output;
        public MisSyntaxTests(ITestOutputHelper output) { this.output = output; }

        /// <summary>
        /// The MIS's SQL Server, which cannot run here: answers each scalar query with the MIS's clock.
        /// </summary>
        class MisServer : IForestConnection
        {
            /// <summary>
            /// This holds every query passed to GetString, in order. GetSQLResult goes through
            /// GetString, so those queries are recorded too.
            /// </summary>
            public readonly List<string> Asked = new List<string>();
            public string DBMS { get; set; } = "MSS";
            public string Database { get; set; } = "mis";
            /// <summary>
            /// The connection always reports itself connected and successful with no error, so code
            /// that checks its state before or after a query carries on.
            /// </summary>
            public string ErrorMessage => string.Empty;
            public Exception ex => null;
            public int IsCompleted => 1;
            public bool IsConnected => true;
            public void Open() { }
            public void Open(string as_ini, string as_section) { }
            /// <summary>
            /// Any scalar query, whatever it asks, gets this same timestamp back.
            /// </summary>
            public string GetString(string as_sql) { Asked.Add(as_sql); return "2024-05-06 07:08:09"; }
            public string GetSQLResult(string as_sql) => GetString(as_sql);
            /// <summary>
            /// Throwing instead of returning data makes a test fail at once if a syntax builder
            /// runs anything beyond scalar reads.
            /// </summary>
            public object GetSQLJSon(string as_sql) => throw new NotSupportedException();
            public bool ExecuteSQL(string as_sql) => throw new NotSupportedException();
            public bool ExecuteSQLTransaction(string as_sql) => throw new NotSupportedException();
            public bool ExecuteProc(string as_sql) => throw new NotSupportedException();
            public string GetServerBillid(string a, string b, string c) => throw new NotSupportedException();
            public List<xdic> GetProcJson(string a, xdic rs) => throw new NotSupportedException();
            public object GetQueryResult(xdic rs) => throw new NotSupportedException();
            public List<string> SQLBuildMariaDBInsertFile(string a, string b, string c, string d, int e, string f = "", string g = "NO") => throw new NotSupportedException();
        }

        // MisType, the product's goods, barcode and stock tables ("" where the adapter has no such item)
        public static readonly object[][] Adapters =
        {
            new object[] { "思迅", "t_bd_item_info", "t_bd_item_info", "t_im_branch_stock" },
            new object[] { "新雅图", "t_bd_item_info", "t_bd_item_info", "t_im_branch_stock" },
            new object[] { "易盛", "eCSpYWXX", "eCSpYWXX", "eCKcSPKCPCB" },
            new object[] { "百威", "bi_t_item_info", "bi_t_item_info", "ic_t_branch_stock" },
            new object[] { "银商通", "spda", "spdw", "" },
            new object[] { "科脉", "bi_t_item_info", "bi_t_item_info", "ic_t_branch_stock" },
            new object[] { "科脉V9", "bi_t_item_info", "bi_t_item_info", "ic_t_branch_stock" },
            new object[] { "海地", "Commo_BaseInfo", "Commo_SaleCode", "Commo_StoreDetail" },
            new object[] { "河南超旺", "dm_ypjbxx", "dm_barcode", "" },
            new object[] { "九垠", "uv_spinfo", "Sp_YWXX", "KC_SPKCPCB" },
            new object[] { "金和", "goods_inf", "goods_inf", "goods_stock" },
        };

        [Fact]
        public void EachSqlServerAdapterReadsItsProductsTablesIntoTheTransfersTables()
        {
            // Parallel arrays: items[i] is the item name passed to the adapter, targets[i] is the
            // table the rows must land in, and adapter[i + 1] is the MIS table they must be read
            // from.
            string[] items = { "商品资料", "商品条码", "商品库存" };
            string[] targets = { "commodity", "comm_barcode", "cur_stock" };
            foreach (object[] adapter in Adapters)
            {
                // The adapter is picked by its MisType string. The as cast yields null for a type
                // that is not a ShopExchange.
                var shopex = ShopExchange.GetShopExchange((string)adapter[0]) as ShopExchange;
                for (int i = 0; i < items.Length; i++)
                {
                    // The values are fresh for each call, since they are passed by ref and the
                    // adapter may change them.
                    string last = "2024-01-02 03:04:05", nd = "0", pre = "";
                    string sql = shopex.GetShopExchangeSyntax(new MisServer(), "502276", items[i], ref last, ref nd, ref pre);
                    string table = (string)adapter[i + 1];
                    // An empty table entry means the product has no such item. The adapter must
                    // then return an empty string, and the checks below are skipped.
                    if (table == string.Empty) { Assert.Equal(string.Empty, sql); continue; }
                    // the automatic transfer writes the rows into the table that the query's alias names
                    Assert.Equal(targets[i], Jalmevik.base_function.gf_get_sqltable(sql).ToLower());
                    // For example, a goods item read from bi_t_item_info must contain "from
                    // bi_t_item_info commodity", case-insensitive. The word boundaries stop a
                    // longer table name from matching.
                    Assert.Matches(@"(?i)\bfrom\s+" + table + @"\s+" + targets[i] + @"\b", sql);
                    // The company code passed in must appear in the SQL as a quoted literal.
                    Assert.Contains("'502276'", sql);
                }
            }
        }

        [Fact]
        public void KmExportsEachExtraBarcodeWhenAnItemLacksOne()
        {
            var shopex = ShopExchange.GetShopExchange("科脉") as ShopExchange;
            string last = "2024-01-02 03:04:05", nd = "0", pre = "";
            string sql = shopex.GetShopExchangeSyntax(new MisServer(), "502276", "商品条码", ref last, ref nd, ref pre);
            // the query is plain SQL: it runs on MariaDB as on the MIS's SQL Server
            using (var mis = new TestDb("km"))
            {
                // Item 690001 has no barcode columns set, while 690002 has three.
                mis.Conn.ExecuteTransaction(@"create table bi_t_item_info(item_no varchar(20), item_subno varchar(20), barcode_no1 varchar(20), barcode_no2 varchar(20), barcode_no3 varchar(20));
                    insert into bi_t_item_info values('690001','01',null,null,null),('690002','02','690021','690022','690023');");
                var rows = mis.Conn.GetSQLJSon(sql) as List<xdic>;
                // Seven barcodes are expected: each row's item_no and item_subno (690001, 01,
                // 690002, 02) plus the three non-null barcode columns of 690002. The null columns
                // add nothing. Sorting first makes the query's row order irrelevant.
                Assert.Equal("01,02,690001,690002,690021,690022,690023", string.Join(",", rows.Select(row => row.GetString("barcode")).OrderBy(code => code)));
            }
        }

        [Fact]
        public void PrinelixExportsTheProviderPasswordsChangedSinceTheLastDate()
        {
            var shopex = ShopExchange.GetShopExchange("正禾软件") as ShopExchange;
            string last = "2024-01-02 03:04:05", nd = "0", pre = "";
            using (var mis = new TestDb("pass"))
            {
                // P001 is dated before the last date 2024-01-02 03:04:05 and P002 after it.
                mis.Conn.ExecuteTransaction("create table provider_pass(provider varchar(10), password varchar(60), moditime datetime); insert into provider_pass values('P001','x','2024-01-01'),('P002','y','2024-02-01');");
                // This adapter's syntax is built on the real TestDb connection, not on MisServer.
                string sql = shopex.GetShopExchangeSyntax(mis.Conn, "502276", "PROVIDER_PASS", ref last, ref nd, ref pre);
                // Only P002, changed on 2024-02-01, is newer than the last date.
                Assert.Equal("P002", mis.Conn.GetString(sql));
            }
            // receipt bills are kept out of the export, as order and picking bills are
            Assert.Equal(" and 1<>1 ", shopex.GetExchangeWhere(null, "502276", "商品验收单"));
        }

        [Fact]
        public void WusoftReadsWhatChangedSinceTheLastDate()
        {
            var shopex = ShopExchange.GetShopExchange("WUSOFT") as ShopExchange;
            string last = "2024-01-02 03:04:05", nd = "0", pre = "";
            string sql = shopex.GetShopExchangeSyntax(new MisServer(), "502276", "商品资料", ref last, ref nd, ref pre);

            // There is no ToLower here, unlike the loop above, so the alias must be exactly
            // lowercase commodity.
            Assert.Equal("commodity", Jalmevik.base_function.gf_get_sqltable(sql));
            // The last date passed by ref must appear as a lower bound on moditime.
            Assert.Contains("moditime>='2024-01-02 03:04:05'", sql);
        }
    }
}
