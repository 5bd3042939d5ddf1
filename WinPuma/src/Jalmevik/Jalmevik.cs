/*
 * Shared helpers. AppInfo locates the program directory and base file name, from which the ini,
 * temp and update paths are formed. fencodings holds the encoding used to read and write text and
 * SQL files, and MsgBox shows captioned message boxes and a self-closing notice. base_function
 * gathers self-update, network, string and SQL-text helpers. The update helpers work as a pair:
 * GetUpdatePackage copies a newer zip from the configured path into the update folder, and on a
 * later start AutoUpdate unpacks it over the program directory and restarts the program. The SQL
 * helpers first blank out parenthesised subqueries so that only the outermost from and where are
 * examined.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Jalmevik.FWS;
using Jalmevik.Space;

namespace Jalmevik.Space
{
    public static class AppInfo
    {
        /// <summary>
        /// 程序所在目录(无结尾分隔符)
        /// </summary>
        public static string ApplicationPath
        {
            // BaseDirectory ends with a separator; trimming it lets callers append "\\" themselves
            // without doubling it.
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/'); }
        }

        /// <summary>
        /// 程序文件名(无扩展名)
        /// </summary>
        public static string ModuleFileName
        {
            // The entry assembly's file name without extension, for example WinPuma for
            // WinPuma.exe; the fixed name is used when there is no entry assembly.
            get { return Path.GetFileNameWithoutExtension(System.Reflection.Assembly.GetEntryAssembly()?.Location ?? "WinPuma"); }
        }
    }
}

namespace Jalmevik.FWS
{
    public static class fencodings
    {
        /// <summary>
        /// 文本文件的编码
        /// </summary>
        public static Encoding Default = new UTF8Encoding(false);

        /// <summary>
        /// A null argument restores UTF-8 without BOM, so this method never sets Default to null.
        /// </summary>
        public static void init(Encoding encoding)
        {
            Default = encoding ?? new UTF8Encoding(false);
        }
    }
}

namespace System
{
    public static class MsgBox
    {
        /// <summary>
        /// Starts as the product name, is replaced by F.Init and titles every box here as well as
        /// the captions of the forms.
        /// </summary>
        public static string Caption = Application.ProductName;

        public static void ShowError(string text)
        {
            MessageBox.Show(text, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// 提示后自动关闭
        /// </summary>
        public static void ShowToast(string text, string title)
        {
            // The notice is shown modally, so the call blocks until the WinForms timer, which
            // ticks on the UI thread that the modal loop keeps pumping, closes it after 3000 ms.
            using (Form toast = new Form())
            using (Timer timer = new Timer())
            {
                toast.Text = title == string.Empty ? Caption : title;
                toast.FormBorderStyle = FormBorderStyle.FixedToolWindow;
                toast.StartPosition = FormStartPosition.CenterScreen;
                toast.Size = new Drawing.Size(300, 100);
                toast.TopMost = true;
                toast.Controls.Add(new Label { Text = text, Dock = DockStyle.Fill, TextAlign = Drawing.ContentAlignment.MiddleCenter });
                timer.Interval = 3000;
                timer.Tick += (sender, e) => toast.Close();
                timer.Start();
                toast.ShowDialog();
            }
        }
    }
}

namespace Jalmevik
{
    public static class F
    {
        /// <summary>
        /// 设置程序标题
        /// </summary>
        public static void Init(string as_title)
        {
            // Only MsgBox calls and forms created afterwards see the new caption.
            MsgBox.Caption = as_title;
        }
    }

    /// <summary>
    /// Base for message-style errors; ServerWarningException derives from it, so one catch handles
    /// both.
    /// </summary>
    public class WarningException : Exception
    {
        public WarningException(string message) : base(message) { }
    }

    /// <summary>
    /// 服务器端功能的提示性错误
    /// </summary>
    public class ServerWarningException : WarningException
    {
        public ServerWarningException(string message) : base(message) { }
    }

    public static class base_function
    {
        private static string IniFile
        {
            get { return AppInfo.ApplicationPath + "\\" + AppInfo.ModuleFileName + ".ini"; }
        }

        /// <summary>
        /// 开发用计算机名(ini [Main] DevelopmentComputer, 逗号分隔)
        /// </summary>
        public static string DevelopmentComputer
        {
            // A new OptionCarry is created on every read instead of a cached one being kept.
            get { return new OptionCarry(IniFile).GetString("Main", "DevelopmentComputer"); }
        }

        /// <summary>
        /// 有更新包 update\程序名.zip 时解压覆盖程序目录, 程序文件时间记为安装时间(同一包不再取), 重新启动并返回 false; 否则返回 true
        /// </summary>
        public static bool AutoUpdate()
        {
            // Only a package named after the program in the update folder is installed; without
            // one the method returns true and start-up continues.
            string ls_package = AppInfo.ApplicationPath + "\\update\\" + AppInfo.ModuleFileName + ".zip";
            if (!File.Exists(ls_package)) return true;
            string ls_exe = System.Reflection.Assembly.GetEntryAssembly().Location;
            // Windows allows a running executable to be renamed but not overwritten, so it is
            // moved to .old, after removing an earlier .old, to free its name for the extracted
            // copy.
            if (File.Exists(ls_exe + ".old")) File.Delete(ls_exe + ".old");
            File.Move(ls_exe, ls_exe + ".old");
            using (System.IO.Compression.ZipArchive zip = System.IO.Compression.ZipFile.OpenRead(ls_package))
                foreach (System.IO.Compression.ZipArchiveEntry entry in zip.Entries)
                {
                    // Entries with an empty Name are directory entries and are skipped; each
                    // file's folder is created first and existing files are overwritten.
                    if (entry.Name == string.Empty) continue;
                    string ls_file = Path.Combine(AppInfo.ApplicationPath, entry.FullName);
                    Directory.CreateDirectory(Path.GetDirectoryName(ls_file));
                    System.IO.Compression.ZipFileExtensions.ExtractToFile(entry, ls_file, true);
                }
            // Stamping the new executable with the current time makes GetUpdatePackage ignore a
            // source package that is not newer than this install.
            File.SetLastWriteTime(ls_exe, DateTime.Now);
            File.Delete(ls_package);
            // The new copy starts with this instance's arguments, skipping the first command-line
            // element, which is the program itself; false tells the caller to end this instance.
            System.Diagnostics.Process.Start(ls_exe, string.Join(" ", Environment.GetCommandLineArgs().Skip(1)));
            return false;
        }

        /// <summary>
        /// 从 ini [Main] UpdatePath 取较新的更新包到 update 目录, 下次启动时安装
        /// </summary>
        public static void GetUpdatePackage()
        {
            string ls_path = new OptionCarry(IniFile).GetString("Main", "UpdatePath");
            string ls_source = Path.Combine(ls_path, AppInfo.ModuleFileName + ".zip");
            // Nothing happens when UpdatePath is unset or holds no package for this program.
            if (ls_path == string.Empty || !File.Exists(ls_source)) return;
            // For example, a package written at 09:00 is ignored when the executable was stamped
            // at 10:00.
            if (File.GetLastWriteTime(ls_source) <= File.GetLastWriteTime(System.Reflection.Assembly.GetEntryAssembly().Location)) return;
            Directory.CreateDirectory(AppInfo.ApplicationPath + "\\update");
            File.Copy(ls_source, AppInfo.ApplicationPath + "\\update\\" + AppInfo.ModuleFileName + ".zip", true);
        }

        public static string GetLocalComputerName()
        {
            return Environment.MachineName;
        }

        private static IEnumerable<System.Net.NetworkInformation.NetworkInterface> LocalInterfaces()
        {
            // Loopback adapters and those without a 6-byte hardware address are left out; the
            // operational state is not checked here.
            return System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()
                .Where(nic => nic.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Loopback
                    && nic.GetPhysicalAddress().GetAddressBytes().Length == 6);
        }

        private static string MacText(byte[] mac)
        {
            // Hyphen-separated upper-case hex pairs, the XX-XX-XX-XX-XX-XX form used by the MAC
            // methods.
            return BitConverter.ToString(mac);
        }

        /// <summary>
        /// 第一块工作中网卡的 MAC (XX-XX-XX-XX-XX-XX)
        /// </summary>
        public static string GetMac()
        {
            var nic = LocalInterfaces().FirstOrDefault(n => n.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up);
            return nic == null ? string.Empty : MacText(nic.GetPhysicalAddress().GetAddressBytes());
        }

        /// <summary>
        /// 本机全部网卡的 MAC, 逗号分隔
        /// </summary>
        public static string GetLocalMacList()
        {
            // Distinct removes repeated addresses when several adapters report the same one.
            return string.Join(",", LocalInterfaces().Select(n => MacText(n.GetPhysicalAddress().GetAddressBytes())).Distinct());
        }

        [System.Runtime.InteropServices.DllImport("iphlpapi.dll")]
        private static extern int SendARP(int destIp, int srcIp, byte[] mac, ref int macLen);

        /// <summary>
        /// 远程主机的 MAC (ARP); 取不到时为空串
        /// </summary>
        public static string getRemoteMac(string as_ip)
        {
            try
            {
                byte[] mac = new byte[6];
                int len = mac.Length;
                // The first address resolved for the name or IP text is packed into an int from
                // its bytes in the order they arrive, as SendARP takes it; resolution errors end
                // in the catch with an empty string.
                int ip = BitConverter.ToInt32(System.Net.Dns.GetHostAddresses(as_ip)[0].GetAddressBytes(), 0);
                // SendARP returns 0 on success, and the filled 6-byte buffer is then formatted
                // like the local MACs.
                return SendARP(ip, 0, mac, ref len) == 0 ? MacText(mac) : string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public static bool ping(string as_host)
        {
            try
            {
                using (System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping())
                    return ping.Send(as_host, 1000).Status == System.Net.NetworkInformation.IPStatus.Success;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsNumber(this string value)
        {
            decimal ldc_value;
            // Invariant culture with NumberStyles.Number: "1,234.50" and "-3" pass, while "1e3"
            // fails because exponents are not allowed.
            return decimal.TryParse(value, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out ldc_value);
        }

        public static bool IsDateTime(this string value)
        {
            DateTime ldt_value;
            // Uses the current culture, so the accepted date formats depend on the machine's
            // settings.
            return DateTime.TryParse(value, out ldt_value);
        }

        /// <summary>
        /// 子串出现次数
        /// </summary>
        public static int gf_posdegree(this string value, string as_find)
        {
            int li_count = 0;
            // Counts non-overlapping matches by resuming after each hit, so "aaaa" with "aa" gives
            // 2; an empty search string gives 0 because the length test ends the loop at once.
            for (int li_pos = value.IndexOf(as_find); li_pos >= 0 && as_find.Length > 0; li_pos = value.IndexOf(as_find, li_pos + as_find.Length))
                li_count++;
            return li_count;
        }

        public static string right(this string value, int al_len)
        {
            // The whole string comes back when it is not longer than al_len; "abcdef".right(2)
            // gives "ef".
            return value.Length <= al_len ? value : value.Substring(value.Length - al_len);
        }

        /// <summary>
        /// 读取文本文件(按 fencodings 编码, 有 BOM 时按 BOM)
        /// </summary>
        public static string ReadAllFormatText(string as_file)
        {
            // A missing file reads as an empty string.
            return File.Exists(as_file) ? File.ReadAllText(as_file, fencodings.Default) : string.Empty;
        }

        public static string readFile(string as_file)
        {
            return ReadAllFormatText(as_file);
        }

        public static List<string> GetDirectoryFileList(string as_path, string as_pattern, SearchOption option)
        {
            // A missing directory gives an empty list rather than an exception.
            if (!Directory.Exists(as_path)) return new List<string>();
            return Directory.GetFiles(as_path, as_pattern, option).ToList();
        }

        public static string GenerateGUID()
        {
            // The hyphenated 36-character form in upper case.
            return Guid.NewGuid().ToString().ToUpper();
        }

        /// <summary>
        /// Captures the text after a from up to where, group by, order by, having, limit, union, a
        /// join keyword, a semicolon or the end, which is the comma-separated table list.
        /// </summary>
        static readonly Regex FromClause = new Regex(@"\bfrom\s+(.+?)(\s+(where|group\s+by|order\s+by|having|limit|union|(left|right|inner|cross)?\s*join)\b|;|$)",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>
        /// 取查询语句主 from (不在括号内的) 后第 ai_index 个表的名称或别名
        /// </summary>
        public static string gf_get_sqltable(string as_sql, int ai_index = 0)
        {
            // 括号内的子查询换成空白, 只留最外层
            StringBuilder top = new StringBuilder(as_sql.Length);
            // Every character inside parentheses, the parentheses included, becomes a space, so
            // positions are kept; an unmatched ) at depth 0 stays as it is.
            int li_depth = 0;
            foreach (char c in as_sql)
            {
                if (c == '(') li_depth++;
                top.Append(li_depth > 0 ? ' ' : c);
                if (c == ')' && li_depth > 0) li_depth--;
            }
            Match match = FromClause.Match(top.ToString());
            if (!match.Success) return string.Empty;
            // For example, "select * from a x, b where c=1" gives "a x" and " b ", so index 0
            // returns x and index 1 returns b.
            string[] tables = match.Groups[1].Value.Split(',');
            if (ai_index >= tables.Length) return string.Empty;
            // 有别名时取别名 (from window_config pos_config 写入 pos_config)
            return tables[ai_index].Trim().Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Last();
        }

        static readonly Regex WhereTail = new Regex(@"\b(group\s+by|order\s+by|having|limit)\b", RegexOptions.IgnoreCase);
        /// <summary>
        /// Balancing-group pattern that matches one parenthesised span with all its nested pairs,
        /// so the Replace below blanks whole subqueries along with their parentheses.
        /// </summary>
        static readonly Regex Parens = new Regex(@"\((?>[^()]+|\((?<d>)|\)(?<-d>))*(?(d)(?!))\)");

        /// <summary>
        /// 给查询语句追加条件: as_where 以 and/or 开头时接在原条件后, 否则作为 where 条件
        /// </summary>
        public static string gf_add_where(this string as_sql, string as_where)
        {
            string ls_where = as_where.Trim();
            if (ls_where == string.Empty) return as_sql;
            // 括号内的子查询不算: 只看最外层的 from/where
            string ls_top = Parens.Replace(as_sql, m => new string(' ', m.Length));
            // The last outer from with spaces on both sides; when none is found the search starts
            // at position 0.
            int li_from = ls_top.LastIndexOf(" from ", StringComparison.OrdinalIgnoreCase);
            Match tail = WhereTail.Match(ls_top, Math.Max(li_from, 0));
            // The new text goes before the first group by, order by, having or limit after that
            // from, or else at the end of the text, past trailing blanks and a semicolon, which
            // stay after it.
            int li_tail = tail.Success ? tail.Index : as_sql.TrimEnd().TrimEnd(';').Length;
            string ls_head = as_sql.Substring(0, li_tail);
            // A where between that from and the insertion point decides whether the new text joins
            // an existing condition.
            bool lb_haswhere = Regex.IsMatch(ls_top.Substring(0, li_tail).Substring(Math.Max(li_from, 0)), @"\bwhere\b", RegexOptions.IgnoreCase);
            bool lb_join = Regex.IsMatch(ls_where, @"^(and|or)\b", RegexOptions.IgnoreCase);
            // For example, "select * from t" with "and a=1" gives "select * from t where 1=1 and
            // a=1", and "select * from t where b=2 order by c" with "a=1" gives "select * from t
            // where b=2 and a=1 order by c".
            if (lb_join && !lb_haswhere) ls_where = "1=1 " + ls_where;
            else if (!lb_join && lb_haswhere) ls_where = "and " + ls_where;
            return ls_head.TrimEnd() + (lb_haswhere ? " " : " where ") + ls_where + " " + as_sql.Substring(li_tail);
        }
    }
}
