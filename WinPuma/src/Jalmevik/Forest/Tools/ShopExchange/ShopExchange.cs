/*
 * Moves data from a source database into the platform's database. A factory picks the
 * vendor-specific subclass to use from a label. GetShopExchange turns a vendor label or class name
 * into a class in this namespace and creates it by reflection, and subclasses override
 * GetShopExchangeSyntax to supply the SELECT text that reads each item. The list-driven
 * StartShopExProcess walks the configured items, keeps a per-item watermark in wlface, writes rows
 * into REPLACE files under Result and runs them on the target. The SQLDbConnection overload runs a
 * locked incremental cycle: products, barcodes and stock go down, then sales go back up, with
 * watermarks kept in ms_updown. Connections, flags and callbacks set as instance fields are shared
 * by all these paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Jalmevik;
using g;
using Jalmevik.Data;
using Jalmevik.FWS;
using Jalmevik.Space;
using System.Data;

namespace Jalmevik.Forest.Tools.ShopExchange
{
    /// <summary>
    /// Base for vendor-specific exchangers, where many virtual members return empty, null or true,
    /// so a subclass overrides only what its vendor needs.
    /// </summary>
    public class ShopExchange
    {
        /// <summary>
        /// Maps a label to a class name and instantiates
        /// Jalmevik.Forest.Tools.ShopExchange.&lt;name&gt;. A label with no case in the switch is
        /// used as the class name unchanged. The result is null when the type can't be created or
        /// isn't a ShopExchange, and a null label throws at ToUpper.
        /// </summary>
        public static object GetShopExchange(string as_type)
        {
            ShopExchange shopex = null;
            string ls_ret = string.Empty;
            System.Runtime.Remoting.ObjectHandle objh = null;

            // Matching is on the upper-cased label, so a Latin label compares in upper case, e.g.
            // "wusoft" matches WUSOFT and becomes ShopExchange_Wusoft, while Chinese labels pass
            // through unchanged. Several aliases share one class; for example, two different
            // labels both map to ShopExchange_kmcxv9 and two to ShopExchange_prinelix.
            switch (as_type.ToUpper())
            {
                case "WUSOFT":
                    as_type = "ShopExchange_Wusoft";
                    break;
                case "WUGENIUS":
                    as_type = "ShopExchange_wugenius";
                    break;
                case "金和":
                    as_type = "ShopExchange_jh";
                    break;
				
				//思讯
                case "思讯":
                case "斯讯":
                case "思迅":
                case "ShopExchange_sx":
                case "SHOPEXCHANGE_SX":
                    as_type = "ShopExchange_sx";
                    break;
                case "思讯商慧":
                    as_type = "ShopExchange_sxsh";
                    break;
                case "思讯商锐":
                case "ShopExchange_sxsr":
                case "SHOPEXCHANGE_SXSR":
                    as_type = "ShopExchange_sxsr";
                    break;
                case "思讯秤心管家":
                case "思讯称心管家":
				case "ShopExchange_sxcxgj":
                case "SHOPEXCHANGE_SXCXGJ":
                    as_type = "ShopExchange_sxcxgj";
                    break;
                case "思讯商旗":
                case "ShopExchange_sxsq":
                case "SHOPEXCHANGE_SXSQ":
                    as_type = "ShopExchange_sxsq";
                    break;
                case "思讯商贸通":
                case "ShopExchange_sxsmt":
                case "SHOPEXCHANGE_SXSMT":
	                as_type = "ShopExchange_sxsmt";
	                break;
                case "思讯商云":
                case "SHOPEXCHANGE_SXSY":
                case "ShopExchange_sxsy":
	                as_type = "ShopExchange_sxsy";
	                break;
                case "易盛":
                    as_type = "ShopExchange_ys";
                    break;
                case "百威":
                    as_type = "ShopExchange_bw";
                    break;
                case "新雅图":
                    as_type = "ShopExchange_xyt";
                    break;
                case "易商V8":
                    as_type = "ShopExchange_ysv8";
                    break;
                case "朗翰扬天":
                    as_type = "ShopExchange_lhyt";
                    break;
                case "科脉":
                    as_type = "ShopExchange_km";
                    break;
                case "科脉V8":
                    as_type = "ShopExchange_kmv8";
                    break;
                case "科脉V9":
                    as_type = "ShopExchange_kmv9";
                    break;
                case "科脉御商":
                    as_type = "ShopExchange_kmys";
                    break;
                case "科脉新瑞通":
                case "科脉欧易蒙":
                case "欧易蒙":
                    as_type = "ShopExchange_kmxrt";
                    break;
                case "科脉超鲜V9":
                    as_type = "ShopExchange_kmcxv9";
                    break;
                case "科脉智赢V9":
                    as_type = "ShopExchange_kmcxv9";
                    break;
                case "科脉启谋V7":
                case "启谋V7":
                    as_type = "ShopExchange_kmqmv7";
                    break;
                case "科脉智海鲸":
                    as_type = "ShopExchange_kmzhj";
                    break;
                case "九垠":
                    as_type = "ShopExchange_jy";
                    break;
                case "九垠WRM":
                case "九垠wrm":
                    as_type = "ShopExchange_jywrm";
                    break;
                case "河南超旺":
                    as_type = "ShopExchange_hncw";
                    break;
                case "海地":
                    as_type = "ShopExchange_hd";
                    break;
                case "银商通":
                    as_type = "ShopExchange_yst";
                    break;
				case "赢通":
				case "赢通A5":
					as_type = "ShopExchange_yt";
					break;
                case "WINPOS":
                    as_type = "ShopExchange_winpos";
                    break;
                case "熊猫":
                    as_type = "ShopExchange_panda";
                    break;

                case "正禾软件":
                    as_type = "ShopExchange_prinelix";
                    break;

                //武汉智盟
                case "经营圣手":
                case "武汉智盟":
                case "SHOPEXCHANGE_JYSS":
                case "ShopExchange_jyss":
                    as_type = "ShopExchange_jyss";
                    break;
                case "方向":
                case "方向2000":
                    as_type = "ShopExchange_fx";
                    break;
                case "佳为":
                    as_type = "ShopExchange_jw";
                    break;
                case "海信":
                    as_type = "ShopExchange_Hisense";
                    break;
                case "瑞博":
                    as_type = "ShopExchange_rbmis";
                    break;
                case "智百威":
                    as_type = "ShopExchange_zbw";
                    break;
                case "优讯龙腾":
                    as_type = "ShopExchange_yxlt";
                    break;
                case "永脉商业":
                case "永脉":
                    as_type = "ShopExchange_ymsy";
                    break;
                case "E家共享":
                    as_type = "ShopExchange_ejgx";
                    break;
                case "硕天软件":
                    as_type = "ShopExchange_strj";
                    break;
                case "商蒙":
                    as_type = "ShopExchange_sm";
                    break;
                case "宝马":
                    as_type = "ShopExchange_bm";
                    break;
                case "奥博":
                    as_type = "ShopExchange_ab";
                    break;
                case "九鑫":
                case "九鑫软件":
                    as_type = "ShopExchange_jx";
                    break;
                case "护航":
                    as_type = "ShopExchange_hh";
                    break;
				case "惠商":
					as_type = "ShopExchange_hs";
					break;
				case "深圳鸿商":
					as_type = "ShopExchange_szhs";
					break;
				case "奥博易通商锐":
				case "易通商锐":
					as_type = "ShopExchange_ytsr";
					break;
				case "WUMIS+":
				case "WUMISPLUS":
				case "wumis+":
					as_type = "ShopExchange_wumisplus";
					break;
				case "WUERP":
					as_type = "ShopExchange_wuerp";
					break;
				case "WUCRM":
					as_type = "ShopExchange_wucrm";
					break;
				case "wu_posmis":
				case "posmis":
				case "WU_POSMIS":
				case "POSMIS":
					as_type = "ShopExchange_posmis";
					break;
				case "JALMEVIK":
					as_type = "ShopExchange_prinelix";
					break;
				case "红一":
				case "红一软件":
					as_type = "ShopExchange_hy";
					break;
				case "蓝洲":
				case "蓝洲软件":
					as_type = "ShopExchange_lz";
					break;
				case "了如指掌" :
					as_type = "ShopExchange_lrzz";
					break;
				case "博优":
					as_type = "ShopExchange_by";
					break;
				case "晋业百货":
					as_type = "ShopExchange_jybh";
					break;
				case "MAXPOS":
				case "maxpos":
					as_type = "ShopExchange_Maxpos";
					break;
				case "ZCM":
				case "zcm":
					as_type = "ShopExchange_zcm";
					break;
				case "辛巴软件":
				    as_type = "ShopExchange_xb";
				    break;
				case "奥凯":
				case "奥凯德慧":
				case "奥凯软件":
				case "ShopExchange_ak":
				case "SHOPEXCHANGE_AK":
					as_type = "ShopExchange_ak";
					break;
				case "广州超赢":
					as_type = "ShopExchange_gzcy";
					break;
				case "金碟K3":
					as_type = "ShopExchange_jdk3";
					break;	
			}
			
            if (shopex == null)
            {
                try
                {
                    // A null assembly name makes the lookup use the executing assembly, and the
                    // handle must be unwrapped to reach the object. Any exception, such as a type
                    // that isn't found, is swallowed and leaves the result null.
                    objh = Activator.CreateInstance(null, "Jalmevik.Forest.Tools.ShopExchange." + as_type);
                    object oTest = objh.Unwrap();
                    // An object of any other type is discarded and null is returned.
                    if (oTest is ShopExchange)
                        shopex = oTest as ShopExchange;
                }
                catch
                {

                }
            }

            return shopex;
        }

        /// <summary>
        /// Empty hook that subclasses may override.
        /// </summary>
        public virtual void Init()
        {
        }

        /// <summary>
        /// Runs the list-driven export with this instance's sqlca as the source and zgRemote as the
        /// target.
        /// </summary>
        public virtual void StartShopExProcess(string CurrentItem = "")
        {
            StartShopExProcess(sqlca, zgRemote, CurrentItem);
        }
        /// <summary>
        /// For each configured item it reads the stored watermark from wlface and gets the SELECTs
        /// from GetShopExchangeSyntax. It then runs any preparatory SQL on the source, writes each
        /// result set into REPLACE files under Result, and optionally loads and deletes those files
        /// on the target. Last, it rewrites the item's wlface row. A non-empty CurrentItem limits
        /// the run to that one item. sqls must be an SQLDbConnection and sqlt an IForestConnection,
        /// or the casts give null.
        /// </summary>
        public virtual void StartShopExProcess(object sqls, object sqlt, string CurrentItem = "")
        {
            string ls_shopitem = string.Empty;
            string ls_lastdate = string.Empty;
            string ls_lastnd = string.Empty;
            string ls_sql = string.Empty;
            string ls_sqlpre = string.Empty;
            System.Data.IDataReader dr = null;
            string ls_tbname = string.Empty;

            string as_file = string.Empty;
            string as_path = string.Empty;

            // Every wlface row this method writes stores this value as DEPART.
            string as_organ = "0000";
			string as_targettbname = string.Empty;
			
			SQLDbConnection sqlFrom = sqls as SQLDbConnection;
			IForestConnection sqlTo = sqlt as IForestConnection;

            List<xdic> vx_updown = new List<xdic>();

            ls_shopitem = GetShopExchangeList();
            // Wrapping the list in commas makes LIKE match only whole names. For example, list
            // "A,B," becomes ",A,B,," and tbname B matches '%,B,%', while a tbname AB would not.
            ls_sql = string.Format("select * from wlface where ',{0},' like concat('%,',tbname,',%')", ls_shopitem);
            try
            {
                // If the query throws, the list stays empty and every item starts from the
                // defaults below.
                vx_updown = sqlTo.GetSQLJSon(ls_sql) as List<xdic>;
            }
            catch
            {

            }
			
			// The trailing comma of the list produces an empty entry, which the loop skips.
			string[] item_list = ls_shopitem.Split(new char[] { ',' });
			// corpid is checked before any item is exported, and it is also written into every
			// wlface row.
			if(corpid == string.Empty) throw new Jalmevik.WarningException("用户代码读取失败!");
			
			foreach (string item in item_list)
			{
				if (item.Trim() == string.Empty) continue;
				if (CurrentItem != string.Empty && item != CurrentItem) continue;
				
				ls_sqlpre = string.Empty;
				
                // moditime is the last date exported and code is a numeric counter. Both go to the
                // syntax builder by ref.
                ls_lastdate = ForestJson.GetListValue(vx_updown, "tbname", item, "moditime") as string;
                ls_lastnd = ForestJson.GetListValue(vx_updown, "tbname", item, "code") as string;
				// A missing or invalid value falls back to a fixed early date and 0, which means a
				// full export.
				if(!base_function.IsDateTime(ls_lastdate))
					ls_lastdate = "2000-01-01";
				if (!base_function.IsNumber(ls_lastnd))
					ls_lastnd = "0";
				
				// A valid as_start overrides the stored date for every item, which forces a
				// re-export from that date.
				if (base_function.IsDateTime(as_start)) ls_lastdate = as_start;
				
				// ls_shopitem is reused here to hold this item's SELECT text. The builder may
				// advance both watermarks and fill ls_sqlpre, and those updated ref values are the
				// ones saved to wlface at the end.
				ls_shopitem = GetShopExchangeSyntax(sqlFrom, corpid, item, ref ls_lastdate, ref ls_lastnd, ref ls_sqlpre);
				// An empty syntax means the subclass doesn't handle this item, so its wlface row
				// is left untouched.
				if (ls_shopitem == string.Empty)
				{
					continue;
				}
				
				if(ls_sqlpre != string.Empty)
				{
                    // Preparatory SQL runs on the source before any read, and a failure throws the
                    // connection's stored exception.
                    if(!sqlFrom.ExecuteSQLTransaction(ls_sqlpre))
						throw sqlFrom.ex;
				}
				
				// Statements must be separated by exactly ";\r\n", so a bare ";" or ";\n" does not
				// split. Fragments under 10 characters, such as trailing whitespace, are skipped.
				string[] strarr = ls_shopitem.Split(new string[] {";\r\n"},StringSplitOptions.None);
				
				foreach (string str in strarr)
				{
					if (str.Length < 10) continue;
					
					try{
                        // A new reader is opened for each statement and disposed when that
                        // statement is done.
                        using (System.Data.Common.DbDataReader odr = sqlFrom.GetReader(str))
						{
							dr = odr;
							
							as_path = AppInfo.ApplicationPath + "\\Result\\";
							if (!System.IO.Directory.Exists(as_path)) System.IO.Directory.CreateDirectory(as_path);
							
							// The first table of the SELECT, with all whitespace removed, names
							// the output file. Unless it is remapped below, it also names the
							// target table.
							ls_tbname = base_function.gf_get_sqltable(str,0).Replace("\r\n","")
								.Replace("\r","").Replace("\n","").Replace("\t","").Replace(" ","");
							
							try{
								
								as_file = as_path + ls_tbname;
								// Some items load into a shared table, as defined by
								// GetTargetTBName.
								as_targettbname = GetTargetTBName(item,ls_tbname);
								if(as_targettbname != string.Empty) ls_tbname = as_targettbname;
								
								// Rows are written as REPLACE statements into one or more files
								// starting at as_file, with 20000 as the batch argument. The
								// returned list holds the file paths.
								List<string> filelist = sqlFrom.BuildMariaDBInsertFile(dr
									,ls_tbname,as_file,"replace",20000);
								foreach(string filename in filelist)
								{
									// Missing files are skipped. With ab_import false, files stay
									// in Result and nothing is loaded.
									if(!System.IO.File.Exists(filename))
									{
									}else if(ab_import)
									{
										ls_sql = base_function.readFile(filename);
										if(ls_sql != string.Empty)
										{
											// Each file runs as one transaction. A failure aborts
											// the whole run with the item name prefixed, and files
											// already applied stay applied.
											if(!sqlTo.ExecuteSQLTransaction(ls_sql))
												throw new Exception(item + ":"+sqlTo.ErrorMessage);
										}
										// Errors from deleting a file are ignored, so a locked
										// file does not fail the load.
										if(ab_delete)
										{
											try{
												System.IO.File.Delete(filename);
											}catch
											{
											}
										}
									}
								}
							}catch(Exception ex)
							{
								// The message box appears only when ab_showmsg is set. Either way
								// the error is rethrown and reaches the outer handler below.
								if (ab_showmsg)
								{
									System.Windows.Forms.MessageBox.Show(item + "\r\n"+ ex.Message + ex.StackTrace);
								}
								
								throw new Exception(item + "\r\n"+ ex.Message + "\r\n" + ex.StackTrace);
							}
						}
					}catch(Exception ex)
					{
						// This handler adds the failing statement text. With ab_showmsg set, an
						// error from the inner block shows a second box here.
						if (ab_showmsg) System.Windows.Forms.MessageBox.Show(item + "\r\n\r\n"+ str+"\r\n\r\n"+ ex.Message+"\r\n\r\n" + ex.StackTrace);
						
						throw ex;
					}
				}
				
				// The watermark is saved only after every statement for the item succeeded. The
				// row is deleted and re-inserted with the values GetShopExchangeSyntax returned.
				ls_sql = string.Format("delete from wlface where corpid='{0}' and tbname='{1}';\r\nREPLACE INTO wlface (CORPID, TBNAME, DEPART, CODE, MODITIME) VALUES ('{0}', '{1}', '{2}', '{3}', '{4}');"
				                       , corpid , item, as_organ
				                       , ls_lastnd , ls_lastdate);
				// On failure the loop stops: it shows a box when ab_showmsg is set and otherwise
				// throws, so later items are not processed.
				if(!sqlTo.ExecuteSQLTransaction(ls_sql))
				{
					if(ab_showmsg) System.MsgBox.ShowError(sqlTo.ErrorMessage);
                    else throw new WarningException(sqlTo.ErrorMessage);
					break;
				}
            }
        }
		
		/// <summary>
		/// Runs one sync cycle between sqlFrom and sqlTo. It takes a ten-minute lock row in
		/// table_lock, loads product, barcode and stock items through their SELECTs, merges the
		/// staging tables into db502276, copies recent sales back into sqlFrom's sell_waste_day,
		/// then saves watermarks to ms_updown and releases the lock. __updown lists the items with
		/// their watermarks; when it is null, it is built with defaults and filled from ms_updown.
		/// DisplayResult receives the final list.
		/// </summary>
		public virtual void StartShopExProcess(SQLDbConnection sqlFrom,IForestConnection sqlTo, List<xdic> __updown = null)
		{
			string ls_shopitem = string.Empty;
			string[] shopexItemList = {"商品资料", "商品条码", "商品库存"};
			bool ib_running = false;
			bool ib_error = false;
			string ls_lastdate = "2000-01-01";
			string ls_itemdate = string.Empty;
			string ls_lastnd = string.Empty;
			string ls_sql = string.Empty;
			string ls_sqlpre = string.Empty;
			string ls_tbname = string.Empty;

			string as_file = string.Empty;
			string as_path = string.Empty;

            string n_table_lock = string.Empty;

            // IsWorking is reset in finally, so it returns to false after a failure or an early
            // return too.
            this.IsWorking = true;


            try
            {
                // Lock rows older than ten minutes count as stale and are removed, so a crashed
                // run blocks later ones for at most ten minutes.
                ls_sql = string.Format(@"delete from table_lock where recdate<date_add(now(),interval -10 minute) and name='ShopExProcess';");

                if (!sqlTo.ExecuteSQLTransaction(ls_sql))
                    throw sqlTo.ex ?? new Exception(sqlTo.ErrorMessage);

                ls_sql = string.Format(@"select 1 from table_lock where recdate>=date_add(now(),interval -10 minute) and name='ShopExProcess';");

                n_table_lock = sqlTo.GetString(ls_sql);

                // A fresh lock row means another run is active. This run returns without doing any
                // work but still passes through finally.
                if (n_table_lock != string.Empty)
                {
                    Console.WriteLine("table_lock exists");
                    return;
                }

                // The lock is stamped with the local clock, but the stale check uses the
                // database's now(). The ten-minute window holds only while the two clocks agree.
                xdic dic = new xdic("name", "ShopExProcess", "recdate", DateTime.Now);
                ls_sql = ForestJson.to_sql(dic, "table_lock", "replace", "name,recdate", "", ";");

                if (!sqlTo.ExecuteSQLTransaction(ls_sql)) throw sqlTo.ex ?? new Exception(sqlTo.ErrorMessage);

                // The source's current time becomes the new watermark for the down items. It is
                // read before any data, so rows changed during the read are picked up again on the
                // next run.
                switch (sqlFrom.DBMS.ToUpper())
                {
                    case "MARIADB":
                    case "MYSQL":
                        ls_sql = "select date_format(now(),'%Y-%m-%d %H:%i:%s')";
                        break;
                    default:
                        // SQL Server styles 102 and 108 give a dotted date and a time, joined here
                        // by a space.
                        ls_sql = @"select convert(char(10),getdate(),102) + ' ' + convert(char(10),getdate(),108)";
                        break;
                }

                ls_lastdate = sqlFrom.GetString(ls_sql);

                // Without a caller list, the three down items and the sales up item start at a
                // fixed early date, and any moditime stored in ms_updown then replaces that date.
                if (__updown == null)
                {
                    __updown = new List<xdic>();

                    foreach (string item in shopexItemList)
                    {
                        // The list was just created empty, so every item is added. That also sets
                        // ib_running, so the merge below runs even if no rows load.
                        if (!__updown.Exists(row => row.GetString("tbname") == item))
                        {
                            xdic rs = new xdic();
                            rs["type"] = "ShopExchange";
                            rs["depart"] = "down";
                            rs["tbname"] = item;
                            rs["moditime"] = "2000-01-01";
                            rs["ifchoosed"] = 1;

                            __updown.Add(rs);

                            ib_running = true;
                        }
                    }
                    xdic rs_inout = new xdic();

                    rs_inout["type"] = "ShopExchange";
                    rs_inout["depart"] = "up";
                    rs_inout["tbname"] = "收银流水";
                    rs_inout["moditime"] = "2000-01-01";
                    rs_inout["ifchoosed"] = 1;

                    __updown.Add(rs_inout);

                    ls_sql = @"select * from ms_updown where type='ShopExchange'";

                    List<xdic> ms_updown = sqlTo.GetSQLJSon(ls_sql) as List<xdic>;

                    foreach (xdic rs in __updown)
                    {
                        xdic rs2 = ms_updown.FirstOrDefault(row => row.GetString("tbname") == rs.GetString("tbname"));

                        if (rs2 == null) continue;

                        rs["moditime"] = rs2["moditime"];
                    }
                }

                ls_sql = "delete from exchange.comm_barcode";

                if (!sqlTo.ExecuteSQLTransaction(ls_sql))
                    throw sqlTo.ex ?? new Exception(sqlTo.ErrorMessage);

                var listdown = __updown.FindAll(row => row.GetString("depart") == "down");

                foreach (xdic dic_down in listdown)
                {
                    // Only items with ifchoosed equal to 1 take part.
                    if (dic_down.GetInt32("ifchoosed") != 1) continue;

                    string as_tbname = dic_down.GetString("tbname");
                    DateTime xd = dic_down.GetDateTime("moditime");

                    // The watermark is moved back ten minutes to overlap the previous run; for
                    // example, a stored 10:00:00 reads rows from 09:50:00 onward. REPLACE makes
                    // the repeated rows harmless.
                    xd = xd.AddMinutes(-10);
                    ls_itemdate = xd.ToString("yyyy-MM-dd HH:mm:ss");

                    // The syntax comes from this.sqlca and this.corpid, not from sqlFrom.
                    // ls_lastnd and ls_sqlpre are shared across items, and ls_sqlpre is not
                    // executed in this overload.
                    ls_shopitem = GetShopExchangeSyntax(this.sqlca, this.corpid, as_tbname, ref ls_itemdate, ref ls_lastnd, ref ls_sqlpre);
                    
                    if (ls_shopitem == string.Empty)
                    {
                        continue;
                    }
                    
                    // Only the first table of the SELECT is used, and a statement with no parsable
                    // table skips the item.
                    ls_tbname = base_function.gf_get_sqltable(ls_shopitem);

                    if (ls_tbname == string.Empty) continue;

                    Log("开始读取" + as_tbname + "......");

                    if (!System.IO.Directory.Exists(AppInfo.ApplicationPath + "\\temp\\")) System.IO.Directory.CreateDirectory(AppInfo.ApplicationPath + "\\temp\\");
                    // The SELECT is written to temp\<item>.sql, overwriting the copy from the
                    // previous run.
                    System.IO.File.WriteAllText(AppInfo.ApplicationPath+"\\temp\\"+as_tbname + ".sql", ls_shopitem);

                    using (System.Data.Common.DbDataReader dr = sqlFrom.GetReader(ls_shopitem))
                    {
                        as_path = AppInfo.ApplicationPath + "\\Result\\";
                        if (!System.IO.Directory.Exists(as_path)) System.IO.Directory.CreateDirectory(as_path);

                        try
                        {
                            as_file = as_path + ls_tbname;

                            List<string> filelist = sqlFrom.BuildMariaDBInsertFile(dr
                            , ls_tbname, as_file, "replace", 20000);

                            Log("数据读取成功:" + xjson.to_string(filelist));

                            foreach (string filename in filelist)
                            {
                                // Each file runs as its own transaction on the target.
                                string ls_sql_txt = base_function.ReadAllFormatText(filename);
                                
                                if (!sqlTo.ExecuteSQLTransaction(ls_sql_txt))
                                    throw new Exception(sqlTo.ErrorMessage);

                                ib_running = true;

                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure logs, sets ib_error and leaves the loop. The remaining
                            // items, the merge and the sales phase are all skipped, and the failed
                            // item's watermark is not advanced.
                            this.Log(ex.Message);
                            ib_error = true;
                            break;
                        }
                    }

                    // This line is reached only on success, and it sets the source time read
                    // before the loop.
                    dic_down["moditime"] = ls_lastdate;
                }
                
                

                // Merges staging into db502276 in the following steps. It inserts products not yet
                // present and drops staging barcodes that are already linked to a COMMODITY_CHI
                // id. It then adds barcode-product pairs that are new, differ from the code, are
                // longer than five characters and are not product codes themselves. Last, it
                // refreshes the descriptive and cost columns of existing products.
                ls_sql = @"delete from db502276.comm_barcode where 1<>1 and exists(select 1 from exchange.comm_barcode b1 where b1.code=db502276.comm_barcode.code);

insert INTO db502276.commodity (CORPID, CODE, MAIN_BARCODE, NAME, PrepnType, SPEC, CLASS, SORT, PACKAGE, UNIT, PkgNum, CONVERSION, COSTPRICE, PRICE, MEMPRICE, MINPRICE, BATCHPRICE, INVOICE, TRADEPRICE, INCOMETAX, SALETAX, SPECTAX, PROVIDER, PRODUCER, KEEPDAY, ValiDAY, GRADE, NATURE, COSTCHECK, OPERATOR, RECDATE, PRICEDATE, STATE, BALANCE, SEX, STYLE, OTHERRATE, SPELL, INVALIDDATE, MINSEND, IFPACK, IFSALE, IFSTOCK, IFSPLIT, CXFS, MODITIME, LOSEPRICE, MODITIME_FD, RATE, MARK, FACTORY, SENDAGE, SEASON, IN_DATE, LENGTH, WIDTH, HEIGHT, WEIGHT, TEST_MARKET, COMM_TYPE, JJFS, SDATE_TYPE, SALE_START, SALE_END, UPC, REMARK, AuthorizedNo, ProductCode, FItemID, FNumber)
	select CORPID, CODE, MAIN_BARCODE, NAME, PrepnType, SPEC, CLASS, SORT, PACKAGE, UNIT, PkgNum, CONVERSION, COSTPRICE, PRICE, MEMPRICE, MINPRICE, BATCHPRICE, INVOICE, TRADEPRICE, INCOMETAX, SALETAX, SPECTAX, PROVIDER, PRODUCER, KEEPDAY, ValiDAY, GRADE, NATURE, COSTCHECK, OPERATOR, RECDATE, PRICEDATE, STATE, BALANCE, SEX, STYLE, OTHERRATE, SPELL, INVALIDDATE, MINSEND, IFPACK, IFSALE, IFSTOCK, IFSPLIT, CXFS, MODITIME, LOSEPRICE, MODITIME_FD, RATE, MARK, FACTORY, SENDAGE, SEASON, IN_DATE, LENGTH, WIDTH, HEIGHT, WEIGHT, TEST_MARKET, COMM_TYPE, JJFS, SDATE_TYPE, SALE_START, SALE_END, UPC, REMARK, AuthorizedNo, ProductCode, FItemID, FNumber from exchange.commodity c1
		where not exists(select 1 from db502276.commodity c2 where c2.code=c1.code);

delete from exchange.comm_barcode
	where exists(select 1 from db502276.commodity_chi commodity_chi,db502276.comm_barcode comm_barcode 
		where commodity_chi.id=comm_barcode.code and comm_barcode.barcode=exchange.comm_barcode.barcode);

replace into db502276.comm_barcode(corpid,barcode,code,remark)
	select corpid,barcode,code,remark from exchange.comm_barcode b1
		where not exists(select 1 from db502276.comm_barcode b2 where b2.barcode=b1.barcode and b2.code=b1.code)
			and not exists(select 1 from db502276.commodity c1 where c1.code=b1.barcode)
			and code<>barcode
			and length(barcode)>5;
		
UPDATE db502276.commodity INNER JOIN EXCHANGE.commodity c1 ON c1.code=db502276.commodity.code
	SET db502276.commodity.name=c1.name,
		db502276.commodity.spec=c1.spec,
		db502276.commodity.unit=c1.unit,
		db502276.commodity.costprice=c1.costprice,
		db502276.commodity.batchprice=c1.batchprice,
		db502276.commodity.producer=c1.producer,
		db502276.commodity.grade=c1.GRADE,
		db502276.commodity.state=c1.state,
		db502276.commodity.FItemID=c1.FItemID,
		db502276.commodity.FNumber=c1.FNumber;";

                // The merge runs only when something was loaded, or the list was built here, and
                // no item failed.
                if(ib_running && !ib_error)
                {
                    if(!sqlTo.ExecuteSQLTransaction(ls_sql))
                        throw sqlTo.ex ?? new Exception(sqlTo.ErrorMessage);
                }

                // ib_running is cleared so that the sales phase tracks only its own files.
                ib_running = false;

                xdic down_jyls = __updown.FirstOrDefault(row => row.GetString("tbname") == "收银流水");

                if (!ib_error && down_jyls != null && down_jyls.GetInt32("ifchoosed") == 1)
                {
                    Log("开始读取" + down_jyls.GetString("tbname") + "......");

                    var llds_lastdate = down_jyls.GetString("moditime");

                    // An invalid sales watermark falls back to a fixed early date.
                    if (!base_function.IsDateTime(llds_lastdate)) llds_lastdate = "2000-01-01";

                    // Copies db502276 sales rows changed since one day before the watermark into
                    // exchange.sell_waste_day, skipping any KD already present in the default
                    // database's sell_waste_day. When a sale's code matches a COMMODITY_CHI id,
                    // the code becomes that row's CODE and the amount is multiplied by its AMOUNT,
                    // e.g. 2 × 6 = 12. The rows copied are then archived to sell_waste_all and
                    // removed from db502276.sell_waste_day.
                    ls_sql=string.Format(@"-- 金碟k3,sqlserver不支持replace into
update db502276.sell_waste_day set moditime=now() where moditime='0000-00-00 00:00:00';
replace into exchange.sell_waste_day(CORPID,SELLDATE,POSID,RECEIPT,RECEID,CLASS,CODE,AMOUNT,SUM_SELL,DEPART,DISCOUNT,PRICE,AGIO,TYPE,REGION,SELLER,CARDID,CARD_FACE,PAYMENT,STATE,BARCODE,UNCODE,ZG_AGIO,SELLTYPE,CLIENT,BILLID,KD,SELLTIME,FItemID,FNumber,MODITIME)
	SELECT
		SELL_WASTE_DAY.CORPID,
		SELL_WASTE_DAY.SELLDATE,
		SELL_WASTE_DAY.POSID,
		SELL_WASTE_DAY.RECEIPT,
		SELL_WASTE_DAY.RECEID,
		SELL_WASTE_DAY.CLASS,
		(CASE WHEN IFNULL(COMMODITY_CHI.CODE,'')<>'' THEN COMMODITY_CHI.CODE ELSE  SELL_WASTE_DAY.CODE END) AS CODE,
		SELL_WASTE_DAY.AMOUNT * (CASE WHEN IFNULL(COMMODITY_CHI.CODE,'')='' THEN 1 ELSE COMMODITY_CHI.AMOUNT END) AS AMOUNT,
		SELL_WASTE_DAY.SUM_SELL,
		SELL_WASTE_DAY.DEPART,
		SELL_WASTE_DAY.DISCOUNT,
		SELL_WASTE_DAY.PRICE,
		SELL_WASTE_DAY.AGIO,
		SELL_WASTE_DAY.TYPE,
		SELL_WASTE_DAY.REGION,
		SELL_WASTE_DAY.SELLER,
		SELL_WASTE_DAY.CARDID,
		SELL_WASTE_DAY.CARD_FACE,
		SELL_WASTE_DAY.PAYMENT,
		SELL_WASTE_DAY.STATE,
		SELL_WASTE_DAY.BARCODE,
		SELL_WASTE_DAY.UNCODE,
		SELL_WASTE_DAY.ZG_AGIO,
		SELL_WASTE_DAY.SELLTYPE,
		SELL_WASTE_DAY.CLIENT,
		SELL_WASTE_DAY.BILLID,
		SELL_WASTE_DAY.KD,
		SELL_WASTE_DAY.SELLTIME,
		SELL_WASTE_DAY.FItemID,
		SELL_WASTE_DAY.FNumber,
		now()
	FROM db502276.SELL_WASTE_DAY SELL_WASTE_DAY LEFT JOIN db502276.COMMODITY_CHI COMMODITY_CHI ON COMMODITY_CHI.ID=SELL_WASTE_DAY.CODE
	WHERE SELL_WASTE_DAY.MODITIME>=date_add('{0}',interval -1 day)
		AND NOT EXISTS(SELECT 1 FROM SELL_WASTE_DAY S1 WHERE S1.KD=SELL_WASTE_DAY.KD);
	
UPDATE sell_waste_day INNER JOIN commodity ON commodity.code=sell_waste_day.code
	SET sell_waste_day.FItemID=commodity.FItemID,sell_waste_day.FNumber=commodity.FNumber;

replace db502276.sell_waste_all(CORPID,SELLDATE,POSID,RECEIPT,RECEID,CLASS,CODE,AMOUNT,SUM_SELL,DEPART,DISCOUNT,PRICE,AGIO,TYPE,REGION,SELLER,CARDID,CARD_FACE,PAYMENT,STATE,BARCODE,UNCODE,ZG_AGIO,SELLTYPE,CLIENT,BILLID,KD,SELLTIME,MODITIME)
	select CORPID,SELLDATE,POSID,RECEIPT,RECEID,CLASS,CODE,AMOUNT,SUM_SELL,DEPART,DISCOUNT,PRICE,AGIO,TYPE,REGION,SELLER,CARDID,CARD_FACE,PAYMENT,STATE,BARCODE,UNCODE,ZG_AGIO,SELLTYPE,CLIENT,BILLID,KD,SELLTIME,MODITIME from db502276.sell_waste_day s1
		where exists(select 1 from exchange.sell_waste_day s2 where s2.kd=s1.kd);

delete from db502276.sell_waste_day
	where exists(select 1 from db502276.sell_waste_all s2 where s2.kd=db502276.sell_waste_day.kd);

", llds_lastdate);

                    if (!sqlTo.ExecuteSQLTransaction(ls_sql))
                        throw new Exception(sqlTo.ErrorMessage);

                    System.Console.WriteLine("ddddddddddddddddddd");

                    // Reads staged sales changed since the watermark itself, without the one-day
                    // overlap, and excludes one operation type.
                    ls_sql = string.Format(@"select CORPID,SELLDATE,POSID,RECEIPT,RECEID,CLASS,CODE,AMOUNT,SUM_SELL,DEPART,DISCOUNT,PRICE,AGIO,TYPE,REGION,SELLER,CARDID,CARD_FACE,PAYMENT,STATE,BARCODE,UNCODE,ZG_AGIO,SELLTYPE,CLIENT,BILLID,KD,SELLTIME,FItemID,FNumber from exchange.sell_waste_day sell_waste_day
						where sell_waste_day.moditime>='{0}' and type not in ('授权操作')", llds_lastdate);

                    System.Console.WriteLine("eeeeeeeeeeeeeeeee");

                    // The new sales watermark is taken from the target's clock before reading. The
                    // MySQL syntax means sqlTo must accept it.
                    string ls_datesql = "select date_format(now(),'%Y-%m-%d %H:%i:%s') ";
                    ls_lastdate = sqlTo.GetString(ls_datesql);

                    System.Console.WriteLine("fffffffffff");

                    // sqlTo must actually be an SQLDbConnection here. Otherwise the cast gives
                    // null and the call throws into the outer handler, which releases the lock.
                    using (System.Data.Common.DbDataReader dr = (sqlTo as SQLDbConnection).GetReader(ls_sql))
                    {
                        as_path = AppInfo.ApplicationPath + "\\temp\\";
                        if (!System.IO.Directory.Exists(as_path)) System.IO.Directory.CreateDirectory(as_path);
                        try
                        {
                            ls_tbname = "sell_waste_tmp";
                            as_file = as_path + ls_tbname;

                            // The insert files are built in the "MSS" form under
                            // temp\sell_waste_tmp, with 2000 as the batch argument.
                            List<string> filelist = (sqlTo as SQLDbConnection).DataReaderBuildInsertFile(dr
                            , "MSS", ls_tbname, as_file, "", "","",2000,"NO") as List<string>;

                            Log("数据读取成功:" + xjson.to_string(filelist));

                            // The source's sell_waste_tmp is emptied first, so only this run's
                            // rows are moved on.
                            ls_sql = "delete from sell_waste_tmp;";
                            if (!sqlFrom.ExecuteSQLTransaction(ls_sql))
                                throw new Exception(sqlFrom.ErrorMessage);
                            
                            foreach (string filename in filelist)
                            {
                                string ls_sql_txt = base_function.ReadAllFormatText(filename);

                                if (!sqlFrom.ExecuteSQLTransaction(ls_sql_txt))
                                    throw new Exception(sqlFrom.ErrorMessage);

                                ib_running = true;
                            }

                            // Moves staged rows into the source's sell_waste_day and skips any KD
                            // already there, so reruns over the overlap add no duplicates.
                            ls_sql = @"insert into sell_waste_day(CORPID,SELLDATE,POSID,RECEIPT,RECEID,CLASS,CODE,AMOUNT,SUM_SELL,DEPART,DISCOUNT,PRICE,AGIO,TYPE,REGION,SELLER,CARDID,CARD_FACE,PAYMENT,STATE,BARCODE,UNCODE,ZG_AGIO,SELLTYPE,CLIENT,BILLID,KD,SELLTIME,FItemID,FNumber)
								select CORPID,SELLDATE,POSID,RECEIPT,RECEID,CLASS,CODE,AMOUNT,SUM_SELL,DEPART,DISCOUNT,PRICE,AGIO,TYPE,REGION,SELLER,CARDID,CARD_FACE,PAYMENT,STATE,BARCODE,UNCODE,ZG_AGIO,SELLTYPE,CLIENT,BILLID,KD,SELLTIME,FItemID,FNumber from sell_waste_tmp
									where not exists(select 1 from sell_waste_day s1 where s1.kd=sell_waste_tmp.kd);";

                            // This step is skipped when no file was loaded.
                            if (ib_running)
                            {
                                if (!sqlFrom.ExecuteSQLTransaction(ls_sql))
                                    throw new Exception(sqlFrom.ErrorMessage);
                            }
                        }
                        catch (Exception ex)
                        {
                            // On failure the old sales watermark is kept, so the same window is
                            // retried next time.
                            this.Log(ex.Message);
                            ib_error = true;
                        }
                    }

                    if (!ib_error)
                    {
                        System.Console.WriteLine("gggggggggggggggg");

                        // The watermark is set to the target time captured before the read.
                        down_jyls["moditime"] = ls_lastdate;
                    }

                }

                // Watermarks, the lock release and the staging barcode clear all go in one
                // transaction. If it fails, the error is only logged and the lock stays until it
                // goes stale after ten minutes.
                ls_sql = ForestJson.to_sql(__updown, "ms_updown", "replace", "type,depart,tbname,moditime", "", ";");
                ls_sql += "delete from table_lock where name='ShopExProcess';delete from exchange.comm_barcode;";
                Console.WriteLine(ls_sql);
                if(!sqlTo.ExecuteSQLTransaction(ls_sql))
                {
                    this.Log(sqlTo.ErrorMessage);
                }
            }
            catch(Exception ex)
            {
                this.Log(ex.Message+"\r\n"+ex.StackTrace);
                // Any error above is logged and the lock is released directly, and no watermarks
                // are saved.
                sqlTo?.ExecuteSQLTransaction("delete from table_lock where name='ShopExProcess';");
            }
            finally
            {
                this.IsWorking = false;

                this.Log("exit");

                // DisplayResult gets __updown, which is still null if the run stopped before
                // building it. Callback errors are saved through xerr.
                if (DisplayResult != null)
                {
                    try
                    {
                        DisplayResult(__updown);
                    }
                    catch (System.Exception fx_ex)
                    {
                        xerr.save_exception(fx_ex);
                    }
                }
            }
		}
		
		/// <summary>
		/// Returns the comma-separated item list that the list-driven export walks, which
		/// subclasses may override.
		/// </summary>
		public virtual string GetShopExchangeList()
		{
			return this.ShopExchangeList;
		}
		
		/// <summary>
		/// Always returns an empty string in this class.
		/// </summary>
		public virtual string GetExchangeWhere(IForestConnection sqlconn, string as_corpid,string as_name)
		{
			string as_where = string.Empty;
			
			
			return as_where;
		}

        /// <summary>
        /// Passes an empty where clause to the full overload.
        /// </summary>
        public virtual string GetShopExchangeSyntax(IForestConnection sqlconn, string as_corpid, string as_name, ref string as_lastdate, ref string as_lastnd, ref string as_sqlpre)
        {
            return GetShopExchangeSyntax(sqlconn, as_corpid, as_name, ref as_lastdate, ref as_lastnd, ref as_sqlpre,"");
        }

        /// <summary>
        /// Returns an empty string here, which makes both export paths skip every item. Subclasses
        /// return the SELECT text for as_name, with several statements joined by ";\r\n" for the
        /// list-driven export, and may advance the ref watermarks or fill as_sqlpre.
        /// </summary>
        public virtual string GetShopExchangeSyntax(IForestConnection sqlconn, string as_corpid, string as_name, ref string as_lastdate, ref string as_lastnd, ref string as_sqlpre, string as_where="")
		{
			return string.Empty;
		}
		
		/// <summary>
		/// Bill items load into billdata_fath. When the source table ends in _chi they go to
		/// billdata_chi instead, e.g. a bill item read from x_chi maps to billdata_chi. Other
		/// listed items get fixed tables, and any item not listed returns an empty string, which
		/// keeps the source table name.
		/// </summary>
		public virtual string GetTargetTBName(string as_item,string as_tbname)
		{
			string as_targettbname = string.Empty;
			switch(as_item)
			{
				case "商品订货单":
				case "商品验收单":
				case "商品退货单":
				case "原料采购单":
					as_targettbname = "billdata_fath";
					break;
				case "收银员权限":
					as_targettbname = "receiver_pur";
					break;
				case "收银功能":
					as_targettbname = "key_function";
					break;
			}
			
			if (as_targettbname.EndsWith("_fath") && as_tbname.EndsWith("_chi"))
				as_targettbname = as_targettbname.Replace("_fath","_chi");
			
			return as_targettbname;
		}
		
		/// <summary>
		/// Does nothing unless overridden.
		/// </summary>
		public virtual void CreateExtTable(IForestConnection sqlca)
		{
		}
		
		public virtual List<xdic> GetServerList(IForestConnection hc)
		{
			return null;
		}
		
		/// <summary>
		/// This overload and the two after it report success without doing anything unless
		/// overridden.
		/// </summary>
		public virtual bool UpdataToServer(IForestConnection hc, Object[] obj1)
		{
			return true;
		}
		
		public virtual bool UpdataToServer(IForestConnection hc,string func, Object[] obj1)
		{
			return true;
		}
		
		public virtual bool UpdataToServer(IForestConnection hc, xdic rs)
		{
			return true;
		}
		
		/// <summary>
		/// Runs a script whose statements are separated by ";\r\n". Scripts over 100000 characters
		/// are sent in batches of up to 100 statements, and each statement is re-terminated with
		/// ";" except on SYC. Shorter scripts go in one call. The return value reflects only the
		/// last call.
		/// </summary>
		public virtual bool UpdataToServer(IForestConnection hc, string as_sql)
		{
            string ls_sql = string.Empty;
            string[] strarr = null;
            int ln_count = 0;
            StringBuilder updataSql = new StringBuilder();
            bool b = false;

            if (as_sql.Length > 100000)
            {
                strarr = as_sql.Split(new string[] { ";\r\n" }, StringSplitOptions.None);
                foreach (string str in strarr)
                {
                    // A batch is sent when the counter reaches a multiple of 100, so after 100
                    // counted statements the next pass sends them. At count 0 the builder is empty
                    // and nothing is sent.
                    if (ln_count % 100 == 0)
                    {
                        // Batches of 10 characters or fewer are not sent. A failed batch throws
                        // with hc's message, and batches already sent stay committed.
                        if (updataSql.Length > 10 && !hc.ExecuteSQLTransaction(updataSql.ToString()))
                            throw new Exception(hc.ErrorMessage);

                        updataSql = new StringBuilder();
                    }

                    if (str.Length < 10) continue;

                    updataSql.AppendLine(str)
                        .Append(hc.DBMS?.ToUpper() == "SYC" ? "" : ";");

                    ln_count++;

                }

                // A final batch of five characters or fewer counts as success without being sent.
                if (updataSql.Length > 5) b = hc.ExecuteSQLTransaction(updataSql.ToString());

                if (updataSql.Length <= 5) b = true;

            }
            else
            {
                // For SYC and ASA the semicolons at line ends are removed, so statements are
                // separated by line breaks alone.
                switch (hc.DBMS?.ToUpper())
                {
                    case "SYC":
                    case "ASA":
                        as_sql = as_sql.Replace(";\r\n", "\r\n");
                        as_sql = as_sql.Replace(";\n", "\n");
                        break;
                }

                b = hc.ExecuteSQLTransaction(as_sql);
                // Errmsg is set only on this path.
                this.Errmsg = hc.ErrorMessage;
            }

			return b;
		}

        public virtual bool UpCommodityToServer(IForestConnection hc, object obj)
		{
            return true;
		}
		
		public virtual List<xdic> GetBillFromServer(IForestConnection hc, xdic rs)
		{
			return null;
		}
		
		public virtual List<xdic> GetBillDetailFromServer(IForestConnection hc, xdic rs)
		{
			return null;
		}
		
		public virtual List<xdic> bill_treasurer(IForestConnection hc, xdic rs)
		{
			return null;
		}
		
		/// <summary>
		/// Calls up_exchange_process with the bill id as its first argument and an empty second.
		/// Single quotes are doubled, so an id such as a'b stays one literal, and null becomes
		/// empty.
		/// </summary>
		public virtual bool DataExchangeProcess(IForestConnection hc, string as_billid)
		{
			string as_sql = string.Format("execute up_exchange_process '{0}',''",(as_billid ?? string.Empty).Replace("'", "''"));
			
			return hc.ExecuteProc(as_sql);
		}

        /// <summary>
        /// Returns an empty string in this class.
        /// </summary>
        public virtual string GetUpDataToServerSyntax(string as_item, string as_lastdate)
		{
			string as_sql = string.Empty;
			
			return as_sql;
		}

        public virtual string GetSendSEItems()
        {
            return "";
        }

        public virtual List<xdic> GetSendSEObject(IForestConnection sc,string item,string lastdate)
        {
            return null;
        }

		/// <summary>
		/// Reads the Lastdate key from the section named by rs's organ in
		/// ini\&lt;organ_code&gt;.ini, creating the ini folder if it is missing. The result also
		/// carries the local time as nowdate, formatted yyyy-MM-dd HH:mm:ss.
		/// </summary>
		public virtual xdic GetPushApplicationDataTime(IForestConnection sc, xdic rs)
		{
            string ini_path = AppInfo.ApplicationPath + "\\ini\\";
            string ls_lastdate=string.Empty;
			
            if (!System.IO.Directory.Exists(ini_path)) System.IO.Directory.CreateDirectory(ini_path);
            ini_path = ini_path + this.organ_code + ".ini";

            OptionCarry option = new OptionCarry(ini_path);
            ls_lastdate = option.GetString(rs.GetString("organ"),"Lastdate");

			return new xdic("Lastdate", ls_lastdate, "nowdate", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
		}

        /// <summary>
        /// Writes as_lastdate under section as_organ in the same file that
        /// GetPushApplicationDataTime reads, and saves it to disk. Together the two methods keep a
        /// per-section watermark.
        /// </summary>
        public virtual void SetPushApplicationDataTime(IForestConnection sc, string as_organ, string as_type, string as_lastdate)
        {
            string ini_path = AppInfo.ApplicationPath + "\\ini\\";
            string ls_lastdate = string.Empty;
            
            if (!System.IO.Directory.Exists(ini_path)) System.IO.Directory.CreateDirectory(ini_path);

            ini_path = ini_path + this.organ_code+".ini";
            OptionCarry option = new OptionCarry(ini_path);

            option.SetString(as_organ, "Lastdate", as_lastdate);
            option.Save();
        }
		
		public virtual xdic GetCurrentServerInfo(IForestConnection hc)
		{
			return null;
		}
		
		public virtual xdic GetDataWindowChildData(IForestConnection hc,Object obj1)
		{
			return null;
		}

        public virtual List<xdic> GetPlatformAPIJson(IForestConnection hc, xdic rs)
        {
            return null;
        }
		
		public virtual Object GetProviderApiJson(IForestConnection hc, xdic rs)
		{
			return null;
		}

        public virtual List<xdic> GetProviderBillInfo(IForestConnection hc, xdic rs)
        {
	        return null;
        }

		/// <summary>
		/// Expects a header SELECT and a detail SELECT separated by ";\r\n". Each header gets under
		/// "Detail" the detail rows with the same id, e.g. header id 7 gets every detail row with
		/// id 7, or an empty list when none match.
		/// </summary>
		public virtual List<xdic> GetExchangeBillInfo(IForestConnection hc,string as_sql)
		{
			List<xdic> head_list = null;
			List<xdic> detail_list = null;
			string ls_sql = string.Empty;
			
			string[] strarr = as_sql.Split(new string[] {";\r\n"},StringSplitOptions.None);
			// Accepts two parts, or three when the third is at most 10 characters, such as the
			// text after a trailing separator. Any other shape returns null.
			if(strarr.Length < 2 || strarr.Length > 3) return null;
			if(strarr.Length == 3 && strarr[2].Length > 10) return null;
			
            ls_sql = strarr[0];
            if (ls_sql.Length > 10)
            {
                // On one named machine each query is stripped of semicolons and limited to 10
                // rows.
                if (base_function.GetLocalComputerName().ToLower() == "testhost01")
                    ls_sql = ls_sql.Replace(";", "") + " limit 10";

                head_list = hc.GetSQLJSon(ls_sql) as List<xdic>;
            }
			
			ls_sql = strarr[1];
            if (ls_sql.Length > 10)
            {
                if (base_function.GetLocalComputerName().ToLower() == "testhost01")
                    ls_sql = ls_sql.Replace(";", "") + " limit 10";

                detail_list = hc.GetSQLJSon(ls_sql) as List<xdic>;
            }
			
			// Without headers the result is null, even if details were read.
			if (head_list == null) return null;
			foreach (xdic rs in head_list)
			{
				List<xdic> child_list = detail_list?.FindAll(row => row.GetString("id") == rs.GetString("id"));
				if (detail_list == null || child_list == null) continue;
				
				rs["Detail"] = child_list;
			}
			
			return head_list;
		}
		
		public virtual xdic GetCommodityList(IForestConnection sc,xdic dic)
		{
			return null;
		}
	
		public virtual xdic ReadSystemConfig(IForestConnection hc)
		{
			return null;
		}

        public virtual void CheckDeviceInfo(string appname,string devid,int nums)
        {
        }

        /// <summary>
        /// Appends msg to LogFile when it is set, writes it to the console and forwards it to
        /// DisplayLog. File and callback errors are saved through xerr and never reach the caller.
        /// </summary>
        public virtual void Log(string msg)
        {
            try
            {
                if (this.LogFile != string.Empty)
                {
                    // Append mode creates the file when it doesn't exist, and each message is
                    // written as one UTF-8 line.
                    using (System.IO.FileStream fs = new System.IO.FileStream(this.LogFile, System.IO.FileMode.Append))
                    {
                        using (System.IO.StreamWriter sw = new System.IO.StreamWriter(fs, System.Text.Encoding.UTF8))
                        {
                            sw.WriteLine(msg);
                            sw.Flush();
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                xerr.save_exception(e);
            }

            Console.WriteLine(msg);

            Console.WriteLine(sFunc==null);

            if (DisplayLog != null)
            {
                try
                {
                    DisplayLog(msg);

                }
                catch (System.Exception fx_ex)
                {
                    xerr.save_exception(fx_ex);
                }
            }
        }

        /// <summary>
        /// These are the default source and remote target for the parameterless StartShopExProcess.
        /// The cycle overload also builds its SELECTs from sqlca.
        /// </summary>
        public SQLDbConnection sqlca=null;
        public HttpConnection zgRemote=null;

        public IForestConnection hc=null;
		public string MisType = string.Empty;
		/// <summary>
		/// The list-driven export throws when corpid is empty and writes it into wlface.
		/// </summary>
		public string corpid = string.Empty;
		public string organ = string.Empty;
        /// <summary>
        /// Names the ini file that the push watermark methods read and write.
        /// </summary>
        public string organ_code = string.Empty;
		public string centerid = string.Empty;
		/// <summary>
		/// When it holds a valid date, it replaces every item's stored date in the list-driven
		/// export.
		/// </summary>
		public string as_start = string.Empty;
		
		/// <summary>
		/// When false, export files are written but not loaded.
		/// </summary>
		public bool ab_import=true;
		/// <summary>
		/// When true, each file is deleted after it loads.
		/// </summary>
		public bool ab_delete=false;
		/// <summary>
		/// When true, failures show message boxes; if the wlface save fails, the box replaces the
		/// exception.
		/// </summary>
		public bool ab_showmsg=true;

        /// <summary>
        /// Default item list for GetShopExchangeList. Its trailing comma produces an empty entry
        /// that the export skips.
        /// </summary>
        public string ShopExchangeList = "门店信息,部门信息,供应商资料,供应商合同,产品目录,批发客户,商品资料,整件组合商品,商品条码,商品部门,商品类别,商品特价,商品特供价,期初余额,商品库存,联营降扣,收银机列表,操作员列表,收银员列表,收银员权限,收银功能,收银机配置,收银机键位图,电子称资料,PLU资料,会员类型,会员帐户,会员卡信息,储值卡余额,会员积分规则,顾客资料,会员积分,操作员权限,会员消费记录,费用参数,合同费用,";
		public string UpdataList = string.Empty;
		
		public string DataBase = string.Empty;
		public string VipDataBase = string.Empty;
		
		public string Errmsg = string.Empty;

        public xdicstring sys_config = new xdicstring();

        public string dropcolumn = "'nd','wokephone'";
        public string CommoditySql = string.Empty;
		
		public string is_where=string.Empty;

        public List<xdic> ms_updown = null;

        public string iniFile = string.Empty;
        public string LogFile = string.Empty;

        /// <summary>
        /// True only while a sync cycle is running.
        /// </summary>
        public bool IsWorking = false;

        //回调函数
        public Func<Object, object> sFunc = null;
        /// <summary>
        /// Optional callbacks: DisplayResult gets a cycle's final item list and DisplayLog gets
        /// every logged message. Exceptions they throw are caught and saved.
        /// </summary>
        public Func<Object, object> DisplayResult = null;
        public Func<Object, object> DisplayLog = null;

    }
}
