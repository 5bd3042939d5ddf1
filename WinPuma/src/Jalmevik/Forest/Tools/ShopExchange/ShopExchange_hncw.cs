/*
 * Builds SQL Server select statements that map a source schema's item, barcode and member-card
 * tables onto fixed export layouts for items, barcodes, member accounts, cards, customers and
 * opening point balances. The set is chosen by the Chinese data-set name in as_name. After one
 * server-time query over sqlconn, the chosen template is filled with the QuoteSql-escaped corp id
 * and organ_code, and the SQL text is returned unexecuted. An unknown name yields an empty string.
 */
using System;
using System.Text;
using Jalmevik.Forest;
using Jalmevik.Data;


namespace Jalmevik.Forest.Tools.ShopExchange
{
    public class ShopExchange_hncw : ShopExchange
    {
        #region Constructor

        public ShopExchange_hncw()
            : base()
        {
        }

        #endregion

        #region GetShopExchangeSyntax
        public override string GetShopExchangeSyntax(IForestConnection sqlconn, String as_corpid, String as_name, ref String as_lastdate, ref String as_lastnd, ref String as_sqlpre)
        {
            #region Define Variables
            String ls_sqlsyntax = string.Empty;
            String ls_sqlerr = string.Empty;
            String ls_sqlsyntax_pre = string.Empty;
            String ls_sql = string.Empty;
            #endregion
            #region Set Variable Valule
            ls_sql = "select getdate()";
            // This query runs on every call, before any case is matched.
            ls_sqlsyntax_pre = sqlconn.GetString(ls_sql);
            #endregion

            #region Build the SQL syntax for the given name
            switch (as_name)
            {

                case "商品资料":
                    // MAIN_BARCODE becomes '' when code_std is null. NATURE is 联营号 when ly_flag is
                    // 1 and 单品 otherwise. JJFS is 0 when sx_flag is 1 and 1 otherwise. MARK
                    // repeats the item code.
                    ls_sqlsyntax = string.Format(@"select
	'{0}' as CORPID,
	code_drug as CODE,
	isnull(code_std,'') as MAIN_BARCODE,
	name as NAME,
	specifi as SPEC,
	type_no as SORT,
	'件' as PACKAGE,
	unit as UNIT,
	1 as CONVERSION,
	in_price as COSTPRICE,
	retail_price as PRICE,
	member_price as MEMPRICE,
	retail_price as BATCHPRICE,
	'A' as INVOICE,
	0 as TRADEPRICE,
	17 as INCOMETAX,
	0 as SPECTAX,
	trade_no as PROVIDER,
	'' as PRODUCER,
	0 as KEEPDAY, 
	'' as GRADE,
	(case when ly_flag=1 then '联营号'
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
	0 as RATE,
	code_drug as MARK,
	null as FACTORY,
	null as SENDAGE,
	null as SEASON,
	null as IN_DATE,
	null as TEST_MARKET,
	null as COMM_TYPE,
	(case when sx_flag=1 then 0 else 1 end) as JJFS
from dm_ypjbxx commodity
", QuoteSql(as_corpid), as_lastdate);
                    break;
                case "商品条码":
                    // Only barcode rows with chng_num equal to 1 are exported.
                    ls_sqlsyntax = string.Format(@"select '{0}' as corpid, code_std as barcode,code_drug as code,code_drug as remark from dm_barcode comm_barcode
	where chng_num=1", QuoteSql(as_corpid), as_lastdate);
                    break;

                case "会员帐户":
                    ls_sqlsyntax = string.Format(@"select
	vip_books.barcode_no as ID,
	isnull(vip_books.barcode_no,'') as MAIN_CARD,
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
from dm_hyk vip_books", QuoteSql(as_corpid), as_lastdate);
                    break;
                case "会员卡信息":
                    // customer_id is the first two characters of organ_code, then 'GT', then
                    // barcode_no padded to 6 digits. Organ 'AB01' with card '1234' gives
                    // 'ABGT001234'. When the name is blank or a placeholder, the CASE yields null,
                    // and under SQL Server's default null concatenation the whole id is null.
                    ls_sqlsyntax = string.Format(@"
select
    barcode_no as book_id,
    barcode_no as card_id,
    barcode_no as card_face,
     substring('{2}',1,2) + (case when (name is null or name='' or name='无名' or name='未知') then null else 'GT' + right('000000'+barcode_no,6) end) as customer_id,
    '01' as card_type,
    'STR' as agent_type,
    '01' as vip_type,
    '正常' as state,
    'Y' as integral_state,
    '{2}' as organ,
    't_rm_vip_info导入' as remark
from dm_hyk vip_cards
", QuoteSql(as_corpid), as_lastdate, QuoteSql(organ_code));
                    break;
                case "顾客资料":
                    // ID follows the same formula as customer_id in 会员卡信息, so each card points at
                    // its customer row. The WHERE clause drops blank and placeholder names, so no
                    // row here gets a null ID. NAME is cut to 40 characters.
                    ls_sqlsyntax = string.Format(@"select
    substring('{2}',1,2) + (case when (name is null or name='' or name='无名' or name='未知') then null else 'GT' + right('000000'+barcode_no,6) end) as ID,
    substring(name,1,40) as NAME,
    '身份证' as ID_TYPE,
    isnull(sfzh,'') as ID_CARD,
    'SYSTEM' as OPERATOR,
    '正常' as STATE,
    str1 as SEX,
    null as BIRTHDAY,
    0 as MARRIED,
    tel as MOBILE,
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
    barcode_no as VIP_CARD,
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
from dm_hyk vip_customers
where not(name is null or name='' or name='无名' or name='未知')
", QuoteSql(as_corpid), as_lastdate, QuoteSql(organ_code));
                    break;
                case "会员积分":
                    // Style 102 formats today's date as yyyy.mm.dd in busdate. Only cards whose
                    // trimmed barcode_no is at least 4 bytes long and contains no '.' are
                    // exported.
                    ls_sqlsyntax = string.Format(@"select
	convert(char(10),getdate(),102)  as busdate,
	barcode_no as book_id,
	barcode_no as card_id,
	barcode_no as card_face,
	'{2}' as organ,
	'' as depart,
	'SYSTEM' AS billid,
	'期初余额' as resume,
	je_xf_sum as sum_price,
	zf_sy as integral,
	1 as state,
	'SYSTEM' as posid,
	'{2}' as organ_code,
	barcode_no as kd
from 
	dm_hyk account_integral
where datalength(rtrim(barcode_no))>=4 and barcode_no not like '%.%'", QuoteSql(as_corpid), as_lastdate, QuoteSql(organ_code));
                    break;
                default:
                    break;
            }
            #endregion
            return ls_sqlsyntax;
        }
        #endregion

        /// <summary>
        /// Doubles each single quote so the value fits inside a '...' literal in the templates. A
        /// null input returns null, which string.Format writes as an empty string.
        /// </summary>
        private static string QuoteSql(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }

    }
}
