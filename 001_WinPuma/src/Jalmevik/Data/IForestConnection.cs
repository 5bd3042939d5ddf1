using System;
using System.Collections.Generic;
using System.Data.Common;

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
        /// 执行过程调用
        /// </summary>
        bool ExecuteProc(string as_sql);
        /// <summary>
        /// 查询结果写成 insert/replace 文件 as_file_N.sql (每文件 al_count 行), 返回文件名
        /// </summary>
        List<string> SQLBuildMariaDBInsertFile(string as_sql, string as_tbname, string as_file, string as_type, int al_count, string as_exclude = "", string as_single = "NO");
    }

    /// <summary>
    /// 数据表及其建表语句
    /// </summary>
    public struct DbTable
    {
        public string name;
        public string CreateSQL;
    }

    public abstract class AniceeDbConnectionBase
    {
        public abstract DbDataReader GetReader(string as_sql);
        public abstract bool Exists(string as_sql);
    }
}
