/*
 * Checks SQLDbConnection on local TestDb databases. A multi-statement transaction must roll back
 * as a whole and report the failure through IsCompleted, ErrorMessage and ex.
 * BuildMariaDBInsertFile must turn a reader's rows into insert files that rebuild them on another
 * database. The sample rows cover quotes, a backslash, Chinese text, nulls, empty strings,
 * decimals and datetimes.
 */
using System;
using System.Data.Common;
using System.IO;
using Jalmevik;
using Jalmevik.Data;
using Xunit;

namespace WinPuma.Tests
{
    public class SQLDbConnectionTests
    {
        [Fact]
        public void ATransactionWithAFailingStatementLeavesNothingAndReportsIt()
        {
            using (var db = new TestDb("tran"))
            {
                db.Conn.Execute("create table t(id int primary key, name varchar(20))");

                // Statements are separated by a semicolon and CRLF. The third names a missing
                // table, so the two inserts before it must be undone.
                bool ok = db.Conn.ExecuteSQLTransaction("insert into t values(1,'a');\r\ninsert into t values(2,'b');\r\ninsert into no_such_table values(3);");

                Assert.False(ok);
                Assert.Equal(-1, db.Conn.IsCompleted);
                Assert.Contains("no_such_table", db.Conn.ErrorMessage);
                Assert.NotNull(db.Conn.ex);
                Assert.Equal(0, db.Conn.GetInt32("select count(*) from t"));

                // Semicolons without line breaks must also split statements, and a failed
                // transaction must not block the next one.
                Assert.True(db.Conn.ExecuteSQLTransaction("insert into t values(1,'a');insert into t values(2,'b');"));
                Assert.Equal(2, db.Conn.GetInt32("select count(*) from t"));
            }
        }

        [Fact]
        public void InsertFilesReproduceTheRowsOnAnotherDatabase()
        {
            const string create = "create table goods(code varchar(10) primary key, name varchar(30), price decimal(12,2), made datetime, note varchar(30))";
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            using (var from = new TestDb("from"))
            using (var to = new TestDb("to"))
            {
                from.Conn.Execute(create);
                to.Conn.Execute(create);
                // A doubled quote stores a single quote, and the verbatim back\\slash reaches
                // MariaDB as an escaped backslash. The file writer must escape both again for the
                // rows to match.
                from.Conn.Execute(@"insert into goods values('A1','苹果 ''红''',3.50,'2024-05-06 07:08:09',null),('A2','back\\slash',0,'2024-01-01',''),
                    ('A3','梨',12.25,null,'x'),('A4','n4',1,null,null),('A5','n5',2,null,null)");
                // A stale A1 on the target checks that replace overwrites a row instead of failing
                // on the key.
                to.Conn.Execute("insert into goods values('A1','old',1,null,null)");

                // Five rows with 2 as the size argument are expected to yield three files.
                var files = from.Conn.BuildMariaDBInsertFile(from.Conn.GetReader("select * from goods order by code"), "goods", Path.Combine(dir, "goods"), "replace", 2);
                // The connection is closed once the files are written. The comparison below
                // queries from.Conn again.
                from.Conn.Close();

                Assert.Equal(3, files.Count);
                foreach (string file in files)
                    Assert.True(to.Conn.ExecuteSQLTransaction(base_function.ReadAllFormatText(file)), to.Conn.ErrorMessage);

                string all = "select code,name,price,made,note from goods order by code";
                // Comparing the whole result texts catches any value altered by quoting or
                // formatting in the files.
                Assert.Equal(from.Conn.GetSQLResult(all), to.Conn.GetSQLResult(all));
            }
            Directory.Delete(dir, true);
        }
    }
}
