/*
 * Holds the form subclasses, an export helper and the item, log and list-drawing types behind the
 * main window. w_main reads the register list from the source chosen by Program.MisType, sets the
 * title, and arms the sync and status-check timers. Each PosBase runs at most one background work
 * thread, guarded by a Forms timer that calls Stop after Timeout minutes. Its log entries go into
 * a list, and it notifies the form through Invoke. PumaListBox owner-draws each item as a coloured
 * bar with a work-status strip, progress fill, name and latest log line. PumaExchange creates
 * missing tables and builds delete-and-insert SQL through ExData_Function and the connection's
 * helpers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Data;
using System.Media;
using g;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using Jalmevik.Data;
using Jalmevik.FWS;
using System.Text;
namespace Jalmevik.Forest.WinPuma
{
    /// <summary>
    /// Adds nothing to PumaForm, so it has no sync timers and only the base load behaviour.
    /// </summary>
    class w_puma : PumaForm
    {
        public w_puma()
        {
        }
    }

    /// <summary>
    /// Variant that also starts the sync heartbeat and the register status check.
    /// </summary>
    class w_main : PumaForm
    {
        public override void PumaForm_Load(object sender, EventArgs e)
        {
            string ls_pconfig = string.Empty;
            string sql_Cmd = string.Empty;
            string sql_HdSmall = string.Empty;
            List<xdic> lxd_PosList = new List<xdic>();
            SQLDbConnection conn = null;
            string posid = string.Empty;
            string area = string.Empty;
            StringBuilder sTest = new StringBuilder();

            //取收银机列表
            sql_Cmd = string.Format(@"select '{1}' as CORPID,PosID,(case when ifnull(Ipaddress,'')='' then posid else Ipaddress end) as Ipaddress,'' as MAC,'' as GUID,Code,Area,RegCode,ServerID,Type,dbname,'2000-01-01' as LastDate,'2000-01-01' as NowDate,Remark,down from poslist 
				where (serverid='{0}' or not exists(select 1 from poslist where posid='{0}')) and ifnull(statu,'正常')<>'禁用'", (Program.ShopCode ?? string.Empty).Replace("'", "''"), (Program.CorpID ?? string.Empty).Replace("'", "''"));

            // The query above picks registers whose serverid is this shop's code, or every
            // register when no row has a posid equal to the shop code. Rows whose statu equals the
            // excluded literal are dropped, and a null statu counts as the other literal. Single
            // quotes are doubled before formatting so the codes stay inside their literals.
            // MisType is compared case-insensitively, and any value other than the two listed
            // leaves the list empty.
            switch (Program.MisType.ToLower())
            {
                case "jalmevik":
                    lxd_PosList = Program.zg.GetSQLJSon(sql_Cmd) as List<xdic>;
                    break;
                case "wusoft":
                    conn = new SQLDbConnection();
                    conn.Open("WinPuma.ini", "WusoftServer");
                    // Replaces every occurrence in the text, for a database dialect that uses
                    // isnull instead of ifnull.
                    sql_Cmd = sql_Cmd.Replace("ifnull(", "isnull(");
                    lxd_PosList = conn.GetSQLJSon(sql_Cmd) as List<xdic>;
                    conn.Close();
                    break;
            }

            Text = MsgBox.Caption;
            //取本地参数
            Text = "云帆收银机通讯程序 -- [" + SYS.organ + "]" + SYS.name;
            // The tray tooltip repeats the window title.
            TrayIcon.Text = Text;

            // PosPuma is created about 100 ms from now. If the 2-second heartbeats fire first
            // while Puma is still null, they retry every second.
            InitTimer.Start();
            //初始化心跳

            timer = new System.Threading.Timer(new TimerCallback(TimerHandler));
            //300000为5分钟，1000为1秒钟，2000为2秒 ,5000为5秒
            timer.Change(2000, 0);

            // A timer built without a due time stays idle until Change. Due 2000 ms with period 0
            // gives one first firing, and the callbacks re-arm it from there.
            _timer = new System.Threading.Timer(new TimerCallback(StatusCheck));
            _timer.Change(2000, 0);
        }
    }



    class PumaExchange
    {
        /// <summary>
        /// The "PUMA" instance supplies the table list, each table's create SQL and the data query
        /// used below.
        /// </summary>
        public ExData_Function exFun = new ExData_Function("PUMA");

        /// <summary>
        ///  网店和收银机通讯程序
        /// </summary>
        public static List<xdic> GetPosList(HttpConnection zg, PosBase ps)
        {
            string sql_cmd = string.Empty;
            // Single quotes in the shop code are doubled so it stays inside the SQL string
            // literal.
            sql_cmd = string.Format(@"select posid,ipaddress from poslist where serverid='{0}'", (Program.ShopCode ?? string.Empty).Replace("'", "''"));
            List<xdic> lxd_pos = zg.GetSQLJSon(sql_cmd) as List<xdic>;
            return lxd_pos;
        }

        /// <summary>
        /// Creates every table in the list for as_type that DBObjectExists reports as missing, and
        /// keeps going after a failure. It returns the number of failures, and as_errmsg holds only
        /// the last message. For example, if 2 of 3 tables fail, it returns 2 with the second
        /// error's text; if none fail, it returns 0 and as_errmsg is untouched.
        /// </summary>
        public int DatabaseInit(SQLDbConnection sqlca, string as_type, ref string as_errmsg)
        {
            string sqlText = string.Empty;
            int ll_ret = 0;
            List<string> lls_table = new List<string>();
            lls_table = exFun.DBTableList(as_type);
            foreach (string tbname in lls_table)
            {
                sqlText = exFun.TBCreateSQL(tbname);
                try
                {
                    if (!sqlca.DBObjectExists(tbname))
                        sqlca.Execute(sqlText);
                }
                catch (Exception ex)
                {
                    as_errmsg = ex.Message;
                    ll_ret++;
                }
            }
            return ll_ret;
        }

        /// <summary>
        /// Builds the data query for one item over the window from ad_last to now, formats it for
        /// this connection's dialect, and reads the rows. It then turns them into a
        /// delete-then-insert script keyed on the table's key column; the script is returned to the
        /// caller and is not executed here.
        /// </summary>
        public string GetPosUpdateSQL(SQLDbConnection sqlpuma, string as_posid, string as_item, DateTime ad_last)
        {
            string sqlText = string.Empty;
            string ls_lastdate = ad_last.ToString("yyyy-MM-dd HH:mm:ss");
            string ls_nowdate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            string ls_copidOrg = string.Empty;
            string ls_rcopidOrg = string.Empty;
            string ls_corpId = Program.CorpID;
            string ls_shopId = Program.ShopCode;
            string ls_key = string.Empty;
            sqlText = exFun.MakeDataSQL(ls_corpId, ls_shopId, as_posid, as_item, ls_lastdate, ls_nowdate);
            sqlText = sqlpuma.FormatSQLSyntax(sqlText);
            IDataReader dr = sqlpuma.GetReader(sqlText);
            sqlText = string.Empty;
            // GetName(0) needs the query to return at least one column; the first column's name is
            // used to look up the key.
            ls_key = sqlpuma.GetTableKeycolumn(as_item, dr.GetName(0));
            sqlText = sqlpuma.DataReaderToDeleteAndInsertSQL(dr, as_item, ls_key);
            dr.Close();
            return sqlText;
        }
    }


    class PosBase
    {
        public string Name { get; set; }
        /// <summary>
        /// Minutes: Start multiplies this by 60000, so the default 30 gives a 1800000 ms watchdog.
        /// </summary>
        public int Timeout { get; set; } = 30;
        /// <summary>
        /// Reads from props. A missing key throws KeyNotFoundException, and a non-string value
        /// gives null through the as cast.
        /// </summary>
        public string corpid { get { return props["corpid"]as string; } }  //收银机组织编码，收银机与pad系统公司之间交换
        public string organ { get { return props["organ"] as string; } }
        public string IpAddress { get; set; } = string.Empty;
        public string StatusInfo = string.Empty;
        /// <summary>
        /// Runs from 0 to 100. OnDrawItem uses it as a percentage of the strip width.
        /// </summary>
        public int WorkingProgressValue = 0;
        public int Counter = 0;
        /// <summary>
        /// Watchdog created by Start; its Tick calls Stop, which aborts a thread that runs too
        /// long.
        /// </summary>
        private System.Windows.Forms.Timer _timer;

        public WorkStatus Status { get; set; }
        public PosState State { get; protected set; }
        protected Dictionary<string, object> props = new Dictionary<string, object>();
        public Dictionary<string, object> Properties { get { return props; } }

        private Thread threadWork = null;
        public bool IsWorking { get { return threadWork != null && threadWork.IsAlive; } }
        public PumaListBox PosList { get; set; }
        public List<LogInfo> Logs { get; private set; }

        private PumaForm __puma = null;
        /// <summary>
        /// Walks up the parents from the list box to the first PumaForm and caches it. The list box
        /// must already be placed inside a PumaForm when this is first read.
        /// </summary>
        public PumaForm Puma {
            get {
                if (__puma == null) {
                    Control pos = PosList;
                    while (!(pos is PumaForm)) { pos = pos.Parent; }
                    __puma = pos as PumaForm;
                }
                return __puma;
            }
        }

        public PosBase(string name, PumaListBox listbox)
        {
            Logs = new List<LogInfo>();
            Name = name.ToUpper();
            Status = WorkStatus.NoConnect;
            PosList = listbox;
            // Invoke runs AddItem on the list box's UI thread and waits until the item is added.
            // OnLoad then runs from the base constructor, before any subclass constructor body.
            this.PosList.Invoke(this.PosList.AddItem, null, new ForestEventArgs() { Object = this });
            this.OnLoad();
        }

        public PosBase(string name,string ip, PumaListBox listbox)
        {
            Logs = new List<LogInfo>();
            Name = name.ToUpper();
            IpAddress = ip;
            Status = WorkStatus.NoConnect;
            PosList = listbox;
            this.PosList.Invoke(this.PosList.AddItem, null, new ForestEventArgs() { Object = this });
            this.OnLoad();
        }

        public override string ToString()
        {
            return Name;
        }

        protected virtual void OnLoad()
        {
        }

        /// <summary>
        /// Calls Stop first, so any running work is aborted before the new thread starts. The
        /// background thread does not keep the process alive. The new watchdog calls Stop after
        /// Timeout minutes.
        /// </summary>
        public virtual void Start(WorkStart start, object state)
        {
            this.Stop();
            this.threadWork = new Thread(workingThread);
            this.threadWork.IsBackground = true;
            this.threadWork.Start(new object[] { start, state });
            _timer = new System.Windows.Forms.Timer();
            _timer.Tick += (s1, e1) => { this.Stop(); };
            _timer.Interval = 60000 * Timeout;
            _timer.Start();
        }

        public virtual void Stop()
        {
            if (_timer != null) {
                    _timer.Stop();
                    _timer.Dispose();
                    _timer = null;
            }
            if (threadWork == null) return;
            if (threadWork.IsAlive)
            {
                // Abort raises ThreadAbortException in the worker. workingThread catches it, logs
                // it and sets Aborted.
                threadWork.Abort();
                Status = WorkStatus.Aborted;
            }
            threadWork = null;
        }

        /// <summary>
        /// Invoke blocks the worker until the form's LogAdded handler has run. The list is shared
        /// with the UI thread, which copies it with ToArray before reading it.
        /// </summary>
        public void Log(string format, params object[] args)
        {
            Logs.Add(LogInfo.New(format, args));
            Puma.Invoke(Puma.LogAdded, null, new ForestEventArgs() { Object = this });
        }

        /// <summary>
        /// obj is the object[] { start, state } built by Start. Status moves from Working to OK,
        /// Aborted or Error, and the progress value is forced to 100 at the end whatever the
        /// outcome.
        /// </summary>
        private void workingThread(object obj)
        {
            this.Status = WorkStatus.Working;
            this.WorkingProgressValue = 0;
            this.Puma.StartDrawTimer();
            var tmp = obj as object[];
            try
            {
                (tmp[0] as WorkStart)(tmp[1]);
                Status = WorkStatus.OK;
            }
            catch (ThreadAbortException)
            {
                Log("执行被中止。");
                this.Status = WorkStatus.Aborted;
            }
            catch (PumaException e)
            {
                Log("执行错误: {0}", e.Message);
                this.Status = WorkStatus.Error;
            }
            catch (Exception e1)
            {
                Log("同步错误: {0}", e1.Message);
                // Only unexpected exceptions reach xerr.save_exception; PumaException is logged
                // without it.
                xerr.save_exception(e1);
                this.Status = WorkStatus.Error;
            }
            this.WorkingProgressValue = 100;
        }

    }

    /// <summary>
    /// Marks expected failures, which workingThread logs as execution errors.
    /// </summary>
    class PumaException : Exception
    {
        public PumaException(string message)
            : base(message)
        {
        }
    }

    class ForestEventArgs : EventArgs
    {
        /// <summary>
        /// The PosBase that raised the event, compared with the selected list item by reference.
        /// </summary>
        public object Object { get; set; }
    }

    class LogInfo
    {
        public DateTime time { get; set; }
        public string message { get; set; }

        public static LogInfo New(string message)
        {
            LogInfo item = new LogInfo();
            item.time = DateTime.Now;
            item.message = message;
            return item;
        }

        /// <summary>
        /// The text always goes through string.Format, so a message with literal braces and no
        /// matching arguments throws FormatException.
        /// </summary>
        public static LogInfo New(string format, params object[] args)
        {
            LogInfo item = new LogInfo();
            item.time = DateTime.Now;
            item.message = string.Format(format, args);
            return item;
        }

    }

    class PumaListBox : ListBox
    {
        /// <summary>
        /// Exposed as delegates so other threads can pass them to Control.Invoke.
        /// </summary>
        public EventHandler<ForestEventArgs> AddItem { get; private set; }
        public EventHandler ClearItems { get; private set; }

        public PumaListBox()
        {
            this.Cursor = Cursors.Hand;
            this.Dock = DockStyle.Fill;
            this.DrawMode = DrawMode.OwnerDrawFixed;
            this.FormattingEnabled = true;
            this.IntegralHeight = false;
            this.ItemHeight = 36;
            AddItem = (sender, e) => { Items.Add(e.Object); };
            // Removes every item except the first one.
            ClearItems = (sender, e) => { while (Items.Count > 1) { Items.RemoveAt(1); } };
        }

        protected override void WndProc(ref Message m)
        {
            // Skips the background erase, because OnDrawItem paints each item fully from a bitmap;
            // this stops flicker.
            if (m.Msg == 0x14) // WM_ERASEBKGND
                m.Result = (IntPtr)1;
            else
                base.WndProc(ref m);
        }

        /// <summary>
        /// Indexed by (int)WorkStatus, so the order of these six entries must match the enum's
        /// order.
        /// </summary>
        private Brush[] workBrushes = {
            Brushes.Gray
            ,Brushes.Green
            ,Brushes.Blue
            ,Brushes.LightCoral
            ,Brushes.YellowGreen
            ,new SolidBrush(Color.FromArgb(128, 128, 255))
        };

        /// <summary>
        /// Indexed by (int)PosState for PosPos items; same ordering rule as workBrushes.
        /// </summary>
        private Brush[] stateBrushes = {
            Brushes.Gray
            ,Brushes.LightCoral
            ,Brushes.LightCoral
            ,Brushes.LightCoral
            ,Brushes.Green
            ,new SolidBrush(Color.FromArgb(128, 128, 255))
    };

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index == -1)
            {
                e.DrawBackground();
                return;
            }
            var rect = new Rectangle(0, 0, e.Bounds.Width, e.Bounds.Height);
            // Each item is drawn into an off-screen bitmap of its own size, then copied to the
            // screen in one step.
            var buffer = new Bitmap(rect.Width, rect.Height);
            var g = Graphics.FromImage(buffer);
            var pos = Items[e.Index] as PosBase;
            g.FillRectangle(Brushes.White, rect);

            // Only PosPos items show their own state colour; every other item uses the OnLine
            // colour.
            var brush = pos is PosPos ? stateBrushes[(int)pos.State] : stateBrushes[(int)PosState.OnLine];
            var bar = rect; bar.Offset(0, 1); bar.Height -= 2;
            g.FillRectangle(brush, bar);

            if (pos.Status != WorkStatus.OK)
            {
                // With ItemHeight 36, bar spans y 1 to 34. Moving it down 28 puts its top at y 29,
                // and the bitmap clips it to a 7-pixel strip at the bottom.
                var subbar = bar; subbar.Offset(0, 28);
                g.FillRectangle(workBrushes[(int)pos.Status], subbar);
                if (pos.Status == WorkStatus.Working)
                {
                    // Fill width is a percentage of the strip, for example 300 px at progress 40
                    // gives 120 px.
                    g.FillRectangle(Brushes.LightSkyBlue, subbar.Left, subbar.Top, subbar.Width / 100.0f * pos.WorkingProgressValue, subbar.Height);
                }
            }

            var format = new StringFormat();

            format.Alignment = StringAlignment.Near;
            var strrect = rect;
            strrect.Offset(10, 0);
            strrect.Width -= 10;
            if (pos.Status == WorkStatus.Working)
            {
                format.LineAlignment = StringAlignment.Near;
                var log = pos.Logs.LastOrDefault();
                var logmsg = log == null ? "" : log.message;
                // Draws two lines: the item name, then its latest log message.
                g.DrawString(pos.ToString() + "\r\n" + logmsg, e.Font, Brushes.White, strrect, format);

                if (pos.Counter != 0)
                {
                    format.Alignment = StringAlignment.Far;
                    // Far alignment puts the counter at the right end of the first line.
                    g.DrawString(pos.Counter.ToString(), e.Font, Brushes.White, strrect, format);
                }
            }
            else
            {
                format.LineAlignment = StringAlignment.Center;
                g.DrawString(pos.ToString(), e.Font, Brushes.White, strrect, format);
            }

            e.Graphics.DrawImage(buffer, e.Bounds.Left, e.Bounds.Top);
            format.Dispose(); g.Dispose(); buffer.Dispose();
            e.DrawFocusRectangle();
        }
    }
}
