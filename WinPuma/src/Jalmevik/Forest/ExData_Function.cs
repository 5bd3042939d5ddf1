/*
 * Builds fixed lists of names for full-store sync: the constructor fills DataList with sync item
 * names for a given type, DBTableList returns database table names for an application kind, and
 * DBUpgradeSQL returns upgrade statements, each paired with a probe query. The methods share no
 * state and need no call order, and each builds a new list every time it runs. The PUMA value adds
 * extra entries in both the constructor and DBTableList. Sync item names are lower case, while
 * table names are mostly upper case.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Jalmevik.Data;

namespace Jalmevik.Forest
{
    #region 满铺同步功能 2019-07-31
    /// <summary>
    /// 满铺同步功能使用对象
    /// </summary>
    public partial class ExData_Function
    {
        public string CorpID = String.Empty;
        /// <summary>
        /// 同步功能列表
        /// </summary>
        public List<string> DataList = new List<string>();
        /// <summary>
        /// as_type is compared case-sensitively, so only the exact string "PUMA" (the default) adds
        /// the five store data items; "puma" or any other value gives the shorter list. With the
        /// default, DataList holds 12 + 5 + 19 + 3 + 4 = 43 names, in the order they are added;
        /// other types get 38.
        /// </summary>
        public ExData_Function(string as_type = "PUMA")
        {
            var temp_list = new List<string>();
            //--策略资料
            temp_list.Add("d_datadel");
            temp_list.Add("posetup");
            temp_list.Add("poslist");
            temp_list.Add("system_config");
            temp_list.Add("pos_config");
            temp_list.Add("key_function");
            temp_list.Add("keymap");
            temp_list.Add("receiver");
            temp_list.Add("receiver_pur");
            temp_list.Add("sys_depart");
            temp_list.Add("sys_organ");
            temp_list.Add("sys_token");
            //--门店地下数据 PUMA 中心推送
            if (as_type == "PUMA")
            {
                temp_list.Add("sh_scale");
                temp_list.Add("sell_data");
                temp_list.Add("contract");
                temp_list.Add("contract_organ");
                temp_list.Add("campus_list");
            }
            //--公共数据
            temp_list.Add("sh_tld");
            temp_list.Add("code_list");
            temp_list.Add("comm_sort");
            temp_list.Add("commodity");
            temp_list.Add("commodity_chi");
            temp_list.Add("commodity_size");
            temp_list.Add("commodity_acc");
            temp_list.Add("comm_barcode");
            temp_list.Add("comm_uncode");
            temp_list.Add("shop_stock");
            temp_list.Add("pop_info");
            temp_list.Add("integral_info");
            temp_list.Add("getfree_info");
            temp_list.Add("runninginfo");
            temp_list.Add("salefq_info");
            temp_list.Add("seller");
            temp_list.Add("batch_client");
            temp_list.Add("client_comm");
            temp_list.Add("framecomm_info");
            //--会员设置
            temp_list.Add("vip_type");
            temp_list.Add("wkq_type");
            temp_list.Add("wkq_rule");
            //--会员资料
            temp_list.Add("vip_customers");
            temp_list.Add("vip_integral_set");
            temp_list.Add("vip_cards");
            temp_list.Add("vip_bags");
            DataList = temp_list;
        }
        /// <summary>
        /// 获取数据库所有表
        /// </summary>
        /// <param name="as_app">WINPOS, MAXPOS, PUMA</param>
        public List<string> DBTableList(string as_app)
        {
            var temp_list = new List<string>();
            temp_list.Add("SYSOBJECTS");
            //--基础 --
            temp_list.Add("SYS_DEPART");
            temp_list.Add("SYS_ORGAN");
            temp_list.Add("CODE_LIST");
            temp_list.Add("RUNNINGINFO");
            //--商品资料 --
            temp_list.Add("COMM_SORT");
            temp_list.Add("COMMODITY");
            temp_list.Add("COMMODITY_CHI");
            temp_list.Add("COMMODITY_SIZE");
            temp_list.Add("COMMODITY_ACC");
            temp_list.Add("COMMODITY_SPEC");
            temp_list.Add("COMMODITY_SPELL");
            temp_list.Add("COMM_BARCODE");
            temp_list.Add("COMM_UNCODE");
            temp_list.Add("DATACHANGE_FATH");
            temp_list.Add("DATACHANGE_CHI");
            temp_list.Add("SHOP_STOCK");
            //--促销设置 --
            temp_list.Add("POP_INFO");
            temp_list.Add("INTEGRAL_INFO");
            temp_list.Add("GETFREE_INFO");
            temp_list.Add("SALEFQ_INFO");
            temp_list.Add("SH_TLD");
            //--门店POS参数 --
            temp_list.Add("POSLIST");
            temp_list.Add("POSETUP");
            temp_list.Add("POS_CONFIG");
            temp_list.Add("SELLER");
            temp_list.Add("RECEIVER");
            temp_list.Add("RECEIVER_PUR");
            temp_list.Add("SYSTEM_CONFIG");
            temp_list.Add("SYS_TOKEN");
            //--中心基础数据 --
            var lower_app_type = as_app.ToUpper();
            if (lower_app_type == "PUMA")
            {
                temp_list.Add("KEY_FUNCTION");
                temp_list.Add("DEPART");
                temp_list.Add("SHOP");
                temp_list.Add("SHOP_DEPART");
                temp_list.Add("SH_SCALE");
                temp_list.Add("U_POSLIST");
                //--网上订单配置 --
                temp_list.Add("WebOrder_FATH");
                temp_list.Add("WebOrder_CHI");
                temp_list.Add("WebOrder_Proclog");
                //--系统设置 --
                temp_list.Add("SYSTEM_CONFIG");
                temp_list.Add("SYS_BACKUP");
                temp_list.Add("SYS_LOGS");
                temp_list.Add("XXYWL");
                //--址村项目定制 --
                temp_list.Add("CONTRACT");
                temp_list.Add("CONTRACT_ORGAN");
                temp_list.Add("CAMPUS_LIST");
                //--公共用户密码
                temp_list.Add("OPERATOR_PASS");
                temp_list.Add("MS_UPDOWN");
            }
            //--日结数据 --
            temp_list.Add("SELL_DATA");
            temp_list.Add("U_RECEIVER");
            //--会员客户数据 --
            temp_list.Add("BATCH_CLIENT");
            temp_list.Add("CLIENT_COMM");
            temp_list.Add("FRAMECOMM_INFO");
            temp_list.Add("KEYMAP");
            temp_list.Add("D_DATADEL");
            //--会员设置 --
            temp_list.Add("REC_CLEA");
            temp_list.Add("ACCOUNT_INTEGRAL");
            temp_list.Add("ACCOUNT_INTEGRAL_COMM");
            temp_list.Add("SELL_WASTE_DAY");
            temp_list.Add("SELL_WASTE_DISC");
            temp_list.Add("SELL_WASTE_DISC_BAK");
            //--会员卡资料 --
            temp_list.Add("VIP_TYPE");
            temp_list.Add("WKQ_TYPE");
            temp_list.Add("WKQ_RULE");
            temp_list.Add("VIP_CUSTOMERS");
            temp_list.Add("VIP_INTEGRAL_SET");
            temp_list.Add("VIP_CARDS");
            temp_list.Add("VIP_BAGS");
            temp_list.Add("VIP_BAGS_HIS");
            temp_list.Add("ACCOUNT_CARD");
            temp_list.Add("ACCOUNT_CARD_TMP");
            //--优惠券定义 --
            temp_list.Add("ACCOUNT_COUP");
            temp_list.Add("vip_active");
            temp_list.Add("VIP_ORDERS");
            //--系统锁定表独立 --
            temp_list.Add("SYS_LOCK");
            temp_list.Add("VIP_HMCX");
            temp_list.Add("SYSTEM_CONFIG");
            //--交易数据 POS --
            if (lower_app_type == "MAXPOS")
            {
                temp_list.Add("SALES");
                temp_list.Add("SALES_BAK");
                temp_list.Add("SALESITEMS");
                temp_list.Add("SALESITEMS_BAK");
                temp_list.Add("SELL_WASTE_BAK");
                temp_list.Add("SALESTENDER");
                temp_list.Add("SALESTENDER_BAK");
                temp_list.Add("ACCOUNT_CARD_BAK");
                temp_list.Add("ACCOUNT_CARD_TMP_BAK");
                temp_list.Add("ACCOUNT_INTEGRAL_BAK");
                temp_list.Add("ACCOUNT_INTEGRAL_COMM_BAK");
                //--微客圈数据
                temp_list.Add("ACCOUNT_WKQ");
                temp_list.Add("ACCOUNT_WKQ_BAK");
                temp_list.Add("ACCOUNT_COUP_BAK");
                temp_list.Add("WKQ_PROCESS");
                //--操作记录
                temp_list.Add("OPERATOR_LOG");
                //--配送进货通知
                temp_list.Add("SUPPLY_FATH");
                temp_list.Add("SUPPLY_CHI");
                //--变价通知
                temp_list.Add("DATACHANGE_FATH_BAK");
                temp_list.Add("DATACHANGE_CHI_BAK");
            }
            // Counting repeats, WINPOS gets 30 + 29 = 59 names, PUMA gets 77 and MAXPOS gets 79.
            return temp_list;
        }
        /// <summary>
        /// 数据库SQL更新
        /// </summary>
        public List<DbTable> DBUpgradeSQL()
        {
            // dt is reused for every step: each step sets name to a probe query and CreateSQL to
            // the statement that probe relates to, then adds dt to the list.
            DbTable dt = new DbTable();
            List<DbTable> list = new List<DbTable>();
            //--会员卡生日参数配置 2019-11-16
            dt.name = "select 1 from information_schema.columns where table_schema=database() and table_name='vip_type' and column_name='birth_config'";
            dt.CreateSQL = "alter table vip_type add BIRTH_CONFIG VARCHAR(30) NULL";
            list.Add(dt);
            //--加盟商最近进价 2020-02-21
            dt.name = "select 1 from information_schema.columns where table_schema=database() and table_name='client_comm' and column_name='LAST_PRICE'";
            // "after price" places the new column straight after price, and DEFAULT 0 NOT NULL
            // gives existing rows 0.
            dt.CreateSQL = "alter table client_comm add LAST_PRICE NUMERIC(12,4) DEFAULT 0 NOT NULL after price;";
            list.Add(dt);
            // Cleared because the next step has no probe query; its SQL carries its own guard.
            dt.name = String.Empty;
            //--批处理系统参数
            dt.CreateSQL = "insert into posetup(posid,item,value) select posid,'sys_hjtm6','2' from poslist where type='maxpos' and not exists(select 1 from posetup where posetup.posid=poslist.posid and posetup.item='sys_hjtm6');";
            list.Add(dt);
            return list;
        }
    }
    #endregion
}
