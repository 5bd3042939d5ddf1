/*
 * Turns values and row sets into SQL text for MariaDB, or for SQL Server when asked. sql_value
 * renders one literal, ColumnList chooses the columns, and StatementHead builds the "verb into
 * table(cols) values " prefix that to_sql and BuildInsertFile then fill with rows. The dictionary
 * form of to_sql builds each statement in memory from the keys that row actually has. The reader
 * form streams rows into numbered files through BuildInsertFile, which collects rows into one
 * multi-row statement until al_count rows are buffered and then hands the buffer to WriteSqlFile.
 * WriteSqlFile ends the pending statement, writes the file in fencodings.Default and clears the
 * shared buffer for the next file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using g;
using Jalmevik.FWS;
using Jalmevik.Space;

namespace Jalmevik
{
    public static class ForestJson
    {
        public static string GetItem(xdic dic, string as_key)
        {
            // A null dictionary reads as an empty string instead of throwing.
            return dic == null ? string.Empty : dic.GetString(as_key);
        }

        /// <summary>
        /// 列表中 as_keycol=as_keyvalue 的第一行的 as_valuecol 值(文本)
        /// </summary>
        public static object GetListValue(List<xdic> list, string as_keycol, string as_keyvalue, string as_valuecol)
        {
            // Keys compare case-insensitively; a null list or no match yields null, and a match's
            // value comes back as text through GetString.
            xdic row = list?.Find(dic => string.Equals(dic.GetString(as_keycol), as_keyvalue, StringComparison.OrdinalIgnoreCase));
            return row?.GetString(as_valuecol);
        }

        /// <summary>
        /// 值的 SQL 字面量: MariaDB 的, ab_mss 时 SQL Server 的
        /// </summary>
        public static string sql_value(object value, bool ab_mss = false)
        {
            // Sample outputs: true gives 1, a byte array 0A FF gives 0x0AFF, the text it's gives
            // 'it''s', and with ab_mss it gives N'it''s'.
            if (value == null || value is DBNull) return "NULL";
            if (value is bool) return (bool)value ? "1" : "0";
            if (value is DateTime) return "'" + ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
            if (value is byte[]) return "0x" + BitConverter.ToString((byte[])value).Replace("-", "");
            if (value is decimal || value is double || value is float || value is int || value is long || value is short || value is byte
                || value is uint || value is ulong || value is ushort || value is sbyte)
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            if (ab_mss) return "N'" + xjson.to_text(value).Replace("'", "''") + "'";
            // MariaDB also treats backslash as an escape in string literals by default, so
            // backslashes are doubled before the quotes are; the SQL Server branch only doubles
            // quotes.
            return "'" + xjson.to_text(value).Replace("\\", "\\\\").Replace("'", "''") + "'";
        }

        private static List<string> ColumnList(IEnumerable<string> names, string as_columns, string as_exclude)
        {
            // Both lists are wrapped in commas so that exclusion matches whole names
            // case-insensitively; excluding "id,memo" gives ",id,memo," and drops a column ID but
            // keeps idx.
            string ls_exclude = "," + (as_exclude ?? string.Empty).ToLower() + ",";
            // A blank as_columns means all available names in source order; otherwise the explicit
            // list is used in its own order, trimmed and without empty entries.
            List<string> columns = (as_columns ?? string.Empty).Trim() == string.Empty
                ? names.ToList()
                : as_columns.Split(',').Select(col => col.Trim()).Where(col => col != string.Empty).ToList();
            return columns.Where(col => ls_exclude.IndexOf("," + col.ToLower() + ",") < 0).ToList();
        }

        private static string StatementHead(string as_table, string as_type, List<string> columns)
        {
            // A blank type defaults to insert; any other text, such as replace, is used as the
            // verb exactly as given.
            string ls_type = (as_type ?? string.Empty).Trim() == string.Empty ? "insert" : as_type.Trim();
            return ls_type + " into " + as_table + "(" + string.Join(",", columns) + ") values ";
        }

        /// <summary>
        /// 一行(xdic/字典)或多行(列表)生成 insert/replace 语句, 每行一句, 只写行中有的列
        /// </summary>
        public static string to_sql(object data, string as_table, string as_type, string as_columns, string as_exclude, string as_end, int al_count = 0)
        {
            // A single dictionary is wrapped as a one-row list, data that is not enumerable yields
            // no rows, and elements that are not dictionaries are skipped.
            IEnumerable rows = data is IDictionary ? new object[] { data } : data as IEnumerable ?? new object[0];
            StringBuilder sb = new StringBuilder();
            foreach (object row in rows)
            {
                IDictionary dic = row as IDictionary;
                if (dic == null) continue;
                // Listed columns that a row lacks are dropped for that row only, so statements
                // within one call can have different column lists.
                List<string> columns = ColumnList(dic.Keys.Cast<string>(), as_columns, as_exclude).FindAll(col => dic.Contains(col));
                sb.Append(StatementHead(as_table, as_type, columns))
                  .Append("(" + string.Join(",", columns.Select(col => sql_value(dic[col]))) + ")")
                  .Append(as_end).AppendLine();
            }
            return sb.ToString();
        }

        /// <summary>
        /// 数据集写成 temp 目录下的 SQL 文件(每文件 al_count 行), 返回以 ; 分隔的文件名
        /// </summary>
        public static string to_sql(IDataReader dr, string as_table, string as_type, string as_columns, string as_exclude, string as_end, int al_count)
        {
            // Files go to the temp folder under the program directory, created when absent, and a
            // GUID in the base name gives repeated exports of the same table distinct names.
            string ls_path = AppInfo.ApplicationPath + "\\temp\\";
            if (!Directory.Exists(ls_path)) Directory.CreateDirectory(ls_path);
            List<string> files = BuildInsertFile(dr, as_table, as_type, as_columns, as_exclude,
                ls_path + as_table + "_" + Guid.NewGuid().ToString("N"), al_count, false);
            // The file names are joined with ;, and an empty result means no rows were read.
            return string.Join(";", files);
        }

        /// <summary>
        /// 数据集写成 SQL 文件 as_file_N.sql, 每文件最多 al_count 行; ab_single 时每行一句; ab_mss 时为 SQL Server 语法
        /// </summary>
        public static List<string> BuildInsertFile(IDataReader dr, string as_table, string as_type, string as_columns, string as_exclude,
            string as_file, int al_count, bool ab_single, bool ab_mss = false)
        {
            List<string> files = new List<string>();
            // Reader field names in ordinal order, which also serve as the column list when
            // as_columns is blank.
            string[] names = Enumerable.Range(0, dr.FieldCount).Select(dr.GetName).ToArray();
            List<string> columns = ColumnList(names, as_columns, as_exclude);
            // Each chosen column maps to its reader ordinal case-insensitively; a name the reader
            // lacks gets -1 and is written as NULL in every row.
            int[] ordinals = columns.Select(col => Array.FindIndex(names, name => string.Equals(name, col, StringComparison.OrdinalIgnoreCase))).ToArray();
            string ls_head = StatementHead(as_table, as_type, columns);
            StringBuilder sb = new StringBuilder();
            int ll_rows = 0;
            while (dr.Read())
            {
                string ls_row = "(" + string.Join(",", ordinals.Select(i => i < 0 ? "NULL" : sql_value(dr.GetValue(i), ab_mss))) + ")";
                // In batch mode the first row of a file opens the statement and later rows follow
                // after a comma, giving one multi-row statement per file; single mode repeats the
                // head for every row.
                if (ab_single || ll_rows == 0) sb.Append(ls_head).Append(ls_row);
                else sb.Append(",\r\n").Append(ls_row);
                if (ab_single) sb.Append(";\r\n");
                ll_rows++;
                // For example, with al_count 2 and 5 rows, files _1 and _2 get two rows each as
                // the count is reached and the leftover row goes to _3 after the loop; al_count 0
                // or less puts everything in _1.
                if (al_count > 0 && ll_rows >= al_count)
                {
                    files.Add(WriteSqlFile(as_file, files.Count + 1, sb, ab_single));
                    ll_rows = 0;
                }
            }
            // With no rows no file is written and the list is empty.
            if (ll_rows > 0) files.Add(WriteSqlFile(as_file, files.Count + 1, sb, ab_single));
            return files;
        }

        private static string WriteSqlFile(string as_file, int al_no, StringBuilder sb, bool ab_single)
        {
            // Single mode already ended each row with a semicolon, so only the open multi-row
            // statement needs one.
            if (!ab_single) sb.Append(";\r\n");
            string ls_file = as_file + "_" + al_no + ".sql";
            File.WriteAllText(ls_file, sb.ToString(), fencodings.Default);
            // Clearing the caller's buffer is what lets BuildInsertFile start the next file empty.
            sb.Clear();
            return ls_file;
        }
    }
}
