/*
 * Data rows and parameters travel as xdic, a case-insensitive dictionary whose reads never throw
 * for a missing key. Its typed getters turn a value into text with xjson.to_text and parse that
 * text, falling back to 0 or DateTime.MinValue. xjson turns JSON text into nested xdic and list
 * values and serialises with one date format. xdic_ext.query walks such nests by dotted path, and
 * xerr appends exceptions to a daily log file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Jalmevik.Space;
using Newtonsoft.Json;

namespace g
{
    /// <summary>
    /// 数据行/参数字典(键不分大小写)
    /// </summary>
    public class xdic : Dictionary<string, object>
    {
        public xdic() : base(StringComparer.OrdinalIgnoreCase) { }

        /// <summary>
        /// new xdic(键1, 值1, 键2, 值2, ...)
        /// </summary>
        public xdic(params object[] as_pairs) : this()
        {
            // Items are read two at a time; an odd trailing item is ignored and a repeated key
            // keeps its last value.
            for (int i = 0; i + 1 < as_pairs.Length; i += 2)
                this[Convert.ToString(as_pairs[i])] = as_pairs[i + 1];
        }

        /// <summary>
        /// Hides the base indexer so a missing key reads as null; code holding the object as a
        /// plain Dictionary still gets the base indexer, which throws.
        /// </summary>
        public new object this[string key]
        {
            get { object value; return TryGetValue(key, out value) ? value : null; }
            set { base[key] = value; }
        }

        public string GetString(string key)
        {
            return xjson.to_text(this[key]);
        }

        public int GetInt32(string key)
        {
            // The decimal is cut toward zero, so "2.7" gives 2; a value outside the int range
            // makes the conversion throw OverflowException.
            return (int)GetDecimal(key);
        }

        public decimal GetDecimal(string key)
        {
            decimal ldc_value;
            // Invariant culture with NumberStyles.Any reads "1,234.50" as 1234.50; null, DBNull or
            // non-numeric text gives 0.
            return decimal.TryParse(GetString(key), NumberStyles.Any, CultureInfo.InvariantCulture, out ldc_value) ? ldc_value : 0m;
        }

        public DateTime GetDateTime(string key)
        {
            object value = this[key];
            if (value is DateTime) return (DateTime)value;
            DateTime ldt_value;
            // A stored DateTime comes back untouched; other values are parsed from their text in
            // the current culture, and unparsable text gives DateTime.MinValue.
            return DateTime.TryParse(GetString(key), out ldt_value) ? ldt_value : DateTime.MinValue;
        }
    }

    /// <summary>
    /// 文本配置字典(键不分大小写, 无此键时为空串)
    /// </summary>
    public class xdicstring : Dictionary<string, string>
    {
        public xdicstring() : base(StringComparer.OrdinalIgnoreCase) { }

        public new string this[string key]
        {
            // A missing key and a stored null both read as an empty string.
            get { string value; return TryGetValue(key, out value) ? value ?? string.Empty : string.Empty; }
            set { base[key] = value; }
        }
    }

    /// <summary>
    /// 单实例锁
    /// </summary>
    class xlocker : Jalmevik.Space.instance_locker
    {
        public bool @lock
        {
            get { return get_lock(); }
        }
    }

    public static class xdic_ext
    {
        /// <summary>
        /// 按路径 "a.b.c" 读取嵌套字典的值
        /// </summary>
        public static object query(xdic rs, string as_path)
        {
            object value = rs;
            foreach (string key in as_path.Split('.'))
            {
                IDictionary dic = value as IDictionary;
                // Only dictionaries are walked, so a path cannot step into a list; any missing
                // step yields null rather than an error.
                if (dic == null || !dic.Contains(key)) return null;
                value = dic[key];
            }
            return value;
        }

        public static string to_string(this List<xdic> rs)
        {
            return xjson.to_string(rs);
        }
    }

    public static class xjson
    {
        public static string to_string(object value)
        {
            return JsonConvert.SerializeObject(value, new JsonSerializerSettings { DateFormatString = "yyyy-MM-dd HH:mm:ss" });
        }

        /// <summary>
        /// JSON 对象转为 xdic (对象数组为 List&lt;xdic&gt;, 其余数组为 List&lt;object&gt;); 空文本为空 xdic
        /// </summary>
        public static xdic to_xdic(string json)
        {
            // Whitespace-only text gives an empty xdic; otherwise the root must be a JSON object,
            // since the cast fails for an array or a scalar.
            return json.Trim() == string.Empty ? new xdic() : (xdic)from_token(Newtonsoft.Json.Linq.JToken.Parse(json));
        }

        private static object from_token(Newtonsoft.Json.Linq.JToken token)
        {
            switch (token.Type)
            {
                case Newtonsoft.Json.Linq.JTokenType.Object:
                    xdic dic = new xdic();
                    foreach (var item in (Newtonsoft.Json.Linq.JObject)token) dic[item.Key] = from_token(item.Value);
                    return dic;
                case Newtonsoft.Json.Linq.JTokenType.Array:
                    var items = token.Select(from_token).ToList();
                    // An array becomes List<xdic> only when every element is an object; an empty
                    // array passes All and so becomes an empty List<xdic>, while [1,{}] stays a
                    // List<object>.
                    return items.All(item => item is xdic) ? (object)items.Cast<xdic>().ToList() : items;
                default:
                    return ((Newtonsoft.Json.Linq.JValue)token).Value;
            }
        }

        /// <summary>
        /// 单个值的文本形式(日期 yyyy-MM-dd HH:mm:ss, 空值为空串)
        /// </summary>
        public static string to_text(object value)
        {
            if (value == null || value is DBNull) return string.Empty;
            if (value is DateTime) return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss");
            // Numbers use the invariant culture, so decimal 1.5 becomes "1.5" whatever the
            // machine's locale.
            if (value is IFormattable) return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            return value.ToString();
        }
    }

    public static class xerr
    {
        /// <summary>
        /// 异常写入 logs\error_yyyyMMdd.log
        /// </summary>
        public static void save_exception(Exception ex)
        {
            // Any failure while logging is swallowed, so reporting an error never throws into the
            // caller.
            try
            {
                string ls_path = AppInfo.ApplicationPath + "\\logs";
                if (!Directory.Exists(ls_path)) Directory.CreateDirectory(ls_path);
                File.AppendAllText(ls_path + "\\error_" + DateTime.Now.ToString("yyyyMMdd") + ".log",
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + ex + "\r\n", Encoding.UTF8);
            }
            catch { }
        }
    }
}
