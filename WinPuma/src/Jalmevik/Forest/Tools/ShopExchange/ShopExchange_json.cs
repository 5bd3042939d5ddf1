/*
 * Generates SELECT statements from a field-mapping document read from ShopExchange.json in the
 * application folder. The mapping is parsed once per instance into p. Each item key holds a list
 * of rows with name, target and default entries. ConvertFromShopExchange also needs an
 * '<item>_table' entry naming the source table, and aliases source columns to exchange names.
 * ConvertToShopExchange works the other way: it reads exchange-named columns from a table named
 * after the item.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Jalmevik.Forest.Tools.ShopExchange
{
    public class ShopExchange_json : ShopExchange
    {
        /// <summary>
        /// Loaded during construction, so a missing or malformed file surfaces when the object is
        /// created, not when a query is built.
        /// </summary>
        g.xdic p = g.xjson.to_xdic(Jalmevik.base_function.ReadAllFormatText(Jalmevik.Space.AppInfo.ApplicationPath + "\\ShopExchange.json"));
        /// <summary>
        /// Returns the empty string when no '_table' entry exists, and null when the item's row
        /// list is missing or empty. Example: with item X, table T and a row name=CODE,
        /// target=code, the result is "select T.code as CODE from T X".
        /// </summary>
        public virtual string ConvertFromShopExchange(string as_item)
        {
            var ls_result = string.Empty;
            List<g.xdic> datalist = null;
            StringBuilder lsb_sql = new StringBuilder();
            string ls_from = string.Empty;

            ls_from = p.GetString(as_item + "_table");
            if (ls_from == string.Empty) return string.Empty;
            datalist = p[as_item] as List<g.xdic>;
            if (datalist == null || datalist.Count <= 0) return null;
            var rows = datalist.FindAll(row => row.GetString("name") != string.Empty);
            foreach (var row in rows)
            {
                if (row.GetString("target") == string.Empty && row.GetString("default") == string.Empty) continue;
                if (row.GetString("target").StartsWith("("))
                {
                    lsb_sql.Append(row.GetString("target")).Append(" as ").Append(row.GetString("name")).AppendLine(",");
                    continue;
                }
                if (row.GetString("target") == string.Empty)
                {
                    lsb_sql.Append("'" + row.GetString("default") + "' as " + row.GetString("name")).AppendLine(",");
                    continue;
                }
                lsb_sql.Append(ls_from + "." + row.GetString("target")).Append(" as ").Append(row.GetString("name")).AppendLine(",");
            }
            // Strips the final comma and line break. If every row was skipped, the builder is
            // empty, and this subtraction throws ArgumentOutOfRangeException.
            lsb_sql.Length -= Environment.NewLine.Length + 1;
            ls_result = "select " + lsb_sql.ToString() + " from " + ls_from + " " + as_item;
            return ls_result;
        }
        /// <summary>
        /// A name starting with "(" is emitted as written. A row with a default but no name becomes
        /// a quoted literal aliased to target. Any other row selects as_item.name, and the item
        /// itself is the table name.
        /// </summary>
        public virtual string ConvertToShopExchange(string as_item)
        {
            var ls_result = string.Empty;
            List<g.xdic> datalist = null;
            StringBuilder lsb_sql = new StringBuilder();
            datalist = p[as_item] as List<g.xdic>;
            if (datalist == null || datalist.Count <= 0) return null;
            var rows = datalist.FindAll(row => row.GetString("name") != string.Empty || row.GetString("default") != string.Empty);
            foreach (var row in rows)
            {
                if (row.GetString("name") == string.Empty && row.GetString("default") == string.Empty) continue;
                if (row.GetString("name").StartsWith("("))
                {
                    lsb_sql.Append(row.GetString("name")).AppendLine(",");
                    continue;
                }
                if (row.GetString("name") == string.Empty)
                {
                    lsb_sql.Append("'" + row.GetString("default") + "' as " + row.GetString("target")).AppendLine(",");
                    continue;
                }
                lsb_sql.Append(as_item + "." + row.GetString("name")).AppendLine(",");
            }
            // Removes the last comma and line break, as in ConvertFromShopExchange, and likewise
            // throws when no row was appended.
            lsb_sql.Length -= Environment.NewLine.Length + 1;
            ls_result = "select " + lsb_sql.ToString() + " from " + as_item;
            return ls_result;
        }
    }
}
