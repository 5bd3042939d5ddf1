/*
 * Builds the SQL Server query text that reads one kind of record from the source retail tables and
 * reshapes it into the exchange column layout picked by the as_name label. GetShopExchangeSyntax
 * overrides the ShopExchange base method. It quotes the corp id and asks the server for the
 * current time. It then selects one fixed query whose columns are source fields, literals or CASE
 * expressions. Many queries stamp the corp id into a CORPID column, while the stored-value and
 * consumption queries put organ_code in its place. Several queries build a KD key by joining key
 * fields with commas. The caller gets the text back and runs it.
 */
using System;
using Jalmevik.Forest;
using Jalmevik.Data;

namespace Jalmevik.Forest.Tools.ShopExchange
{
    public class ShopExchange_bw : ShopExchange
    {
        public ShopExchange_bw()
        {
        }

        /// <summary>
        /// Returns the query text for as_name. When the label matches no case, it returns the empty
        /// string set at the start. sqlconn must be non-null, because it is queried before any case
        /// is chosen.
        /// </summary>
        public override string GetShopExchangeSyntax(IForestConnection sqlconn, string as_corpid, string as_name, ref string as_lastdate, ref string as_lastnd, ref string as_sqlpre)
        {
            string ls_sql = string.Empty;
            string ls_date = string.Empty;
            string ls_sql1;

            // Single quotes are doubled because the corp id is placed inside '{0}' literals, so
            // O'Brien becomes O''Brien. A null id stays null, and String.Format renders a null
            // argument as empty, which yields ''.
            if (as_corpid != null) as_corpid = as_corpid.Replace("'", "''");

            ls_sql1 = "select getdate()";
            // Fetches the server time through the connection, so one round trip happens even when
            // the label matches nothing.
            ls_date = sqlconn.GetString(ls_sql1);

            // Labels are compared exactly and case-sensitively. Two pairs of labels share one
            // query each: 商品部门 with SELL_DATA, and 产品目录 with PROVIDER_PRICE.
            switch (as_name)
            {
                case "供应商资料":

                    // Only supplier rows (supcust_flag 'S') are taken, and the code 'special' is
                    // excluded. JYFS maps sale_no C and D to their own labels and sends every
                    // other value, null included, to the third. The fax is cut to its first 30
                    // characters, and UNIONCODE repeats the code.
                    ls_sql = string.Format(@"SELECT
	'{0}' AS CORPID,
	supcust_no as CODE,
	sup_name as NAME,
	'' as CORPORATION,
	'' as POSTCODE,
	sup_man as LINKMAN,
	substring(sup_fax,1,30) as FAX,
	sup_addr as ADDRESS,
	sup_tel as PHONE,
	sup_mobile as HANDSET,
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
	(case when sale_no='C' then '联营' when sale_no='D' then '租赁' else '经销' end) as JYFS,
	getdate() as MODITIME,
	null as MANAGER,
	'0000' as ORGAN_CODE,
	7 as SERVICE_DATE,
	'' AS SPELL,
	null as REMARK, 
	supcust_no AS UNIONCODE
FROM  bi_t_supcust_info PROVIDER
where supcust_no<>'special' and supcust_flag='S'", as_corpid, as_lastdate);
                    break;

                case "批发客户":

                    // Takes every row with supcust_flag 'C', with no code excluded, and copies
                    // bank, account and tax number straight from the supplier table.
                    ls_sql = string.Format(@"select 
	'{0}' as CORPID,
	supcust_no as CODE,
	sup_name as NAME,
	null as BALANCE,
	sup_addr as ADDRESS,
	sup_tel as PHONE,
	sup_acct_back as BANK,
	sup_acct_no as ACCOUNT,
	sup_tax_no as TAXNUM,
	'SYSTEM' as OPERATOR,
	'正常' AS STATE
 from bi_t_supcust_info  batch_client
 where supcust_flag = 'C'", as_corpid, as_lastdate);
                    break;

                case "供应商合同":
                    // The ID pads the supplier code with zeros and keeps the right six characters:
                    // '123' becomes '00000123', then '000123', giving 'ZDHT000123'. For a
                    // non-empty code this equals the contractid built in the stock query and the
                    // id built in the catalog query. OPSTYLE and BALANCE share the sale_no test
                    // but differ in their fallback label.
                    ls_sql = string.Format(@"select
	null as ND,
	'{0}' as CORPID,
	'ZDHT' + right(rtrim('00000' + supcust_no),6) as ID,
	(case when sale_no='C' then '联营' when sale_no='D' then '租赁' else '经销' end) as OPSTYLE,
	0 as COST_FS,
	supcust_no as PROVIDER,
	(case when sale_no='C' then '联营' when sale_no='D' then '租赁' else '现金采购' end) as BALANCE,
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
from bi_t_supcust_info contract
where supcust_no<>'special'  and supcust_flag='S'", as_corpid, as_lastdate);
                    break;

                case "商品资料":

                    // The left join keeps items that have no 'S1' price for branch '01', and PRICE
                    // then falls back to sale_price. INCOMETAX scales a fraction to a percentage,
                    // so 0.13 becomes 13; a null gives 17. For NATURE the first matching branch
                    // wins. The combine_sta tests come first, then supplier sale_no C or D, then
                    // the pack_num of 0, >1 and 1. Weight units come last; items matching none
                    // become '单品'.
                    ls_sql = string.Format(@"select
	'{0}' as CORPID,
	commodity.item_no as CODE,
	commodity.barcode as MAIN_BARCODE,
	substring(commodity.item_name,1,50) as NAME,
	substring(commodity.item_size,1,30) as SPEC,
	substring(commodity.item_clsno,1,10) as SORT,
	'件' as PACKAGE,
	substring(commodity.unit_no,1,10) as UNIT,
	1 as CONVERSION,
	commodity.price as COSTPRICE,
	isnull(bi_t_item_price.item_price,commodity.sale_price) as PRICE,
	commodity.vip_price as MEMPRICE,
	commodity.sale_price as BATCHPRICE,
	'A' as INVOICE,
	0 as TRADEPRICE,
	isnull(commodity.item_in_tax * 100,17) as INCOMETAX,
	0 as SPECTAX,
	commodity.sup_no as PROVIDER,
	'' as PRODUCER,
	360 as KEEPDAY, 
	'' as GRADE,
	(case when commodity.combine_sta='A' and exists(select 1 from bi_t_item_info c1 where c1.item_subno=commodity.item_subno and c1.price<commodity.price) then '生鲜成品' 
		when commodity.combine_sta='3' and exists(select 1 from bi_t_item_info c1 where c1.item_subno=commodity.item_subno and c1.price<commodity.price) then '组装商品' 
	    when commodity.combine_sta='0' and exists(select 1 from bi_t_item_info c1 where c1.item_subno=commodity.item_subno and c1.price<commodity.price) then '组装商品'
		when exists(select 1 from bi_t_supcust_info where bi_t_supcust_info.supcust_no=commodity.sup_no and bi_t_supcust_info.sale_no in ('C','D'))  then '联营号' 
		when exists(select 1 from bi_t_item_pack_detail where bi_t_item_pack_detail.master_no=commodity.item_no and bi_t_item_pack_detail.pack_num=0) then '生鲜成品' 
		when exists(select 1 from bi_t_item_pack_detail where bi_t_item_pack_detail.master_no=commodity.item_no and bi_t_item_pack_detail.pack_num>1) then '组装商品'
		when exists(select 1 from bi_t_item_pack_detail where bi_t_item_pack_detail.master_no=commodity.item_no and bi_t_item_pack_detail.pack_num=1) then '捆绑商品'
		when commodity.unit_no in ('kg','千克','公斤') then '散货'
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
	commodity.ly_kl * 100 as RATE,
	commodity.item_no as MARK,
	null as FACTORY,
	null as SENDAGE,
	null as SEASON,
	null as IN_DATE,
	null as TEST_MARKET,
	null as COMM_TYPE,
	(case when commodity.unit_no in ('kg','千克','公斤') then 0 else 1 end) as JJFS
from bi_t_item_info commodity left join bi_t_item_price on bi_t_item_price.item_no=commodity.item_no and bi_t_item_price.price_type='S1' and bi_t_item_price.branch_no='01'
", as_corpid, as_lastdate);
                    break;

                case "商品部门":
                case "SELL_DATA":
                    // Lists only positive 'S1' prices. For branch '01' and item 'A1', the query
                    // gives organ '0001', depart '0101' and kd '0001,A1'.
                    ls_sql = string.Format(@"select
	'{0}' as CORPID,
	'00' + rtrim(branch_no) as organ,
	rtrim(branch_no) + '01' as depart,
	item_no as code,
	item_price as price,
	'00' + rtrim(branch_no) + ',' + item_no as kd
from bi_t_item_price sell_data
where price_type='S1'
	and item_price>0
	", as_corpid, as_lastdate);
                    break;

                case "整件组合商品":
                    // For each pack-detail row, id and code name the same two items, and their
                    // order depends on the tests. A combine_sta 3 master with a cheaper same-subno
                    // item gives id=master and code=item. A combine_sta 0 item with a cheaper
                    // combine_sta 3 sibling gives id=item and code=master. Otherwise pack_num 0 or
                    // above 1 gives id=item_no, and pack_num 1 gives id=master_no. An amount of 0
                    // is reported as 1.
                    ls_sql = string.Format(@"select 
	'{0}' as corpid,
	(case when exists(select 1 from bi_t_item_info commodity where commodity.combine_sta=3 and commodity.item_no=commodity_chi.master_no 
							and exists(select 1 from bi_t_item_info c1 where c1.item_subno=commodity.item_subno and c1.price<commodity.price)) then commodity_chi.master_no 
		  when exists(select 1 from bi_t_item_info commodity where commodity.combine_sta=0 and commodity.item_no=commodity_chi.item_no 
							and exists(select 1 from bi_t_item_info c1 where c1.item_subno=commodity.item_subno and c1.combine_sta=3 and c1.price<commodity.price)) then commodity_chi.item_no 	
		  else (case when pack_num=0 or pack_num>1 then item_no else master_no end)			
		end) as id,
	(case when exists(select 1 from bi_t_item_info commodity where commodity.combine_sta=3 and commodity.item_no=commodity_chi.master_no 
							and exists(select 1 from bi_t_item_info c1 where c1.item_subno=commodity.item_subno and c1.price<commodity.price)) then commodity_chi.item_no 
		  when exists(select 1 from bi_t_item_info commodity where commodity.combine_sta=0 and commodity.item_no=commodity_chi.item_no 
							and exists(select 1 from bi_t_item_info c1 where c1.item_subno=commodity.item_subno and c1.combine_sta=3 and c1.price<commodity.price)) then commodity_chi.master_no 
		  else (case when pack_num=0 or pack_num>1 then master_no else item_no end)				
		end) as code,
	(case when pack_num=0 then 1 else pack_num end) as amount
 from bi_t_item_pack_detail commodity_chi  
order by master_no;
", as_corpid, as_lastdate);
                    break;

                case "商品条码":
                    // Unions three sources. The first is main barcodes whose trimmed datalength
                    // exceeds 5. The second is extra barcodes longer than that which are not
                    // already an item's main barcode. The third is every item's item_subno, which
                    // has no length or null filter. An item can therefore appear several times.
                    ls_sql = string.Format(@"select '{0}' as corpid,barcode,item_no as code,item_no as remark from bi_t_item_info comm_barcode
	where barcode is not null and barcode<>'' and datalength(rtrim(barcode)) >5
union all
select '{0}' as corpid,barcode,item_no as code,item_no as remark from bi_t_item_barcode
where barcode not in (select isnull(barcode,'') from bi_t_item_info) and datalength(rtrim(barcode)) >5
union all
select '{0}' as corpid,item_subno,item_no as code,item_no as remark from bi_t_item_info comm_barcode
", as_corpid, as_lastdate);
                    break;

                case "产品目录":
                case "PROVIDER_PRICE":
                    // costprice falls back from price to last_price and then to 0. The id pads the
                    // trimmed supplier id to six digits after 'ZDHT', and kd is 'supplier,item'.
                    ls_sql = string.Format(@"select 
	'{0}' as corpid,
	'ZDHT' + right('000000' + rtrim(provider_price.sup_id),6) as id,
	'' as organ,
	provider_price.sup_id as provider,
	provider_price.item_no as code,
	isnull(isnull(provider_price.price,last_price),0) as costprice,
	0 as rate,
	rtrim(provider_price.sup_id)+','+rtrim(provider_price.item_no) as kd  
from bi_t_sup_item provider_price", as_corpid, as_lastdate);
                    break;

                case "PLU资料":
                    // Takes only items whose trimmed item_subno has a datalength of 5, and
                    // converts that value to int as the PLU. A non-numeric value of that length
                    // makes the conversion raise an error. jjfs is 0 for weight units and 1
                    // otherwise.
                    ls_sql = string.Format(@"select 
	convert(int,item_subno) as plu,
	'{0}' as corpid,
	item_no as code,
	0 as zh,
	0 as pz,
	0 as cfwb,
	0 as taxno,
	360 as bzq,
	0 as tjq,
	0 as gdzl,
	(case when unit_no in ('kg','千克','公斤','1000g','1000克') then 0 else 1 end) as jjfs,
	0 as gjbz,
	0 as dzbz,
	item_no as remark
	from bi_t_item_info sh_tld
	where datalength(rtrim(item_subno))=5", as_corpid, as_lastdate);
                    break;
                case "商品类别":
                    // Only categories with item_flag '0' are taken.
                    ls_sql = string.Format(@"select '{0}' as CORPID,item_clsno as CODE,item_clsname as NAME,17 as SALE_TAX,'' as REMARK,0 as JDL_DK,0 as JDL_SJ,0 as JKV_HYJ,null as DISCOUNT from bi_t_item_cls comm_sort where item_flag='0'", as_corpid, as_lastdate);
                    break;

                case "商品特价":
                    // A promotion stays listed while end_date is later than this moment minus one
                    // day. Start and end times are fixed to cover the whole day, and KD joins the
                    // trimmed sheet number and item number.
                    ls_sql = string.Format(@"select
	'{0}' as CORPID, 
	sheet_no as BILLID, 
	'' as VIP_TYPE, 
	'' as DEPART, 
	item_no as CODE, 
	new_prc as SPEC_PRICE, 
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
from pos_t_vip_specprc pop_info where end_date>dateadd(day,-1,getdate()) ", as_corpid, as_lastdate);
                    break;
                case "商品库存":
                    // Rows with zero quantity and items with display_flag 0 are left out. For
                    // branch '01', organ becomes '0001' through substring('00'+branch,1,4).
                    // Negative stock gets PRIORITY -10 and positive stock 10. Both sums are
                    // rounded to 2 decimals.
                    ls_sql = string.Format(@"select
	'{0}' as CORPID,
	substring('00' + cur_stock.branch_no,1,4) as organ,
	cur_stock.branch_no as DEPART,
	cur_stock.item_no as CODE,
	cur_stock.item_no as ACCEPTID,
	cur_stock.stock_qty as  AMOUNT,
	round(cur_stock.stock_qty * cur_stock.cost_price,2) SUM_COST,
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
	'ZDHT' + right(rtrim('000000' + bi_t_item_info.sup_no),6) as contractid,
	rtrim(cur_stock.branch_no) + ',' + rtrim(cur_stock.item_no) + ',SYSTEM' as KD
from ic_t_branch_stock cur_stock,bi_t_item_info
where cur_stock.item_no=bi_t_item_info.item_no
	and cur_stock.stock_qty<>0
	and cur_stock.item_no not in (select item_no from bi_t_item_info where display_flag=0)", as_corpid, as_lastdate);
                    break;

                case "收银员列表":
                    // Cashiers come first. Operators are added only when their id does not already
                    // exist as a cashier id, so a shared id is listed once, from the cashier
                    // table.
                    ls_sql = string.Format(@"select
'{0}' as corpid,
cashier_id as code,
cashier_name as name,
'' as password,
'正常' as state
from pos_t_cashier PERSONNEL
union all
select
'{0}' as corpid,
oper_id as code,
oper_name as name,
'' as password,
'正常' as state
from sa_t_operator_i PERSONNEL
where oper_id not in (select cashier_id from pos_t_cashier) ", as_corpid, as_lastdate);
                    break;

                case "会员类型":
                    // Reading sysobjects filtered to its own entry yields exactly one constant
                    // row, so one card type is always returned.
                    ls_sql = string.Format(@"select '01' as type,'会员卡' as name,'' as nature,0 as disc,'' as notes,getdate() as moditime from sysobjects vip_type where name='sysobjects'", as_corpid, as_lastdate);
                    break;

                case "会员帐户":
                    // One account per member card, with ID and MAIN_CARD both set to the card id.
                    ls_sql = string.Format(@"select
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
                    // Emits two balance rows for each card: nature '00' carries spare_cash, and
                    // nature '01' carries 0. Card '1222222222' is excluded from both halves.
                    ls_sql = string.Format(@"select
	card_id as book_id,
	'00' as nature,
	'现金' as nature_name,
	'元' as unit,
	'正常' as state,
	spare_cash as card_money,
	'' as acceptid,
	null as startdate,
	null as losedate,
	'{0}' as organ
from pos_t_vip_info vip_bags
where card_id<>'1222222222'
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
                    // Writes one opening-balance entry per card, dated today in style 102
                    // (yyyy.mm.dd). Cards with an empty id, the id '1222222222' and the literal
                    // '卡号' are skipped.
                    ls_sql = string.Format(@"select
	convert(char(10),getdate(),102)   as busdate,
    vip_card_jns.card_id as book_id,
    vip_card_jns.card_id as card_id,
    vip_card_jns.card_id as card_face,
    'SYSTEM' as billid,
    '期初余额' as resume,
    '00' as nature,
    'SYSTEM' as acceptid,
    0 as sum_sell,
    vip_card_jns.spare_cash as money,
    1 as state,
    '{0}' as organ,
    card_id as kd
from pos_t_vip_info vip_card_jns
where vip_card_jns.card_id<>'1222222222'
	and vip_card_jns.card_id<>''
	and vip_card_jns.card_id<>'卡号'", organ_code);
                    break;

                case "会员卡信息":
                    // A named card gets customer_id equal to the right 10 characters of 'G' plus
                    // the card id, so card '123456789012' gives '3456789012'. A card with an
                    // empty, null or placeholder name gets the fixed anonymous label instead.
                    ls_sql = string.Format(@"select
    card_id as book_id,
    card_id as card_id,
    card_id as card_face,
    right((case when (vip_name is null or vip_name='' or vip_name='无名' or vip_name='未知') then '不记名' else 'G' + card_id end),10) as customer_id,
    '01' as card_type,
    'STR' as agent_type,
    '01' as vip_type,
    '正常' as state,
    'Y' as integral_state,
    '0000' as organ,
    'pos_t_vip_info导入' as remark
from pos_t_vip_info vip_cards
where card_id<>'1222222222'", as_corpid, as_lastdate);
                    break;

                case "顾客资料":
                    // ID uses the same right('G'+card_id,10) rule as the card query, so it lines
                    // up with customer_id there. A member is included when it has a real name or
                    // any phone. MOBILE falls back to vip_tel when vip_mobile is empty.
                    ls_sql = string.Format(@"select
    right('G' + card_id,10) as ID,
    substring(isnull(vip_name,''),1,30) as NAME,
    '身份证' as ID_TYPE,
    '' as ID_CARD,
    'SYSTEM' as OPERATOR,
    '正常' as STATE,
    vip_sex as SEX,
    BIRTHDAY as BIRTHDAY,
    0 as MARRIED,
    (case when isnull(vip_mobile,'')='' then vip_tel else vip_mobile end) as MOBILE,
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
where 
	card_id<>'1222222222'
	-- not(vip_name is null or vip_name='' or vip_name='无名' or vip_name='未知') 
	and (isnull(vip_name,'') not in ('','无名','未知') or isnull(vip_mobile,'')<>'' or isnull(vip_tel,'')<>'')
", as_corpid, as_lastdate);
                    break;

                case "会员积分":
                    // Writes one opening points entry per card with the current integral. Unlike
                    // the stored-value queries, this one keeps every card and fixes the organ to
                    // '0001'.
                    ls_sql = string.Format(@"select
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

            return ls_sql;
        }
    }
}
