/*
 * A recovery form with two actions: creating the tables missing from the local Puma database, and
 * replacing one table on a chosen cash register with rows generated from Puma data. The
 * constructor fills the table list from the MAXPOS data definitions and stores the ini options
 * plus the corp and shop codes in Program. It then opens the local connection and fetches the
 * register list from the head-office server through a short-lived HttpConnection. PosList and
 * PosBox are filled in the same order, so the selected index of the combo doubles as the index
 * into PosList. Outcomes go to the timestamped log list rather than being raised.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using g;
using Jalmevik.Data;
using Jalmevik.FWS;
using Jalmevik.Space;

namespace Jalmevik.Forest.WinPuma
{
    /// <summary>
    /// 数据恢复: 重建 Puma 数据库缺少的表; 按 Puma 的数据重建所选收银机的一张表
    /// </summary>
    class w_recover : Form
    {
        public ComboBox PosBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
        public ComboBox TableBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
        public ListBox LogBox = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        public SQLDbConnection sqlca = new SQLDbConnection();
        public PumaExchange exchange = new PumaExchange();
        public List<xdic> PosList = new List<xdic>();

        public w_recover()
        {
            Text = MsgBox.Caption + " -- 数据恢复";
            Size = new Size(640, 420);
            StartPosition = FormStartPosition.CenterScreen;
            Button init = new Button { Text = "重建Puma数据表", AutoSize = true };
            Button rebuild = new Button { Text = "重建收银机数据", AutoSize = true };
            FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            bar.Controls.AddRange(new Control[] { init, PosBox, TableBox, rebuild });
            Controls.Add(LogBox);
            Controls.Add(bar);
            init.Click += (sender, e) => DatabaseInit();
            // When nothing is chosen, SelectedIndex is -1 and SelectedItem is null, and
            // RebuildPosTable returns false without acting.
            rebuild.Click += (sender, e) => RebuildPosTable(PosBox.SelectedIndex, TableBox.SelectedItem as string);
            ExData_Function maxposdata = new ExData_Function("MAXPOS");
            // Only tables for which MakeDataSQL yields a non-empty statement are offered for
            // rebuilding.
            TableBox.Items.AddRange(maxposdata.DataList.Where(tb => maxposdata.MakeDataSQL(string.Empty, string.Empty, string.Empty, tb, string.Empty, string.Empty) != string.Empty).ToArray());

            string ls_ini = AppInfo.ApplicationPath + "\\" + AppInfo.ModuleFileName + ".ini";
            // The options object is also kept in Program.opt, which RebuildPosTable reads later
            // for the register login.
            OptionCarry opt = Program.opt = new OptionCarry(ls_ini);
            Program.CorpID = opt.GetString("Main", "corpid");
            Program.ShopCode = opt.GetString("Main", "Shop");
            try
            {
                sqlca.Open(ls_ini, "Main");
                Log("Puma数据库已连接: " + sqlca.Database);
                using (HttpConnection zg = new HttpConnection())
                {
                    zg.Open(ls_ini, "ServerConfig");
                    // Database is set after Open, so the value read from ServerConfig is replaced
                    // by "db" plus the corp id; corp 01, for example, addresses db01.
                    zg.Database = "db" + Program.CorpID;
                    // A null list becomes an exception carrying the server error so the catch
                    // below logs it; the using block disposes zg in both cases.
                    PosList = PumaExchange.GetPosList(zg, null) ?? throw new Exception(zg.ErrorMessage);
                }
                // Items are added in PosList order, which RebuildPosTable relies on when it
                // indexes PosList by the combo position.
                foreach (xdic pos in PosList) PosBox.Items.Add(pos.GetString("posid") + " " + pos.GetString("ipaddress"));
                Log("收银机: " + PosList.Count);
            }
            catch (Exception ex)
            {
                Log("连接失败: " + ex.Message);
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            sqlca.Dispose();
            base.OnFormClosed(e);
        }

        public void Log(string as_text)
        {
            LogBox.Items.Add(DateTime.Now.ToString("HH:mm:ss") + " " + as_text);
            // Scrolls so the newest entry stays visible.
            LogBox.TopIndex = LogBox.Items.Count - 1;
        }

        /// <summary>
        /// 创建 Puma 数据库缺少的表, 返回失败数
        /// </summary>
        public int DatabaseInit()
        {
            string ls_errmsg = string.Empty;
            // ls_errmsg is filled by reference with the failure text; a return of 0 means no table
            // failed.
            int li_ret = exchange.DatabaseInit(sqlca, "PUMA", ref ls_errmsg);
            Log(li_ret == 0 ? "Puma数据表检查完毕。" : "建表失败(" + li_ret + "): " + ls_errmsg);
            return li_ret;
        }

        /// <summary>
        /// 用 Puma 的数据重建收银机的表
        /// </summary>
        public bool RebuildPosTable(int ai_pos, string as_item)
        {
            // Both a register and a table must be chosen; otherwise nothing is attempted.
            if (ai_pos < 0 || string.IsNullOrEmpty(as_item)) return false;
            xdic pos = PosList[ai_pos];
            try
            {
                // The statements are generated from the local Puma data before the register is
                // contacted, so a generation error is logged without opening a register
                // connection.
                string ls_sql = exchange.GetPosUpdateSQL(sqlca, pos.GetString("posid"), as_item, new DateTime(2000, 1, 1));
                using (SQLDbConnection sqlpos = new SQLDbConnection())
                {
                    sqlpos.DBMS = "MariaDB";
                    // The register is reached directly at its recorded IP on port 3306 in the
                    // maxpos database, with credentials from the ini [POS] section.
                    sqlpos.ServerName = sqlpos.ServerIP = pos.GetString("ipaddress");
                    sqlpos.ServerPort = "3306";
                    sqlpos.Logid = Program.opt.GetString("POS", "Logid");
                    sqlpos.LogPass = Program.opt.GetString("POS", "LogPass");
                    sqlpos.Database = "maxpos";
                    sqlpos.Open();
                    // The delete and the rebuilt rows are sent as one text through
                    // ExecuteSQLTransaction; on failure the connection's exception is rethrown so
                    // the catch logs its message.
                    if (!sqlpos.ExecuteSQLTransaction("delete from " + as_item + ";\r\n" + ls_sql)) throw sqlpos.ex;
                }
                Log(pos.GetString("posid") + " " + as_item + " 重建完成。");
                return true;
            }
            catch (Exception ex)
            {
                Log(pos.GetString("posid") + " " + as_item + " 重建失败: " + ex.Message);
                return false;
            }
        }
    }
}
