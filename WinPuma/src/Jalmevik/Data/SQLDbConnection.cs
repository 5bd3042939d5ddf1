using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text;
using g;
using Jalmevik.Space;
using MySqlConnector;

namespace Jalmevik.Data
{
    /// <summary>
    /// 数据库连接: MariaDB/MySQL (MySqlConnector), SQL Server (SqlClient), 其余按 ODBC
    /// </summary>
    public class SQLDbConnection : IForestConnection, IDisposable, ICloneable
    {
        public string DBMS { get; set; } = "MariaDB";
        public string ConnectionType { get; set; } = string.Empty;
        public string Driver { get; set; } = string.Empty;
        public string OdbcDriver { get; set; } = string.Empty;
        public string OleDBDriver { get; set; } = string.Empty;
        public string ServerName { get; set; } = string.Empty;
        public string ServerIP { get; set; } = string.Empty;
        public string ServerPort { get; set; } = string.Empty;
        public string Logid { get; set; } = string.Empty;
        public string LogPass { get; set; } = string.Empty;
        public string Database { get; set; } = string.Empty;
        public string CorpID { get; set; } = string.Empty;

        public DbConnection BaseConnection { get; private set; }
        /// <summary>
        /// Open 的结果: 0 成功, -1 失败
        /// </summary>
        public int status { get; private set; }
        public string ErrorMessage { get; private set; } = string.Empty;
        public string Errmsg { get { return ErrorMessage; } }
        public Exception ex { get; private set; }
        public int IsCompleted { get; private set; }

        public bool IsConnected
        {
            get { return BaseConnection != null && BaseConnection.State == ConnectionState.Open; }
        }

        private bool IsMariaDB
        {
            // The DBMS name is matched in any case. MariaDB and MySQL share the MySqlConnector
            // path, and any other name that is not SQL Server goes to ODBC.
            get { return "MARIADB,MYSQL".Split(',').Contains(DBMS.ToUpper()); }
        }

        private bool IsSqlServer
        {
            get { return "MSS,MSSQL,SQLSERVER,SQL SERVER".Split(',').Contains(DBMS.ToUpper()); }
        }

        private string Host
        {
            // ServerIP wins over ServerName. Load copies ServerName into ServerIP, so after Load
            // both hold the ini value.
            get { return ServerIP != string.Empty ? ServerIP : ServerName; }
        }

        public string ConnectionString
        {
            get
            {
                // A blank port means 3306, and a port that is not a number makes uint.Parse throw.
                // With pooling off, disposing the connection ends the server session.
                // TreatTinyAsBoolean false keeps tinyint columns numeric.
                if (IsMariaDB)
                    return new MySqlConnectionStringBuilder
                    {
                        Server = Host,
                        Port = ServerPort == string.Empty ? 3306u : uint.Parse(ServerPort),
                        UserID = Logid,
                        Password = LogPass,
                        Database = Database,
                        CharacterSet = "utf8mb4",
                        SslMode = MySqlSslMode.None,
                        AllowUserVariables = true,
                        ConvertZeroDateTime = true,
                        TreatTinyAsBoolean = false,
                        GuidFormat = MySqlGuidFormat.None,
                        DefaultCommandTimeout = 600,
                        ConnectionTimeout = 10,
                        Pooling = false,
                    }.ConnectionString;
                // SQL Server takes the port after a comma in Data Source, for example "host,1433".
                if (IsSqlServer)
                    return new SqlConnectionStringBuilder
                    {
                        DataSource = Host + (ServerPort == string.Empty ? "" : "," + ServerPort),
                        UserID = Logid,
                        Password = LogPass,
                        InitialCatalog = Database,
                        ConnectTimeout = 10,
                    }.ConnectionString;
                // The doubled braces produce literal braces around the driver name. OdbcDriver is
                // used before Driver.
                return string.Format("Driver={{{0}}};Server={1};Port={2};Database={3};Uid={4};Pwd={5};",
                    OdbcDriver != string.Empty ? OdbcDriver : Driver, Host, ServerPort, Database, Logid, LogPass);
            }
        }

        /// <summary>
        /// 打开连接; 未设置服务器时按程序 ini 的 [Main] (本地数据库)
        /// </summary>
        public void Open()
        {
            // With no host set, settings come from the program's own ini file, section Main. This
            // repeats on every Open until a host is set.
            if (Host == string.Empty) Load(AppInfo.ApplicationPath + "\\" + AppInfo.ModuleFileName + ".ini", "Main");
            // Any earlier connection is disposed before it is replaced.
            Close();
            try
            {
                if (IsMariaDB) BaseConnection = new MySqlConnection(ConnectionString);
                else if (IsSqlServer) BaseConnection = new SqlConnection(ConnectionString);
                else BaseConnection = new OdbcConnection(ConnectionString);
                BaseConnection.Open();
                status = 0;
                Succeeded();
            }
            catch (Exception e)
            {
                status = -1;
                Failed(e);
                // status, ex and ErrorMessage are recorded before the rethrow, so a caller that
                // catches can still read them.
                throw;
            }
        }

        /// <summary>
        /// 从 ini 的节读取连接: DBMS, ServerName, ServerPort, Logid, LogPass, Database
        /// </summary>
        public void Open(string as_ini, string as_section)
        {
            Load(as_ini, as_section);
            Open();
        }

        private void Load(string as_ini, string as_section)
        {
            OptionCarry opt = new OptionCarry(as_ini);
            DBMS = opt.GetString(as_section, "DBMS", DBMS);
            ServerName = opt.GetString(as_section, "ServerName", ServerName);
            // ServerIP is overwritten with ServerName, so an IP set earlier does not outlive a
            // load. For each key the current value is passed as the default.
            ServerIP = ServerName;
            ServerPort = opt.GetString(as_section, "ServerPort", ServerPort);
            Logid = opt.GetString(as_section, "Logid", Logid);
            LogPass = opt.GetString(as_section, "LogPass", LogPass);
            Database = opt.GetString(as_section, "Database", Database);
            CorpID = opt.GetString(as_section, "CorpID", CorpID);
        }

        public void Close()
        {
            BaseConnection?.Dispose();
            BaseConnection = null;
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// 同样设置的新连接(未打开)
        /// </summary>
        public object Clone()
        {
            // The clone keeps all settings but not the open connection, so the two never share one
            // DbConnection. It also starts with a cleared result state.
            SQLDbConnection conn = (SQLDbConnection)MemberwiseClone();
            conn.BaseConnection = null;
            conn.ex = null;
            conn.ErrorMessage = string.Empty;
            conn.IsCompleted = 0;
            return conn;
        }

        private void Succeeded()
        {
            IsCompleted = 1;
            ex = null;
            ErrorMessage = string.Empty;
        }

        private void Failed(Exception e)
        {
            IsCompleted = -1;
            ex = e;
            ErrorMessage = e.Message;
        }

        private DbCommand Command(string as_sql, DbTransaction tran = null)
        {
            // Commands open the connection on demand, so callers may skip Open.
            if (!IsConnected) Open();
            DbCommand cmd = BaseConnection.CreateCommand();
            cmd.CommandText = as_sql;
            // This is 600 seconds, the same as DefaultCommandTimeout in the MariaDB connection
            // string.
            cmd.CommandTimeout = 600;
            cmd.Transaction = tran;
            return cmd;
        }

        /// <summary>
        /// Records the outcome in IsCompleted, ex and ErrorMessage, then rethrows. The bool
        /// wrappers turn the throw into false.
        /// </summary>
        private T Run<T>(Func<T> work)
        {
            try
            {
                T result = work();
                Succeeded();
                return result;
            }
            catch (Exception e)
            {
                Failed(e);
                throw;
            }
        }

        /// <summary>
        /// 执行语句 (空语句不执行), args 依次绑定为 @p0, @p1 ...
        /// </summary>
        public int Execute(string as_sql, params object[] args)
        {
            return Run(() =>
            {
                // Blank SQL counts as success with 0 rows affected.
                if (string.IsNullOrWhiteSpace(as_sql)) return 0;
                using (DbCommand cmd = Command(as_sql))
                {
                    for (int i = 0; i < args.Length; i++)
                    {
                        DbParameter parm = cmd.CreateParameter();
                        // The SQL text must use the names @p0, @p1 and so on, in argument order. A
                        // null argument is sent as DBNull.
                        parm.ParameterName = "@p" + i;
                        parm.Value = args[i] ?? DBNull.Value;
                        cmd.Parameters.Add(parm);
                    }
                    return cmd.ExecuteNonQuery();
                }
            });
        }

        /// <summary>
        /// 在一个事务中执行 (空语句不执行), 失败时回滚并抛出异常
        /// </summary>
        public void ExecuteTransaction(string as_sql)
        {
            Run(() =>
            {
                if (string.IsNullOrWhiteSpace(as_sql)) return true;
                // The connection must be open here because the transaction is begun before Command
                // runs.
                if (!IsConnected) Open();
                using (DbTransaction tran = BaseConnection.BeginTransaction())
                {
                    try
                    {
                        using (DbCommand cmd = Command(as_sql, tran)) cmd.ExecuteNonQuery();
                        tran.Commit();
                    }
                    catch
                    {
                        // Rolls back, then rethrows the original error so that Run records it.
                        tran.Rollback();
                        throw;
                    }
                }
                return true;
            });
        }

        /// <summary>
        /// 在一个事务中执行, 失败时回滚, 返回 false 并记下 ex, ErrorMessage
        /// </summary>
        public bool ExecuteSQLTransaction(string as_sql)
        {
            try
            {
                ExecuteTransaction(as_sql);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool ExecuteSQL(string as_sql)
        {
            try
            {
                Execute(as_sql);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool ExecuteProc(string as_sql)
        {
            // Only MariaDB rewrites execute into call; SQL Server and ODBC get the text as given.
            return ExecuteSQL(IsMariaDB ? ForestCalls.ProcSyntax(as_sql) : as_sql);
        }

        public string GetServerBillid(string as_corpid, string as_billtype, string as_prefix)
        {
            return ForestCalls.GetServerBillid(this, as_corpid, as_billtype, as_prefix);
        }

        public List<xdic> GetProcJson(string as_proc, xdic rs)
        {
            return ForestCalls.GetProcJson(this, as_proc, rs);
        }

        public object GetQueryResult(xdic rs)
        {
            return ForestCalls.GetQueryResult(this, rs);
        }


        /// <summary>
        /// MariaDB 语法转为本连接的数据库语法
        /// </summary>
        public string FormatSQLSyntax(string as_sql)
        {
            if (IsMariaDB) return as_sql;
            // Only ifnull→isnull and now()→getdate() are rewritten, in any case. \b stops a name
            // such as "myifnull(" from matching.
            return System.Text.RegularExpressions.Regex.Replace(
                System.Text.RegularExpressions.Regex.Replace(as_sql, @"\bifnull\(", "isnull(", System.Text.RegularExpressions.RegexOptions.IgnoreCase),
                @"\bnow\(\)", "getdate()", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// 表的唯一键 (列逗号分隔, 键分号分隔): 唯一索引 PK_表名, 主键, 其余唯一索引, 最后 as_default (另开连接查询, 本连接可能正在读数据)
        /// </summary>
        public string GetTableKeycolumn(string as_tbname, string as_default)
        {
            // Keys are ordered as the index named PK_<table> (any case), then PRIMARY, then the
            // rest by index name. Columns inside a key follow the index order.
            string ls_sql = string.Format(@"select group_concat(k order by (case when lower(index_name)=lower('PK_{0}') then 0 when index_name='PRIMARY' then 1 else 2 end),index_name separator ';') from
                (select index_name,group_concat(column_name order by seq_in_index) as k from information_schema.statistics where table_schema=database() and table_name='{0}' and non_unique=0 group by index_name) u",
                as_tbname.Replace("'", "''"));
            string ls_key;
            // The lookup runs on a clone so that a reader still open on this connection is not
            // disturbed. The clone is disposed afterwards.
            using (SQLDbConnection meta = (SQLDbConnection)Clone()) ls_key = meta.GetString(ls_sql);
            // Example: unique keys "ID" and "CODE,ORGAN" with default "CODE" give
            // "ID;CODE,ORGAN;CODE".
            return ls_key == string.Empty ? as_default : ls_key + ";" + as_default;
        }

        /// <summary>
        /// 每行按 as_key 中第一个列都已读出的键先删后插的语句
        /// </summary>
        public string DataReaderToDeleteAndInsertSQL(IDataReader dr, string as_tbname, string as_key)
        {
            StringBuilder sb = new StringBuilder();
            string[] names = Enumerable.Range(0, dr.FieldCount).Select(dr.GetName).ToArray();
            // Each key becomes a list of column ordinals, and the first key whose columns are all
            // in the reader is used. First throws when no key is fully present.
            int[] li_keys = as_key.Split(';').Select(key => key.Split(',').Select(column => Array.FindIndex(names, name => string.Equals(name, column, StringComparison.OrdinalIgnoreCase))).ToArray())
                .First(key => !key.Contains(-1));
            while (dr.Read())
            {
                // Deleting before inserting lets the script run again: a row that already exists
                // is replaced, not duplicated.
                sb.AppendFormat("delete from {0} where {1};\r\n", as_tbname, string.Join(" and ", li_keys.Select(i => names[i] + "=" + ForestJson.sql_value(dr.GetValue(i)))));
                sb.AppendFormat("insert into {0}({1}) values ({2});\r\n", as_tbname, string.Join(",", names),
                    string.Join(",", Enumerable.Range(0, dr.FieldCount).Select(i => ForestJson.sql_value(dr.GetValue(i)))));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 数据集写成 as_dbms (MSS 为 SQL Server, 其余 MariaDB) 的 insert 文件, 每文件最多 al_count 行, as_single=YES 时每行一句
        /// </summary>
        public object DataReaderBuildInsertFile(IDataReader dr, string as_dbms, string as_tbname, string as_file, string as_type, string as_columns, string as_exclude, int al_count, string as_single)
        {
            // Only the value MSS, in any case, selects SQL Server output.
            return ForestJson.BuildInsertFile(dr, as_tbname, as_type, as_columns, as_exclude, as_file, al_count, as_single == "YES", as_dbms.ToUpper() == "MSS");
        }

        public DbDataReader GetReader(string as_sql)
        {
            // The caller owns the returned reader and must dispose it. The connection stays open
            // after the reader closes.
            return Run(() => Command(as_sql).ExecuteReader());
        }

        public IDataReader GetTableReader(string as_sql)
        {
            return GetReader(as_sql);
        }

        public bool Exists(string as_sql)
        {
            // Only whether a first row exists; the rest of the result is not read.
            using (DbDataReader dr = GetReader(as_sql)) return dr.Read();
        }

        public bool ExistsTable(string as_tbname)
        {
            return ExistsObject(as_tbname, "U");
        }

        /// <summary>
        /// 数据库对象是否存在: U 表, V 视图, P 过程, F 函数, 空为任意
        /// </summary>
        public bool ExistsObject(string as_name, string as_type)
        {
            // Single quotes are doubled for the literal. On MariaDB both sides are lowered;
            // elsewhere the name is compared as the server's collation does.
            string ls_name = as_name.Replace("'", "''");
            string ls_sql;
            if (!IsMariaDB)
                ls_sql = string.Format("select 1 from sysobjects where name='{0}'" + (as_type == string.Empty ? "" : " and type='{1}'"), ls_name, as_type);
            else
                ls_sql = string.Format(@"select 1 from (
                    select table_name as name,(case when table_type='VIEW' then 'V' else 'U' end) as type from information_schema.tables where table_schema=database()
                    union all
                    select routine_name,(case when routine_type='PROCEDURE' then 'P' else 'F' end) from information_schema.routines where routine_schema=database()
                    ) o where lower(o.name)=lower('{0}')" + (as_type == string.Empty ? "" : " and o.type='{1}'"), ls_name, as_type);
            return Exists(ls_sql);
        }

        public bool DBObjectExists(string as_name)
        {
            return ExistsObject(as_name, string.Empty);
        }

        private object Scalar(string as_sql)
        {
            using (DbDataReader dr = GetReader(as_sql))
                return dr.Read() && dr.FieldCount > 0 ? dr.GetValue(0) : null;
        }

        public string GetString(string as_sql)
        {
            return xjson.to_text(Scalar(as_sql));
        }

        public int GetInt32(string as_sql)
        {
            // The cast drops the fraction (12.9 gives 12) and throws OverflowException outside the
            // int range.
            return (int)GetDecimal(as_sql);
        }

        public long GetInt64(string as_sql)
        {
            return (long)GetDecimal(as_sql);
        }

        public decimal GetDecimal(string as_sql)
        {
            object value = Scalar(as_sql);
            // No row and NULL both give 0. Invariant culture makes "1.5" parse the same under any
            // locale.
            return value == null || value is DBNull ? 0m : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }

        public string GetSQLResult(string as_sql)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                using (DbDataReader dr = GetReader(as_sql))
                    while (dr.Read())
                    {
                        // Rows are separated only between each other, with no trailing \r\n. An
                        // empty result and a failure both give empty text.
                        if (sb.Length > 0) sb.Append("\r\n");
                        sb.Append(string.Join("\t", Enumerable.Range(0, dr.FieldCount).Select(i => xjson.to_text(dr.GetValue(i)))));
                    }
                return sb.ToString();
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public object GetSQLJSon(string as_sql)
        {
            try
            {
                List<xdic> rows = new List<xdic>();
                using (DbDataReader dr = GetReader(as_sql))
                    while (dr.Read())
                    {
                        xdic row = new xdic();
                        for (int i = 0; i < dr.FieldCount; i++)
                            row[dr.GetName(i)] = dr.IsDBNull(i) ? null : dr.GetValue(i);
                        rows.Add(row);
                    }
                return rows;
            }
            catch (Exception)
            {
                // Failure gives null and no rows gives an empty list. The error is kept in ex and
                // ErrorMessage.
                return null;
            }
        }

        /// <summary>
        /// 数据集写成 MariaDB 的 insert/replace 文件 as_file_N.sql, 每文件最多 al_count 行
        /// </summary>
        public List<string> BuildMariaDBInsertFile(IDataReader dr, string as_tbname, string as_file, string as_type, int al_count)
        {
            return ForestJson.BuildInsertFile(dr, as_tbname, as_type, string.Empty, string.Empty, as_file, al_count, false);
        }

        public List<string> SQLBuildMariaDBInsertFile(string as_sql, string as_tbname, string as_file, string as_type, int al_count, string as_exclude = "", string as_single = "NO")
        {
            try
            {
                // A blank table name is taken from the SQL text by gf_get_sqltable.
                string ls_tbname = as_tbname == string.Empty ? base_function.gf_get_sqltable(as_sql) : as_tbname;
                // Run records the outcome. The catch around it turns any failure, including one
                // from the table-name lookup, into null.
                return Run(() =>
                {
                    using (DbDataReader dr = GetReader(as_sql))
                        return ForestJson.BuildInsertFile(dr, ls_tbname, as_type, string.Empty, as_exclude, as_file, al_count, as_single == "YES");
                });
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
