/*
 * Starts a single-instance Windows Forms program. Main takes a lock, branches on the first
 * command-line argument, reads options from an ini file beside the executable and runs update
 * checks. It then runs initapp under a splash box and shows the main window. initapp connects to
 * an HTTP server with retries, resolves the corporation id and shop code through SQL queries, and
 * opens a second database connection on a worker thread with a 30-second limit. Static fields such
 * as zg, sqlca, CorpID, ShopCode and SYS carry this state to the rest of the program, so they are
 * only filled once initapp has finished. Two one-shot timers re-arm themselves, one forcing
 * garbage collection and one running a shop-exchange transfer. When another instance holds the
 * lock, SendMessage forwards a string to its windows through WM_COPYDATA.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Text;
using System.Security;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Diagnostics;
using System.Data;
using System.Runtime.InteropServices;
using Jalmevik.Data;
using Jalmevik.FWS;
using Jalmevik.Space;
using Jalmevik.Forest.Tools.ShopExchange;
using Jalmevik.Forest.Tiger;

namespace Jalmevik.Forest.WinPuma
{
    static class Program
    {
        public static string MisType = string.Empty;
        public static string CorpID = string.Empty;
        public static string ShopCode = string.Empty;

        /// <summary>
        /// HTTP connection created in initapp. GetCorpID runs its queries on it before it is closed
        /// and reconnected to the corporation database.
        /// </summary>
        public static HttpConnection zg = null;
        public static string ServerIP = string.Empty;
        /// <summary>
        /// Options loaded in Main from the module ini, then replaced in initapp by WinPuma.ini.
        /// </summary>
        public static OptionCarry opt = null;
        public static SQLDbConnection sqlca = null;

        /// <summary>
        /// Created by initapp when missing, as is TempPath.
        /// </summary>
        public static string LogsPath = AppInfo.ApplicationPath + "\\logs";
        public static string TempPath = AppInfo.ApplicationPath + "\\temp";
        public static bool IsUpdatePackageTimerRunning = false;

        public static bool IsDebugMode = false;
        /// <summary>
        /// Wrapped in commas, so an option value "a,b" becomes ",a,b,". Every entry, including the
        /// first and last, then has a comma on both sides.
        /// </summary>
        public static string ProcessList = string.Empty;

        /// <summary>
        /// The ref struct is marshalled with lpData as an ANSI string, matching the
        /// Encoding.Default byte count used as cbData.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        //本质上是对windows User32.dll的SendMessage函数声明  
        public static extern int SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, ref COPYDATASTRUCT pcd);
        //调用本身自带的User32.DLL文件
        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        //返回该窗口的handle句柄变量
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Window message that carries a COPYDATASTRUCT to another process.
        /// </summary>
        public const int WM_COPYDATA = 0x004A;

        [DllImport("Kernel32.dll")]
        public static extern IntPtr GetConsoleWindow();


        /// <summary>
        /// Field order must match the native COPYDATASTRUCT layout, because it is passed by
        /// reference to SendMessage.
        /// </summary>
        public struct COPYDATASTRUCT
        {
            public int dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a '...' SQL literal, e.g. a'b becomes
        /// a''b; null is returned unchanged.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// First records this workstation and IP against the licence row for the MAC, then reads
        /// the corporation id. Line breaks are stripped from the result. An empty result is
        /// returned as is, and initapp treats it as a configuration error.
        /// </summary>
        public static string GetCorpID(string ls_WorkStation, string ls_IPAddress, string ls_Mac)
        {
            string ls_message = string.Empty;
            string ls_CorpID = string.Empty;
            ls_message = string.Format("update sys_licenses set workstation='{1}',ipaddress='{2}' where mac='{0}'",
                SqlText(ls_Mac),
                SqlText(ls_WorkStation),
                SqlText(ls_IPAddress)
            );
            zg.ExecuteSQL(ls_message);

            // The system-wide CORPID config row wins when it exists; the NOT EXISTS clause lets
            // the licence row's corpid contribute only when that row is absent.
            ls_message = string.Format(@"
                    select message from unpointx.system_config where corpid='SYSTEM' and code='CORPID'	
                    union all
                    select corpid from SYS_LICENSES WHERE MAC='{0}' 
                        and not exists(select 1 from system_config where corpid='SYSTEM' and code='CORPID');",
                 SqlText(ls_Mac),
                 ls_WorkStation,
                 ls_IPAddress);

            ls_CorpID = zg.GetSQLResult(ls_message);
            // Any IsCompleted value other than 1 raises the connection's error text as an
            // exception.
            if (zg.IsCompleted != 1)
                throw new Exception(zg.ErrorMessage);
            ls_CorpID = ls_CorpID.Replace("\r\n", "").Replace("\n", "");
            return ls_CorpID;
        }


        [STAThread]
        static void Main(string[] args)
        {
            // When the lock is not obtained, the running copy is signalled and this process exits.
            g.xlocker xl = new g.xlocker();
            F.Init("恒启收银机通讯程序");

            // Encodings and the application key are set before any HttpConnection is created.
            Jalmevik.FWS.fencodings.init(null);
            HttpConnection.ApplicationKey = "YOUR-APPLICATION-KEY";

            string ls_ini = string.Empty;
            List<string> files = null;


            if (!xl.@lock)
            {
                try { SendMessage("aa"); } catch (TypeLoadException) { } //非Windows没有User32
                MsgBox.ShowToast("程序已经在运行。", "");
                return;
            }
            
            // "recover" and "dump" each open their own dialog and exit without reading options or
            // connecting.
            if (args != null && args.Length > 0 && args[0] == "recover")
            {
                w_recover win = new w_recover();
                win.ShowDialog();
                return;
            }
            else if (args != null && args.Length > 0 && args[0] == "dump")
            {
                ExecuteSQL.w_execute win = new ExecuteSQL.w_execute();
                win.ShowDialog();
                return;
            }
             

            // Only "debug" is recognised here; any other first argument is ignored.
            if (args != null && args.Length > 0)
            {
                if (args[0] == "debug")
                {
                    IsDebugMode = true;
                }
            }
            // The ini path is the application folder plus the module name, e.g. a module named
            // WinPuma reads WinPuma.ini there.
            ls_ini = AppInfo.ApplicationPath + "\\" + AppInfo.ModuleFileName + ".ini";
            opt = new OptionCarry(ls_ini);

            MisType = opt.GetString("Main", "MisType", "jalmevik");
            ProcessList = "," + opt.GetString("Main", "ProcessList", "").Trim() + ",";

            // A false result from AutoUpdate ends startup before any connection is made.
            if (!base_function.AutoUpdate())
            {
                return;
            }
            base_function.GetUpdatePackage();
            // initapp runs inside the splash box; a false result ends the program.
            if (!SplashBox.Work(initapp))
            {
                return;
            }

            // Created without a due time, then fired once immediately; the callback re-arms
            // itself.
            thClean = new System.Threading.Timer(CleanThreadWrapper);
            thClean.Change(0, -1);

            // The timer is created disabled so that the static timer field is assigned before the
            // first callback runs. Otherwise timer.Change inside the callback could hit a null
            // field. It is started at the Change(0, -1) call below.
            timer = new System.Threading.Timer(new TimerCallback((state) =>
            {
                try
                {
                    // The timer is stopped for the duration of the run and re-armed in finally.
                    // Runs therefore never overlap, and even the early returns schedule the next
                    // one.
                    timer.Change(-1, -1);
                    string ls_ini1 = AppInfo.ApplicationPath + "\\ShopExchange.ini";
                    if (!File.Exists(ls_ini1))
                        return;
                    OptionCarry opt1 = new OptionCarry(ls_ini1);

                    // An empty ServerFrom MisType disables the transfer for this tick.
                    string ls_MisType = opt1.GetString("ServerFrom", "MisType");
                    if (ls_MisType == string.Empty)
                        return;
                    // The exchange object is built once and kept. It is built only for the three
                    // listed corpid values; for others it stays null and the ?. call below skips
                    // the transfer.
                    if (n_ShopExchange == null)
                    {

                        if (SYS.corpid == "502276" || SYS.corpid == "500936" || SYS.corpid == "500436")
                        {
                            n_ShopExchange = Jalmevik.Forest.Tools.ShopExchange.ShopExchange.GetShopExchange(ls_MisType) as Jalmevik.Forest.Tools.ShopExchange.ShopExchange;
                            n_ShopExchange.iniFile = ls_ini1;
                            n_ShopExchange.LogFile = AppInfo.ApplicationPath + "\\logs\\ShopExchange_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".log";
                            // If the ServerTo connection fails, the object is discarded so the
                            // next tick retries from scratch.
                            try
                            {
                                n_ShopExchange.hc = new SQLDbConnection();
                                n_ShopExchange.hc.Open(n_ShopExchange.iniFile, "ServerTo");
                                n_ShopExchange.corpid = opt1.GetString("ServerTo", "corpid");
                            }
                            catch (Exception ee)
                            {
                                Console.WriteLine(ee.ToString());
                                n_ShopExchange = null;
                                return;
                            }
                            // If the ServerFrom connection fails, the already opened ServerTo
                            // connection is closed before the object is discarded.
                            try
                            {
                                n_ShopExchange.sqlca = new SQLDbConnection();
                                n_ShopExchange.sqlca.Open(n_ShopExchange.iniFile, "ServerFrom");
                            }
                            catch (Exception ee)
                            {
                                Console.WriteLine(ee.ToString());
                                (n_ShopExchange.hc as SQLDbConnection).Close();
                                n_ShopExchange = null;
                                return;
                            }
                        }
                    }
                    // Only the exact string "YES" enables the transfer.
                    if (opt1.GetString("Main", "AutoTrans") == "YES")
                    {
                        n_ShopExchange?.StartShopExProcess(n_ShopExchange.sqlca, n_ShopExchange.hc, null);
                    }
                }
                finally
                {
                    // Re-arms after TimerSencond seconds, e.g. 300 gives 300000 ms (five minutes).
                    timer?.Change(TimerSencond * 1000, -1);
                }
            }), null, -1, -1);
            timer.Change(0, -1);


            try
            {
                // sqlca is null when the database login failed or timed out in initapp.
                if (sqlca == null)
                {
                    MsgBox.ShowError("数据库连接失败!");
                    return;
                }
                // Blocks until the main window closes; the cleanup below runs afterwards.
                Application.Run(new w_main());

            }
            finally
            {
                // The exchange timer is stopped and released even if the main window throws;
                // errors while disposing are ignored.
                try
                {
                    timer?.Change(-1, -1);
                    timer?.Dispose();
                }
                catch { }
                finally
                {
                    timer = null;
                }
            }
            // After the window closes, files under temp created more than seven days ago are
            // deleted, and files that cannot be deleted are skipped.
            files = base_function.GetDirectoryFileList(
                AppInfo.ApplicationPath + "\\temp\\",
                "*.*",
                SearchOption.AllDirectories
            );
            foreach (string fileName in files)
            {
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(fileName);
                if (fileInfo.CreationTime < DateTime.Now.AddDays(-7d))
                {
                    try
                    {
                        File.Delete(fileName);
                    }
                    catch { }
                }
            }

            thClean.Dispose();
        }

        /// <summary>
        /// Forces a collection, then re-arms in finally so the callback repeats every 10000 ms even
        /// if the collection throws.
        /// </summary>
        private static void CleanThreadWrapper(object state)
        {
            try
            {
                try
                {
                    GC.Collect();
                }
                catch { }
            }
            finally
            {
                thClean.Change(10000, -1);
            }
        }


        /// <summary>
        /// Fills zg, CorpID, ShopCode, SYS and sqlca in that order, reporting progress to the
        /// splash box. Connection and configuration failures are thrown as exceptions, except for
        /// the database login, which leaves sqlca null.
        /// </summary>
        static void initapp(ISplashBox wb)
        {
            string ls_Mac = string.Empty;
            int ll_check = 0;


            if (!Directory.Exists(LogsPath))
                Directory.CreateDirectory(LogsPath);
            if (!Directory.Exists(TempPath))
                Directory.CreateDirectory(TempPath);

            string ls_Server = string.Empty;
            string ls_sql = string.Empty;

            wb.SetStatus("正在初始化系统.");
            opt = new OptionCarry("WinPuma.ini");
            ServerIP = opt.GetString("Main", "ServerIP");
            // For a local server the MAC string comes from this machine's MAC list. Otherwise it
            // is the remote MAC of ServerIP.
            if (ServerIP == "127.0.0.1" || ServerIP.ToLower() == "localhost")
            {
                try
                {
                    ls_Mac = base_function.GetMac();
                    ls_Mac = base_function.GetLocalMacList();
                }
                catch { }
            }
            else
            {
                ls_Mac = base_function.getRemoteMac(ServerIP);
            }


            // DBMS is fixed to "HTTP", so the HTTP branch is the one taken and zg is set there.
            string DBMS = "HTTP";
            switch (DBMS.ToUpper())
            {
                case "HTTP":
                    HttpConnection.ApplicationKey = "YOUR-APPLICATION-KEY";
                    zg = new HttpConnection();
                    break;
                case "OLEDBxx":
                case "ODBCxx":
                    SQLDbConnection sqlca1 = new SQLDbConnection();
                    break;
            }

            zg.IsBackground = false;
            zg.ConnectionType = DBMS.ToUpper();
            wb.SetStatus("正在初始化系统..");
            zg.ServerName = opt.GetString("ServerConfig", "Server");
            // The port defaults to 7295 when the ini has none.
            zg.ServerPort = opt.GetString("ServerConfig", "Port", "7295");


            // Up to 10 attempts, each failure followed by a 2-second sleep, so about 20 seconds
            // pass before the failure is raised.
            while (ll_check < 10)
            {
                zg.Connect();
                if (zg.IsConnected)
                {
                    break;
                }
                else
                {
                    Thread.Sleep(2000);
                    ll_check++;
                }
            }
            if (!zg.IsConnected)
                throw new WarningException("服务器连接失败");

            ls_Server = base_function.GetLocalComputerName();
            CorpID = GetCorpID(ls_Server, ServerIP, ls_Mac);
            if (CorpID == string.Empty)
                throw new System.Exception("未正确配置服务器!");
            // Reconnects to the corporation database, named "db" plus the id, e.g. CorpID 123
            // gives db123.
            zg.Close();

            wb.SetStatus("正在初始化系统...");
            zg.Database = "db" + CorpID;
            zg.Connect();


            // With a MAC string shorter than 5 characters, or a server name with that suffix, the
            // shop code comes from the Shop option instead of the database.
            if (ls_Mac.Length < 5 || zg.ServerName.EndsWith("jalmevik.cc"))
            {
                ShopCode = opt.GetString("Main", "Shop");
            }
            else
            {
                // Picks the lowest PUMA posid whose stored mac appears inside the MAC string,
                // which may list several addresses.
                ls_sql = string.Format("select min(posid) from poslist where type='PUMA' and ('{0}' like concat('%',mac,'%') or '{0}'='') ", SqlText(ls_Mac));
                ShopCode = zg.GetSQLResult(ls_sql).Replace("\r\n", "").Replace("\n", "");
            }

            // On a development computer whose name appears in DevelopmentComputer, an unmatched
            // shop falls back to the lowest PUMA posid.
            if (base_function.DevelopmentComputer.ToLower().IndexOf(ls_Server) >= 0 && ShopCode == string.Empty)
            {
                ls_sql = string.Format("select min(posid) from poslist where type='PUMA'", ls_Mac);
                ShopCode = zg.GetString(ls_sql).Replace("\r\n", "").Replace("\n", "");
            }
            // The last query is written to logs\error.txt before startup is aborted.
            if (ShopCode == string.Empty)
            {
                File.WriteAllText(AppInfo.ApplicationPath + "\\logs\\error.txt", ls_sql, Encoding.Default);
                throw new System.Exception("系统配置错误!");
            }
            wb.SetStatus("正在初始化系统....");

            // The database is opened on a background thread so that the 30000 ms wait below bounds
            // the login time. A timeout leaves sqlca null, and Main then reports the connection
            // failure.
            AutoResetEvent signal = new AutoResetEvent(false);
            new Thread(() =>
            {
                Thread.CurrentThread.IsBackground = true;
                try
                {
                    try
                    {
                        sqlca = new SQLDbConnection();
                        sqlca.Open("WinPuma.ini", "Main");
                        // A nonzero status or a closed connection is turned into an exception,
                        // which the outer catch maps to a null sqlca.
                        if (sqlca.status != 0 || !sqlca.IsConnected)
                            throw new System.Exception("数据库登录失败: " + sqlca.Errmsg);

                        try
                        {
                            // SYS is filled here; a failure to read the organisation name is
                            // ignored.
                            SYS.corpid = CorpID;
                            SYS.organ = ShopCode;
                            ls_sql = string.Format("select name from db{0}.sys_organ where code='{1}'", CorpID, SqlText(ShopCode));
                            SYS.name = zg.GetString(ls_sql);
                        }
                        catch { }

                        try
                        {
                            // The contract_organ table is dropped once it holds more than 50000
                            // rows; errors here are ignored.
                            ls_sql = "select count(*) from puma.contract_organ";
                            decimal dec = sqlca.GetDecimal(ls_sql);
                            if (dec > 50000)
                            {
                                ls_sql = "drop table puma.contract_organ";
                                sqlca.ExecuteSQLTransaction(ls_sql);
                            }
                        }
                        catch { }
                    }
                    catch (System.Exception)
                    {
                        sqlca = null;
                    }
                }
                finally
                {
                    signal?.Set();
                }
            }).Start();
            if (!signal.WaitOne(30000))
            {
                sqlca = null;
            }
            signal.Close();
            signal = null;
            
        }

        private static System.Threading.Timer thClean = null;

        public static string IsUpdownRunning = "NO";
        public static sys_profile SYS = new sys_profile();
        public static System.Threading.Timer timer = null;
        public static ShopExchange n_ShopExchange = null;
        public static int TimerSencond = 300;

        /// <summary>
        /// Starts from a null target, so the result is whatever the two-argument overload builds
        /// from zgSource.
        /// </summary>
        public static HttpConnection InitFromIForestConnection(HttpConnection zgSource)
        {
            HttpConnection zgTarget = null;
            zgTarget = InitFromIForestConnection(zgTarget, zgSource);
            return zgTarget;
        }

        /// <summary>
        /// Copies server, port, database and corporation settings chosen by
        /// zgSource.ConnectionType; DbRequired is copied afterwards.
        /// </summary>
        public static HttpConnection InitFromIForestConnection(HttpConnection zgTarget, HttpConnection zgSource)
        {
            switch (zgSource.ConnectionType.ToUpper())
            {
                case "HTTP":
                    HttpConnection http = new HttpConnection();
                    http.ServerName = zgSource.ServerName;
                    http.ServerIP = zgSource.ServerIP;
                    http.ServerPort = zgSource.ServerPort;
                    http.DBMS = zgSource.DBMS;
                    http.Database = zgSource.Database;
                    http.CorpID = zgSource.CorpID;
                    zgTarget = http;
                    break;
                case "OLEDB":
                case "ODBC":
                    SQLDbConnection sqlca = new SQLDbConnection();
                    sqlca.ConnectionType = zgSource.ConnectionType;
                    sqlca.DBMS = zgSource.DBMS;
                    sqlca.Driver = zgSource.Driver;
                    sqlca.OdbcDriver = zgSource.OdbcDriver;
                    sqlca.OleDBDriver = zgSource.OleDBDriver;
                    sqlca.ServerName = zgSource.ServerName;
                    sqlca.ServerIP = zgSource.ServerIP;
                    sqlca.ServerPort = zgSource.ServerPort;
                    sqlca.Logid = zgSource.Logid;
                    sqlca.LogPass = zgSource.LogPass;
                    sqlca.Database = zgSource.Database;
                    sqlca.CorpID = zgSource.CorpID;
                    break;
            }
            zgTarget.DbRequired = zgSource.DbRequired;
            return zgTarget;
        }

        /// <summary>
        /// Loads corpid and organ from the module ini to build the workstation title. The string
        /// then goes to other processes with the same module name, the window with the base title,
        /// and the window with the title that includes the shop.
        /// </summary>
        public static void SendMessage(string strText)
        {
            IntPtr windowHandle = IntPtr.Zero;
            string str = AppInfo.ModuleFileName;
            Process[] processesByName = null;
            COPYDATASTRUCT lParam;
            lParam.dwData = 0;
            lParam.lpData = null;
            string text = "恒启收银机通讯程序";
            string ini_file = string.Empty;

            // The current process handle is passed as wParam with each message.
            IntPtr myHandle = System.Diagnostics.Process.GetCurrentProcess().Handle;
            int myId = System.Diagnostics.Process.GetCurrentProcess().Id;
            ini_file = AppInfo.ApplicationPath + "\\" + AppInfo.ModuleFileName + ".ini";
            if (File.Exists(ini_file))
            {
                try
                {
                    OptionCarry opt = new OptionCarry(ini_file);
                    SYS.corpid = opt.GetString("Main", "corpid");
                    SYS.organ = opt.GetString("Main", "organ");
                    using (HttpConnection zg = new HttpConnection())
                    {
                        zg.Open(ini_file, "ServerConfig");
                        string ls_sql = string.Format("select name from db{0}.sys_organ where code='{1}'", SYS.corpid, SqlText(SYS.organ));
                        SYS.name = zg.GetString(ls_sql);
                    }
                }
                catch { }
            }

            //发送给全部自身的进程
            processesByName = System.Diagnostics.Process.GetProcessesByName(str);
            foreach (System.Diagnostics.Process p in processesByName)
            {
                // The sending process is skipped so that it does not message itself.
                if (p.Id == myId)
                {
                    continue;
                }
                IntPtr hWnd = p.MainWindowHandle;
                System.Console.WriteLine(p.ProcessName);
                lParam.cbData = Encoding.Default.GetBytes(strText).Length; //传递字符串所占的字节数
                lParam.lpData = strText;
                SendMessage(hWnd, WM_COPYDATA, myHandle, ref lParam);
            }

            //发送至默认工作台标题
            text = "恒启收银机通讯程序";
            windowHandle = FindWindow(null, text);
            if (windowHandle != IntPtr.Zero)
            {
                lParam.cbData = Encoding.Default.GetBytes(strText).Length; //传递字符串所占的字节数
                lParam.lpData = strText;
                SendMessage(windowHandle, WM_COPYDATA, myHandle, ref lParam);
            }

            //发送至当前工作台标题
            text = "恒启收银机通讯程序" + " -- [" + SYS.organ + "]" + SYS.name;
            windowHandle = FindWindow(null, text);
            if (windowHandle != IntPtr.Zero)
            {
                lParam.cbData = Encoding.Default.GetBytes(strText).Length; //传递字符串所占的字节数
                lParam.lpData = strText;
                SendMessage(windowHandle, WM_COPYDATA, myHandle, ref lParam);
            }

        }
    }
}
