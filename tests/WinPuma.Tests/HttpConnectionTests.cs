/*
 * Exercises HttpConnection against the sample HQ database that Samples.Hq opens. One test checks
 * that a multi-statement transaction is all-or-nothing and reports the server's error. The other
 * checks that SQLBuildMariaDBInsertFile splits a query's rows into insert files that rebuild the
 * same rows on a local TestDb. Each test creates its own randomly named table or temporary
 * directory, so it does not touch the shared sample rows.
 */
using System;
using System.IO;
using Jalmevik;
using Jalmevik.Forest;
using Jalmevik.FWS;
using Jalmevik.Space;
using Xunit;

namespace WinPuma.Tests
{
    /// <summary>
    /// HttpConnection against the HQ stand-in that stubs/start.sh starts, with the sample HQ.
    /// </summary>
    public class HttpConnectionTests
    {

        [Fact]
        public void ATransactionWithAFailingStatementAppliesNoneAndReportsTheServersError()
        {
            using (var zg = Samples.Hq())
            {
                // Eight hex characters of a fresh GUID make a clash with a leftover table from
                // another run unlikely.
                string table = "t_" + Guid.NewGuid().ToString("N").Substring(0, 8);
                Assert.True(zg.ExecuteSQL("create table " + table + "(id int primary key)"));
                try
                {
                    // The second insert repeats key 1, so the primary key rejects it. The call
                    // must return false and set the failure state checked below.
                    Assert.False(zg.ExecuteSQLTransaction(string.Format("insert into {0} values(1);insert into {0} values(1);", table)));
                    Assert.Equal(-1, zg.IsCompleted);
                    Assert.Contains("Duplicate entry", zg.ErrorMessage);
                    // A count of 0 proves the first, valid insert was rolled back as well, not
                    // only the failing one.
                    Assert.Equal("0", zg.GetString("select count(*) from " + table));

                    // This reuses the same connection right after the failure. With distinct keys
                    // both rows must commit, so the earlier error left nothing behind that blocks
                    // later work.
                    Assert.True(zg.ExecuteSQLTransaction(string.Format("insert into {0} values(1);insert into {0} values(2);", table)));
                    Assert.Equal("2", zg.GetString("select count(*) from " + table));
                }
                finally
                {
                    // This is in finally so the table is dropped even when an assertion above
                    // throws.
                    zg.ExecuteSQL("drop table " + table);
                }
            }
        }

        [Fact]
        public void InsertFilesOfTheGivenSizeReproduceTheRows()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            using (var zg = Samples.Hq())
            using (var db = new TestDb("hqfiles"))
            {
                // The local table gets the DDL that ExData_Function produces for commodity, so the
                // generated inserts fit its columns.
                db.Conn.Execute(new ExData_Function().TBCreateSQL("commodity"));
                string sql = "select corpid,code,depart,name,spec,sort,unit,costprice,price,memprice,provider,state,moditime from commodity";

                // The files are written under the prefix dir/commodity as replace statements, with
                // 2 as the size argument and moditime as the extra column. For the sample
                // commodity rows this is expected to give exactly two files.
                var files = zg.SQLBuildMariaDBInsertFile(sql, "", Path.Combine(dir, "commodity"), "replace", 2, "moditime");

                Assert.Equal(2, files.Count);
                foreach (string file in files)
                    Assert.True(db.Conn.ExecuteSQLTransaction(base_function.ReadAllFormatText(file)), db.Conn.ErrorMessage);
                // Unlike the export query, this comparison leaves out moditime and checks the
                // other columns only.
                string all = "select corpid,code,depart,name,spec,sort,unit,costprice,price,memprice,provider,state from commodity order by code";
                Assert.Equal(zg.GetSQLResult(all), db.Conn.GetSQLResult(all));
            }
            Directory.Delete(dir, true);
        }
    }
}
