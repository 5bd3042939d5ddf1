/*
 * Builds, from the name of an export dataset, the text of one SQL Server SELECT that reads the
 * source shop database and renames its columns to a fixed target layout, with the company id
 * placed into the `CORPID`-style columns. The caller supplies the connection and the dataset name;
 * the method returns the query text and does not run it. Several datasets apply one shared rule to
 * supplier codes: a supplier that needs a second code gets one with its second character replaced
 * by '2'. Unknown dataset names give an empty string.
 */
using System;
using Jalmevik.Data;
using System.Data;
using System.Data.SqlClient;

using System.Text;
using System.Windows.Forms;

using Jalmevik.Forest;

using Microsoft.Win32;

namespace Jalmevik.Forest.Tools.ShopExchange
{
    /// <summary>
    /// Subclass of ShopExchange that supplies source-specific SQL through the GetShopExchangeSyntax
    /// override. The constructor adds nothing to the base constructor.
    /// </summary>
    public class ShopExchange_jy : ShopExchange
    {
        public ShopExchange_jy()
            :    base()
        {
        }
        
        /// <summary>
        /// Picks a SQL template by as_name and fills its {0} placeholders with the escaped
        /// as_corpid through string.Format. The result is query text only. Templates that never
        /// reference {0} come back unchanged apart from the formatting pass.
        /// </summary>
        public override string GetShopExchangeSyntax(IForestConnection sqlconn,
                            string as_corpid, string as_name, ref string as_lastdate, ref string as_lastnd, ref string as_sqlpre)
        {
            // Stays empty when no case below matches, so an unrecognised dataset name returns ""
            // rather than null.
            string returnstring = string.Empty;
            string sqlstring = string.Empty;
            string sqltime = string.Empty;
            string nowtime = string.Empty;

            // Doubles single quotes because the id is pasted inside '{0}' SQL literals: "A'B"
            // becomes "A''B". A null id stays null, and string.Format renders it as an empty
            // string, so CORPID comes out as ''.
            if (as_corpid != null) as_corpid = as_corpid.Replace("'", "''");

            sqlstring = @"select getdate()";
            nowtime = sqlconn.GetString(sqlstring);

            // The match is exact and case-sensitive on the Chinese dataset names, and there is no
            // default branch.
            switch (as_name)
            {
                // Supplier data: three UNION ALL branches split suppliers by contract type, so
                // each supplier gets at most one row. Any 01/02/05 contract gives 经销; 04 without
                // those gives 联营; 03 with none of 01/02/04/05 gives 租赁 with a rewritten code. For
                // example, ghsbh 'A123' becomes 'A' + '2' + '23' = 'A223'. Suppliers with no such
                // contract are left out. HANDSET keeps only the first 40 characters of telephone.
                case "供应商资料":
                    returnstring = string.Format(
@"SELECT
	'{0}' AS CORPID,
	ghsbh as CODE,
	ghsmc as NAME,
	'' as CORPORATION,
	'' as POSTCODE,
	lxr as LINKMAN,
	FAX,
	lxdz as ADDRESS,
	'' as PHONE,
	substring(telephone,1,40) as HANDSET,
	'' as BP,
	'' as EMAIL,
	khyh as BANK,
	zh as ACCOUNT,
	sh as TAXNUM,
	'' as ENT_TYPE,
	'' as ENT_NATURE,
	null as CREDIT,
	'SYSTEM' as OPERATOR,
	getdate() as RECDATE,
	'正常' as STATE,
	'A' as DISC_TYPE,
	null as NO,
	null as ORDER_TYPE,
	'经销' as JYFS,
	getdate() as MODITIME,
	null as MANAGER,
	'' as ORGAN_CODE,
	7 as SERVICE_DATE,
	'' AS SPELL,
	ghsbh as REMARK,
	ghsbh AS UNIONCODE
FROM  gh_sjbasicinfo PROVIDER
where exists(select 1 from SJ_SJHTXX contract where contract.ghsbh=provider.ghsbh and contract.jxlxid in ('01','02','05'))
union all
SELECT
	'{0}' AS CORPID,
	ghsbh as CODE,
	ghsmc as NAME,
	'' as CORPORATION,
	'' as POSTCODE,
	lxr as LINKMAN,
	FAX,
	lxdz as ADDRESS,
	'' as PHONE,
	substring(telephone,1,40) as HANDSET,
	'' as BP,
	'' as EMAIL,
	khyh as BANK,
	zh as ACCOUNT,
	sh as TAXNUM,
	'' as ENT_TYPE,
	'' as ENT_NATURE,
	null as CREDIT,
	'SYSTEM' as OPERATOR,
	getdate() as RECDATE,
	'正常' as STATE,
	'A' as DISC_TYPE,
	null as NO,
	null as ORDER_TYPE,
	'联营' as JYFS,
	getdate() as MODITIME,
	null as MANAGER,
	'' as ORGAN_CODE,
	7 as SERVICE_DATE,
	'' AS SPELL,
	ghsbh as REMARK,
	ghsbh AS UNIONCODE
FROM  gh_sjbasicinfo PROVIDER
where exists(select 1 from SJ_SJHTXX contract where contract.ghsbh=provider.ghsbh and contract.jxlxid='04')
	and not exists(select 1 from SJ_SJHTXX contract where contract.ghsbh=provider.ghsbh and contract.jxlxid in ('01','02','05'))
union all
SELECT
	'{0}' AS CORPID,
	(substring(ghsbh,1,1) + '2' + substring(ghsbh,3,10)) as CODE,
	ghsmc as NAME,
	'' as CORPORATION,
	'' as POSTCODE,
	lxr as LINKMAN,
	FAX,
	lxdz as ADDRESS,
	'' as PHONE,
	substring(telephone,1,40) as HANDSET,
	'' as BP,
	'' as EMAIL,
	khyh as BANK,
	zh as ACCOUNT,
	sh as TAXNUM,
	'' as ENT_TYPE,
	'' as ENT_NATURE,
	null as CREDIT,
	'SYSTEM' as OPERATOR,
	getdate() as RECDATE,
	'正常' as STATE,
	'A' as DISC_TYPE,
	null as NO,
	null as ORDER_TYPE,
	'租赁' as JYFS,
	getdate() as MODITIME,
	null as MANAGER,
	'' as ORGAN_CODE,
	7 as SERVICE_DATE,
	'' AS SPELL,
	ghsbh as REMARK,
	ghsbh as UNIONCODE
FROM  gh_sjbasicinfo PROVIDER
where exists(select 1 from SJ_SJHTXX contract where contract.ghsbh=provider.ghsbh and contract.jxlxid='03')
	and not exists(select 1 from SJ_SJHTXX contract where contract.ghsbh=provider.ghsbh and contract.jxlxid in ('01','02','05','04'))
", as_corpid, as_lastdate);
                    break;
                case "供应商合同":
                    returnstring = string.Format(
@"select
	null as ND,
	'{0}' as CORPID,
	'ZDHT' + ghsbh as ID,
	(case when jxlxid='04' then '联营' else '经销' end) as OPSTYLE,
	0 as COST_FS,
	ghsbh as PROVIDER,
	(case when jxlxid='04' then '联营' 
			when jsfsid='04' then '月结清'
			when jsfsid='01' then '实销抽单'
			when jsfsid='05' then '实销抽单'
			when jsfsid='06' then '现金采购'
			else '现金采购' end) as BALANCE,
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
	'' as MARK,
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
from SJ_SJHTXX contract
where ztbz='T'
	and sjbh in (select min(sjbh) as xx from SJ_SJHTXX aaaaa group by ghsbh)", as_corpid, as_lastdate);
                    returnstring = "";
                    break;
                // Goods data, restricted to codes starting with a digit (spbm like '[0-9]%'). The
                // left join keeps goods without a Sp_SXXX row, whose SORT falls back to 'aa'.
                // INCOMETAX is a percentage: an out-of-range sl or salesl (below 0 or at least 1)
                // forces 0.16. Otherwise a positive sl wins, else salesl is used, and the result
                // is multiplied by 100. For example, sl 0.13 gives 13, and sl 0 with salesl 0.09
                // gives 9. A null result gives 16.
                case "商品资料":
                    // PROVIDER comes from the contract matching the item's sjbh. For a type 02
                    // contract whose supplier also has a type 01 contract, the '2' code rewrite
                    // applies; everything else keeps ghsbh. NATURE checks spfixlx 98/22/44 first,
                    // then treats any type 02 contract as 联营号, else 单品. RATE is kdl × 100, for
                    // example 0.2 gives 20, or 0 without a contract. JJFS is 0 for trimmed units
                    // kg/千克/公斤, else 1.
                    returnstring = string.Format(
@"select
	'{0}' as CORPID,
	commodity.spbm as CODE,
	commodity.spcctm as MAIN_BARCODE,
	commodity.spmc as NAME,
	substring(commodity.gg,1,28) as SPEC,
	isnull(eCSpSXXX.zlbmid,'aa') as SORT,
	commodity.wldw as PACKAGE,
	commodity.dw as UNIT,
	isnull(commodity.wlbzs,1) as CONVERSION,
	isnull(commodity.pjjj,0) as COSTPRICE,
	commodity.nsjg as PRICE,
	commodity.hyjg as MEMPRICE,
	commodity.nsjg as BATCHPRICE,
	'A' as INVOICE,
	0 as TRADEPRICE,
	isnull((case when commodity.sl<0 or commodity.sl>=1 or commodity.salesl >= 1 or commodity.salesl<0 then 0.16 when commodity.sl>0 then commodity.sl else commodity.salesl end) * 100,16) as INCOMETAX,
	0 as SPECTAX,
	isnull((select (case when eCSjSJHTXX.HTLXID='01' then eCSjSJHTXX.ghsbh 
				when eCSjSJHTXX.HTLXID='02' and not exists(select 1 from SJ_SJHTXX contract where contract.ghsbh=eCGhSJBasicInfo.ghsbh and contract.HTLXID='01') then  eCSjSJHTXX.ghsbh
				when eCSjSJHTXX.HTLXID='02' and exists(select 1 from SJ_SJHTXX contract where contract.ghsbh=eCGhSJBasicInfo.ghsbh and contract.HTLXID='01') then substring(eCSjSJHTXX.ghsbh,1,1) + '2' + substring(eCSjSJHTXX.ghsbh,3,10)
				else eCSjSJHTXX.ghsbh
			end) from SJ_SJHTXX eCSjSJHTXX,gh_sjbasicinfo eCGhSJBasicInfo where eCSjSJHTXX.sjbh=eCSpSXXX.sjbh and eCSjSJHTXX.ghsbh =eCGhSJBasicInfo.ghsbh),'') as provider,
	-- isnull((select ghsbh from eCSjSJHTXX where eCSjSJHTXX.sjbh=eCSpSXXX.sjbh),'aa') as PROVIDER,
	'' as PRODUCER,
	eCSpSXXX.bzqts as KEEPDAY, 
	'' as GRADE,
	(case when eCSpSXXX.spfixlx='98' then '生鲜成品'
			when eCSpSXXX.spfixlx='22' then '组装商品'
			when eCSpSXXX.spfixlx='44' then '联营号'
			when exists(select 1 from SJ_SJHTXX eCSjSJHTXX where eCSjSJHTXX.sjbh=eCSpSXXX.sjbh and eCSjSJHTXX.HTLXID='02') then '联营号' 
			else '单品' end) NATURE,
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
	isnull((select kdl * 100 from SJ_SJHTXX eCSjSJHTXX where eCSjSJHTXX.sjbh=eCSpSXXX.sjbh),0) as RATE,
	commodity.spbm as MARK,
	null as FACTORY,
	null as SENDAGE,
	null as SEASON,
	null as IN_DATE,
	null as TEST_MARKET,
	null as COMM_TYPE,
	(case when ltrim(rtrim(commodity.dw)) in ('kg','千克','公斤') then 0 else 1 end) as JJFS
from uv_spinfo commodity left join Sp_SXXX eCSpSXXX on commodity.spbm=eCSpSXXX.spbm
where commodity.spbm like '[0-9]%'", as_corpid, as_lastdate);
                    break;
                // Product catalogue: one row per supplier price row (SJ_SJGHXX) joined to its
                // contract on sjbh. The provider uses the same type 01/02 code rule as goods, and
                // id is 'ZDHT' plus that code. For example, a type 02 contract of 'B0101', whose
                // supplier also holds a type 01 contract, yields provider 'B2101' and id
                // 'ZDHTB2101'. kd joins the trimmed contract number and goods code with a comma.
                case "产品目录":
                    returnstring = string.Format(
@"select 
							'{0}' as corpid,
							'ZDHT' + (case when contract.HTLXID='01' then contract.ghsbh
									when contract.HTLXID='02' and not exists(select 1 from SJ_SJHTXX c1 where c1.ghsbh=contract.ghsbh and c1.HTLXID='01') then  contract.ghsbh
									when contract.HTLXID='02' and exists(select 1 from SJ_SJHTXX c1 where c1.ghsbh=contract.ghsbh and c1.HTLXID='01') then  substring(contract.ghsbh,1,1) + '2' + substring(contract.ghsbh,3,10)
									else contract.ghsbh
								end) as id,
							'' as organ,
							(case when contract.HTLXID='01' then contract.ghsbh
									when contract.HTLXID='02' and not exists(select 1 from SJ_SJHTXX c1 where c1.ghsbh=contract.ghsbh and c1.HTLXID='01') then  contract.ghsbh
									when contract.HTLXID='02' and exists(select 1 from SJ_SJHTXX c1 where c1.ghsbh=contract.ghsbh and c1.HTLXID='01') then  substring(contract.ghsbh,1,1) + '2' + substring(contract.ghsbh,3,10)
									else contract.ghsbh
								end) as provider,
							provider_price.spbm as code,
							isnull(provider_price.ghhsjg,0) as costprice,
							0 as rate,
							0 as rate_bd,
							0 as otherrate,
							null as busdate,
							0 as amount,
							'' as notes,
							'' as zgcode,
							rtrim(provider_price.sjbh)+','+rtrim(provider_price.spbm) as kd  
						from SJ_SJGHXX provider_price,SJ_SJHTXX contract
						where provider_price.sjbh=contract.sjbh", as_corpid, as_lastdate);
                    break;
                // Bundled goods: one row per component, holding the bundle code (id), the
                // component code, and its quantity.
                case "整件组合商品":
                    returnstring = string.Format(
@"select 
	'{0}' as corpid,
	zhspbm as id,
	spbm as code,
	sl as amount 
from SP_ZHSPXX commodity_chi
", as_corpid, as_lastdate);
                    break;
                // Barcodes: primary barcodes that are neither null nor empty from Sp_YWXX, plus
                // scan codes from Sp_SMM that are not already a primary barcode. SIZE, COLOR and
                // REMARK are always null.
                case "商品条码":
                    returnstring = string.Format(
@"SELECT
	'{0}' AS CORPID,
	spcctm as BARCODE,
	spbm as CODE,
	null as SIZE,
	null as COLOR,
	null as REMARK
FROM Sp_YWXX COMM_BARCODE
where SPCCTM is not null and SPCCTM<>''
union all
select
	'{0}' AS CORPID,
	spsmm as BARCODE,
	spbm as CODE,
	null as SIZE,
	null as COLOR,
	null as REMARK
from Sp_SMM COMM_BARCODE
WHERE SPSMM NOT IN (SELECT SPCCTM FROM Sp_YWXX)
	and SPSMM is not null
	and SPSMM<>''
", as_corpid, as_lastdate);
                    break;
                // PLU data joins each PLU entry to its goods row. The jjfs weight test here also
                // accepts '1000g' and '1000克' and compares dw untrimmed, unlike the goods query.
                // All other flags are fixed at 0.
                case "PLU资料":
                    returnstring = string.Format(
@"select 
	sh_tld.plu as plu,
	'{0}' as corpid,
	sh_tld.spbm as code,
	0 as zh,
	0 as pz,
	0 as cfwb,
	0 as taxno,
	0 as bzq,
	0 as tjq,
	0 as gdzl,
	(case when commodity.dw in ('kg','千克','公斤','1000g','1000克') then 0 else 1 end) as jjfs,
	0 as gjbz,
	0 as dzbz 
	from app_convert99plu sh_tld,Sp_YWXX commodity
where sh_tld.spbm=commodity.spbm", as_corpid, as_lastdate);
                    break;
                // Categories: five category tables are flattened into one code/name list. ORDER BY
                // applies to the whole UNION ALL result, so codes from all levels are sorted
                // together.
                case "商品类别":
                    returnstring = string.Format(
@"
select '{0}' as corpid,DepartmentID as code,DepartmentMC as name from BM_SPDepartmentXX comm_sort
union all
select '{0}' as corpid,ClassID as code,ClassMC as name from BM_SPCLASSXX comm_sort
union all
select '{0}' as corpid,SuperBM as code,SuperMC as name from BM_SuperType comm_sort
union all
select '{0}' as corpid,DLBMID as code,DLMC as name from BM_SPDLXX comm_sort
union all
select '{0}' as corpid , zlbmid as code,zlmc as name from BM_SPZLXX comm_sort
order by code", as_corpid, as_lastdate);
                    break;
                // Stock: rows with non-zero quantity are grouped by goods, batch, barcode and
                // contract. AMOUNT is the quantity sum rounded to 4 places. SUM_COST and SUM_PRICE
                // are quantity × current cost and quantity × nsjg, rounded to 2 places. For
                // example, batch rows of 3 and 2 at cost 1.5 give AMOUNT 5 and SUM_COST 7.5. The
                // provider uses the same '2' code rule as goods, and KD is goods code, batch and
                // barcode joined by commas.
                case "商品库存":
                    returnstring = string.Format(
@"select
	'{0}' as CORPID,
	'0001' as DEPART,
	cur_stock.spbm as CODE,
	cur_stock.SPPCH as ACCEPTID,
	round(sum(cur_stock.dqkcl),4) as  AMOUNT,
	round(sum(cur_stock.dqkcl * cur_stock.dqcbj),2) SUM_COST,
	ROUND(sum(cur_stock.dqkcl * eCSpYWXX.nsjg),2) AS SUM_PRICE,
	null as VALIDATE,
	null as BUSDATE,
	isnull((select (case when eCSjSJHTXX.HTLXID='01' then eCSjSJHTXX.ghsbh 
				when eCSjSJHTXX.HTLXID='02' and not exists(select 1 from SJ_SJHTXX contract where contract.ghsbh=eCSjSJHTXX.ghsbh and contract.HTLXID='01') then  eCSjSJHTXX.ghsbh
				when eCSjSJHTXX.HTLXID='02' and exists(select 1 from SJ_SJHTXX contract where contract.ghsbh=eCSjSJHTXX.ghsbh and contract.HTLXID='01') then substring(eCSjSJHTXX.ghsbh,1,1) + '2' + substring(eCSjSJHTXX.ghsbh,3,10)
				else eCSjSJHTXX.ghsbh
			end) from SJ_SJHTXX eCSjSJHTXX where eCSjSJHTXX.sjbh=cur_stock.sjbh),'') as provider,
	10 as PRIORITY,
	eCSpYWXX.spcctm as BARCODE,
	'A' as ACCTYPE,
	'经销' AS JYFS,
	17 as TAX,
	0 as COST_STATU,
	'' as contractid,
	rtrim(cur_stock.spbm)+ ',' + cur_stock.sppch  + ',' + rtrim(eCSpYWXX.spcctm) as KD
from KC_SPKCPCB cur_stock,Sp_YWXX eCSpYWXX
where cur_stock.spbm=eCSpYWXX.spbm
	and cur_stock.dqkcl<>0
group by
	cur_stock.spbm,
	cur_stock.SPPCH,
	eCSpYWXX.spcctm,
	cur_stock.sjbh
", as_corpid, as_lastdate);
                    break;
                // Member accounts: card accounts from sp_cjkzm followed by trimmed member numbers
                // from app_jmshyxx. UNION ALL keeps any id that appears in both sources twice.
                case "会员帐户":
                    returnstring = string.Format(
@"
select
	vip_books.cjkzh as ID,
	isnull(vip_books.cjkzh,'') as MAIN_CARD,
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
from sp_cjkzm vip_books
union all
select
	rtrim(ltrim(vip_books.jmhyh)) as ID,
	rtrim(ltrim(vip_books.jmhyh)) as MAIN_CARD,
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
from app_jmshyxx vip_books", as_corpid, as_lastdate);
                    break;
                // Member cards: the first branch takes sp_cjkzm cards whose yzkbh has no
                // app_jmshyxx member. The second takes every member, left joined to a card, with
                // ids falling back from cjkzh to the member number. customer_id is right('GI' +
                // value, 16): '12345' gives 'GI12345', and a value of 16 or more characters loses
                // the 'GI' prefix entirely.
                case "会员卡信息":
                    returnstring = string.Format(
@"
select
    isnull(vip_cards.cjkzh,vip_cards.yzkbh) as book_id,
    isnull(vip_cards.cjkzh,vip_cards.yzkbh) as card_id,
    isnull(vip_cards.yzkbh,'') as card_face,
    right('GI' + isnull(vip_cards.yzkbh,''),16) as customer_id,
    '03' as card_type,
    'STR' as agent_type,
    '01' as vip_type,
    '正常' as state,
    'Y' as integral_state,
    '0001' as organ,
    'app_jmshyxx导入' as remark,
    isnull(vip_cards.BCYE,0) as card_money
from sp_cjkzm vip_cards 
where not exists(select 1 from app_jmshyxx where app_jmshyxx.yzkbh=vip_cards.yzkbh)
union all
select
    isnull(sp_cjkzm.cjkzh,vip_cards.JMHYH) as book_id,
    isnull(sp_cjkzm.cjkzh,vip_cards.JMHYH) as card_id,
    isnull(vip_cards.jmhyh,sp_cjkzm.YZKBH) as card_face,
    right('GI' + isnull(vip_cards.jmhyh,sp_cjkzm.YZKBH),16) as customer_id,
    '03' as card_type,
    'STR' as agent_type,
    '01' as vip_type,
    '正常' as state,
    'Y' as integral_state,
    '0001' as organ,
    'app_jmshyxx导入' as remark,
    isnull(sp_cjkzm.BCYE,0) as card_money
from app_jmshyxx vip_cards left join sp_cjkzm on vip_cards.yzkbh=sp_cjkzm.yzkbh
", as_corpid, as_lastdate);
                    break;
                // Stored-value purses: two rows per sp_cjkzm card. Nature '00' (cash) carries
                // bcye, and nature '01' (gift) always starts at 0.
                case "储值卡余额":
                    returnstring = string.Format(
@"select
	cjkzh as book_id,
	'00' as nature,
	'现金' as nature_name,
	'元' as unit,
	'正常' as state,
	bcye as card_money,
	'' as acceptid,
	'sp_cjkzm导入' as remark
from sp_cjkzm vip_bags
union all
select
	cjkzh as book_id,
	'01' as nature,
	'赠送' as nature_name,
	'元' as unit,
	'正常' as state,
	0 as card_money,
	'' as acceptid,
	'sp_cjkzm导入' as remark
from sp_cjkzm vip_bags
", as_corpid, as_lastdate);
                    break;
                // Customers: one row per app_jmshyxx member. The ID uses the 'GI' + trimmed member
                // number rule, cut to 16 characters, and NAME is cut to 40. SEX is 男 only when xb
                // = 0; any other value, including null, maps to 女.
                case "顾客资料":
                    returnstring = string.Format(
@"select
	right('GI' + rtrim(ltrim(jmhyh)),16) as ID,
    substring(hymc,1,40) as NAME,
    '身份证' as ID_TYPE,
    '' as ID_CARD,
    'SYSTEM' as OPERATOR,
    '正常' as STATE,
    (case when xb=0 then '男' else '女' end) as SEX,
    null as BIRTHDAY,
    0 as MARRIED,
    lxdh as MOBILE,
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
    jmhyh as VIP_CARD,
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
from app_jmshyxx vip_customers", as_corpid, as_lastdate);
                    break;
                // Member points: one opening-balance row per app_jmshyxx member. busdate is today
                // as 'yyyy.mm.dd' (style 102). xsjf fills both sum_price and integral. Book and
                // card ids fall back from cjkzh to JMHYH when no card matches.
                case "会员积分":
                    returnstring = string.Format(
@"select
	convert(char(10),getdate(),102)  as busdate,
    isnull(sp_cjkzm.cjkzh,account_integral.JMHYH) as book_id,
    isnull(sp_cjkzm.cjkzh,account_integral.JMHYH) as card_id,
    isnull(account_integral.jmhyh,sp_cjkzm.YZKBH) as card_face,
	'0001' as organ,
	'' as depart,
	'SYSTEM' AS billid,
	'期初余额' as resume,
	account_integral.xsjf as sum_price,
	account_integral.xsjf as integral,
	1 as state,
	'SYSTEM' as posid,
	'0001' as organ_code,
	isnull(sp_cjkzm.cjkzh,account_integral.JMHYH) as kd
from app_jmshyxx account_integral left join sp_cjkzm on account_integral.yzkbh=sp_cjkzm.yzkbh", as_corpid, as_lastdate);
                    break;
                // Card spending: opening-balance rows only for cards with bcye > 0. Each row
                // carries the balance as money, and card_face prefers the member number over
                // yzkbh.
                case "会员消费记录":
                    returnstring = string.Format(
@"select
	convert(char(10),getdate(),102)   as busdate,
    isnull(vip_card_jns.cjkzh,'') as book_id,
    isnull(vip_card_jns.cjkzh,'') as card_id,
    isnull(vip_cards.JMHYH,vip_card_jns.YZKBH) as card_face,
    'SYSTEM' as billid,
    '期初余额' as resume,
    '00' as nature,
    'SYSTEM' as acceptid,
    0 as sum_sell,
     isnull(vip_card_jns.BCYE,0) as money,
    1 as state,
    '0001' as organ,
    isnull(vip_card_jns.YZKBH,'') as kd
from sp_cjkzm vip_card_jns left join app_jmshyxx vip_cards on vip_cards.YZKBH=vip_card_jns.YZKBH
where bcye>0", as_corpid, as_lastdate);
                    break;
                // Special prices: only promotions of type 02 or 03 whose end date is after today's
                // 'yyyy.mm.dd' string. AGIO is cxzkl × 100, so 0.85 gives 85. Times are fixed to
                // the whole day, and KD is the trimmed promotion id and goods code joined by a
                // comma.
                case "商品特价":
                    returnstring = string.Format(
@"select
'{0}' as CORPID, 
cxxxid as BILLID, 
'' as VIP_TYPE, 
'' as DEPART, 
spbm as CODE, 
cxjg as SPEC_PRICE, 
cxzkl * 100 as AGIO, 
ksrq AS STARTDATE, 
'00:00' AS STARTTIME, 
zzrq as ENDDATE, 
'23:59' as ENDTIME, 
0 as MINAMOU_BUY, 
0 as MAXAMOU_BUY, 
0 as AMOUNT, 
0 as LOW_AGIO, 
0 as SUM_SELL, 
'商品特价促销' as BILL_TYPE, 
rtrim(cxxxid) + ',' + rtrim(spbm) as KD
from sp_cxxx pop_info 
where zzrq>convert(char(10),getdate(),102)
	and cxlxid in ('02','03')", as_corpid, as_lastdate);
                    break;
                // Cashiers: one row per system user, with an empty password and state 正常.
                case "收银员列表":
                    returnstring = string.Format(
@"select
	'{0}' as corpid,
	userid as code,
	dlmc as name,
	'' as password,
	'正常' as state
from APP_SYSUSERInfo PERSONNEL", as_corpid, as_lastdate);
                    break;
                // Member type: every column is a constant; sysobjects filtered to the name
                // 'sysobjects' only provides the rows to select from.
                case "会员类型":
                    returnstring = string.Format(
@"select '01' as type,'会员卡' as name,'' as nature,0 as disc,'' as notes,getdate() as moditime from sysobjects vip_type where name='sysobjects'", as_corpid, as_lastdate);
                    break;
                // Points rule for the 遂宁 variant: one rule per ecbmlb category id, earning 1 point
                // per 1 unit.
                case "会员积分规则(遂宁)":
                    returnstring = string.Format(
@"select '0001' as organ,lbid as sort,1 as integral_line,1 as integral,'' as notes,'正常' as state,getdate() as moditime from ecbmlb vip_integral_set", as_corpid, as_lastdate);
                    break;
                // The same one-point-per-unit rule, keyed by BM_SPZLXX category, which is the same
                // level the goods query uses for SORT.
                case "会员积分规则":
                    returnstring = string.Format(
@"select '0001' as organ,ZLBMID as sort,1 as integral_line,1 as integral,'' as notes,'正常' as state,getdate() as moditime from BM_SPZLXX vip_integral_set", as_corpid, as_lastdate);
                    break;
                // Cash sales: the 08 and 09 sale-detail tables of the eSCashSaleMx database are
                // unioned. SELLDATE parses date and time text joined by a space, so both must form
                // a valid datetime. KD is a fresh newid() on every run, so row keys differ between
                // exports.
                case "收银流水":
                    returnstring = string.Format(
@"select
	'{0}' as CORPID,
	convert(datetime,xsrq + ' ' + xssj) as SELLDATE,
	posid as POSID,
	xsdbh as RECEIPT,
	syybh as RECEID,
	spbm as CODE,
	spsl as AMOUNT,
	cbjg as sum_cost,
	zxssze as SUM_SELL,
	fdbh as DEPART,
	0 as DISCOUNT,
	zxnsjg as PRICE,
	100 as AGIO,
	'单品销售' as TYPE,
	'' as REGION,
	'' as SELLER,
	'' as CARDID,
	'' as CARD_FACE,
	'' as PAYMENT,
	null as ND,
	0 as STATE,
	spsmm as BARCODE,
	jbbh as UNCODE,
	ghsbh as provider,
	sjbh as contractid,
	0 as ZG_AGIO,
	0 as SELLTYPE,
	'' as CLIENT,
	sppch as BILLID,
	newid() as KD
from eSCashSaleMx..eCCashList08 sell_waste_all
union all
select
	'{0}' as CORPID,
	convert(datetime,xsrq + ' ' + xssj) as SELLDATE,
	posid as POSID,
	xsdbh as RECEIPT,
	syybh as RECEID,
	spbm as CODE,
	spsl as AMOUNT,
	cbjg as sum_cost,
	zxssze as SUM_SELL,
	fdbh as DEPART,
	0 as DISCOUNT,
	zxnsjg as PRICE,
	100 as AGIO,
	'单品销售' as TYPE,
	'' as REGION,
	'' as SELLER,
	'' as CARDID,
	'' as CARD_FACE,
	'' as PAYMENT,
	null as ND,
	0 as STATE,
	spsmm as BARCODE,
	jbbh as UNCODE,
	ghsbh as provider,
	sjbh as contractid,
	0 as ZG_AGIO,
	0 as SELLTYPE,
	'' as CLIENT,
	sppch as BILLID,
	newid() as KD
from eSCashSaleMx..eCCashList09 sell_waste_all", as_corpid, as_lastdate);
                    break;
            }

            return returnstring;

        }
    }
}
