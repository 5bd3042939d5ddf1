using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using g;

namespace Jalmevik.Data
{
    /// <summary>
    /// 数据连接(本地数据库或总部服务器)
    /// </summary>
    public interface IForestConnection
    {
        string DBMS { get; set; }
        string Database { get; set; }
        string ErrorMessage { get; }
        Exception ex { get; }
        /// <summary>
        /// 最近一次操作: 1 成功, -1 失败
        /// </summary>
        int IsCompleted { get; }
        bool IsConnected { get; }
        void Open();
        void Open(string as_ini, string as_section);
        /// <summary>
        /// 第一行第一列的文本, 无数据时为空串
        /// </summary>
        string GetString(string as_sql);
        /// <summary>
        /// 全部结果的文本: 行以 \r\n, 列以 \t 分隔
        /// </summary>
        string GetSQLResult(string as_sql);
        /// <summary>
        /// 结果行(List&lt;xdic&gt;), 失败时为 null
        /// </summary>
        object GetSQLJSon(string as_sql);
        bool ExecuteSQL(string as_sql);
        bool ExecuteSQLTransaction(string as_sql);
        /// <summary>
        /// 执行过程调用 (execute 过程名 参数,... 或 call 过程名(参数,...))
        /// </summary>
        bool ExecuteProc(string as_sql);
        /// <summary>
        /// 服务器按票据规则生成的下一个票据号
        /// </summary>
        string GetServerBillid(string as_corpid, string as_billtype, string as_prefix);
        /// <summary>
        /// 以 rs 中与过程参数同名的值调用过程, 返回其结果行
        /// </summary>
        List<xdic> GetProcJson(string as_proc, xdic rs);
        /// <summary>
        /// rs["sql"] 的结果行
        /// </summary>
        object GetQueryResult(xdic rs);
        /// <summary>
        /// 查询结果写成 insert/replace 文件 as_file_N.sql (每文件 al_count 行), 返回文件名
        /// </summary>
        List<string> SQLBuildMariaDBInsertFile(string as_sql, string as_tbname, string as_file, string as_type, int al_count, string as_exclude = "", string as_single = "NO");
    }

    /// <summary>
    /// IForestConnection 各实现共用的过程、票据号和查询调用
    /// </summary>
    static class ForestCalls
    {
        /// <summary>
        /// Group 2 is the procedure name (word characters and dots). Group 3 is the argument text,
        /// with surrounding blanks and one trailing semicolon dropped; Singleline lets the
        /// arguments run over several lines.
        /// </summary>
        static readonly Regex ExecuteSyntax = new Regex(@"^\s*exec(ute)?\s+([\w.]+)\s*(.*?)\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>
        /// MariaDB 的过程调用: execute 过程名 参数,... 改为 call 过程名(参数,...)
        /// </summary>
        public static string ProcSyntax(string as_sql)
        {
            Match match = ExecuteSyntax.Match(as_sql);
            // For example, "exec p_close 'A',1;" becomes "call p_close('A',1)". Text that does not
            // start with exec or execute is returned unchanged, so a call statement passes through
            // as it is.
            return match.Success ? "call " + match.Groups[2].Value + "(" + match.Groups[3].Value + ")" : as_sql;
        }

        public static string GetServerBillid(IForestConnection conn, string as_corpid, string as_billtype, string as_prefix)
        {
            // All three arguments are quoted by sql_value, and the number itself comes from the
            // server function get_billid.
            return conn.GetString(string.Format("select get_billid({0},{1},{2})",
                ForestJson.sql_value(as_corpid), ForestJson.sql_value(as_billtype), ForestJson.sql_value(as_prefix)));
        }

        public static List<xdic> GetProcJson(IForestConnection conn, string as_proc, xdic rs)
        {
            // Parameter names come in declared order, so the call arguments line up by position.
            // Only procedures in the current schema are found.
            List<xdic> parms = conn.GetSQLJSon(string.Format("select parameter_name from information_schema.parameters where specific_schema=database() and specific_name={0} and routine_type='PROCEDURE' order by ordinal_position",
                ForestJson.sql_value(as_proc))) as List<xdic>;
            // Null means the lookup failed. An unknown procedure gives an empty list, which leads
            // to a call with no arguments.
            if (parms == null) return null;
            // Each argument is the value in rs under the parameter's name, quoted by sql_value.
            string ls_sql = "call " + as_proc + "(" + string.Join(",", parms.Select(parm => ForestJson.sql_value(rs[parm.GetString("parameter_name")]))) + ")";
            return conn.GetSQLJSon(ls_sql) as List<xdic>;
        }

        public static object GetQueryResult(IForestConnection conn, xdic rs)
        {
            return conn.GetSQLJSon(rs.GetString("sql"));
        }
    }

    /// <summary>
    /// 数据表及其建表语句
    /// </summary>
    public struct DbTable
    {
        public string name;
        public string CreateSQL;
    }
}
