/*
 * Implements the data connection over HTTP. Each operation serializes a JSON body holding the
 * static key, the target database, an action name, the SQL text and optional arguments, and POSTs
 * it to a URL built from ServerIP or ServerName plus ServerPort. Request is the single path to the
 * server: it parses the reply, treats ok=false as an exception and records the outcome in
 * IsCompleted, ex and ErrorMessage, which the public methods then read or rethrow. Query turns the
 * columns/rows reply into a DataTable, and GetSQLJSon, GetSQLResult, GetString and the dump
 * builder derive their shapes from it. Connecting is only a ping, and Close only clears a flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using g;
using Jalmevik.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Jalmevik.FWS
{
    /// <summary>
    /// 总部服务器连接: 把 SQL 以 JSON POST 到 http://Server:Port/, 服务器在 Database 中执行并返回
    /// {"ok":true|false,"error":"...","columns":[...],"rows":[[...],...],"affected":n}
    /// </summary>
    public class HttpConnection : IForestConnection, IDisposable, ICloneable
    {
        /// <summary>
        /// 随每个请求发送的程序密钥
        /// </summary>
        public static string ApplicationKey = string.Empty;

        /// <summary>
        /// Of these settings, only ServerIP, ServerName, ServerPort and Database are read by this
        /// class's own code; the others are only stored here.
        /// </summary>
        public bool IsBackground { get; set; } = true;
        public string ConnectionType { get; set; } = "HTTP";
        public string ServerName { get; set; } = string.Empty;
        public string ServerIP { get; set; } = string.Empty;
        public string ServerPort { get; set; } = "7295";
        public string DBMS { get; set; } = "MariaDB";
        public string Database { get; set; } = string.Empty;
        public string CorpID { get; set; } = string.Empty;
        public string Driver { get; set; } = string.Empty;
        public string OdbcDriver { get; set; } = string.Empty;
        public string OleDBDriver { get; set; } = string.Empty;
        public string Logid { get; set; } = string.Empty;
        public string LogPass { get; set; } = string.Empty;
        public bool DbRequired { get; set; }

        /// <summary>
        /// Outcome state shared by every call: each Request overwrites IsCompleted, ex and
        /// ErrorMessage, so read them right after the call they describe.
        /// </summary>
        public bool IsConnected { get; private set; }
        public int IsCompleted { get; private set; }
        public string ErrorMessage { get; private set; } = string.Empty;
        public Exception ex { get; private set; }

        private string Url
        {
            get { return "http://" + (ServerIP != string.Empty ? ServerIP : ServerName) + ":" + ServerPort + "/"; }
        }

        /// <summary>
        /// 发出请求; 服务器或网络的错误记入 ex, ErrorMessage 并返回 null
        /// </summary>
        private JObject Request(string as_action, string as_sql, object args = null)
        {
            try
            {
                // Anonymous object serialized as key, database, action, sql and args; args is null
                // unless ServiceInvoke passes a value.
                string ls_body = JsonConvert.SerializeObject(new { key = ApplicationKey, database = Database, action = as_action, sql = as_sql, args });
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
                request.Method = "POST";
                request.ContentType = "application/json; charset=utf-8";
                // 600000 ms, ten minutes, for both the response wait and stream reads, which
                // allows long-running server statements to finish.
                request.Timeout = 600000;
                request.ReadWriteTimeout = 600000;
                byte[] body = Encoding.UTF8.GetBytes(ls_body);
                using (Stream stream = request.GetRequestStream()) stream.Write(body, 0, body.Length);
                string ls_answer;
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    ls_answer = reader.ReadToEnd();
                // Decimal float parsing keeps numeric cells exact instead of routing them through
                // double, and DateParseHandling.None leaves date strings as text, so Value later
                // hands them back as sent.
                JObject answer = JsonConvert.DeserializeObject<JObject>(ls_answer, new JsonSerializerSettings { FloatParseHandling = FloatParseHandling.Decimal, DateParseHandling = DateParseHandling.None });
                // A reply with ok=false is thrown into the catch below, so server-reported errors
                // and network errors are recorded the same way.
                if (!(bool)answer["ok"]) throw new Exception((string)answer["error"]);
                IsCompleted = 1;
                ex = null;
                ErrorMessage = string.Empty;
                return answer;
            }
            catch (Exception e)
            {
                // Failure path: IsCompleted becomes -1, the exception is kept in ex so that Open
                // and GetString can rethrow it, and null tells the caller the request failed.
                IsCompleted = -1;
                ex = e;
                ErrorMessage = e.Message;
                return null;
            }
        }

        public bool Connect()
        {
            // No socket or session is kept; each Request creates its own web request, so being
            // connected only means the last ping succeeded.
            IsConnected = Request("ping", null) != null;
            return IsConnected;
        }

        public void Open()
        {
            // ex is the exception captured by the failed ping, so the caller sees the network or
            // server message.
            if (!Connect()) throw ex;
        }

        /// <summary>
        /// 从 ini 的节读取: Server, Port, Database
        /// </summary>
        public void Open(string as_ini, string as_section)
        {
            // ServerIP is not read from the ini, so an IP assigned earlier still takes precedence
            // in Url over the Server value read here.
            OptionCarry opt = new OptionCarry(as_ini);
            ServerName = opt.GetString(as_section, "Server", ServerName);
            ServerPort = opt.GetString(as_section, "Port", ServerPort);
            Database = opt.GetString(as_section, "Database", Database);
            Open();
        }

        public void Close()
        {
            // Only the flag is cleared, so Close and Dispose can be called repeatedly with the
            // same effect.
            IsConnected = false;
        }

        public void Dispose()
        {
            Close();
        }

        public object Clone()
        {
            // The shallow copy keeps every server setting but resets the outcome state, so the
            // clone starts unconnected with IsCompleted 0 until its first request.
            HttpConnection conn = (HttpConnection)MemberwiseClone();
            conn.IsConnected = false;
            conn.IsCompleted = 0;
            conn.ex = null;
            conn.ErrorMessage = string.Empty;
            return conn;
        }

        private static object Value(JToken token)
        {
            // JSON null becomes a C# null; any other cell must be a primitive JValue, because the
            // cast rejects nested arrays or objects.
            return token.Type == JTokenType.Null ? null : ((JValue)token).Value;
        }

        private DataTable Query(string as_sql)
        {
            JObject answer = Request("query", as_sql);
            if (answer == null) return null;
            DataTable table = new DataTable();
            // Columns are typed object so that mixed value types from the JSON rows load without
            // conversion; each row array must list its cells in column order.
            foreach (JToken column in answer["columns"]) table.Columns.Add((string)column, typeof(object));
            foreach (JArray row in answer["rows"]) table.Rows.Add(row.Select(Value).ToArray());
            return table;
        }

        public object GetSQLJSon(string as_sql)
        {
            DataTable table = Query(as_sql);
            if (table == null) return null;
            List<xdic> rows = new List<xdic>();
            foreach (DataRow row in table.Rows)
            {
                xdic dic = new xdic();
                // Rows.Add stored the JSON nulls as DBNull, and this check turns them back into
                // plain nulls in the xdic.
                foreach (DataColumn column in table.Columns) dic[column.ColumnName] = row.IsNull(column) ? null : row[column];
                rows.Add(dic);
            }
            return rows;
        }

        public string GetSQLResult(string as_sql)
        {
            DataTable table = Query(as_sql);
            if (table == null) return string.Empty;
            // Rows are joined with \r\n and cells with \t after passing through xjson.to_text; a
            // failed request also yields an empty string, which only IsCompleted tells apart from
            // an empty result.
            return string.Join("\r\n", table.Rows.Cast<DataRow>().Select(row => string.Join("\t", row.ItemArray.Select(xjson.to_text))));
        }

        /// <summary>
        /// 第一行第一列的文本; 请求失败时抛出异常
        /// </summary>
        public string GetString(string as_sql)
        {
            DataTable table = Query(as_sql);
            if (table == null) throw ex;
            // Unlike GetSQLResult, a failed request throws here, while a successful query with no
            // rows or no columns yields an empty string.
            return table.Rows.Count > 0 && table.Columns.Count > 0 ? xjson.to_text(table.Rows[0][0]) : string.Empty;
        }

        public bool ExecuteSQL(string as_sql)
        {
            // Success means only that the server answered ok; the affected count in the reply is
            // not returned.
            return Request("execute", as_sql) != null;
        }

        public bool ExecuteSQLTransaction(string as_sql)
        {
            // Differs from ExecuteSQL only in the action name sent to the server.
            return Request("transaction", as_sql) != null;
        }

        public bool ExecuteProc(string as_sql)
        {
            // The exec or execute form is rewritten first; for example, "exec p_day 1,'a'" becomes
            // "call p_day(1,'a')", and any other text passes through unchanged.
            return ExecuteSQL(ForestCalls.ProcSyntax(as_sql));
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
        /// 调用服务器上的服务
        /// </summary>
        public bool ServiceInvoke(string as_service, object args)
        {
            // The service name travels in the sql field and args is serialized beside it; only
            // success or failure comes back.
            return Request("invoke", as_service, args) != null;
        }

        public List<string> SQLBuildMariaDBInsertFile(string as_sql, string as_tbname, string as_file, string as_type, int al_count, string as_exclude = "", string as_single = "NO")
        {
            DataTable table = Query(as_sql);
            if (table == null) return null;
            // An empty table name falls back to the table or alias parsed from the outer from
            // clause of the query.
            string ls_tbname = as_tbname == string.Empty ? base_function.gf_get_sqltable(as_sql) : as_tbname;
            // Rows are read from the in-memory table with all columns, since the column list is
            // empty, minus as_exclude; as_single "YES" writes one statement per row.
            using (DataTableReader dr = table.CreateDataReader())
                return ForestJson.BuildInsertFile(dr, ls_tbname, as_type, string.Empty, as_exclude, as_file, al_count, as_single == "YES");
        }
    }
}
