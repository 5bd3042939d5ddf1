/*
 * Runs ad-hoc SQL against the local database described by the ini [Main] section and shows the
 * result rows in a read-only grid. The constructor builds the layout, wires both buttons and F5,
 * and tries to open the connection, reporting a failure in the status label instead of throwing.
 * Run loads a data reader into a DataTable. Dump writes the rows of the same query as replace
 * statements into files under temp, 10000 rows per file. The connection lives as long as the form
 * and is disposed when the form closes.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Jalmevik.Data;
using Jalmevik.Space;

namespace Jalmevik.Forest.WinPuma.ExecuteSQL
{
    /// <summary>
    /// 在本地数据库上执行 SQL, 显示结果, 把结果导出为 SQL 文件 (dump)
    /// </summary>
    class w_execute : Form
    {
        public TextBox SqlBox = new TextBox { Multiline = true, Dock = DockStyle.Top, Height = 120, ScrollBars = ScrollBars.Vertical };
        public DataGridView Grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
        public Label Status = new Label { Dock = DockStyle.Bottom, Height = 40 };
        public SQLDbConnection sqlca = new SQLDbConnection();

        public w_execute()
        {
            Text = MsgBox.Caption + " -- SQL";
            Size = new Size(800, 520);
            StartPosition = FormStartPosition.CenterScreen;
            Button run = new Button { Text = "执行(F5)", Dock = DockStyle.Left };
            Button dump = new Button { Text = "导出", Dock = DockStyle.Left };
            Panel bar = new Panel { Dock = DockStyle.Top, Height = 28 };
            bar.Controls.Add(dump);
            bar.Controls.Add(run);
            // Docked controls are laid out starting from the last one added, so Status, SqlBox and
            // the bar claim their edges first and Grid fills what remains; inside the bar, run
            // ends up left of dump for the same reason.
            Controls.Add(Grid);
            Controls.Add(bar);
            Controls.Add(SqlBox);
            Controls.Add(Status);
            run.Click += (sender, e) => Run(SqlBox.Text);
            dump.Click += (sender, e) => Dump(SqlBox.Text);
            // KeyPreview lets the form see F5 even while the SQL box has focus.
            KeyPreview = true;
            KeyDown += (sender, e) => { if (e.KeyCode == Keys.F5) Run(SqlBox.Text); };
            try
            {
                // An open failure is caught below so the form still appears, with the message in
                // the status label.
                sqlca.Open(AppInfo.ApplicationPath + "\\" + AppInfo.ModuleFileName + ".ini", "Main");
                Status.Text = "已连接: " + sqlca.ServerName + "/" + sqlca.Database;
            }
            catch (Exception ex)
            {
                Status.Text = "数据库连接失败: " + ex.Message;
            }
        }

        /// <summary>
        /// 执行并显示结果行或错误
        /// </summary>
        public void Run(string as_sql)
        {
            try
            {
                DataTable table = new DataTable();
                // DataTable.Load consumes the whole reader before the using block disposes it.
                using (IDataReader dr = sqlca.GetReader(as_sql))
                    table.Load(dr);
                Grid.DataSource = table;
                Status.Text = string.Format("完成, {0} 行。", table.Rows.Count);
            }
            catch (Exception ex)
            {
                // Clearing the grid keeps the previous result from looking like the answer to the
                // failed statement.
                Grid.DataSource = null;
                Status.Text = "错误: " + ex.Message;
            }
        }

        /// <summary>
        /// 查询结果写成 temp\dump_表名_N.sql, 返回文件数
        /// </summary>
        public int Dump(string as_sql)
        {
            // The first outer table name or alias names both the target table in the statements
            // and the file prefix; for example, "select * from goods" leads to
            // temp\dump_goods_1.sql.
            string ls_table = base_function.gf_get_sqltable(as_sql);
            var files = sqlca.SQLBuildMariaDBInsertFile(as_sql, ls_table, AppInfo.ApplicationPath + "\\temp\\dump_" + ls_table, "replace", 10000);
            Status.Text = files == null ? "错误: " + sqlca.ErrorMessage : "已导出: " + string.Join(", ", files);
            // -1 signals failure; otherwise the result is the number of file names returned.
            return files == null ? -1 : files.Count;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The form owns this connection and releases it when it closes.
            sqlca.Dispose();
            base.OnFormClosed(e);
        }
    }
}
