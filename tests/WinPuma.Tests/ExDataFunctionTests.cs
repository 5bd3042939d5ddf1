/*
 * Builds shop and POS databases through ExData_Function and checks the results. The tests confirm
 * that every table and upgrade column appears and that each DataList download query runs and
 * filters by company. They also bring an older POS schema up to date and check that d_datadel
 * turns delete records into SQL removing the rows they name. Each test works in its own TestDb
 * database and disposes it when done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using g;
using Jalmevik.Data;
using Jalmevik.Forest;
using Xunit;

namespace WinPuma.Tests
{
    public class ExDataFunctionTests
    {
        // as PosPuma.CreateDbTable and Mis2Puma build the database
        static void Build(SQLDbConnection db, string as_type)
        {
            var ex = new ExData_Function("PUMA");
            foreach (string table in ex.DBTableList(as_type))
                if (!db.DBObjectExists(table)) db.Execute(ex.TBCreateSQL(table));
            foreach (DbTable table in ex.DBUpgradeSQL())
            {
                if (table.name == string.Empty) { db.Execute(table.CreateSQL); continue; }
                if (db.Exists(table.name)) continue;
                db.Execute(table.CreateSQL);
            }
            ExData_Function.UpgradeDatabase(db, ex.DBTableList(as_type).Select(t => t.ToLower()).ToList());
        }

        [Fact]
        public void BuildsThePumaDatabaseAndEveryDataListQueryRunsOnIt()
        {
            using (var db = new TestDb("puma"))
            {
                Build(db.Conn, "PUMA");
                var ex = new ExData_Function("PUMA");
                foreach (string table in ex.DBTableList("PUMA"))
                    Assert.True(db.Conn.DBObjectExists(table), table);
                Assert.True(db.Conn.Exists("select 1 from information_schema.columns where table_schema=database() and table_name='vip_type' and column_name='birth_config'"));

                // a query may fail only on a head office table that the shop's database does not have
                var failed = new List<string>();
                foreach (string table in ex.DataList)
                {
                    // The window from 2000 to 2030 lets a query cover any inserted row. An empty
                    // SQL means the table has no download query and is skipped, and a null from
                    // GetSQLJSon marks a failure.
                    string sql = ex.MakeDataSQL("100001", "0101", "0101", table, "2000-01-01 00:00:00", "2030-01-01 00:00:00");
                    if (sql == string.Empty || db.Conn.GetSQLJSon(sql) != null) continue;
                    Match missing = Regex.Match(db.Conn.ErrorMessage, @"Table '[^.]+\.(\w+)' doesn't exist");
                    // A failure is tolerated only when the error names a missing table for which
                    // TBCreateSQL has no statement. Every other failure is collected, so the
                    // single assert below reports them all at once.
                    if (!missing.Success || ex.TBCreateSQL(missing.Groups[1].Value) != string.Empty)
                        failed.Add(table + ": " + db.Conn.ErrorMessage);
                }
                Assert.Empty(failed);

                // a company downloads its own cashiers' rights only
                db.Conn.Execute("insert into receiver(corpid,code,name,kd) values('100001','1001','张三','1001'),('100002','2001','李四','2001')");
                var rights = db.Conn.GetSQLJSon(ex.MakeDataSQL("100001", "0101", "0101", "receiver_pur", "2000-01-01 00:00:00", "2030-01-01 00:00:00")) as List<xdic>;
                // Of the two cashiers only 1001 belongs to company 100001, so its rights query
                // returns that code alone.
                Assert.Equal(new[] { "1001" }, rights.Select(row => row.GetString("code")));

                // a shop price with no cost price of its own takes the goods' cost price
                db.Conn.Execute("insert into sys_depart(corpid,organ,code,grade,nature,kd) values('100001','0101','010101','1','M1','d1')");
                db.Conn.Execute("insert into commodity(corpid,code,depart,name,sort,costprice,price,kd) values('100001','C1','010101','矿泉水','01',0.80,1.50,'c1')");
                db.Conn.Execute("insert into sell_data(id,corpid,depart,code,price,kd) values('S1','100001','010101','C1',1.60,'s1')");
                var goods = db.Conn.GetSQLJSon(ex.MakeDataSQL("100001", "0101", "0101", "commodity", "2000-01-01 00:00:00", "2030-01-01 00:00:00")) as List<xdic>;
                // The shop price row sets only a price of 1.60, so the downloaded goods row keeps
                // the 0.80 cost price from commodity.
                Assert.Equal(0.80m, goods.Single().GetDecimal("COSTPRICE"));
                Assert.Equal("CODE", db.Conn.GetString("select upper(column_name) from information_schema.statistics where table_schema=database() and table_name='comm_uncode' and index_name='COMM_UNCODE_CODE'"));
            }
        }

        [Fact]
        public void BuildsTheMaxposDatabaseAndUpgradesIt()
        {
            using (var db = new TestDb("maxpos"))
            {
                Build(db.Conn, "MAXPOS");
                // an older POS: its sales items have no ISPLU and TARE yet, its card backup no KD
                db.Conn.ExecuteTransaction("alter table salesitems drop column tare, drop column isplu; alter table salesitems_bak drop column tare, drop column isplu; alter table account_card_bak drop column kd;");
                ExData_Function.ue_maxpos_database_upgrade(db.Conn);
                // After the upgrade, selldate must store three fractional second digits.
                Assert.Equal(3, db.Conn.GetInt64("select datetime_precision from information_schema.columns where table_schema=database() and table_name='salesitems' and column_name='selldate'"));
                Assert.True(db.Conn.Exists("select 1 from information_schema.columns where table_schema=database() and table_name='salesitems' and column_name='QFLAG'"));
                string columns = "select group_concat(column_name order by table_name,ordinal_position) from information_schema.columns where table_schema=database() and table_name in ('salesitems','salesitems_bak') and column_name in ('selltype','isplu','tare')";
                // Names are joined by table and then column position, so the expected text lists
                // SELLTYPE, ISPLU and TARE for salesitems and again for salesitems_bak. This shows
                // that the dropped columns came back in that relative order.
                Assert.Equal("SELLTYPE,ISPLU,TARE,SELLTYPE,ISPLU,TARE", db.Conn.GetString(columns).ToUpper());
                // KD comes back on account_card_bak as a 50-character column.
                Assert.Equal(50, db.Conn.GetInt64("select character_maximum_length from information_schema.columns where table_schema=database() and table_name='account_card_bak' and column_name='kd'"));
            }
        }

        [Fact]
        public void DataDelRemovesTheRowsItNames()
        {
            using (var db = new TestDb("datadel"))
            {
                var ex = new ExData_Function("PUMA");
                foreach (string table in new[] { "comm_barcode", "d_datadel", "sh_tld", "pop_info", "integral_info" })
                    db.Conn.Execute(ex.TBCreateSQL(table));
                db.Conn.ExecuteTransaction(@"insert into comm_barcode(corpid,code,barcode) values('100001','C1','6900001'),('100001','C1','6900002');
                    insert into integral_info(corpid,billid,code,kd) values('100001','JF01','C1','k1'),('100001','JF02','C1','k2');
                    insert into d_datadel(id,corpid,tbname,code,depart,state,moditime,kd) values
                        ('1','100001','comm_barcode','6900001','',1,'2024-05-01','d1'),
                        ('2','100001','comm_barcode','6900002','',1,'2024-04-01','d2'),
                        ('3','100001','integral_info','k1','',1,'2024-05-01','d3'),
                        ('4','100001','pop_info','k2','',1,'2024-05-01','d4');");

                // With the cutoff at 2024-04-30, barcode 6900001, whose record is dated May 1, is
                // deleted, while 6900002, dated April 1, stays. integral_info loses the row whose
                // kd equals record 3's code k1. k2 stays because its record names pop_info.
                string sql = ExData_Function.d_datadel(db.Conn, "2024-04-30 00:00:00").ToString();
                // The returned object's text is the delete SQL, run as one transaction.
                db.Conn.ExecuteTransaction(sql);

                Assert.Equal("6900002", db.Conn.GetSQLResult("select barcode from comm_barcode"));
                Assert.Equal("k2", db.Conn.GetSQLResult("select kd from integral_info"));
            }
        }
    }
}
