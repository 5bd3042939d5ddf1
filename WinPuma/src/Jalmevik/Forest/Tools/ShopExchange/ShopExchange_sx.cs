/*
 * Builds the SQL SELECT text that reads a source database's supplier, item, barcode, branch price,
 * promotion, stock, cashier and member tables and reshapes each into the column layout of a named
 * export target. The one override picks a query by the label in as_name, puts the escaped corp id
 * into '{0}' literals and returns the text for the caller to run. Besides reading the server
 * clock, it queries the connection only in the two special-price cases. Supplier numbers are
 * padded to six characters by the same expression in most queries, so codes written by different
 * exports match.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using Jalmevik.Forest;
using Jalmevik.Forest.Tools;
using Jalmevik.Data;
using Jalmevik.Forest.Tools.ShopExchange;


namespace Jalmevik.Forest.Tools.ShopExchange
{
	/// <summary>
	/// Supplies the source-specific queries behind the ShopExchange base by overriding its syntax
	/// method.
	/// </summary>
	public class ShopExchange_sx : ShopExchange
	{
		public ShopExchange_sx()
		{

		}

		/// <summary>
		/// Returns the SELECT for the export label in as_name. Labels with no case, and the two
		/// cases with an empty body, return string.Empty. Some cases take the organ column from
		/// organ_code instead of the corp id.
		/// </summary>
		public override string GetShopExchangeSyntax(IForestConnection sqlconn, string as_corpid, string as_name, ref string as_lastdate, ref string as_lastnd, ref string as_sqlpre)
		{
			string return_sql = string.Empty;
			string tmp = string.Empty;
			string db_datetime = string.Empty;
			string sql_pre = string.Empty;
			string table_name = string.Empty;
			sql_pre = "select getdate()";
			db_datetime = sqlconn.GetString(sql_pre);
			// Single quotes are doubled because the value is placed inside a quoted SQL literal,
			// so A'B becomes A''B; a null corp id becomes empty.
			as_corpid = (as_corpid ?? string.Empty).Replace("'", "''");

			// Each case maps one target label to one query; two labels can share a case, as with
			// SELL_DATA.
			switch (as_name)
			{
				case "供应商资料":
					// Only suppliers with flag 'S' whose number is not 'special' are exported.
					// CODE pads the number to six characters: a 4-byte number such as 1234 gets
					// prefix 1 and becomes 011234, a shorter one such as 12 gets prefix 2 and
					// becomes 000212, and 12345 becomes 012345. The rtrim around the whole string
					// strips char padding before right() counts.
					return_sql = string.Format(
@"SELECT
	'{0}' AS CORPID,
	right(rtrim('000000' + (case when datalength(rtrim(supcust_no))=4 then '1' when datalength(rtrim(supcust_no))<4 then '2' else '' end) + supcust_no),6)  as CODE,
	sup_name as NAME,
	'' as CORPORATION,
	'' as POSTCODE,
	sup_man as LINKMAN,
	sup_fax as FAX,
	sup_addr as ADDRESS,
	sup_tel as PHONE,
	mobile as HANDSET,
	sup_tax_no as BP,
	'' as EMAIL,
	sup_acct_back as BANK,
	sup_acct_no as ACCOUNT,
	null as TAXNUM,
	'' as ENT_TYPE,
	'' as ENT_NATURE,
	null as CREDIT,
	'SYSTEM' as OPERATOR,
	getdate() as RECDATE,
	'正常' as STATE,
	'A' as DISC_TYPE,
	null as NO,
	null as ORDER_TYPE,
	(case when sale_way='C' then '联营' when sale_way='D' then '租赁' else '经销' end) as JYFS,
	getdate() as MODITIME,
	null as MANAGER,
	'' as ORGAN_CODE,
	7 as SERVICE_DATE,
	'' AS SPELL,
	null as REMARK, 
	supcust_no AS UNIONCODE
FROM  t_bd_supcust_info PROVIDER
where supcust_no<>'special'
	and supcust_flag='S'"
						, as_corpid, as_lastdate);
						break;

				case "供应商合同":
					// One contract row per supplier: ID is 'ZDHT' plus the same six-character
					// code, so ID 'ZDHT011234' pairs with PROVIDER '011234'. BALANCE matches
					// OPSTYLE for sale_way C and D and differs only in the fallback label. Every
					// other column is a fixed default.
					return_sql = string.Format(
@"select
	null as ND,
	'{0}' as CORPID,
	'ZDHT' + right(rtrim('000000' + (case when datalength(rtrim(supcust_no))=4 then '1' when datalength(rtrim(supcust_no))<4 then '2' else '' end) + supcust_no),6) as ID,
	(case when sale_way='C' then '联营' when sale_way='D' then '租赁' else '经销' end) as OPSTYLE,
	0 as COST_FS,
	right(rtrim('000000' + (case when datalength(rtrim(supcust_no))=4 then '1' when datalength(rtrim(supcust_no))<4 then '2' else '' end) + supcust_no),6) as PROVIDER,
	(case when sale_way='C' then '联营' when sale_way='D' then '租赁' else '现金采购' end) as BALANCE,
	null as PAYTIME,
	1 as KEEP_TYPE,
	null as KEEP_MONEY,
	0 as RATE_LY,
	0 as BALATIME,
	1 as CHECKSTART,
	5 as CHECKEND,
	10 as PAYSTART,
	15 as PAYEND,
	null as BUSDATE,
	'2016-01-01' as STARTDATE,
	'2099-12-31' as ENDDATE,
	'' as SHOP,
	'' as DEPART,
	'' as ZGCODE,
	null as MARK,
	0 as PZS,
	null as BIGSORT,
	null as PRICETYPE,
	null as POSITION,
	null as AREA_USE,
	null as AREA_PUB,
	null as ZGZJ,
	null as ACC_FIRST,
	null as KEEP_SALE,
	null as KEEP_ML,
	null as JHDD,
	null as SELLER_JF,
	null as SELLER_YF,
	null as SKFS,
	null as FKFS,
	null as MANAGER_PROV,
	null as MANAGER1,
	null as MANAGER2,
	null as MANAGER3,
	null as MANAGER4,
	null as MANAGER5,
	'SYSTEM' as OPERATOR,
	'SYSTEM' as VERIFIER,
	GETDATE() AS RECDATE,
	'' AS REMARK,
	'正常' as STATE,
	getdate() as VER_DATE,
	null as BALADAY,
	null as ACCTYPE,
	17 as TAX,
	1 as XPRC,
	null as REGION,
	getdate() as MODITIME,
	1 as BARCODE_FEE,
	0 as BALANCE_FS,
	0 as IFDEDUCT_TAX,
	4 as DEDUCT_TAX,
	'总部' as JSDD,
	1 as DIV_JS,
	null as RATE_BD,
	null as ACCOUNT,
	null as BANK,
	null as BP,
	null as OTHERRATE
from t_bd_supcust_info contract
where supcust_no<>'special'
	and supcust_flag='S'", as_corpid, as_lastdate);
					break;

				case "商品资料":
					// Item master export. NATURE is a CASE whose order decides ties: an item whose
					// main supplier sells by way C or D is labelled first, then a component of a
					// combine_sta 6 item, then combine_sta 1 to 3, then 6, then weighed units.
					// INCOMETAX turns a fraction into a percent (0.13 gives 13); values of 1 or
					// more, or below 0, give 17, and null gives 17 through isnull. RATE gives 20
					// for 0.2, 0 outside 0..1, and stays null for null.
					return_sql = string.Format(
@"select
	'{0}' as CORPID,
	item_no as CODE,
	'' as MAIN_BARCODE,
	(case when exists(select 1 from t_bd_item_combsplit where t_bd_item_combsplit.comb_item_no=commodity.item_no and t_bd_item_combsplit.item_qty>1) then '[整件]' else '' end) + item_name as NAME,
	item_size as SPEC,
	item_clsno as SORT,
	'件' as PACKAGE,
	(case when unit_no in ('kg','千克','公斤') or num3=1 then 'kg' else unit_no end) as UNIT,
	(case when isnull(purchase_spec,0)<=0 then 1 else purchase_spec end) as CONVERSION,
	price as COSTPRICE,
	sale_price as PRICE,
	vip_price as MEMPRICE,
	sale_price as BATCHPRICE,
	'A' as INVOICE,
	0 as TRADEPRICE,
	isnull(case when purchase_tax>=1 or purchase_tax<0 then 0.17 else purchase_tax end * 100,17) as INCOMETAX,
	0 as SPECTAX,
	right(rtrim('000000' + (case when datalength(rtrim(main_supcust))=4 then '1' when datalength(rtrim(main_supcust))<4 then '2' else '' end) + main_supcust),6) as PROVIDER,
	'' as PRODUCER,
	(case when isnull(num2,0)<=0 then 1 else num2 end) as KEEPDAY, 
	'' as GRADE,
	(case when exists(select 1 from t_bd_supcust_info where t_bd_supcust_info.supcust_no=commodity.main_supcust and t_bd_supcust_info.sale_way in ('C','D'))  then '联营号'
		when exists(select 1 from t_bd_item_combsplit commodity_chi,t_bd_item_info c1 where commodity_chi.comb_item_no=c1.item_no and c1.combine_sta=6 and commodity_chi.item_no=commodity.item_no) then '生鲜成品'
		when combine_sta in (1,2,3) then '组装商品'
		when combine_sta=6 then '单品'
		when commodity.unit_no in ('kg','千克','公斤') or num3=1 then '散货'
		else '单品'  end) NATURE,
	'先进先出' as COSTCHECK,
	'SYSTEM' as OPERATOR,
	build_date as RECDATE,
	getdate() as PRICEDATE,
	(case when status=6 then '删除' when status=5 then '淘汰' else '正常' end) as STATE,
	'' as BALANCE,
	-- (case when status=2 then 9 when status=3 then 5 when status=4 then 9 else 0 end) as STYLE,
	0 as STYLE,
	0 as OTHERRATE,
	'' as SPELL,
	null as INVALIDDATE,
	null as MINSEND,
	0 as IFPACK,
	1 as IFSALE,
	1 as IFSTOCK,
	0 as IFSPLIT,
	0 as CXFS,
	getdate() as MODITIME,
	null as LOSEPRICE, 
	null as MODITIME_FD,
	(case when sup_ly_rate >1 or sup_ly_rate < 0 then 0 else sup_ly_rate * 100 end) as RATE,
	item_no as MARK,
	null as FACTORY,
	null as SENDAGE,
	null as SEASON,
	null as IN_DATE,
	null as TEST_MARKET,
	null as COMM_TYPE,
	(case when unit_no in ('kg','千克','公斤') or num3=1 then 0 else 1 end) as JJFS
from t_bd_item_info commodity
", as_corpid, as_lastdate);
					break;

				case "商品资料(称心管家)":
					// Same layout as the plain item export, with these changes: UNIT and JJFS use
					// the unit name only and ignore num3, KEEPDAY is valid_days with no default,
					// STATE marks only status 6 as deleted, and RATE is 0. NATURE still tests num3
					// for weighed goods.
					return_sql = string.Format(
@"select
	'{0}' as CORPID,
	item_no as CODE,
	'' as MAIN_BARCODE,
	(case when exists(select 1 from t_bd_item_combsplit where t_bd_item_combsplit.comb_item_no=commodity.item_no and t_bd_item_combsplit.item_qty>1) then '[整件]' else '' end) + item_name as NAME,
	item_size as SPEC,
	item_clsno as SORT,
	'件' as PACKAGE,
	(case when unit_no in ('kg','千克','公斤') then 'kg' else unit_no end) as UNIT,
	(case when isnull(purchase_spec,0)<=0 then 1 else purchase_spec end) as CONVERSION,
	price as COSTPRICE,
	sale_price as PRICE,
	vip_price as MEMPRICE,
	sale_price as BATCHPRICE,
	'A' as INVOICE,
	0 as TRADEPRICE,
	isnull(case when purchase_tax>=1 or purchase_tax<0 then 0.17 else purchase_tax end * 100,17) as INCOMETAX,
	0 as SPECTAX,
	right(rtrim('000000' + (case when datalength(rtrim(main_supcust))=4 then '1' when datalength(rtrim(main_supcust))<4 then '2' else '' end) + main_supcust),6) as PROVIDER,
	'' as PRODUCER,
	valid_days as KEEPDAY, 
	'' as GRADE,
	(case when exists(select 1 from t_bd_supcust_info where t_bd_supcust_info.supcust_no=commodity.main_supcust and t_bd_supcust_info.sale_way in ('C','D'))  then '联营号'
		when exists(select 1 from t_bd_item_combsplit commodity_chi,t_bd_item_info c1 where commodity_chi.comb_item_no=c1.item_no and c1.combine_sta=6 and commodity_chi.item_no=commodity.item_no) then '生鲜成品'
		when combine_sta in (1,2,3) then '组装商品'
		when combine_sta=6 then '单品'
		when commodity.unit_no in ('kg','千克','公斤') or num3=1 then '散货'
		else '单品'  end) NATURE,
	'先进先出' as COSTCHECK,
	'SYSTEM' as OPERATOR,
	build_date as RECDATE,
	getdate() as PRICEDATE,
	(case when status=6 then '删除' else '正常' end) as STATE,
	'' as BALANCE,
	-- (case when status=2 then 9 when status=3 then 5 when status=4 then 9 else 0 end) as STYLE,
	0 as STYLE,
	0 as OTHERRATE,
	'' as SPELL,
	null as INVALIDDATE,
	null as MINSEND,
	0 as IFPACK,
	1 as IFSALE,
	1 as IFSTOCK,
	0 as IFSPLIT,
	0 as CXFS,
	getdate() as MODITIME,
	null as LOSEPRICE, 
	null as MODITIME_FD,
	0 as RATE,
	item_no as MARK,
	null as FACTORY,
	null as SENDAGE,
	null as SEASON,
	null as IN_DATE,
	null as TEST_MARKET,
	null as COMM_TYPE,
	(case when unit_no in ('kg','千克','公斤') then 0 else 1 end) as JJFS
from t_bd_item_info commodity
", as_corpid, as_lastdate);
					break;

				case "整件组合商品":
					// One row per combination link, leaving out self-links and empty item numbers.
					// When the comb_item_no row has combine_sta 6, item_no becomes id and
					// comb_item_no becomes code; otherwise they swap. oldid and oldcode repeat id
					// and code.
					return_sql = string.Format(
@"select 
	'{0}' as corpid,
	(case when exists(select 1 from t_bd_item_info commodity where commodity.item_no=commodity_chi.comb_item_no and commodity.combine_sta=6) then commodity_chi.item_no else commodity_chi.comb_item_no end) as id,
	(case when exists(select 1 from t_bd_item_info commodity where commodity.item_no=commodity_chi.comb_item_no and commodity.combine_sta=6) then commodity_chi.comb_item_no else commodity_chi.item_no end) as code,
	item_qty as amount,
	(case when exists(select 1 from t_bd_item_info commodity where commodity.item_no=commodity_chi.comb_item_no and commodity.combine_sta=6) then commodity_chi.item_no else commodity_chi.comb_item_no end) as oldid,
	(case when exists(select 1 from t_bd_item_info commodity where commodity.item_no=commodity_chi.comb_item_no and commodity.combine_sta=6) then commodity_chi.comb_item_no else commodity_chi.item_no end) as oldcode
from
t_bd_item_combsplit commodity_chi
where
	comb_item_no<>item_no
	and item_no<>''", as_corpid, as_lastdate);
					break;

				case "整件组合商品(商锐)":
					// Same text as the previous combination export except for trailing whitespace,
					// so both labels give the same rows.
					return_sql = string.Format(
@"select 
	'{0}' as corpid,
	(case when exists(select 1 from t_bd_item_info commodity where commodity.item_no=commodity_chi.comb_item_no and commodity.combine_sta=6) then commodity_chi.item_no else commodity_chi.comb_item_no end) as id,
	(case when exists(select 1 from t_bd_item_info commodity where commodity.item_no=commodity_chi.comb_item_no and commodity.combine_sta=6) then commodity_chi.comb_item_no else commodity_chi.item_no end) as code,
	item_qty as amount,
	(case when exists(select 1 from t_bd_item_info commodity where commodity.item_no=commodity_chi.comb_item_no and commodity.combine_sta=6) then commodity_chi.item_no else commodity_chi.comb_item_no end) as oldid,
	(case when exists(select 1 from t_bd_item_info commodity where commodity.item_no=commodity_chi.comb_item_no and commodity.combine_sta=6) then commodity_chi.comb_item_no else commodity_chi.item_no end) as oldcode
from
t_bd_item_combsplit commodity_chi
where
	comb_item_no<>item_no
	and item_no<>''	
", as_corpid, as_lastdate);
					break;

				case "商品条码":
					// Three unioned sources. Each item number counts as its own barcode. Each
					// item_subno that is not also an item number maps once, to the smallest
					// item_no that carries it, through GROUP BY and min. Rows from the barcode
					// table are added as they are. UNION ALL keeps duplicates across the parts.
					return_sql = string.Format(
@"select '{0}' as corpid, item_no as barcode,item_no as code,item_no as remark from t_bd_item_info comm_barcode
union all
select '{0}' as corpid, item_subno as barcode,min(item_no) as code,min(item_no) as remark from t_bd_item_info comm_barcode
where item_subno not in (select item_no from t_bd_item_info)
	group by item_subno
union all
select 
	'{0}' as corpid,item_barcode as barcode,item_no as code,item_no as remark from t_bd_item_barcode comm_barcode
", as_corpid, as_lastdate);
					break;

				case "SELL_DATA":
				case "商品部门":
					// Branch price rows. branch_no is left-padded to four characters, so '1'
					// becomes '0001', and KD joins organ, depart and trimmed item as
					// '0001,0001,ITEM'.
					return_sql = string.Format(
@"select
	'{0}' as CORPID,
	right('00000' + rtrim(sell_data.branch_no),4) as ORGAN,
	right('00000' + rtrim(sell_data.branch_no),4) as DEPART,
	sell_data.item_no as CODE,
	null as ACCDATE,
	null as COSTPRICE,
	sell_data.sale_price as price,
	sell_data.vip_price as MEMPRICE,
	null as BATCHPRICE,
	0 as EMPHASES,
	null as MODIPRICE,
	0 as ORDERSITE,
	0 as ORDERTYPE,
	0 as STYLE,
	null as SALE_START,
	null as SALE_END,
	null as SALE_AMOUNT,
	null as SUM_PRICE,
	null as AVE_SALE,
	null as SAFEDAY,
	null as PERIOD,
	null as LEADTIME,
	null as COEFFICIENT,
	null as MIN_STOCK,
	null as MAX_STOCK,
	getdate() as MODITIME,
	null as MODITIME_FD,
	null as SALE_PROFIT,
	null as ENTERDATE,
	'' as PROVIDER,
	null as STOCK_START,
	null as STOCK_END,
	''  as NATURE,
	null as MAST_STOCK,
	null as SALEADD,
	'正常' as STATE,
	'SYSTEM' as OPERATOR,
	right('00000' + rtrim(sell_data.branch_no),4) + ',' + right('00000' + rtrim(sell_data.branch_no),4) + ',' + rtrim(sell_data.item_no) as kd
from t_pc_branch_price sell_data"
						, as_corpid, as_lastdate);
						break;

				case "PROVIDER_PRICE":
				case "产品目录":
					// Supplier item cost rows. costprice takes top_price, else last_price, else 0,
					// and gives 0 above 999999. The WHERE repeats that expression with >= 0, so
					// negative costs are left out. id reuses the 'ZDHT' plus six-character
					// contract code from the supplier contract export, so each price row points at
					// that supplier's contract.
					return_sql = string.Format(
@"select 
	'{0}' as corpid,
	'ZDHT' + right(rtrim('000000' + (case when datalength(rtrim(provider_price.supcust_no))=4 then '1' when datalength(rtrim(provider_price.supcust_no))<4 then '2' else '' end) + provider_price.supcust_no),6) as id,
	'' as organ,
	right(rtrim('000000' + (case when datalength(rtrim(provider_price.supcust_no))=4 then '1' when datalength(rtrim(provider_price.supcust_no))<4 then '2' else '' end) + provider_price.supcust_no),6) as provider,
	provider_price.item_no as code,
	(case when isnull(isnull(provider_price.top_price,provider_price.last_price),0)>999999 then 0 else isnull(isnull(provider_price.top_price,provider_price.last_price),0) end) as costprice,
	0 as rate,
	rtrim(provider_price.supcust_no)+','+rtrim(provider_price.item_no) as kd  
from t_bd_supcust_item provider_price
where (case when isnull(isnull(provider_price.top_price,provider_price.last_price),0)>999999 then 0 else isnull(isnull(provider_price.top_price,provider_price.last_price),0) end)>=0", as_corpid, as_lastdate);
					break;

				case "PLU资料":
					// Scale PLU rows come only from item numbers that are 5 bytes after rtrim,
					// contain no ASCII letters, no dot and no g, and have num3 of 1 or 2. These
					// filters matter because convert(int,item_no) fails the whole query on any row
					// it cannot parse. jjfs is 0 for weight units or num3 1, otherwise 1.
					return_sql = string.Format(
@"select 
	convert(int,item_no) as plu,
	'{0}' as corpid,
	item_no as code,
	0 as zh,
	0 as pz,
	0 as cfwb,
	0 as taxno,
	num2 as bzq,
	0 as tjq,
	0 as gdzl,
	(case when unit_no in ('kg','千克','公斤','1000g','1000克') or num3=1 then 0 else 1 end) as jjfs,
	0 as gjbz,
	0 as dzbz,
	item_no as remark
	from t_bd_item_info sh_tld
	where datalength(rtrim(item_no))=5 
		-- and item_no not like '%[^0-9]%'
		and item_no not like '%[A-Z]%'
		and item_no not like '%[a-z]%'
		and num3 in (1,2)
		and item_no not like '%.%' and item_no not like '%g%'"
						, as_corpid, as_lastdate);
						break;

				case "商品类别":
					// Item categories with a fixed sale tax of 17 and zeroed discount fields.
					return_sql = string.Format(
@"select '{0}' as CORPID,item_clsno as CODE,item_clsname as NAME,17 as SALE_TAX,'' as REMARK,0 as JDL_DK,0 as JDL_SJ,0 as JKV_HYJ,null as DISCOUNT from t_bd_item_cls comm_sort"
						, as_corpid, as_lastdate);
						break;

				case "商品特价":
					// Special prices with special_type '0' whose end_date is later than this
					// moment one day ago. Times are fixed to the whole day. The trailing blank
					// lines let the optional union below be appended straight after the FROM
					// clause.
					return_sql = string.Format(
@"select
	'{0}' as CORPID, 
	other3 as BILLID, 
	'' as VIP_TYPE, 
	'' as DEPART, 
	item_no as CODE, 
	spe_price as SPEC_PRICE, 
	null as AGIO, 
	start_date AS STARTDATE, 
	'00:00' AS STARTTIME, 
	end_date as ENDDATE, 
	'23:59' as ENDTIME, 
	0 as MINAMOU_BUY, 
	0 as MAXAMOU_BUY, 
	0 as AMOUNT, 
	0 as LOW_AGIO, 
	0 as SUM_SELL, 
	'商品特价促销' as BILL_TYPE, 
	rtrim(other3) + rtrim(item_no) as KD,
	item_no as remark
from t_rm_spec_price pop_info where end_date>dateadd(day,-1,getdate()) and special_type='0'

"
						, as_corpid, as_lastdate);

					// Probes sysobjects for the plan-flow table; its rows are added only when the
					// result differs from string.Empty.
					sql_pre = "select name from sysobjects where name='t_pub_plan_flow'";
					table_name = sqlconn.GetString(sql_pre);
					if (table_name != string.Empty)
					{
						// Plan promotions. The end date is the plan master's stop_date when set,
						// else the line's own end_date, and rows whose resulting date is older
						// than one day are dropped. The LEFT JOIN keeps lines that have no master
						// row. KD separates plan and item with a comma.
						sql_pre = string.Format(
@"union all
select
	'{0}' as CORPID, 
	pop_info.plan_no as BILLID, 
	'' as VIP_TYPE, 
	'' as DEPART, 
	pop_info.item_no as CODE, 
	pop_info.price as SPEC_PRICE, 
	null as AGIO, 
	pop_info.begin_date AS STARTDATE, 
	'00:00' AS STARTTIME, 
	isnull(t_pub_plan_master.stop_date,pop_info.end_date) as ENDDATE, 
	'23:59' as ENDTIME, 
	0 as MINAMOU_BUY, 
	0 as MAXAMOU_BUY, 
	0 as AMOUNT, 
	0 as LOW_AGIO, 
	0 as SUM_SELL, 
	'商品特价促销' as BILL_TYPE, 
	rtrim(pop_info.plan_no) + ',' + rtrim(pop_info.item_no) as KD,
	item_no as remark
from t_pub_plan_flow pop_info left join t_pub_plan_master on t_pub_plan_master.plan_no = pop_info.plan_no 
where pop_info.end_date>dateadd(day,-1,getdate()) 
	and pop_info.item_no is not null
	and pop_info.item_no<>''
	and isnull(t_pub_plan_master.stop_date,pop_info.end_date)>=dateadd(day,-1,getdate()) 
"
						, as_corpid, as_lastdate);
						return_sql += sql_pre;
					}
						break;

				case "商品特价(称心管理)":
						// No query is built for this label, so the method returns string.Empty.
						break;

				case "商品特供价":
					// Supplier special cost prices: only spec-price rows whose other3 starts with
					// 'PF' and that end later than one day ago. Branch is padded to four
					// characters, and no corp id column is produced.
					return_sql = string.Format(
@"select
right('00000' + rtrim(branch_no),4) as ORGAN_CODE,
right('00000' + rtrim(branch_no),4) as ORGAN,
'' as DEPART,
other3 as BILLID,
'' as CONTRACTID,
'' as PROVIDER,
item_no as CODE,
old_price as COSTPRICE,
spe_price as SPEC_COSTPRICE,
0 as PRICE,
0 as MEMPRICE,
0 as SPEC_PRICE,
start_date as STARTDATE,
end_date as ENDDATE,
GETDATE() as VER_DATE,
0 as TYPE,
0 as MAX_ACCEPT,
'' as BILL_TYPE,
'' as REMARK,
rtrim(other3)+ ',' + RTRIM(item_no) as KD
from t_rm_spec_price specicost_info
where end_date>dateadd(day,-1,getdate())
	and other3 like 'PF%'", as_corpid, as_lastdate);
					break;

				case "商品特供价(称心管理)":
						// No query is built for this label, so string.Empty is returned.
						break;

				case "商品库存":
					// Branch stock joined to the item master, skipping zero quantities. PRIORITY
					// is -10 for negative stock and 10 otherwise. BARCODE is blanked when the item
					// number is over 16 bytes. contractid uses a five-character pad behind
					// 'ZDHT5', so supplier 1234 gives 'ZDHT511234'. KD is branch, item and
					// 'SYSTEM' joined by commas.
					return_sql = string.Format(
@"select
	'{0}' as CORPID,
	cur_stock.branch_no as organ,
	cur_stock.branch_no as DEPART,
	cur_stock.item_no as CODE,
	cur_stock.item_no as ACCEPTID,
	cur_stock.stock_qty as  AMOUNT,
	round(cur_stock.stock_qty * (case when isnull(cur_stock.last_inprice,0)<=0 or 1=1 then cur_stock.avg_cost else cur_stock.last_inprice end),2) as SUM_COST,
	ROUND(cur_stock.stock_qty * t_bd_item_info.sale_price,2) AS SUM_PRICE,
	null as VALIDATE,
	null as BUSDATE,
	right(rtrim('000000' + (case when datalength(rtrim(t_bd_item_info.main_supcust))=4 then '1' when datalength(rtrim(t_bd_item_info.main_supcust))<4 then '2' else '' end) + t_bd_item_info.main_supcust),6) as PROVIDER,
	(case when cur_stock.stock_qty < 0 then -10 else 10 end) as PRIORITY,
	(case when datalength(rtrim(cur_stock.item_no))>16 then '' else cur_stock.item_no end) as BARCODE,
	'A' as ACCTYPE,
	'经销' AS JYFS,
	17 as TAX,
	0 as COST_STATU,
	'ZDHT' + '5' + right(rtrim('00000' + (case when datalength(rtrim(t_bd_item_info.main_supcust))=4 then '1' when datalength(rtrim(t_bd_item_info.main_supcust))<4 then '2' else '' end) + t_bd_item_info.main_supcust),5) as contractid,
	rtrim(cur_stock.branch_no) + ',' + rtrim(cur_stock.item_no) + ',SYSTEM' as KD
from t_im_branch_stock cur_stock,t_bd_item_info
where cur_stock.item_no=t_bd_item_info.item_no
	and cur_stock.stock_qty<>0", as_corpid, as_lastdate);
					break;

				case "收银员列表":
					// Cashier list with an empty password and a fixed normal state.
					return_sql = string.Format(
@"select
'{0}' as corpid,
cashier_id as code,
cashier_name as name,
'' as password,
'正常' as state
from t_rm_cashier PERSONNEL", as_corpid, as_lastdate);
					break;

				case "会员类型":
					return_sql = string.Format(
@"select '01' as type,'会员卡' as name,'' as nature,0 as disc,'' as notes,getdate() as moditime from sysobjects vip_type where name='sysobjects'", as_corpid, as_lastdate);
					// Member types, one row per t_rm_vip_type entry, with zero discount and the
					// current time as moditime.
					return_sql = string.Format(
@"select type_id as type,type_name as name,'' as nature,0 as disc,'' as notes,getdate() as moditime from t_rm_vip_type vip_type", as_corpid, as_lastdate);
					break;

				case "会员帐户":
					// Member accounts: each card is its own main card, and type, state and point
					// flags take fixed values.
					return_sql = string.Format(
@"select
	vip_books.card_id as ID,
	isnull(vip_books.card_id,'') as MAIN_CARD,
	'01' as CARD_TYPE,
	'Y' as CARD_STAT,
	'01' as vip_type,
	'正常' as state,
	'Y' as INTEGRAL_STATE,
	null as INTEGRAL_ALL,
	null as LOSEDATE,
	null as ORGAN,
	'' as REMARK,
	getdate() as moditime
from t_rm_vip_info vip_books", as_corpid, as_lastdate);
					break;

				case "储值卡余额":
					// Two balance rows per card. For a type with saving_flag 1, the '00' cash row
					// is the total of top-ups minus the total of card payments with card_type '2':
					// top-ups of 500 and 200 with payments of 150 give 550. Other types give 0. A
					// '01' row with zero money follows for each card. The first part also skips
					// empty card ids, and organ comes from organ_code.
					return_sql = string.Format(
@"select
							vip_bags.card_id as book_id,
							'00' as nature,
							'现金' as nature_name,
							'元' as unit,
							'正常' as state,
							(case when t_rm_vip_type.saving_flag=1 then
									isnull((select sum(isnull(t_rm_saving_plus_record.plus_count,0)) from t_rm_saving_plus_record where t_rm_saving_plus_record.card_id=vip_bags.card_id),0)
										- isnull((select sum(isnull(t_rm_card_paylist.amount,0)) from t_rm_card_paylist where t_rm_card_paylist.card_id=vip_bags.card_id and t_rm_card_paylist.card_type='2'),0) 
								  else 0 end) as card_money,
							'' as acceptid,
							null as startdate,
							null as losedate,
							'{0}' as organ
						from t_rm_vip_info vip_bags left join t_rm_vip_type on vip_bags.card_type=t_rm_vip_type.type_id
						where vip_bags.card_id<>'1222222222'
							and vip_bags.card_id<>''
						union all
						select
							card_id as book_id,
							'01' as nature,
							'赠送' as nature_name,
							'元' as unit,
							'正常' as state,
							0 as card_money,
							'' as acceptid,
							null as startdate,
							null as losedate,
							'{0}' as organ
						from t_rm_vip_info vip_bags
						where card_id<>'1222222222'
					", organ_code);
					break;

				case "会员消费记录":
					// Opening-balance ledger row per card, with money worked out the same way as
					// the stored-value balance. Style 102 formats today's date as yyyy.mm.dd, and
					// organ comes from organ_code.
					return_sql = string.Format(
@"select
	convert(char(10),getdate(),102)   as busdate,
    vip_card_jns.card_id as book_id,
    vip_card_jns.card_id as card_id,
    vip_card_jns.card_id as card_face,
    'SYSTEM' as billid,
    '期初余额' as resume,
    '00' as nature,
    'SYSTEM' as acceptid,
    0 as sum_sell,
    (case when t_rm_vip_type.saving_flag=1 then
		isnull((select sum(isnull(t_rm_saving_plus_record.plus_count,0)) from t_rm_saving_plus_record where t_rm_saving_plus_record.card_id=vip_card_jns.card_id),0)
			- isnull((select sum(isnull(t_rm_card_paylist.amount,0)) from t_rm_card_paylist where t_rm_card_paylist.card_id=vip_card_jns.card_id and t_rm_card_paylist.card_type='2'),0) 
		else 0 end) as money,
    1 as state,
    '{0}' as organ,
    card_id as kd
from t_rm_vip_info vip_card_jns left join t_rm_vip_type on vip_card_jns.card_type=t_rm_vip_type.type_id
where vip_card_jns.card_id<>'1222222222'
	and vip_card_jns.card_id<>''", organ_code);
					break;

				case "会员卡零钱":
					// Opening small-change rows only for cards whose consum_amt is negative; money
					// flips the sign, so -12.5 becomes 12.5.
					return_sql = string.Format(
@"select
	convert(char(10),getdate(),102)   as busdate,
    vip_card_jns.card_id as book_id,
    vip_card_jns.card_id as card_id,
    vip_card_jns.card_id as card_face,
    'SYSTEM' as billid,
    '期初余额' as resume,
    '02' as nature,
    'SYSTEM' as acceptid,
    0 as sum_sell,
    0 - consum_amt as money,
    1 as state,
    '{0}' as organ,
    card_id as kd
from t_rm_vip_info vip_card_jns
where vip_card_jns.card_id<>'1222222222'
	and vip_card_jns.card_id<>''
	and vip_card_jns.consum_amt<0", organ_code);
					break;

				case "会员卡信息":
					// customer_id is a fixed anonymous label when the name is null, empty or one
					// of the two placeholder names and the mobile is empty; otherwise it is 'G'
					// plus the card id, matching the ID of the customer export. card_type '0' maps
					// to '03', '1' to '02', anything else to '01'. Card statuses 1 to 5 map to
					// labels, and all others count as normal.
					return_sql = string.Format(
@"select
    card_id as book_id,
    card_id as card_id,
    card_id as card_face,
    (case when (vip_name is null or vip_name='' or vip_name='无名' or vip_name='未知') and isnull(mobile,'')='' then '不记名' else 'G' + card_id end) as customer_id,
    (case when card_type='0' then '03' when card_type='1' then '02' else '01' end) as card_type,
    'STR' as agent_type,
    card_type as vip_type,
    (case when vip_cards.card_status=1 then '无效'
			when vip_cards.card_status=2 then '挂失'
			when vip_cards.card_status=3 then '禁用'
			when vip_cards.card_status=4 then '黑名单'
			when vip_cards.card_status=5 then '过期'
			else '正常' end) as state,
    'Y' as integral_state,
	vip_end_date as stopdate,
    '0000' as organ,
    't_rm_vip_info导入' as remark
from t_rm_vip_info vip_cards
where card_id<>'1222222222'
	and card_id<>''", as_corpid, as_lastdate);
					break;

				case "顾客资料":
					// Customers built from member cards. The WHERE drops exactly the rows that the
					// ID expression would make null, so each exported ID is 'G' plus a card id.
					// MOBILE falls back to vip_tel and becomes '' when both are null. NAME is cut
					// to 30 characters.
					return_sql = string.Format(
@"select
    (case when (vip_name is null or vip_name='' or vip_name='无名' or vip_name='未知') and isnull(mobile,'')='' then null else 'G' + card_id end) as ID,
    substring(isnull(vip_name,''),1,30) as NAME,
    '身份证' as ID_TYPE,
    isnull(social_id,'') as ID_CARD,
    'SYSTEM' as OPERATOR,
    '正常' as STATE,
    vip_sex as SEX,
    BIRTHDAY as BIRTHDAY,
    0 as MARRIED,
    (case when isnull(mobile,'')='' then isnull(vip_tel,'') else isnull(mobile,'') end) as MOBILE,
    null as HOMEPHONE,
    '' as WORKPHONE,
    null as FAX,
    null as EMAIL,
    null as POSTCODE,
    null as PROVINCE,
    null as CITY,
    null as DISTRICT,
    null as ADDRESS,
    null as JOB,
    null as INCOME,
    null as MANAGER,
    getdate() as RECDATE,
    card_id as VIP_CARD,
    null as ENGLISH_NAME,
    null as EMPLOYER,
    null as OCCUPATION,
    null as AGENTS_NAME,
    null as HOBBY,
    null as QUALIFICATION,
    '' as QQ,
    '' as WechatNo,
	'' as openid,
    '' as ORGAN,
    '' as DEPART,
    '' as remark,
    getdate() as moditime
from t_rm_vip_info vip_customers
where not((vip_name is null or vip_name='' or vip_name='无名' or vip_name='未知') and isnull(mobile,'')='')
	and card_id<>'1222222222'
", as_corpid, as_lastdate);
					break;

				case "会员积分":
					// Opening points per card from the consume table: the total of
					// vip_cur_acc_amount minus the total of vip_minus_total, with null deductions
					// counted as 0. Rows of 100 less 20 and 50 less null give 130.
					return_sql = string.Format(
@"select
	convert(char(10),getdate(),102)  as busdate,
	card_id as book_id,
	card_id as card_id,
	card_id as card_face,
	'0001' as organ,
	'' as depart,
	'SYSTEM' AS billid,
	'期初余额' as resume,
	0 as sum_price,
	sum(vip_cur_acc_amount) - sum(isnull(vip_minus_total,0)) as integral,
	1 as state,
	'SYSTEM' as posid,
	'0001' as organ_code,
	card_id as kd
from 
	t_rm_vip_consume account_integral
group by card_id", as_corpid, as_lastdate);
					break;

				case "顾客资料(商慧)":
					// Same customer layout as the plain export, except that MOBILE can be null
					// when mobile and vip_tel are both missing, and openid is read from the member
					// table.
					return_sql = string.Format(
@"select
    (case when (vip_name is null or vip_name='' or vip_name='无名' or vip_name='未知') and isnull(mobile,'')='' then null else 'G' + card_id end) as ID,
    substring(isnull(vip_name,''),1,30) as NAME,
    '身份证' as ID_TYPE,
    isnull(social_id,'') as ID_CARD,
    'SYSTEM' as OPERATOR,
    '正常' as STATE,
    vip_sex as SEX,
    BIRTHDAY as BIRTHDAY,
    0 as MARRIED,
    (case when isnull(mobile,'')='' then vip_tel else mobile end) as MOBILE,
    null as HOMEPHONE,
    '' as WORKPHONE,
    null as FAX,
    null as EMAIL,
    null as POSTCODE,
    null as PROVINCE,
    null as CITY,
    null as DISTRICT,
    null as ADDRESS,
    null as JOB,
    null as INCOME,
    null as MANAGER,
    getdate() as RECDATE,
    card_id as VIP_CARD,
    null as ENGLISH_NAME,
    null as EMPLOYER,
    null as OCCUPATION,
    null as AGENTS_NAME,
    null as HOBBY,
    null as QUALIFICATION,
    '' as QQ,
    '' as WechatNo,
	openid,
    '' as ORGAN,
    '' as DEPART,
    '' as remark,
    getdate() as moditime
from t_rm_vip_info vip_customers
where not((vip_name is null or vip_name='' or vip_name='无名' or vip_name='未知') and isnull(mobile,'')='')
	and card_id<>'1222222222'
", as_corpid, as_lastdate);
					break;

				case "会员积分(商慧)":
					// Points come directly from Vip_amt in the points table, one row per source
					// row, and only positive values are kept.
					return_sql = string.Format(
@"select
	convert(char(10),getdate(),102)  as busdate,
	card_id as book_id,
	card_id as card_id,
	card_id as card_face,
	'0001' as organ,
	'' as depart,
	'SYSTEM' AS billid,
	'期初余额' as resume,
	0 as sum_price,
	Vip_amt as integral,
	1 as state,
	'SYSTEM' as posid,
	'0001' as organ_code,
	card_id as kd
from 
	t_rm_vip_points account_integral
where Vip_amt>0", as_corpid, as_lastdate);
					break;

				case "商品特价(商锐)":
					// Same special-price base query as the plain special-price label.
					return_sql = string.Format(
@"select
	'{0}' as CORPID, 
	other3 as BILLID, 
	'' as VIP_TYPE, 
	'' as DEPART, 
	item_no as CODE, 
	spe_price as SPEC_PRICE, 
	null as AGIO, 
	start_date AS STARTDATE, 
	'00:00' AS STARTTIME, 
	end_date as ENDDATE, 
	'23:59' as ENDTIME, 
	0 as MINAMOU_BUY, 
	0 as MAXAMOU_BUY, 
	0 as AMOUNT, 
	0 as LOW_AGIO, 
	0 as SUM_SELL, 
	'商品特价促销' as BILL_TYPE, 
	rtrim(other3) + rtrim(item_no) as KD,
	item_no as remark
from t_rm_spec_price pop_info where end_date>dateadd(day,-1,getdate()) and special_type='0'

"
						, as_corpid, as_lastdate);
					sql_pre = "select 1 from sysobjects where name='t_pub_plan_flow'";
					table_name = sqlconn.GetString(return_sql);
					if (table_name != string.Empty || true)
					{
						// Here the plan rows have no master join and no stop-date check: any plan
						// line ending later than one day ago is appended, with plan and item
						// joined by a comma in KD.
						sql_pre = string.Format(
@"union all
select
	'{0}' as CORPID, 
	plan_no as BILLID, 
	'' as VIP_TYPE, 
	'' as DEPART, 
	item_no as CODE, 
	price as SPEC_PRICE, 
	null as AGIO, 
	begin_date AS STARTDATE, 
	'00:00' AS STARTTIME, 
	end_date as ENDDATE, 
	'23:59' as ENDTIME, 
	0 as MINAMOU_BUY, 
	0 as MAXAMOU_BUY, 
	0 as AMOUNT, 
	0 as LOW_AGIO, 
	0 as SUM_SELL, 
	'商品特价促销' as BILL_TYPE, 
	rtrim(plan_no) + ',' + rtrim(item_no) as KD,
	item_no as remark
from t_pub_plan_flow pop_info where end_date>dateadd(day,-1,getdate()) 
"
						, as_corpid, as_lastdate);
						return_sql += sql_pre;
					}
					break;

				case "合同费用xxx":
					// Contract charges joined to the charge names. amount is chargevalue times 100
					// with unit '%', mark is the contract's supplier from the contract master, and
					// KD joins the contract number and the flow id converted to char(10).
					return_sql = string.Format(
@"select
	contract_fee.con_no as id,
	'' as organ,
	convert(char(10),contract_fee.flow_id) as no,
	contract_fee.chargeno as code,
	t_bd_charge_info.charge_name as item,
	0 as type,
	contract_fee.chargevalue * 100 as amount,
	'%' as unit,
	'销售金额' as counttarget,
	'货款冲抵' as paystyle,
	'未结算' as state,
	null as paydate,
	0 as sum_pay,
	'合同费用' as fee_type,
	0 as israte,
	contract_fee.acdate as startdate,
	contract_fee.enddate as enddate,
	(select supcust_no from t_bd_contract_master where t_bd_contract_master.con_no=contract_fee.con_no) as mark,
	'' as remark,
	rtrim(contract_fee.con_no) + ',' + convert(char(10),contract_fee.flow_id) as kd
from t_bd_contract_charge contract_fee,t_bd_charge_info
where contract_fee.chargeno=t_bd_charge_info.charge_no
", as_corpid, as_lastdate);
						break;

			}

			// Empty when as_name matched no case or its case set no text.
			return return_sql;
		}
	}
}
