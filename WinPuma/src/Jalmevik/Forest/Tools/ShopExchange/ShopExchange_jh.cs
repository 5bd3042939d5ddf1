/*
 * Builds SQL Server SELECT statements that read a store's source tables (vendor, goods_inf,
 * gather_sale, goods_stock, tc_card, tbc_card and others) and reshape their rows into the column
 * layout of a named exchange target. The constructor fills ShopExchangeList with the
 * comma-separated target names. GetShopExchangeList returns those names, adding 附加条码 only when a
 * t_sno_barcode user table exists. GetShopExchangeSyntax turns one name into query text and
 * returns it without running it. The queries share key rules, such as the vendor-code rewrite and
 * the '70'/'71' code prefixes, so rows from different targets refer to each other consistently.
 */
using System;
using System.Data;
using Jalmevik.Forest;
using System.Text;
using System.Windows.Forms;
using Jalmevik.Data;

namespace Jalmevik.Forest.Tools.ShopExchange
{
	/// <summary>
	/// Supplies the source-side SQL for ShopExchange by overriding its list and syntax methods.
	/// </summary>
	public  class ShopExchange_jh : ShopExchange
	{
		public ShopExchange_jh()
		{
			// The order and spelling here must match the case labels in GetShopExchangeSyntax,
			// since each name is passed back as as_name.
			ShopExchangeList = "供应商资料,产品目录,商品资料,整件组合商品,商品条码,商品部门,商品类别,商品特价,商品库存,联营降扣,进销存明细,收银员列表,收银员权限,收银功能,收银机列表,收银机配置,收银机键位图,电子称资料,PLU资料,会员类型,会员帐户,会员卡信息,储值卡余额,会员积分规则,顾客资料,会员积分,会员消费记录";
		}

		/// <summary>
		/// Returns the SELECT text for the target named by as_name, with as_corpid inserted
		/// wherever {0} appears; a name with no matching case returns the empty string.
		/// </summary>
		public override string GetShopExchangeSyntax(IForestConnection sqlconn, string as_corpid,string as_name,ref string as_lastdate,ref string as_lastnd,ref string as_sqlpre)
		{
			string ls_sql = string.Empty;
			string ls_by=string.Empty;
			string ls_name=string.Empty;
			string as_cur=string.Empty;

			// Doubles single quotes because as_corpid is pasted inside a quoted SQL literal; for
			// example, A'B becomes A''B and stays one string value.
			if (as_corpid != null) as_corpid = as_corpid.Replace("'", "''");
				   
			// Runs select getdate() on the connection before any query is built, so every call
			// needs a usable connection even for unknown names.
			as_cur="select getdate()";
			ls_name=sqlconn.GetString(as_cur);


			switch(as_name)
			{
				case "供应商资料":
					// Vendor codes that are exactly 3 characters after rtrim get '500' prepended,
					// e.g. 'A12' becomes '500A12'; longer or shorter codes pass unchanged. The
					// same rewrite is repeated for PROVIDER in the goods and stock queries, so
					// they must change together.
					ls_sql = string.Format(@"SELECT
	'{0}' AS CORPID,
	(case when datalength(rtrim(vendorcode))=3 then '500' + rtrim(vendorcode) else vendorcode end) as CODE,
	vendorname as NAME,
	'' as CORPORATION,
	'' as POSTCODE,
	LINKMAN,
	FAX,
	ADDRESS,
	telphone as PHONE,
	Hand_tel as HANDSET,
	'' as BP,
	'' as EMAIL,
	'' as BANK,
	'' as ACCOUNT,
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
	JYFS,
	getdate() as MODITIME,
	null as MANAGER,
	'' as ORGAN_CODE,
	7 as SERVICE_DATE,
	'' AS SPELL,
	null as REMARK,
	vendorcode AS UNIONCODE
FROM  vendor PROVIDER", 
					as_corpid,as_lastdate);		
					break;
				// Builds one contract per vendor, with ID 'ZDHT' plus the rewritten vendor code;
				// the stock query rebuilds the same string as contractid. BALANCE keeps jyfs when
				// it is 联营 or 租赁 and otherwise becomes 现金采购.
				case "供应商合同":
					ls_sql=string.Format(@"select
	null as ND,
	'{0}' as CORPID,
	'ZDHT' + (case when datalength(rtrim(vendorcode))=3 then '500' + rtrim(vendorcode) else vendorcode end) as ID,
	jyfs as OPSTYLE,
	0 as COST_FS,
	(case when datalength(rtrim(vendorcode))=3 then '500' + rtrim(vendorcode) else vendorcode end) as PROVIDER,
	(case when jyfs not in ('联营','租赁') then '现金采购' else jyfs end) as BALANCE,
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
	jypp as MARK,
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
from vendor contract",
					as_corpid,as_lastdate);		
					break;		
				// Unions three row sources: single goods use sno as CODE; goods with a non-empty
				// dbarcode add a whole-pack row coded '70' + sno, priced from large_saleprice with
				// cost inprice_new * large_num; gather_sale rows joined to goods by barcode add
				// rows coded '71' + gather_sno, with cost inprice_new * thisnum. INCOMETAX is
				// inrate * 100 unless that exceeds 100, e.g. 0.13 gives 13 but 2 gives 17. KEEPDAY
				// is 0 when offset is null, empty or holds any non-digit ('3d' gives 0, '30' gives
				// 30).
				case "商品资料":
					ls_sql=string.Format(@"select
	'{0}' as CORPID,
	sno as CODE,
	barcode as MAIN_BARCODE,
	sname as NAME,
	standard as SPEC,
	dept as SORT,
	'件' as PACKAGE,
	sunit as UNIT,
	large_num as CONVERSION,
	inprice_new as COSTPRICE,
	saleprice as PRICE,
	vipprice as MEMPRICE,
	saleprice as BATCHPRICE,
	'A' as INVOICE,
	0 as TRADEPRICE,
	(case when inrate * 100 > 100 then 17 else inrate * 100 end) as INCOMETAX,
	0 as SPECTAX,
	(case when datalength(rtrim(vendorcode))=3 then '500' + rtrim(vendorcode) else vendorcode end) as PROVIDER,
	'' as PRODUCER,
	(case when isnull(offset,'')='' or offset like '%[^0-9]%' then 0 else convert(int,offset) end) as KEEPDAY, 
	'' as GRADE,
	(case when stype_check>=3 then '联营号' else '单品' end) NATURE,
	'先进先出' as COSTCHECK,
	'SYSTEM' as OPERATOR,
	getdate() as RECDATE,
	getdate() as PRICEDATE,
	'正常' as STATE,
	'' as BALANCE,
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
	agiorate as RATE,
	sno as MARK,
	null as FACTORY,
	null as SENDAGE,
	null as SEASON,
	null as IN_DATE,
	null as TEST_MARKET,
	null as COMM_TYPE,
	(case when datalength(rtrim(barcode))<=5 then 0 else 1 end) as JJFS
from goods_inf commodity
union all
select
	'{0}' as CORPID,
	'70' + sno as CODE,
	dbarcode as MAIN_BARCODE,
	rtrim(sname)+'[整件]' as NAME,
	standard as SPEC,
	dept as SORT,
	'件' as PACKAGE,
	sunit as UNIT,
	large_num as CONVERSION,
	inprice_new * large_num as COSTPRICE,
	large_saleprice as PRICE,
	large_saleprice as MEMPRICE,
	large_saleprice as BATCHPRICE,
	'A' as INVOICE,
	0 as TRADEPRICE,
	(case when inrate * 100 > 100 then 17 else inrate * 100 end) as INCOMETAX,
	0 as SPECTAX,
	(case when datalength(rtrim(vendorcode))=3 then '500' + rtrim(vendorcode) else vendorcode end) as PROVIDER,
	'' as PRODUCER,
	(case when isnull(offset,'')='' or offset like '%[^0-9]%' then 0 else convert(int,offset) end) as KEEPDAY,
	'' as GRADE,
	'组装商品' as  NATURE,
	'先进先出' as COSTCHECK,
	'SYSTEM' as OPERATOR,
	getdate() as RECDATE,
	getdate() as PRICEDATE,
	'正常' as STATE,
	'' as BALANCE,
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
	agiorate as RATE,
	'70' + sno as MARK,
	null as FACTORY,
	null as SENDAGE,
	null as SEASON,
	null as IN_DATE,
	null as TEST_MARKET,
	null as COMM_TYPE,
	1 as JJFS
from goods_inf commodity
where dbarcode is not null 
	and dbarcode<>''
union all
select
	'{0}' as CORPID,
	'71' + gather_sale.gather_sno as CODE,
	gather_sale.gather_sno as MAIN_BARCODE,
	rtrim(gather_sale.sname) + '[整件]' as NAME,
	commodity.standard as SPEC,
	commodity.dept as SORT,
	'件' as PACKAGE,
	commodity.sunit as UNIT,
	gather_sale.thisnum as CONVERSION,
	commodity.inprice_new * gather_sale.thisnum as COSTPRICE,
	gather_sale.thisprice as PRICE,
	gather_sale.thisprice as MEMPRICE,
	gather_sale.thisprice as BATCHPRICE,
	'A' as INVOICE,
	0 as TRADEPRICE,
	(case when inrate * 100 > 100 then 17 else inrate * 100 end) as INCOMETAX,
	0 as SPECTAX,
	(case when datalength(rtrim(vendorcode))=3 then '500' + rtrim(vendorcode) else vendorcode end) as PROVIDER,
	'' as PRODUCER,
	(case when isnull(offset,'')='' or offset like '%[^0-9]%' then 0 else convert(int,offset) end) as KEEPDAY,
	'' as GRADE,
	'组装商品' as  NATURE,
	'先进先出' as COSTCHECK,
	'SYSTEM' as OPERATOR,
	getdate() as RECDATE,
	getdate() as PRICEDATE,
	'正常' as STATE,
	'' as BALANCE,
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
	agiorate as RATE,
	'71' + gather_sale.gather_sno as MARK,
	null as FACTORY,
	null as SENDAGE,
	null as SEASON,
	null as IN_DATE,
	null as TEST_MARKET,
	null as COMM_TYPE,
	1 as JJFS
from goods_inf commodity,gather_sale
where gather_sale.barcode is not null
	and gather_sale.barcode<>''
	and gather_sale.gather_sno is not null
	and gather_sale.gather_sno<>''
	and gather_sale.barcode=commodity.barcode",
					as_corpid,as_lastdate);		
					break;		
				// Links each '70' and '71' pack code to its base goods code and quantity, using
				// the same prefixes and filters as the whole-pack rows in 商品资料, so the two result
				// sets line up.
				case "整件组合商品":
					ls_sql=string.Format(@"select '{0}' as corpid,'70' + sno as id,sno as code,large_num as amount from goods_inf commodity_chi where dbarcode is not null and dbarcode<>''
union all
select 
	'{0}' as corpid,
	'71' + commodity_chi.gather_sno as id,
	goods_inf.sno as code,
	commodity_chi.thisnum as amount 
from gather_sale commodity_chi,goods_inf 
where commodity_chi.barcode=goods_inf.barcode
",
					as_corpid,as_lastdate);		
					break;		
				// Emits barcode-to-code pairs for plain goods, for dbarcode mapped to the '70'
				// code, and for gather_sno mapped to the '71' code; the third branch filters no
				// empty values.
				case "商品条码":
					ls_sql=string.Format(@"SELECT
	'{0}' AS CORPID,
	BARCODE,
	sno as CODE,
	null as SIZE,
	null as COLOR,
	null as REMARK
FROM goods_inf COMM_BARCODE
where barcode is not null
	and barcode<>''
union all
SELECT
	'{0}' AS CORPID,
	dBARCODE,
	'70' + sno as CODE,
	null as SIZE,
	null as COLOR,
	null as REMARK
FROM goods_inf COMM_BARCODE
where dbarcode is not null
	and dbarcode<>''
union all
SELECT
	'{0}' AS CORPID,
	gather_sno,
	'71' + gather_sno as CODE,
	null as SIZE,
	null as COLOR,
	null as REMARK
FROM gather_sale COMM_BARCODE
",
					as_corpid,as_lastdate);
					break;
				// Reachable only from the name that GetShopExchangeList adds once t_sno_barcode
				// exists, so this query runs only against a database that has that table.
				case "附加条码":
					ls_sql=string.Format(@"select
	'{0}' AS CORPID,
	barcode,
	sno as CODE,
	null as SIZE,
	null as COLOR,
	null as REMARK
FROM t_sno_barcode COMM_BARCODE
",
				   as_corpid,as_lastdate);
					break;				
				// Keeps only goods whose trimmed barcode is exactly 5 long by datalength, which
				// counts bytes; jjfs is 0 when sunit is one of the listed kilogram spellings and 1
				// otherwise.
				case "PLU资料":
					ls_sql=string.Format(@"select 
	barcode as plu,
	'{0}' as corpid,
	sno as code,
	0 as zh,
	0 as pz,
	0 as cfwb,
	0 as taxno,
	(case when isnull(offset,'')='' or offset like '%[^0-9]%' then 0 else convert(int,offset) end) as bzq,
	0 as tjq,
	0 as gdzl,
	(case when sunit in ('kg','千克','公斤','1000g','1000克') then 0 else 1 end) as jjfs,
	0 as gjbz,
	0 as dzbz 
	from goods_inf sh_tld 
	where barcode is not null and barcode<>''
	and datalength(rtrim(barcode))=5",
					as_corpid,as_lastdate);		
					break;		
				// Maps each goods_class row to a sort with fixed tax and zero discount columns.
				case "商品类别":
					ls_sql=string.Format(@"select '{0}' as CORPID,id as CODE,sname as NAME,17 as SALE_TAX,'' as REMARK,0 as JDL_DK,0 as JDL_SJ,0 as JKV_HYJ,null as DISCOUNT from goods_class comm_sort",as_corpid,as_lastdate);		
					break;	
				// Each price-change row becomes an all-day promotion from sdate 00:00 to edate
				// 23:59; KD joins the trimmed bill_number, sno and barcode into one key. The edate
				// filter drops rows that ended before a fixed cutoff.
				case "商品特价":
					ls_sql=string.Format(@"select
'{0}' as CORPID, 
bill_number as BILLID, 
'' as VIP_TYPE, 
'' as DEPART, 
sno as CODE, 
newsaleprice as SPEC_PRICE, 
null as AGIO, 
sdate AS STARTDATE, 
'00:00' AS STARTTIME, 
edate as ENDDATE, 
'23:59' as ENDTIME, 
0 as MINAMOU_BUY, 
0 as MAXAMOU_BUY, 
0 as AMOUNT, 
0 as LOW_AGIO, 
0 as SUM_SELL, 
'商品特价促销' as BILL_TYPE, 
rtrim(bill_number) + rtrim(sno) + rtrim(barcode) as KD
from change_saleprice_date pop_info where edate>'2016/07/28'",as_corpid,as_lastdate);		
					break;	
				// Inner joins stock to goods_inf and vendor, so stock rows whose goods or vendor
				// row is missing are left out. SUM_PRICE is stock_num * saleprice rounded to 2
				// places, e.g. 3 * 4.995 = 14.985 gives 14.99.
				case "商品库存":
					ls_sql=string.Format(@"select
	'{0}' as CORPID,
	'0001' as DEPART,
	cur_stock.sno as CODE,
	cur_stock.sno as ACCEPTID,
	cur_stock.stock_num as  AMOUNT,
	round(cur_stock.stockamount,2) SUM_COST,
	ROUND(cur_stock.stock_num * goods_inf.saleprice,2) AS SUM_PRICE,
	null as VALIDATE,
	null as BUSDATE,
	(case when datalength(rtrim(goods_inf.vendorcode))=3 then '500' + rtrim(goods_inf.vendorcode) else goods_inf.vendorcode end) as PROVIDER,
	10 as PRIORITY,
	cur_stock.sno as BARCODE,
	'A' as ACCTYPE,
	vendor.jyfs AS JYFS,
	17 as TAX,
	0 as COST_STATU,
	'ZDHT' + (case when datalength(rtrim(goods_inf.vendorcode))=3 then '500' + rtrim(goods_inf.vendorcode) else goods_inf.vendorcode end) as contractid,
	rtrim(cur_stock.sno) + ',' + rtrim(cur_stock.barcode) as KD
from goods_stock cur_stock,goods_inf,vendor
where cur_stock.sno=goods_inf.sno
	and goods_inf.vendorcode=vendor.vendorcode",
					as_corpid,as_lastdate);		
					break;
				// Passes the cashier password column through unchanged.
				case "收银员列表":
					ls_sql=string.Format(@"select
'{0}' as corpid,
clerkno as code,
clerkname as name,
password,
'正常' as state
from clerk_datail PERSONNEL",as_corpid,as_lastdate);
					break;						
				// Filters sysobjects to its own entry to get one row of constants, giving a single
				// member type '01'.
				case "会员类型":
					ls_sql=string.Format(
						@"select '01' as type,'会员卡' as name,'' as nature,0 as disc,'' as notes,getdate() as moditime from sysobjects vip_type where name='sysobjects'",as_corpid,as_lastdate);
					break;
				// tbc_card cards take CARD_TYPE '02'; tc_card cards become '01' only when their
				// cardno is not in tbc_card, so a card number present in both tables yields one
				// row.
				case "会员帐户":
					ls_sql=string.Format(@"select
	vip_books.cardno as ID,
	isnull(vip_books.cardno,'') as MAIN_CARD,
	'02' as CARD_TYPE,
	'Y' as CARD_STAT,
	'01' as vip_type,
	'正常' as state,
	'Y' as INTEGRAL_STATE,
	null as INTEGRAL_ALL,
	null as LOSEDATE,
	null as ORGAN,
	'' as REMARK,
	getdate() as moditime
from tbc_card vip_books
union all
select
	vip_books.cardno as ID,
	isnull(vip_books.cardno,'') as MAIN_CARD,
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
from tc_card vip_books
where cardno not in (select cardno from tbc_card)",
					as_corpid,as_lastdate);
					break;
				// customer_id is 不记名 when sname is empty or a listed placeholder and cardidentity
				// is empty, and otherwise 'G' + cardno, the same form as the customer ID in 顾客资料.
				case "会员卡信息":
					ls_sql=string.Format(@"select
    cardno as book_id,
    cardno as card_id,
    cardno as card_face,
    (case when (sname is null or sname='' or sname='无名' or sname='未知') and isnull(cardidentity,'')='' then '不记名' else 'G' + cardno end) as customer_id,
    '03' as card_type,
    'STR' as agent_type,
    '01' as vip_type,
    '正常' as state,
    'Y' as integral_state,
    '0000' as organ,
    'tc_card导入' as remark
from tc_card vip_cards
where cardno not in (select cardno from tbc_card)
union all
select
    cardno as book_id,
    cardno as card_id,
    cardno as card_face,
    (case when (sname is null or sname='' or sname='无名' or sname='未知') and isnull(cardidentity,'')='' then '不记名' else 'G' + cardno end) as customer_id,
    '02' as card_type,
    'STR' as agent_type,
    '01' as vip_type,
    '正常' as state,
    'Y' as integral_state,
    '0000' as organ,
    'tbc_card导入' as remark
from tbc_card vip_cards
",
					as_corpid,as_lastdate);
					break;
				// tbc_card cards carry their amount as balance, and tc_card-only cards get 0; the
				// second branch's columns take their names from the first branch through the
				// union.
				case "储值卡余额":
					ls_sql=string.Format(@"select
	cardno as book_id,
	'00' as nature,
	'现金' as nature_name,
	'元' as unit,
	'正常' as state,
	amount as card_money,
	'' as acceptid,
	'tbc_card导入' as remark
from tbc_card vip_bags
union all
select cardno as book_id,
	'00' as nature,
	'现金',
	'元',
	'正常',
	0,
	'',
	'tc_card导入'
from tc_card vip_bags
where cardno not in (select cardno from tbc_card)",
					as_corpid,as_lastdate);
					break;
				// Produces one rule per goods_class id, each with integral_line and integral both
				// set to 1.
				case "会员积分规则":
					ls_sql=string.Format(@"select '0001' as organ,id as sort,1 as integral_line,1 as integral,'' as notes,'正常' as state,getdate() as moditime from goods_class vip_integral_set ",as_corpid,as_lastdate);
					break;

				// Leaves out anonymous cards (placeholder or empty sname with no cardidentity), so
				// the ID case never yields null for rows that pass. Only the tc_card branch trims
				// ID_CARD to 18 characters and keeps BIRTHDAY, and only when it matches the
				// dddd-dd-dd pattern.
				case "顾客资料":
					ls_sql=string.Format(@"select
	(case when(sname is null or sname = '' or sname = '无名' or sname = '未知' or sname='会员') and isnull(cardidentity, '') = '' then null else 'G' + cardno end) as ID,
    sname as NAME,
    '身份证' as ID_TYPE,
    substring(cardidentity,1,18) as ID_CARD,
    'SYSTEM' as OPERATOR,
    '正常' as STATE,
    SEX,
    (case when BIRTHDAY like '[0-9][0-9][0-9][0-9]-[0-9][0-9]-[0-9][0-9]' then BIRTHDAY else null end) as BIRTHDAY,
    0 as MARRIED,
    handtel as MOBILE,
    tel as HOMEPHONE,
    '' as WORKPHONE,
    null as FAX,
    email as EMAIL,
    null as POSTCODE,
    null as PROVINCE,
    null as CITY,
    null as DISTRICT,
    addr as ADDRESS,
    null as JOB,
    null as INCOME,
    null as MANAGER,
    getdate() as RECDATE,
    cardno as VIP_CARD,
    null as ENGLISH_NAME,
    null as EMPLOYER,
    null as OCCUPATION,
    null as AGENTS_NAME,
    null as HOBBY,
    null as QUALIFICATION,
    '' as QQ,
    '' as WechatNo,
    '' as ORGAN,
    '' as DEPART,
    '' as remark,
    getdate() as moditime
from tc_card vip_customers
where not((sname is null or sname = '' or sname = '无名' or sname = '未知' or sname='会员') and isnull(cardidentity,'')= '')
union all
select
    (case when (sname is null or sname='' or sname='无名' or sname='未知' or sname='会员') and isnull(cardidentity,'')='' then null else 'G' + cardno end) as ID,
    sname as NAME,
    '身份证' as ID_TYPE,
    cardidentity as ID_CARD,
    'SYSTEM' as OPERATOR,
    '正常' as STATE,
    SEX,
    null as BIRTHDAY,
    0 as MARRIED,
    handtel as MOBILE,
    tel as HOMEPHONE,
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
    cardno as VIP_CARD,
    null as ENGLISH_NAME,
    null as EMPLOYER,
    null as OCCUPATION,
    null as AGENTS_NAME,
    null as HOBBY,
    null as QUALIFICATION,
    '' as QQ,
    '' as WechatNo,
    '' as ORGAN,
    '' as DEPART,
    '' as remark,
    getdate() as moditime
from tbc_card vip_customers
where not ((sname is null or sname='' or sname='无名' or sname='未知' or sname='会员') and isnull(cardidentity,'')='')
order by name
",
					as_corpid,as_lastdate);
					break;
				// Writes one opening-balance row per tc_card card with today's date in style 102
				// (yyyy.mm.dd), carrying amountnow and centnow as the starting totals.
				case "会员积分":
					ls_sql=string.Format(@"select
	convert(char(10),getdate(),102)  as busdate,
	cardno as book_id,
	cardno as card_id,
	cardno as card_face,
	'0001' as organ,
	'' as depart,
	'SYSTEM' AS billid,
	'期初余额' as resume,
	amountnow as sum_price,
	centnow as integral,
	1 as state,
	'SYSTEM' as posid,
	'0001' as organ_code,
	cardno as kd
from 
	tc_card account_integral",
					as_corpid,as_lastdate);
					break;
				// Only tbc_card cards with amount above zero get an opening-balance entry; zero or
				// negative balances produce no row.
				case "会员消费记录":
					ls_sql=string.Format(@"select
	convert(char(10),getdate(),102)   as busdate,
    cardno as book_id,
    cardno as card_id,
    cardno as card_face,
    'SYSTEM' as billid,
    '期初余额' as resume,
    '00' as nature,
    'SYSTEM' as acceptid,
    0 as sum_sell,
    amount as money,
    1 as state,
    '0001' as organ,
    cardno as kd
from tbc_card vip_card_jns
where amount>0",
					as_corpid,as_lastdate);
					break;
			}
			// ls_sql is still the empty string here if as_name matched no case.
			return ls_sql;
		}

		/// <summary>
		/// Returns ShopExchangeList, extended with 附加条码 when the check below finds the table.
		/// </summary>
		public override string GetShopExchangeList()
		{
			string as_cur="";
			string ls_append=string.Empty;
			// Looks in sysobjects for a user table (type 'U') named t_sno_barcode, through the
			// inherited sqlca connection rather than a passed one.
			as_cur="select 1 from sysobjects where name='t_sno_barcode' and type='U'";
			if (sqlca.Exists(as_cur)) ls_append=",附加条码";
			return ShopExchangeList+ls_append;


		}

	}
}
