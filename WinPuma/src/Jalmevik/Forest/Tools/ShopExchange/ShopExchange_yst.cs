/*
 * Builds, for a given export table name, a SQL Server query that reads the source tables spda,
 * spdw and hyda and reshapes their rows into the target column layout, then returns the query
 * text. GetShopExchangeSyntax is the entry point: it switches on the table name and fills one
 * query through string.Format, escaping the corporation id and organ code with Literal first. The
 * product, barcode and composite-item queries share one key scheme: a base unit keeps code spbh
 * and each larger pack unit gets spbh + dwbh. The member card and customer queries likewise share
 * one customer id rule.
 */
using System;
using System.Text;
using Jalmevik.Forest;
using Jalmevik.Data;

namespace Jalmevik.Forest.Tools.ShopExchange
{ 
    /// <summary>
    /// Variant of ShopExchange that supplies its own GetShopExchangeSyntax.
    /// </summary>
    public class ShopExchange_yst : ShopExchange
    {
        public ShopExchange_yst()
        {

        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' SQL literal, e.g. O'Neil
        /// becomes O''Neil. A null value is returned as null, and string.Format then writes it as
        /// an empty string.
        /// </summary>
        private static string Literal(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the query for the table named by as_name, or an empty string when the name
        /// matches no case; the ref parameters are not assigned here.
        /// </summary>
        public override string GetShopExchangeSyntax(IForestConnection sqlconn, string as_corpid, string as_name, ref string as_lastdate, ref string as_lastnd, ref string as_sqlpre)
        {
            string ls_sql = string.Empty;
            string ls_sql_count = string.Empty;
            string ls_curdate = string.Empty;
            string ls_sqlgetdate = string.Empty;

            ls_sqlgetdate = "select getdate()";
            ls_curdate = sqlconn.GetString(ls_sqlgetdate);

            switch (as_name)
            {
                // Products: the first branch emits one row per base unit (ifjbdw=1) with CODE =
                // spbh. The second branch emits each non-base unit that holds more than one base
                // unit (dwjl>1) as an assembled item with CODE = spbh + dwbh, so spbh 'A100' with
                // dwbh '02' gives 'A10002'. JJFS is 0 for the weight units kg, 千克 and 公斤, and 1
                // for any other unit.
                case "商品资料":
                    ls_sql = string.Format(@"select
	'{0}' as CORPID,
	commodity.spbh as CODE,
	'' as MAIN_BARCODE,
	commodity.spmc as NAME,
	commodity.ggxh as SPEC,
	commodity.splbbh as SORT,
	'件' as PACKAGE,
	spdw.dw as UNIT,
	1 as CONVERSION,
	spdw.jj as COSTPRICE,
	spdw.lsj as PRICE,
	spdw.hyj as MEMPRICE,
	spdw.lsj as BATCHPRICE,
	'A' as INVOICE,
	0 as TRADEPRICE,
	17 as INCOMETAX,
	0 as SPECTAX,
	commodity.gysbh as PROVIDER,
	'' as PRODUCER,
	commodity.bzts as KEEPDAY, 
	'' as GRADE,
	(case when commodity.xsfs in ('经销','代销') then '单品' else '联营号' end) NATURE,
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
	commodity.kdl as RATE,
	commodity.spbh as MARK,
	null as FACTORY,
	null as SENDAGE,
	null as SEASON,
	null as IN_DATE,
	null as TEST_MARKET,
	null as COMM_TYPE,
	(case when spdw.dw in ('kg','千克','公斤') then 0 else 1 end) as JJFS
from spda commodity,spdw
where commodity.spbh=spdw.spbh
	and spdw.ifjbdw=1
union all
select
	'{0}' as CORPID,
	commodity.spbh + dwbh as CODE,
	'' as MAIN_BARCODE,
	commodity.spmc as NAME,
	commodity.ggxh as SPEC,
	commodity.splbbh as SORT,
	'件' as PACKAGE,
	spdw.dw as UNIT,
	1 as CONVERSION,
	spdw.jj as COSTPRICE,
	spdw.lsj as PRICE,
	spdw.hyj as MEMPRICE,
	spdw.lsj as BATCHPRICE,
	'A' as INVOICE,
	0 as TRADEPRICE,
	17 as INCOMETAX,
	0 as SPECTAX,
	commodity.gysbh as PROVIDER,
	'' as PRODUCER,
	commodity.bzts as KEEPDAY, 
	'' as GRADE,
	'组装商品' NATURE,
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
	commodity.kdl as RATE,
	commodity.spbh as MARK,
	null as FACTORY,
	null as SENDAGE,
	null as SEASON,
	null as IN_DATE,
	null as TEST_MARKET,
	null as COMM_TYPE,
	(case when spdw.dw in ('kg','千克','公斤') then 0 else 1 end) as JJFS
from spda commodity,spdw
where commodity.spbh=spdw.spbh
	and spdw.ifjbdw=0
	and spdw.dwjl>1
", Literal(as_corpid), as_lastdate);
                    break;

                // Keeps only barcodes longer than five bytes. Single-unit rows map to spbh and
                // non-base pack rows map to spbh + dwbh, which matches the product codes above;
                // five-character numeric codes go to the PLU query instead.
                case "商品条码":
                    ls_sql = string.Format(@"select '{0}' as corpid, sptm as barcode,spbh as code,spbh as remark from spdw comm_barcode where dwjl=1 and datalength(sptm)>5
union all
select '{0}' as corpid, sptm as barcode,spbh+dwbh as code,spbh+dwbh as remark from spdw comm_barcode where dwjl>1 and ifjbdw=0 and datalength(sptm)>5
", Literal(as_corpid), as_lastdate);
                    break;

                // Links each pack code spbh + dwbh to its base code spbh with amount dwjl, so
                // 'A10002' with dwjl 12 stands for twelve of 'A100'. It selects the same spdw rows
                // as the second product branch.
                case "整件组合商品":
                    ls_sql = string.Format(@"select 
	'{0}' as corpid,
	spbh + dwbh as id,
	spbh as code,
	dwjl as amount,
	spbh + dwbh as oldid,
	spbh as oldcode
from spdw commodity_chi
where ifjbdw=0 and dwjl>1", Literal(as_corpid), as_lastdate);
                    break;

                // Only codes whose trimmed length is five and that pass the digit-only and no-dot
                // patterns are selected, which is what lets convert(int, sptm) succeed; '01234'
                // becomes 1234. The jjfs weight list here also accepts 1000g and 1000克.
                case "PLU资料":
                    ls_sql = string.Format(@"select 
	convert(int,sptm) as plu,
	'{0}' as corpid,
	sh_tld.spbh as code,
	0 as zh,
	0 as pz,
	0 as cfwb,
	0 as taxno,
	spda.bzts as bzq,
	0 as tjq,
	0 as gdzl,
	(case when sh_tld.dw in ('kg','千克','公斤','1000g','1000克') then 0 else 1 end) as jjfs,
	0 as gjbz,
	0 as dzbz,
	sh_tld.spbh as remark
	from spdw sh_tld,spda
	where datalength(rtrim(sh_tld.sptm))=5 and sh_tld.sptm not like '%[^0-9]%' and sh_tld.sptm not like '%.%'
		and sh_tld.spbh=spda.spbh
", Literal(as_corpid), as_lastdate);
                    break;

                case "会员帐户":
                    ls_sql = string.Format(@"select
	vip_books.hybh as ID,
	vip_books.hybh as MAIN_CARD,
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
from hyda vip_books", Literal(as_corpid), as_lastdate);
                    break;

                // Produces two balance rows per member, except for one excluded member number.
                // Nature '00' (现金, cash) carries czye, and nature '01' (赠送, gift) starts at 0.
                // Here {0} is organ_code, not the corporation id.
                case "储值卡余额":
                    ls_sql = string.Format(@"select
	vip_bags.hybh as book_id,
	'00' as nature,
	'现金' as nature_name,
	'元' as unit,
	'正常' as state,
	czye as card_money,
	'' as acceptid,
	null as startdate,
	null as losedate,
	'{0}' as organ
from hyda vip_bags
where vip_bags.hybh<>'1222222222'
union all
select
	hybh as book_id,
	'01' as nature,
	'赠送' as nature_name,
	'元' as unit,
	'正常' as state,
	0 as card_money,
	'' as acceptid,
	null as startdate,
	null as losedate,
	'{0}' as organ
from hyda vip_bags
where hybh<>'1222222222'
					", Literal(organ_code));
                    break;

                // Creates one opening-balance entry per member dated today; style 102 yields
                // yyyy.mm.dd, which fits char(10). kd joins the organ code and the member number,
                // so organ 'S01' and member '8001' give 'S01,8001'.
                case "会员消费记录":
                    ls_sql = string.Format(@"select
	convert(char(10),getdate(),102)   as busdate,
    vip_card_jns.hybh as book_id,
    vip_card_jns.hybh as card_id,
    vip_card_jns.hybh as card_face,
    'SYSTEM' as billid,
    '期初余额' as resume,
    '00' as nature,
    'SYSTEM' as acceptid,
    0 as sum_sell,
    czye as money,
    1 as state,
    '{0}' as organ,
    '{0},' + hybh as kd
from hyda vip_card_jns
where vip_card_jns.hybh<>''", Literal(organ_code));
                    break;

                // customer_id is 不记名 (anonymous) when the name is null, empty, 无名 or 未知, and 'YT'
                // + hybh otherwise. Only {2}, the organ code, appears in this text.
                case "会员卡信息":
                    ls_sql = string.Format(@"select
    hybh as book_id,
    hybh as card_id,
    hybh as card_face,
    (case when (hymc is null or hymc='' or hymc='无名' or hymc='未知') then '不记名' else 'YT' + hybh end) as customer_id,
    '01' as card_type,
    'STR' as agent_type,
    '01' as vip_type,
   '正常'as state,
    'Y' as integral_state,
    '{2}' as organ,
    'hyda导入' as remark
from hyda vip_cards
where hybh<>''", Literal(as_corpid), as_lastdate, Literal(organ_code));
                    break;

                // Uses the same name test as the card query but keeps only named members, so each
                // ID here equals a card's customer_id; member '8001' gives 'YT8001'. NAME keeps at
                // most the first 40 characters of hymc.
                case "顾客资料":
                    ls_sql = string.Format(@"select
    (case when (hymc is null or hymc='' or hymc='无名' or hymc='未知') then '不记名' else 'YT' + hybh end) as ID,
    substring(hymc,1,40) as NAME,
    '身份证' as ID_TYPE,
    '' as ID_CARD,
    'SYSTEM' as OPERATOR,
    '正常' as STATE,
    '男' as SEX,
    null as BIRTHDAY,
    0 as MARRIED,
    shouji as MOBILE,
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
    hybh as VIP_CARD,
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
from hyda vip_customers
where not(hymc is null or hymc='' or hymc='无名' or hymc='未知')
	and hybh<>''
", Literal(as_corpid), as_lastdate);
                    break;

                // Creates one opening points entry per member from jfye, in the same shape as the
                // consumption entries. organ, organ_code and kd all take the organ code from {2}.
                case "会员积分":
                    ls_sql = string.Format(@"select
	convert(char(10),getdate(),102)  as busdate,
	hybh as book_id,
	hybh as card_id,
	hybh as card_face,
	'{2}' as organ,
	'' as depart,
	'SYSTEM' AS billid,
	'期初余额' as resume,
	0 as sum_price,
	jfye as integral,
	1 as state,
	'SYSTEM' as posid,
	'{2}' as organ_code,
	'{2},' + hybh as kd
from 
	hyda account_integral", Literal(as_corpid), as_lastdate, Literal(organ_code));
                    break;
            }

            // Still empty when as_name matched no case.
            return ls_sql;
        }
    }
}
