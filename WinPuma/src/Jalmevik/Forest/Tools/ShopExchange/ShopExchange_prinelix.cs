/*
 * Builds and runs MySQL-style SQL that moves retail master data, stock, sales and bills between a
 * store database and a central server, overriding members of ShopExchange. Export paths turn a
 * table, item or bill name into SELECT text or result rows, mostly filtered on moditime against a
 * caller-supplied last date. Upload paths take incoming xdic rows, rewrite their fields and run
 * the built SQL inside transactions. Commodity lookup is built on CommoditySql, which the
 * constructor sets and GetCommodityList rewrites per request; GetPlatformAPIJson routes barcode
 * searches through it. Several methods read inherited members such as organ, organ_code, corpid,
 * dropcolumn, is_where and sys_config.
 */
using g;
using System.Linq;
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Security;
using System.Collections.Generic;
using System.Media;
using Jalmevik.Data;
using Jalmevik.Space;
using Jalmevik;
using System.Text.RegularExpressions;

namespace  Jalmevik.Forest.Tools.ShopExchange
{

	/// <summary>
	/// Store-side exchange implementation. The instance state written here is CommoditySql in the
	/// constructor and organ_code in GetCurrentServerInfo; every other method only reads inherited
	/// settings or builds SQL for the connection passed in.
	/// </summary>
	public class ShopExchange_prinelix : ShopExchange
	{
	    /// <summary>
	    /// Sets the base commodity query that GetCommodityList uses when a request carries no "sql"
	    /// entry. Deleted items are excluded. Items whose NATURE starts with '联营' report cost 0,
	    /// and their mlv is RATE/100. Other items get mlv = (price - cost) / price and RASH_SJ =
	    /// price / cost - 1, so price 10 with cost 8 gives mlv 0.2 and RASH_SJ 0.25. The stock_amou
	    /// subquery contains "where 1&lt;&gt;1 and", so it yields no sum until GetCommodityList
	    /// swaps that exact text for real stock filters.
	    /// </summary>
	    public ShopExchange_prinelix()
	    {           
		this.CommoditySql = "  SELECT \r\n		COMMODITY.CODE,   \r\n		COMMODITY.NAME,   \r\n		COMMODITY.SPEC,   \r\n		COMMODITY.SORT as SORT,   \r\n		COMMODITY.PACKAGE,   \r\n		COMMODITY.UNIT,   \r\n		COMMODITY.CONVERSION,   \r\n		(case when COMMODITY.NATURE LIKE '联营%' THEN 0 ELSE COMMODITY.COSTPRICE END)as COSTPRICE,   \r\n		COMMODITY.PRICE,\r\n		COMMODITY.MINPRICE,\r\n		COMMODITY.BATCHPRICE,\r\n		COMMODITY.MAIN_BARCODE AS BARCODE,\r\n		(CASE WHEN COMMODITY.NATURE like '联营%' THEN COMMODITY.RATE/100.0 \r\n				when COMMODITY.PRICE>0  then (COMMODITY.PRICE - COMMODITY.COSTPRICE) / COMMODITY.PRICE \r\n				else 0 end ) AS mlv,   \r\n		CASE WHEN COMMODITY.COSTPRICE > 0 THEN ( COMMODITY.PRICE / COMMODITY.COSTPRICE - 1 ) ELSE 0 END AS RASH_SJ,\r\n		COMMODITY.MEMPRICE,   \r\n		COMMODITY.INVOICE,   \r\n		COMMODITY.TRADEPRICE,   \r\n		COMMODITY.INCOMETAX,   \r\n		COMMODITY.RATE,  \r\n		COMMODITY.PROVIDER,\r\n		COMMODITY.PRODUCER,   \r\n		COMMODITY.KEEPDAY,   \r\n		COMMODITY.GRADE,   \r\n		COMMODITY.NATURE,   \r\n		COMMODITY.COSTCHECK,   \r\n		COMMODITY.OPERATOR,   \r\n		COMMODITY.RECDATE,\r\n		iFnull(COMMODITY.STYLE,0) as STYLE,\r\n		COMMODITY.PRICE - COMMODITY.COSTPRICE as jxc_sj, \r\n		COMMODITY.MEMPRICE - COMMODITY.COSTPRICE as jxc_vip, \r\n		COMMODITY.PRICE - COMMODITY.MEMPRICE as sj_vip,\r\n		COMMODITY.OTHERRATE, \r\n		COMMODITY.STATE,\r\n		COMMODITY.CXFS,\r\n		commodity.comm_type,\r\n		commodity.mark,\r\n		NULL AS sale_start,\r\n		NULL AS sale_end,\r\n		commodity.saletax,\r\n		(select sum(cur_stock.amount) from cur_stock where 1<>1 and cur_stock.code=commodity.code) as stock_amou,\r\n		0 as spec_costprice,\r\n		null as spec_price,\r\n		0 as last_costprice,\r\n		0 as sell_amou,\r\n		0 as IsPLU,\r\n		0 as stock_cost,\r\n		'' as depart,\r\n		commodity.jjfs,\r\n		commodity.incometax as tax\r\n    FROM COMMODITY \r\n    WHERE COMMODITY.state<>'删除'\r\norder by commodity.code asc";
		}

		/// <summary>
		/// Prepares a value for a single-quoted SQL literal by doubling backslashes first and then
		/// single quotes; a'b\c becomes a''b\\c. Null stays null, and callers that pass null get
		/// null back into string.Format, which prints it as empty.
		/// </summary>
		private static string SqlText(string value)
		{
			return value==null?null:value.Replace("\\","\\\\").Replace("'","''");
		}

		//获取交易导出查询条件      
		public override string  GetExchangeWhere(IForestConnection sqlconn, string as_corpid, string as_name)
		{
			string ls_where="";
    		
    		// Three bill names get " and 1<>1 ". That condition is never true, so any query it is
    		// appended to returns no rows for those bills. Every other name gets an empty string
    		// and leaves the query unchanged. The connection and corp id are not read.
    		switch (as_name)
    		{
    			case "商品订货单":
    			case "商品拣货单":
    			case "商品验收单":     						                            		
    				ls_where=" and 1<>1 ";
    				break;
    		}
    		
			return ls_where;
		}

		//获取交易SQL语法 
		public override string GetShopExchangeSyntax(IForestConnection sqlconn, string as_corpid, string as_name, ref String as_lastdate, ref String as_bill, ref string as_sqlpre,string as_where="")
		  {
			// Returns the SQL text that exports one table or bill type changed since as_lastdate,
			// or an empty string for unknown names. It works in three phases. First, the name
			// picks a header table and an optional detail table. Second, the header's column list
			// is read from syscolumns and rewritten. Third, a matching detail SELECT is added for
			// two-table bills. A few names instead jump straight to exit with fixed SQL.
			string	ls_syntax="";
		    string	ls_table="";
		    string	ls_table_a="";
		    string  ls_column="";
		    string	ls_column_a="";
		    string  ls_where="";
		    string  ls_where_dw="";
		    System.Text.StringBuilder sb= new System.Text.StringBuilder();
			// The table mapping uses the upper-cased name, but the WHERE switch and the
			// OPERATOR_PUR check further down compare as_name as passed. Chinese names are
			// unaffected by ToUpper, and so is text that is already upper case. ls_where_dw holds
			// an extra filter that is appended after the moditime and bill filters.
			switch (as_name.ToUpper())
			{	
				case "SHOP_PROVIDER":
				case "PROVIDER":
				case "供应商资料":
					 ls_table="provider";
					break;
				case "SHOP_CONTRACT":
				case "供应商合同":
					ls_table="contract";
					break;
				case "PROVIDER_PRICE":
				case "产品目录":
					ls_table="provider_price";
					break;
				case "COMMODITY":
				case "商品资料":
					ls_table="commodity";
					break;
				case "COMMODITY_CHI":
				case "整件组合商品":
					ls_table="commodity_chi";
					break;
				case "COMM_BARCODE":
				case "商品条码":
					ls_table="comm_barcode";
					break;
				case "COMM_SORT":
				case "商品类别":
					ls_table="comm_sort";
					break;
				case "CODE_LIST":
				case "尺码颜色":
					ls_table="code_list";
					// Only code_list rows of class SZ or CL are exported for this name.
					ls_where_dw=" and code_list.class in ('SZ','CL') ";
					break;
				case "COMMODITY_SIZE":
				case "商品尺码颜色":
					ls_table="commodity_size";
					break;
				case "COMMODITY_ACC":
				case "商品配料表":
					ls_table="commodity_acc";
					break;
				case "电子称资料":
					ls_table="sh_scale";	
					break;
				case "SH_TLD":
				case "PLU资料":
					ls_table="sh_tld";
					break;
				case "SELL_DATA":
				case "商品部门":
				case "部门商品资料":
					ls_table="sell_data";
					break;
				case "进销存扎帐":
					ls_table="accdate";
					break;
				case "SYS_ORGAN":
				case "门店信息":
					ls_table="sys_organ";
					break;
				case "SYS_DEPART":
				case "部门资料":
				case "库房资料":
				case "部门信息":
					ls_table="sys_depart";
					break;

				case "BATCH_CLIENT":
				case "批发客户":
					ls_table="batch_client";
					break;
				case "PERSONNEL":
				case "操作员列表":
					ls_table="PERSONNEL";
					ls_where_dw="";			        
					break;				
			    case "OPERATOR_PUR":
			    case "操作员权限":
					ls_table="OPERATOR_PUR";
					// Operator permissions are exported unfiltered when the running module file is
					// shopexchange or datamove. Every other module gets only rows of types Pecker
					// and fox.
					ls_where_dw=(AppInfo.ModuleFileName.ToLower()=="shopexchange" || AppInfo.ModuleFileName.ToLower()=="datamove") ? "" : " and OPERATOR_PUR.type in ('Pecker','fox') " ;			        
					break;				
				case "CUR_STOCK":
				case "商品库存":
					ls_table="cur_stock";
					break;
				case "商品特价":
					ls_table="pop_info";
					// Keeps promotions whose end date is at most seven days in the past, so one
					// that ended six days ago is sent and one that ended eight days ago is not.
					// They are also limited to organ codes that start with the inherited organ
					// value.
					ls_where_dw=string.Format(" and pop_info.enddate>=date_add(now(),interval -7 day) and pop_info.organ like '{0}%' ",organ);
					break;
				case "商品特供价":
					ls_table="specicost_info";
					// Same seven-day end-date window as promotions, but without an organ filter.
					ls_where_dw = string.Format(" and specicost_info.enddate>=date_add(now(),interval -7 day) ");
					break;
				case "POSLIST":
				case "收银机列表":
					ls_table="poslist";
					break;	
				case "收银员权限":
					ls_table="receiver_pur";
					break;
				case "收银机配置":
					ls_table="posetup";
					break;
				case "收银机键位图":
					ls_table="keymap";
					break;
				case "合同费用":
					ls_table = "contract_fee";
					break;
				case "商品订货单":
				case "商品拣货单":
				case "库存修正单":
				case "内部领用单":
				case "赠品入库单":
				case "赠品出库单":
				case "批发出库单":
				case "商品报损单":
				case "商品调拨单":
				case "商品退货单":
				case "商品验收单":
				case "商品配送单":
				case "商品移库单":
				case "商品退库单":
				case "商品进货申请":
				case "商品报溢单":
					// All of these bill names share billdata_fath as header and billdata_chi as
					// detail. Phase 2 narrows rows by bill_type, and phase 3 then selects the
					// detail lines.
					ls_table="billdata_fath";
					ls_table_a="billdata_chi";
					break;	
				case "进销存票据":
					ls_table="billdata_fath";
					ls_table_a="billdata_chi";
					break;	
				case "BALANCE_FATH":
				case "厂商结算单":
					ls_table="balance_fath";
					ls_table_a="balance_chi";
					break;	
				case "ADJUST_FATH":
				case "商品变价明细":
					ls_table="adjust_fath";
					ls_table_a="adjust_chi";
					break;
				case "成本调整单":
				case "销售成本调整单":
				case "COSTADJUST_FATH":
					ls_table="costadjust_fath";
					ls_table_a="costadjust_chi";
					break;									
				case "CHECK_FATH":
				case "商品实盘单":
					ls_table="check_fath";
					ls_table_a="check_chi";
					break;
				case "SHOPSELL_FATH":
				case "联营成本对帐单":
					ls_table="shopsell_fath";
					ls_table_a="shopsell_chi";
					break;
				case "厂商费用单":
					ls_table="fee_fath";
					ls_table_a="fee_chi";
					break;
				case "会员发放登记单":
					ls_table="vip_apply_ifo";
					ls_table_a ="vip_apply_dts";
					break;
				case "会员续款单":
					ls_table="supply_fath";
					ls_table_a="supply_chi";
					break;
				case "会员奖励登记单":
					ls_table="encouragemen_fath";
					ls_table_a="encouragemen_chi";
					break;
				case "会员返现登记单":
					ls_table="cardinput_fath";
					ls_table_a="cardinput_chi";
					break;
				case "积分兑换登记单":
					ls_table="vip_integral_pre_fath";
					ls_table_a="vip_integral_pre_chi";
					break;
				case "收银员缴款单":
				case "CASHERROR_FATH":
					ls_table="casherror_fath";
					ls_table_a="casherror_chi";
					break;			
				case "会员帐户":
					ls_table="vip_books";
					break;
				case "VIP_CARDS":
				case "会员卡信息":
					ls_table="vip_cards";
					break;	
				case "储值卡余额":
					ls_table="vip_bags";
					break;
				case "顾客资料":
					ls_table = "vip_customers";
					break;
				case "会员积分":
					ls_table="account_integral";
					break;
				case "会员消费记录":
					ls_table="vip_card_jns";
					break;
				case "SELL_WASTE_ALL":	
				case "收银流水":
					ls_table="sell_waste_all";
					break;
				case "付款方式分摊":
					ls_table="sell_waste_payment";
					break;
				case "收银流水备份":
					ls_table="sell_waste_bak";
					break;
				case "RECEIVE_REPO":
				case "收银员对帐表":
					ls_table="receive_repo";
					break;
				case "SHOP_REPO":
				case "商场销售日报":
				case "商场销售报表":
					ls_table="shop_repo";
					break;
				case "ACCOUNT_PROV":
				case "厂商结算明细":
					ls_table="account_prov";
					break;
				case "ACCOUNT":
				case "商品销售明细帐":
					ls_table="account";
					break;
				case "付款记录单":
					ls_table="pay_record";
					break;
				case "CHECK_STOCK_ALL":
				case "商品盘点明细":
					ls_table="check_stock_all";
					break;
				case "WINDOW_CONFIG":
					// Only the {1} placeholder (the last date) appears in this text, so as_corpid
					// is not used. ORGAN is filled from the system_config row whose code is MS.
					ls_syntax=string.Format(@"select
	CORPID,
	(select message from system_config where code='MS') as ORGAN,
	OPERATOR,
	`WINDOW`,
	CODE,
	STATUS,
	MESSAGE,
	TITLE,
	TYPE,
	STATE
	from window_config
	where moditime>='{1}'",as_corpid,as_lastdate);
					sb.AppendLine(ls_syntax);
					// Fixed-SQL cases skip column discovery and detail generation, so the returned
					// text is just this statement plus a newline.
					goto exit;								
				case "电子称条码":
					// Exports scale PLUs from SH_TLD in the shape of barcode rows. The PLU is cast
					// to text as BARCODE, the corp id is the caller's, and SIZE and COLOR are
					// null. Rows without a code are dropped. Unlike most queries here, the date
					// test is strictly later than as_lastdate.
					ls_syntax=string.Format(@"SELECT
	'{0}' AS CORPID,
	cast(plu as char) as BARCODE,
	CODE,
	null as SIZE,
	null as COLOR,
	REMARK
FROM SH_TLD COMM_BARCODE where moditime>'{1}' and code is not null and code<>''",as_corpid,as_lastdate);
					sb.AppendLine(ls_syntax);
					goto exit;
				case "库存汇总":
					// Stock summary per organ, department and commodity for shop_comm rows of this
					// organ prefix. The left join keeps commodities that have no cur_stock rows,
					// with null sums. The provider falls back to shop_comm.provider when no stock
					// row carries one.
					ls_syntax=string.Format(@"select
	shop_comm.KD as ID,
    shop_comm.organ as organ,
    shop_comm.depart,
    shop_comm.code,
    sum(cur_stock.amount) as amount,
    sum(cur_stock.sum_cost) as sum_cost,
    ifnull(max(cur_stock.provider),shop_comm.provider) as provider,
    ifnull(max(cur_stock.jyfs),'') as jyfs,
	shop_comm.kd as KD
from shop_comm left join cur_stock on shop_comm.code=cur_stock.code and shop_comm.depart=cur_stock.depart
where 
	(shop_comm.moditime>='{1}' or cur_stock.moditime>='{1}')
	and shop_comm.organ like '{0}%'
group by
     shop_comm.organ,shop_comm.depart,shop_comm.code,shop_comm.provider",organ,as_lastdate);
					sb.AppendLine(ls_syntax);
					goto exit;
				case "SELLINFO":
					// Sales quantity per code, counted over receipts at the organ's departments
					// that have any line (s2) changed since the last date. The correlated subquery
					// adds component quantities from commodity_chi, summed over all sell_waste_day
					// rows. For example, if composite P lists component C with amount 6, then
					// selling 2 of P adds 12 to C.
					ls_syntax=string.Format(@"select
	sell_waste_day.code,
	sum(sell_waste_day.amount)
	+ ifnull((select sum(s1.amount * commodity_chi.amount) from sell_waste_day s1,commodity_chi where s1.code=commodity_chi.id and commodity_chi.code=sell_waste_day.code),0) as amount
from sell_waste_day inner join sell_waste_day s2 inner join sys_depart 
	on sys_depart.organ='{0}' and s2.moditime>='{1}' and s2.posid=sell_waste_day.posid and s2.receipt=sell_waste_day.receipt and s2.depart=sys_depart.code
where sell_waste_day.type in ('单品销售','退货','赠送','更正')
group by sell_waste_day.code",organ,as_lastdate);
					sb.AppendLine(ls_syntax);
					goto exit;
				case "PROVIDER_PASS":
					// Plain full-row export of changed rows. The organ argument has no placeholder
					// in the text.
					ls_syntax = string.Format("select * from provider_pass where moditime>=\'{1}\'", organ, as_lastdate);
					sb.AppendLine(ls_syntax);
					goto exit;
				case "扎帐信息":
				case "扎账信息":
				case "ACCDATE":
					ls_syntax = string.Format("select * from accdate where moditime>=\'{1}\'", organ, as_lastdate);
					sb.AppendLine(ls_syntax);
					goto exit;
				default:
			    	// Any name not listed above yields an empty string, and no SQL is built.
			    	return string.Empty;
			}

			// Reached only by the table-mapped cases; a mapping without a table name also returns
			// empty.
			if(ls_table==string.Empty)return string.Empty;
			//1.获取表字段名
			ls_syntax=string.Format("select concat(name,',') from syscolumns where tbname='{0}' and name not in ({1}) order by colid",ls_table,dropcolumn);
			ls_column=sqlconn.GetSQLResult(ls_syntax).Replace("\r\n","").Replace("\n","");	
			ls_column="," + ls_column;
			// A list shorter than 10 characters is treated as a failed lookup, for example a table
			// that does not exist, and aborts with the table name.
			if(ls_column.Length<10)throw new Exception("获取数据库("+ls_table+")字段出错!");
			
			//2.表头数据
			switch (as_name)
			{
				case "库存修正单":
				case "内部领用单":		
				case "赠品入库单":
				case "赠品出库单":		
				case "批发出库单":    
				case "商品报损单":  		
				case "商品调拨单": 
				case "商品退货单": 	
				case "商品订货单":	
				case "商品验收单":		
                case "成本调整单":
	            case "销售成本调整单":
		         case "商品配送单":  
		         case "商品报溢单":   
			     	// Single-type bills filter by their own bill_type and by an id prefix taken
			     	// from as_bill. The moditime condition is added only when the header table
			     	// really has that column.
			     	ls_where=string.Format(" where bill_type='{0}' and id like '{1}%' ",as_name,as_bill);
			     	if (ls_column.ToLower().IndexOf(",moditime,")>=0)
				     	ls_where+=string.Format(" and moditime>='{0}' ",as_lastdate);
				     break;
				 case "商品退库单":
			     	// Return bills export three bill types whose receiving department (import)
			     	// belongs to the inherited organ_code, again by id prefix. The {0} argument is
			     	// not referenced in the text.
			     	ls_where=string.Format(" where bill_type in ('商品退库单','商品调拨单','商品配送单') and import in (select code from sys_depart where organ_code='{1}') and id like '{2}%' ",as_name,organ_code,as_bill);
			     	if (ls_column.ToLower().IndexOf(",moditime,")>=0)
				     	ls_where+=string.Format(" and moditime>='{0}' ",as_lastdate);
				     break;
			     default:
			     	if (ls_column.ToLower().IndexOf(",moditime,")>=0)
				     	ls_where = string.Format(" where moditime>='{0}' ", as_lastdate);
			     	break;				     						                            		
		     }
		     // as_sqlpre is appended verbatim, so it has to read correctly after whatever clause
		     // precedes it, which may be none.
		     if(as_sqlpre!=string.Empty) ls_where+= as_sqlpre;
		    // For operator permissions, outside the datamove module, the moditime slot becomes a
		    // computed kd made of type, operator and subapp_id joined by commas, for example
		    // fox,001,A. This must run before the next line, which would otherwise remove
		    // ",moditime," first. ToLower also lowercases the whole list and the literals
		    // inserted.
		    if((as_name=="OPERATOR_PUR" || as_name=="操作员权限" ) && AppInfo.ModuleFileName.ToLower()!="datamove") ls_column=ls_column.ToLower().Replace(",moditime,",",concat(type,',',operator,',',subapp_id) as kd,");
			// moditime is removed from the exported columns, and the list is lowercased so the
			// corpid match below works whatever case syscolumns used.
			ls_column=ls_column.ToLower().Replace(",moditime,",",");
			// The stored corpid column is replaced by the target corp id as a literal, so exported
			// rows carry the receiver's corp id.
			ls_column=ls_column.Replace(",corpid,",string.Format(",'{0}' as corpid,",as_corpid));
			// Drops the leading and trailing commas: ",id,code," (length 9) becomes "id,code"
			// through Substring(1, 7).
			ls_column=ls_column.Substring(1,ls_column.Length-2);

			ls_where+=ls_where_dw;
			if(is_where!=string.Empty)ls_where += is_where;
			// as_where comes last, after the built conditions, the extra filter and the inherited
			// is_where. The statement ends with ";\r\n" so that a detail statement can follow in
			// the same batch.
			ls_syntax = string.Format("select {0} from {1} {2} {3};\r\n", ls_column, ls_table, ls_where,as_where);
			sb.Append(ls_syntax);
			
			//3.表身数据
			if(ls_table_a!=string.Empty) 
			{
				// Detail columns are read the same way, but moditime is kept and only corpid is
				// rewritten.
				ls_syntax=string.Format("select concat(name,',') from syscolumns where tbname='{0}' and name not in ({1}) order by colid",ls_table_a,dropcolumn);
				ls_column_a=sqlconn.GetSQLResult(ls_syntax).Replace("\r\n","").Replace("\n","");	
				ls_column_a="," + ls_column_a.ToLower();
				// Same length guard as the header, without the table name in the message.
				if(ls_column_a.Length<10)throw new Exception("获取数据库字段出错!");
				ls_column_a=ls_column_a.Replace(",corpid,",string.Format(",'{0}' as corpid,",as_corpid));
				ls_column_a=ls_column_a.Substring(1,ls_column_a.Length-2);
				// Detail rows are selected by id through a subquery that repeats the header's
				// WHERE and as_where. That keeps lines in step with exactly the headers exported,
				// for example only lines of order bills whose id starts with as_bill and which
				// changed since the last date.
				ls_syntax=string.Format("select {0} from {2} where id in (select id from {1} {3} {4});",ls_column_a,ls_table,ls_table_a,ls_where,as_where);
				sb.AppendLine(ls_syntax);
			}
			// Both the fixed-SQL path and the table path return the accumulated builder text.
			exit:
			return sb.ToString();
		  }			

		public override System.Collections.Generic.List<xdic> GetServerList(IForestConnection hc)
			{
			   	// Lists organs whose nature is not 4 and whose state is '正常', ordered by code. The
			   	// Format argument has no placeholder, so the list is not narrowed by corp id. The
			   	// result is null if the connection returns something other than a List of xdic.
			   	string ls_syntax = string.Empty;
			   	//获取门店列表
	    		ls_syntax=string.Format(@"select 
					CORPID,
					BRANCH_ID,
					CODE,
					NAME,
					nature,
					STATE
				from sys_organ
				where nature<>4 and state='正常'
				order by code",corpid);
				System.Collections.Generic.List<xdic> rs=hc.GetSQLJSon(ls_syntax) as System.Collections.Generic.List<xdic>;
				return rs;
			}

		public override bool DataExchangeProcess(IForestConnection hc,string as_billid)
		    {
		  		// Hands the escaped bill id and the inherited corpid to the up_exchange_process
		  		// procedure, with an empty third argument; the return value is ExecuteProc's
		  		// success flag.
		  		string ls_syntax=string.Format("execute up_exchange_process '{0}','{1}',''",corpid,SqlText(as_billid));
				return hc.ExecuteProc(ls_syntax);
		    }

		public override string GetUpDataToServerSyntax(string as_item, string as_lastdate)
		{
			// Returns the SQL text for one upload item, changed since as_lastdate; the caller runs
			// it. Items not handled here go to the base class.
			string ls_syntax = string.Empty;
			switch (as_item)
			{
				case "commodity_price":
				case "commodity_info":
					// Joins department-level sell_data to the commodity. A positive department
					// cost, price or member price overrides the commodity value, and a non-empty
					// department provider or nature does too. Prices are also given in cents.
					// skuPrice is 99999 when neither price is positive. vipPrice is the regular
					// price unless sys_config MempriceON is 'YES'; then a department member price
					// below the effective price wins, else the commodity member price if positive,
					// else the price. For example, department price 10 and member price 9 give
					// skuPrice 1000 and vipPrice 900.
					ls_syntax = string.Format(@"SELECT
COMMODITY_INFO.CORPID,
SELL_DATA.ORGAN,
SELL_DATA.DEPART,
COMMODITY_INFO.CODE,
IFNULL(COMMODITY_INFO.MAIN_BARCODE,'') AS MAIN_BARCODE,
IFNULL(COMMODITY_INFO.NAME,'') AS NAME,
COMMODITY_INFO.PrepnType,
COMMODITY_INFO.SPEC,
COMMODITY_INFO.SORT,
COMMODITY_INFO.PACKAGE,
COMMODITY_INFO.UNIT,
COMMODITY_INFO.PkgNum,
COMMODITY_INFO.CONVERSION,
(CASE WHEN IFNULL(SELL_DATA.COSTPRICE,0)<=0 THEN COMMODITY_INFO.COSTPRICE ELSE SELL_DATA.COSTPRICE END) AS COSTPRICE,
(CASE WHEN IFNULL(SELL_DATA.PRICE,0)<=0 THEN COMMODITY_INFO.PRICE ELSE SELL_DATA.PRICE END) AS PRICE,
(CASE WHEN IFNULL(SELL_DATA.MEMPRICE,0)<=0 THEN COMMODITY_INFO.MEMPRICE ELSE SELL_DATA.MEMPRICE END) AS MEMPRICE,
COMMODITY_INFO.MINPRICE,
COMMODITY_INFO.BATCHPRICE,
COMMODITY_INFO.INVOICE,
COMMODITY_INFO.TRADEPRICE,
COMMODITY_INFO.INCOMETAX,
COMMODITY_INFO.SALETAX,
COMMODITY_INFO.SPECTAX,
(CASE WHEN IFNULL(SELL_DATA.PROVIDER,'')='' THEN COMMODITY_INFO.PROVIDER ELSE SELL_DATA.PROVIDER END) AS PROVIDER,
COMMODITY_INFO.PRODUCER,
COMMODITY_INFO.KEEPDAY,
COMMODITY_INFO.GRADE,
(CASE WHEN IFNULL(SELL_DATA.NATURE,'')='' THEN COMMODITY_INFO.NATURE ELSE SELL_DATA.NATURE END) AS NATURE,
COMMODITY_INFO.COSTCHECK,
COMMODITY_INFO.OPERATOR,
COMMODITY_INFO.RECDATE,
COMMODITY_INFO.PRICEDATE,
COMMODITY_INFO.STATE,
COMMODITY_INFO.BALANCE,
COMMODITY_INFO.STYLE,
COMMODITY_INFO.OTHERRATE,
COMMODITY_INFO.SPELL,
COMMODITY_INFO.INVALIDDATE,
COMMODITY_INFO.MINSEND,
COMMODITY_INFO.IFPACK,
COMMODITY_INFO.IFSALE,
COMMODITY_INFO.IFSTOCK,
COMMODITY_INFO.IFSPLIT,
COMMODITY_INFO.CXFS,
COMMODITY_INFO.MODITIME,
COMMODITY_INFO.LOSEPRICE,
COMMODITY_INFO.MODITIME_FD,
COMMODITY_INFO.RATE,
COMMODITY_INFO.MARK,
COMMODITY_INFO.FACTORY,
COMMODITY_INFO.SENDAGE,
COMMODITY_INFO.SEASON,
COMMODITY_INFO.IN_DATE,
COMMODITY_INFO.LENGTH,
COMMODITY_INFO.WIDTH,
COMMODITY_INFO.HEIGHT,
COMMODITY_INFO.WEIGHT,
COMMODITY_INFO.TEST_MARKET,
COMMODITY_INFO.COMM_TYPE,
COMMODITY_INFO.JJFS,
COMMODITY_INFO.SDATE_TYPE,
COMMODITY_INFO.SALE_START,
COMMODITY_INFO.SALE_END,
(case when sh_tld.plu is null then 0 else 1 end) as isplu ,
SH_TLD.PLU,
(case when ifnull(commodity_info.upc,'')='' then (case when ifnull(commodity_info.main_barcode,'')='' then commodity_info.code else commodity_info.main_barcode end) else commodity_info.upc end) as UPC,
COMMODITY_INFO.REMARK,
COMMODITY_INFO.AuthorizedNo,
COMMODITY_INFO.ProductCode,
(case when sh_tld.plu is null then '1' else '2' end) as skuType,
round(COMMODITY_INFO.PRICE * 100,0) AS fPrice,
round((CASE WHEN IFNULL(SELL_DATA.PRICE,0)<=0 AND IFNULL(COMMODITY_INFO.PRICE,0)<=0 THEN 99999 
	  WHEN IFNULL(SELL_DATA.PRICE,0)>0 THEN SELL_DATA.PRICE 
	  ELSE COMMODITY_INFO.PRICE 
END)*100,0) AS skuPrice,
ROUND((CASE WHEN '{2}'<>'YES' THEN (CASE WHEN IFNULL(SELL_DATA.PRICE,0)>0 THEN SELL_DATA.PRICE ELSE COMMODITY_INFO.PRICE END)
	  WHEN IFNULL(SELL_DATA.MEMPRICE,0)>0 AND SELL_DATA.MEMPRICE<(CASE WHEN IFNULL(SELL_DATA.PRICE,0)<=0 THEN COMMODITY_INFO.PRICE ELSE SELL_DATA.PRICE END) THEN SELL_DATA.MEMPRICE
	  ELSE (CASE WHEN IFNULL(COMMODITY_INFO.MEMPRICE,0)>0 THEN COMMODITY_INFO.MEMPRICE ELSE COMMODITY_INFO.PRICE END)
END) * 100,0) as vipPrice
FROM SELL_DATA,COMMODITY COMMODITY_INFO left join sh_tld on commodity_info.code=sh_tld.code
WHERE SELL_DATA.CODE=COMMODITY_INFO.CODE
	AND COMMODITY_INFO.CORPID='{0}'
	AND SELL_DATA.CORPID='{0}'
	AND SELL_DATA.CORPID=COMMODITY_INFO.CORPID
	AND (COMMODITY_INFO.MODITIME>='{1}' OR SELL_DATA.MODITIME>='{1}')", corpid, as_lastdate, sys_config["MempriceON"]);
					break;

				case "zglogin":
					// Staff records changed since the last date, with ORGAN_CODE read from the
					// system_config MS row; this table has no corp id filter.
					ls_syntax = string.Format(@"SELECT
PERSONNEL.CORPID,
(SELECT MESSAGE FROM SYSTEM_CONFIG WHERE CODE='MS') AS ORGAN_CODE,
PERSONNEL.CODE,
PERSONNEL.NAME,
PERSONNEL.PASSWORD,
PERSONNEL.SEX,
PERSONNEL.ID_TYPE,
PERSONNEL.ID_CARD,
PERSONNEL.BIRTHDAY,
PERSONNEL.FOLK,
PERSONNEL.APPOINTMENT,
PERSONNEL.DEPARTMENT,
PERSONNEL.WOKEPHONE,
PERSONNEL.HOMEPHONE,
PERSONNEL.MOBILE,
PERSONNEL.EMAIL,
PERSONNEL.QQ,
PERSONNEL.ADDRESS,
PERSONNEL.INDATE,
PERSONNEL.OUTDATE,
PERSONNEL.STATE,
PERSONNEL.ORGAN,
PERSONNEL.REMARK,
PERSONNEL.OPERATOR,
PERSONNEL.NATURE,
PERSONNEL.TYPE,
PERSONNEL.PUR_GROUP,
PERSONNEL.RECDATE,
PERSONNEL.MODITIME
FROM PERSONNEL where moditime>='{0}'", as_lastdate);
					break;

				case "commodity":
					// Commodity master rows; an empty MAIN_BARCODE is replaced by the commodity
					// CODE so every row carries a barcode value.
					ls_syntax = string.Format(@"select
CORPID,
CODE,
(case when ifnull(MAIN_BARCODE,'')='' then CODE ELSE MAIN_BARCODE END) AS MAIN_BARCODE,
NAME,
PrepnType,
SPEC,
SORT,
PACKAGE,
UNIT,
PkgNum,
CONVERSION,
COSTPRICE,
PRICE,
MEMPRICE,
MINPRICE,
BATCHPRICE,
INVOICE,
TRADEPRICE,
INCOMETAX,
SALETAX,
SPECTAX,
PROVIDER,
PRODUCER,
KEEPDAY,
GRADE,
NATURE,
COSTCHECK,
OPERATOR,
RECDATE,
PRICEDATE,
STATE,
BALANCE,
STYLE,
OTHERRATE,
SPELL,
INVALIDDATE,
MINSEND,
IFPACK,
IFSALE,
IFSTOCK,
IFSPLIT,
CXFS,
MODITIME,
LOSEPRICE,
MODITIME_FD,
RATE,
MARK,
FACTORY,
SENDAGE,
SEASON,
IN_DATE,
LENGTH,
WIDTH,
HEIGHT,
WEIGHT,
TEST_MARKET,
COMM_TYPE,
JJFS,
SDATE_TYPE,
SALE_START,
SALE_END,
UPC,
REMARK,
AuthorizedNo,
ProductCode
from commodity where moditime>='{0}'", as_lastdate);
					break;

				case "comm_barcode":
					ls_syntax = string.Format(@"select
CORPID,
BARCODE,
CODE,
BAR_NO,
BAR_SPEC,
SIZE,
COLOR,
COSTPRICE,
PRICE,
MEMPRICE,
BATCH_PRICE,
REMARK,
STATE,
MODITIME
from comm_barcode where moditime>='{0}'", as_lastdate);
					break;

				case "commodity_chi":
					ls_syntax = string.Format(@"select
CORPID,
ID,
CODE,
AMOUNT,
PRESENT_AMOU,
COSTPRICE,
PRICE,
SUM_PRICE,
REMARK,
MODITIME
from COMMODITY_CHI where moditime>='{0}'", as_lastdate);
					break;

				case "sell_data":
					ls_syntax = string.Format(@"select
CORPID,
ORGAN,
DEPART,
CODE,
ACCDATE,
COSTPRICE,
PRICE,
MEMPRICE,
BATCHPRICE,
EMPHASES,
MODIPRICE,
ORDERSITE,
ORDERTYPE,
STYLE,
SALE_START,
SALE_END,
SALE_AMOUNT,
SUM_PRICE,
AVE_SALE,
SAFEDAY,
PERIOD,
LEADTIME,
COEFFICIENT,
MIN_STOCK,
MAX_STOCK,
MODITIME,
MODITIME_FD,
SALE_PROFIT,
ENTERDATE,
PROVIDER,
STOCK_START,
STOCK_END,
NATURE,
MAST_STOCK,
SALEADD,
STATE,
OPERATOR,
KD
from SELL_DATA WHERE MODITIME>='{0}'", as_lastdate);
					break;

				case "sh_tld":
					// The ORGAN column uses the inherited organ, or organ_code when organ is
					// empty. SPLU repeats PLU as text.
					ls_syntax = string.Format(@"select
CORPID,
'{0}' as ORGAN,
PLU,
CODE,
ZH,
PZ,
CFWB,
TAXNO,
BZQ,
TJQ,
GDZL,
JJFS,
GJBZ,
DZBZ,
BQH,
REMARK,
MODITIME,
CAST(SH_TLD.PLU AS CHAR) AS SPLU
FROM SH_TLD WHERE MODITIME>='{1}'", organ == string.Empty ? organ_code : organ, as_lastdate);
					break;

				case "comm_sort":
					ls_syntax = string.Format(@"select
CORPID,
CODE,
NAME,
SALE_TAX,
REMARK,
JDL_DK,
JDL_SJ,
JKV_HYJ,
DISCOUNT,
PIVOTS,
DAYOUT,
MODITIME
from comm_sort where moditime>='{0}'", as_lastdate);
					break;

				case "provider":
					ls_syntax = string.Format(@"select
CORPID,
CODE,
NAME,
CORPORATION,
POSTCODE,
LINKMAN,
FAX,
ADDRESS,
PHONE,
HANDSET,
BP,
EMAIL,
BANK,
ACCOUNT,
TAXNUM,
ENT_TYPE,
ENT_NATURE,
CREDIT,
OPERATOR,
RECDATE,
STATE,
DISC_TYPE,
NO,
ORDER_TYPE,
JYFS,
MODITIME,
MANAGER,
ORGAN_CODE,
SERVICE_DATE,
SPELL,
REMARK,
UNIONCODE
from provider where moditime>='{0}'", as_lastdate);
					break;

				case "provider_price":
					ls_syntax = string.Format(@"select
CORPID,
ID,
ORGAN,
PROVIDER,
CODE,
COSTPRICE,
PRICE,
MEMPRICE,
RATE,
RATE_BD,
OTHERRATE,
BUSDATE,
AMOUNT,
NOTES,
RECDATE,
TYPE,
ZGCODE,
STATE,
KD
FROM PROVIDER_PRICE
WHERE MODITIME>='{0}'", as_lastdate);
					break;

				case "sys_organ":
					ls_syntax = string.Format(@"select
CORPID,
BRANCH_ID,
CODE,
NAME,
CENTERID,
DEPART_PRICE,
DEPART_AREA,
NATURE,
STATE,
ACREAGE,
SELLERS,
ADDRESS,
DISTANCE,
STYLE,
TEL,
SHOPKEEPER,
TEL1,
SERVER,
DBNAME,
SERVERIP,
MANAGER,
TEL2,
FAX,
SETUPTIME,
RUNTIME,
OPENTIME,
PC_AMOU,
POS_AMOU,
FTPPATH,
BANK,
ACCOUNT,
TAXNUM,
MAIN_STORE,
PROCE_PLACE,
SEND_MODE,
FINANCE,
CLIENT,
PROVIDER,
STORE_ORGAN
from SYS_ORGAN WHERE MODITIME>='{0}'", as_lastdate);
					break;

				case "sys_depart":
					ls_syntax = string.Format(@"select
CORPID,
ORGAN,
CODE,
NAME,
GRADE,
NATURE,
ACREAGE,
SELLERS,
STATE,
BRANCH_ID,
PERIOD,
IFPROCESS,
ORGAN_CODE
from SYS_DEPART WHERE MODITIME>='{0}'", as_lastdate);
					break;

				case "pop_info":
					// Promotions that ended within the last two months, sent when either the
					// promotion or its commodity changed. Times are padded to HH:MM through
					// right(concat('0', t), 5), so 9:30 becomes 09:30 and 10:00 stays 10:00; empty
					// times default to 00:00 and 23:59. status is 1 only when the end date is on
					// or after both the start date and today. The jd_ columns add seconds and
					// replace a stale end date with 2099-12-31.
					ls_syntax = string.Format(@"select 
POP_INFO.CORPID,
POP_INFO.BILLID,
POP_INFO.VIP_TYPE,
POP_INFO.ORGAN,
POP_INFO.DEPART,
POP_INFO.CODE,
POP_INFO.SPEC_PRICE,
POP_INFO.AGIO,
date_format(POP_INFO.STARTDATE,'%Y-%m-%d') as STARTDATE,
(case when ifnull(POP_INFO.STARTTIME,'')='' then '00:00' else right(concat('0',POP_INFO.STARTTIME),5) end) AS STARTTIME,
date_format(POP_INFO.ENDDATE,'%Y-%m-%d') as ENDDATE,
(case when ifnull(POP_INFO.ENDTIME,'')='' then '23:59' else right(concat('0',POP_INFO.ENDTIME),5) END) AS ENDTIME,
POP_INFO.MINAMOU_BUY,
POP_INFO.MAXAMOU_BUY,
POP_INFO.AMOUNT,
POP_INFO.LOW_AGIO,
POP_INFO.SUM_SELL,
POP_INFO.TYPE,
POP_INFO.BILL_TYPE,
POP_INFO.KD,
POP_INFO.REMARK,
POP_INFO.MODITIME,
(CASE when POP_INFO.ENDDATE>=POP_INFO.STARTDATE AND POP_INFO.ENDDATE>=DATE_FORMAT(NOW(),'%Y-%m-%d') THEN 1 ELSE -1 END) as status,
date_format((CASE when POP_INFO.ENDDATE>=POP_INFO.STARTDATE AND POP_INFO.ENDDATE>=DATE_FORMAT(NOW(),'%Y-%m-%d') THEN POP_INFO.ENDDATE ELSE '2099-12-31' END),'%Y-%m-%d') as jd_ENDDATE,
concat((case when ifnull(POP_INFO.STARTTIME,'')='' then '00:00' else right(concat('0',POP_INFO.STARTTIME),5) end),':00') AS jd_STARTTIME,
concat((case when ifnull(POP_INFO.ENDTIME,'')='' then '23:59' else right(concat('0',POP_INFO.ENDTIME),5) END),':59') AS jd_ENDTIME
from pop_info,commodity
where (pop_info.moditime>='{0}' or commodity.moditime>='{0}')
	and commodity.code=pop_info.code
	and pop_info.enddate>=date_add(now(),interval -2 month);", as_lastdate);
					break;

				case "scale_set":
					// Returns at most one value: the sys_hjtm setting stored for the POS listed as
					// type MAXPOS.
					ls_syntax = string.Format(@"select
POSETUP.VALUE
from POSETUP,POSLIST
WHERE POSLIST.TYPE='MAXPOS' and POSETUP.POSID=POSLIST.POSID
	AND POSETUP.ITEM='sys_hjtm' and POSETUP.MODITIME>='{0}' limit 1", as_lastdate);
					break;

				case "vip_cards":
					// Member cards joined with their customer, sent when either side changed.
					// Missing start and stop dates default to 2000-01-01 and 2099-12-31. validType
					// is '-1' for any state other than '正常'.
					ls_syntax = string.Format(@"select
VIP_CARDS.BOOK_ID,
VIP_CARDS.CARD_ID,
VIP_CARDS.CARD_FACE,
VIP_CARDS.customer_id,
VIP_CARDS.card_type,
VIP_CARDS.AGENT_TYPE,
VIP_CARDS.vip_type,
VIP_CARDS.PASSWORD,
IFNULL(VIP_CARDS.STARTDATE,'2000-01-01') AS STARTDATE,
VIP_CARDS.ENDDATE,
IFNULL(VIP_CARDS.STOPDATE,'2099-12-31') AS STOPDATE,
VIP_CARDS.OPERATOR,
VIP_CARDS.STATE,
VIP_CARDS.RECDATE,
VIP_CARDS.INTEGRAL_STATE,
VIP_CARDS.INTEGRAL,
VIP_CARDS.INTEGRAL_ALL,
VIP_CARDS.CARD_MONEY,
VIP_CARDS.ORGAN,
VIP_CARDS.REMARK,
VIP_CARDS.VALITIME,
VIP_CARDS.LRC,
(case when vip_cards.state!='正常' then '-1' else '1' end) as validType,
VIP_CUSTOMERS.NAME,
VIP_CUSTOMERS.MOBILE,
VIP_CUSTOMERS.ADDRESS,
VIP_CARDS.MODITIME AS MODITIME
FROM VIP_CARDS LEFT JOIN VIP_CUSTOMERS ON VIP_CARDS.CUSTOMER_ID=VIP_CUSTOMERS.ID
WHERE (VIP_CARDS.MODITIME>='{0}' OR VIP_CUSTOMERS.MODITIME>='{0}')", as_lastdate);
					break;

				case "salefq_rule":
					// Only rule rows without a BILLID and of one bill type are sent. STARTTIME1
					// and ENDTIME1 append :00 and :59 to the stored times.
					ls_syntax = string.Format(@"SELECT
	SALEFQ_INFO.CORPID,
	SALEFQ_INFO.ID,
	SALEFQ_INFO.BILLID,
	SALEFQ_INFO.DEPART,
	SALEFQ_INFO.CODE,
	SALEFQ_INFO.VIP_TYPE,
	SALEFQ_INFO.TTYPE,
	SALEFQ_INFO.UNIT,
	SALEFQ_INFO.SUM_SELL,
	SALEFQ_INFO.MONEY_PRE,
	SALEFQ_INFO.MAX_AMOU,
	SALEFQ_INFO.STARTDATE,
	SALEFQ_INFO.STARTTIME,
	SALEFQ_INFO.ENDDATE,
	SALEFQ_INFO.ENDTIME,
	SALEFQ_INFO.PARM,
	SALEFQ_INFO.STATE,
	SALEFQ_INFO.TYPE,
	SALEFQ_INFO.SPFW,
	SALEFQ_INFO.BILL_TYPE,
	SALEFQ_INFO.KD,
	SALEFQ_INFO.REMARK,
	SALEFQ_INFO.MODITIME,
	concat(SALEFQ_INFO.STARTTIME,':00') as STARTTIME1,
	concat(SALEFQ_INFO.ENDTIME,':59') as ENDTIME1
FROM SALEFQ_INFO
WHERE SALEFQ_INFO.MODITIME>='{0}' AND SALEFQ_INFO.BILLID='' and SALEFQ_INFO.BILL_TYPE='促销送券规则设置'", as_lastdate);
						break;

				case "salefq_info":
					// Same columns as the rule query, but every changed row is sent, without the
					// BILLID and bill type filters and without the seconds columns.
					ls_syntax = string.Format(@"SELECT
	SALEFQ_INFO.CORPID,
	SALEFQ_INFO.ID,
	SALEFQ_INFO.BILLID,
	SALEFQ_INFO.DEPART,
	SALEFQ_INFO.CODE,
	SALEFQ_INFO.VIP_TYPE,
	SALEFQ_INFO.TTYPE,
	SALEFQ_INFO.UNIT,
	SALEFQ_INFO.SUM_SELL,
	SALEFQ_INFO.MONEY_PRE,
	SALEFQ_INFO.MAX_AMOU,
	SALEFQ_INFO.STARTDATE,
	SALEFQ_INFO.STARTTIME,
	SALEFQ_INFO.ENDDATE,
	SALEFQ_INFO.ENDTIME,
	SALEFQ_INFO.PARM,
	SALEFQ_INFO.STATE,
	SALEFQ_INFO.TYPE,
	SALEFQ_INFO.SPFW,
	SALEFQ_INFO.BILL_TYPE,
	SALEFQ_INFO.KD,
	SALEFQ_INFO.REMARK,
	SALEFQ_INFO.MODITIME
FROM SALEFQ_INFO
WHERE SALEFQ_INFO.MODITIME>='{0}'", as_lastdate);
					break;
				case "STOCK_AMOU":
				case "stock_amou":
				case "stock_info":
					// Stock per shop_comm row and commodity. COSTPRICE is total cost over total
					// quantity rounded to 4 places, so cost 30 over 4 units gives 7.5. The organ
					// condition is commented out inside the SQL, so {0} has no effect and every
					// organ's changed rows are included. Batch-style fields are filled with fixed
					// values.
					ls_syntax = string.Format(@"SELECT
SHOP_COMM.CORPID,
SHOP_COMM.ORGAN,
SHOP_COMM.DEPART,
COMMODITY.CODE,
'' AS ACCEPTID,
SUM(CUR_STOCK.AMOUNT) AS AMOUNT,
SUM(CUR_STOCK.AMOUNT) AS STOCK_AMOU,
ROUND(SUM(CUR_STOCK.SUM_COST) / SUM(CUR_STOCK.AMOUNT),4) AS COSTPRICE,
SUM(CUR_STOCK.SUM_COST) AS SUM_COST,
SUM(CUR_STOCK.SUM_PRICE) AS SUM_PRICE,
NULL AS MAKEDATE,
NULL AS VALIDATE,
NULL AS BUSDATE,
COMMODITY.PROVIDER,
NULL AS PRIORITY,
COMMODITY.MAIN_BARCODE AS BARCODE,
'A' AS ACCTYPE,
'经销' AS JYFS,
COMMODITY.INCOMETAX AS TAX,
0 AS COST_STATU
FROM COMMODITY,SHOP_COMM LEFT JOIN CUR_STOCK ON CUR_STOCK.CODE=SHOP_COMM.CODE and CUR_STOCK.ORGAN=SHOP_COMM.ORGAN
WHERE SHOP_COMM.MODITIME>='{1}'
	-- AND SHOP_COMM.ORGAN='{0}'
	AND COMMODITY.CODE=SHOP_COMM.CODE
group by 
	SHOP_COMM.CORPID,
	SHOP_COMM.ORGAN,
	SHOP_COMM.DEPART,
	COMMODITY.CODE,
	COMMODITY.PROVIDER,
	COMMODITY.MAIN_BARCODE,
	COMMODITY.INCOMETAX", organ, as_lastdate);
					break;

				case "shop_comm":
					// Department stock view. STOCK_AMOU is the cur_stock total minus the direct
					// sell_waste_day quantities of the code in that department, minus quantities
					// sold inside composites. Stock 50 with 3 sold directly and 2 packs of 6 sold
					// gives 35. A row is sent if sell_data, the commodity, the matching shop_comm
					// row (by kd) or a relevant sale changed, and only for organs whose branch_id
					// equals organ. The GROUP BY repeats the CASE expressions because they are
					// selected without aggregation.
					ls_syntax = string.Format(@"SELECT
SELL_DATA.CORPID,
SELL_DATA.ORGAN,
SELL_DATA.DEPART,
SELL_DATA.CODE,
COMMODITY.MAIN_BARCODE,
COMMODITY.NAME,
COMMODITY.SORT,
COMMODITY.SPEC,
COMMODITY.UNIT,
SELL_DATA.ACCDATE,
(CASE WHEN IFNULL(SELL_DATA.COSTPRICE,0)<=0 THEN COMMODITY.COSTPRICE ELSE SELL_DATA.COSTPRICE END) AS COSTPRICE,
(CASE WHEN IFNULL(SELL_DATA.PRICE,0)<=0 THEN COMMODITY.PRICE ELSE SELL_DATA.PRICE END) AS PRICE,
(CASE WHEN IFNULL(SELL_DATA.MEMPRICE,0)<=0 THEN COMMODITY.MEMPRICE ELSE SELL_DATA.MEMPRICE END) AS MEMPRICE,
SELL_DATA.BATCHPRICE,
0 as SPEC_COSTPRICE,
0 as SPEC_PRICE,
0 as AGIO,
ifnull(sum(CUR_STOCK.AMOUNT),0)
	- ifnull((SELECT SUM(sell_waste_day.amount) FROM sell_waste_day WHERE sell_waste_day.CODE=SELL_DATA.code and sell_waste_day.depart=SELL_DATA.depart and sell_waste_day.TYPE IN ('单品销售','更正','退货','赠送') ),0) 
	- ifnull((select sum(sell_waste_day.amount * commodity_chi.amount) from sell_waste_day,commodity_chi where commodity_chi.code=SELL_DATA.code and sell_waste_day.code=commodity_chi.id and sell_waste_day.depart=SELL_DATA.depart) ,0) as STOCK_AMOU,
ifnull(sum(CUR_STOCK.SUM_COST),0) as STOCK_COST,
ifnull(commodity_abc.amount,0) AS AMOUNT,
ifnull(commodity_abc.sum_cost,0) AS SUM_COST,
ifnull(commodity_abc.sum_price,0) AS SUM_PRICE,
0 AS TJ_AMOU,
0 AS TJ_COST,
0 AS TJ_PRICE,
0 AS DAY_SALE,
0 as LAST_JAMOU,
SELL_DATA.EMPHASES,
SELL_DATA.MODIPRICE,
SELL_DATA.ORDERSITE,
SELL_DATA.ORDERTYPE,
SELL_DATA.STYLE,
SELL_DATA.SALE_START,
SELL_DATA.SALE_END,
SELL_DATA.SALE_AMOUNT,
SELL_DATA.AVE_SALE,
SELL_DATA.SAFEDAY,
SELL_DATA.PERIOD,
SELL_DATA.LEADTIME,
SELL_DATA.COEFFICIENT,
SELL_DATA.MIN_STOCK,
SELL_DATA.MAX_STOCK,
SELL_DATA.MODITIME,
SELL_DATA.MODITIME_FD,
SELL_DATA.SALE_PROFIT,
SELL_DATA.ENTERDATE,
SELL_DATA.PROVIDER,
SELL_DATA.STOCK_START,
SELL_DATA.STOCK_END,
SELL_DATA.NATURE,
SELL_DATA.MAST_STOCK,
SELL_DATA.SALEADD,
SELL_DATA.STATE,
SELL_DATA.OPERATOR,
SELL_DATA.KD
FROM COMMODITY,SELL_DATA LEFT JOIN CUR_STOCK ON CUR_STOCK.CODE=SELL_DATA.CODE AND CUR_STOCK.DEPART=SELL_DATA.DEPART
	left join COMMODITY_ABC ON COMMODITY_ABC.CODE=SELL_DATA.CODE AND COMMODITY_ABC.ORGAN=SELL_DATA.ORGAN
WHERE COMMODITY.CODE=SELL_DATA.CODE
	and (SELL_DATA.MODITIME>='{1}' or COMMODITY.MODITIME>='{1}'
			or exists(select 1 from shop_comm where shop_comm.moditime>='{1}' and shop_comm.kd=sell_data.kd)
			or exists(select 1 from sell_waste_day left join commodity_chi on sell_waste_day.code=commodity_chi.id 
				where sell_waste_day.moditime>='{1}' and (sell_waste_day.code=SELL_DATA.code or commodity_chi.code=SELL_DATA.code) 
					and sell_waste_day.TYPE IN ('单品销售','更正','退货','赠送') and sell_waste_day.depart=SELL_DATA.depart)) 
	and exists(select 1 from sys_organ where sys_organ.branch_id='{0}' and sys_organ.code=SELL_DATA.organ)
GROUP BY 
	SELL_DATA.CORPID,
	SELL_DATA.ORGAN,
	SELL_DATA.DEPART,
	SELL_DATA.CODE,
	COMMODITY.MAIN_BARCODE,
	COMMODITY.NAME,
	COMMODITY.SORT,
	COMMODITY.SPEC,
	COMMODITY.UNIT,
	SELL_DATA.ACCDATE,
	(CASE WHEN IFNULL(SELL_DATA.COSTPRICE,0)<=0 THEN COMMODITY.COSTPRICE ELSE SELL_DATA.COSTPRICE END),
	(CASE WHEN IFNULL(SELL_DATA.PRICE,0)<=0 THEN COMMODITY.PRICE ELSE SELL_DATA.PRICE END),
	(CASE WHEN IFNULL(SELL_DATA.MEMPRICE,0)<=0 THEN COMMODITY.MEMPRICE ELSE SELL_DATA.MEMPRICE END),
	SELL_DATA.BATCHPRICE,
	ifnull(commodity_abc.amount,0),
	ifnull(commodity_abc.sum_cost,0),
	ifnull(commodity_abc.sum_price,0),
	SELL_DATA.EMPHASES,
	SELL_DATA.MODIPRICE,
	SELL_DATA.ORDERSITE,
	SELL_DATA.ORDERTYPE,
	SELL_DATA.STYLE,
	SELL_DATA.SALE_START,
	SELL_DATA.SALE_END,
	SELL_DATA.SALE_AMOUNT,
	SELL_DATA.AVE_SALE,
	SELL_DATA.SAFEDAY,
	SELL_DATA.PERIOD,
	SELL_DATA.LEADTIME,
	SELL_DATA.COEFFICIENT,
	SELL_DATA.MIN_STOCK,
	SELL_DATA.MAX_STOCK,
	SELL_DATA.MODITIME,
	SELL_DATA.MODITIME_FD,
	SELL_DATA.SALE_PROFIT,
	SELL_DATA.ENTERDATE,
	SELL_DATA.PROVIDER,
	SELL_DATA.STOCK_START,
	SELL_DATA.STOCK_END,
	SELL_DATA.NATURE,
	SELL_DATA.MAST_STOCK,
	SELL_DATA.SALEADD,
	SELL_DATA.STATE,
	SELL_DATA.OPERATOR,
	SELL_DATA.KD
", organ, as_lastdate);
					break;

				case "sale_info":
					// The organ argument has no placeholder here; only the last date filters.
					ls_syntax = string.Format(@"select organ,depart,code,amount,sum_sell from sell_info where moditime>='{1}';", organ, as_lastdate);
					break;

				default:
					// Unlisted items defer to the base class, which may return its own SQL or an
					// empty string.
					ls_syntax = base.GetUpDataToServerSyntax(as_item, as_lastdate);
					break;

			}
			return ls_syntax;
		}

		public override System.Collections.Generic.List<g.xdic> GetSendSEObject(IForestConnection sc, string item, string lastdate)
		{
			// Unlike GetUpDataToServerSyntax, this runs the query itself and returns rows. Unknown
			// items leave Items null, so the caller gets null and not an empty list.
			string ls_syntax = string.Empty;
			System.Collections.Generic.List<xdic> Items = null;
			switch (item.ToUpper())
			{
				case "PERSONNEL":
					// Deleted staff come from D_DATADEL entries for table personnel with state 1.
					// They are shaped like personnel rows with blank fields and state '删除', so the
					// receiver can apply them as ordinary updates. They are combined through UNION
					// ALL with live rows whose type is '用户'.
					ls_syntax = string.Format(@"select
	PERSONNEL.CORPID,
	PERSONNEL.CODE,
	'' AS NAME,
	'' AS PASSWORD,
	NULL AS SEX,
	NULL AS ID_TYPE,
	NULL AS ID_CARD,
	NULL AS BIRTHDAY,
	NULL AS FOLK,
	NULL AS APPOINTMENT,
	NULL AS DEPARTMENT,
	NULL AS WORKPHONE,
	NULL AS HOMEPHONE,
	NULL AS MOBILE,
	NULL AS EMAIL,
	NULL AS QQ,
	NULL AS ADDRESS,
	NULL AS INDATE,
	NULL AS OUTDATE,
	'删除' AS STATE,
	(select message from system_config where code='MS') as ORGAN,
	'' REMARK,
	'' as OPERATOR,
	'' as NATURE,
	'' as APPNAME,
	'' as TYPE,
	'' as PUR_GROUP,
	'' as receive_group,
	null as RECDATE,
	PERSONNEL.MODITIME
from D_DATADEL PERSONNEL
WHERE PERSONNEL.TBNAME='personnel' AND PERSONNEL.STATE=1 AND PERSONNEL.MODITIME>='{0}'
UNION ALL
select
	PERSONNEL.CORPID,
	PERSONNEL.CODE,
	PERSONNEL.NAME,
	PERSONNEL.PASSWORD,
	PERSONNEL.SEX,
	PERSONNEL.ID_TYPE,
	PERSONNEL.ID_CARD,
	PERSONNEL.BIRTHDAY,
	PERSONNEL.FOLK,
	PERSONNEL.APPOINTMENT,
	PERSONNEL.DEPARTMENT,
	PERSONNEL.WORKPHONE,
	PERSONNEL.HOMEPHONE,
	PERSONNEL.MOBILE,
	PERSONNEL.EMAIL,
	PERSONNEL.QQ,
	PERSONNEL.ADDRESS,
	PERSONNEL.INDATE,
	PERSONNEL.OUTDATE,
	PERSONNEL.STATE,
	(select message from system_config where code='MS') as ORGAN,
	PERSONNEL.REMARK,
	PERSONNEL.OPERATOR,
	PERSONNEL.NATURE,
	PERSONNEL.APPNAME,
	PERSONNEL.TYPE,
	PERSONNEL.PUR_GROUP,
	ifnull(PERSONNEL.receive_group,'') as receive_group,
	PERSONNEL.RECDATE,
	PERSONNEL.MODITIME
from PERSONNEL
where PERSONNEL.moditime>='{0}' and PERSONNEL.type='用户'", lastdate);
					break;
				case "PROVIDER_PASS":
					ls_syntax = string.Format(@"select * from provider_pass where moditime>='{0}'", lastdate);
					break;
				case "SYS_DEVICE":
					// Device registry rows changed since the date, with an explicit column list.
					ls_syntax = string.Format(@"select CORPID,APPNAME,DEVID,DEVFACE,MARK,MODEL,IMEI,PHONE,MAC,IPADDRESS,UserId,UserName,state,remark,moditime,firstregist_time,lastlogin_time,losedate from sys_device where moditime>='{0}'", lastdate);
					break;
			}
			if (ls_syntax != string.Empty) Items = sc.GetSQLJSon(ls_syntax) as List<xdic>;
			return Items;
		}

		public override xdic GetPushApplicationDataTime(IForestConnection sc, xdic rs)
		{
			string ls_syntax = string.Empty;
			xdic rs1 = null;
			// Reads the stored push time for one organ and type from ms_updown, together with the
			// server's current time as text. Returns null when no row exists yet;
			// SetPushApplicationDataTime creates that row.
			ls_syntax = string.Format(@"select moditime as lastdate,date_format(now(),'%Y-%m-%d %H:%i:%s') as nowdate from ms_updown where type='PushApplicationData' and depart='{0}' and tbname='{1}' limit 1", SqlText(rs.GetString("organ")), SqlText(rs.GetString("type")));
			List<xdic> Items = sc.GetSQLJSon(ls_syntax) as List<xdic>;
			if (Items != null && Items.Count > 0) rs1 = Items[0];
			return rs1;
		}

		public override bool UpdataToServer(IForestConnection hc, object[] obj1)
		{
			// Stores every bill in obj1 into datachange_fath and datachange_chi in one transaction
			// for the whole array. For each bill it first deletes existing header and lines with
			// the same id, so resending a bill replaces it.
			string ls_syntax=string.Empty;
		    StringBuilder sb=new StringBuilder();
		    string ls_kd=string.Empty;
		    bool lb_ok=false;
		    foreach (xdic xdic1 in obj1)
		    {
				if(xdic1==null) continue;
				ls_kd=xdic1.GetString("id");
				// Null entries and bills without an id are skipped entirely.
				if(ls_kd==string.Empty)continue;
		    	ls_syntax = string.Format("delete from {0}.datachange_fath where id='{1}';delete from {0}.datachange_chi where id='{1}';",hc.Database,SqlText(ls_kd));
		    	sb.AppendLine(ls_syntax);
		    	// The header is written in "replace" mode with the listed columns; the lines below
		    	// use the default mode after the explicit delete.
		    	ls_syntax=ForestJson.to_sql(xdic1,hc.Database+".datachange_fath","replace","corpid,id,command,billid,organ,depart,export,import,client,parm,remark,operator,recdate","",";");
			    sb.AppendLine(ls_syntax);
				// Only lines with a code and an amount strictly between -9999999 and 9999999 are
				// kept. chi1 is a deferred query over the same row objects, so the date keys
				// removed in the loop below are already gone when to_sql enumerates it.
				var chi1=(xdic1["detail"] as object[]).Where(row=>(row as xdic).GetDecimal("amount")<9999999 && (row as xdic).GetDecimal("amount")>-9999999 && (row as xdic).GetString("code")!=string.Empty);
				// Selects the lines where either makedate or expiredate fails IsDateTime; only
				// those lines are cleaned below.
				var chi2=chi1.Where(row=> !(row as xdic).GetString("makedate").IsDateTime() || !(row as xdic).GetString("expiredate").IsDateTime());
				foreach (xdic item in chi2??new object[0])
				{
					if(item==null) continue;
					// A date that fails IsDateTime or has fewer than 10 characters, such as one
					// without zero padding, is removed from the line. to_sql then works with the
					// remaining keys.
					if(!item.GetString("makedate").IsDateTime() || item.GetString("makedate").Length<10) item?.Remove("makedate");
					if(!item.GetString("expiredate").IsDateTime() || item.GetString("expiredate").Length<10) item?.Remove("expiredate");
				}
				ls_syntax = ForestJson.to_sql(chi1,hc.Database+".datachange_chi","","id,line_no,code,barcode,amount,costprice,sale_price,makedate,expiredate","",";");
			    sb.AppendLine(ls_syntax);
			}
			// On failure, the batch is written to the temp folder under the last processed bill
			// id, and the connection's exception, or one built from its message, is thrown. On
			// success true is returned.
			lb_ok=hc.ExecuteSQLTransaction(sb.ToString());
		    if(!lb_ok)
		    {
                File.WriteAllText(AppInfo.ApplicationPath+"\\temp\\" + ls_kd  + ".sql", sb.ToString(),System.Text.Encoding.Default);
		    	throw hc.ex??new Exception(hc.ErrorMessage);
		    }
		    return lb_ok;
		}

		public override bool UpdataToServer(IForestConnection hc, string func, object[] obj1)
		{
		    // Handles only func "client_sell"; any other value returns true without doing
		    // anything. It switches hc.Database to "db" plus the corp id read from unpointx, so
		    // later statements on this connection use that database.
		    StringBuilder sb=new StringBuilder();
		    string ls_syntax=string.Empty;
		    string ls_corpid = string.Empty;
		    string ls_ms = string.Empty;
		    string ls_id = string.Empty;
		    string ls_funs = string.Empty;
		    string ls_organ = string.Empty;
			string ls_nian = string.Empty;
			string ls_pay=string.Empty;

		    ls_syntax ="select message from unpointx.system_config where code='CORPID'";
		    ls_corpid = hc.GetString(ls_syntax);
			if(ls_corpid==string.Empty) throw new ServerWarningException("获取系统配置失败!");
			hc.Database="db"+ ls_corpid;

			ls_syntax=string.Format("select message from {0}.system_config where code='MS' ",hc.Database);
			ls_organ=hc.GetString(ls_syntax);
			// The value from right(2) on the organ code is passed as the prefix argument when each
			// sale asks GetServerBillid for a new bill number.
			ls_nian=ls_organ.right(2);
		    if(func=="client_sell")
		    {
			    foreach (xdic row in obj1)
			    {
					if(row==null)continue;
					// The builder is cleared per sale, so each sale runs in its own transaction;
					// earlier sales stay committed if a later one fails.
					sb.Clear();
			        ls_id=hc.GetServerBillid(ls_corpid,"bill_072",ls_nian);
			        if(ls_id==string.Empty)	throw new ServerWarningException("获取票据号失败!");
			        
					foreach (xdic chi in row["salesitems"] as object[])
					{
						if(chi==null)continue;
						chi["corpid"]=ls_corpid;
						chi["id"]=ls_id;
						chi["costprice"]=0;
						chi["spec_costprice"]=0;
						// returngoods multiplies quantity and value, so amount 2 and sum 9.00 with
						// returngoods -1 become -2 and -9.00, and both unit prices come out 4.5. A
						// line with amount 0 throws DivideByZeroException in the price division.
						chi["amount"]=chi.GetDecimal("amount")*row.GetInt32("returngoods");
						chi["sum_sell"]=chi.GetDecimal("sum_sell")*row.GetInt32("returngoods");
						chi["client_price"]=Math.Round(chi.GetDecimal("sum_sell")/chi.GetDecimal("amount"),2);
						chi["batch_price"]=Math.Round(chi.GetDecimal("sum_sell")/chi.GetDecimal("amount"),2);
						chi["kd"]=base_function.GenerateGUID().ToLower();
						chi["tick"]=100;
						
						// A line whose quantity and value have opposite signs is written to a
						// timestamped file under logs as the whole sale's JSON. The line is still
						// saved.
						if(chi.GetDecimal("amount")>0 && chi.GetDecimal("sum_sell")<0 || chi.GetDecimal("amount")<0 && chi.GetDecimal("sum_sell")>0)File.WriteAllText(AppInfo.ApplicationPath + "\\logs\\errsave_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt", xjson.to_string(row));
					}

					ls_syntax=ForestJson.to_sql(row["salesitems"],hc.Database+".sell_chi","","corpid,id,code,barcode,amount,costprice,spec_costprice,price,client_price,batch_price,remark,kd,tick","",";");
					sb.AppendLine(ls_syntax);
					// Line cost is reset to 0 above and filled here from the commodity: RATE for
					// items whose nature starts with '联营', costprice otherwise. The nature is
					// copied as well.
					ls_syntax=string.Format(@"update {0}.sell_chi inner join {0}.commodity commodity on commodity.code={0}.sell_chi.code
						set {0}.sell_chi.costprice=(case when commodity.nature like '联营%' then commodity.rate else commodity.costprice end),{0}.sell_chi.nature=commodity.nature
						where {0}.sell_chi.id='{1}';",hc.Database,ls_id);
					sb.AppendLine(ls_syntax);
					
					row["corpid"]=ls_corpid;
					row["id"]=ls_id;
					row["busdate"]=row.GetDateTime("selldate").ToString("yyyy-MM-dd");
					// The external bill key is posid, the sale date as yyMMdd and the receipt
					// number, joined with commas. It is used just below to detect a sale that was
					// already stored.
					row["billid"]=row.GetString("posid")+","+row.GetDateTime("selldate").ToString("yyMMdd")+","+row.GetString("receipt");
					row["export"]="卖场";
					// Substring(0, 4) throws if the client code has fewer than 4 characters.
					row["import"]=row.GetString("client").Substring(0,4);
					row["vipno"]=row.GetString("card_face")==string.Empty?"":"会员卡:"+row.GetString("card_face");
					row["operator"]="SYSTEM";
					row["recdate"]=DateTime.Now;
					row["verifier"]="";
					row["bill_type"]="客户批发销售单";
					row["organ_code"]=ls_organ;
					ls_syntax="select 1 from "+hc.Database+".sell_fath where billid='"+SqlText(row.GetString("billid"))+"'";
		        	ls_pay=hc.GetString(ls_syntax);
		        	// An already stored sale is skipped. Its line SQL is discarded when the
		        	// builder is cleared for the next sale, or never run if it was the last sale,
		        	// and the bill number fetched for it is not used.
		        	if(ls_pay!=string.Empty)continue;
					
					ls_syntax=ForestJson.to_sql(row,hc.Database+".sell_fath","","corpid,id,busdate,billid,organ,export,import,client,posid,receid,operator,vipno,verifier,recdate,ver_date,bill_type,organ_code","",";");
					sb.AppendLine(ls_syntax);
	
					foreach (xdic chi in row["salestender"] as object[])
					{
						if(chi==null)continue;
						// Maps each tender name to a sell_fath amount column. Unknown tenders hit
						// continue, which moves on to the next tender. The '赊销' tender also
						// records its payment name in opayment.
						switch (chi.GetString("payment"))
						{
							case "现金":
								ls_funs="cash";
								break;
							case "支付宝":
								ls_funs="alipay";
								break;
							case "微支付":
								ls_funs="wxzf";
								break;
							case "代金券":
								ls_funs="ticket";
								break;
							case "支票":
								ls_funs="cheque";
								break;
							case "信用卡":
								ls_funs="credit";
								break;
							case "折扣券":
								ls_funs="rebate";
								break;
							case "提货卡":
								ls_funs="debit";
								break;
							case "赊销":
								ls_funs="sum_other";
								ls_syntax=string.Format("update {0}.sell_fath set opayment='{2}' where id='{1}';",hc.Database,ls_id,chi["payment"]);
		        				sb.AppendLine(ls_syntax);
								break;
							default:
								continue;
						}
						// Tenders add up per column, starting from 0 when the column is null, so
						// two cash tenders of 5 and 4 leave cash at 9.
						ls_syntax=string.Format("update {0}.sell_fath set {2}=ifnull({2},0) +{3} where id='{1}';",hc.Database,ls_id,ls_funs,chi.GetDecimal("sum_sell"));
						sb.AppendLine(ls_syntax);
					}							    		
					 
					if(!hc.ExecuteSQLTransaction(sb.ToString()))throw hc.ex??new Exception(hc.ErrorMessage);
					//核销
		    		ls_syntax=string.Format("call {0}.up_sell_verify('{1}','{2}','{3}')",hc.Database,ls_corpid,ls_id,"SYSTEM");
		    		if(!hc.ExecuteSQL(ls_syntax))throw hc.ex??new Exception(hc.ErrorMessage);
			    }
		    }
		    
		    return true;
		}


		public override bool UpCommodityToServer(IForestConnection hc, object obj)
		{
		    // Turns one incoming commodity request into a commodity_req_fath header and
		    // commodity_req_chi lines in the store's db<corp> database. It returns false only for
		    // a null request; failures throw.
		    string ls_syntax=string.Empty;
		    xdic rs=obj as xdic;
		    string ls_corpid = string.Empty;
		    string ls_ms = string.Empty;
		    string ls_id = string.Empty;
		    string ls_funs = string.Empty;
		    string ls_provider = string.Empty;
		    string ls_balance = string.Empty;
		    string ls_organ=string.Empty;
		    int is_stock=1;
		    
		    StringBuilder sb=new System.Text.StringBuilder();
		    if(rs==null)return false;
		    object[] detail=rs["detail"] as object[];

		    ls_syntax ="select message from unpointx.system_config where code='CORPID'";
		    ls_corpid = hc.GetString(ls_syntax);
			hc.Database="db"+ ls_corpid;

			ls_syntax=string.Format("select message from {0}.system_config where code='MS'",hc.Database);
			ls_organ=hc.GetString(ls_syntax);
			// The bill-number prefix is the organ code without its first two characters plus "DJ",
			// so organ 0101 gives 01DJ. Organ codes shorter than two characters make Substring
			// throw.
			ls_balance=ls_organ.Substring(2)+"DJ";
		    ls_id=hc.GetServerBillid(ls_corpid,"bill_001",ls_balance);
		    
		    // The caller's id is kept in the remark before being replaced by the new server bill
		    // number.
		    rs["remark"]=rs.GetString("id")+"自动生成!";
		    rs["id"]=ls_id;
			rs["bill_type"]="建档申请单";
			rs["organ_code"]=ls_organ;
		    ls_provider=rs.GetString("provider");
		    // A provider of fewer than three characters stops the save before any SQL runs.
		    if(ls_provider==string.Empty || ls_provider==null || ls_provider.Length<3) throw new Exception("保存失败:主表供应商不能为空！");
		    ls_syntax=string.Format("select jyfs from provider where code='{0}'",SqlText(ls_provider));
		    ls_balance=hc.GetString(ls_syntax);
		    // Only a provider whose jyfs is '经销' makes the lines stock items with nature '单品'. Any
		    // other value, including a provider that is not found, gives ifstock 0 and nature
		    // '联营号'.
		    if(ls_balance=="经销") is_stock=1; else is_stock=0;
			    
		    ls_syntax=ForestJson.to_sql(rs,hc.Database+".commodity_req_fath","","corpid,id,busdate,provider,organ,contractid,sort,billid,manager,operator,recdate,remark,acctype,jyfs,hea_date,type,bill_type,organ_code","",";");
		    sb.AppendLine(ls_syntax);
		    if(detail==null)
		    {
		    }else
		    {
			    foreach (xdic item in detail)
			    {
			        item["id"]=ls_id;
			        item["corpid"]=ls_corpid;
			        item["ifsale"]=1;
			        item["ifstock"]=is_stock;
			        item["nature"]=is_stock==1?"单品":"联营号";
			        item["state"]="正常";	
					item["costcheck"]="先进先出";
					item["tick"]=100;
					item["kd"]=base_function.GenerateGUID();
			    }
			    ls_syntax=ForestJson.to_sql(detail,hc.Database+".commodity_req_chi","","corpid,id,code,code_title,drugcode,main_barcode,name,prepntype,spec,sort,package,unit,pkgnum,conversion,costprice,price,memprice,minprice,batchprice,invoice,tradeprice,incometax,saletax,spectax,provider,producer,keepday,grade,nature,costcheck,operator,recdate,pricedate,state,balance,style,otherrate,spell,invaliddate,minsend,ifsale,ifstock,cxfs,moditime,loseprice,moditime_fd,rate,mark,factory,sendage,season,in_date,length,width,height,weight,test_market,comm_type,jjfs,sdate_type,sale_start,sale_end,remark,authorizedno,productcode,pack_code,pack_barcode,pack_price,doseage,storage,eating,plu,kd,tick","",";");
			    sb.AppendLine(ls_syntax);
		    }
		    
		    // The length check skips execution when nothing was built. The header statement is
		    // always present here, so in practice the transaction always runs.
		    if(sb.Length>10) if(!hc.ExecuteSQLTransaction(sb.ToString()))throw hc.ex??new Exception(hc.ErrorMessage??"保存失败");
		    
		    return true;
		}

		public override System.Collections.Generic.List<g.xdic> GetBillFromServer(IForestConnection hc, g.xdic rs)
		{
		    // Builds a bill list query from the bill_type in rs and narrows it with the other keys
		    // of rs. An unrecognised bill_type leaves both the query and the table empty.
		    String ls_syntax=string.Empty;
		    System.Collections.Generic.List<g.xdic> rs1=null;
		    string ls_where=string.Empty;
		    string bill_type2=string.Empty;
			string bill_type=string.Empty;
			string ls_table=string.Empty;
			bill_type=rs.GetString("bill_type");
			switch (bill_type)
			{
				case "未复核调拨单":
					// Verified transfer-type bills received by a department of the inherited organ
					// that have no treasurer yet and no active bill_treasurer row. This case jumps
					// past the key loop, so caller filters in rs are ignored.
					ls_syntax=string.Format(@"select 
						billdata_fath.id,
						billdata_fath.busdate,
						billdata_fath.export,
						billdata_fath.import,
						billdata_fath.operator,
						count(billdata_chi.kd) as nums,
						sum(billdata_chi.amount) as amount,
						sum(billdata_chi.amount * billdata_chi.costprice) as sum_cost,
						billdata_fath.remark
					from {0}.billdata_fath billdata_fath,{0}.billdata_chi billdata_chi
					where billdata_chi.id=billdata_fath.id
					group by
						billdata_fath.id,
						billdata_fath.busdate,
						billdata_fath.export,
						billdata_fath.import,
						billdata_fath.operator,
						billdata_fath.remark
					",hc.Database);
					ls_where=string.Format(@" and billdata_fath.bill_type in ('商品调拨单','商品配送单','商品退库单','商品移库单','批发配送单')   and ifnull(billdata_fath.verifier,'')<>'' 
						and exists(select 1 from {0}.sys_depart sys_depart where sys_depart.organ='{1}' and sys_depart.code=billdata_fath.import)
						and ifnull(billdata_fath.treasurer,'')=''
						and not exists(select 1 from {0}.bill_treasurer bill_treasurer where bill_treasurer.id=billdata_fath.id and bill_treasurer.bill_type=billdata_fath.bill_type and bill_treasurer.state=1)",hc.Database,organ);
					goto exit;

				case "成本调整单":
				case "销售成本调整单":
					ls_table="costadjust_fath";
					ls_syntax=string.Format(@"select
	costadjust_fath.corpid,
	costadjust_fath.id,
	costadjust_fath.startdate,
	costadjust_fath.enddate,
	costadjust_fath.provider,
	costadjust_fath.contractid,
	costadjust_fath.billid,
	costadjust_fath.sourceid,
	costadjust_fath.targetid,
	costadjust_fath.organ,
	costadjust_fath.export,
	costadjust_fath.import,
	costadjust_fath.busdate,
	costadjust_fath.manager,
	costadjust_fath.verifier,
	costadjust_fath.treasurer,
	costadjust_fath.head_tre,
	costadjust_fath.operator,
	costadjust_fath.recdate,
	costadjust_fath.remark,
	costadjust_fath.acctype,
	costadjust_fath.jyfs,
	costadjust_fath.acc,
	costadjust_fath.ver_date,
	costadjust_fath.tre_date,
	costadjust_fath.hea_date,
	costadjust_fath.sender,
	costadjust_fath.receiver,
	costadjust_fath.moreorgan,
	costadjust_fath.appid,
	costadjust_fath.organ_code,
	costadjust_fath.bill_type,
	costadjust_fath.moditime,
	sum(costadjust_chi.amount) as amount,
	sum(costadjust_chi.amount* (costadjust_chi.costprice -costadjust_chi.cost_new)) as sum_cost
from costadjust_fath,costadjust_chi
where costadjust_chi.id=costadjust_fath.id
group by
	costadjust_fath.corpid,
	costadjust_fath.id,
	costadjust_fath.startdate,
	costadjust_fath.enddate,
	costadjust_fath.provider,
	costadjust_fath.contractid,
	costadjust_fath.billid,
	costadjust_fath.sourceid,
	costadjust_fath.targetid,
	costadjust_fath.organ,
	costadjust_fath.export,
	costadjust_fath.import,
	costadjust_fath.busdate,
	costadjust_fath.manager,
	costadjust_fath.verifier,
	costadjust_fath.treasurer,
	costadjust_fath.head_tre,
	costadjust_fath.operator,
	costadjust_fath.recdate,
	costadjust_fath.remark,
	costadjust_fath.acctype,
	costadjust_fath.jyfs,
	costadjust_fath.acc,
	costadjust_fath.ver_date,
	costadjust_fath.tre_date,
	costadjust_fath.hea_date,
	costadjust_fath.sender,
	costadjust_fath.receiver,
	costadjust_fath.moreorgan,
	costadjust_fath.appid,
	costadjust_fath.organ_code,
	costadjust_fath.bill_type,
	costadjust_fath.moditime");
					break;

				case "商品订货单":
				case "商品验收单":
				case "商品退货单":
				case "商品调拨配送单":
					ls_table="billdata_fath";
					ls_syntax=string.Format(@"select
	billdata_fath.corpid,
	billdata_fath.id,
	billdata_fath.provider,
	billdata_fath.contractid,
	billdata_fath.billid,
	billdata_fath.sourceid,
	billdata_fath.targetid,
	billdata_fath.organ,
	billdata_fath.export,
	billdata_fath.import,
	billdata_fath.client,
	billdata_fath.sort,
	billdata_fath.busdate,
	billdata_fath.manager,
	billdata_fath.verifier,
	billdata_fath.treasurer,
	billdata_fath.head_tre,
	billdata_fath.operator,
	billdata_fath.recdate,
	billdata_fath.remark,
	billdata_fath.acctype,
	billdata_fath.jyfs,
	billdata_fath.acc,
	billdata_fath.sell_day,
	billdata_fath.ver_date,
	billdata_fath.tre_date,
	billdata_fath.hea_date,
	billdata_fath.sender,
	billdata_fath.receiver,
	billdata_fath.moreorgan,
	billdata_fath.appid,
	billdata_fath.lrc,
	billdata_fath.bill_type,
	billdata_fath.organ_code,
	billdata_fath.moditime,
	sum(billdata_chi.amount) as amount,
	sum(billdata_chi.amount*billdata_chi.costprice) as sum_cost,
	sum(billdata_chi.amount*billdata_chi.price) as sum_price
from billdata_fath,billdata_chi
where billdata_chi.id=billdata_fath.id
group by 
	billdata_fath.corpid,
	billdata_fath.id,
	billdata_fath.provider,
	billdata_fath.contractid,
	billdata_fath.billid,
	billdata_fath.sourceid,
	billdata_fath.targetid,
	billdata_fath.organ,
	billdata_fath.export,
	billdata_fath.import,
	billdata_fath.client,
	billdata_fath.sort,
	billdata_fath.busdate,
	billdata_fath.manager,
	billdata_fath.verifier,
	billdata_fath.treasurer,
	billdata_fath.head_tre,
	billdata_fath.operator,
	billdata_fath.recdate,
	billdata_fath.remark,
	billdata_fath.acctype,
	billdata_fath.jyfs,
	billdata_fath.acc,
	billdata_fath.sell_day,
	billdata_fath.ver_date,
	billdata_fath.tre_date,
	billdata_fath.hea_date,
	billdata_fath.sender,
	billdata_fath.receiver,
	billdata_fath.moreorgan,
	billdata_fath.appid,
	billdata_fath.lrc,
	billdata_fath.bill_type,
	billdata_fath.organ_code,
	billdata_fath.moditime");
					break;
				case "厂商结算单":
					ls_table="balance_fath";
					// Verified supplier settlements only; sum_pay is settled amount minus fees.
					ls_syntax=string.Format(@"select id,provider,organ_code,busdate,startdate,enddate,verifier,sell_cost,(sum_bala -sum_fee) as sum_pay from balance_fath where ifnull(verifier,'')<>''");
					break;
			}
			
			// Null or empty values are ignored, and keys other than those below have no effect.
			foreach (var se in rs)
			{
				if (se.Value == null) continue;
				if (se.Value.ToString() == string.Empty) continue;
				switch (se.Key.ToLower())
				{
					case "bill_type":
		                // The transfer pseudo-type and "成本调整单" expand to type sets with a verifier
		                // required. Any other value, including "销售成本调整单", is compared exactly on
		                // the header table.
		                if(bill_type=="商品调拨配送单")ls_where+=" and billdata_fath.bill_type in ('商品调拨单', '商品配送单', '商品退库单', '商品移库单', '批发配送单')  and ifnull(billdata_fath.verifier,'')<> ''";
		                else if (bill_type=="成本调整单")ls_where+=" and costadjust_fath.bill_type like '%成本调整单'  and ifnull(costadjust_fath.verifier,'')<> ''";
						else ls_where+=string.Format(" and {0}.bill_type='{2}' ",ls_table,se.Key,SqlText(se.Value.ToString()));
						break;
					case "provider":
					case "import":
					case "export":
						ls_where+=string.Format(" and {0}.{1} like '{2}%' ",ls_table,se.Key,SqlText(se.Value.ToString()));
						break;
					case "busdate1":
					case "recdate1":
						// The trailing 1 or 2 is cut from the key to get the column, so busdate1
						// filters busdate >= value. The 2 form filters below the next day, which
						// keeps every time on the end date.
						ls_where+=string.Format(" and {0}.{1}>='{2}' ",ls_table,se.Key.Substring(0,se.Key.Length-1),SqlText(se.Value.ToString()));
						break;
					case "busdate2":
					case "recdate2":
						ls_where+=string.Format(" and {0}.{1}<date_add('{2}', interval 1 day) ",ls_table,se.Key.Substring(0,se.Key.Length-1),SqlText(se.Value.ToString()));
						break;
				}
			}
exit:
		    if(ls_where!=string.Empty)ls_syntax=base_function.gf_add_where(ls_syntax,ls_where);
		    rs1=hc.GetSQLJSon(ls_syntax) as   List<xdic>;
		    
		    return rs1;
		}

		public override System.Collections.Generic.List<g.xdic> GetBillDetailFromServer(IForestConnection hc, g.xdic rs)
		{
		    System.Collections.Generic.List<g.xdic> rs1=null;
			string ls_syntax=string.Empty;
			string ls_where=string.Empty;
			string bill_type=string.Empty;
			string ls_id=string.Empty;
			
			// The bill id is escaped once and used by every branch below.
			ls_id=SqlText(rs.GetString("id"));
			bill_type=rs.GetString("bill_type");
			switch (bill_type)
			{
				case "销售成本调整单明细":
				case "库存成本调整单明细":
					// Cost adjustment lines with the value change per line: amount times (old cost
					// - new cost), so 10 units from 5.00 to 4.20 gives 8.00.
					ls_syntax=string.Format(@"select
							costadjust_chi.id,
							costadjust_chi.code,
							costadjust_chi.barcode,
							commodity.name,
							commodity.unit,
							commodity.spec,
							costadjust_chi.amount,
							costadjust_chi.costprice,
							costadjust_chi.cost_new,
							sum(costadjust_chi.amount*(costadjust_chi.costprice -costadjust_chi.cost_new)) as sum_cost
						from costadjust_chi,commodity
						where costadjust_chi.id='{0}' and commodity.code=costadjust_chi.code
						group by
							costadjust_chi.id,
							costadjust_chi.code,
							costadjust_chi.barcode,
							commodity.name,
							commodity.unit,
							commodity.spec,
							costadjust_chi.amount,
							costadjust_chi.costprice,
							costadjust_chi.cost_new",ls_id);
					break;
				case "厂商结算单明细":
					// Settlement lines, with amounts multiplied by each line's state value.
					ls_syntax=string.Format("select id,accountdate,voucher,resume,(sum_cost*state) as sum_cost,(reced_sum*state) as reced_sum from balance_chi where id='{0}'",ls_id);
					break;
				case "订货单明细":
				default:
					// Any other type, including the listed order-detail type, returns billdata
					// lines merged per code: quantities and values are summed, and the highest
					// cost and barcode are taken.
					ls_syntax=string.Format(@"select
							billdata_chi.id,
							billdata_chi.code,
							max(billdata_chi.barcode) as barcode,
							commodity.name,
							commodity.unit,
							commodity.spec,
							sum(billdata_chi.amount) as amount,
							max(billdata_chi.costprice) as costprice,
							sum(billdata_chi.amount*billdata_chi.costprice) as sum_cost,
							sum(billdata_chi.amount*billdata_chi.price) as sum_price
						from billdata_chi,commodity
						where billdata_chi.id='{0}' and commodity.code=billdata_chi.code
						group by
							billdata_chi.id,
							billdata_chi.code,
							commodity.name,
							commodity.unit,
							commodity.spec",ls_id);
					break;
			}
			rs1=hc.GetSQLJSon(ls_syntax) as   List<xdic>;
		    return rs1;
		}


		public override System.Collections.Generic.List<g.xdic> bill_treasurer(IForestConnection hc, g.xdic rs)
		{
		    string ls_syntax=string.Empty;
		    System.Collections.Generic.List<g.xdic> rs1=null;
		    string ls_corpid=string.Empty;
		    string ls_billid=string.Empty;
		    // Only transfer bills are supported; any other type throws. The result is always null,
		    // and success is signalled by not throwing.
		    switch (rs.GetString("bill_type"))
		    {
		    	case "商品调拨单":
					ls_syntax=string.Format("call {0}.up_movein_treasurer('{1}','{2}','{3}','{4}','treasurer');",hc.Database,corpid,SqlText(rs.GetString("id")),SqlText(rs.GetString("operator")),organ);
		    		break;
		    	default:
					throw new Exception("无法被支持的操作! ");
		    }
			if(!hc.ExecuteSQL(ls_syntax))throw hc.ex??new Exception(hc.ErrorMessage);

		    return rs1;
		}

		/// <summary>
		/// 更新交易控制服务器端的时间
		/// </summary>
		public override void SetPushApplicationDataTime(Jalmevik.Data.IForestConnection sc, string as_organ, string as_type, string as_lastdate)
		{
			string ls_syntax=string.Empty;
			// Creates the ms_updown row with a 2000-01-01 time if it is missing, then sets the
			// real time, both in one transaction. The insert selects from the system_config MS
			// row, so no row is created when that config row is absent.
			ls_syntax = string.Format(@"insert into ms_updown(type,depart,tbname,moditime)
				select 'PushApplicationData','{0}','{1}','2000-01-01' from system_config where code='MS'
					and not exists(select 1 from ms_updown where depart='{0}' and type='PushApplicationData' and tbname='{1}');",SqlText(as_organ),SqlText(as_type));
			ls_syntax += string.Format("update ms_updown set moditime='{2}' where type='PushApplicationData' and depart='{0}' and tbname='{1}';",SqlText(as_organ),SqlText(as_type),SqlText(as_lastdate) );
			if(!sc.ExecuteSQLTransaction(ls_syntax)) throw sqlca.ex;
		}
		/// <summary>
		/// 获取当前socket对应服务器配置信息
		/// </summary>
		public override g.xdic GetCurrentServerInfo(IForestConnection hc)
		{
		    string ls_syntax = string.Empty;
		    g.xdic rs = null;
		    // Loads this store's own organ row, found through the MS config code, and remembers
		    // its code in organ_code. Returns null if the row is missing.
		    ls_syntax = string.Format("select * from sys_organ where corpid='{0}' and code=(select message from system_config where code='MS')", corpid);
		    List<xdic> Items = hc.GetSQLJSon(ls_syntax) as List<xdic>;
		    if (Items == null || Items.Count <= 0) return null;
		    rs = Items[0];
		    organ_code = rs.GetString("code");
		    // AND binds tighter than OR, so the store's own row is listed whatever its state,
		    // while branches under it must be '正常'.
		    ls_syntax = string.Format("select * from sys_organ where code='{0}' or branch_id='{0}' and state='正常'",rs.GetString("code"));
		    Items = hc.GetSQLJSon(ls_syntax) as List<xdic>;
		    rs["ServerList"] = Items;
		    return rs;
		}

		public override g.xdic GetDataWindowChildData(IForestConnection hc,object obj1)
		{
			// Accepts a comma-separated string, a string array or null, where null means the six
			// default lists. Any other type leaves dws null and the loop throws
			// NullReferenceException.
			xdic rs1 = new xdic();
			string ls_syntax = string.Empty;
			string[] dws = null;
			if(obj1 is string){
				dws = (obj1 as string).Split(new char[] { ',' });
			}else if(obj1 is string[]){
				dws = obj1 as string[];
			}else if (obj1==null){
				dws=new string[] {"d_dddw_sys_organ","d_dddw_sys_depart","d_dddw_provider","d_dddw_comm_sort","d_dddw_depart","d_dddw_contract_balance"};			
			}
			foreach (var dw in dws)
		    {
		        // Names shorter than five characters and names without a case below produce no
		        // query and no key in the result.
		        if (dw.Length < 5) continue;
		        
		 		ls_syntax="";       
		        switch (dw)
		        {
		        	case "d_dddw_sys_organ":
		        		// For these lists the table name is the list name without its d_dddw_
		        		// prefix; display names are shown as "[code]name".
		        		ls_syntax = string.Format("select code,concat('[',code,']',name) as name from {0} where state='正常' order by code",dw.Replace("d_dddw_",""));
		        		break;
		            case "d_dddw_provider":
		                ls_syntax = string.Format("select code,concat('[',code,']',name) as name,jyfs,disc_type,disc_type as acctype from {0} where state='正常' order by code",dw.Replace("d_dddw_",""));
		                break;
		            case "d_dddw_comm_sort":
		                ls_syntax = string.Format("select code,concat('[',code,']',name) as name from {0} order by code",dw.Replace("d_dddw_",""));
		                break;
		 	       case "d_dddw_depart":
		            case "d_dddw_sys_depart":
		                // Both department lists read sys_depart whatever name was asked for; the
		                // Format argument is not referenced.
		                ls_syntax = string.Format("select code,concat('[',code,']',name) as name,organ,organ_code,nature from sys_depart where state='正常' order by organ,code",dw.Replace("d_dddw_",""));
		            	break;
		            case "d_dddw_contract_balance":
						// Contract choices with a label built from the provider's jyfs and the
						// contract's balance terms. For example, contract C01 with balance '帐期'
						// and 30 paytime days shows as "[C01]帐期30天". STATE becomes '禁用' when the
						// contract is disabled for the current MS organ, and the same expression
						// drives the descending sort within each provider.
						ls_syntax=@"SELECT 
		CONTRACT.id,
		CONTRACT.provider,   
		(case when provider.jyfs='联营' then concat('[',CONTRACT.id ,']' , provider.jyfs , '扣率：',rtrim(convert(ifnull(rate_ly,0),char)),'%')
			    when provider.jyfs='租赁' then concat('[',CONTRACT.id ,']' , provider.jyfs)
			else (case when contract.balance = '帐期' then  concat('[',CONTRACT.id ,']' , CONTRACT.balance , rtrim(convert(ifnull(paytime,0),char)),'天') 
						  when contract.balance='铺底' then concat('[',CONTRACT.id ,']' , CONTRACT.balance , rtrim(convert(ifnull(keep_money,0),char)))
						 else concat('[',CONTRACT.id ,']' , CONTRACT.balance)
				  end)
		end) as balance,
		CONTRACT.MARK,
		CONTRACT.zgcode,
		CONTRACT.opstyle,
		ifnull(contract.startdate,'2000-01-01')  as startdate,
		ifnull(contract.enddate,'2099-12-31') as enddate,
		CONTRACT.FKFS,
		CONTRACT.SHOP,
		provider.disc_type as acctype,
		(CASE WHEN EXISTS(select 1 from contract_organ,system_config where contract_organ.id=contract.id and system_config.code='MS' and contract_organ.organ=system_config.message and contract_organ.state='禁用') THEN '禁用' ELSE CONTRACT.STATE END) as STATE,
		CONTRACT.JSDD,
		CONTRACT.REMARK,
		ifnull(CONTRACT.BIGSORT,'') AS BIGSORT,
		CONTRACT.TAX,
		concat('税:',rtrim(convert(CONTRACT.TAX,char)),'%') AS TAX_NAME,
		'' as organ,
		provider.jyfs as jyfs,
		provider.disc_type as disc_type,
		contract.depart,
		(SELECT concat('[',RTRIM(CODE),']', NAME) FROM COMM_SORT WHERE CODE = CONTRACT.BIGSORT) AS SORTNAME,
		contract.baladay,   
         contract.checkstart,   
         contract.checkend,   
         contract.paystart,   
         contract.payend,
		 CONTRACT.id as code,
		 (case when provider.jyfs='联营' then concat('[',CONTRACT.id ,']' , provider.jyfs , '扣率：',rtrim(convert(ifnull(rate_ly,0),char)),'%')
			    when provider.jyfs='租赁' then concat('[',CONTRACT.id ,']' , provider.jyfs)
			else (case when contract.balance = '帐期' then  concat('[',CONTRACT.id ,']' , CONTRACT.balance , rtrim(convert(ifnull(paytime,0),char)),'天') 
						  when contract.balance='铺底' then concat('[',CONTRACT.id ,']' , CONTRACT.balance , rtrim(convert(ifnull(keep_money,0),char)))
						 else concat('[',CONTRACT.id ,']' , CONTRACT.balance)
				  end)
		end) as name
    FROM CONTRACT,provider
	WHERE 
		contract.provider=provider.code
		and CONTRACT.STATE not in ('作废','终止','失效')
	order by
		contract.provider asc,
		(CASE WHEN EXISTS(select 1 from contract_organ,system_config where contract_organ.id=contract.id and system_config.code='MS' and contract_organ.organ=system_config.message and contract_organ.state='禁用') THEN '禁用' ELSE CONTRACT.STATE END) desc";
		            	break;
		        }
		        try
		        {
		            // Query errors are swallowed per list, so one failing list leaves its key
		            // unset while the others still load.
		            if (ls_syntax.Length < 10) continue;
		            List<xdic> Items = hc.GetSQLJSon(ls_syntax) as List<xdic>;
		            rs1[dw] = Items;

		        }
		        catch{ }
		    }
		    return rs1;				
		}
		
		//第三方平台操作
		public override List<g.xdic> GetPlatformAPIJson(IForestConnection hc,g.xdic rs)
		{
		
			string a_window=string.Empty;
			string a_proc=string.Empty;
			string sql = string.Empty;
		   	List<xdic> tempItems = null;	   	
		   	string caller = string.Empty;
			string appname=string.Empty;
			string codes=string.Empty;
			string txtInput=string.Empty;

			
			// window is required and compared in lower case, as is appname. Commodity windows and,
			// for the fox, pangolin and cuckoo apps, bill windows are answered directly;
			// everything else runs a stored procedure.
			a_window=rs.GetString("window").ToLower();
			appname=rs.GetString("appname").ToLower();
			if (a_window == string.Empty) throw new ServerWarningException("请求参数不完整");

			a_proc=rs.GetString("proc");
			switch (a_window)
			{
				case "commodityinfo":
				case "w_commodity_grid":
					rs["reqData"]=new xdic("reqBarCode",rs.GetString("txtInput"));
					// A variant of CommoditySql that also shows the earliest current special cost
					// and promotion price for sys_config["organ"]. Its stock_amou placeholder is
					// filled in by GetCommodityList.
					rs["sql"] = string.Format(@"  SELECT 
		COMMODITY.CODE,   
		COMMODITY.NAME,   
		COMMODITY.SPEC,   
		COMMODITY.SORT as SORT,   
		COMMODITY.PACKAGE,   
		COMMODITY.UNIT,   
		COMMODITY.CONVERSION,   
		(case when COMMODITY.NATURE LIKE '联营%' THEN 0 ELSE COMMODITY.COSTPRICE END)as COSTPRICE,   
		COMMODITY.PRICE,
		COMMODITY.MINPRICE,
		COMMODITY.BATCHPRICE,
		COMMODITY.MAIN_BARCODE AS BARCODE,
		(CASE WHEN COMMODITY.NATURE like '联营%' THEN COMMODITY.RATE/100.0 
				when COMMODITY.PRICE>0  then (COMMODITY.PRICE - COMMODITY.COSTPRICE) / COMMODITY.PRICE 
				else 0 end ) AS mlv,   
		CASE WHEN COMMODITY.COSTPRICE > 0 THEN ( COMMODITY.PRICE / COMMODITY.COSTPRICE - 1 ) ELSE 0 END AS RASH_SJ,
		COMMODITY.MEMPRICE,   
		COMMODITY.INVOICE,   
		COMMODITY.TRADEPRICE,   
		COMMODITY.INCOMETAX,   
		COMMODITY.RATE,  
		COMMODITY.PROVIDER,
		COMMODITY.PRODUCER,   
		COMMODITY.KEEPDAY,   
		COMMODITY.GRADE,   
		COMMODITY.NATURE,   
		COMMODITY.COSTCHECK,   
		COMMODITY.OPERATOR,   
		COMMODITY.RECDATE,
		iFnull(COMMODITY.STYLE,0) as STYLE,
		COMMODITY.PRICE - COMMODITY.COSTPRICE as jxc_sj, 
		COMMODITY.MEMPRICE - COMMODITY.COSTPRICE as jxc_vip, 
		COMMODITY.PRICE - COMMODITY.MEMPRICE as sj_vip,
		COMMODITY.OTHERRATE, 
		COMMODITY.STATE,
		COMMODITY.CXFS,
		commodity.comm_type,
		commodity.mark,
		NULL AS sale_start,
		NULL AS sale_end,
		commodity.saletax,
		(select sum(cur_stock.amount) from cur_stock where 1<>1 and cur_stock.code=commodity.code) as stock_amou,
		(select concat(round(spec_costprice,3),',[',provider,'],',left(startdate,10),'--',left(enddate,10)) from specicost_info where enddate>=curdate() and code=commodity.code and organ='{0}' order by startdate limit 1) as spec_costprice,
		(select concat(spec_price,',',left(startdate,10),'--',left(enddate,10)) from pop_info where enddate>=curdate() and code=commodity.code and organ='{0}' order by startdate limit 1) as spec_price,
		0 as last_costprice,
		0 as sell_amou,
		0 as IsPLU,
		0 as stock_cost,
		'' as depart,
		commodity.jjfs,
        commodity.incometax as tax
    FROM COMMODITY 
    WHERE COMMODITY.state<>'删除'
order by commodity.code asc",sys_config["organ"]);
					// GetCommodityList returns the same dictionary; the matches are read back from
					// reqData.CommodityInfo, which holds one entry because reqData here is a
					// single xdic.
					rs = GetCommodityList(hc, rs);
					tempItems = xdic_ext.query(rs, "reqData.CommodityInfo") as  List<xdic>;
					goto exit;
				
				case "w_bill_order":
				case "w_bill_accept":
				case "w_bill_reced":
				case "w_bill_move":
				case "w_bill_costadjust":
				case "w_bill_balance":
					if(appname=="fox" || appname=="pangolin" || appname=="cuckoo")
					{
						tempItems = GetBillFromServer( hc , rs );
						goto exit;
					}
					break;
				case "w_bill_detail":
					if(appname=="fox" || appname=="pangolin" || appname=="cuckoo")
					{
						tempItems = GetBillDetailFromServer( hc , rs );
						goto exit;
					}
					break;
				default:
					break;
			}
			
			//自有接口
			if(a_proc == string.Empty){
				//获取请求的功能码
				sql=string.Format(@"select options from sys_module where appname='Fox' and application='{0}'",SqlText(a_window));
				// When no proc is given, the procedure name comes from the options of the Fox
				// module entry for this window; none found ends the request with a warning.
				a_proc = hc.GetString(sql);
				if (a_proc == string.Empty) throw new ServerWarningException("功能暂未定义!");
			}
			//根据条码缩放
			if (rs.ContainsKey("txtInput") && rs.GetString("txtInput").Length > 0) 
			{
				rs["reqData"] = new xdic("reqBarCode", rs.GetString("txtInput"));
				rs = GetCommodityList(hc, rs);
				tempItems=xdic_ext.query(rs, "reqData.CommodityInfo") as  List<xdic>;
				// Matched commodities are passed on as comma-separated codes in "code", for
				// example A1,B2, in place of the raw txtInput.
				codes=tempItems==null?string.Empty:string.Join(",",tempItems.Select(row => row.GetString("code")));
				rs.Remove("code");rs.Remove("txtInput");
				rs["code"]=codes;
				// When the search finds nothing, the null or empty list is returned and the
				// procedure is not called.
				if (tempItems == null || tempItems.Count <= 0) goto exit;
			}
			//获取数据对象															
			tempItems = hc.GetProcJson( a_proc , rs );
			// Any result other than IsCompleted 1 throws the connection's exception.
			if (hc.IsCompleted != 1) throw hc.ex;

			exit:
			return tempItems;
			
		}		


		public override object GetProviderApiJson(IForestConnection hc,g.xdic rs)
		{

			string a_window = string.Empty;
			string sql = string.Empty;
		   	object tempItems = null;	   	
		   	String caller = string.Empty;

			a_window=rs.GetString("window");            

			caller = a_window;
			// The result comes entirely from the connection's GetQueryResult for the whole request
			// dictionary.
			tempItems= hc.GetQueryResult( rs );
	        
			return tempItems;
		}

		public override List<g.xdic> GetProviderBillInfo(IForestConnection hc,g.xdic rs)
		{

			String a_window = string.Empty;
			string sql = string.Empty;
		   	List<xdic> Items = null;	   	
		   	String caller = string.Empty;	   	

			a_window=rs.GetString("window");   
			switch(a_window)
			{	
				// Only the "order" window is supported. It also stamps bill_type into the caller's
				// dictionary and returns the order's lines with commodity name, spec and unit.
				// Other windows return null.
				case "order":
			   		rs["bill_type"]="商品订货单";
			   		sql=string.Format(@"select billdata_chi.id,
						billdata_chi.code,
						billdata_chi.barcode,
						commodity.name,
						commodity.spec,
						commodity.unit,
						billdata_chi.amount,
						billdata_chi.costprice,
						billdata_chi.price
					from billdata_chi,commodity
					where billdata_chi.id='{0}' and commodity.code=billdata_chi.code",SqlText(rs.GetString("id")));
					break;
			}
			if (sql != string.Empty) Items = hc.GetSQLJSon(sql  ) as List<xdic>;
		    return Items;
		}

		public override xdic GetCommodityList(IForestConnection sc,xdic dic)
		{
		    // Resolves each reqBarCode in reqData into commodity rows. The text is tried in turn
		    // as an exact code, an exact barcode, a marked or prefixed search, a PLU, a barcode
		    // suffix, a scale barcode, a provider code and finally free text. The chosen filter is
		    // applied to the base SQL, and the rows are stored back on the request entry as
		    // CommodityInfo and barcode. ab_choose is set when there is more than one result. The
		    // same dictionary is returned.
		    string m=string.Empty;
			var rows = dic["reqData"];
		    object[] rows1=null;
		    string sql=string.Empty;
		    string sql_comm=string.Empty;
		    string where=string.Empty;
		    string code=string.Empty;
		    string organ1=string.Empty;
		    int num=0;
		    // The default cap of 1000 applies only to the free-text count. Prefix and provider
		    // searches raise it to 10000, and it is not reset between entries.
		    int limit =1000;
		    string p_barcode=string.Empty;
		    string condition=string.Empty;
		    IDataReader iDataReader = null;
			SQLDbConnection conn=sc as SQLDbConnection;
		    if (conn == null) throw new Exception("a");
		    
		    // reqData may be an array, a List of object or a single xdic. Any other value leaves
		    // rows1 null, and the loop throws.
		    if(rows is object[])rows1=rows as object[];
		    else if(rows is List<object>)rows1=(rows as List<object>).ToArray();
		    else if(rows is xdic)rows1=new object[] {rows};

		    sql_comm=dic["sql"] as string??CommoditySql;
		    // Department '卖场' becomes % so the "on sale here" ranking below matches every
		    // department. An empty department turns that ranking off.
		    organ1=dic.GetString("depart")=="卖场"?"%":SqlText(dic.GetString("depart"));
		    condition=dic.GetString("condition").ToLower();
		    if(string.IsNullOrEmpty(sql_comm)) throw new ServerWarningException("无效的请求参数sql!");
		    
			foreach (xdic cmdInfor in rows1)
			{
				p_barcode=string.Empty;
				// The search text is escaped before trimming; empty entries get no CommodityInfo.
				m=SqlText(cmdInfor.GetString("reqBarCode").Trim());               
			    if (m.Length <1) continue;
			   
			   	// Reset per entry because the barcode branches rewrite the BARCODE column in
			   	// sql_comm.
			   	sql_comm=dic["sql"] as string??CommoditySql;
			    
			   //按明细补充条件
			    sql=string.Format("select 1 from commodity where  code='{0}' and state<>'删除'",m);
		        if(conn.Exists(sql))
		        {
		        	where=string.Format(" and commodity.code='{0}' ",m);
		        }else{
			    	//商品扫描得到号码的方式
			    	sql=string.Format("select 1 from comm_barcode where barcode='{0}'",m);
			 		if(conn.Exists(sql))
			 		{
			 			p_barcode=m;
			 			// An exact barcode hit renames the base BARCODE column to barcode1 and
			 			// selects the scanned barcode as barcode, so every row shows what was
			 			// scanned.
			 			sql_comm=Regex.Replace(sql_comm,"AS BARCODE,","as barcode1,'"+p_barcode+"' as barcode,",RegexOptions.IgnoreCase);
						where =string.Format(" and exists(select 1 from comm_barcode where comm_barcode.barcode='{0}' and comm_barcode.code=commodity.code) ",m);
			 		}else if(m.Length>1 && ((m.StartsWith("!") ||m.EndsWith("!")) && m.gf_posdegree("!")==1 || m.StartsWith("code=") || m.StartsWith("商品编号=")  || m.StartsWith("spbh=")))
					{
						m=m.StartsWith("!")?m.Substring(1):m;
						m=m.EndsWith("!")?m.Substring(0,m.Length-1):m;
						m=m.ToLower().StartsWith("code=") || m.StartsWith("商品编号=") || m.StartsWith("spbh=") || m.StartsWith("spbm=")?m.Substring(5):m;
						where=string.Format(" and commodity.code like '{0}%' ",m);
						limit=10000;
					}else if(m.Length>1 && ((m.StartsWith("@") || m.EndsWith("@")) && m.gf_posdegree("@")==1 || m.StartsWith("barcode=") || m.StartsWith("商品条码="))  || m.StartsWith("sptm="))
					{
						m=m.StartsWith("@")?m.Substring(1):m;
						m=m.EndsWith("@")?m.Substring(0,m.Length-1):m;
						m=m.ToLower().StartsWith("barcode=")?m.Substring(8):m;
						m=m.StartsWith("商品条码=") || m.StartsWith("sptm=")?m.Substring(5):m;
						where=string.Format(" and exists(select 1 from comm_barcode where comm_barcode.barcode like '%{0}%' and comm_barcode.code=commodity.code) ",m);
						limit=10000;
					}else if(m.Length>1 && ((m.StartsWith("#") || m.EndsWith("#")) && m.gf_posdegree("#")==1 || m.StartsWith("provider=")) || m.StartsWith("供应商="))
					{
						m=m.StartsWith("#")?m.Substring(1):m;
						m=m.EndsWith("#")?m.Substring(0,m.Length-1):m;
						m=m.ToLower().StartsWith("provider=")?m.Substring(9):m;
						m=m.StartsWith("供应商=")?m.Substring(4):m;
						where=string.Format(" and (commodity.provider='{0}' or exists(select 1 from provider_price where provider_price.provider='{0}' and provider_price.code=commodity.code)) ",m);
						limit=10000;
					}else if(m.Length>1 && ((m.StartsWith("$") || m.EndsWith("$")) && m.gf_posdegree("$")==1 || m.StartsWith("sort=") || m.StartsWith("类别=")) || m.StartsWith("商品类别="))
					{
						m=m.StartsWith("$")?m.Substring(1):m;
						m=m.EndsWith("$")?m.Substring(0,m.Length-1):m;
						m=m.ToLower().StartsWith("sort=") || m.StartsWith("商品类别=")?m.Substring(5):m;
						m=m.StartsWith("类别=")?m.Substring(3):m;
						where=string.Format(" and commodity.sort like '{0}%' ",m.Replace("$",""));
						limit=10000;
					}else
					{
					// Numbers under six digits, a number wrapped in '^', or plu= text are tried as
					// scale PLUs first; a hit selects the lowest code with that PLU. A miss falls
					// through to the later tests.
					if((m.Length<6 && m.IsNumber() )|| ((m.StartsWith("^") || m.EndsWith("^")) && m.gf_posdegree("^")==1 && m.Replace("^","").IsNumber())  || m.ToLower().StartsWith("plu="))
					{
						m=m.ToLower().StartsWith("plu=") ?m.Substring(4) :m;
						
						//查找plu资料
						sql=string.Format("select min(code) from sh_tld where plu='{0}'",m.Replace("^",""));
						code=conn.GetString(sql);
						if(code!=string.Empty)
						{
							where=string.Format(" and commodity.code='{0}' ",code);
							goto subexit;
						}
						
					}
					if(m.Length>=6 && m.IsNumber())
					{
				
						//查找批条码
						sql=string.Format("select count(*) as num,min(code) as code,min(barcode) as barcode from comm_barcode where barcode like '%{0}'",m);
				        // Six or more digits are matched as the end of a barcode. One match
				        // selects that commodity and shows that barcode. Two to four matches list
				        // those commodities, each showing its own matching barcode. Five or more,
				        // or none, fall through.
				        using (iDataReader = conn.GetReader(sql))
				        {
						    if (iDataReader.Read()) 
						    {
						    	num=  iDataReader.GetInt32(0);
						    	code=iDataReader.IsDBNull(1)?string.Empty:iDataReader.GetString(1);
						    	p_barcode=iDataReader.IsDBNull(2)?string.Empty:iDataReader.GetString(2);
						    }
							if(num==1 && code!=string.Empty)
							{
					       		sql_comm=Regex.Replace(sql_comm,"AS BARCODE,","as barcode1,'"+p_barcode+"' as barcode,",RegexOptions.IgnoreCase);
								where=string.Format(" and commodity.code='{0}' ",code);
								goto subexit;
							}else if(num>0 && num<5)
							{
					       		sql_comm=Regex.Replace(sql_comm,"AS BARCODE,",string.Format("as barcode1,ifnull((select barcode from comm_barcode b1 where b1.barcode like '%{0}' and b1.code=commodity.code limit 1),commodity.main_barcode) as barcode,",m),RegexOptions.IgnoreCase);
								where=string.Format(" and commodity.code in (select code from comm_barcode where barcode like '%{0}') ",m);
								goto subexit;
							}
						}
					}
					//称重条码 plu：09876 123456 7  前7位为plu,中间5位为重量 最后一位为校验
                    //编码条码 plu:04589 000016 2  前2位为plu,中间6位为商品编码  最后一位为校验
					if(m.Length==13 && m.IsNumber() && m.IndexOf(".")<0 && !m.StartsWith("69") && !m.StartsWith("88") && m.StartsWith("2"))
					{
						        //查找plu资料
						        sql=string.Format("select min(code),count(*) from sh_tld where plu={0} or code like '_{1}_'",sys_config["hjtm_fs"]=="商品编号"?"999999":m.Substring(2,5),sys_config["hjtm_fs"]=="商品编号"?m.Substring(1,6):"aaaaaaaaaa");
				    			// Thirteen-digit numbers that start with 2 but not 20 of the
				    			// excluded 69 or 88 prefixes are read as in-store scale barcodes.
				    			// Under hjtm_fs '商品编号', characters 2 to 7 are matched inside the
				    			// code; otherwise characters 3 to 7 are the PLU, so 2112345006781
				    			// looks up PLU 12345. Only a single match is used, and the scanned
				    			// text is then stored on the outer dictionary.
				    			using (iDataReader = conn.GetReader(sql))
				   				{
						     		if (iDataReader.Read()) 
						     		{
						     			code=iDataReader.IsDBNull(0)?string.Empty:iDataReader.GetString(0);
						     			num=iDataReader.IsDBNull(1)?0:iDataReader.GetInt32(1);
						     			if(num==1)
						     			{
											where=string.Format(" and commodity.code='{0}' ",code);
											dic["barcode"]=m;
											goto subexit;
						     			}
						     		}
						        }
					}
					// A number of four or more digits that equals a provider code lists that
					// provider's commodities with the raised cap.
					if(m.Length>=4 && m.IsNumber())
					{
						   sql=string.Format("select 1 from provider where code='{0}'",m);
						   if(conn.Exists(sql))
						   {
						   		where=string.Format(" and (commodity.provider='{0}' or exists(select 1 from provider_price where provider_price.provider='{0}' and provider_price.code=commodity.code)) ",m);
								limit=10000;
								goto subexit;
						   }
					}
					
					//纯字符串时查找商品名称或商品分类
					sql=string.Format("select count(*) from commodity where (name like '%{0}%' or spec like '%{0}%' or spell like '%{0}%' or mark like '%{0}%' or main_barcode like '%{0}%') ",m);
					// Free text searches name, spec, spell, mark and main barcode. If more rows
					// match than the cap (for example 1500 against 1000), the entry is skipped and
					// gets no CommodityInfo.
					num=conn.GetInt32(sql);
		    		if(num>limit)
		    		{
		    			continue;
		    		}
					where=string.Format(" and (commodity.name like '%{0}%' or commodity.spec like '%{0}%' or commodity.spell like '%{0}%' or commodity.mark like '%{0}%' or commodity.main_barcode like '%{0}%') ",m);
					}
			    }
	subexit:
		    	
				if(where==string.Empty) continue;
        
			    // The caller's condition is appended only when it begins with " and ", and it is
			    // refused when it contains truncate, delete or update.
			    if(condition!=string.Empty && condition.ToLower().StartsWith(" and "))
			    {
			    	if(condition.IndexOf("truncate")>=0 || condition.IndexOf("delete")>=0 || condition.IndexOf("update")>=0)throw new Exception("系统配置错误!");
			    	where=where +" "+condition;			    
			    }
			    
                sql = sql_comm.gf_add_where( where );
                sql=sql.gf_add_where( " and commodity.state<>'删除'" );
                
		   		// Any existing ORDER BY is cut off, preferring the commodity-code one, and
		   		// replaced. The new order puts items on sale in the department first, then an
		   		// exact code, exact name, exact spell and name prefix, so a search for "milk"
		   		// ranks an item named exactly milk above milk tea.
		   		num=sql.ToLower().IndexOf("order by commodity.code");
		    	if(num>0) sql=sql.Substring(0,num);
		    	else
		    	{
		    		num=sql.ToLower().IndexOf("order by");
		    		if(num>0) sql=sql.Substring(0,num);
		    	}
		    	sql+=" order by ";
		    	if(organ1!=string.Empty)sql+=string.Format(" (case when exists(select 1 from sell_data where sell_data.code=commodity.code and sell_data.depart like '{0}' and sell_data.state not in ('撤柜','禁用') ) then 0 else 1 end), ", organ1);
		    	sql+=string.Format(@" (case when commodity.code='{0}' then 0 else 1 end),
											(case when commodity.name='{0}' then 0 else 1 end),
											(case when commodity.spell='{0}' then 0 else 1 end),
											(case when commodity.name like '{0}%' then 0 else 1 end)",m);
        
				where=string.Empty;
				// where is reused for the stock filter, built from this entry's organ and
				// department prefixes.
				if(cmdInfor.GetString("organ")!=string.Empty)where+=string.Format(" and cur_stock.organ like '{0}%' ",SqlText(cmdInfor.GetString("organ")));
				if(cmdInfor.GetString("depart")!=string.Empty)where+=string.Format(" and cur_stock.depart like '{0}%' ",cmdInfor.GetString("depart")=="卖场"?"%":SqlText(cmdInfor.GetString("depart")));
        		
        		// Turns the disabled stock subquery into a real one by replacing "where 1<>1 and"
        		// with "where 1=1", the filters and "and". If the base SQL lacks that exact text,
        		// nothing changes.
        		sql=Regex.Replace(sql,"from cur_stock where 1<>1 and","from cur_stock where 1=1 " + where + " and",RegexOptions.IgnoreCase);
			    var rs=conn.GetSQLJSon(sql) as   List<xdic>;
			    // With exactly one match, the code is copied onto the entry and extra info is
			    // requested; GetCommodityExtInfo returns null, so ExtInfo is not set. An empty but
			    // non-null result still stores an empty CommodityInfo.
			    if(rs?.Count>1)cmdInfor["ab_choose"]=1;
			    if(rs==null)continue;
			    if (rs.Count == 1) 
			    {
			    	cmdInfor["code"]=rs[0].GetString("code");
			        object[] tmpRs = GetCommodityExtInfo(new xdic("reqData", cmdInfor)) as object[];
			        if (tmpRs != null && tmpRs.Length > 0)
			        {
			            cmdInfor["ExtInfo"] = tmpRs;
			        }	
			    }
				// barcode is empty unless one of the barcode branches matched.
				cmdInfor["CommodityInfo"] = rs;
				cmdInfor["barcode"]=p_barcode;
					
			}
			return dic;
		}	
		
		public object GetCommodityExtInfo(xdic rq)
		{
			// Returns null for every request.
			return null;
		}

		public override void CheckDeviceInfo(string appname,string devid, int nums)
		{
		    string ls_syntax = string.Empty;
		    int idx = 0;
		    string devface = "aaaaaaaaaaaaaaaaaaaaa";
		    // devface is the part of devid before '@', so ABC@123 gives ABC. Without '@', or with
		    // '@' first, a fixed placeholder is used that no stored devface is expected to equal.
		    idx = devid.IndexOf("@");
		    if (idx > 0) devface = devid.Substring(0,idx);
		    // Devices of the app matching either the full id or the face are ordered with exact id
		    // matches first and then by latest login, and the query runs through hc. Only the
		    // first row's state is checked, and a missing device passes.
		    ls_syntax = string.Format("select appname,devid,devface,state from sys_device where appname='{0}' and (devid='{1}' or devface='{2}') order by (case when devid='{1}' then 0 else 9 end) asc,lastlogin_time desc ",SqlText(appname), SqlText(devid),SqlText(devface));
		    var rs = hc.GetSQLJSon(ls_syntax) as  List<xdic>;
		    
		    var row = rs != null ? rs.FirstOrDefault() : null;
		    // Any state other than '正常' on the chosen device raises a warning that the device is
		    // disabled.
		    if (row!=null && row.GetString("state") != "正常") throw new ServerWarningException("当前设备已被禁用!");
		}
	}
 }
