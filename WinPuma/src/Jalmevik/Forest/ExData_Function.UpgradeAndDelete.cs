/*
 * Gives a set of MySQL tables a non-null, unique KD key, filling blank keys with uuid(), and adds
 * a card_money column to vip_cards. It also builds a batch of deletes that replays removals logged
 * in d_datadel since a given time. UpgradeDatabase runs each change at once, and first checks
 * information_schema so that repeated runs skip steps already done. d_datadel runs one cleanup at
 * once and returns the rest as SQL text for the caller to run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Jalmevik.Data;
using System.Data;

namespace Jalmevik.Forest
{
	public partial class ExData_Function
	{
		// 升级数据库
		public static void UpgradeDatabase(SQLDbConnection sqlconn, List<string> ls_tbname)
		{
			String ls_sql = String.Empty;

			foreach (String tbname in ls_tbname)
			{
				// Names in the list whose table does not exist are skipped.
				if (!sqlconn.ExistsTable(tbname)) continue;

				//数据表添加KD字段
				ls_sql = String.Format("select 1 from information_schema.columns where table_schema=database() and table_name = '{0}' and column_name ='kd'", tbname);
				if (!sqlconn.Exists(ls_sql))
				{
					ls_sql = String.Format("alter table {0} add KD varchar(50) NULL", tbname);
					sqlconn.Execute(ls_sql);
				}

				// Blank keys are filled before the NOT NULL change below, because that change
				// would otherwise meet rows that still have null KD values.
				ls_sql = String.Format("select 1 from {0} where kd is null or kd=''", tbname);
				if (sqlconn.Exists(ls_sql))
				{
					ls_sql = String.Format("update {0} set KD=uuid() where kd is null or kd=''", tbname);
					sqlconn.ExecuteTransaction(ls_sql);
				}

				//修改字段为默认不为空
				ls_sql = String.Format("select 1 from information_schema.columns where table_schema=database() and table_name='{0}' and column_name='KD' and is_nullable='YES';", tbname);
				if (sqlconn.Exists(ls_sql))
				{
					ls_sql = String.Format("ALTER TABLE {0} CHANGE COLUMN KD KD VARCHAR(50) NOT NULL", tbname);
					sqlconn.Execute(ls_sql);
				}

				//修改字段长度
				if (!"sell_waste_day,sell_waste_bak,pop_info,d_datadel".Contains(tbname))
				{
					// The column is widened to 50 characters only when its maximum length is below
					// 50.
					ls_sql = String.Format("select 1 from information_schema.columns where table_schema=database() and table_name='{0}' and column_name='KD' and CHARACTER_MAXIMUM_LENGTH>=50;", tbname);
					if (!sqlconn.Exists(ls_sql))
					{
						ls_sql = String.Format("ALTER TABLE {0} CHANGE COLUMN KD KD VARCHAR(50) NOT NULL", tbname);
						sqlconn.Execute(ls_sql);
					}
				}

				//添加索引
				ls_sql = String.Format(@"select 1 from information_schema.INNODB_SYS_TABLES INNODB_SYS_TABLES,information_schema.INNODB_SYS_INDEXES INNODB_SYS_INDEXES
					where INNODB_SYS_INDEXES.table_id = INNODB_SYS_TABLES.table_id
						and INNODB_SYS_TABLES.name like '%/%'
						and INNODB_SYS_TABLES.name like concat(database(),'/','{0}')
						and INNODB_SYS_INDEXES.name='pk_{0}_kd'", tbname);
				// InnoDB system tables store names as "database/table", so the table is matched by
				// concatenating the current database and the table name.
				if (!sqlconn.Exists(ls_sql))
				{
					ls_sql = String.Format("create unique index PK_{0}_KD ON {0}(KD)", tbname.ToUpper());
					// A failed index creation, for example on duplicate KD values, is swallowed so
					// the loop goes on to the next table.
					try
					{
						sqlconn.Execute(ls_sql);
					}
					catch { }
				}
			}

			// 添加vip卡已储值金额字段
			if (sqlconn.ExistsTable("vip_cards"))
			{
				ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name = 'vip_cards' and column_name ='card_money'";
				if (!sqlconn.Exists(ls_sql))
				{
					// The new column is placed after INTEGRAL_ALL and defaults to 0, so existing
					// rows get a value.
					ls_sql = "alter table vip_cards add CARD_MONEY DECIMAL(12,2) DEFAULT 0 NOT NULL after INTEGRAL_ALL;";
					sqlconn.Execute(ls_sql);
				}
			}
		}

		// 删除后台
		public static StringBuilder d_datadel(SQLDbConnection sqlca, String ls_lastdate, String as_type = "")
		{
			String ls_sql = String.Empty;
			StringBuilder sql = new StringBuilder();

			// A null date becomes empty; backslashes and single quotes are escaped so the value
			// can sit inside the quoted literals below.
			ls_lastdate = (ls_lastdate ?? String.Empty).Replace("\\", "\\\\").Replace("'", "''");

			// This delete runs at once, unlike the statements collected into the returned batch.
			ls_sql = "delete from sh_tld where corpid is null or corpid='';";
			sqlca.Execute(ls_sql);

			// Gives one row for each distinct table name logged on or after the date.
			ls_sql = String.Format("select tbname from d_datadel where moditime>='{0}' group by tbname", ls_lastdate);
			using (IDataReader reader = sqlca.GetTableReader(ls_sql))
			{
				while (reader.Read())
				{
					ls_sql = String.Empty;
					String ls_code = reader.IsDBNull(0) ? String.Empty : reader.GetString(0);
					if (ls_code == String.Empty) continue;

					// Each known table matches d_datadel rows with state=1 on its own key column:
					// code against kd, barcode, type or sort, or depart against plu or id.
					switch (ls_code)
					{
						case "pop_info":
							ls_sql = String.Format("delete pop_info from pop_info,d_datadel where d_datadel.moditime>='{0}' and d_datadel.tbname='pop_info' and d_datadel.state=1 and pop_info.kd=d_datadel.code;", ls_lastdate);
							break;
						case "integral_info":
							ls_sql = String.Format("delete from integral_info where kd in (select code from d_datadel where d_datadel.tbname='integral_info' and d_datadel.moditime>='{0}' and state=1);", ls_lastdate);
							break;
						case "comm_barcode":
							ls_sql = String.Format("delete comm_barcode from comm_barcode,d_datadel where d_datadel.tbname='comm_barcode' and d_datadel.moditime>='{0}' and d_datadel.state=1 and comm_barcode.barcode=d_datadel.code;", ls_lastdate);
							break;
						// sell_data entries produce no statement.
						case "sell_data":
							break;
						case "vip_type":
							ls_sql = String.Format("delete from vip_type where type in (select code from d_datadel where tbname='vip_type' and d_datadel.moditime>='{0}' and state=1);", ls_lastdate);
							break;
						case "commodity_chi":
							ls_sql = String.Format("delete from commodity_chi where exists(select 1 from d_datadel where d_datadel.tbname='commodity_chi' and d_datadel.moditime>='{0}' and d_datadel.depart=commodity_chi.id and d_datadel.code=commodity_chi.code and d_datadel.state=1);", ls_lastdate);
							break;
						case "sh_tld":
							ls_sql = String.Format("delete sh_tld from sh_tld,d_datadel where d_datadel.tbname='sh_tld' and d_datadel.moditime>='{0}' and d_datadel.state=1 and d_datadel.depart=sh_tld.plu;", ls_lastdate);
							break;
						case "vip_integral_set":
							ls_sql = String.Format("delete from vip_integral_set where sort in (select code from d_datadel where d_datadel.tbname='vip_integral_set' and d_datadel.moditime>='{0}' and d_datadel.state=1);", ls_lastdate);
							break;
						case "personnel":
							// Entries logged under personnel delete rows from receiver.
							ls_sql = String.Format("delete from receiver where code in (select code from d_datadel where d_datadel.tbname='personnel' and moditime>='{0}' and state=1);", ls_lastdate);
							break;
					}

					// Table names not listed above leave the statement empty and add nothing.
					if (ls_sql != String.Empty) sql.Append(ls_sql);
				}
			}

			// Always appended: promotions whose end date and modification time are both over three
			// months old, and promotions with an empty kd.
			ls_sql = "delete from pop_info where enddate<date_add(now(),interval -3 month) and moditime<date_add(now(),interval -3 month);delete from pop_info where kd='';";
			sql.AppendLine(ls_sql);

			return sql;
		}
	}
}
