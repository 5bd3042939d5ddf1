// Stand-in for WinPuma's head office (HQ) server, which cannot be had here.
// It answers HttpConnection's requests (POST, JSON {key, database, action, sql, args}) on 127.0.0.1 at the
// port of WinPuma.ini [ServerConfig] Port, and runs each request's SQL for real on the MariaDB that
// WinPuma.ini [Main] names, in the database the request names (unpointx when it names none).
// Answer: {"ok":true,"columns":[...],"rows":[[...]],"affected":n} or {"ok":false,"error":"<MariaDB's error>"}.
// `invoke` of StartSuspProcess (PosPuma asks the HQ server to start its own thread that sends suspended orders
// down) gets a bare acknowledgement: that thread lives inside the HQ server, and this stand-in does not rebuild it.
//   HQServer.exe load  WinPuma.ini   creates the sample HQ: db502276 with the PUMA tables (ExData_Function)
//                                     and hq.sql's HQ-only tables, sample company, shop, goods and POS rows;
//                                     exchange (exchange.sql); and a sample MIS of the prinelix kind: mis (mis.sql)
//   HQServer.exe serve WinPuma.ini   serves requests until killed
//   HQServer.exe pos WinPuma.ini ADDRESS POSID
//                                     creates a POS terminal's database maxpos on the MariaDB at ADDRESS (user and
//                                     password of WinPuma.ini [POS], as PosPuma reads them): the MAXPOS tables and pos.sql's sample sales
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Jalmevik;
using Jalmevik.Data;
using Jalmevik.Forest;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace HQServer
{
    static class Program
    {
        static string ini;

        static SQLDbConnection Connect(string database)
        {
            SQLDbConnection conn = new SQLDbConnection();
            OptionCarry opt = new OptionCarry(ini);
            conn.ServerName = opt.GetString("Main", "ServerName");
            conn.ServerPort = opt.GetString("Main", "ServerPort", "3306");
            conn.Logid = opt.GetString("Main", "Logid");
            conn.LogPass = opt.GetString("Main", "LogPass");
            conn.Database = database;
            conn.Open();
            return conn;
        }

        static int Main(string[] args)
        {
            ini = Path.GetFullPath(args[1]);
            if (args[0] == "load") return Load();
            if (args[0] == "pos") return LoadPos(args[2], args[3]);
            Serve(new OptionCarry(ini).GetString("ServerConfig", "Port", "7295"));
            return 0;
        }

        static int Load()
        {
            using (SQLDbConnection conn = Connect(""))
            {
                foreach (string database in new[] { "db502276", "unpointx", "mis", "exchange" })
                    conn.Execute("drop database if exists " + database + "; create database " + database + ";");
                ExData_Function ex = new ExData_Function("PUMA");
                foreach (string database in new[] { "db502276", "mis" })
                {
                    conn.Database = database;
                    conn.Open();
                    foreach (string table in ex.DBTableList("PUMA"))
                        if (!conn.DBObjectExists(table)) conn.Execute(ex.TBCreateSQL(table));
                    conn.Execute(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, database == "mis" ? "mis.sql" : "hq.sql")));
                }
                conn.Execute(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "exchange.sql")));
            }
            Console.WriteLine("sample HQ loaded: unpointx, db502276, exchange; sample MIS: mis");
            return 0;
        }

        static int LoadPos(string address, string posid)
        {
            OptionCarry opt = new OptionCarry(ini);
            using (SQLDbConnection conn = new SQLDbConnection())
            {
                conn.ServerName = address;
                conn.ServerPort = "3306";
                conn.Logid = opt.GetString("POS", "Logid");
                conn.LogPass = opt.GetString("POS", "LogPass");
                conn.Execute("drop database if exists maxpos; create database maxpos;");
                conn.Database = "maxpos";
                conn.Open();
                ExData_Function ex = new ExData_Function("MAXPOS");
                foreach (string table in ex.DBTableList("MAXPOS"))
                    if (!conn.DBObjectExists(table)) conn.Execute(ex.TBCreateSQL(table));
                conn.Execute(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pos.sql")).Replace("{posid}", posid));
            }
            Console.WriteLine("POS " + posid + " loaded: maxpos on " + address);
            return 0;
        }

        static void Serve(string port)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("HQ stand-in on 127.0.0.1:" + port);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        static void Answer(HttpListenerContext context)
        {
            object answer;
            try
            {
                JObject request;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    request = JObject.Parse(reader.ReadToEnd());
                answer = Run(request);
            }
            catch (Exception e)
            {
                answer = new { ok = false, error = e.Message };
            }
            byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer, new JsonSerializerSettings { DateFormatString = "yyyy-MM-dd HH:mm:ss" }));
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        static readonly string[] Services = { "StartSuspProcess" };

        static object Run(JObject request)
        {
            if ((string)request["key"] == null || (string)request["key"] == string.Empty) throw new Exception("程序密钥无效");
            string action = (string)request["action"];
            string database = (string)request["database"];
            string sql = (string)request["sql"];
            switch (action)
            {
                case "ping":
                    using (Connect(database == string.Empty ? "unpointx" : database)) return new { ok = true };
                case "invoke":
                    if (!Services.Contains(sql)) throw new Exception("服务不存在: " + sql);
                    return new { ok = true };
            }
            using (SQLDbConnection conn = Connect(database == string.Empty ? "unpointx" : database))
            {
                switch (action)
                {
                    case "query":
                        using (DbDataReader dr = conn.GetReader(sql))
                        {
                            string[] columns = Enumerable.Range(0, dr.FieldCount).Select(dr.GetName).ToArray();
                            List<object[]> rows = new List<object[]>();
                            while (dr.Read())
                                rows.Add(Enumerable.Range(0, dr.FieldCount).Select(i => dr.IsDBNull(i) ? null : dr.GetValue(i)).ToArray());
                            return new { ok = true, columns, rows };
                        }
                    case "execute":
                        return new { ok = true, affected = conn.Execute(sql) };
                    case "transaction":
                        conn.ExecuteTransaction(sql);
                        return new { ok = true };
                }
            }
            throw new Exception("未知请求: " + action);
        }
    }
}
