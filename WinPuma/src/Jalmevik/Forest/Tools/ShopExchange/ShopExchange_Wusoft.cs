/*
 * Builds the SQL text that reads one kind of master data, document or sales record out of a store
 * database, chosen by a name given either as a table name or as a Chinese business label.
 * GetShopExchangeSyntax only assembles and returns the query, apart from two extra round trips on
 * the same kind of connection: one that reads the server clock and one that checks a catalog
 * before picking between two forms of the account query. Most queries stamp the caller's corp id
 * in as a literal column. Incremental ones filter either on moditime against the as_lastdate text
 * or on the numeric nd sequence against as_lastnd. GetServerList runs its own query at once and
 * returns the rows as a list of xdic.
 */
using Jalmevik.Data;
using g;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Jalmevik.Forest.Tools.ShopExchange
{
    /// <summary>
    /// Store-side exchange source; the base class ShopExchange decides when these overrides are
    /// called.
    /// </summary>
    public class ShopExchange_Wusoft : ShopExchange
    {
		/// <summary>
		/// Maps as_name to one SQL batch through a single switch; both spellings of a name share a
		/// case label, so "SYS_ORGAN" and "门店信息" yield the same text. as_corpid, as_lastdate and
		/// as_lastnd are spliced in with string.Format as plain text, so the caller must pass
		/// values that are already valid in the SQL where they land. Date placeholders are quoted
		/// in the SQL, while the nd placeholder is not. Some batches hold two statements split by
		/// ';': a header set followed by a detail set.
		/// </summary>
		public override string GetShopExchangeSyntax(IForestConnection sqlconn, string as_corpid, string as_name, 
            ref string as_lastdate, ref string as_lastnd,ref string as_sqlpre)
        {
			// Stays empty for "数据清理" and for any name no case matches, so the caller gets an empty
			// string rather than an exception.
			string ls_sqlsyntax = string.Empty;
			string ls_organ = string.Empty;
			string ls_datetime = string.Empty;

            // as_lastnd is later written unquoted into "nd > {1}", so text that
            // base_function.IsNumber rejects would break the SQL. Replacing it with a very large
            // number makes those filters match no rows in practice. Because the parameter is by
            // ref, the caller also sees the replaced value.
            if (!base_function.IsNumber(as_lastnd))
                as_lastnd = "999999999999999999";

			ls_datetime = "select getdate()";
			ls_organ = sqlconn.GetString(ls_datetime);

			//返回查询字符s
			switch(as_name)
			{
				case "数据清理":
					break;
                case "SYS_ORGAN":
                case "门店信息":
                    // Full organ table on every call, with no date filter. BRANCH_ID repeats code,
                    // and the server-side columns (DBNAME, SERVERIP, FINANCE, CLIENT, PROVIDER)
                    // are emitted blank or null.
                    ls_sqlsyntax = string.Format(@"select
	'{0}' as CORPID,
	code as BRANCH_ID,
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
	'' as DBNAME,
	'' as SERVERIP,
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
	null as FINANCE,
	null as CLIENT,
	null as PROVIDER,
	STORE_ORGAN
from organ SYS_ORGAN",as_corpid);
                    break;
                case "SYS_DEPART":
                case "部门信息":
                    // Union of two department sets. Departments whose nature is not 'M2' take
                    // their branch_id as ORGAN. For 'M2' departments, ORGAN is the smallest code
                    // among grade '否' departments whose code is exactly this code with two
                    // trailing characters removed, because each '_' matches one character.
                    // Example: code '0101' finds a parent '01', so ORGAN is '01'. If no such
                    // parent exists, isnull falls back to the department's own code. BRANCH_ID is
                    // also the department's own code.
                    ls_sqlsyntax  = string.Format(@"select
	'{0}' as CORPID,
	rtrim(branch_id) as ORGAN,
	rtrim(CODE) as code,
	NAME,
	GRADE,
	NATURE,
	ACREAGE,
	SELLERS,
	STATE,
	rtrim(BRANCH_ID) as BRANCH_ID,
	PERIOD,
	0 as IFPROCESS,
	rtrim(branch_id) as ORGAN_CODE
from depart SYS_DEPART
where nature<>'M2'
union all
select
	'{0}' as CORPID,
	isnull((select min(d1.code) from depart d1 where sys_depart.code like rtrim(d1.code) + '__' and d1.grade='否'),code) as ORGAN,
	rtrim(CODE) as code,
	NAME,
	GRADE,
	NATURE,
	ACREAGE,
	SELLERS,
	STATE,
	code as BRANCH_ID,
	PERIOD,
	0 as IFPROCESS,
	rtrim(branch_id) as ORGAN_CODE
from depart SYS_DEPART
where nature='M2'"
					,as_corpid);
					break;
				case "PROVIDER":
				case "供应商资料":
                    // Incremental on moditime strictly after as_lastdate, so a row stamped exactly
                    // at the watermark is not re-sent. SPELL and UNIONCODE are always blank.
                    ls_sqlsyntax = string.Format(@"SELECT
	'{0}' AS CORPID,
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
	'' AS SPELL,
	REMARK,
	'' AS UNIONCODE
FROM  PROVIDER where moditime>'{1}'"
					,as_corpid,as_lastdate);
					break;
                case "CONTRACT":
				case "供应商合同":
					// The STATE expression folds every value other than '禁用', including null, into
					// '正常', so only the disabled state survives as-is. ND is emitted null and
					// COST_FS is always 0.
					ls_sqlsyntax = string.Format(@"select
	null as ND,
	'{0}' as CORPID,
	ID,
	isnull(OPSTYLE,'') as OPSTYLE,
	0 as COST_FS,
	PROVIDER,
	BALANCE,
	PAYTIME,
	KEEP_TYPE,
	KEEP_MONEY,
	RATE_LY,
	BALATIME,
	CHECKSTART,
	CHECKEND,
	PAYSTART,
	PAYEND,
	BUSDATE,
	STARTDATE,
	ENDDATE,
	SHOP,
	DEPART,
	ZGCODE,
	MARK,
	PZS,
	BIGSORT,
	PRICETYPE,
	POSITION,
	AREA_USE,
	AREA_PUB,
	ZGZJ,
	ACC_FIRST,
	KEEP_SALE,
	KEEP_ML,
	JHDD,
	SELLER_JF,
	SELLER_YF,
	SKFS,
	FKFS,
	MANAGER_PROV,
	MANAGER1,
	MANAGER2,
	MANAGER3,
	MANAGER4,
	MANAGER5,
	OPERATOR,
	VERIFIER,
	RECDATE,
	REMARK,
	(CASE WHEN ISNULL(STATE,'')<>'禁用' then '正常' else STATE END) as STATE,
	VER_DATE,
	BALADAY,
	ACCTYPE,
	TAX,
	1 as XPRC,
	REGION,
	MODITIME,
	BARCODE_FEE,
	BALANCE_FS,
	IFDEDUCT_TAX,
	DEDUCT_TAX,
	JSDD,
	DIV_JS,
	null as RATE_BD,
	null as ACCOUNT,
	null as BANK,
	null as BP,
	null as OTHERRATE
from contract where moditime>'{1}'"
					,as_corpid,as_lastdate 
					);
					break;
				case "PROVIDER_PRICE":
				case "产品目录":
					// Joins each price row to its commodity. When the price row's provider is the
					// commodity's main provider, costprice and rate come from commodity instead of
					// provider_price, so the main supplier always carries the item's current cost.
					// Example: item X has provider P with commodity costprice 5; a provider_price
					// row for P with costprice 4 exports 5, while a row for another provider keeps
					// its own 4. This filter is inclusive (>=). kd is "id,code" after trimming.
					ls_sqlsyntax = string.Format(@"select 
							'{0}' as corpid,
							provider_price.id,
							'' as organ,
							provider_price.provider,
							provider_price.code,
							(case when provider_price.provider=commodity.provider then commodity.costprice else provider_price.costprice end) as costprice,
							(case when provider_price.provider=commodity.provider then commodity.rate else provider_price.rate end) as rate,
							0 as rate_bd,
							provider_price.otherrate,
							provider_price.busdate,
							provider_price.amount,
							provider_price.notes,
							provider_price.recdate,
							'' as zgcode,
							rtrim(provider_price.id)+','+rtrim(provider_price.code) as kd  
						from provider_price,commodity
                        where provider_price.moditime>='{1}' and commodity.code=provider_price.code",as_corpid,as_lastdate);
					break;
                case "COMMODITY":
				case "商品资料":
					// Takes three format arguments: {1} is the DataBase value, used only inside
					// the NATURE case, and {2} is the date watermark. NATURE maps '散货' items with
					// ifsale = 0 to '散货进货码'. It maps '组装商品' items to '捆绑商品' on one of two paths,
					// depending on whether the database name matches the literal: either the item
					// has more than one commodity_chi row, or cxfs = 1. INCOMETAX is clamped, so
					// 17 or -1 becomes 16 and 13 stays 13. An empty sort becomes '10'. JJFS is 0
					// for weighed items, meaning an sh_tld row with jjfs 0 or a weight-unit
					// nature, and 1 otherwise.
					ls_sqlsyntax = string.Format(@"select
	'{0}' as CORPID,
	rtrim(code) as CODE,
	(select max(comm_barcode.barcode) from comm_barcode where comm_barcode.code=commodity.code ) as MAIN_BARCODE,
	name as NAME,
	SPEC,
	(case when isnull(sort,'')='' then '10' else sort end) as SORT,
	PACKAGE,
	UNIT,
	CONVERSION,
	COSTPRICE,
	PRICE,
	MEMPRICE,
	price as BATCHPRICE,
	INVOICE,
	TRADEPRICE,
	(case when incometax>16 or incometax<0 then 16 else incometax end)as INCOMETAX,
	0 as SPECTAX,
	PROVIDER,
	PRODUCER,
	KEEPDAY,
	GRADE,
	(case when commodity.nature='散货' and commodity.ifsale=0 then '散货进货码' 
		  when commodity.nature='组装商品' and '{1}'='wugenius' and exists(select 1 from commodity_chi where commodity_chi.id=commodity.code group by commodity_chi.id having count(*)>1) then '捆绑商品'
		  when commodity.nature='组装商品' and '{1}'<>'wugenius' and commodity.cxfs=1 then '捆绑商品' 
		  else commodity.nature end) as NATURE,
	'先进先出' as COSTCHECK,
	OPERATOR,
	RECDATE,
	PRICEDATE,
	STATE,
	BALANCE,
	isnull(style,0) as STYLE,
	OTHERRATE,
	'' as SPELL,
	INVALIDDATE,
	MINSEND,
	0 as IFPACK,
	IFSALE,
	IFSTOCK,
	0 as IFSPLIT,
	CXFS,
	MODITIME,
	LOSEPRICE,
	MODITIME_FD,
	RATE,
	isnull(mark,'') as MARK,
	null as FACTORY,
	SENDAGE,
	SEASON,
	IN_DATE,
	TEST_MARKET,
	null as COMM_TYPE,
	(case when exists(select 1 from sh_tld where sh_tld.code=commodity.code and sh_tld.jjfs=0) then 0 when commodity.nature in ('千克','kg','公斤') then 0 else 1 end) as JJFS
from commodity where moditime>='{2}'"
					,as_corpid,DataBase,as_lastdate);
					break;
				case "COMMODITY_CHI":
				case "整件组合商品":
					// For a '散货' parent whose component row has amount 0, the pair is reversed and
					// the amount forced to 1. Example: row id A, code B, amount 0, with A being
					// '散货', exports id B, code A, amount 1. Every other row passes through
					// unchanged. Only rows whose id matches a commodity are returned.
					ls_sqlsyntax = string.Format(@"select 
	'{0}' as corpid,
	(case when commodity_chi.amount=0 and commodity.nature='散货' then commodity_chi.code else commodity_chi.id end) as id,
	(case when commodity_chi.amount=0 and commodity.nature='散货' then commodity_chi.id else commodity_chi.code end) as code,
	(case when commodity.nature='散货' and commodity_chi.amount=0 then 1 else commodity_chi.amount end) as amount 
from commodity_chi,commodity 
where commodity_chi.moditime>='{1}' and commodity_chi.id=commodity.code"
					,as_corpid ,as_lastdate);
					break;
				case "COMM_BARCODE":
				case "商品条码":
					// Barcode and code are right-trimmed, and rows with a null or empty code are
					// skipped, so every exported barcode points at an item. The date filter is
					// strict (>).
					ls_sqlsyntax =string.Format(@"SELECT
	'{0}' AS CORPID,
	rtrim(BARCODE) as barcode,
	rtrim(CODE) as code,
	SIZE,
	COLOR,
	REMARK
FROM COMM_BARCODE where moditime>'{1}' and code is not null and code<>''"
				,as_corpid,as_lastdate);
					break;
				case "SELL_DATA":
				case "商品部门":
				    // Per-department item settings. A price or memprice that is null or not above
				    // zero falls back to the commodity's value. MODITIME is the server time at
				    // extraction, not the row's own stamp. kd uses '卖场' in place of the department
				    // code for nature M1, M2 or M4. Example: organ '01', M1 department, code '123'
				    // gives kd '01,卖场,123', so all sales-floor departments of one organ collapse
				    // to a single key per item.
				    ls_sqlsyntax = string.Format(@"select
	'{0}' as CORPID,
	depart.organ as ORGAN,
	sell_data.depart as DEPART,
	sell_data.code as CODE,
	sell_data.accdate as ACCDATE,
	null as COSTPRICE,
	(case when isnull(sell_data.price,0)<=0 then commodity.price else sell_data.PRICE end) as price,
	(case when isnull(sell_data.memprice,0)<=0 then commodity.memprice else sell_data.MEMPRICE end) as MEMPRICE,
	null as BATCHPRICE,
	0 as EMPHASES,
	null as MODIPRICE,
	sell_data.ORDERSITE,
	sell_data.ORDERTYPE,
	sell_data.STYLE,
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
	sell_data.PROVIDER,
	null as STOCK_START,
	null as STOCK_END,
	commodity.nature  as NATURE,
	null as MAST_STOCK,
	null as SALEADD,
	'正常' as STATE,
	'SYSTEM' as OPERATOR,
	depart.organ + ',' + (case when depart.nature in ('M1','M2','M4') then '卖场' else rtrim(sell_data.depart) end) + ',' + rtrim(sell_data.code) as kd
from sell_data,shop_depart depart,commodity
 where sell_data.moditime>'{1}' and sell_data.depart=depart.code and commodity.code=sell_data.code"
					,as_corpid ,as_lastdate );
					break;
				case "COMM_SORT":
				case "商品类别":
				    // Rows with a null moditime are always included, and rows with an empty or
				    // null code are always excluded.
				    ls_sqlsyntax = string.Format(@"select '{0}' as CORPID,CODE,NAME,SALE_TAX,REMARK,JDL_DK,JDL_SJ,JKV_HYJ,DISCOUNT from comm_sort where (moditime>='{1}' or moditime is null) and isnull(code,'')<>''"
					,as_corpid ,as_lastdate );
					break;
				case "商品特价":
					// Besides the watermark, promotions whose end date is more than seven days
					// before the server's current time are dropped. BILL_TYPE becomes the
					// second-item discount type when amount is at least 2, otherwise the ordinary
					// special-price type. KD is "billid,depart,code".
					ls_sqlsyntax = string.Format(
@"select
'{0}' as CORPID, 
BILLID, 
VIP_TYPE, 
DEPART, 
CODE, 
SPEC_PRICE, 
AGIO, 
BEGINDATE AS STARTDATE, 
BEGINTIME AS STARTTIME, 
ENDDATE, 
ENDTIME, 
MINAMOU_BUY, 
MAXAMOU_BUY, 
AMOUNT, 
LOW_AGIO, 
SUM_SELL, 
(case when pop_info.amount>=2 then '商品二次打折' else '商品特价促销' end) as BILL_TYPE, 
rtrim(billid) + ',' + rtrim(depart) + ',' + rtrim(code) as KD
from pop_info where moditime>='{1}' and enddate>dateadd(day, -7 ,getdate())"
					,as_corpid ,as_lastdate );
					break;
				case "商品特供价":
					// Not passed through string.Format, so there is no corp id column and no
					// watermark; this set is rebuilt on every call. convert(...,102) yields
					// today's date as yyyy.mm.dd text, so rows ending today or later are kept and
					// rows that have already expired are dropped. COSTPRICE, PRICE and MEMPRICE
					// come from the current commodity row, and a null MEMPRICE becomes 0.
					ls_sqlsyntax = 
@"select
	SPECICOST_INFO.organ as ORGAN_CODE,
	SPECICOST_INFO.ORGAN,
	'' as DEPART,
	SPECICOST_INFO.id as BILLID,
	SPECICOST_INFO.CONTRACTID,
	SPECICOST_INFO.PROVIDER,
	SPECICOST_INFO.CODE,
	commodity.COSTPRICE,
	SPECICOST_INFO.SPEC_COSTPRICE,
	commodity.PRICE,
	isnull(commodity.MEMPRICE,0) as MEMPRICE,
	0 as SPEC_PRICE,
	SPECICOST_INFO.STARTDATE,
	SPECICOST_INFO.ENDDATE,
	SPECICOST_INFO.VER_DATE,
	SPECICOST_INFO.TYPE,
	null as MAX_ACCEPT,
	'' as BILL_TYPE,
	'' as REMARK,
	rtrim(SPECICOST_INFO.organ) + ',' + rtrim(SPECICOST_INFO.id) + ',' + rtrim(SPECICOST_INFO.code) as KD
from SPECICOST_INFO,commodity
where SPECICOST_INFO.code=commodity.code
	and SPECICOST_INFO.enddate>=convert(char(10),getdate(),102)";
					break;
				case "商品库存":
					// Full stock snapshot with no watermark, although as_lastdate is passed.
					// SUM_PRICE is amount times the current retail price rounded to two places, so
					// 3 × 2.555 gives 7.67. An empty JYFS defaults to '经销'. KD joins depart, code,
					// acceptid and barcode.
					ls_sqlsyntax = string.Format(
@"select
	'{0}' as CORPID,
	CUR_STOCK.DEPART,
	CUR_STOCK.CODE,
	CUR_STOCK.ACCEPTID,
	CUR_STOCK.AMOUNT,
	CUR_STOCK.SUM_COST,
	ROUND(CUR_STOCK.AMOUNT * COMMODITY.PRICE,2) AS SUM_PRICE,
	CUR_STOCK.VALIDATE,
	CUR_STOCK.BUSDATE,
	CUR_STOCK.PROVIDER,
	CUR_STOCK.PRIORITY,
	CUR_STOCK.BARCODE,
	CUR_STOCK.ACCTYPE,
	(case when isnull(CUR_STOCK.JYFS,'')='' then '经销' else CUR_STOCK.JYFS END) AS JYFS,
	CUR_STOCK.TAX,
	CUR_STOCK.COST_STATU,
	isnull(CUR_STOCK.CONTRACTID,'') as contractid,
	rtrim(CUR_STOCK.depart) + ',' + rtrim(CUR_STOCK.code) + ',' + rtrim(CUR_STOCK.acceptid)+',' + rtrim(cur_stock.barcode) as KD
from cur_stock,COMMODITY where COMMODITY.CODE=CUR_STOCK.CODE"
						,as_corpid,as_lastdate);
					break;
                case "联营降扣":
					// Neither format argument appears in the text. Rows are limited by a fixed
					// end-date literal rather than by the watermark, and KD is the ND number
					// converted to text.
					ls_sqlsyntax = string.Format(@"select
	ID,
	ORGAN_CODE AS ORGAN,
	STARTDATE,
	ENDDATE,
	PROVIDER,
	CODE,
	DISC_SALE,
	DISC_BALA,
	DISC_RATE,
	DISC_PROV,
	SUM_RATE,
	SUM_PROV,
	STATE,
	NOTES,
	TYPE,
	STARTTIME,
	ENDTIME,
	LOW_DISC,
	CONTRACTRATE,
	CONTRACTID,
	ORGAN_CODE,
	CONVERT(CHAR(30),ND) AS KD,
	GETDATE() AS MODITIME
from POOL_SALE DROPDISC_INFO
WHERE ENDDATE>='2015-11-09'"
						,as_corpid,as_lastdate);
					break;
				case "进销存明细":
                    // Catalog probe: checks whether the account table has a nature column, because
                    // the two account queries below differ only in reading that column.
                    ls_sqlsyntax = @"select 1 from syscolumns,sysobjects
	where syscolumns.id = sysobjects.id and sysobjects.name = 'account' and syscolumns.name = 'nature'";

					// The probe runs through sqlca, not through the sqlconn parameter.
					if(sqlca.Exists(ls_sqlsyntax))
					{
                        // Uses account.nature when it is non-empty and falls back to the
                        // commodity's nature otherwise. The *= is the legacy T-SQL left outer
                        // join, so account rows whose code has no commodity still come back with
                        // NATURE ''. Only rows with nd above as_lastnd are read.
                        ls_sqlsyntax = string.Format(
@"select
	'{0}' as CORPID,
	ACCOUNT.BUSDATE,
	depart.branch_id as ORGAN,
	ACCOUNT.DEPART,
	ACCOUNT.RESUME,
	ACCOUNT.BILLID,
	ACCOUNT.CODE,
	ACCOUNT.AMOUNT,
	ACCOUNT.SUM_COST,
	ACCOUNT.SUM_PRICE,
	ACCOUNT.SUM_DISC,
	(case when ACCOUNT.PROVIDER is null then '' else account.provider end) as PROVIDER,
	ACCOUNT.STATE,
	ISNULL(ACCOUNT.ACCEPTID,'') AS ACCEPTID,
	ACCOUNT.ACOUNTDATE,
	ISNULL(ACCOUNT.ACCTYPE,'A') AS ACCTYPE,
	ACCOUNT.BARCODE,
	ISNULL(ACCOUNT.SORT,'') AS SORT,
	ISNULL(ACCOUNT.JYFS,'') AS JYFS,
	(case when isnull(account.nature,'')='' then isnull(commodity.nature,'') else account.nature end)  as NATURE,
	ACCOUNT.TAX,
	ACCOUNT.CLIENT,
	ACCOUNT.ICDISC,
	ACCOUNT.COST_STATU,
	ACCOUNT.PRICE_STATU,
	ISNULL(ACCOUNT.CONTRACTID,'') AS CONTRACTID,
	rtrim(account.depart) + ',' + rtrim(convert(char(40),ACCOUNT.nd)) as KD,
	getdate() as MODITIME
from account,depart,commodity 
where account.nd>{1} 
and account.depart=depart.code
and account.code*=commodity.code",as_corpid,as_lastnd);
					}
					else
					{
						// Same columns and filters as the branch above, but NATURE always comes
						// from commodity, because account has no nature column here.
						ls_sqlsyntax = string.Format(
@"select
	'{0}' as CORPID,
	ACCOUNT.BUSDATE,
	depart.branch_id as ORGAN,
	ACCOUNT.DEPART,
	ACCOUNT.RESUME,
	ACCOUNT.BILLID,
	ACCOUNT.CODE,
	ACCOUNT.AMOUNT,
	ACCOUNT.SUM_COST,
	ACCOUNT.SUM_PRICE,
	ACCOUNT.SUM_DISC,
	(case when ACCOUNT.PROVIDER is null then '' else account.provider end) as PROVIDER,
	ACCOUNT.STATE,
	ISNULL(ACCOUNT.ACCEPTID,'') AS ACCEPTID,
	ACCOUNT.ACOUNTDATE,
	ISNULL(ACCOUNT.ACCTYPE,'A') AS ACCTYPE,
	ACCOUNT.BARCODE,
	ISNULL(ACCOUNT.SORT,'') AS SORT,
	ISNULL(ACCOUNT.JYFS,'') AS JYFS,
	isnull(commodity.nature,'') as NATURE,
	ACCOUNT.TAX,
	ACCOUNT.CLIENT,
	ACCOUNT.ICDISC,
	ACCOUNT.COST_STATU,
	ACCOUNT.PRICE_STATU,
	ISNULL(ACCOUNT.CONTRACTID,'') AS CONTRACTID,
	rtrim(account.depart) + ',' + rtrim(convert(char(40),ACCOUNT.nd)) as KD,
	getdate() as MODITIME
from account,depart,commodity 
where account.nd>{1} 
and account.depart=depart.code
and account.code*=commodity.code",as_corpid,as_lastnd);
					}
					break;
				case "商品订货单":
					// Two result sets. The first holds headers that have at least one line with nd
					// above as_lastnd; the second holds those lines in ascending nd order. A
					// header with no new lines is never re-sent, even if the header itself
					// changed. Header rows get fixed ACCTYPE 'A' and JYFS '经销', and ORGAN comes
					// from the ordering department's branch. Line KD is 'order_chi,' plus the nd.
					ls_sqlsyntax = string.Format(
@"select 
	'{0}' as CORPID,
	ORDER_FATH.ID,
	ORDER_FATH.PROVIDER,
	ORDER_FATH.CONTRACTID,
	'' AS BILLID,
	'' AS SOURCEID,
	APPID AS TARGETID,
	DEPART.BRANCH_ID AS ORGAN,
	'' as EXPORT,
	ORDER_FATH.DEPART AS IMPORT,
	ORDER_FATH.BUSDATE,
	'' AS MANAGER,
	ORDER_FATH.VERIFIER,
	ORDER_FATH.OPERATOR,
	ORDER_FATH.RECDATE,
	ORDER_FATH.REMARK,
	'A' AS ACCTYPE,
	'经销' AS JYFS,
	0 AS ACC,
	VER_DATE,
	'' AS SENDER,
	'' AS RECEIVER,
	'' AS MOREORGAN,
	ORDER_FATH.APPID,
	'商品订货单' AS BILL_TYPE,
	ORDER_FATH.ORGAN_CODE
from order_fath,DEPART
WHERE exists(select 1 from order_chi where order_chi.nd>{1} and order_chi.id=order_fath.id) AND ORDER_FATH.DEPART=DEPART.CODE;
select
	'{0}' as CORPID,
	ORDER_CHI.ID,
	ORDER_CHI.CODE,
	ORDER_CHI.BARCODE,
	'' AS ACCEPTID,
	'' AS PROVIDER,
	ORDER_CHI.STOCK_AMOU,
	ORDER_CHI.AMOUNT,
	ORDER_CHI.COSTPRICE,
	ORDER_CHI.PRICE,
	COMMODITY.CONVERSION,
	ORDER_CHI.REMARK,
	'' as CONTRACTID,
	'A' as ACCTYPE,
	'经销' AS JYFS,
	COMMODITY.INCOMETAX AS TAX,
	ORDER_CHI.COST_STATU,
	'order_chi,' + rtrim(convert(char(30),ORDER_CHI.nd)) as KD,
	0 as tick
from order_chi,COMMODITY 
where ORDER_CHI.ND>{1}
	AND COMMODITY.CODE=ORDER_CHI.CODE
ORDER BY ORDER_CHI.ND ASC
",as_corpid,as_lastnd);
					break;
				case "商品验收单":
					// Same header/line pattern keyed on accept_chi.nd. The header's ORGAN_CODE is
					// the branch of the import department. The lines are not joined to commodity,
					// so they carry their own CONVERSION and TAX, and a null barcode becomes ''.
					ls_sqlsyntax = string.Format(
@"select
	'{0}' AS CORPID,
	ACCEPT_FATH.ID,
	ACCEPT_FATH.PROVIDER,
	ACCEPT_FATH.CONTRACTID,
	ACCEPT_FATH.BILLID,
	'' AS SOURCEID,
	'' as TARGETID,
	'' as ORGAN,
	'' as EXPORT,
	ACCEPT_FATH.IMPORT,
	ACCEPT_FATH.BUSDATE,
	ACCEPT_FATH.MANAGER,
	ACCEPT_FATH.VERIFIER,
	ACCEPT_FATH.TREASURER,
	ACCEPT_FATH.OPERATOR,
	ACCEPT_FATH.RECDATE,
	ACCEPT_FATH.NOTES AS REMARK,
	ACCEPT_FATH.ACCTYPE,
	ACCEPT_FATH.JYFS,
	ACCEPT_FATH.ACC,
	ACCEPT_FATH.VER_DATE,
	ACCEPT_FATH.TRE_DATE,
	ACCEPT_FATH.RECEIVER,
	'商品验收单' AS BILL_TYPE,
	DEPART.BRANCH_ID AS ORGAN_CODE
from accept_fath,DEPART 
where EXISTS(SELECT 1 FROM ACCEPT_CHI WHERE ACCEPT_CHI.ND>{1} AND ACCEPT_CHI.ID=ACCEPT_FATH.ID)
	AND ACCEPT_FATH.IMPORT=DEPART.CODE;
select
'{0}' as CORPID,
ACCEPT_CHI.ID,
ACCEPT_CHI.CODE,
isnull(ACCEPT_CHI.BARCODE,'') as BARCODE,
'' as ACCEPTID,
'' as PROVIDER,
0 as STOCK_AMOU,
ACCEPT_CHI.AMOUNT,
ACCEPT_CHI.COSTPRICE,
ACCEPT_CHI.PRICE,
ACCEPT_CHI.VALIDATE,
ACCEPT_CHI.CONVERSION,
ACCEPT_CHI.REMARK,
'' as CONTRACTID,
'A' as ACCTYPE,
'经销' as JYFS,
ACCEPT_CHI.TAX,
ACCEPT_CHI.COST_STATU,
'accept_chi,'+rtrim(convert(char(30),ACCEPT_CHI.nd)) as KD,
0 as tick
from accept_chi where nd>{1}
ORDER BY ACCEPT_CHI.ND ASC",as_corpid,as_lastnd);
					break;
                case "成本调整单":
					// COST_NEW is the line's cost plus its adjustment, so 10.00 + (-1.50) gives
					// 8.50. EXPORT and IMPORT both carry the same department. Line KD is just the
					// nd, with no table prefix.
					ls_sqlsyntax = string.Format(
@"select
'{0}' as CORPID,
COSTADJUST_FATH.ID,
COSTADJUST_FATH.PROVIDER,
COSTADJUST_FATH.CONTRACTID,
COSTADJUST_FATH.BILLID,
DEPART.BRANCH_ID AS ORGAN,
COSTADJUST_FATH.DEPART AS EXPORT,
COSTADJUST_FATH.DEPART AS IMPORT,
COSTADJUST_FATH.BUSDATE,
COSTADJUST_FATH.MANAGER,
COSTADJUST_FATH.VERIFIER,
COSTADJUST_FATH.TREASURER,
'' AS HEAD_TRE,
COSTADJUST_FATH.OPERATOR,
COSTADJUST_FATH.RECDATE,
COSTADJUST_FATH.NOTES AS REMARK,
'A' AS ACCTYPE,
COSTADJUST_FATH.JYFS,
COSTADJUST_FATH.ACC,
COSTADJUST_FATH.VER_DATE,
COSTADJUST_FATH.TRE_DATE,
'' AS SENDER,
'' AS RECEIVER,
'' AS MOREORGAN,
'' AS APPID,
'成本调整单' as BILL_TYPE,
COSTADJUST_FATH.ORGAN_CODE
from COSTADJUST_FATH,DEPART
WHERE EXISTS(SELECT 1 FROM COSTADJUST_CHI WHERE COSTADJUST_CHI.ND>{1} AND COSTADJUST_CHI.ID=COSTADJUST_FATH.ID) AND COSTADJUST_FATH.DEPART=DEPART.CODE;
SELECT
	'{0}' as CORPID,
	COSTADJUST_CHI.ID,
	COSTADJUST_CHI.CODE,
	COSTADJUST_CHI.BARCODE,
	COSTADJUST_CHI.ACCEPTID,
	'' as PROVIDER,
	0 AS STOCK_AMOU,
	COSTADJUST_CHI.AMOUNT,
	COSTADJUST_CHI.COSTPRICE,
	COSTADJUST_CHI.PRICE,
	COSTADJUST_CHI.COSTPRICE + COSTADJUST_CHI.COSTADJUST AS COST_NEW,
	'' AS REMARK,
	'' AS CONTRACTID,
	'a' AS ACCTYPE,
	'经销' AS JYFS,
	COSTADJUST_CHI.TAX,
	convert(char(30),COSTADJUST_CHI.nd) as KD,
	0 as tick
FROM COSTADJUST_CHI WHERE ND>{1}
ORDER BY COSTADJUST_CHI.ND ASC
",as_corpid,as_lastnd);
					break;
                case "商品退货单":
					// Headers join on the export department. CLIENT_PRICE falls back to costprice
					// when recedprice is null or not above zero, so a line with recedprice 0 and
					// costprice 6 exports 6. Line KD is 'reced,' plus the nd.
					ls_sqlsyntax = string.Format(
@"SELECT
	'{0}' AS CORPID,
	RECED_FATH.ID,
	RECED_FATH.PROVIDER,
	RECED_FATH.CONTRACTID,
	'' as BILLID,
	'' as SOURCEID,
	'' as TARGETID,
	DEPART.BRANCH_ID AS ORGAN,
	RECED_FATH.EXPORT,
	'' AS IMPORT,
	RECED_FATH.BUSDATE,
	RECED_FATH.MANAGER,
	RECED_FATH.VERIFIER,
	RECED_FATH.TREASURER,
	'' AS HEAD_TRE,
	RECED_FATH.OPERATOR,
	RECED_FATH.RECDATE,
	RECED_FATH.REASON  AS REMARK,
	'a' AS ACCTYPE,
	RECED_FATH.JYFS,
	RECED_FATH.ACC,
	RECED_FATH.VER_DATE,
	RECED_FATH.TRE_DATE,
	'' AS SENDER,
	'' AS RECEIVER,
	'' AS APPID,
	'商品退货单' AS BILL_TYPE,
	DEPART.BRANCH_ID AS ORGAN_CODE
FROM RECED_FATH,DEPART
WHERE EXISTS(SELECT 1 FROM RECED_CHI WHERE RECED_CHI.ND>{1} AND RECED_CHI.ID=RECED_FATH.ID) AND RECED_FATH.EXPORT=DEPART.CODE;
SELECT
	'{0}' AS CORPID,
	RECED_CHI.ID,
	RECED_CHI.CODE,
	RECED_CHI.BARCODE,
	RECED_CHI.ACCEPTID,
	'' as PROVIDER,
	0 as STOCK_AMOU,
	RECED_CHI.AMOUNT,
	RECED_CHI.COSTPRICE,
	RECED_CHI.PRICE,
	(case when isnull(RECED_CHI.recedprice,0)<=0 then RECED_CHI.COSTPRICE ELSE RECED_CHI.recedprice END) AS CLIENT_PRICE,
	0 AS CONVERSION,
	RECED_CHI.REMARK,
	'' AS CONTRACTID,
	RECED_CHI.ACCTYPE,
	'经销' AS JYFS,
	RECED_CHI.TAX,
	'reced,'+rtrim(convert(char(30),RECED_CHI.nd)) as KD,
	0 as tick
FROM RECED_CHI WHERE RECED_CHI.ND>{1}
ORDER BY RECED_CHI.ND ASC
",as_corpid,as_lastnd);
					break;
                case "原料采购单":
					// Headers need both a department and a provider match, and take ACCTYPE and
					// JYFS from the provider. Lines join header and commodity. ACCEPTID is the
					// bill id, COST_NEW equals costprice, and PRICE and MEMPRICE are the
					// commodity's current values.
					ls_sqlsyntax = string.Format(
@"SELECT
	NULL AS ND,
	'{0}' as CORPID,
	FRESHGOODS_FATH.ID,
	FRESHGOODS_FATH.PROVIDER,
	FRESHGOODS_FATH.CONTRACTID,
	NULL AS BILLID,
	NULL AS SOURCEID,
	NULL AS TARGETID,
	DEPART.BRANCH_ID AS ORGAN,
	FRESHGOODS_FATH.DEPART AS EXPORT,
	FRESHGOODS_FATH.DEPART AS IMPORT,
	FRESHGOODS_FATH.BUSDATE,
	FRESHGOODS_FATH.MANAGER,
	FRESHGOODS_FATH.VERIFIER,
	FRESHGOODS_FATH.TREASURER,
	NULL AS HEAD_TRE,
	FRESHGOODS_FATH.OPERATOR,
	FRESHGOODS_FATH.RECDATE,
	FRESHGOODS_FATH.REMARK,
	PROVIDER.DISC_TYPE AS ACCTYPE,
	PROVIDER.JYFS,
	0 as ACC,
	FRESHGOODS_FATH.VER_DATE,
	FRESHGOODS_FATH.TRE_DATE,
	NULL AS HEA_DATE,
	NULL AS SENDER,
	NULL AS RECEIVER,
	NULL AS MOREORGAN,
	NULL AS APPID,
	'原料采购单' as BILL_TYPE,
	DEPART.BRANCH_ID AS ORGAN_CODE,
	FRESHGOODS_FATH.VER_DATE AS MODITIME
FROM FRESHGOODS_FATH,DEPART,PROVIDER
WHERE FRESHGOODS_FATH.DEPART=DEPART.CODE
	AND PROVIDER.CODE=FRESHGOODS_FATH.PROVIDER
	AND EXISTS(SELECT 1 FROM FRESHGOODS_CHI WHERE FRESHGOODS_CHI.ND>{1} AND FRESHGOODS_CHI.ID=FRESHGOODS_FATH.ID);
SELECT
	'{0}' AS CORPID,
	FRESHGOODS_CHI.ID,
	FRESHGOODS_CHI.CODE,
	'' AS BARCODE,
	FRESHGOODS_CHI.ID AS ACCEPTID,
	FRESHGOODS_FATH.PROVIDER,
	NULL AS STOCK_AMOU,
	FRESHGOODS_CHI.AMOUNT,
	FRESHGOODS_CHI.COSTPRICE,
	NULL AS SPEC_COSTPRICE,
	COMMODITY.PRICE,
	COMMODITY.MEMPRICE,
	NULL AS SPEC_PRICE,
	FRESHGOODS_CHI.COSTPRICE AS CLIENT_PRICE,
	NULL AS BATCH_PRICE,
	NULL AS LAST_COSTPRICE,
	FRESHGOODS_FATH.BUSDATE,
	NULL AS MAKEDATE,
	NULL AS VALIDATE,
	COMMODITY.CONVERSION,
	FRESHGOODS_CHI.REMARK,
	CONVERT(CHAR(20),FRESHGOODS_CHI.ND) AS KD,
	0 AS TICK,
	FRESHGOODS_FATH.CONTRACTID,
	'A' AS ACCTYPE,
	'经销' AS JYFS,
	COMMODITY.INCOMETAX AS TAX,
	0 AS COST_STATU,
	0 AS PRICE_STATU,
	NULL AS MIN_STOCK,
	NULL AS MAX_STOCK,
	NULL AS SELL_AMOU,
	FRESHGOODS_CHI.COSTPRICE AS COST_NEW,
	NULL AS DrugCode,
	NULL AS PROVIDER_LIST,
	null AS MODITIME
FROM FRESHGOODS_CHI,COMMODITY,FRESHGOODS_FATH
WHERE FRESHGOODS_CHI.ID=FRESHGOODS_FATH.ID
	AND FRESHGOODS_CHI.CODE=COMMODITY.CODE
	AND FRESHGOODS_CHI.ND>{1}
ORDER BY FRESHGOODS_CHI.ND",as_corpid,as_lastnd);
					break;
                case "厂商结算单":
					// {2} and {3} receive column expressions rather than values, so they go in
					// unquoted. When sqlca.Database equals the literal, PAYDATE comes from BUSDATE
					// and ORGAN is '0000'; otherwise they come from BALANCE_FATH.PAYDATE and
					// BALANCE_FATH.ORGAN. Because of that, the line query joins BALANCE_FATH so
					// that {3} resolves there too. ORGAN_CODE is always '0000'.
					ls_sqlsyntax = string.Format(
@"SELECT
'{0}' AS CORPID,
BALANCE_FATH.ID,
BALANCE_FATH.CONTRACTID,
BALANCE_FATH.PROVIDER,
BALANCE_FATH.ZGCODE,
BALANCE_FATH.STARTDATE,
BALANCE_FATH.ENDDATE,
BALANCE_FATH.BUSDATE,
BALANCE_FATH.SELL_COST,
BALANCE_FATH.SELL_ADJUST,
BALANCE_FATH.SELL_PRICE,
BALANCE_FATH.LOSE_COST,
BALANCE_FATH.STOCK_COST,
BALANCE_FATH.SUM_BALA,
BALANCE_FATH.SUM_FEE,
BALANCE_FATH.SUM_INVOICE,
BALANCE_FATH.SUM_PAY,
BALANCE_FATH.MANAGER,
BALANCE_FATH.OPERATOR,
BALANCE_FATH.VERIFIER,
BALANCE_FATH.TREASURER,
BALANCE_FATH.RECDATE,
BALANCE_FATH.VER_DATE,
BALANCE_FATH.TRE_DATE,
{2} as PAYDATE,
BALANCE_FATH.REMARK,
{3} AS ORGAN,
'0000' AS ORGAN_CODE,
'厂商结算单' AS BILL_TYPE
FROM BALANCE_FATH WHERE EXISTS(SELECT 1 FROM BALANCE_CHI WHERE BALANCE_CHI.ND>{1} AND BALANCE_CHI.ID=BALANCE_FATH.ID);
SELECT
'{0}' AS CORPID,
BALANCE_CHI.ID,
BALANCE_CHI.ACCOUNTDATE,
BALANCE_CHI.VOUCHER,
BALANCE_CHI.PAYDATE,
BALANCE_CHI.RESUME,
BALANCE_CHI.OCCUR_SUM,
BALANCE_CHI.RATE,
BALANCE_CHI.OCCUR_SUM AS SUM_COST,
BALANCE_CHI.SELL_PRICE AS SUM_PRICE,
BALANCE_CHI.SELL_PRICE,
BALANCE_CHI.STATE,
0 AS SUM_PAID,
BALANCE_CHI.RECED_SUM,
BALANCE_CHI.RESU,
BALANCE_CHI.VIP_TYPE,
BALANCE_CHI.TAX,
{3} as ORGAN,
'' AS REMARK,
convert(char(30),BALANCE_CHI.nd) as KD,
0 as tick
FROM BALANCE_CHI,BALANCE_FATH 
where BALANCE_CHI.ND>{1} AND BALANCE_CHI.ID=BALANCE_FATH.ID"
								,as_corpid,as_lastnd,sqlca.Database=="wugenius" ? "BALANCE_FATH.BUSDATE" : "BALANCE_FATH.PAYDATE",sqlca.Database=="wugenius" ? "'0000'" : "BALANCE_FATH.ORGAN");
					break;
				case "操作员列表":
					// Reads operators from another database through a three-part name, in full
					// every call. Each row is tagged '操作员'.
					ls_sqlsyntax = string.Format(@"select
'{0}' as corpid,
code,
name,
password,
'操作员' as nature,
state
from wumaster..operator PERSONNEL",as_corpid,as_lastdate);
					break;
				case "收银员列表":
					// Cashiers, tagged '收银员', filtered inclusively on moditime.
					ls_sqlsyntax = string.Format(@"select
'{0}' as corpid,
code,
name,
password,
'收银员' as nature,
state
from receiver PERSONNEL where moditime>='{1}'",as_corpid,as_lastdate);
					break;
				case "收银员权限":
					// Each cashier's permission grade, found through the shared pur_order. Full
					// set, no watermark.
					ls_sqlsyntax =string.Format(@"select
	'{0}' as corpid,
	receiver.code as code,
	receiver_group.PUR_GRADE  as PUR_GRADE ,
	'' as remark
from receiver,receiver_group
where receiver.pur_order=receiver_group.pur_order",as_corpid,as_lastdate);
					break;
				case "收银功能":	
					// Cash-register functions are the code_sys rows of class '08'. The program
					// name is 'ue_key_' plus OPTION2_C, matching the program names produced for
					// the key map below.
					ls_sqlsyntax = string.Format(@"select
	'{0}' as corpid,
	code_sys.code as code,
	'ue_key_' + code_sys.OPTION2_C as program,
	code_sys.name as notes,
	0 as keycode,
	'' as keytag,
	'Function' as type,
	0 as state
from code_sys where class='08'",as_corpid,as_lastdate);
					break;
				case "收银机列表":	
					// Self-join: each 'winpos' terminal row is paired with the non-winpos row
					// whose posid equals its ServerID. A server marked 'local' reports the 'MS'
					// message from system_config as its id. mac and guid both repeat posid, and a
					// terminal with no matching server row is left out.
					ls_sqlsyntax = string.Format(@"select
    '{0}' as corpid,
    poslist.posid,
    poslist.ipaddress,
    poslist.posid as mac,
    poslist.posid as guid,
	(case when p1.regcode='local' then (select message from system_config where code='MS') else p1.regcode end) as serverid,
    'Maxpos' as type,
	0 as down
from poslist,poslist p1
where poslist.type='winpos'
	and p1.type<>'winpos'
	and poslist.ServerID=p1.posid",as_corpid,as_lastdate);
					break;
				case "收银机配置":	
					// Every terminal setting except server_name, with no corp id column and no
					// filter.
					ls_sqlsyntax =string.Format(@"select posid,item,value from posetup where item<>'server_name'"
					,as_corpid,as_lastdate);
					break;
				case "收银机键位图":	
					// The program name is lower-cased after the 'ue_key_' prefix, and keys with an
					// empty or null code are skipped.
					ls_sqlsyntax =string.Format(@"select
'{0}' as CORPID,
keymap.POSID,
keymap.Pur_Code as CODE,
lower('ue_key_' + keymap.winPrg) as program,
keymap.NOTES,
keymap.asc_code as KEYCODE,
keymap.key_tag as KEYTAG,
'Function' as TYPE,
keymap.STATE
from keymap
where keymap.code is not null and keymap.code<>''",as_corpid,as_lastdate);
					break;
				case "电子称资料":	
					// Scales are paired with their server row in poslist, and the same 'local' to
					// 'MS' substitution is applied to SERVERID.
					ls_sqlsyntax =string.Format(@"select
'{0}' as CORPID,
sh_scale.CODE,
sh_scale.NAME,
sh_scale.IPADDRESS,
sh_scale.TYPE,
sh_scale.LASTDATE,
sh_scale.SORT,
sh_scale.STATE,
(case when poslist.regcode='local' then (select message from system_config where code='MS') else poslist.regcode end) as SERVERID
from sh_scale,poslist
where sh_scale.serverid=poslist.posid",as_corpid,as_lastdate);
					break;
				case "PLU资料":
					// dzbz is always 0, and rows are filtered inclusively on moditime.
					ls_sqlsyntax =string.Format("select plu,'{0}' as corpid,code,zh,pz,cfwb,taxno,bzq,tjq,gdzl,jjfs,gjbz,0 as dzbz from sh_tld where sh_tld.moditime>='{1}'"
						,as_corpid,as_lastdate);
					break;
				case "会员类型":
					// Has no corp id column; style comes from style1.
					ls_sqlsyntax =string.Format("select type,name,nature,disc,style1 as style,notes,moditime from vip_type where moditime>='{1}'"
						,as_corpid,as_lastdate);
					break;
				case "会员帐户":
					// Card accounts come from two sources. Every mag_card row is read, plus
					// vip_client rows whose code matches no mag_card id or card_face, so one card
					// never yields two accounts. An empty vip_type defaults to '01'. There is no
					// watermark, and moditime is the extraction time.
					ls_sqlsyntax=string.Format(@"select
	vip_books.id as ID,
	vip_books.id as MAIN_CARD,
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
from mag_card vip_books
union all
select
	code as ID,
	code as MAIN_CARD,
	'01' as CARD_TYPE,
	'Y' as CARD_STAT,
	(case when isnull(vip_type,'')='' then '01' else vip_type end) as vip_type,
	'正常' as state,
	'Y' as INTEGRAL_STATE,
	null as INTEGRAL_ALL,
	null as LOSEDATE,
	null as ORGAN,
	'' as REMARK,
	getdate() as moditime
from vip_client vip_books
where not exists(select 1 from mag_card where mag_card.id = vip_books.code or mag_card.card_face=vip_books.code)"
					,as_corpid,as_lastdate);
					break;
				case "会员卡信息":
					// Cards from vip_client are typed '03'. A mag_card card is typed '01' when a
					// vip_client shares its id and '02' otherwise. integral_all sums integral
					// times state, so rows (100, 1) and (30, -1) give 70, and a card with no rows
					// gives 0.
					ls_sqlsyntax=string.Format( @"
select
    code as book_id,
    code as card_id,
    code as card_face,
    isnull(guest_id,'') as customer_id,
    '03' as card_type,
    'STR' as AGENT_TYPE,
    (case when isnull(vip_type,'')='' then '01' else vip_type end) as vip_type,
    state,
    'Y' as INTEGRAL_STATE,
	0 as card_money,
	isnull((select sum(account_integral.integral*account_integral.state) from account_integral where account_integral.card_id=vip_cards.code),0) as integral_all,
    '0000' as organ,
    'vip_client导入' as remark,
	getdate() as valitime
from vip_client vip_cards
where code<>''
	-- and not exists(select 1 from mag_card where mag_card.id = vip_cards.code or mag_card.card_face=vip_cards.code)
union all
select
    id as book_id,
    id as card_id,
    card_face as card_face,
    isnull(guest_id,'') as customer_id,
    (case when exists(select 1 from vip_client where vip_client.code=vip_cards.id) then '01' else '02' end) as card_type,
    'STR' as agent_type,
    '01' as vip_type,
    '正常' as state,
    'Y' as integral_state,
	vip_cards.card_money as card_money,
	isnull((select sum(account_integral.integral*account_integral.state) from account_integral where account_integral.card_id=vip_cards.id),0) as integral_all,
    '0000' as organ,
    'mag_card导入' as remark,
	getdate() as valitime
from mag_card vip_cards
"
					,as_corpid,as_lastdate);
					break;
				case "储值卡余额":
					// Builds stored-value balances. Each mag_card yields a cash bag '00' holding
					// card_money and a gift bag '01' holding card_pre. Each vip_client not covered
					// by a mag_card yields one empty cash bag. The third branch's unnamed columns
					// take their names from the first branch of the union.
					ls_sqlsyntax=string.Format(@"select
	id as book_id,
	'00' as nature,
	'现金' as nature_name,
	'元' as unit,
	'正常' as state,
	card_money,
	'' as acceptid,
	'mag_card导入' as remark
from mag_card vip_bags
union all
select
	id as book_id,
	'01' as nature,
	'赠送' as nature_name,
	'元' as unit,
	'正常' as state,
	card_pre,
	'' as acceptid,
	'mag_card导入' as remark
from mag_card vip_bags
union all
select code as book_id,
	'00' as nature,
	'现金',
	'元',
	'正常',
	0,
	'',
	'vip_client导入'
from vip_client vip_bags
where not exists(select 1 from mag_card where mag_card.id = vip_bags.code or mag_card.card_face=vip_bags.code)"
					,as_corpid,as_lastdate);
					break;
				case "会员积分规则":
					// Rows with a null moditime are always included.
					ls_sqlsyntax=string.Format(@"select organ,sort,integral_line,integral,notes,state from vip_integral_set where moditime>='{1}' or moditime is null"
					,as_corpid,as_lastdate);
					break;
				case "顾客资料":
					// Customers filtered inclusively on moditime, with null moditime included. A
					// null MOBILE or remark becomes '', several contact and organ columns are
					// blank, and moditime is the extraction time.
					ls_sqlsyntax=string.Format( 
@"select
    ID,
    NAME,
    ID_TYPE,
    ID_CARD,
    OPERATOR,
    STATE,
    SEX,
    BIRTHDAY,
    MARRIED,
    isnull(MOBILE,'') as MOBILE,
    HOMEPHONE,
    '' as WORKPHONE,
    FAX,
    EMAIL,
    POSTCODE,
    PROVINCE,
    CITY,
    DISTRICT,
    ADDRESS,
    JOB,
    INCOME,
    MANAGER,
    RECDATE,
    VIP_CARD,
    ENGLISH_NAME,
    EMPLOYER,
    OCCUPATION,
    AGENTS_NAME,
    HOBBY,
    QUALIFICATION,
    '' as QQ,
    '' as WechatNo,
    '' as ORGAN,
    '' as DEPART,
    isnull(remark,'') as remark,
    getdate() as moditime
from guest vip_customers where moditime>='{1}' or moditime is null "
					,as_corpid,as_lastdate);
					break;
				case "会员积分":
					// One opening-balance row per card, dated today as yyyy.mm.dd, with both
					// totals summed over all of the card's rows. integral uses the same integral ×
					// state sum as the card query, and kd is the card id.
					ls_sqlsyntax =string.Format(
@"select
	convert(char(10),getdate(),102)  as busdate,
	card_id as book_id,
	card_id as card_id,
	card_id as card_face,
	'0000' as organ,
	'' as depart,
	'SYSTEM' AS billid,
	'期初余额' as resume,
	sum(sum_price) as sum_price,
	sum(integral*state) as integral,
	1 as state,
	'SYSTEM' as posid,
	'0000' as organ_code,
	card_id as kd
from 
	account_integral
group by card_id"
					,as_corpid,as_lastdate);
					break;
				case "会员消费记录":
					// Opening entries for cards with positive cash ('00', from card_money) and
					// positive gift value ('01', from card_pre). kd carries the nature prefix, so
					// a card with both gets two distinct keys, '00,C1' and '01,C1'.
					ls_sqlsyntax =string.Format(@"select
	convert(char(10),getdate(),102)   as busdate,
    id as book_id,
    id as card_id,
    card_face,
    'SYSTEM' as billid,
    '期初余额' as resume,
    '00' as nature,
    'SYSTEM' as acceptid,
    0 as sum_sell,
    card_money as money,
    1 as state,
    '0000' as organ,
    '00,' + id as kd
from mag_card vip_card_jns
where card_money>0
union all
select
	convert(char(10),getdate(),102)   as busdate,
    id as book_id,
    id as card_id,
    card_face,
    'SYSTEM' as billid,
    '期初余额' as resume,
    '01' as nature,
    'SYSTEM' as acceptid,
    0 as sum_sell,
    card_pre as money,
    1 as state,
    '0000' as organ,
    '01,' + id as kd
from mag_card vip_card_jns
where card_pre>0
"
					,as_corpid,as_lastdate);
					break;
                case "营业中收银流水":
					// Whole current-day table with no filter. KD is "depart,posid,nd".
					ls_sqlsyntax = string.Format(@"select
	'{0}' AS CORPID,
	SELLDATE,
	POSID,
	RECEIPT,
	RECEID,
	CODE,
	AMOUNT,
	SUM_SELL,
	DEPART,
	DISCOUNT,
	PRICE,
	AGIO,
	TYPE,
	REGION,
	SELLER,
	CARDID,
	PAYMENT,
	rtrim(depart) + ',' + rtrim(POSID) + ',' + CONVERT(CHAR(20),SELL_WASTE_DAY.ND) AS KD,
	BARCODE,
	ZG_AGIO,
	SELLTYPE
from sell_waste_day",as_corpid,as_lastdate);
					break;
				case "收银流水":
					// Whole history table. KD is "posid,nd" without the department.
					ls_sqlsyntax = string.Format(@"select
	'{0}' AS CORPID,
	SELLDATE,
	POSID,
	RECEIPT,
	RECEID,
	CODE,
	AMOUNT,
	SUM_SELL,
	DEPART,
	DISCOUNT,
	PRICE,
	AGIO,
	TYPE,
	REGION,
	SELLER,
	CARDID,
	PAYMENT,
	POSID + ',' + CONVERT(CHAR(20),SELL_WASTE_ALL.ND) AS KD,
	BARCODE,
	ZG_AGIO,
	SELLTYPE
from sell_waste_all",as_corpid,as_lastdate);
					break;
				case "当日收银流水备份":
					// The backup table is aliased as sell_waste_day so the shared KD expression
					// resolves. Rows are limited by a fixed selldate literal, not by the
					// watermark.
					ls_sqlsyntax = string.Format(@"select
	'{0}' AS CORPID,
	SELLDATE,
	POSID,
	RECEIPT,
	RECEID,
	CODE,
	AMOUNT,
	SUM_SELL,
	DEPART,
	DISCOUNT,
	PRICE,
	AGIO,
	TYPE,
	REGION,
	SELLER,
	CARDID,
	PAYMENT,
	POSID + ',' + CONVERT(CHAR(20),SELL_WASTE_DAY.ND) AS KD,
	BARCODE,
	ZG_AGIO,
	SELLTYPE
from sell_waste_bak sell_waste_day where selldate>='2016-08-25' "
					,as_corpid,as_lastdate);
					break;
                case "费用参数":
                    // Fee parameters are the code_sys rows of class '55', with fixed option texts
                    // and state '正常'.
                    ls_sqlsyntax = string.Format(
@"select
	'{0}' as corpid,
	'55' as class,
	code,
	name,
	null  as unit,
	option1,
	null as option2,
	option1_c,
	'' as option2_c,
	option3_c,
	'合同费用' as option4_c,
	'普通' as option5_c,
	'正常' as state 
from code_sys code_list
where code_list.class='55'",as_corpid,as_lastdate);
					break;
                case "合同费用":
                    // Full contract fee table. KD joins id, no, code and item with no separators.
                    ls_sqlsyntax = string.Format(
@"select
	ID,
	ORGAN,
	NO,
	isnull(CODE,'') as CODE,
	ITEM,
	TYPE,
	AMOUNT,
	UNIT,
	COUNTTARGET,
	PAYSTYLE,
	STATE,
	PAYDATE,
	SUM_PAY,
	FEE_TYPE,
	ISRATE,
	STARTDATE,
	ENDDATE,
	MARK,
	'' as REMARK,
	CONTRACT_FEE.id + CONTRACT_FEE.no + CONTRACT_FEE.CODE + CONTRACT_FEE.ITEM as KD
from contract_fee",as_corpid,as_lastdate);
					break;
                case "电子称条码":
                    // Each scale PLU becomes a barcode converted to char(10) for its item, taken
                    // from SH_TLD aliased as COMM_BARCODE. The date filter is strict.
                    ls_sqlsyntax = string.Format(
@"SELECT
	'{0}' AS CORPID,
	convert(char(10),plu) as BARCODE,
	CODE,
	null as SIZE,
	null as COLOR,
	'' as REMARK
FROM SH_TLD COMM_BARCODE where moditime>'{1}' "
					,as_corpid,as_lastdate);
					break;
                case "收银员对帐表":
                    // Cashier totals are grouped by day, branch, cashier, name and payment type,
                    // summing SUM_ACC into SUM_SELL. Style 112 turns BUSDATE into an eight-digit
                    // yyyymmdd string at the front of KD.
                    ls_sqlsyntax = string.Format(
@"select
	'{0}' as CORPID,
	RECEIVE_REPO.BUSDATE,
	DEPART.BRANCH_ID AS ORGAN,
	RECEIVE_REPO.CODE,
	RECEIVE_REPO.NAME,
	RECEIVE_REPO.PAYMENT,
	'' AS REGION,
	SUM(RECEIVE_REPO.SUM_ACC) AS SUM_SELL,
	SUM(RECEIVE_REPO.SUM_TICKET) AS SUM_TICKET,
	0 AS SUM_ACC,
	0 AS SUM_ERR,
	'' as BILLID,
	(select message from system_config where code='MS') as ORGAN_CODE,
	CONVERT(CHAR(8),RECEIVE_REPO.BUSDATE,112) + ',' + RTRIM(DEPART.BRANCH_ID) + ',' + RTRIM(RECEIVE_REPO.CODE) + ',' + RTRIM(RECEIVE_REPO.PAYMENT) KD
FROM RECEIVE_REPO,DEPART
WHERE RECEIVE_REPO.DEPART=DEPART.CODE
GROUP BY 
		RECEIVE_REPO.BUSDATE,
	DEPART.BRANCH_ID,
	RECEIVE_REPO.CODE,
	RECEIVE_REPO.NAME,
	RECEIVE_REPO.PAYMENT",as_corpid,as_lastdate);
					break;
                case "库存汇总":
					// shop_comm rows whose type starts with 'S' carry 'S' plus a department code,
					// and substring from position 2 strips it, so 'S0101' gives depart '0101'. The
					// organ is looked up by rebuilding 'S' + code. Both *= joins are outer joins,
					// so items without stock rows still appear, with null amounts. Only the
					// watermark placeholder is used.
					ls_sqlsyntax = string.Format(
@"select
    rtrim(substring(shop_comm.type,2,20)) + ',' + shop_comm.tbname as ID,
    (select max(branch_id) from depart where 'S' + rtrim(depart.code)=shop_comm.type) as organ,
    substring(shop_comm.type,2,20) as depart,
    shop_comm.tbname as code,
    sum(cur_stock.amount) as amount,
    sum(cur_stock.sum_cost) as sum_cost,
    isnull(max(cur_stock.provider),'') as provider,
    isnull(max(cur_stock.jyfs),'') as jyfs,
    rtrim(substring(shop_comm.type,2,20)) + ',' + shop_comm.tbname as KD
from xxywl shop_comm,cur_stock 
where 
	shop_comm.busdate>='{1}'
	and shop_comm.type like 'S%'
	and shop_comm.tbname<>''
	and shop_comm.tbname*=cur_stock.code
	and shop_comm.type*='S' + rtrim(cur_stock.depart)
group by
      shop_comm.type,shop_comm.tbname "
                        ,organ,as_lastdate);
                    break;
			}
			// Empty when as_name matched no case, or matched "数据清理".
			return ls_sqlsyntax;
        }

        /// <summary>
        /// Lists the organs plus the departments with nature 'M2' and grade '是'. Those departments
        /// are marked with nature 9, and the whole union is sorted by code. {0} is filled from
        /// corpid, which belongs to the base class.
        /// </summary>
        public override List<xdic> GetServerList(IForestConnection hc)
        {
            string SQL = string.Empty;

            SQL = string.Format(@"select 
					'{0}' AS CORPID,
					rtrim(code) AS BRANCH_ID,
					rtrim(CODE) as code,
					NAME,
					nature,
					STATE
				from organ organ
				union all
select 
					'{0}' AS CORPID,
					branch_id AS BRANCH_ID,
					rtrim(CODE) as code,
					NAME,
					9 as nature,
					STATE
				from depart organ
				where nature='M2' and grade='是'
order by code
",corpid);

            // The 'as' cast yields null instead of throwing if GetSQLJSon returns some other type,
            // and that null is what the caller receives.
            List<xdic> list = hc.GetSQLJSon(SQL) as List<xdic>;
            return list;
        }
    }
}
