/*
 * Builds SQL SELECT text that reads a source retail database (items, suppliers, prices, stock,
 * cashiers, VIP cards) and reshapes each table into a fixed column layout, with many columns
 * filled by constants or nulls. GetShopExchangeSyntax picks one query by a switch on the dataset
 * name and substitutes a value into the {0} placeholders. Names it does not handle, and the one
 * empty case, return an empty string. ShopExchange_kmv9 overrides only the barcode query and
 * passes every other name to the inherited switch. KmReader is a separate static helper that turns
 * a tab-separated export into card/amount tuples written to files on drive C.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Jalmevik.Forest;
using Jalmevik.Data;
using System.IO;
using g;

namespace Jalmevik.Forest.Tools.ShopExchange
{
    /// <summary>
    /// Query set for the base source schema: the bi_t_*, pos_t_*, ic_t_* and pm_t_* tables
    /// referenced below.
    /// </summary>
    public class ShopExchange_km : Jalmevik.Forest.Tools.ShopExchange.ShopExchange
    {
        public ShopExchange_km()
            : base()
        {

        }
        /// <summary>
        /// Returns the SQL for as_name, or an empty string when no case matches. The ref parameters
        /// are accepted for the override signature. Of them, only as_lastdate is passed to
        /// string.Format, and no template contains a {1} placeholder.
        /// </summary>
        public override string GetShopExchangeSyntax(IForestConnection sqlconn, string as_corpid, string as_name, ref string as_lastdate, ref string as_lastnd, ref string as_sqlpre)
        {
            // Stays empty for the "供应商合同" case and for any unknown name, so callers receive an
            // empty string rather than a query.
            string ret = string.Empty;
            string ls_salesql = string.Empty;
            string ls_flag;
            string ls_syssql;


            ls_syssql = "select getdate()";
            ls_flag = sqlconn.GetString(ls_syssql);

            // Doubles single quotes so the corp id can sit inside the '{0}' SQL literals, e.g.
            // O'Neil becomes O''Neil. A null value is left as is, and string.Format renders it as
            // an empty string.
            if (as_corpid != null) as_corpid = as_corpid.Replace("'", "''");

            switch (as_name)
            {
                case "供应商资料":
                    // The "special" supplier code is excluded, and only rows with supcust_flag 'S'
                    // are kept. check_out_flag 'D' and 'G' map to two named settlement modes, and
                    // any other value maps to a third.
                    ret = string.Format(@"SELECT
	'{0}' AS CORPID,
	supcust_no as CODE,
	sup_name as NAME,
	'' as CORPORATION,
	'' as POSTCODE,
	sup_man as LINKMAN,
	sup_fax as FAX,
	sup_addr as ADDRESS,
	sup_tel as PHONE,
	other2 as HANDSET,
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
	(case when check_out_flag='D' then '联营' when check_out_flag='G' then '租赁' else '经销' end) as JYFS,
	getdate() as MODITIME,
	null as MANAGER,
	'' as ORGAN_CODE,
	7 as SERVICE_DATE,
	'' AS SPELL,
	null as REMARK, 
	supcust_no AS UNIONCODE
FROM  bi_t_supcust_info PROVIDER
where supcust_no<>'special' and supcust_flag='S'", as_corpid, as_lastdate);

                    break;
                case "供应商合同":

                    break;

                case "产品目录":
                case "PROVIDER_PRICE":
                    // One row per item/supplier pair. kd joins the trimmed supplier and item
                    // numbers with a comma, e.g. sup_no '001 ' and item_no 'A9' give '001,A9'.
                    ret = string.Format(@"select 
							'{0}' as corpid,
							provider_price.sup_no as id,
							'' as organ,
							provider_price.sup_no as provider,
							provider_price.item_no as code,
							provider_price.in_price as costprice,
							0 as rate,
							0 as rate_bd,
							null as otherrate,
							null as busdate,
							null as amount,
							null as notes,
							getdate() as recdate,
							'' as zgcode,
							rtrim(provider_price.sup_no)+','+rtrim(provider_price.item_no) as kd  
						from bi_t_item_sup provider_price 
						", as_corpid, as_lastdate);
                    break;
                case "商品部门":
                case "SELL_DATA":
                    // organ pads the branch number to four characters by prefixing zeros and
                    // keeping the rightmost four, e.g. '12' becomes '000012' and then '0012'. A
                    // five-character branch such as '12345' is cut to '2345'. depart appends '01'
                    // to the trimmed branch number.
                    ret = string.Format(@"select
	'{0}' as CORPID,
	right('0000' + rtrim(branch_no),4) as organ,
	rtrim(branch_no) + '01' as depart,
	item_no as code,
	sale_price as price,
	vip_price as memprice,
	right('0000' + rtrim(branch_no),4) + ',' + rtrim(item_no) as kd
from bi_t_item_price sell_data
", as_corpid, as_lastdate);

                    break;
                case "商品资料":
                    // Weight units (kg and its two spelled variants) are normalised to 'kg'. A
                    // null in_rate becomes 17, otherwise it is scaled by 100, e.g. 0.13 gives 13.
                    // KEEPDAY replaces a null or non-positive num2 with 1. NATURE tests its cases
                    // in order, so a joint-operation supplier wins over any unit-BOM match.
                    ret = string.Format(@"select
	'{0}' as CORPID,
	item_no as CODE,
	'' as MAIN_BARCODE,
	item_name as NAME,
	item_size as SPEC,
	item_clsno as SORT,
	'件' as PACKAGE,
	(case when unit_no in ('kg','千克','公斤') then 'kg' else unit_no end) as UNIT,
	1 as CONVERSION,
	isnull(in_price,0) as COSTPRICE,
	sale_price as PRICE,
	vip_price as MEMPRICE,
	sale_price as BATCHPRICE,
	'A' as INVOICE,
	0 as TRADEPRICE,
	isnull(in_rate * 100,17) as INCOMETAX,
	0 as SPECTAX,
	sup_no as PROVIDER,
	'' as PRODUCER,
	(case when isnull(num2,0)<=0 then 1 else num2 end) as KEEPDAY, 
	'' as GRADE,
	(case when exists(select 1 from bi_t_supcust_info where bi_t_supcust_info.supcust_no=commodity.sup_no and bi_t_supcust_info.check_out_flag in ('D','G'))  then '联营号' 
		when exists(select 1 from bi_t_item_unitbom where bi_t_item_unitbom.itemno_bunit=commodity.item_no and bi_t_item_unitbom.combsplit_type='X') then '生鲜成品' 
		when exists(select 1 from bi_t_item_unitbom where bi_t_item_unitbom.itemno_bunit=commodity.item_no and bi_t_item_unitbom.combsplit_type in ('U','M')) then '组装商品'
		when exists(select 1 from bi_t_item_unitbom where bi_t_item_unitbom.itemno_bunit=commodity.item_no and bi_t_item_unitbom.mult_num=1) then '捆绑商品'
		when commodity.unit_no in ('kg','千克','公斤') or flag2='Z' then '散货'
		else '单品'  end) NATURE,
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
	ly_deduct * 100 as RATE,
	item_no as MARK,
	null as FACTORY,
	null as SENDAGE,
	null as SEASON,
	null as IN_DATE,
	null as TEST_MARKET,
	null as COMM_TYPE,
	(case when unit_no in ('kg','千克','公斤') or flag2='Z' then 0 else 1 end) as JJFS
from bi_t_item_info commodity
", as_corpid, as_lastdate);
                    break;
                case "整件组合商品":
                    // Copies the unit bill of materials as parent/child pairs and repeats both
                    // codes in oldid and oldcode.
                    ret = string.Format(@"select 
	'{0}' as corpid,
	itemno_bunit as id,
	itemno_sunit as code,
	mult_num as amount,
	itemno_bunit as oldid,
	itemno_sunit as oldcode
from bi_t_item_unitbom commodity_chi", as_corpid, as_lastdate);
                    break;
                case "商品条码":
                    // Each union branch adds one barcode source and excludes codes already
                    // produced by earlier branches. This keeps each barcode to one row.
                    // min(item_no) picks a single item when several items share the same code.
                    ret = string.Format(@"select '{0}' as corpid, item_no as barcode,item_no as code,item_no as remark from bi_t_item_info comm_barcode
union all
select '{0}' as corpid, item_subno as barcode,min(item_no) as code,min(item_no) as remark from bi_t_item_info comm_barcode
where item_subno not in (select item_no from bi_t_item_info)
	group by item_subno
union all
select '{0}' as corpid, barcode_no1 as barcode,min(item_no) as code,min(item_no) as remark from bi_t_item_info comm_barcode
where barcode_no1 is not null and barcode_no1<>'' 
	and barcode_no1 not in (select item_no from bi_t_item_info)
	and barcode_no1 not in (select item_subno from bi_t_item_info)
	group by barcode_no1
union all
select '{0}' as corpid, barcode_no2 as barcode,min(item_no) as code,min(item_no) as remark from bi_t_item_info comm_barcode
where barcode_no2 is not null and barcode_no2<>'' 
	and barcode_no2 not in (select item_no from bi_t_item_info)
	and barcode_no2 not in (select item_subno from bi_t_item_info)
	and barcode_no2 not in (select barcode_no1 from bi_t_item_info where barcode_no1 is not null)
	group by barcode_no2
union all
select '{0}' as corpid, barcode_no3 as barcode,min(item_no) as code,min(item_no) as remark from bi_t_item_info comm_barcode
where barcode_no3 is not null and barcode_no3<>'' 
	and barcode_no3 not in (select item_no from bi_t_item_info)
	and barcode_no3 not in (select item_subno from bi_t_item_info)
	and barcode_no3 not in (select barcode_no1 from bi_t_item_info where barcode_no1 is not null)
	and barcode_no3 not in (select barcode_no2 from bi_t_item_info where barcode_no2 is not null)
	group by barcode_no3
", as_corpid, as_lastdate);
                    break;
                case "PLU资料":
                    // Only rows whose trimmed item_subno is exactly five bytes of digits are kept,
                    // and they are converted to an integer PLU, e.g. '01234' becomes 1234. Weight
                    // units or flag2 'Z' give jjfs 0, all other rows give 1.
                    ret = string.Format(@"select 
	convert(int,item_subno) as plu,
	'{0}' as corpid,
	item_no as code,
	0 as zh,
	0 as pz,
	0 as cfwb,
	0 as taxno,
	num2 as bzq,
	0 as tjq,
	0 as gdzl,
	(case when unit_no in ('kg','千克','公斤','1000g','1000克') or flag2='Z' then 0 else 1 end) as jjfs,
	0 as gjbz,
	0 as dzbz,
	item_no as remark
	from bi_t_item_info sh_tld
	where datalength(rtrim(item_subno))=5 and item_subno not like '%[^0-9]%' and item_subno not like '%.%' and item_subno not like '%m%'", as_corpid, as_lastdate);
                    break;
                case "商品类别":
                    // Category rows with item_flag '0' are kept, except code 'QS'. Every row gets
                    // a fixed SALE_TAX of 17.
                    ret = string.Format(@"select '{0}' as CORPID,item_clsno as CODE,item_clsname as NAME,17 as SALE_TAX,'' as REMARK,0 as JDL_DK,0 as JDL_SJ,0 as JKV_HYJ,null as DISCOUNT from bi_t_item_cls comm_sort where item_flag='0' and item_clsno<>'QS'", as_corpid, as_lastdate);
                    break;
                case "商品特价":
                    // The first branch reads branch-level special prices of special_type '0'. The
                    // second reads price-flow sheets with an empty organ. Both keep rows whose
                    // end_date is later than one day before now, so a promotion ending at midnight
                    // today still appears when the query runs at noon.
                    ret = string.Format(@"select
	'{0}' as CORPID, 
	other3 as BILLID, 
	'' as VIP_TYPE,
	right('0000' + rtrim(branch_no),4) as organ,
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
from pos_t_spec_price pop_info where end_date>dateadd(day,-1,getdate()) and special_type='0'
union all
select
	'{0}' as CORPID, 
	sheet_no as BILLID, 
	'' as VIP_TYPE,
	'' as organ,
	'' as DEPART, 
	item_no as CODE, 
	new_price as SPEC_PRICE, 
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
	rtrim(sheet_no) + rtrim(item_no) as KD,
	item_no as remark
from pm_t_price_flow_detial pop_info where end_date>dateadd(day,-1,getdate())  ", as_corpid, as_lastdate);
                  
                    break;
                case "商品库存":
                    // Only non-zero stock rows that join to an item are returned. Negative stock
                    // gets PRIORITY -10 and all other stock gets 10. contractid pads the supplier
                    // number with a length marker, e.g. '123' gives 'ZDHT502123', '1234' gives
                    // 'ZDHT511234', and '12345' gives 'ZDHT512345'.
                    ret = string.Format(@"select
	'{0}' as CORPID,
	right(('0000' + rtrim(cur_stock.branch_no) ),4) as organ,
	cur_stock.branch_no as DEPART,
	cur_stock.item_no as CODE,
	cur_stock.item_no as ACCEPTID,
	cur_stock.stock_qty as  AMOUNT,
	round(isnull(cur_stock.cost_amt,0),2) SUM_COST,
	ROUND(cur_stock.stock_qty * bi_t_item_info.sale_price,2) AS SUM_PRICE,
	null as VALIDATE,
	null as BUSDATE,
	bi_t_item_info.sup_no as PROVIDER,
	(case when cur_stock.stock_qty < 0 then -10 else 10 end) as PRIORITY,
	cur_stock.item_no as BARCODE,
	'A' as ACCTYPE,
	'经销' AS JYFS,
	17 as TAX,
	0 as COST_STATU,
	'ZDHT' + '5' + right(rtrim('00000' + (case when datalength(rtrim(bi_t_item_info.sup_no))=4 then '1' when datalength(rtrim(bi_t_item_info.sup_no))<4 then '2' else '' end) + bi_t_item_info.sup_no),5) as contractid,
	rtrim(cur_stock.branch_no)+ ',' + rtrim(cur_stock.item_no) + ',SYSTEM' as KD
from ic_t_branch_stock cur_stock,bi_t_item_info
where cur_stock.item_no=bi_t_item_info.item_no
	and cur_stock.stock_qty<>0", as_corpid, as_lastdate);
                    break;
                case "收银员列表":
                    // Cashier passwords are exported blank, and every cashier is marked with the
                    // same fixed state.
                    ret = string.Format(@"select
'{0}' as corpid,
cashier_id as code,
cashier_name as name,
'' as password,
'正常' as state
from pos_t_cashier PERSONNEL", as_corpid, as_lastdate);
                    break;

                case "会员类型":
                    // sysobjects contains a row for itself, so this filter yields exactly one row
                    // of constants describing the single card type '01'.
                    ret = string.Format("select '01' as type,'会员卡' as name,'' as nature,0 as disc,'' as notes,getdate() as moditime from sysobjects vip_type where vip_type.name='sysobjects'", as_corpid, as_lastdate);

                    break;
                case "会员帐户":
                    // MAIN_CARD falls back to an empty string when card_id is null. Every account
                    // is given type '01' to match the single member type above.
                    ret = string.Format(@"select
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
from pos_t_vip_info vip_books", as_corpid, as_lastdate);
                    break;
                case "储值卡余额":
                    // Produces up to three purse rows per card: nature '00' from card_balance,
                    // '02' from deposit_dibs, and '01' always with zero money. A fixed card id is
                    // excluded. The *= operator is the legacy T-SQL left outer join on card_type,
                    // so cards without a matching type are kept.
                    ret = string.Format(@"select
							vip_bags.card_id as book_id,
							'00' as nature,
							'现金' as nature_name,
							'元' as unit,
							'正常' as state,
							isnull(vip_bags.card_balance,0) as card_money,
							'' as acceptid,
							null as startdate,
							null as losedate,
							'{0}' as organ
						from pos_t_vip_info vip_bags,pos_t_vip_type t_rm_vip_type
						where vip_bags.card_id<>'1222222222'
							and vip_bags.card_id<>''
							and vip_bags.card_type*=t_rm_vip_type.type_id
						union all
						select
							vip_bags.card_id as book_id,
							'02' as nature,
							'收银存零' as nature_name,
							'元' as unit,
							'正常' as state,
							isnull(vip_bags.deposit_dibs,0) as card_money,
							'' as acceptid,
							null as startdate,
							null as losedate,
							'{0}' as organ
						from pos_t_vip_info vip_bags,pos_t_vip_type t_rm_vip_type
						where vip_bags.card_id<>'1222222222'
							and vip_bags.card_id<>''
							and vip_bags.card_type*=t_rm_vip_type.type_id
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
						from pos_t_vip_info vip_bags
						where card_id<>'1222222222'
					", organ_code);
                    break;
                case "会员消费记录":
                    // Emits an opening-balance row per card for nature '00' and for '02'. The kd
                    // values differ, card_id versus card_id plus ',02', so the two rows for one
                    // card do not collide.
                    ret = string.Format(@"select
	convert(char(10),getdate(),102)   as busdate,
    vip_card_jns.card_id as book_id,
    vip_card_jns.card_id as card_id,
    vip_card_jns.card_id as card_face,
    'SYSTEM' as billid,
    '期初余额' as resume,
    '00' as nature,
    'SYSTEM' as acceptid,
    0 as sum_sell,
    isnull(vip_card_jns.card_balance,0) as money,
    1 as state,
    '{0}' as organ,
    card_id as kd
from pos_t_vip_info vip_card_jns,pos_t_vip_type t_rm_vip_type
where vip_card_jns.card_id<>'1222222222'
	and vip_card_jns.card_id<>''
	and vip_card_jns.card_type*=t_rm_vip_type.type_id
union all
select
	convert(char(10),getdate(),102)   as busdate,
    vip_card_jns.card_id as book_id,
    vip_card_jns.card_id as card_id,
    vip_card_jns.card_id as card_face,
    'SYSTEM' as billid,
    '期初余额' as resume,
    '02' as nature,
    'SYSTEM' as acceptid,
    0 as sum_sell,
    isnull(vip_card_jns.deposit_dibs,0) as money,
    1 as state,
    '{0}' as organ,
    rtrim(card_id) + ',02' as kd
from pos_t_vip_info vip_card_jns,pos_t_vip_type t_rm_vip_type
where vip_card_jns.card_id<>'1222222222'
	and vip_card_jns.card_id<>''
	and vip_card_jns.card_type*=t_rm_vip_type.type_id", organ_code);
                    break;
                case "会员卡信息":
                    // customer_id is 'G' plus card_id, the same ID the customer query below
                    // generates. Cards with a blank or placeholder name instead get a fixed
                    // anonymous marker. card_status 3 maps to the disabled state.
                    ret = string.Format(@"select
    card_id as book_id,
    card_id as card_id,
    card_id as card_face,
    (case when (vip_name is null or vip_name='' or vip_name='无名' or vip_name='未知') then '不记名' else 'G' + card_id end) as customer_id,
    '01' as card_type,
    'STR' as agent_type,
    '01' as vip_type,
    (case when vip_cards.card_status=3 then '禁用' else '正常' end) as state,
    'Y' as integral_state,
    '0000' as organ,
    't_rm_vip_info导入' as remark
from pos_t_vip_info vip_cards
where card_id<>'1222222222'
	and card_id<>''", as_corpid, as_lastdate);
                    break;
                case "顾客资料":
                    // Only cards with a real name are exported, so each row here has a customer_id
                    // in the card query above. The name is cut to its first 40 characters.
                    ret = string.Format(@"select
    (case when (vip_name is null or vip_name='' or vip_name='无名' or vip_name='未知') then null else 'G' + card_id end) as ID,
    substring(vip_name,1,40) as NAME,
    '身份证' as ID_TYPE,
    '' as ID_CARD,
    'SYSTEM' as OPERATOR,
    '正常' as STATE,
    vip_sex as SEX,
    null as BIRTHDAY,
    0 as MARRIED,
    vip_tel as MOBILE,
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
    '' as ORGAN,
    '' as DEPART,
    '' as remark,
    getdate() as moditime
from pos_t_vip_info vip_customers
where not(vip_name is null or vip_name='' or vip_name='无名' or vip_name='未知')
	and card_id<>'1222222222'
", as_corpid, as_lastdate);
                    break;
                case "会员积分":
                    // Exports vip_integral as an opening points balance per card, with organ and
                    // organ_code both fixed to '0001'.
                    ret = string.Format(@"select
	convert(char(10),getdate(),102)  as busdate,
	card_id as book_id,
	card_id as card_id,
	card_id as card_face,
	'0001' as organ,
	'' as depart,
	'SYSTEM' AS billid,
	'期初余额' as resume,
	0 as sum_price,
	vip_integral as integral,
	1 as state,
	'SYSTEM' as posid,
	'0001' as organ_code,
	card_id as kd
from 
	pos_t_vip_info account_integral", as_corpid, as_lastdate);
                    break;
            }
            return ret;
        }
        /// <summary>
        /// Reads a tab-separated export whose first line holds the column names. It returns
        /// silently if the file does not exist.
        /// </summary>
        public static void KmReader(string as_file)
        {
            List<xdic> ldcs = new List<xdic>();
            string ls_txt = string.Empty;
            StringBuilder sb = new StringBuilder();
            if (!File.Exists(as_file)) return;

            ls_txt = File.ReadAllText(as_file,Encoding.Default);

            string[] arr = ls_txt.Split('\n');
            string[] fields = arr[0].Split('\t');
            for (int i = 1; i < arr.Length; i++)
            {
                // Lines shorter than 10 characters, such as a trailing empty line, are skipped.
                if (arr[i].Length < 10) continue;
                string[] cols =arr[i].Split('\t');
                xdic dic = new xdic();
                for(int j = 0;j < cols.Length;j++)
                {
                    // Columns beyond the header, and header names of three characters or fewer,
                    // are not stored. Double quotes are stripped from both names and values.
                    if (j < fields.Length && fields[j].Length>3)
                    {
                        dic[fields[j].Replace("\"", "")] = cols[j].Replace("\"", "");
                    }
                }
               
                ldcs.Add(dic);               
            }
            // Keeps rows with a positive "电子零钱" amount. Only these rows are written out below.
            List<xdic> rs = ldcs.FindAll(row => row.GetDecimal("电子零钱") > 0);
            decimal total =  ldcs.Sum(row => row.GetDecimal("电子零钱"));
            foreach (xdic row in rs)
            {
                // Each kept row becomes a SQL-style value tuple followed by a comma and a newline,
                // e.g. card 'A1' with 5 gives ('A1',5.00),.
                sb.Append("('" + row.GetString("卡号") + "'," + row.GetDecimal("电子零钱").ToString("0.00") + ")," ).AppendLine();
            }
            // Both output files are overwritten on each call, using the system default encoding.
            File.WriteAllText(@"c:\b.txt", sb.ToString(), Encoding.Default);
            File.WriteAllText(@"c:\a.txt", rs.to_string(), Encoding.Default);
        }
    }
    /// <summary>
    /// Variant whose barcode query reads extra codes from bi_t_item_barcode. All other datasets
    /// come from ShopExchange_km.
    /// </summary>
    public class ShopExchange_kmv9 : Jalmevik.Forest.Tools.ShopExchange.ShopExchange_km
    {
        public ShopExchange_kmv9()
            : base()
        {

        }
        /// <summary>
        /// Handles "商品条码" itself and forwards every other name, including unknown ones, to the base
        /// switch.
        /// </summary>
        public override string GetShopExchangeSyntax(IForestConnection sqlconn, string as_corpid, string as_name, ref string as_lastdate, ref string as_lastnd, ref string as_sqlpre)
        {
            string ret = string.Empty;
            string ls_salesql = string.Empty;
            string ls_flag;
            string ls_syssql;


            ls_syssql = "select getdate()";
            ls_flag = sqlconn.GetString(ls_syssql);

            // The escaped copy is used only for the local query. The base call below receives the
            // raw as_corpid because the base method escapes it again, and passing this copy would
            // double the quotes twice.
            string ls_corpid = as_corpid == null ? null : as_corpid.Replace("'", "''");

            switch (as_name)
            {

                case "商品条码":
                    // As in the base version, later branches skip codes already produced by
                    // earlier ones. Codes from the barcode table are grouped so each appears once,
                    // and min(item_no) resolves codes shared by several items.
                    ret = string.Format(@"select '{0}' as corpid, item_no as barcode,item_no as code,item_no as remark from bi_t_item_info comm_barcode
union all
select '{0}' as corpid, item_subno as barcode,min(item_no) as code,min(item_no) as remark from bi_t_item_info comm_barcode
where item_subno not in (select item_no from bi_t_item_info)
	group by item_subno
union all
select '{0}' as corpid,item_barcode as barcode,min(item_no) as code,min(item_no) as remark from bi_t_item_barcode comm_barcode
	group by item_barcode
", ls_corpid, as_lastdate);
                    break;
                default:
                    ret = base.GetShopExchangeSyntax(sqlconn, as_corpid, as_name, ref as_lastdate, ref as_lastnd, ref as_sqlpre);
                    break;
            }
            return ret;
        }
    }
}
