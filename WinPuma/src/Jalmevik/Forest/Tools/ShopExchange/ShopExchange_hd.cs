/*
 * Builds SQL Server select statements that map a source store schema (departments, item classes,
 * items, pack components, barcodes, suppliers, stock, PLU and supplier prices) onto fixed export
 * column layouts. The Chinese data-set name in as_name picks which statement is built.
 * GetShopExchangeSyntax first reads the server time over sqlconn. It then formats the chosen
 * template with the corp id and, for some sets, organ_code, each passed through QuoteSql. It
 * returns the SQL text without running it, and an empty string for any name no case matches.
 */
using System;
using System.Text;
using Jalmevik.Forest;
using Jalmevik.Data;

namespace Jalmevik.Forest.Tools.ShopExchange
{
    public class ShopExchange_hd : ShopExchange
    {
        #region Constructor

        public ShopExchange_hd()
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
            // The server time is queried before the switch, so every call makes one round trip on
            // sqlconn, even when as_name matches no case.
            ls_sql = "select getdate()";
            ls_sqlsyntax_pre = sqlconn.GetString(ls_sql);
            #endregion

            #region Build the SQL syntax for the given name
            switch (as_name)
            {


                case "部门信息":
                    // CODE puts organ_code in front of each department code, so organ 'S1' with
                    // depcode '05' gives 'S105'. ORGAN, BRANCH_ID and ORGAN_CODE carry organ_code
                    // alone.
                    ls_sqlsyntax = string.Format(@"select
	'{0}' as CORPID,
	'{1}' as ORGAN,
	'{1}' + depcode as CODE,
	depname as NAME,
	'是' as GRADE,
	'M1' as NATURE,
	1 as ACREAGE,
	1 as SELLERS,
	'正常' as STATE,
	'{1}' as BRANCH_ID,
	30 as PERIOD,
	0 as IFPROCESS,
	'{1}' as ORGAN_CODE
from Sys_Department sys_depart", QuoteSql(as_corpid), QuoteSql(organ_code));
                    break;
                case "商品类别":
                    ls_sqlsyntax = string.Format(@"select
	'{0}' as CORPID,
	ClassCode as CODE,
	ClassName as NAME,
	17 as SALE_TAX,
	'' as REMARK,
	0 JDL_DK,
	0 as JDL_SJ,
	0 as JKV_HYJ,
	null as DISCOUNT,
	null as PIVOTS,
	null as DAYOUT
from Commo_ClassInfo comm_sort", QuoteSql(as_corpid));
                    break;
                case "商品资料":
                    // PROVIDER is the smallest DealerCode among contracts that supply the item, or
                    // '' when none does. NATURE maps the TypeCommo codes 20–23 and 28 to item
                    // kinds and falls back to 单品. JJFS is 0 for TypeCommo '21' or a weight sale
                    // unit (kg, KG, 千克, 公斤), and 1 otherwise. The inner join with
                    // Commo_PropertyInfo leaves out items that have no price row.
                    ls_sqlsyntax = string.Format(@"select
	'{0}' as CORPID,
	commodity.CODE,
	'' as MAIN_BARCODE,
	commodity.commoName as NAME,
	commodity.SPEC,
	commodity.ClassCode as SORT,
	commodity.LogisPack as PACKAGE,
	commodity.SaleUnit as UNIT,
	commodity.SalePack as CONVERSION,
	p.PriceInNew as COSTPRICE,
	p.PriceSale as PRICE,
	p.PriceMember as MEMPRICE,
	p.PriceSale as BATCHPRICE,
	'A' as INVOICE,
	p.PriceSale as TRADEPRICE,
	17 as INCOMETAX,
	17 as SPECTAX,
	isnull((select min(provider.DealerCode) from Dealer_Provide_Commodity p1,Dealer_PactInfo provider where provider.PactCode = p1.PactCode and p1.code=commodity.code),'')   as PROVIDER,
	commodity.Place as PRODUCER,
	commodity.StoreLife as KEEPDAY,
	'合格' as GRADE,
	(case when commodity.TypeCommo='21' then '散货' when commodity.TypeCommo='20' then '单品' when commodity.TypeCommo='22' then '组装商品' when commodity.TypeCommo='28' then '联营号' when commodity.TypeCommo='23' then '生鲜原料' else '单品' end) as NATURE,
	'先进先出' as COSTCHECK,
	'SYSTEM' as OPERATOR,
	getdate() as RECDATE,
	getdate() as PRICEDATE,
	'正常' as STATE,
	null as BALANCE,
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
	0 as LOSEPRICE,
	getdate() as MODITIME_FD,
	0 as RATE,
	'' as MARK,
	(case when commodity.TypeCommo in ('21') or commodity.SaleUnit in ('kg','KG','千克','公斤') then 0 else 1 end) as JJFS
from Commo_BaseInfo commodity,Commo_PropertyInfo p
where commodity.code=p.code", QuoteSql(as_corpid), as_lastdate);
                    break;
                case "整件组合商品":
                    ls_sqlsyntax = string.Format(@"select
	'{0}' as corpid,
	PCode as ID,
	code,
	CountCommo as amount,
	0 as Present_amou
from Commo_PackDetail commodity_chi", QuoteSql(as_corpid));
                    break;

                case "商品条码":
                    ls_sqlsyntax = string.Format(@"SELECT
	'{0}' AS CORPID,
	comm_barcode.BARCODE AS BARCODE,
	comm_barcode.code as CODE,
	null as SIZE,
	null as COLOR,
	'' as REMARK
FROM Commo_SaleCode comm_barcode", QuoteSql(as_corpid), as_lastdate);
                    break;

                case "供应商资料":
                    ls_sqlsyntax = string.Format(@"SELECT
	'{0}' AS CORPID,
	dealercode as CODE,
	DealerName as NAME,
	BusiLinkMan as CORPORATION,
	'' as POSTCODE,
	'' as LINKMAN,
	'' as FAX,
	ADDRESS,
	PhoneBusiLink as PHONE,
	Mobile as HANDSET,
	'' as BP,
	'' as EMAIL,
	BANK,
	Accounts as ACCOUNT,
	'' as TAXNUM,
	'' as ENT_TYPE,
	'' as ENT_NATURE,
	'' as CREDIT,
	'SYSTEM' as OPERATOR,
	getdate() as RECDATE,
	'正常' as STATE,
	'A' as DISC_TYPE,
	null as NO,
	0 as ORDER_TYPE,
	'经销' as JYFS,
	getdate() as MODITIME,
	MANAGER,
	'' as ORGAN_CODE,
	7 as SERVICE_DATE,
	'' AS SPELL,
	'' as REMARK,
	'' AS UNIONCODE
FROM  Dealer_BaseInfo provider", QuoteSql(as_corpid), as_lastdate);
                    break;

                case "商品部门":
                    // Emits one row per item in Commo_BaseInfo. DEPART uses the same
                    // organ_code-plus-depcode rule as CODE in 部门信息, so an item in depcode '05'
                    // under organ 'S1' lands in 'S105'.
                    ls_sqlsyntax = string.Format(@"select
	'{0}' as CORPID,
	'{2}' as ORGAN,
	'{2}'  + sell_data.depcode as DEPART,
	sell_data.code as CODE,
	null as ACCDATE,
	null as COSTPRICE,
	0 as PRICE,
	0 as MEMPRICE,
	null as BATCHPRICE,
	0 as EMPHASES,
	null as MODIPRICE,
	1 as ORDERSITE,
	1 as ORDERTYPE,
	1 as STYLE,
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
	null as MODITIME,
	null as MODITIME_FD,
	null as SALE_PROFIT,
	null as ENTERDATE,
	'' as PROVIDER,
	null as STOCK_START,
	null as STOCK_END,
	'' as NATURE,
	null as MAST_STOCK,
	null as SALEADD,
	'正常' as STATE,
	'SYSTEM' as OPERATOR
from Commo_BaseInfo sell_data", QuoteSql(as_corpid), as_lastdate, QuoteSql(organ_code));
                    break;

                case "商品库存":
                    // Each stock batch goes to department organ_code + '01'. SUM_COST and
                    // SUM_PRICE are quantity times in-price or sale price, rounded to 2 places.
                    // CONTRACTID pads DealerCode to 8 digits, so '123' gives 'HT00000123'. KD
                    // joins organ, department and detail id, so organ 'S1' with detailID '77'
                    // gives 'S1,S101,77'. Batches without a price row or matching contract are
                    // dropped by the joins.
                    ls_sqlsyntax = string.Format(@"select
	'{0}' as CORPID,
	'{2}01'  as DEPART,
	cur_stock.code as CODE,
	cur_stock.detailID + ',' +cur_stock.code as ACCEPTID,
	cur_stock.CountStoreCurr as AMOUNT,
	round(cur_stock.CountStoreCurr * cur_stock.PriceInCurr,2) as SUM_COST,
	round(cur_stock.CountStoreCurr * p.PriceSale,2) AS SUM_PRICE,
	cur_stock.DateEnd as VALIDATE,
	cur_stock.DateHouseIn as BUSDATE,
	Dealer_PactInfo.DealerCode as PROVIDER,
	10 as PRIORITY,
	cur_stock.code as BARCODE,
	'A' as ACCTYPE,
	'经销' as JYFS,
	17 as TAX,
	0 as COST_STATU,
	'HT' + right('00000000' + Dealer_PactInfo.DealerCode,8) as CONTRACTID,
	'{2},{2}01,'+cur_stock.detailID as KD
from Commo_StoreDetail cur_stock,Commo_PropertyInfo p,Dealer_PactInfo
where cur_stock.code=p.code
	and cur_stock.pactCode=Dealer_PactInfo.pactCode", QuoteSql(as_corpid), as_lastdate, QuoteSql(organ_code));
                    break;

                case "PLU资料":
                    // plu is converted to int, so a non-numeric PLU value makes the query fail at
                    // run time. jjfs uses the same weighed-goods rule as JJFS in 商品资料.
                    ls_sqlsyntax = string.Format(@"select
	'{0}' as corpid,
	convert(int,sh_tld.plu) as plu,
	sh_tld.code,
	0 as zh,
	0 as pz,
	0 as cfwb,
	0 as taxno,
	0 as bzq,
	0 as tjq,
	0 as gdzl,
	(case when c.TypeCommo in ('21') or c.SaleUnit in ('kg','KG','千克','公斤') then 0 else 1 end) as jjfs,
	0 as gjbz,
	0 as dzbz 
from PLU_Info sh_tld,Commo_BaseInfo c
where sh_tld.code=c.code", QuoteSql(as_corpid));
                    break;

                case "供应商报价":
                    // ID uses the same 'HT' plus 8-digit padded DealerCode form as CONTRACTID in
                    // 商品库存, so one dealer yields the same id in both exports.
                    ls_sqlsyntax = string.Format(@"select 
	'{0}' as corpid,
	'HT' + right('00000000' + p.DealerCode,8) as ID,
	'' as ORGAN,
	p.DealerCode as provider,
	provider_price.code,
	provider_price.PriceInNew as costprice,
	0 as rate
 from Dealer_Provide_Commodity provider_price,Dealer_PactInfo p
where p.PactCode = provider_price.PactCode", QuoteSql(as_corpid));
                    break;

                default:
                    break;
            }
            #endregion
            return ls_sqlsyntax;
        }
        #endregion

        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' SQL literal; for example,
        /// a'b becomes a''b. A null value gives null, which string.Format writes as an empty
        /// string.
        /// </summary>
        private static string QuoteSql(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }
    }
}
