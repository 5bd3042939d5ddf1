/*
 * Runs one synchronisation round between the zg connection, the local Program.sqlca database and
 * the MariaDB database of each cash register. StartTraffic drives the round. It first makes sure
 * the Windows service named Puma is running and reloads and checks the register list. It then
 * copies register download times to zg, runs Mis2Puma (zg into Program.sqlca) and sync_all_pos
 * (parallel per-register download then upload), and then sync_all_zg (local upload over an
 * HttpConnection), before purging old d_datadel rows. Each transfer turns a query into batched
 * replace-SQL files of at most 3000 rows and runs each file as a transaction on the target.
 * Uploads flag rows under a sys_lock row and clear them only after they were written. Progress
 * goes through WorkingProgressValue, with settpv and setwpv sharing _wpv and _tpv.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.ServiceProcess;
using Microsoft.Win32;

using g;
using Jalmevik;
using Jalmevik.FWS;
using Jalmevik.Data;
using Jalmevik.Space;

namespace Jalmevik.Forest.WinPuma
{
	/// <summary>
	/// Registers loaded here are read back from PosList.Items as PosPos, and every loop that starts
	/// or waits on registers begins at index 1, so item 0 is never started as a register.
	/// </summary>
	class PosPuma : PosBase
	{
		/// <summary>
		/// _wpv is the WorkingProgressValue captured by settpv, and _tpv is the span a step may add
		/// on top of it; setwpv combines the two.
		/// </summary>
		private int _wpv;
		private int _tpv;
		public g.xdic dic = null;
		/// <summary>
		/// Stays false until the first sync_all_pos round finishes. While it is false,
		/// sync_each_pos runs the register schema upgrades before transferring, so later rounds on
		/// this instance skip them.
		/// </summary>
		private bool UpgradeStatus = false;
		public PosPuma(string name, PumaListBox listbox)
			: base(name, listbox)
		{
			this.State = PosState.OnLine;
		}

		protected override void OnLoad()
		{
			base.OnLoad();
			Log("{0}准备就绪。", this.Name);
		}


		/// <summary>
		/// The state argument is not read. Any failed connection or SQL batch throws and ends the
		/// round, leaving the later steps unrun.
		/// </summary>
		public void StartTraffic(object state)
		{
			long ticks = DateTime.Now.Ticks;
			string ls_tmpftp = "Puma";
			ServiceController sc = null;
			
			int il;

			string ls_date = string.Empty;
			string ls_sql = string.Empty;


			#region 常规检查
			// Waits at most three times 200 ms (600 ms) for Status to become OK, then continues
			// whether or not it did.
			for (il = 0; (this.Status != WorkStatus.OK) && (il < 3); il++)
			{
				Thread.Sleep(200);
			}
			if (ls_tmpftp != string.Empty)
			{
				try
				{
					// Starts the service only when it reports Stopped and does not wait for it to
					// reach Running. Any exception, for instance from a service that is not
					// installed, is swallowed.
					sc = new ServiceController(ls_tmpftp);
					if (sc != null)
					{
						if (sc.Status == ServiceControllerStatus.Stopped)
						{
							sc.Start();
						}
					}
				}
				catch
				{
				}
			}

			#endregion



			// Past 200 entries the Logs collection is emptied before this round logs anything,
			// which keeps it from growing without bound.
			if (Logs.Count > 200) Logs.Clear();
			this.Log("启动同步流程(#{0})...", ticks);
			
			DateTime dt_startsync = DateTime.Now;
			// A connection for this round is built from Program.zg; a failed Connect ends the
			// round with a WarningException carrying zg's error message.
			var zg = Program.InitFromIForestConnection(Program.zg);
			if (!zg.Connect()) throw new WarningException(zg.ErrorMessage);
			
			// The register list is rebuilt and every register checked before any data moves. The
			// call returns only after no check is still working.
			this.GetPosList(false);
			
			// Copies each Maxpos/Sspos register's lastdate from Program.sqlca to zg in one
			// transaction, sending a null date as 2000-01-01, so both sides start from the same
			// download times.
			var sqls_poslast = "select posid,ifnull(lastdate,'2000-01-01') as lastdate from poslist where type in ('Maxpos','Sspos')";
			var list_poslast = Program.sqlca.GetSQLJSon(sqls_poslast) as List<g.xdic>;
			sqls_poslast = string.Empty;
			foreach(var dic in list_poslast)
			{
				sqls_poslast += string.Format("update poslist set lastdate='{1}' where posid='{0}';", ForestJson.GetItem(dic, "posid"), ForestJson.GetItem(dic, "lastdate"));
			}
			if(!zg.ExecuteSQLTransaction(sqls_poslast)) throw new Exception(zg.ErrorMessage);

			#region Puma流程

			//触发下传挂单线程
			zg.ServiceInvoke("StartSuspProcess",null);
			
			//Mis->Puma更新流水,单据,商品信息
			Mis2Puma(zg,Program.sqlca);

			// Clears the down flag on zg. The statement at 112 clears it on Program.sqlca too and
			// rewinds those registers' lastdate to 2000-01-01, which the copy at the start of the
			// next round carries over to zg.
			sqls_poslast = "update poslist set down=0 where down=1";
			if(!zg.ExecuteSQLTransaction(sqls_poslast)) throw new Exception(zg.ErrorMessage);

			//Mis更新上次全量下传时间
			sqls_poslast = "update poslist set lastdate='2000-01-01',down=0 where down=1;";
			if (!Program.sqlca.ExecuteSQLTransaction(sqls_poslast)) throw Program.sqlca.ex;

			//Puma->POS数据更新
			sync_all_pos(20);

			//记录运行日志
			ListBox.ObjectCollection loc = this.PosList.Items;
			// Writes one operator_log row per PosList item. Each row holds the item's StatusInfo
			// as filled in by sync_each_pos, and a failed insert throws.
			foreach (Object obj in loc)
			{
				g.xdic icol = new g.xdic();
				icol["corpid"] = Program.CorpID;
				icol["oprtime"] = DateTime.Now;
				icol["oprcode"] = AppInfo.ModuleFileName;
				icol["oprname"] = (obj as PosBase).Name;
				icol["workstation"] = base_function.GetLocalComputerName();
				icol["oprinfo"] = (obj as PosBase).StatusInfo;
				sqls_poslast = ForestJson.to_sql(icol, "operator_log", "", "corpid,oprtime,oprcode,oprname,workstation,oprinfo", "", ";", 0);
				if (!zg.ExecuteSQLTransaction(sqls_poslast)) throw zg.ex;
			}


			#endregion


			#region Mis流程
			// The upload and the local purge run only when Program.sqlca is set; sync_all_zg opens
			// its own connections for the upload.
			if (Program.sqlca != null)
			{
				//POS->Puma收银流水、票据上传
				Log("开始上传收银数据...");
				sync_all_zg(5, "up", "ALL");

				//删除Mis过期数据
				sqls_poslast = "select date_format(min(lastdate),'%Y-%m-%d %H:%i:%s') from poslist where ifnull(statu,'')<>'禁用'";
				// The cutoff is the oldest lastdate among registers whose statu is not '禁用', so a
				// deletion marker is kept until every active register has downloaded past it.
				ls_date = Program.sqlca.GetString(sqls_poslast);
				ls_sql = string.Format("delete from d_datadel where moditime<'{0}'", ls_date);
				if (!Program.sqlca.ExecuteSQLTransaction(ls_sql)) throw Program.sqlca.ex;

			}
			#endregion

			// The same purge is done on zg, with the cutoff taken from zg's own poslist dates.
			sqls_poslast = "select date_format(min(lastdate),'%Y-%m-%d %H:%i:%s') from poslist where ifnull(statu,'')<>'禁用'";
			ls_date = zg.GetString(sqls_poslast);
			ls_sql = string.Format("delete from d_datadel where moditime<'{0}'", ls_date);
			if (!zg.ExecuteSQLTransaction(ls_sql)) throw zg.ex;


			// The elapsed time is logged as whole minutes plus the seconds component; for example,
			// 125 s is shown as 2 and 5.
			TimeSpan ts = DateTime.Now - dt_startsync;
			Log("同步流程执行完毕，耗时{1}分{2}秒。(#{0})", ticks, (int)ts.TotalMinutes, ts.Seconds);
		}

		/// <summary>
		/// When onlycheck is false the list-loading steps are scaled into the first tenth of the
		/// bar (60 becomes 6), leaving sync_all_pos to start at 40. When it is true, the full 0 to
		/// 100 scale is used.
		/// </summary>
		private void setProgressValue(int value, bool onlycheck)
		{
			double factor = onlycheck ? 1 : 0.1;
			this.WorkingProgressValue = (int)(value * factor);
		}
		/// <summary>
		/// 加载收银机列表
		/// </summary>
		public void GetPosList(bool onlycheck)
		{
			// Loads poslist rows for Program.ShopCode with type maxpos or sspos and statu not
			// '禁用'. An empty ipaddress falls back to posid. One PosPos is made per row, a Check is
			// started on each, and the method waits until none is working.
			List<g.xdic> dics = new List<g.xdic>();

			Log("加载收银机列表...");
			setProgressValue(5, onlycheck);
			// Invoke runs ClearItems on the thread that owns the list control.
			this.PosList.Invoke(this.PosList.ClearItems);
			setProgressValue(10, onlycheck);

			int ti = 0;
			string sqlcmd = string.Format("select corpid,posid,(case when ifnull(ipaddress,'')='' then posid else ipaddress end) as ipaddress,serverid as organ,serverid from poslist where serverid='{0}' and type in ('maxpos','sspos') and statu<>'禁用'", Program.ShopCode);
			// Program.sqlca is preferred and gets one reconnect retry. Without it the rows come
			// from Program.zg, with no retry and no completion check.
			if (Program.sqlca != null)
			{
				// On the first failure (poslist table missing, or IsCompleted not 1) the
				// connection is closed, reopened and the query retried. A second failure rethrows.
				while (true)
				{
					try
					{
						if (!Program.sqlca.ExistsObject("poslist", "U")) throw new Exception("读取收银机列表失败!");
						dics = Program.sqlca.GetSQLJSon(sqlcmd) as List<g.xdic>;
						//连接失败
						if (Program.sqlca.IsCompleted != 1)
						{
							throw Program.sqlca.ex??new Exception("数据库连接失败");
						}
					}
					catch (Exception ex)
					{
						if (ti == 0)
						{
							Program.sqlca.Close();
							Program.sqlca.Open();
							ti++;
						}
						else
						{
							throw ex;
						}
						continue;
					}
					break;
				}
			}
			else
				dics = Program.zg.GetSQLJSon(sqlcmd) as List<g.xdic>;

			// A null result logs and returns without any checks, leaving PosList empty after the
			// clear above.
			if (dics == null)
			{
				Log("收银机资料获取失败。");
				return;
			}

			setProgressValue(15, onlycheck);

			int il_cnt = 0;
			int il_tcnt = dics.Count;
			// pv spreads 20 points across the rows; for example, 8 rows give 2.5 each, so progress
			// climbs from 15 to 35. With zero rows the division gives infinity, and the foreach
			// below does nothing.
			double pv = 20.0 / il_tcnt;

			foreach (var dic in dics)
			{
				// Properties keep ipaddress, corpid and organ for later steps; sync_each_pos reads
				// ipaddress from here as its first connection address.
				var pos = new PosPos(dic.GetString("posid"), dic.GetString("ipaddress"), this.PosList);
				pos.Properties["ipaddress"] = dic.GetString("ipaddress");
				pos.Properties["corpid"] = dic.GetString("corpid");
				pos.Properties["organ"] = dic.GetString("organ");
				il_cnt++;
				setProgressValue(15 + (int)(pv * il_cnt), onlycheck);
			}
			setProgressValue(40, onlycheck);
			Log("收银机列表加载完毕。");
			Log("开始测试收银机...");
			il_cnt = 0;
			pv = 20.0 / il_tcnt;
			// Each register's Check is started as its own work item without waiting. Finishing is
			// detected by the polling loop below.
			for (int i = 1; i < PosList.Items.Count; i++)
			{
				var pos = PosList.Items[i] as PosPos;
				pos.Start(new WorkStart(pos.Check), null);
				il_cnt++;
				setProgressValue(40 + (int)(pv * il_cnt), onlycheck);
			}
			setProgressValue(60, onlycheck);

			pv = 40.0 / il_tcnt;
			// Polls IsWorking until no register is busy. Before setProgressValue scales it, the
			// value moves from 60 toward 100; for example, 8 registers with 2 still busy give pv 5
			// and 60 + 5*6 = 90.
			for (int active = PosList.Items.Count - 1; active > 0; )
			{
				active = 0;
				for (int i = 1; i < PosList.Items.Count; i++)
				{
					PosPos pos = PosList.Items[i] as PosPos;
					if (pos.IsWorking) active++;
				}
				if (active != 0)
				{
					setProgressValue(60 + (int)(pv * (il_tcnt - active)), onlycheck);
				}
			}
			setProgressValue(100, onlycheck);
			Log("收银机测试完毕。");

		}
		/// <summary>
		/// Downloads changed tables from zg into sqlca. It prepares the schema and statuses, picks
		/// a start time from this shop's poslist row, then fetches and executes each table of the
		/// PUMA DataList. as_items "%" means all tables; otherwise a table runs only if ",name,"
		/// occurs in as_items, so the list needs leading and trailing commas. It returns true or
		/// throws.
		/// </summary>
		private bool Mis2Puma(HttpConnection zg, SQLDbConnection sqlca, string as_items = "%")
		{
			string tmpSQL = string.Empty, ls_msql = string.Empty;
			StringBuilder ls_sql = new StringBuilder();
			DateTime last_date = new DateTime(2000, 1, 1);
			string ls_pumago = string.Empty;
			string ls_rt = string.Empty;
			
			// The work folder is created before the null check, so it exists even when nothing is
			// downloaded.
			string tmp_path = AppInfo.ApplicationPath + "\\temp\\Mis2Puma\\";
			if (!Directory.Exists(tmp_path)) Directory.CreateDirectory(tmp_path);

			if (sqlca == null)
				return true;

			//创建数据表,Mis端表结构可能会变
			var pumamis = new ExData_Function("PUMA");
			// Creates any missing "Puma" tables. Failures are only logged with their messages, and
			// the download goes on.
			if (!CreateDbTable(sqlca, "Puma", ref tmpSQL)) Log(tmpSQL);//创建数据表

			// An upgrade entry with an empty name is always executed. A named entry is executed
			// only when that table does not exist yet.
			List<DbTable> list = pumamis.DBUpgradeSQL();
			foreach (var table in list)
			{
				if (table.name == string.Empty) { sqlca.Execute(table.CreateSQL); continue; }
				if (sqlca.Exists(table.name)) continue;

				sqlca.Execute(table.CreateSQL);
			}

			//Mis状态规范化
			ls_pumago = "update commodity set state='正常' where state not in ('正常','禁用','撤柜','删除');";
			// Any commodity state outside the four listed values is reset to '正常' before the
			// download.
			sqlca.ExecuteTransaction(ls_pumago);

			// Batch run on zg. It bumps moditime of commodities whose promotion ended yesterday or
			// starts today, so they are downloaded again. It ends '收银机商品设置' promotions lacking a
			// verified adjust_fath bill by setting enddate 1990-01-01. It also adds missing keymap
			// rows for every Maxpos register.
			ls_pumago = "update commodity inner join pop_info on (pop_info.enddate=date_format(date_add(now(),interval -1 day),'%Y-%m-%d') or pop_info.startdate=date_format(now(),'%Y-%m-%d')) and commodity.code=pop_info.code\r\n"
			+ " set commodity.moditime=now() \r\n"
			+ "where commodity.moditime<date_format(now(),'%Y-%m-%d');\r\n"
			+ "update pop_info set enddate='1990-01-01' where pop_info.bill_type='收银机商品设置' and billid not in (select id from adjust_fath where adjust_fath.corpid=pop_info.corpid and bill_type='收银机商品设置' and ifnull(verifier,'')<>'');\r\n"
			+ @"insert into keymap(corpid,posid,code,program,notes,keycode,keytag,type,state)
	select
		key_function.corpid,
		poslist.posid,
		key_function.code,
		key_function.program,
		key_function.notes,
		null,
		null,
		key_function.type,
		0 as state
	from key_function,poslist
	where poslist.type='Maxpos'
		and not exists(select 1 from keymap where keymap.posid=poslist.posid and keymap.code=key_function.code);
";
			// From 07:00 on, the batch is replaced by the promotion-ending statement alone, so the
			// moditime bump and the keymap fill only run between midnight and 07:00.
			if (DateTime.Now.Hour >= 7) ls_pumago = "update pop_info set enddate='1990-01-01' where pop_info.bill_type='收银机商品设置' and billid not in (select id from adjust_fath where adjust_fath.corpid=pop_info.corpid and bill_type='收银机商品设置' and ifnull(verifier,'')<>'');";

			if (!zg.ExecuteSQLTransaction(ls_pumago)) throw new Exception(zg.ErrorMessage);

			//从Mis记录中读取数据
			List<string> datalist = pumamis.DataList;

			#region Mis->Puma
			
			// The start time is this shop's lastdate minus 20 minutes, which overlaps the previous
			// run. ndate is zg's current time, saved as lastdate at the end. An empty result
			// throws.
			ls_pumago = string.Format("select max(date_add(lastdate,interval -20 minute)) as lastdate,max(down) as down,now() as ndate from poslist where posid='{0}' ", Program.ShopCode);
			var dics_tmp = zg.GetSQLJSon(ls_pumago) as List<xdic>;
			if (zg.IsCompleted != 1 || dics_tmp.Count < 1) throw new Exception(zg.ErrorMessage);

			string last = ForestJson.GetItem(dics_tmp[0], "lastdate");
			string ldt_ndate = ForestJson.GetItem(dics_tmp[0], "ndate");
			// An unparsable lastdate, a null one included, means a full download from 2000-01-01.
			if (base_function.IsDateTime(last)) { last_date = DateTime.Parse(last); last = last_date.ToString("yyyy-MM-dd HH:mm:ss"); }
			else last = "2000-01-01";
			// With no commodity object in Program.sqlca the start becomes 1990-01-01. If
			// sys_depart exists but is empty locally while zg returns a row for it, the start
			// drops to 2000-01-01 so the local tables are refilled.
			if (!Program.sqlca.DBObjectExists("commodity"))
				last = "1990-01-01";
			else
			{
				ls_msql = "select 1 from sys_depart";
				if (Program.sqlca.ExistsTable("sys_depart") && !Program.sqlca.Exists(ls_msql))
				{
					ls_rt = zg.GetString(ls_msql);
					if (ls_rt != string.Empty) last = "2000-01-01";
				}
			}
			// Normalises the format; for example, 2000-01-01 becomes 2000-01-01 00:00:00.
			last = DateTime.Parse(last).ToString("yyyy-MM-dd HH:mm:ss");
			for (int i = 0; i < datalist.Count; i++)
			{
				string tablename = datalist[i];
				if (as_items!="%" && as_items.IndexOf("," + tablename + ",") < 0) continue;

				Log("处理 {0} 表...", tablename);
				// Removes a leftover .sql file for this table before new batches are built.
				string ls_file = tmp_path + tablename + ".sql";
				if (File.Exists(ls_file)) File.Delete(ls_file);

				// An empty result from GetPumaUpdateSQL falls back to selecting every column of
				// rows whose moditime is at or after the start time.
				ls_pumago = GetPumaUpdateSQL(zg, tablename, last);

				//最终确认要使用的SQL脚本
				if (ls_pumago == string.Empty)
					ls_pumago = string.Format("select * from {0} where moditime>='{1}'", tablename, last);

				ls_file = AppInfo.ApplicationPath + "\\temp\\Mis2Puma\\" + tablename;
				// In debug mode the final query is saved to a timestamped file and the ticks are
				// appended to the batch prefix, so runs do not overwrite each other. The batch
				// files are then kept instead of deleted.
				if (Program.IsDebugMode)
				{
					File.WriteAllText(AppInfo.ApplicationPath + "\\temp\\Mis2Puma\\" + DateTime.Now.Ticks.ToString() + tablename + "_sql.sql", ls_pumago + "\r\n\r\n", Encoding.Default);//停用Utf-8
					ls_file += DateTime.Now.Ticks.ToString();
				}

				//生成从pumago下载的数据到文本的SQL语句
				List<string> listfiles = null;
				// vip_cards and system_config pass the extra arguments moditime and YES. Every
				// table is written as replace statements, at most 3000 rows per file.
				switch (tablename.ToLower())
				{
					case "vip_cards":
					case "system_config":
						listfiles = zg.SQLBuildMariaDBInsertFile(ls_pumago, "", ls_file, "replace", 3000, "moditime", "YES");
						break;
					default:
						listfiles = zg.SQLBuildMariaDBInsertFile(ls_pumago, "", ls_file, "replace", 3000);
						break;
				}

				// Each file runs as one transaction on sqlca. The first failure throws, leaving
				// the remaining files and tables unapplied and lastdate not advanced, so the next
				// run repeats the window.
				if (listfiles != null)
				{
					//循环执行临时文件中数据
					foreach (string file in listfiles)
					{
						ls_rt = base_function.ReadAllFormatText(file);
						if (ls_rt != string.Empty)
						{
							if (!sqlca.ExecuteSQLTransaction(ls_rt)) throw sqlca.ex;
						}
						if (!Program.IsDebugMode)
						{
							try { File.Delete(file); }
							catch { }
						}
					}
				}

				//删除数据后重建商品资料
				if (tablename.ToLower() == "d_datadel")
				{
					// After d_datadel arrives, commodity states are normalised again and the
					// deletion statements that ExData_Function.d_datadel builds for the window are
					// run locally.
					ls_pumago = "update commodity set state='正常' where state not in ('正常','禁用','撤柜','删除')";
					sqlca.ExecuteTransaction(ls_pumago);
					ls_sql = ExData_Function.d_datadel(sqlca, last, "Mis2Puma");
					if (ls_sql.Length > 0) sqlca.ExecuteTransaction(ls_sql.ToString());
				}

				//Mis下载商品数据后重置POSLIST下传时间为最小值
				if (tablename.ToLower() == "poslist")
				{
					// A downloaded poslist resets lastdate to 2000-01-01 for registers flagged
					// down=1, so their next download window starts near that date.
					ls_pumago = "update poslist set lastdate='2000-01-01' where down=1;";
					sqlca.ExecuteTransaction(ls_pumago);
				}
			}

			// This shop's lastdate is moved to zg's time read before the downloads only after
			// every table succeeded, so changes made during the run fall inside the next window.
			ls_pumago = string.Format("update poslist set lastdate='{1}' where posid='{0}'", Program.ShopCode, ldt_ndate);
			if (!zg.ExecuteSQLTransaction(ls_pumago))
			{
				throw new PumaException(zg.ErrorMessage);
			}
			return true;

			#endregion
		}
		/// <summary>
		/// Starts sync_each_pos for every register at once; all of them share one timestamp read
		/// from Program.sqlca, or from Program.zg when it is null. It then polls every 200 ms until
		/// none is working, and progress runs from 45 to 70. tpv is not read.
		/// </summary>
		private void sync_all_pos(int tpv)
		{
			this.WorkingProgressValue = 40;
			Log("启动收银机数据同步...");
			string ls_posid = string.Empty, ls_tr = string.Empty;
			var tmpsql = string.Format("select date_format(now(),'%Y-%m-%d %H:%i:%s');");
			if (Program.sqlca != null)
				ls_tr = Program.sqlca.GetString(tmpsql);
			else
				ls_tr = Program.zg.GetString(tmpsql);
			//Puma->POS数据更新
			this.WorkingProgressValue = 45;
			for (int il = 1; il < this.PosList.Items.Count; il++)
			{
				PosPos pos = this.PosList.Items[il] as PosPos;
				ls_posid = pos.Name;
				object[] objs = new object[] { pos, ls_tr, ls_posid };
				pos.Start(new WorkStart(sync_each_pos), objs);
			}

			Log("成功启动所有POS机传输流程。等待所有POS机完成同步...");
			//等待进程完成
			int tc = this.PosList.Items.Count - 1;

			// pv spreads 25 points over the registers; for example, 5 registers with 2 still
			// working show 45 + 5*3 = 60.
			double pv = 25.0 / tc;
			for (ListBox.ObjectCollection loc = this.PosList.Items; tc > 0; )
			{
				Thread.Sleep(200);
				tc = 0;
				for (int i = 1; i < loc.Count; i++)
				{
					PosPos pos = loc[i] as PosPos;
					if (pos.IsWorking) tc++;
				}
				if (tc != 0)
				{
					this.WorkingProgressValue = 45 + (int)(pv * (PosList.Items.Count - 1 - tc));
				}
			}
			this.WorkingProgressValue = 70;
			// Set after the first round, so later rounds skip the register schema upgrade.
			this.UpgradeStatus = true;
			Log("收银机数据同步完毕。");
		}

		/// <summary>
		/// Worker body for one register; objs holds the PosPos, the shared time string and the
		/// posid. It opens a clone of Program.sqlca and the register's maxpos database, upgrades
		/// the schema on the first round, then runs puma2pos and pos2puma on a background thread
		/// limited to 30 minutes.
		/// </summary>
		private void sync_each_pos(object obj)
		{
			object[] objs = obj as object[];
			PosPos pos = objs[0] as PosPos;
			string ldt_ndate = objs[1] as string;
			string ls_posid = objs[2] as string;

			Exception ex1 = null;
			string ls_ipaddress = string.Empty;
			int tc = 0;

			pos.WorkingProgressValue = 0;
			pos.Log("连接POS机...");
			string posid = pos.Name;

			//PUMA-POS通讯
			string posip = pos.Properties["ipaddress"] as string;
			ls_ipaddress = posip;
			// The ping result only picks which name goes into ls_ipaddress; the connection loop
			// below tries both names anyway.
			if (!base_function.ping(posip)) ls_ipaddress = posid;
			pos.WorkingProgressValue = 5;

			SQLDbConnection sqlpuma = null;//测试无PUMA环境
			SQLDbConnection sqlpos = null;
			#region 连接数据库Puma,Pos
			try
			{
				pos.Log("启动传输...");
				try
				{
					// sqlpuma stays null when Program.sqlca is null, which later selects the
					// Program.zg path. A failed open saves the connection string through xerr and
					// throws PumaException.
					sqlpuma = Program.sqlca?.Clone() as SQLDbConnection;
					sqlpuma?.Open();
				}
				catch (Exception ex)
				{
					g.xerr.save_exception(new Exception(sqlpuma?.ConnectionString));
					throw new PumaException("无法连接PUMA数据库: " + ex.Message);
				}

				//连接数据库POSDATA
				pos.Log("连接POS数据库");
				// Tries the stored address first and the posid as host name second; only the
				// second failure throws.
				for (int it = 1; it <= 2; it++)
				{
					tc = it;
					sqlpos = new SQLDbConnection();
					sqlpos.DBMS = "MariaDB";
					sqlpos.ServerIP = (tc == 1) ? posip : posid;
					sqlpos.ServerName = (tc == 1) ? posip : posid;
					// Login name and password come from the POS section of Program.opt.
					sqlpos.Logid = Program.opt.GetString("POS", "Logid");
					sqlpos.LogPass = Program.opt.GetString("POS", "LogPass");
					sqlpos.Database = "maxpos";
					sqlpos.ServerPort = "3306";
					try { sqlpos.Open(); break; }
					catch (Exception ex) { if (it == 2) { throw new PumaException("无法连接POS数据库: " + ex.Message); } }
				}

				//升级POS数据文件
				if (!UpgradeStatus)
				{
					try
					{
						//新增的绕过升级数据表 2015/7/30
						//sell_waste_day;sell_waste_bak;account_integral;account_coup;account_wkq;account_wkq_bak;account_card;account_card_bak;pop_info;
						List<string> skiplist = new List<string>();
						// Errors from both upgrade calls below are swallowed, so a failed upgrade
						// does not stop the transfer.
						skiplist.Add("sell_waste_day");
						skiplist.Add("sell_waste_bak");
						skiplist.Add("account_integral");
						skiplist.Add("account_integral_bak");
						skiplist.Add("account_integral_comm");
						skiplist.Add("account_integral_comm_bak");
						skiplist.Add("account_card");
						skiplist.Add("account_card_bak");
						skiplist.Add("account_coup");
						skiplist.Add("account_coup_bak");
						skiplist.Add("account_wkq");
						skiplist.Add("account_wkq_bak");
						skiplist.Add("pop_info");
						//标记为删除的数据,意味着下传SQL也要重新排序,value:sql%;count
						skiplist.Add("d_datadel");
						ExData_Function.UpgradeDatabase(sqlpos, skiplist);

					}
					catch (Exception) { }
					try
					{
						//POS数据库升级
						ExData_Function.ue_maxpos_database_upgrade(sqlpos);
					}
					catch (Exception) { }
				}
				#endregion

				pos.WorkingProgressValue = 10;
				// The transfer runs on its own background thread so the wait can be bounded.
				// WaitOne gives up after 1000*60*30 ms (30 minutes) and throws WarningException.
				using (var signal = new AutoResetEvent(false))
				{
					new Thread(new ThreadStart(delegate
					{
						Thread.CurrentThread.IsBackground = true;

						

						try
						{

							//通讯Puma数据
							pos.StatusInfo = "开始通讯...";
							if(sqlpuma!=null)
							{
								// Download runs before upload, and "OK" is appended between them,
								// so a message after "OK" in StatusInfo came from the upload.
								puma2pos(pos, sqlpuma, sqlpos, ls_posid);
								pos.StatusInfo += "OK";
								pos2puma(pos, sqlpuma, sqlpos);
							}
							else
							{
								// Without a local database clone, both directions go through a
								// clone of Program.zg, which is disposed afterwards.
								using(HttpConnection zgclone =Program.zg.Clone() as HttpConnection)
								{
									zgclone.Open();
									puma2pos(pos, zgclone, sqlpos, ls_posid);
									pos.StatusInfo += "OK";
									pos2puma(pos, zgclone, sqlpos);
								}
							}

						}
						catch (Exception ex)
						{
							// Quotes are stripped before the message is appended to StatusInfo,
							// which StartTraffic later writes into operator_log.
							pos.StatusInfo += ex.Message.Replace("\"", "").Replace("'", "");
							ex1 = ex;
							g.xerr.save_exception(ex1);
						}
						finally
						{
							// If the wait timed out, the using block has already disposed the
							// signal; the resulting ObjectDisposedException is ignored.
							try { if (signal != null) signal.Set(); } catch (ObjectDisposedException) { }
						}
					})).Start();
					if (!signal.WaitOne(1000 * 60 * 30))
					{
						ex1 = new WarningException("数据通讯超时!");
						throw ex1;
					}
				}
				// A failure from the worker thread is rethrown here. Only a PumaException also
				// appends its message to StatusInfo, and both connections are closed in every
				// case.
				if (ex1 != null) throw ex1;
				

				pos.WorkingProgressValue = 95;
			}
			catch (PumaException ex)
			{
				pos.StatusInfo += ex.Message;
				throw;
			}
			finally
			{
				sqlpos?.Close();
				sqlpuma?.Close();
			}
			// Progress reaches 100 only when no exception was thrown.
			pos.WorkingProgressValue = 100;
			pos.Log("传输完毕。");
		}
		/// <summary>
		/// 从Puma取数据，生成SQL，并执行到POS
		/// </summary>
		/// <param name="pos"></param>
		/// <param name="sqlpuma"></param>
		/// <param name="sqlpos"></param>
		/// <param name="as_posid"></param>
		private void puma2pos(PosPos pos, IForestConnection sqlpuma, SQLDbConnection sqlpos, string as_posid="")
		{
			// Builds each table of the MAXPOS DataList for this register with MakeDataSQL over the
			// window from last to now. It writes batched replace files from sqlpuma, executes them
			// on sqlpos, and then stores now as the register's lastdate. now comes from sqlpuma's
			// clock.
			string tmpsql = string.Empty, ls_pumago = string.Empty;
			string tmp_path = AppInfo.ApplicationPath + "\\temp\\Puma2Pos\\"+as_posid+"\\";
			string last;
			string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			string tsql;
			string tCorp = Program.CorpID;
			string tDepart = Program.ShopCode;
			string ls_file = string.Empty;
			int li_cnt = 0;
			if (!Directory.Exists(tmp_path)) Directory.CreateDirectory(tmp_path);

			ls_pumago = "select date_format(now(),'%Y-%m-%d %H:%i:%s')";
			now = sqlpuma.GetString(ls_pumago);

			// The overlap before lastdate is one day for corpid 502101 and 20 minutes otherwise; a
			// null lastdate counts as 2000-01-01.
			if (pos.corpid == "502101")
				ls_pumago = string.Format("select date_format(date_add(ifnull(lastdate,'2000-01-01'),interval -1 day),'%Y-%m-%d %H:%i:%s') from poslist where posid='{0}' ", pos.Name);
			else
				ls_pumago = string.Format("select date_format(date_add(ifnull(lastdate,'2000-01-01'),interval -20 minute),'%Y-%m-%d %H:%i:%s') from poslist where posid='{0}' ", pos.Name);

			last = sqlpuma.GetString(ls_pumago);//Puma比较通用的下载时间

			// A register lacking commodity or receiver gets a full download from 2000-01-01.
			if (!sqlpos.ExistsTable("commodity") || !sqlpos.ExistsTable("receiver"))
				last = "2000-01-01";

			pos.Log("开始传输!");
			// Creates any missing Maxpos tables on the register; the returned error text is
			// ignored.
			CreateDbTable(sqlpos, "Maxpos", ref tmpsql);

			pos.WorkingProgressValue = 15;

			ls_pumago = "select count(*) from commodity";
			li_cnt = sqlpos.GetInt32(ls_pumago);
			// Fewer than 50 commodity rows after table creation also force a full download.
			if (li_cnt < 50) last = "2000-01-01";
			var maxposdata = new ExData_Function("MAXPOS");

			List<string> datalist = maxposdata.DataList;

			//读取Puma的数据并创建本地SQL语句,配送事务
			ls_pumago = "update commodity set state='正常' where state not in ('正常','禁用','撤柜','删除')";
			// ldb_pv spreads 40 points over the tables; for example, 20 tables give 2 each, so
			// progress runs from 15 to 53 at the last one.
			double ldb_pv = 40.0 / datalist.Count;
			bool ll_update_poslist = true;
			for (int i = 0; i < datalist.Count; i++)
			{
				string tablename = datalist[i];

				pos.Log("生成{0}数据...",tablename);
				ls_pumago = maxposdata.MakeDataSQL(tCorp, tDepart, pos.Name, tablename, last, now);
				// An empty query from MakeDataSQL skips the table, including its d_datadel
				// handling.
				if (ls_pumago == string.Empty) continue;

				// Only a SQLDbConnection source has its query passed through FormatSQLSyntax.
				if ((sqlpuma is SQLDbConnection)) ls_pumago = (sqlpuma as SQLDbConnection).FormatSQLSyntax(ls_pumago);
				ls_file = tmp_path + "\\" + tablename + ".sql";

				// Saves the query text to a copy with -1 after the table name (commodity.sql
				// becomes commodity-1.sql), whether or not debug mode is set.
				var fo = new System.IO.StreamWriter(System.IO.Path.Combine("./",ls_file.Replace(tablename,tablename+"-1")));
				fo.Write(ls_pumago);
				fo.Close();




				List<string> fileList = null;
				switch(tablename)
				{
				// The three vip tables pass YES as an extra argument; all tables use replace with
				// at most 3000 rows per file.
				case "vip_cards":
				case "vip_bags":
				case "vip_customers":

						fileList = sqlpuma.SQLBuildMariaDBInsertFile(ls_pumago, "", ls_file, "replace", 3000, "", "YES"); 			
						break;
				default:
						fileList = sqlpuma.SQLBuildMariaDBInsertFile(ls_pumago, "", ls_file, "replace", 3000);
						break;
				}
				// A build leaving IsCompleted other than 1 throws, using the stored exception when
				// present and otherwise the error message.
				if (sqlpuma.IsCompleted != 1) throw sqlpuma.ex ?? new Exception(sqlpuma.ErrorMessage);
				if (fileList != null)
				{
					// Each file is one transaction on the register. A failure throws before
					// lastdate is advanced, so the next run repeats the window.
					foreach (var file in fileList)
					{
						tsql = base_function.ReadAllFormatText(file);
						if (tsql != string.Empty)
						{
							if (!sqlpos.ExecuteSQLTransaction(tsql)) throw sqlpos.ex;
						}
						if (!Program.IsDebugMode)
						{
							try { File.Delete(file); }
							catch { }
						}
					}

				}

				//处理DataDel数据
				if (tablename.ToLower() == "d_datadel")
				{
					// Applies on the register the deletions recorded since last, then removes its
					// own d_datadel rows up to last.
					StringBuilder ls_sql_temp = ExData_Function.d_datadel(sqlpos, last, "Puma2Pos");
					ls_sql_temp.Append(string.Format("delete from d_datadel where moditime<='{0}';", last));
					if (ls_sql_temp.Length > 0) sqlpos.ExecuteTransaction(ls_sql_temp.ToString());
				}

				pos.WorkingProgressValue = 15 + (int)(ldb_pv * i);
			}
			pos.Log("数据下传完毕");

			#region Puma->Pos整合业务逻辑
			ls_pumago = "update commodity set state='正常' where state not in ('正常','禁用','撤柜','删除')";

			// The register's lastdate is updated only after every table went through.
			ls_pumago = string.Format("update poslist set lastdate='{1}' where posid='{0}';", pos.Name, now);
			if (ll_update_poslist)
			{
				//更新POS机下载时间
				if (!sqlpuma.ExecuteSQLTransaction(ls_pumago)) throw sqlpuma.ex??new Exception(sqlpuma.ErrorMessage);
			}
			#endregion
		}
		/// <summary>
		/// 从POSDATA里面提取数据
		/// </summary>
		/// <param name="pos"></param>
		/// <param name="sqlpuma"></param>
		/// <param name="sqlpos"></param>
		private void pos2puma(PosPos pos, IForestConnection sqlpuma, SQLDbConnection sqlpos)
		{
			// Uploads register sales and account rows to sqlpuma. Pending rows are flagged under a
			// sys_lock row, read into replace files of at most 3000 rows, and sent under a lock on
			// Program.IsUpdownRunning. Only after that are they deleted or marked on the register,
			// and only if older than the register time read at the start.
			string ls_sql = string.Empty, ls_tsql = string.Empty, ls_msql = string.Empty;
			string ls_data = string.Empty;

			bool ldbLock = true;

			int ll_getcnt = 3000;//每文件最多行数

			
			List<string> FileList = new List<string>();
			string tsql = string.Empty;
			string tmpUpdateSql = string.Empty;
			string poslasttime = string.Empty;
			xdic tmpdic = null;
			pos.Log("开始上传数据");
			ls_msql = "select date_format(now(),'%Y-%m-%d %H:%i:%s')";
			// poslasttime is the register's clock before flagging, and only flagged rows older
			// than it are cleared afterwards. An unparsable value falls back to this machine's
			// clock.
			poslasttime = sqlpos.GetString(ls_msql);
			if (!base_function.IsDateTime(poslasttime)) poslasttime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

			ls_msql = string.Empty;

			//设置默认事务的SELLTIME为selldate
			ls_msql = ls_msql + "update sell_waste_day set selltime=selldate where selltime is null;" +
				"update sell_waste_day set selltime=selldate where selltime<'2000-01-01';" +
				"delete from sys_lock where recdate< date_add(now(),INTERVAL -5 minute);";

			// Fills a missing or pre-2000 selltime from selldate and drops sys_lock rows older
			// than 5 minutes, so a lock left by an interrupted run expires.
			sqlpos.ExecuteTransaction(ls_msql);
			//判断是否已经锁定了
			if (sqlpos.Exists("select 1 from sys_lock"))
			{
				// A lock younger than 5 minutes exists. This run neither flags nor clears, reads
				// the tables without status filters, and at the end removes only stale locks.
				ldbLock = false;
				tmpdic = new xdic(
					"读取收银流水","select CORPID,SELLDATE,POSID,RECEIPT,TRIM(RECEID) AS RECEID,IFNULL(CLASS,'') AS CLASS,CODE,AMOUNT,SUM_SELL,DEPART,DISCOUNT,PRICE,AGIO,TYPE,REGION,SELLER,CARDID,CARD_FACE,PAYMENT,0 as STATE,BARCODE,UNCODE,ZG_AGIO,SELLTYPE,BILLID,KD,IFNULL(SELLTIME,SELLDATE) as SELLTIME from sell_waste_day",
					"读取满省信息","select CORPID,SELLDATE,POSID,RECEIPT,TRIM(RECEID) AS RECEID,IFNULL(CLASS,'') AS CLASS,CODE,LINE_NO,AMOUNT,SUM_SELL,DEPART,DISCOUNT,PRICE,AGIO,TYPE,REGION,SELLER,CARDID,CARD_FACE,PAYMENT,0 as STATE,BARCODE,UNCODE,ZG_AGIO,SELLTYPE,BILLID,KD,IFNULL(SELLTIME,SELLDATE) as SELLTIME from sell_waste_disc",
					"读取积分","select BUSDATE,BOOK_ID,CARD_ID,CARD_FACE,ORGAN,DEPART,ORDERID,BILLID,CODE,RESUME,SUM_PRICE,INTEGRAL,STATE,POSID,RECEID,RECEIPT,ORGAN_CODE,KD from account_integral;",
					"读取商品积分", "select busdate,book_id,card_id,card_face,organ,depart,orderid,billid,code,resume,sum_price,integral,state,status,posid,receid,receipt,provider,organ_code,kd from account_integral_comm;",
					"读取返利信息", "select BUSDATE,book_id,CARD_ID,card_FACE,BILLID,RESUME,NATURE,ACCEPTID,SUM_SELL,MONEY,STATE,ORGAN,DEPART,POSID,RECEID,RECEIPT,ORDERID,BALANCE,CS,KD from account_card;",
					"读取代金券信息", "select busdate,book_id,card_id,card_face,card_num,billid,resume,card_type,nature,acceptid,sum_sell,money,state,organ,depart,posid,receid,receipt,orderid,kd from account_coup;",
					"读取异地刷卡信息", "select BUSDATE,book_id,CARD_ID,card_FACE,BILLID,RESUME,NATURE,ACCEPTID,SUM_SELL,MONEY,STATE,ORGAN,DEPART,POSID,RECEID,RECEIPT,ORDERID,BALANCE,CS,KD from account_card_tmp;"
					);
			}
			else
			{
				// With no lock, one transaction inserts the lock and flags pending rows, so the
				// reads below select exactly the flagged rows.
				ls_msql = "insert into sys_lock(recdate) values(now());";

				ls_msql += @"update sell_waste_day set state=1 where state<>1 or state is null;
update sell_waste_disc set state=1 where state<>1 or state is null;
update account_integral set status=1 where status<>1 or status is null;
update account_integral_comm set status=1 where status<>1 or status is null;
update account_card set statu=1 where statu<>1 or statu is null;
update account_card_tmp set statu=1 where statu<>1 or statu is null;
update account_coup set statu=1 where statu<>1 or statu is null;
update vip_active set statu=1 where statu<>1 or statu is null;
update vip_hmcx set statu=1 where statu is null or statu=0;
delete from vip_orders where busdate>=date_add(now(),interval -2 day) and 1<>1
and busdate<date_add(now(),interval -30 minute) and status=0 and (proresult like '%reference not set%' or proresult like '%未将对象引用设置到对象的实例%'); 
update vip_orders set isupload=9 where isupload is null or isupload=0 or moditime>busdate;";
				sqlpos.ExecuteTransaction(ls_msql);

				tmpdic = new xdic(
				"读取收银流水", "select CORPID,SELLDATE,POSID,RECEIPT,TRIM(RECEID) AS RECEID,IFNULL(CLASS,'') AS CLASS,CODE,AMOUNT,SUM_SELL,DEPART,DISCOUNT,PRICE,AGIO,TYPE,REGION,SELLER,CARDID,CARD_FACE,PAYMENT,0 as STATE,BARCODE,UNCODE,ZG_AGIO,SELLTYPE,BILLID,KD,IFNULL(SELLTIME,SELLDATE) as SELLTIME from sell_waste_day where state=1",
				"读取满省信息", "select CORPID,SELLDATE,POSID,RECEIPT,TRIM(RECEID) AS RECEID,IFNULL(CLASS,'') AS CLASS,CODE,LINE_NO,AMOUNT,SUM_SELL,DEPART,DISCOUNT,PRICE,AGIO,TYPE,REGION,SELLER,CARDID,CARD_FACE,PAYMENT,0 as STATE,BARCODE,UNCODE,ZG_AGIO,SELLTYPE,BILLID,KD,IFNULL(SELLTIME,SELLDATE) as SELLTIME from sell_waste_disc where state=1",
				"读取积分","select BUSDATE,BOOK_ID,CARD_ID,CARD_FACE,ORGAN,DEPART,ORDERID,BILLID,CODE,RESUME,SUM_PRICE,INTEGRAL,STATE,POSID,RECEID,RECEIPT,ORGAN_CODE,KD from account_integral where status=1;",
				"读取商品积分", "select busdate,book_id,card_id,card_face,organ,depart,orderid,billid,code,resume,sum_price,integral,state,status,posid,receid,receipt,provider,organ_code,kd from account_integral_comm where status=1;",
				"读取返利信息", "select BUSDATE,book_id,CARD_ID,card_FACE,BILLID,RESUME,NATURE,ACCEPTID,SUM_SELL,MONEY,STATE,ORGAN,DEPART,POSID,RECEID,RECEIPT,ORDERID,BALANCE,CS,KD from account_card where statu=1;",
				"读取异地刷卡信息", "select BUSDATE,book_id,CARD_ID,card_FACE,BILLID,RESUME,NATURE,ACCEPTID,SUM_SELL,MONEY,STATE,ORGAN,DEPART,POSID,RECEID,RECEIPT,ORDERID,BALANCE,CS,KD from account_card_tmp where statu=1;",
				"读取代金券信息", "select busdate,book_id,card_id,card_face,card_num,billid,resume,card_type,nature,acceptid,sum_sell,money,state,organ,depart,posid,receid,receipt,orderid,kd from account_coup where statu=1;",
				"读取会员卡状态", "select book_id,card_id,card_face,active_date,posid,receid from vip_active where statu=1;",
				"读取支付订单", "select paytype,busdate,billid,organ,depart,posid,receid,receipt,debittype,payment,card_id,card_face,parm,sum_pay,state,resume,status,proctime,proresult,refund_sn,remark from vip_orders where isupload=9 and paytype not in ('储值卡','提货卡');"
				);
				}
			// vip_hmcx rows with statu=1 are read in both branches.
			tmpdic["读取会员优惠"] = "select busdate,corpid,billid,vip_type,depart,code,spec_price,agio,startdate,starttime,enddate,endtime,minamou_buy,maxamou_buy,card_id,card_face,amount,sum_sell,type,bill_type,kd,remark,statu from vip_hmcx where statu=1";
			foreach (KeyValuePair<string, object> ite in tmpdic)
			{
				pos.Log(ite.Key);
				ls_tsql = ite.Value.ToString();
				
				// The target table name is taken from the query itself by gf_get_sqltable.
				tmpUpdateSql = base_function.gf_get_sqltable(ls_tsql);

				using (IDataReader dr = sqlpos.GetReader(ls_tsql))
				{
					//生成portal的语法
					ls_data = ForestJson.to_sql(dr, tmpUpdateSql,"replace", "", ",nd,", ";", ll_getcnt);
					// to_sql returns ';'-separated pieces that are later read and deleted as
					// files; empty pieces are dropped. The ',nd,' argument is passed only in this
					// upload.
					FileList.AddRange(ls_data.Split(';').Where(row => row.Length > 0));//剔除空数据
				}
			}
			// With nothing to send, this run's own lock is removed completely; under another run's
			// lock only stale locks are removed.
			if (FileList.Count <= 0)
			{//没有可传数据
				pos.Log("没有可传数据。");
				if (ldbLock)
				{
					//清理上次下传错误的数据
					ls_sql = "delete from sys_lock;";
				}
				else 
				{
					ls_sql = ls_sql + "delete from sys_lock where recdate< date_add(now(),INTERVAL -5 minute);";
				}
			}
			else
			{
				//写入数据
				pos.Log("写入数据");
				// All register workers lock the same object, so their writes into sqlpuma happen
				// one at a time.
				lock (Program.IsUpdownRunning)
				{
					foreach (string aFile in FileList)
					{
						if (aFile == string.Empty) continue;
						//读取文件内容
						tsql = base_function.ReadAllFormatText(aFile);
						//执行业务SQL
						
						#region 执行SQL
						if ((sqlpuma is SQLDbConnection ))
						{
							// For a direct database connection each file runs in its own
							// DbTransaction with a CommandTimeout of 100000 seconds. A failure
							// rolls back that file and rethrows; earlier files stay committed, and
							// the register rows stay flagged under a lock that expires after 5
							// minutes.
							using (DbTransaction tc = (sqlpuma as SQLDbConnection).BaseConnection.BeginTransaction())
							{
								using (DbCommand ic = (sqlpuma as SQLDbConnection).BaseConnection.CreateCommand())
								{
									ic.Transaction = tc;
									ic.CommandType = CommandType.Text;
									ic.CommandText = tsql;
									ic.CommandTimeout = 100000;
									try
									{
										ic.ExecuteNonQuery();
										tc.Commit();
									}
									catch (Exception)
									{
										tc.Rollback();
										throw;
									}
								}
							}
						}
						else
						{
							if (!sqlpuma.ExecuteSQLTransaction(tsql)) throw sqlpuma.ex??new Exception(sqlpuma.ErrorMessage);
						}

						#endregion
						try
						{
							// A file is deleted only after its SQL succeeded; a failed delete is
							// ignored.
							File.Delete(aFile);
						}
						catch { }
					}
				}
				pos.Log("清理POS备份");
				ls_sql = string.Empty;
				// Only the lock holder clears. Flagged rows older than poslasttime are deleted,
				// vip_active flagged rows are deleted regardless of time, vip_orders are set to
				// isupload 1 and vip_hmcx to statu 9, and the lock is released.
				if (ldbLock)
				{
					ls_sql = string.Format(@"delete from sell_waste_day where state=1 and selltime<'{0}';
delete from sell_waste_disc where state=1 and selldate<'{0}';
delete from account_integral where status=1 and moditime<'{0}';
delete from account_integral_comm where status=1 and moditime<'{0}';
delete from account_card where statu=1 and moditime<'{0}';
delete from account_card_tmp where statu=1 and moditime<'{0}';
delete from account_coup where statu=1 and moditime<'{0}';
delete from vip_active where statu=1;
update vip_orders set isupload=1,moditime=busdate where isupload=9 and moditime<'{0}';
update vip_hmcx set statu=9 where statu=1 and moditime<'{0}';
", poslasttime);
					ls_sql = ls_sql + "delete from sys_lock;";
				}
				else
				{
					ls_sql = ls_sql + "delete from sys_lock where recdate< date_add(now(),INTERVAL -5 minute);";
				}
			}
			Console.WriteLine(ls_sql);
			try 
			{
				// The cleanup is printed to the console and run. An error is printed and rethrown,
				// which leaves the lock to expire after 5 minutes.
				sqlpos.Execute(ls_sql);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
				throw;
			} 
		}
		/// <summary>
		/// 前置机数据与总部进行通讯
		/// </summary>
		/// <param name="tpv"></param>
		/// <param name="as_type"></param>
		/// <param name="as_items"></param>
		private void sync_all_zg(int tpv, string as_type = "", string as_items = "")
		{
			// Opens an HttpConnection to the ServerConfig server and port (port default 7295) and
			// database "db" plus Program.CorpID, plus a SQLDbConnection with default settings. It
			// runs puma2zg when as_type is empty or "up", and both connections are closed even on
			// failure.
			settpv(tpv);
			global::Jalmevik.FWS.HttpConnection zg = new HttpConnection();
			zg.ServerName = Program.opt.GetString("ServerConfig", "Server");
			zg.ServerPort = Program.opt.GetString("ServerConfig", "Port", "7295");
			zg.Database = "db" + Program.CorpID;
			if (!zg.Connect()) throw new Jalmevik.WarningException("服务器连接失败!");

			setwpv(0.1);
			SQLDbConnection sqlpuma = new SQLDbConnection();
			sqlpuma.Open();

			// puma2zg gets 40 percent of the span, truncated; for example, 5 becomes 2.
			tpv = (int)(tpv * 0.4);
			try
			{
				//上传数据
				if (as_type == "" || as_type == "up")
				{
					puma2zg(tpv, sqlpuma, zg, as_items);
				}
			}
			finally
			{
				//关闭Puma数据库
				sqlpuma.Close();
				zg.Close();
			}
			// settpv inside puma2zg has replaced _wpv and _tpv, so this step uses that smaller
			// span: with tpv 5 starting at W, the bar ends at W+2.
			setwpv(1.0);
		}

		/// <summary>
		/// 从Puma取数据，生成SQL，并执行到pumago
		/// </summary>
		/// <param name="tpv"></param>
		/// <param name="sqlpuma"></param>
		/// <param name="pipezg"></param>
		/// <param name="as_items"></param>
		private void puma2zg(int tpv, SQLDbConnection sqlpuma, HttpConnection pipezg,string as_items="")
		{
			// Uploads local rows to pipezg with the same flag, lock, read, write and clear cycle
			// as pos2puma, running on sqlpuma instead of a register. sell_waste_day and
			// sell_waste_disc are included only when as_items is "ALL".
			settpv(tpv);
			string ls_tsql = string.Empty, tmpUpdateSql = string.Empty;
			string tsql = string.Empty;
			string tmpTbName = "pumadata";
			int ll_getcnt = 3000;//每文件最多行数
			List<string> pipe;
			string ls_getdate = string.Empty;

			bool ldbLock = true;
			xdic tmpdic = null;

			pipe = new List<string>();

			Console.WriteLine("Puma2zg thread is running......");

			//读取系统时间
			ls_tsql = "select date_format(now(),'%Y-%m-%d %H:%i:%s')";
			ls_getdate = sqlpuma.GetString(ls_tsql);
			if (!base_function.IsDateTime(ls_getdate)) ls_getdate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

			//设置默认事务的SELLTIME为selldate
			ls_tsql = "update sell_waste_day set selltime=selldate where selltime is null;" +
				"update sell_waste_day set selltime=selldate where selltime<'2000-01-01';" +
				"delete from sys_lock where recdate< date_add(now(),INTERVAL -5 minute);";
			// Fills missing or pre-2000 selltime and expires sys_lock rows older than 5 minutes
			// before the lock is checked.
			sqlpuma.ExecuteTransaction(ls_tsql);
			//判断是否已经锁定了
			if (sqlpuma.Exists("select 1 from sys_lock"))
			{
				// Under a live lock nothing is flagged or deleted, and the queries read whole
				// tables without a status filter.
				ldbLock = false;
				tmpdic = new xdic(
					"积分信息", "select BUSDATE,BOOK_ID,CARD_ID,CARD_FACE,ORGAN,DEPART,ORDERID,BILLID,CODE,RESUME,SUM_PRICE,INTEGRAL,STATE,POSID,RECEID,RECEIPT,ORGAN_CODE,KD,now() as moditime from account_integral;",
					"商品积分信息", "select BUSDATE,BOOK_ID,CARD_ID,CARD_FACE,ORGAN,DEPART,ORDERID,BILLID,CODE,RESUME,SUM_PRICE,INTEGRAL,STATE,POSID,RECEID,RECEIPT,ORGAN_CODE,KD,now() as moditime from account_integral_comm;",
					"返利信息","select BUSDATE,book_id,CARD_ID,card_FACE,BILLID,RESUME,NATURE,ACCEPTID,SUM_SELL,MONEY,STATE,ORGAN,DEPART,POSID,RECEID,RECEIPT,ORDERID,BALANCE,CS,KD from account_card;",
					"异地刷卡信息","select BUSDATE,book_id,CARD_ID,card_FACE,BILLID,RESUME,NATURE,ACCEPTID,SUM_SELL,MONEY,STATE,ORGAN,DEPART,POSID,RECEID,RECEIPT,ORDERID,BALANCE,CS,KD from account_card_tmp;",
					"代金券信息","select busdate,book_id,card_id,card_face,card_num,billid,resume,card_type,nature,acceptid,sum_sell,money,state,organ,depart,posid,receid,receipt,orderid,kd from account_coup;"
					);
				if (as_items =="ALL")
				{
					tmpdic["收银流水"] = "select corpid,SELLDATE,POSID,RECEIPT,RECEID,IFNULL(CLASS,'') AS CLASS,CODE,AMOUNT,SUM_SELL,DEPART,DISCOUNT,PRICE,AGIO,TYPE,REGION,SELLER,CARDID,CARD_FACE,PAYMENT,0 as STATE,BARCODE,ZG_AGIO,SELLTYPE,BILLID,KD,IFNULL(SELLTIME,SELLDATE) AS SELLTIME from sell_waste_day";
					tmpdic["满省信息"] = "select corpid,SELLDATE,POSID,RECEIPT,RECEID,IFNULL(CLASS,'') AS CLASS,CODE,LINE_NO,AMOUNT,SUM_SELL,DEPART,DISCOUNT,PRICE,AGIO,TYPE,REGION,SELLER,CARDID,CARD_FACE,PAYMENT,0 as STATE,BARCODE,ZG_AGIO,SELLTYPE,BILLID,KD,IFNULL(SELLTIME,SELLDATE) AS SELLTIME from sell_waste_disc";
				}
			}
			else
			{
				// Taking the lock: vip_orders rows with isupload null or other than 1 are flagged
				// 9, while pos2puma flags only null or 0.
				ls_tsql = "insert into sys_lock(recdate) values(now());";

				ls_tsql += @"update account_integral set status=1 where status is null or status<>1;
						update account_integral_comm set status=1 where status is null or status<>1;
						update account_card set statu=1 where statu is null or statu<>1;
						update account_card_tmp set statu=1 where statu is null or statu<>1;
						update account_coup set statu=1 where statu is null or statu<>1;
						update vip_orders set isupload=9 where isupload is null or isupload<>1;
						update vip_active set statu=1 where statu is null or statu<>1;";

				if (as_items == "ALL")
					ls_tsql = ls_tsql + "update sell_waste_day set state=1 where (state<>1 or state is null);update sell_waste_disc set state=1 where (state<>1 or state is null);";
				tmpdic = new xdic(
					"积分信息", "select BUSDATE,BOOK_ID,CARD_ID,CARD_FACE,ORGAN,DEPART,ORDERID,BILLID,CODE,RESUME,SUM_PRICE,INTEGRAL,STATE,POSID,RECEID,RECEIPT,ORGAN_CODE,KD,now() as moditime from account_integral where status=1;",
					"商品积分信息", "select busdate,book_id,card_id,card_face,organ,depart,orderid,billid,code,resume,sum_price,integral,state,status,posid,receid,receipt,provider,organ_code,kd from account_integral_comm where status=1;",
					"返利信息", "select BUSDATE,book_id,CARD_ID,card_FACE,BILLID,RESUME,NATURE,ACCEPTID,SUM_SELL,MONEY,STATE,ORGAN,DEPART,POSID,RECEID,RECEIPT,ORDERID,BALANCE,CS,KD from account_card where statu=1;",
					"异地刷卡信息", "select BUSDATE,book_id,CARD_ID,card_FACE,BILLID,RESUME,NATURE,ACCEPTID,SUM_SELL,MONEY,STATE,ORGAN,DEPART,POSID,RECEID,RECEIPT,ORDERID,BALANCE,CS,KD from account_card_tmp where statu=1;",
					"代金券信息", "select busdate,book_id,card_id,card_face,card_num,billid,resume,card_type,nature,acceptid,sum_sell,money,state,organ,depart,posid,receid,receipt,orderid,kd from account_coup where statu=1;",
					"会员卡状态","select book_id,card_id,card_face,active_date,posid,receid from vip_active where statu=1;",
					"支付订单","select paytype,busdate,billid,organ,depart,posid,receid,receipt,debittype,payment,card_id,card_face,parm,sum_pay,state,resume,status,proctime,proresult,refund_sn,remark from vip_orders where isupload=9 and paytype not in ('储值卡','提货卡');"
					);
				if (as_items == "ALL")
				{
					tmpdic["收银流水"] = "select corpid,SELLDATE,POSID,RECEIPT,TRIM(RECEID) AS RECEID,IFNULL(CLASS,'') AS CLASS,CODE,AMOUNT,SUM_SELL,DEPART,DISCOUNT,PRICE,AGIO,TYPE,REGION,SELLER,CARDID,CARD_FACE,PAYMENT,0 as STATE,BARCODE,ZG_AGIO,SELLTYPE,BILLID,KD,IFNULL(SELLTIME,SELLDATE) AS SELLTIME from sell_waste_day where state=1";
					tmpdic["满省信息"] = "select corpid,SELLDATE,POSID,RECEIPT,TRIM(RECEID) AS RECEID,IFNULL(CLASS,'') AS CLASS,CODE,LINE_NO,AMOUNT,SUM_SELL,DEPART,DISCOUNT,PRICE,AGIO,TYPE,REGION,SELLER,CARDID,CARD_FACE,PAYMENT,0 as STATE,BARCODE,ZG_AGIO,SELLTYPE,BILLID,KD,IFNULL(SELLTIME,SELLDATE) AS SELLTIME from sell_waste_disc where state=1";
				}
			}
			// The lock and flag batch runs before any table is read.
			sqlpuma.ExecuteTransaction(ls_tsql);
			setwpv(0.2);
			foreach (KeyValuePair<string, object> ite in tmpdic)
			{
				ls_tsql = ite.Value.ToString();
				// The target table name is parsed from each query, and its rows become replace
				// files of at most 3000 rows.
				tmpTbName = base_function.gf_get_sqltable(ls_tsql);
				using (IDataReader dr_each = sqlpuma.GetReader(ls_tsql))
				{
					//生成portal的语法
					tmpUpdateSql = ForestJson.to_sql(dr_each, tmpTbName, "replace", "", "", ";", ll_getcnt);
					pipe.AddRange(tmpUpdateSql.Split(';').Where(row => row.Length > 0));//剔除空数据
				}
			}

			// Each file goes to pipezg as one transaction. A failure throws before any clearing,
			// so flagged rows and the lock stay until the lock expires.
			foreach (string aFile in pipe)
			{
				if (aFile == string.Empty) continue;
				tsql = base_function.ReadAllFormatText(aFile);
				//执行业务SQL
				if (!pipezg.ExecuteSQLTransaction(tsql)) throw new Exception(pipezg.ErrorMessage);
				try
				{
					File.Delete(aFile);
				}
				catch { }
			}

			Console.WriteLine("Puma2zg execute finished......");
			Thread.Sleep(300);
			setwpv(0.8);

			//删除Puma
			if (ldbLock)
			{

				// The lock holder deletes every flagged account row and vip_orders with isupload
				// 9, then releases the lock. Sales rows are deleted only for "ALL" and only when
				// older than ls_getdate.
				tsql = string.Format(@"delete from account_integral where status=1;
			delete from account_integral_comm where status=1;
			delete from vip_active where statu=1;
			delete from account_card where statu=1; 
			delete from account_card_tmp where statu=1; 
			delete from account_coup where statu=1;
			delete from vip_orders where isupload=9;
			delete from sys_lock;", ls_getdate);
				if (as_items == "ALL")
				{
					tsql += string.Format("delete from sell_waste_day where state=1 and selltime<'{0}';delete from sell_waste_disc where state=1 and selldate<'{0}';", ls_getdate);
				}
			}
			if (ldbLock) sqlpuma.ExecuteTransaction(tsql);

			Console.WriteLine("Puma2zg thread is finished!!!!!!!");

			setwpv(1.0);

		}

		/// <summary>
		/// Captures the current progress as the base and tpv as the span for the following setwpv
		/// calls; a later call replaces both.
		/// </summary>
		private void settpv(int tpv)
		{
			_wpv = this.WorkingProgressValue;
			_tpv = tpv;
		}
		/// <summary>
		/// Sets progress to the base plus the truncated fraction of the span; for example, base 40,
		/// span 5 and cpv 0.2 give 41. A fraction outside 0 to 1 throws.
		/// </summary>
		private void setwpv(double cpv)
		{
			if (cpv < 0 || cpv > 1)
				throw new ArgumentOutOfRangeException("cpv");
			WorkingProgressValue = _wpv + (int)(_tpv * cpv);

		}

		/// <summary>
		/// Asks DownloadDataSQL for one table's query between as_last and this machine's current
		/// time, passing Program.ShopCode twice. An empty result makes Mis2Puma fall back to a
		/// moditime query.
		/// </summary>
		private string GetPumaUpdateSQL(HttpConnection zg, string as_item, string as_last)
		{
			string ls_rtSQL = string.Empty;
			string ls_first;
			//同步Mis数据
			//读取Mis数据差异
			ls_first = as_last;
			string tmaxDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

			var pumago = new ExData_Function("PUMA");

			ls_rtSQL = pumago.DownloadDataSQL(zg, Program.CorpID, Program.ShopCode, Program.ShopCode, as_item, ls_first, tmaxDate);

			return ls_rtSQL;
		}
		/// <summary>
		/// Creates each table of the as_type list that does not exist yet and carries on past
		/// failures. Every failure is saved through xerr and appended to as_errmsg with its stack
		/// trace; the result is true only when none failed.
		/// </summary>
		private bool CreateDbTable(SQLDbConnection sqlca, string as_type, ref string as_errmsg)
		{
			string tsql = string.Empty;
			int li_cnt = 0;
			var pumadb = new ExData_Function("PUMA");
			StringBuilder ls_sql = new StringBuilder();

			List<string> dbtablelist = pumadb.DBTableList(as_type);
			foreach (string table in dbtablelist)
			{
				tsql = pumadb.TBCreateSQL(table);
				try
				{
					if (!sqlca.DBObjectExists(table)) sqlca.Execute(tsql);
				}
				catch (Exception ex)
				{
					g.xerr.save_exception(ex);
					ls_sql.AppendLine("创建表" + table + "失败:" + ex.Message + ex.StackTrace);
					li_cnt++;
				}
			}
			as_errmsg = ls_sql.ToString();
			return (li_cnt == 0);
		}
	}
}
