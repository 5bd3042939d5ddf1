/*
 * Runs the main window: a list of PosBase items on the left, the selected item's log lines on the
 * right, and a tray icon that brings the window back. After the form loads, InitTimer fires once
 * after 100 ms to create the single PosPuma item and select it. drawTimer repaints the list every
 * 500 ms while any item has a live work thread. Two threading timers, created by a subclass, call
 * TimerHandler and StatusCheck; both take a lock on the form before they start Puma work. Worker
 * threads reach the controls only through Invoke or BeginInvoke, using LogAdded and
 * StartDrawTimer.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Jalmevik.Forest.Tiger;

namespace Jalmevik.Forest.WinPuma
{
    /// <summary>
    /// 主窗口: 左侧 PUMA 及收银机列表, 右侧所选项的日志
    /// </summary>
    class PumaForm : Form
    {
        public NotifyIcon TrayIcon = new NotifyIcon();
        /// <summary>
        /// 窗口显示后加载 PUMA 项
        /// </summary>
        public System.Windows.Forms.Timer InitTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// 同步心跳
        /// </summary>
        public System.Threading.Timer timer = null;
        /// <summary>
        /// 收银机状态检查
        /// </summary>
        public System.Threading.Timer _timer = null;
        /// <summary>
        /// Stored as a delegate so PosBase.Log can pass it to Invoke. It runs on the UI thread and
        /// appends only the newest entry, and only when the logging item is the selected one. Any
        /// other item just gets a repaint, so its bar text updates.
        /// </summary>
        public EventHandler<ForestEventArgs> LogAdded { get; private set; }

        public PumaListBox PosListBox = new PumaListBox();
        public ListBox LogBox = new ListBox();
        public PosPuma Puma { get; private set; }

        private System.Windows.Forms.Timer drawTimer = new System.Windows.Forms.Timer();

        public sys_profile SYS
        {
            get { return Program.SYS; }
        }

        public PumaForm()
        {
            Text = MsgBox.Caption;
            Size = new Size(900, 560);
            StartPosition = FormStartPosition.CenterScreen;

            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill };
            split.Panel1.Controls.Add(PosListBox);
            LogBox.Dock = DockStyle.Fill;
            LogBox.IntegralHeight = false;
            split.Panel2.Controls.Add(LogBox);
            Controls.Add(split);
            split.SplitterDistance = 300;

            TrayIcon.Icon = SystemIcons.Application;
            TrayIcon.Visible = true;
            TrayIcon.DoubleClick += (sender, e) => ShowWindow();

            PosListBox.SelectedIndexChanged += (sender, e) => ShowLogs();
            LogAdded = (sender, e) =>
            {
                if (e.Object == PosListBox.SelectedItem)
                {
                    LogBox.Items.Add(LogText((e.Object as PosBase).Logs.Last()));
                    LogBox.TopIndex = LogBox.Items.Count - 1;
                }
                PosListBox.Invalidate();
            };

            InitTimer.Interval = 100;
            InitTimer.Tick += (sender, e) =>
            {
                InitTimer.Stop();
                // Keeps a later Start of InitTimer from creating a second PosPuma.
                if (Puma != null) return;
                Puma = new PosPuma("PUMA", PosListBox);
                // The PosBase constructor has already added the item through Invoke, so index 0
                // exists here. Selecting it fills LogBox through ShowLogs.
                PosListBox.SelectedIndex = 0;
            };

            drawTimer.Interval = 500;
            drawTimer.Tick += (sender, e) =>
            {
                PosListBox.Invalidate();
                // Stops once no item has a live thread; StartDrawTimer starts it again when new
                // work begins.
                if (!PosListBox.Items.Cast<PosBase>().Any(pos => pos.IsWorking)) drawTimer.Stop();
            };

            Load += PumaForm_Load;
        }

        public virtual void PumaForm_Load(object sender, EventArgs e)
        {
            Text = MsgBox.Caption + " -- [" + SYS.organ + "]" + SYS.name;
            TrayIcon.Text = Text;
            InitTimer.Start();
        }

        private static string LogText(LogInfo log)
        {
            return log.time.ToString("HH:mm:ss") + " " + log.message;
        }

        private void ShowLogs()
        {
            PosBase pos = PosListBox.SelectedItem as PosBase;
            LogBox.BeginUpdate();
            LogBox.Items.Clear();
            if (pos != null) LogBox.Items.AddRange(pos.Logs.ToArray().Select(LogText).ToArray());
            LogBox.EndUpdate();
            if (LogBox.Items.Count > 0) LogBox.TopIndex = LogBox.Items.Count - 1;
        }

        private void ShowWindow()
        {
            Show();
            if (WindowState == FormWindowState.Minimized) WindowState = FormWindowState.Normal;
            Activate();
        }

        /// <summary>
        /// 执行中的项定时重绘, 直到全部完成
        /// </summary>
        public void StartDrawTimer()
        {
            // Called from the worker thread in PosBase.workingThread. BeginInvoke starts the Forms
            // timer on the UI thread without blocking the worker.
            BeginInvoke((MethodInvoker)(() => drawTimer.Start()));
        }

        /// <summary>
        /// 同步: PUMA 空闲时执行全流程, 之后每 TimerSencond 秒一次
        /// </summary>
        public void TimerHandler(object state)
        {
            // Normal gap before the next run, for example 300 seconds gives 300000 ms.
            int li_next = Program.TimerSencond * 1000;
            lock (this)
            {
                // While Puma is missing or still busy, it polls again after one second instead of
                // waiting the full interval.
                if (Puma == null || Puma.IsWorking) li_next = 1000;
                else Puma.Start(new WorkStart(Puma.StartTraffic), null);
            }
            // A period of 0 makes the timer one-shot, so each call schedules exactly one more
            // call.
            timer?.Change(li_next, 0);
        }

        /// <summary>
        /// 加载并检查收银机列表
        /// </summary>
        public void StatusCheck(object state)
        {
            lock (this)
            {
                if (Puma == null || Puma.IsWorking)
                {
                    _timer?.Change(1000, 0);
                    return;
                }
                // No Change is made here, so this callback re-arms itself only while Puma is
                // missing or busy.
                Puma.Start(new WorkStart(obj => Puma.GetPosList(true)), null);
            }
        }

        protected override void WndProc(ref Message m)
        {
            // The message is only used to bring this window to the front; its data is not read.
            if (m.Msg == Program.WM_COPYDATA)
            {
                ShowWindow();
                return;
            }
            base.WndProc(ref m);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Disposing stops further timer callbacks. Hiding the tray icon first keeps a stale
            // icon from staying in the notification area.
            timer?.Dispose();
            _timer?.Dispose();
            TrayIcon.Visible = false;
            base.OnFormClosed(e);
        }
    }
}
