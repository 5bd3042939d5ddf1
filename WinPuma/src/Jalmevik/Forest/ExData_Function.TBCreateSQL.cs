/*
 * Maps a table or view name to the MySQL script that creates it. TBCreateSQL lowercases the name,
 * picks the matching case of one switch and returns a single string: a CREATE TABLE or CREATE
 * VIEW, usually followed by that table's CREATE INDEX statements, separated by semicolons and CRLF
 * line breaks. An unknown name gives an empty string. The method only builds text and opens no
 * connection, so the caller runs the result. No statement uses IF NOT EXISTS, so the script fails
 * if its object or index already exists. The DEPART, SHOP and SHOP_DEPART views read SYS_DEPART or
 * SYS_ORGAN, so those tables must be created first.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Net.Sockets;
using System.ServiceProcess;
using System.Data.SqlClient;
namespace Jalmevik.Forest
{
    public partial class ExData_Function
    {
        
        #region MySQL (建表用)

        /// <summary>
        /// 建表用
        /// </summary>
        /// <param name="ls_tbname"></param>
        /// <returns></returns>
        public string TBCreateSQL(string ls_tbname)
        {
            // Stays empty when no case matches, because the switch has no default branch; an empty
            // return therefore means the name is unknown.
            string ls_return = string.Empty;
            // Lowercasing makes the match case-insensitive, so 'SYS_DEPART', 'Sys_Depart' and
            // 'sys_depart' all pick the same case. A null name throws NullReferenceException here
            // before any case is tried. Names are matched whole, so a name with surrounding spaces
            // or a prefix such as 'db.sys_depart' falls through to the empty result.
            switch (ls_tbname.ToLower())
            {
                #region 系统自动创建
                #region  sysobjects视图 (系统自动创建)
                // Builds a view named sysobjects over information_schema that lists tables, views
                // and routines with a short type code per row. In the second and third branches,
                // table_type, engine, version and table_collation are filled with '' so every
                // branch yields the same seven columns, which UNION ALL requires.
                case "sysobjects":
                    // The TABLES branch maps 'BASE TABLE' to 'U' and 'VIEW' to 'V'. The ROUTINES
                    // branch maps 'procedure' to 'P' and 'function' to 'F' and passes any other
                    // routine_type through. The views branch gives every view 'V'. UNION ALL keeps
                    // duplicates, so a view appears once from TABLES and once from views. Each
                    // branch keeps only the current database(). When the session is in
                    // information_schema, the pattern becomes '%' and every schema is listed. With
                    // no default database, database() is NULL and LIKE matches nothing.
                    ls_return = "create view sysobjects" +
                                "\r\nas" +
                                "\r\nselect " +
                                "\r\n\ttable_schema as dbname," +
                                "\r\n\ttable_name as name," +
                                "\r\n\t(case when table_type = 'BASE TABLE' then 'U' when table_type='VIEW' then 'V' else '' end) as type," +
                                "\r\n\ttable_type," +
                                "\r\n\tengine," +
                                "\r\n\tversion," +
                                "\r\n\ttable_collation" +
                                "\r\n from information_schema.TABLES sysobjects " +
                                "\r\n\twhere table_schema like (case when database() = 'information_schema' then '%' else database() end)" +
                                "\r\nunion all" +
                                "\r\nselect " +
                                "\r\n\troutine_schema as dbname," +
                                "\r\n\troutine_name as name," +
                                "\r\n\t(case when routine_type ='procedure' then 'P'" +
                                "\r\n\t\t  when routine_type = 'function' then 'F'" +
                                "\r\n\t\t  else routine_type end) as type," +
                                "\r\n\t'' as table_type," +
                                "\r\n\t'' as engine," +
                                "\r\n\t'' as version," +
                                "\r\n\t'' as table_collation" +
                                "\r\n from information_schema.ROUTINES sysobjects " +
                                "\r\n \twhere routine_schema like (case when database() = 'information_schema' then '%' else database() end)" +
                                "\r\n union all" +
                                "\r\n select " +
                                "\r\n\ttable_schema as dbname," +
                                "\r\n\ttable_name as name," +
                                "\r\n\t'V' as type," +
                                "\r\n\t'' as table_type," +
                                "\r\n\t'' as engine," +
                                "\r\n\t'' as version," +
                                "\r\n\t'' as table_collation" +
                                "\r\n from information_schema.views sysobjects " +
                                "\r\n where table_schema like (case when database() = 'information_schema' then '%' else database() end)";
                    break;
                #endregion

                #region 系统机构(SYS_DEPART)
                // Creates SYS_DEPART. The depart and shop_depart views select * from it, so its
                // column list also sets theirs.
                case "sys_depart":
                    // CODE is the primary key and holds at most 10 characters, so a CODE can exist
                    // only once across all CORPID and ORGAN values. NATURE defaults to 'M1',
                    // PERIOD to 30, and SELLERS and ACREAGE to 1. ACREAGE is numeric(7,2), so it
                    // holds up to 99999.99. MODITIME is set on insert and refreshed on every
                    // update, and its index lets rows be selected by change time.
                    ls_return = "create table SYS_DEPART " +
                                "\r\n(" +
                                "\r\n	CORPID VARCHAR(30) NOT NULL," +
                                "\r\n	ORGAN VARCHAR(16) NOT NULL," +
                                "\r\n	CODE    varchar(10) not null primary key," +
                                "\r\n	NAME    varchar(20) null," +
                                "\r\n	GRADE   varchar(2)  not null," +
                                "\r\n	NATURE  varchar(6)  DEFAULT  'M1'   not null," +
                                "\r\n	ACREAGE numeric(7, 2)   DEFAULT  1  null," +
                                "\r\n	SELLERS int DEFAULT  1  null," +
                                "\r\n	STATE   varchar(4)  DEFAULT  '正常'     not null," +
                                "\r\n	BRANCH_ID   varchar(10) DEFAULT  ''     null," +
                                "\r\n	PERIOD  int DEFAULT  30     null," +
                                "\r\n	IFPROCESS   smallint    DEFAULT  0  null," +
                                "\r\n	ORGAN_CODE VARCHAR(16) NULL," +
                                "\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE INDEX SYS_DEPART_CORPID ON SYS_DEPART(CORPID);" +
                                "\r\nCREATE INDEX SYS_DEPART_ORGAN ON SYS_DEPART(ORGAN);" +
                                "\r\nCREATE INDEX SYS_DEPART_CODE ON SYS_DEPART(CODE);" +
                                "\r\nCREATE INDEX SYS_DEPART_BRANCH_ID ON SYS_DEPART(BRANCH_ID);" +
                                "\r\nCREATE INDEX SYS_DEPART_MODITIME ON SYS_DEPART(MODITIME);";
                    break;
                #endregion
                #region 系统连锁组织机构(SYS_ORGAN)
                // Creates SYS_ORGAN. The shop view names its columns one by one.
                case "sys_organ":
                    // ND is an AUTO_INCREMENT surrogate key. The unique pair (CORPID, CODE)
                    // rejects a second row with the same company and 4-character CODE, while the
                    // same CODE under another CORPID is allowed. NATURE is NOT NULL with no
                    // default, so every insert must supply it. FINANCE defaults to '统一', STATE to
                    // '正常' and the three SMALLINT flags to 0. The index names CORPID and CODE are
                    // reused by other tables here, which MySQL allows because index names are
                    // scoped to their table.
                    ls_return = "CREATE TABLE SYS_ORGAN " +
                                "\r\n(" +
                                "\r\n	ND INT AUTO_INCREMENT PRIMARY KEY," +
                                "\r\n	CORPID VARCHAR(16) NOT NULL," +
                                "\r\n	BRANCH_ID VARCHAR(20) NOT NULL DEFAULT ''," +
                                "\r\n	CODE    VARCHAR(4)  NOT NULL," +
                                "\r\n	NAME    VARCHAR(40) NOT NULL," +
                                "\r\n	CENTERID    VARCHAR(4)  DEFAULT ''        NOT NULL," +
                                "\r\n	DEPART_PRICE    VARCHAR(4)  NULL," +
                                "\r\n	DEPART_AREA VARCHAR(4)  NULL," +
                                "\r\n	NATURE  INT NOT NULL," +
                                "\r\n	STATE   VARCHAR(4)  DEFAULT '正常'        NOT NULL," +
                                "\r\n	ACREAGE NUMERIC(7, 2)   NULL," +
                                "\r\n	SELLERS INT DEFAULT 1     NULL," +
                                "\r\n	ADDRESS VARCHAR(60) NULL," +
                                "\r\n	DISTANCE    INT NULL," +
                                "\r\n	STYLE   VARCHAR(60) NULL," +
                                "\r\n	TEL VARCHAR(20) NULL," +
                                "\r\n	SHOPKEEPER  VARCHAR(10) NULL," +
                                "\r\n	TEL1    VARCHAR(20) NULL," +
                                "\r\n	SERVER  VARCHAR(20) NULL," +
                                "\r\n	SERVERIP    VARCHAR(30) NULL," +
                                "\r\n	MANAGER VARCHAR(10) NULL," +
                                "\r\n	TEL2    VARCHAR(20) NULL," +
                                "\r\n	FAX VARCHAR(20) NULL," +
                                "\r\n	SETUPTIME   DATETIME NULL," +
                                "\r\n	RUNTIME DATETIME NULL," +
                                "\r\n	OPENTIME    DATETIME NULL," +
                                "\r\n	PC_AMOU INT NULL," +
                                "\r\n	POS_AMOU    INT NULL," +
                                "\r\n	FTPPATH VARCHAR(40) NULL," +
                                "\r\n	BANK    VARCHAR(60) NULL," +
                                "\r\n	ACCOUNT VARCHAR(30) NULL," +
                                "\r\n	TAXNUM  VARCHAR(30) NULL," +
                                "\r\n	MAIN_STORE  SMALLINT    DEFAULT 0     NULL," +
                                "\r\n	PROCE_PLACE SMALLINT    DEFAULT 0     NULL," +
                                "\r\n	SEND_MODE   SMALLINT    DEFAULT 0     NULL," +
                                "\r\n	FINANCE VARCHAR(4)  DEFAULT '统一'        NULL," +
                                "\r\n	CLIENT  VARCHAR(10) NULL," +
                                "\r\n	PROVIDER    VARCHAR(10) NULL," +
                                "\r\n	STORE_ORGAN VARCHAR(16) NULL," +
                                "\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE UNIQUE INDEX PK_SYS_ORGAN ON SYS_ORGAN(CORPID,CODE);" +
                                "\r\nCREATE INDEX CORPID ON SYS_ORGAN(CORPID);" +
                                "\r\nCREATE INDEX CODE ON SYS_ORGAN(CODE);";
                    break;
                #endregion

                #endregion
                #region  系统连锁组织机构(DEPART 视图) (已经整合入系统设置中)
                // Defines DEPART as an alias of SYS_DEPART. MySQL expands * when the view is
                // created, so columns added to SYS_DEPART later do not show in DEPART until the
                // view is recreated.
                case "depart":
                    // Fails unless SYS_DEPART already exists, so the sys_depart script must run
                    // before this one.
                    ls_return = "create view DEPART" +
                                "\r\nas " +
                                "\r\nselect * from sys_depart;";
                    break;
                #endregion

                #region 系统连锁组织机构(SHOP视图) 过渡用
                // Defines SHOP over SYS_ORGAN and exposes CODE twice: once renamed to organ and
                // once as Code.
                case "shop":
                    // Every listed column must exist in SYS_ORGAN when the view is created, so
                    // renaming or dropping one of them there breaks this script. ND, CORPID and
                    // BRANCH_ID are left out, so rows from different companies that share a CODE
                    // cannot be told apart through this view. Mixed-case column names resolve
                    // because MySQL column names are case-insensitive.
                    ls_return = "create view SHOP" +
                                "\r\nas" +
                                "\r\nselect code as organ,Code,Name,Centerid,Depart_price,Depart_area,Nature,State,Acreage,Sellers,Address,Distance,Style,Tel,Shopkeeper,Tel1,Server,Serverip,Manager,Tel2,fax,setuptime,runtime,opentime,pc_amou,pos_amou,ftppath,bank,account,taxnum,Main_Store,Proce_Place,Send_Mode,Finance,Client,Provider,STORE_ORGAN,moditime from sys_organ;";
                    break;
                #endregion

                #region 系统连锁部门机构视图(SHOP_DEPART视图) (已经整合入系统设置中)
                // Same body as depart under the name shop_depart. It also needs SYS_DEPART to
                // exist first, and its * is likewise fixed at creation time.
                case "shop_depart":
                    ls_return = "create view shop_depart" +
                                "\r\nas" +
                                "\r\nSELECT * FROM SYS_DEPART";
                    break;
                #endregion

                #region 基础代码表(CODE_LIST)
                // Creates CODE_LIST, a per-company code table keyed by CLASS and CODE.
                case "code_list":
                    // The unique index on (CORPID, CLASS, CODE) lets each 2-character CLASS hold a
                    // given 4-character CODE once per company; a repeated triple fails with a
                    // duplicate-key error. OPTION1 and OPTION2 are NUMERIC(10,2), so they hold up
                    // to 99999999.99. The stray tabs after the CORPID column are whitespace and do
                    // not change the DDL.
                    ls_return = "CREATE TABLE CODE_LIST " +
                                "\r\n(" +
                                "\r\n	ND INT AUTO_INCREMENT PRIMARY KEY," +
                                "\r\n\tCORPID VARCHAR(16) NOT NULL\t,\t\t\t\t\t" +
                                "\r\n	CLASS   VARCHAR(2)  NOT NULL,	" +
                                "\r\n	CODE    VARCHAR(4)  NOT NULL,	" +
                                "\r\n	NAME    VARCHAR(16) NULL,	" +
                                "\r\n	UNIT VARCHAR(10) NULL," +
                                "\r\n	OPTION1 NUMERIC(10, 2)  NULL," +
                                "\r\n	OPTION2 NUMERIC(10, 2)  NULL,	" +
                                "\r\n	OPTION1_C   varchar(80) null," +
                                "\r\n	OPTION2_C   varchar(20) null," +
                                "\r\n	OPTION3_C   varchar(20) null," +
                                "\r\n	OPTION4_C   varchar(20) null," +
                                "\r\n	OPTION5_C   varchar(20) null," +
                                "\r\n	STATE VARCHAR(20) DEFAULT '正常' NULL," +
                                "\r\n	NOTES   VARCHAR(40) NULL," +
                                "\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE UNIQUE INDEX PK_CODE_LIST ON CODE_LIST(CORPID,CLASS,CODE);" +
                                "\r\nCREATE INDEX CORPID ON CODE_LIST(CORPID);" +
                                "\r\nCREATE INDEX CLASS ON CODE_LIST(CLASS);" +
                                "\r\nCREATE INDEX CODE ON CODE_LIST(CODE);";
                    break;
                #endregion

                #region 参数表(RUNNINGINFO)
                // Creates RUNNINGINFO, laid out like CODE_LIST plus an ORGAN column.
                case "runninginfo":
                    ls_return = "CREATE TABLE RUNNINGINFO " +
                                "\r\n(" +
                                "\r\n	ND INT AUTO_INCREMENT PRIMARY KEY," +
                                "\r\n	CORPID VARCHAR(16) NOT NULL	,					/*公司*/" +
                                "\r\n	ORGAN VARCHAR(10) NOT NULL DEFAULT ''," +
                                "\r\n	CLASS   VARCHAR(4)  NOT NULL,							/*类别*/" +
                                "\r\n	CODE    VARCHAR(10)  NOT NULL,							/*编号*/" +
                                "\r\n	NAME    VARCHAR(30) NULL,								/*名称*/" +
                                "\r\n	UNIT VARCHAR(10) NULL," +
                                "\r\n	OPTION1 NUMERIC(10, 2)  NULL,							/*暂无用*/" +
                                "\r\n	OPTION2 NUMERIC(10, 2)  NULL,							/*暂无用*/" +
                                "\r\n	OPTION1_C   varchar(40) null," +
                                "\r\n	OPTION2_C   varchar(20) null," +
                                "\r\n	OPTION3_C   varchar(20) null," +
                                "\r\n	OPTION4_C   varchar(20) null," +
                                "\r\n	OPTION5_C   varchar(20) null," +
                                "\r\n	STATE VARCHAR(20) DEFAULT '正常' NULL,					/*状态*/" +
                                "\r\n	NOTES   VARCHAR(40) NULL,								/*备注*/" +
                                "\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE UNIQUE INDEX PK_RUNNINGINFO ON RUNNINGINFO(CORPID,ORGAN,CLASS,CODE);" +
                                "\r\nCREATE INDEX CORPID ON RUNNINGINFO(CORPID);" +
                                "\r\nCREATE INDEX CLASS ON RUNNINGINFO(CLASS);" +
                                "\r\nCREATE INDEX CODE ON RUNNINGINFO(CODE);";
                    break;
                #endregion

                #region 商品（系统）类别设置(COMM_SORT)
                // Creates COMM_SORT, which is unique per (CORPID, CODE).
                case "comm_sort":
                    // SALE_TAX defaults to 16. JDL_DK, JDL_SJ and JKV_HYJ are NUMERIC(8,4), so
                    // they range up to 9999.9999 with four decimals, and they default to 0. Unlike
                    // most tables here, MODITIME allows NULL, but it still defaults to the insert
                    // time and refreshes on update. NAME and REMARK are NVARCHAR, which MySQL
                    // stores in its national character set.
                    ls_return = "CREATE TABLE COMM_SORT " +
                                "\r\n(" +
                                "\r\n	ND INT AUTO_INCREMENT PRIMARY KEY," +
                                "\r\n	CORPID VARCHAR(16) NOT NULL,						/*公司*/" +
                                "\r\n	CODE    VARCHAR(16) NOT NULL,							/*类别编号*/" +
                                "\r\n	NAME    NVARCHAR(30)    NULL,							/*类别名称*/" +
                                "\r\n	SALE_TAX    INT DEFAULT  16     NULL," +
                                "\r\n	REMARK  NVARCHAR(30)    NULL,							/*备注*/" +
                                "\r\n	JDL_DK  NUMERIC(8, 4)   DEFAULT  0  NULL," +
                                "\r\n	JDL_SJ  NUMERIC(8, 4)   DEFAULT  0  NULL," +
                                "\r\n	JKV_HYJ NUMERIC(8, 4)   DEFAULT  0  NULL," +
                                "\r\n	DISCOUNT    NUMERIC(10, 2)  NULL," +
                                "\r\n	PIVOTS   INT NULL," +
                                "\r\n	DAYOUT  NUMERIC(12, 4)  NULL," +
                                "\r\n	MODITIME TIMESTAMP NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE UNIQUE INDEX PK_COMM_SORT ON COMM_SORT(CORPID,CODE);" +
                                "\r\nCREATE INDEX CORPID ON COMM_SORT(CORPID);" +
                                "\r\nCREATE INDEX CODE ON COMM_SORT(CODE);";
                    break;
                #endregion

                #region 商品资料表(COMMODITY)
                // Creates COMMODITY, with one row per product CODE.
                case "commodity":
                    // CODE is a CHAR(16) primary key without CORPID, so a code can exist only once
                    // in the whole table. SPELL, STYLE, STATE, SFLAG, MARK and MODITIME are NOT
                    // NULL but have defaults. An insert must therefore supply at least CORPID,
                    // CODE, DEPART, NAME and SORT. INCOMETAX is DECIMAL(8,6) and stores up to
                    // 99.999999. SALEADD is numeric(5,2) and stores up to 999.99. Price columns
                    // are decimal(12,2) and default to 0, except TRADEPRICE, which has no default.
                    ls_return = "CREATE TABLE COMMODITY " +
                                "\r\n(" +
                                "\r\n	CORPID VARCHAR(30) NOT NULL,\r\n	CODE char(16) NOT NULL PRIMARY KEY,\r\n	DEPART char(10) NOT NULL,\r\n	NAME varchar(60) NOT NULL,\r\n	SPEC varchar(30) NULL,\r\n	SORT char(20) NOT NULL,\r\n	UNIT varchar(10) NULL,\r\n	COSTPRICE decimal(12,2) NULL DEFAULT 0,\r\n	PRICE decimal(12,2) NULL DEFAULT 0,\r\n	MEMPRICE decimal(12,2) NULL DEFAULT 0,\r\n	BATCHPRICE decimal(12,2) null default 0,\r\n	TRADEPRICE decimal(12,2) NULL,\r\n	INCOMETAX DECIMAL(8, 6) DEFAULT 0 NULL," +
                                "\r\n	PROVIDER char(10) NULL," +
                                "\r\n	PRODUCER    VARCHAR(30) NULL,						/*产地,蔬菜什么的,要求标注产在*/" +
                                "\r\n	SPELL VARCHAR(50) NOT NULL DEFAULT ''," +
                                "\r\n	STYLE   INT NOT NULL DEFAULT 0," +
                                "\r\n	NATURE char(10) NULL," +
                                "\r\n	STATE char(4) NOT NULL DEFAULT '正常'," +
                                "\r\n	IFSALE int NULL DEFAULT 1," +
                                "\r\n	JJFS INT NULL DEFAULT 1," +
                                "\r\n	SFLAG INT NOT NULL DEFAULT 1," +
                                "\r\n	SALEADD numeric(5,2) NULL DEFAULT 0 ," +
                                "\r\n	MARK  VARCHAR(30) default '' not NULL," +
                                "\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE INDEX COMMODITY_CORPID ON COMMODITY(CORPID);" +
                                "\r\nCREATE INDEX COMMODITY_CODE ON COMMODITY(CODE);" +
                                "\r\nCREATE INDEX COMMODITY_MODITIME ON COMMODITY(MODITIME);" +
                                "\r\nCREATE INDEX COMMODITY_SPELL ON COMMODITY(SPELL);\r\nCREATE INDEX COMMODITY_NAME ON COMMODITY(NAME);\r\nCREATE INDEX COMMODITY_SORT ON COMMODITY(SORT);\r\nCREATE INDEX COMMODITY_MARK ON COMMODITY(MARK);\r\n";
                    break;
                #endregion

                #region 商品资料（辅助）表：COMMODITY_CHI (原 COMMODITYCHI(商品各机构附属表))
                // Creates COMMODITY_CHI, keyed by CORPID, ID and CODE together.
                case "commodity_chi":
                    // The composite primary key allows one row per CODE under each ID of each
                    // company. AMOUNT may be NULL, but PRESENT_AMOU is NOT NULL and defaults to 0.
                    // Both quantities are NUMERIC(12,4), up to 99999999.9999.
                    ls_return = "CREATE TABLE COMMODITY_CHI " +
                                "\r\n(" +
                                "\r\n	CORPID VARCHAR(30) NOT NULL,\r\n	ID  VARCHAR(16) NOT NULL,\r\n	CODE    VARCHAR(16) NOT NULL,\r\n	AMOUNT  NUMERIC(12, 4)  NULL," +
                                "\r\n	PRESENT_AMOU    NUMERIC(12, 4)  DEFAULT  0  NOT NULL," +
                                "\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP," +
                                "\r\n	CONSTRAINT PK_COMMODITY_CHI PRIMARY KEY  CLUSTERED ( CORPID,ID,CODE )" +
                                "\r\n);" +
                                "\r\nCREATE INDEX CORPID ON COMMODITY_CHI(CORPID);" +
                                "\r\nCREATE INDEX ID ON COMMODITY_CHI(ID);" +
                                "\r\nCREATE INDEX CODE ON COMMODITY_CHI(CODE);" +
                                "\r\nCREATE INDEX MODITIME ON COMMODITY_CHI(MODITIME);";
                    break;
                #endregion

                #region 服装品牌表(COMMODITY_SIZE)
                // Creates COMMODITY_SIZE, with one row per size and colour of a product CODE.
                case "commodity_size":
                    // The unique index on (CORPID, CODE, SIZE, COLOR) makes each size and colour
                    // pair one row. SIZE and COLOR are NOT NULL and default to '', so a product
                    // with neither still has a well-defined key. CODE itself may be NULL, and
                    // MySQL unique indexes accept several rows whose key contains NULL, so such
                    // rows are not kept unique.
                    ls_return = "CREATE TABLE COMMODITY_SIZE" +
                                "\r\n(" +
                                "\r\n	ND INT AUTO_INCREMENT PRIMARY KEY," +
                                "\r\n	CORPID VARCHAR(16) NOT NULL,						/*公司信息*/" +
                                "\r\n	CODE    VARCHAR(20) NULL,								/*商品编号*/" +
                                "\r\n	BAR_NO VARCHAR(20) NULL,								/*货号*/" +
                                "\r\n	BAR_SPEC    VARCHAR(20) NULL,							/*规格*/" +
                                "\r\n	SIZE    VARCHAR(20) NOT NULL DEFAULT '',								/*尺码*/" +
                                "\r\n	COLOR   VARCHAR(30) NOT NULL DEFAULT '',								/*颜色*/" +
                                "\r\n	COSTPRICE NUMERIC(12,2) DEFAULT 0 NULL,				/**/" +
                                "\r\n	PRICE NUMERIC(12,2) DEFAULT 0 NULL,					/*允许不同型号不同定价*/" +
                                "\r\n	MEMPRICE NUMERIC(12,2) DEFAULT 0 NULL,				/*允许不同型号,不同定价*/" +
                                "\r\n	BATCH_PRICE NUMERIC(12,2) DEFAULT 0 NULL,				/*允许不同型号不同定价*/" +
                                "\r\n	REMARK  VARCHAR(30) NULL,							/*备注*/" +
                                "\r\n	STATE VARCHAR(20) DEFAULT '正常' NULL,					/*状态(已发生帐务规格码,不允许删除)*/" +
                                "\r\n	MODITIME TIMESTAMP NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP	/*修改日期*/" +
                                "\r\n);" +
                                "\r\nCREATE UNIQUE INDEX PK_COMMODITY_SIZE ON COMMODITY_SIZE(CORPID,CODE,SIZE,COLOR);" +
                                "\r\nCREATE INDEX COMMODITY_SIZE_CORPID ON COMMODITY_SIZE(CORPID);" +
                                "\r\nCREATE INDEX COMMODITY_SIZE_CODE ON COMMODITY_SIZE(CODE);" +
                                "\r\nCREATE INDEX COMMODITY_SIZE_MODITIME ON COMMODITY_SIZE(MODITIME);";
                    break;
                #endregion

                #region 组合商品/切配资料表(COMMODITY_ACC)
                // Creates COMMODITY_ACC, which holds rows of ITEM values attached to a product
                // CODE.
                case "commodity_acc":
                    // The unique key (CORPID, CODE, ITEM, TYPE, BILL_TYPE) lets one ITEM appear
                    // under a CODE once for each TYPE and BILL_TYPE pair. TYPE defaults to '商品'
                    // and BILL_TYPE to '商品资料配料表', so rows inserted without them share those values
                    // and collide on a repeated ITEM. RECDATE is set on insert only, while
                    // MODITIME also refreshes on update. The long runs of spaces after some
                    // columns are only whitespace.
                    ls_return = "CREATE TABLE COMMODITY_ACC " +
                                "\r\n(" +
                                "\r\n	ND INT AUTO_INCREMENT PRIMARY KEY,	" +
                                "\r\n	CORPID VARCHAR(16) NOT NULL,	" +
                                "\r\n	BILLID VARCHAR(20) NOT NULL DEFAULT '',	" +
                                "\r\n	CODE VARCHAR(20) NOT NULL,	" +
                                "\r\n	NO INT NOT NULL DEFAULT 0,	" +
                                "\r\n	ITEM VARCHAR(30) NOT NULL DEFAULT '',	" +
                                "\r\n	MESSAGE VARCHAR(200) NULL,	" +
                                "\r\n\tSPEC VARCHAR(20) NULL,                                                                                           " +
                                "\r\n\tDOSEAGE VARCHAR(200) NULL,                                                                                 " +
                                "\r\n\tSTORAGE VARCHAR(200) NULL,                                                                                  " +
                                "\r\n\tEATING VARCHAR(200) NULL,                                                                                     " +
                                "\r\n\tPRODUCER VARCHAR(30) NULL,                                                                                 " +
                                "\r\n\tPROVIDER VARCHAR(30) NULL,                                                                                   " +
                                "\r\n\tOPERATOR VARCHAR(30) NULL,                                                                                  " +
                                "\r\n\tVERIFIER VARCHAR(30) NULL,                                                                                     " +
                                "\r\n	STATE VARCHAR(10) NOT NULL DEFAULT '正常',	" +
                                "\r\n	TYPE VARCHAR(10) NOT NULL DEFAULT '商品',	" +
                                "\r\n	BILL_TYPE VARCHAR(30) NOT NULL DEFAULT '商品资料配料表',	" +
                                "\r\n	RECDATE TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP,	" +
                                "\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE UNIQUE INDEX PK_COMMODITY_ACC ON COMMODITY_ACC(CORPID,CODE,ITEM,TYPE,BILL_TYPE);" +
                                "\r\nCREATE INDEX CORPID ON COMMODITY_ACC(CORPID);" +
                                "\r\nCREATE INDEX BILLID ON COMMODITY_ACC(BILLID);" +
                                "\r\nCREATE INDEX CODE ON COMMODITY_ACC(CODE);" +
                                "\r\nCREATE INDEX BILL_TYPE on COMMODITY_ACC(BILL_TYPE);";
                    break;
                #endregion

                #region 商品规格表(COMMODITY_SPEC)
                // Creates COMMODITY_SPEC, with one row per AMOUNT of a product.
                case "commodity_spec":
                    // (CORPID, CODE, AMOUNT) is unique, so a product can list a given AMOUNT once.
                    // AMOUNT is NUMERIC(12,4), so 2 and 2.0000 are the same key. KD is UNIQUE with
                    // default '', so only one row may leave KD unset; a second such insert fails
                    // with a duplicate-key error.
                    ls_return = "CREATE TABLE COMMODITY_SPEC" +
                                "\r\n(" +
                                "\r\n	ND INT  AUTO_INCREMENT PRIMARY KEY," +
                                "\r\n	CORPID VARCHAR(30) NOT NULL," +
                                "\r\n	CODE VARCHAR(20) NOT NULL," +
                                "\r\n	AMOUNT NUMERIC(12,4) DEFAULT 0 NOT NULL," +
                                "\r\n	PRICE NUMERIC(12,2) DEFAULT 0 NOT NULL," +
                                "\r\n	MEMPRICE NUMERIC(12,2) DEFAULT 0 NOT NULL," +
                                "\r\n	STATE VARCHAR(10) DEFAULT '正常' not null," +
                                "\r\n	REMARK VARCHAR(50) NULL," +
                                "\r\n	KD VARCHAR(40) NOT NULL DEFAULT '' UNIQUE,"
                                + "\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE UNIQUE INDEX PK_COMMODITY_SPEC ON COMMODITY_SPEC(CORPID,CODE,AMOUNT);" +
                                "\r\nCREATE INDEX CORPID ON COMMODITY_SPEC(CORPID);" +
                                "\r\nCREATE INDEX CODE ON COMMODITY_SPEC(CODE);";
                    break;
                #endregion

                #region 商品拼音表(COMMODITY_SPELL)
                // Creates COMMODITY_SPELL, which has no CORPID column.
                case "commodity_spell":
                    // CODE is unique across the whole table, so each CODE has exactly one SPELL
                    // and NUM. SPELL and NUM are indexed but not unique, so several codes may
                    // share them. The unique index is named CODE, the same name other tables use
                    // for non-unique indexes; MySQL allows this because it scopes index names to
                    // their table.
                    ls_return = "CREATE TABLE COMMODITY_SPELL" +
                                "\r\n(" +
                                "\r\n	ND INT  AUTO_INCREMENT PRIMARY KEY," +
                                "\r\n	CODE VARCHAR(30) NOT NULL," +
                                "\r\n	SPELL VARCHAR(30) NOT NULL," +
                                "\r\n	NUM VARCHAR(30) NOT NULL," +
                                "\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE UNIQUE INDEX CODE ON COMMODITY_SPELL(CODE);" +
                                "\r\nCREATE INDEX SPELL ON COMMODITY_SPELL(SPELL);" +
                                "\r\nCREATE INDEX NUM ON COMMODITY_SPELL(NUM);\r\n";
                    break;
                #endregion

                #region 码辅助码(COMM_BARCODE)
                // Creates COMM_BARCODE, which maps barcodes to product codes.
                case "comm_barcode":
                    // BARCODE is the primary key, so a barcode maps to at most one CODE, BAR_SPEC,
                    // SIZE and COLOR. Several barcodes may point at the same CODE. CODE is
                    // nullable and indexed so rows can be found by product.
                    ls_return = "create table COMM_BARCODE" +
                                "\r\n(" +
                                "\r\n	CORPID VARCHAR(16) NOT NULL,						" +
                                "\r\n	BARCODE varchar(20) not null PRIMARY KEY,						" +
                                "\r\n	CODE    varchar(16) null,			" +
                                "\r\n	BAR_SPEC    varchar(20) null,	" +
                                "\r\n	SIZE    varchar(20) null,	" +
                                "\r\n	COLOR   varchar(30) null,	" +
                                "\r\n	REMARK  varchar(30) null,	" +
                                "\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE INDEX COMM_BARCODE_CORPID ON COMM_BARCODE(CORPID);" +
                                "\r\nCREATE INDEX COMM_BARCODE_BARCODE ON COMM_BARCODE(BARCODE);" +
                                "\r\nCREATE INDEX COMM_BARCODE_CODE ON COMM_BARCODE(CODE);" +
                                "\r\nCREATE INDEX COMM_BARCODE_MODITIME ON COMM_BARCODE(MODITIME);\r\n";
                    break;
                #endregion

                #region 未知码表(COMM_UNCODE)
                // Creates COMM_UNCODE, laid out like COMM_BARCODE with UNCODE as the key.
                case "comm_uncode":
                    // UNCODE is a 30-character primary key, so each UNCODE maps to at most one
                    // CODE. MODITIME sits in the middle of the column list rather than at the end,
                    // which only affects the column order of SELECT *.
                    ls_return = "create table COMM_UNCODE" +
                                "\r\n(" +
                                "\r\n	CORPID VARCHAR(30) NOT NULL,\r\n	UNCODE varchar(30) not null PRIMARY KEY,\r\n	CODE    varchar(16) null,\r\n	REMARK  varchar(30) null,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP,\r\n	BAR_SPEC    varchar(20) null,\r\n	SIZE    varchar(20) null,\r\n	COLOR   varchar(30) null" +
                                "\r\n);" +
                                "\r\nCREATE INDEX COMM_UNCODE_CORPID ON COMM_UNCODE(CORPID);" +
                                "\r\nCREATE INDEX COMM_UNCODE_UNCODE ON COMM_UNCODE(UNCODE);" +
                                "\r\nCREATE INDEX COMM_UNCODE_CODE ON COMM_UNCODE(CODE);" +
                                "\r\nCREATE INDEX COMM_UNCODE_MODITIME ON COMM_UNCODE(MODITIME);\r\n";
                    break;
                #endregion

                #region 数据带出URI头表(DATACHANGE_FATH)
                // Creates DATACHANGE_FATH, header rows whose ID must be unique.
                case "datachange_fath":
                    // ND is the AUTO_INCREMENT primary key, and ID has its own unique index, so a
                    // repeated ID is rejected even though ND differs. ID and COMMAND are NOT NULL
                    // without defaults, so every insert must supply both. The -- notes are SQL
                    // line comments; each is followed by a space as MySQL requires and ends at the
                    // next \r\n, so the columns on the following lines still parse. BILL_TYPE is
                    // NOT NULL with default ''.
                    ls_return = "CREATE TABLE DATACHANGE_FATH" +
                                "\r\n(" +
                                "\r\n	ND INT AUTO_INCREMENT PRIMARY KEY," +
                                "\r\n	CORPID VARCHAR(20) NULL,\r\n	ID VARCHAR(30) NOT NULL,			-- 单据号，由盘点机产生，唯一\r\n	COMMAND VARCHAR(30) NOT NULL,			-- 命令\r\n	BILLID VARCHAR(40) NULL,					-- 收货时为订单号，盘点时为货架号\r\n	ORGAN VARCHAR(16) NULL,					-- 门店\r\n	DEPART VARCHAR(16) NULL,					-- 部门\r\n	EXPORT VARCHAR(16) NULL,					-- 出货部门\r\n	IMPORT VARCHAR(16) NULL,					-- 收货部门\r\n	CLIENT VARCHAR(16) NULL,					-- 供应商(收货时使用)\r\n	PARM VARCHAR(50) NULL,					-- 参数\r\n	MAC VARCHAR(30) NULL,					-- 机器MAC地址\t\t\t\t\t\r\n	RECDATE DATETIME NULL,					-- 录入时间\r\n	VER_DATE DATETIME NULL," +
                                "\r\n	OPERATOR VARCHAR(30) NULL,				-- 操作员(现在只有一家客户,现阶段不存在)" +
                                "\r\n	VERIFIER VARCHAR(30) NULL," +
                                "\r\n	TREASURER VARCHAR(30) NULL," +
                                "\r\n	BILL_TYPE VARCHAR(20) DEFAULT '' NOT NULL,"
                                + "\r\n	REMARK VARCHAR(50) NULL," +
                                "\r\n	MODITIME TIMESTAMP NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP					-- 时间(基础资料传输时,从MODITIME之后的开始传输)" +
                                "\r\n);" +
                                "\r\nCREATE INDEX CORPID ON DATACHANGE_FATH(CORPID);" +
                                "\r\nCREATE UNIQUE INDEX ID ON DATACHANGE_FATH(ID);" +
                                "\r\nCREATE INDEX ORGAN ON DATACHANGE_FATH(ORGAN);\r\nCREATE INDEX DEPART ON DATACHANGE_FATH(DEPART);";
                    break;
                #endregion

                #region 数据带出URI头备份表(DATACHANGE_FATH_BAK)
                // Creates DATACHANGE_FATH_BAK with the same columns and index names as
                // DATACHANGE_FATH.
                case "datachange_fath_bak":
                    // ND is again AUTO_INCREMENT and ID again has a unique index, so a given ID
                    // can be stored here once. The two scripts repeat the column text separately,
                    // so a change to one is not picked up by the other.
                    ls_return = "CREATE TABLE DATACHANGE_FATH_BAK" +
                                "\r\n(" +
                                "\r\n	ND INT AUTO_INCREMENT PRIMARY KEY," +
                                "\r\n	CORPID VARCHAR(20) NULL,\r\n	ID VARCHAR(30) NOT NULL,			-- 单据号，由盘点机产生，唯一\r\n	COMMAND VARCHAR(30) NOT NULL,			-- 命令\r\n	BILLID VARCHAR(40) NULL,					-- 收货时为订单号，盘点时为货架号\r\n	ORGAN VARCHAR(16) NULL,					-- 门店\r\n	DEPART VARCHAR(16) NULL,					-- 部门\r\n	EXPORT VARCHAR(16) NULL,					-- 出货部门\r\n	IMPORT VARCHAR(16) NULL,					-- 收货部门\r\n	CLIENT VARCHAR(16) NULL,					-- 供应商(收货时使用)\r\n	PARM VARCHAR(50) NULL,					-- 参数\r\n	MAC VARCHAR(30) NULL,					-- 机器MAC地址\t\t\t\t\t\r\n	RECDATE DATETIME NULL,					-- 录入时间\r\n	VER_DATE DATETIME NULL," +
                                "\r\n	OPERATOR VARCHAR(30) NULL,				-- 操作员(现在只有一家客户,现阶段不存在)" +
                                "\r\n	VERIFIER VARCHAR(30) NULL," +
                                "\r\n	TREASURER VARCHAR(30) NULL," +
                                "\r\n	BILL_TYPE VARCHAR(20) DEFAULT '' NOT NULL,"
                                + "\r\n	REMARK VARCHAR(50) NULL," +
                                "\r\n	MODITIME TIMESTAMP NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP					-- 时间(基础资料传输时,从MODITIME之后的开始传输)" +
                                "\r\n);" +
                                "\r\nCREATE INDEX CORPID ON DATACHANGE_FATH_BAK(CORPID);" +
                                "\r\nCREATE UNIQUE INDEX ID ON DATACHANGE_FATH_BAK(ID);" +
                                "\r\nCREATE INDEX ORGAN ON DATACHANGE_FATH_BAK(ORGAN);\r\nCREATE INDEX DEPART ON DATACHANGE_FATH_BAK(DEPART);";
                    break;
                #endregion

                #region 数据带出URI流水表(DATACHANGE_CHI)
                // Creates DATACHANGE_CHI, detail rows that carry an ID and a LINE_NO.
                case "datachange_chi":
                    // No key covers (ID, LINE_NO). ND is the primary key, and the only uniqueness
                    // rule is on KD, which is NOT NULL, UNIQUE and defaults to '', so at most one
                    // row may omit KD. LINE_NO defaults to 0. COSTPRICE and SALE_PRICE keep four
                    // decimals, while PRICE, MEMPRICE and SPEC_PRICE keep two. KEEPDAY is
                    // NUMERIC(12,0), a whole number. Ten single-column indexes follow the table.
                    ls_return = "CREATE TABLE DATACHANGE_CHI " +
                                "\r\n(" +
                                "\r\n	ND INT AUTO_INCREMENT PRIMARY KEY," +
                                "\r\n	CORPID VARCHAR(20) NULL,\r\n	ID  VARCHAR(30) NOT NULL,\r\n	LINE_NO INTEGER NOT NULL DEFAULT 0,\r\n	BILLID  VARCHAR(20) NULL,\r\n	ORGAN   VARCHAR(16) NULL,\r\n	DEPART  VARCHAR(16) NULL,\r\n	CLIENT  VARCHAR(16) NULL,\r\n	CODE    VARCHAR(16) NULL,\r\n	BARCODE VARCHAR(20) NULL,\r\n	UNCODE  VARCHAR(30) NULL,\r\n	NUM_ROW INT NULL,\r\n	NUM_COLUMN INT NULL,\r\n	NAME    VARCHAR(50) NULL," +
                                "\r\n	SPEC    VARCHAR(20) NULL," +
                                "\r\n	UNIT    VARCHAR(10) NULL," +
                                "\r\n	ACCEPTID    VARCHAR(16) NULL,\r\n	AMOUNT  NUMERIC(12, 4)  NULL,\r\n	STOCK_AMOU  NUMERIC(12, 4)  NULL,\r\n	COSTPRICE   NUMERIC(12, 4)  NULL,\r\n	PRICE   NUMERIC(12, 2)  NULL,\r\n	MEMPRICE    NUMERIC(12, 2)  NULL,\r\n\tSALE_PRICE NUMERIC(12,4) NULL," +
                                "\r\n	SPEC_PRICE  NUMERIC(12, 2)  NULL,\r\n	KEEPDAY NUMERIC(12, 0)  NULL,\r\n	STARTDATE   DATETIME    NULL,\r\n	ENDDATE DATETIME    NULL,\r\n	NATURE  VARCHAR(16) NULL,\r\n	STATE   VARCHAR(10) NULL,\r\n	CLIENT_NAME VARCHAR(50) NULL,\r\n	ADDRESS VARCHAR(30) NULL,\r\n	PHONE   VARCHAR(20) NULL,\r\n	FAX VARCHAR(20) NULL,\r\n	HANDSET VARCHAR(16) NULL,\r\n	MODITIME TIMESTAMP NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP,\r\n	MAKEDATE DATETIME NULL,\r\n	EXPIREDATE DATETIME NULL,\r\n	REMARK VARCHAR(50) NULL,\r\n	KD VARCHAR(50) NOT NULL DEFAULT '' UNIQUE\r\n);\r\nCREATE INDEX CORPID ON DATACHANGE_CHI(CORPID);\r\nCREATE INDEX BARCODE ON DATACHANGE_CHI (BARCODE);\r\nCREATE INDEX BILLID ON DATACHANGE_CHI (BILLID);\r\nCREATE INDEX CLIENT ON DATACHANGE_CHI (CLIENT);\r\nCREATE INDEX CODE ON DATACHANGE_CHI (CODE);\r\nCREATE INDEX DEPART ON DATACHANGE_CHI (DEPART);\r\nCREATE INDEX ID ON DATACHANGE_CHI (ID);\r\nCREATE INDEX MODITIME ON DATACHANGE_CHI (MODITIME);\r\nCREATE INDEX NAME ON DATACHANGE_CHI (NAME);\r\nCREATE INDEX ORGAN ON DATACHANGE_CHI (ORGAN);";
                    break;
                #endregion			   

                #region 数据带出URI流水备份表(DATACHANGE_CHI_BAK)
                // Creates DATACHANGE_CHI_BAK with the same column text as DATACHANGE_CHI.
                case "datachange_chi_bak":
                    // ND is again AUTO_INCREMENT and KD again UNIQUE, so a KD value can be stored
                    // in this table only once. The index names are the same as in DATACHANGE_CHI,
                    // which MySQL accepts because they are scoped per table.
                    ls_return = "CREATE TABLE DATACHANGE_CHI_BAK " +
                                "\r\n(" +
                                "\r\n	ND INT AUTO_INCREMENT PRIMARY KEY," +
                                "\r\n	CORPID VARCHAR(20) NULL,\r\n	ID  VARCHAR(30) NOT NULL,\r\n	LINE_NO INTEGER NOT NULL DEFAULT 0,\r\n	BILLID  VARCHAR(20) NULL,\r\n	ORGAN   VARCHAR(16) NULL,\r\n	DEPART  VARCHAR(16) NULL,\r\n	CLIENT  VARCHAR(16) NULL,\r\n	CODE    VARCHAR(16) NULL,\r\n	BARCODE VARCHAR(20) NULL,\r\n	UNCODE  VARCHAR(30) NULL,\r\n	NUM_ROW INT NULL,\r\n	NUM_COLUMN INT NULL,\r\n	NAME    VARCHAR(50) NULL," +
                                "\r\n	SPEC    VARCHAR(20) NULL," +
                                "\r\n	UNIT    VARCHAR(10) NULL," +
                                "\r\n	ACCEPTID    VARCHAR(16) NULL,\r\n	AMOUNT  NUMERIC(12, 4)  NULL,\r\n	STOCK_AMOU  NUMERIC(12, 4)  NULL,\r\n	COSTPRICE   NUMERIC(12, 4)  NULL,\r\n	PRICE   NUMERIC(12, 2)  NULL,\r\n	MEMPRICE    NUMERIC(12, 2)  NULL,\r\n\tSALE_PRICE NUMERIC(12,4) NULL," +
                                "\r\n	SPEC_PRICE  NUMERIC(12, 2)  NULL,\r\n	KEEPDAY NUMERIC(12, 0)  NULL,\r\n	STARTDATE   DATETIME    NULL,\r\n	ENDDATE DATETIME    NULL,\r\n	NATURE  VARCHAR(16) NULL,\r\n	STATE   VARCHAR(10) NULL,\r\n	CLIENT_NAME VARCHAR(50) NULL,\r\n	ADDRESS VARCHAR(30) NULL,\r\n	PHONE   VARCHAR(20) NULL,\r\n	FAX VARCHAR(20) NULL,\r\n	HANDSET VARCHAR(16) NULL,\r\n	MODITIME TIMESTAMP NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP,\r\n	MAKEDATE DATETIME NULL,\r\n	EXPIREDATE DATETIME NULL,\r\n	REMARK VARCHAR(50) NULL,\r\n	KD VARCHAR(50) NOT NULL DEFAULT '' UNIQUE\r\n);\r\nCREATE INDEX CORPID ON DATACHANGE_CHI_BAK(CORPID);\r\nCREATE INDEX BARCODE ON DATACHANGE_CHI_BAK (BARCODE);\r\nCREATE INDEX BILLID ON DATACHANGE_CHI_BAK (BILLID);\r\nCREATE INDEX CLIENT ON DATACHANGE_CHI_BAK (CLIENT);\r\nCREATE INDEX CODE ON DATACHANGE_CHI_BAK (CODE);\r\nCREATE INDEX DEPART ON DATACHANGE_CHI_BAK (DEPART);\r\nCREATE INDEX ID ON DATACHANGE_CHI_BAK (ID);\r\nCREATE INDEX MODITIME ON DATACHANGE_CHI_BAK (MODITIME);\r\nCREATE INDEX NAME ON DATACHANGE_CHI_BAK (NAME);\r\nCREATE INDEX ORGAN ON DATACHANGE_CHI_BAK (ORGAN);";
                    break;
                #endregion

                #region 门店库存表(SHOP_STOCK)
                // Creates SHOP_STOCK, keyed by KD rather than by its CORPID, ORGAN, DEPART and
                // CODE columns.
                case "shop_stock":
                    // KD is a VARCHAR(40) primary key with no default, so every insert must supply
                    // it and no two rows may share it. Nothing in the schema checks that KD agrees
                    // with the CORPID, ORGAN, DEPART and CODE in the same row. AMOUNT keeps four
                    // decimals, up to 99999999.9999. SUM_COST and SUM_PRICE keep two, up to
                    // 9999999999.99. PROVIDER and JYFS are NOT NULL and default to ''.
                    ls_return = "CREATE TABLE SHOP_STOCK" +
                                "\r\n(" +
                                "\r\n	CORPID VARCHAR(20) NOT NULL," +
                                "\r\n	ORGAN VARCHAR(20) NOT NULL," +
                                "\r\n	DEPART VARCHAR(20) NOT NULL," +
                                "\r\n	CODE VARCHAR(20) NOT NULL," +
                                "\r\n	ACCDATE DATETIME NULL," +
                                "\r\n	AMOUNT NUMERIC(12,4) NOT NULL DEFAULT 0," +
                                "\r\n	SUM_COST NUMERIC(12,2) NOT NULL DEFAULT 0," +
                                "\r\n	SUM_PRICE NUMERIC(12,2) NOT NULL DEFAULT 0," +
                                "\r\n	NUMS INT NOT NULL DEFAULT 0," +
                                "\r\n	VALIDATE DATETIME NULL," +
                                "\r\n	MIN_ACCDATE DATETIME NULL," +
                                "\r\n	MAX_ACCDATE DATETIME NULL," +
                                "\r\n	MIN_VALIDATE DATETIME NULL," +
                                "\r\n	MAX_VALIDATE DATETIME NULL," +
                                "\r\n	PROVIDER VARCHAR(20) NOT NULL DEFAULT ''," +
                                "\r\n	JYFS VARCHAR(20) NOT NULL DEFAULT ''," +
                                "\r\n	STATE VARCHAR(20) NULL," +
                                "\r\n	MODITIME TIMESTAMP NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP," +
                                "\r\n	KD VARCHAR(40) NOT NULL PRIMARY KEY" +
                                "\r\n);" +
                                "\r\nCREATE INDEX CORPID ON SHOP_STOCK(CORPID);" +
                                "\r\nCREATE INDEX ORGAN ON SHOP_STOCK(ORGAN);" +
                                "\r\nCREATE INDEX DEPART  ON SHOP_STOCK(DEPART);" +
                                "\r\nCREATE INDEX CODE ON SHOP_STOCK(CODE);" +
                                "\r\nCREATE INDEX MODITIME ON SHOP_STOCK(MODITIME);\r\n";
                    break;
                #endregion

                #region 门店促销表(POP_INFO)
                // Creates POP_INFO, rows that carry prices, AGIO and a date and time window per
                // CODE.
                case "pop_info":
                    // STARTTIME and ENDTIME are VARCHAR(5), which fits an 'HH:MM' value such as
                    // '08:30' but not '08:30:00'; MySQL in strict mode rejects the longer string
                    // and otherwise truncates it. KD is UNIQUE with default '', so only one row
                    // may leave it empty. VIP_TYPE, ORGAN and DEPART are NOT NULL and default to
                    // '', so an omitted value is stored as '' rather than NULL. LOW_AGIO is
                    // NUMERIC(5,2), up to 999.99.
                    ls_return = "CREATE TABLE POP_INFO" +
                                "\r\n(" +
                                "\r\n	ND  INT AUTO_INCREMENT  PRIMARY KEY,\r\n	CORPID VARCHAR(30) NOT NULL,\r\n	BILLID  VARCHAR(20) NOT NULL,\r\n	VIP_TYPE    VARCHAR(30)  DEFAULT  '' NOT NULL,\r\n	ORGAN VARCHAR(10) DEFAULT '' NOT NULL,\r\n	DEPART  VARCHAR(10) DEFAULT  ''  NOT NULL,\r\n	CODE    VARCHAR(16) NOT NULL,\r\n	COSTPRICE NUMERIC(12,4) DEFAULT 0 NULL,\r\n	PRICE NUMERIC(12,2) DEFAULT 0 NULL,\r\n	MEMPRICE NUMERIC(12,2) DEFAULT 0 NULL,\r\n	SPEC_PRICE  NUMERIC(12, 2)  DEFAULT  0  NULL,\r\n	AGIO    INT DEFAULT  0  NULL,\r\n	STARTDATE   DATETIME    NULL,\r\n	STARTTIME   VARCHAR(5)  NULL,\r\n	ENDDATE DATETIME    NULL,\r\n	ENDTIME VARCHAR(5)  NULL,\r\n	MINAMOU_BUY NUMERIC(12, 4)  DEFAULT  0  NULL,\r\n	MAXAMOU_BUY NUMERIC(12, 4)  DEFAULT  0  NULL,\r\n	AMOUNT  NUMERIC(12, 4)  DEFAULT  0  NULL,\r\n	LOW_AGIO    NUMERIC(5, 2)   DEFAULT  0  NULL,\r\n	SUM_SELL    NUMERIC(12, 2)  DEFAULT  0      NULL,\r\n	SPFW VARCHAR(20) DEFAULT '' NOT NULL,\r\n	TYPE VARCHAR(20) DEFAULT '' NOT NULL,\r\n	STATE VARCHAR(20) NOT NULL DEFAULT '正常',\r\n	BILL_TYPE VARCHAR(20) DEFAULT '' NOT NULL,\r\n	KD VARCHAR(50) NOT NULL DEFAULT '' UNIQUE,\r\n	ID VARCHAR(50) NULL,\r\n	REMARK VARCHAR(100) NULL," +
                                "\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE INDEX POP_INFO_CORPID ON POP_INFO(CORPID);" +
                                "\r\nCREATE INDEX POP_INFO_BILLID ON POP_INFO(BILLID);" +
                                "\r\nCREATE INDEX POP_INFO_VIP_TYPE ON POP_INFO(VIP_TYPE);" +
                                "\r\nCREATE INDEX POP_INFO_ORGAN ON POP_INFO(ORGAN);" +
                                "\r\nCREATE INDEX POP_INFO_DEPART ON POP_INFO(DEPART);" +
                                "\r\nCREATE INDEX POP_INFO_CODE ON POP_INFO(CODE);" +
                                "\r\nCREATE INDEX POP_INFO_STARTDATE ON POP_INFO(STARTDATE);" +
                                "\r\nCREATE INDEX POP_INFO_ENDDATE ON POP_INFO(ENDDATE);" +
                                "\r\nCREATE INDEX POP_INFO_TYPE ON POP_INFO(TYPE);" +
                                "\r\nCREATE INDEX POP_INFO_BILL_TYPE ON POP_INFO(BILL_TYPE);" +
                                "\r\nCREATE INDEX POP_INFO_MODITIME ON POP_INFO(MODITIME);";
                    break;
                #endregion

                #region 门店积分表(INTEGRAL_INFO)
                // Creates INTEGRAL_INFO, laid out much like POP_INFO.
                case "integral_info":
                    // AGIO defaults to 100 here, not 0 as in POP_INFO. MOREITEM is VARCHAR(200),
                    // and both it and REMARK are NOT NULL with default ''. KD is UNIQUE with
                    // default '', so a second row that omits KD is rejected. Unlike POP_INFO,
                    // ORGAN has no index of its own, and there are no COSTPRICE, PRICE or MEMPRICE
                    // columns.
                    ls_return = "CREATE TABLE INTEGRAL_INFO" +
                                "\r\n(" +
                                "\r\n	ND  INT AUTO_INCREMENT  PRIMARY KEY,\r\n	CORPID VARCHAR(30) NOT NULL,\r\n	BILLID  VARCHAR(20) NOT NULL,\r\n	VIP_TYPE    VARCHAR(30)  DEFAULT  '' NOT NULL,\r\n	ORGAN VARCHAR(30) DEFAULT '' NOT NULL,\r\n	DEPART  VARCHAR(10) DEFAULT  ''  NOT NULL,\r\n	CODE    VARCHAR(16) NOT NULL,\r\n	SPEC_PRICE  NUMERIC(12, 2)  DEFAULT  0  NULL,\r\n	AGIO    INT DEFAULT  100  NULL,\r\n	STARTDATE   DATETIME NULL,\r\n	STARTTIME   VARCHAR(5)  NULL,\r\n	ENDDATE DATETIME NULL,\r\n	ENDTIME VARCHAR(5)  NULL,\r\n	MINAMOU_BUY NUMERIC(12, 4)  DEFAULT  0  NULL,\r\n	MAXAMOU_BUY NUMERIC(12, 4)  DEFAULT  0  NULL,\r\n	AMOUNT  NUMERIC(12, 4)  DEFAULT  0  NULL,\r\n	LOW_AGIO    NUMERIC(5, 2)   DEFAULT  0  NULL,\r\n	SUM_SELL    NUMERIC(12, 2)  DEFAULT  0      NULL,\r\n	SPFW VARCHAR(20) DEFAULT '' NOT NULL,\r\n	TYPE VARCHAR(20) DEFAULT '' NOT NULL,\r\n	BILL_TYPE VARCHAR(20) DEFAULT '' NOT NULL,\r\n	MOREITEM VARCHAR(200) DEFAULT '' NOT NULL,\r\n	REMARK VARCHAR(50) DEFAULT '' NOT NULL,\r\n	KD VARCHAR(50) DEFAULT '' NOT NULL UNIQUE,\r\n	MODITIME TIMESTAMP NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE INDEX CORPID ON INTEGRAL_INFO(CORPID);" +
                                "\r\nCREATE INDEX BILLID ON INTEGRAL_INFO(BILLID);" +
                                "\r\nCREATE INDEX VIP_TYPE ON INTEGRAL_INFO(VIP_TYPE);" +
                                "\r\nCREATE INDEX DEPART ON INTEGRAL_INFO(DEPART);" +
                                "\r\nCREATE INDEX CODE ON INTEGRAL_INFO(CODE);" +
                                "\r\nCREATE INDEX STARTDATE ON INTEGRAL_INFO(STARTDATE);" +
                                "\r\nCREATE INDEX ENDDATE ON INTEGRAL_INFO(ENDDATE);" +
                                "\r\nCREATE INDEX TYPE ON INTEGRAL_INFO(TYPE);" +
                                "\r\nCREATE INDEX BILL_TYPE ON INTEGRAL_INFO(BILL_TYPE);" +
                                "\r\nCREATE INDEX MODITIME ON INTEGRAL_INFO(MODITIME);";
                    break;
                #endregion

                #region 门店兑换表(GETFREE_INFO)
                // Creates GETFREE_INFO, rows that pair a CODE with a SEND_CODE over a date range.
                case "getfree_info":
                    // The unique index (CORPID, BILLID, DEPART, CODE) allows one row per CODE and
                    // DEPART within a BILLID; ORGAN is not part of it. KD is VARCHAR(100) and
                    // separately UNIQUE with default ''. CORPID, BILLID, ORGAN, DEPART, CODE,
                    // STARTDATE, ENDDATE, SEND_CODE and BILL_TYPE are NOT NULL without defaults,
                    // so all must be supplied. PARM holds up to 3000 characters. TYPE is INT
                    // defaulting to 0, whereas sibling tables use a VARCHAR TYPE.
                    ls_return = "CREATE TABLE GETFREE_INFO " +
                                "\r\n(" +
                                "\r\n	ND INT  AUTO_INCREMENT PRIMARY KEY,\r\n	CORPID VARCHAR(30) NOT NULL,\r\n	BILLID  VARCHAR(16) NOT NULL,\r\n	ORGAN VARCHAR(20) NOT NULL,\r\n	DEPART  VARCHAR(16) NOT NULL,\r\n	CODE    VARCHAR(16) NOT NULL,\r\n	VIP_TYPE VARCHAR(30) NOT NULL DEFAULT ''," +
                                "\r\n	UNIT VARCHAR(20) NOT NULL DEFAULT ''," +
                                "\r\n	TYPE   INT DEFAULT		0	NOT NULL,\r\n	STARTDATE   DATETIME    NOT NULL,\r\n	ENDDATE DATETIME    NOT NULL,\r\n	AMOUNT  NUMERIC(12, 4)  DEFAULT 0 NOT NULL,\r\n	SUM_SELL    NUMERIC(12, 4)  DEFAULT 0 NOT NULL,\r\n	MAX_AMOU NUMERIC(12,4) DEFAULT 0 NOT NULL,\r\n	SEND_CODE   VARCHAR(16) NOT NULL,\r\n	SEND_AMOU   NUMERIC(12, 4)  DEFAULT     0           NULL,\r\n	SEND_PRICE  NUMERIC(12, 4)  DEFAULT     0           NULL,\r\n	PARM VARCHAR(3000) NULL,\r\n	REMARK  VARCHAR(100)    NULL,\r\n	BILL_TYPE VARCHAR(20) NOT NULL,\r\n	KD VARCHAR(100) NOT NULL DEFAULT '' UNIQUE," +
                                "\r\n	TICK INT NOT NULL DEFAULT 0," +
                                "\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE UNIQUE INDEX PK_GETFREE_INFO ON GETFREE_INFO(CORPID,BILLID,DEPART,CODE);" +
                                "\r\nCREATE INDEX BILLID ON GETFREE_INFO(BILLID);" +
                                "\r\nCREATE INDEX ORGAN ON GETFREE_INFO(ORGAN);" +
                                "\r\nCREATE INDEX DEPART ON GETFREE_INFO(DEPART);" +
                                "\r\nCREATE INDEX CODE ON GETFREE_INFO(CODE);" +
                                "\r\nCREATE INDEX VIP_TYPE ON GETFREE_INFO(VIP_TYPE);" +
                                "\r\nCREATE INDEX BILL_TYPE ON GETFREE_INFO(BILL_TYPE);" +
                                "\r\nCREATE INDEX SEND_CODE ON GETFREE_INFO(SEND_CODE);";
                    break;
                #endregion

                #region 门店使用表(SALEFQ_INFO)
                // Creates SALEFQ_INFO, a rule table with full 'HH:MM:SS' time bounds.
                case "salefq_info":
                    // STARTTIME and ENDTIME are VARCHAR(8) and default to '00:00:00' and
                    // '23:59:59', each exactly eight characters, so a row with no times given
                    // spans the whole day. SPFW defaults to '正常' rather than ''. KD is UNIQUE with
                    // default ''. VIP_TYPE defaults to '' but, unlike in the sibling tables, also
                    // accepts NULL. MAX_AMOU is NUMERIC(12,2) and nullable.
                    ls_return = "create table SALEFQ_INFO " +
                                "\r\n(" +
                                "\r\n	ND  INT AUTO_INCREMENT  PRIMARY KEY,\r\n	CORPID VARCHAR(20) NOT NULL,\r\n	ID  VARCHAR(20) NOT NULL,\r\n	BILLID VARCHAR(20) DEFAULT '' NOT NULL, \r\n	ORGAN VARCHAR(30) DEFAULT '' NOT NULL,\r\n	DEPART VARCHAR(20) DEFAULT '' NOT NULL,\r\n	CODE    VARCHAR(16) NOT NULL,\r\n	VIP_TYPE    VARCHAR(30) DEFAULT '' NULL,\r\n	STYPE VARCHAR(20) DEFAULT '' NOT NULL," +
                                "\r\n	TTYPE VARCHAR(20) DEFAULT '' NOT NULL,\r\n	UNIT VARCHAR(10) DEFAULT '' NOT NULL,\r\n	SUM_SELL NUMERIC(12,2) NOT NULL DEFAULT 0,\r\n	MONEY_PRE NUMERIC(12,2) NOT NULL DEFAULT 0,\r\n	MAX_AMOU NUMERIC(12,2) NULL,\r\n	STARTDATE   DATETIME    NULL,\r\n	STARTTIME   VARCHAR(8)  DEFAULT '00:00:00'         NULL,\r\n	ENDDATE DATETIME    NULL,\r\n	ENDTIME VARCHAR(8)  DEFAULT   '23:59:59'         NULL,\r\n	PARM VARCHAR(500) NULL,\r\n	STATE VARCHAR(30) DEFAULT '正常' NOT NULL,\r\n	TYPE VARCHAR(20) DEFAULT '' NOT NULL,\r\n	SPFW VARCHAR(20) DEFAULT '正常' not null,   /*或禁用*/\r\n	BILL_TYPE VARCHAR(20) DEFAULT '' NOT NULL,\r\n	KD VARCHAR(50) DEFAULT '' NOT NULL UNIQUE,\r\n	REMARK VARCHAR(30) NULL,\r\n	MODITIME TIMESTAMP NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE INDEX CORPID ON SALEFQ_INFO(CORPID);" +
                                "\r\nCREATE INDEX ID ON SALEFQ_INFO(ID);" +
                                "\r\nCREATE INDEX BILLID ON SALEFQ_INFO(BILLID);" +
                                "\r\nCREATE INDEX CODE ON SALEFQ_INFO(CODE);" +
                                "\r\nCREATE INDEX VIP_TYPE ON SALEFQ_INFO(VIP_TYPE);" +
                                "\r\nCREATE INDEX TTYPE ON SALEFQ_INFO(TTYPE);" +
                                "\r\nCREATE INDEX STARTDATE ON SALEFQ_INFO(STARTDATE);" +
                                "\r\nCREATE INDEX ENDDATE ON SALEFQ_INFO(ENDDATE);" +
                                "\r\nCREATE INDEX STATE ON SALEFQ_INFO(STATE);" +
                                "\r\nCREATE INDEX TYPE ON SALEFQ_INFO(TYPE);" +
                                "\r\nCREATE INDEX BILL_TYPE ON SALEFQ_INFO(BILL_TYPE);" +
                                "\r\nCREATE INDEX MODITIME ON SALEFQ_INFO(MODITIME);";
                    break;
                #endregion

                #region 天霖台称辅助表(SH_TLD)
                // Creates SH_TLD, a one-to-one mapping between PLU numbers and product CODEs.
                case "sh_tld":
                    // One unique index on CODE and another on PLU make the mapping one-to-one: a
                    // CODE gets one PLU and a PLU one CODE. The table has no primary key. JJFS,
                    // GJBZ and DZBZ are NOT NULL and default to 0. GDZL keeps four decimals.
                    ls_return = "CREATE TABLE SH_TLD " +
                                "\r\n(" +
                                "\r\n	CORPID VARCHAR(30) NOT NULL,\r\n	PLU INT NOT NULL,\r\n	CODE    VARCHAR(16) NOT NULL,\r\n	ZH  INT DEFAULT  0  NULL,\r\n	PZ  INT DEFAULT  0  NULL,\r\n	CFWB    INT DEFAULT  0  NULL," +
                                "\r\n	TAXNO   INT DEFAULT  0  NULL,\r\n	BZQ INT DEFAULT  0  NULL,\r\n	TJQ INT DEFAULT  0  NULL,\r\n	GDZL    NUMERIC(12, 4)  DEFAULT  0  NULL,\r\n	JJFS    int DEFAULT  0  NOT NULL,\r\n	GJBZ    int DEFAULT  0  NOT NULL,\r\n	DZBZ    int DEFAULT  0  NOT NULL,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE UNIQUE INDEX SH_TLD_PK_SH_TLD_KEY ON SH_TLD(CODE);" +
                                "\r\nCREATE UNIQUE INDEX SH_TLD_PK_SH_TLD_PLU ON SH_TLD(PLU);" +
                                "\r\nCREATE INDEX SH_TLD_CORPID ON SH_TLD(CORPID);" +
                                "\r\nCREATE INDEX SH_TLD_CODE ON SH_TLD(CODE);" +
                                "\r\nCREATE INDEX SH_TLD_MODITIME ON SH_TLD(MODITIME);";
                    break;
                #endregion

                #region 天霖table SH_SCALE
                // Creates SH_SCALE, with one row per CODE within each company.
                case "sh_scale":
                    ls_return = "CREATE TABLE SH_SCALE " +
                                "\r\n(" +
                                "\r\n	CORPID VARCHAR(20) NOT NULL,\r\n	CODE    INT NOT NULL,\r\n	NAME    VARCHAR(30) NULL,\r\n	IPADDRESS   VARCHAR(15) NOT NULL,\r\n	TYPE    VARCHAR(10) NOT NULL,\r\n	LASTDATE    DATETIME    NULL,\r\n	SORT    INT NULL,\r\n	STATE   VARCHAR(4)  DEFAULT  '正常'     NOT NULL,\r\n	SERVERID    VARCHAR(10) NULL" +
                                "\r\n);" +
                                "\r\nCREATE UNIQUE INDEX SH_SCALE_KEY ON SH_SCALE(CORPID,CODE);" +
                                "\r\nCREATE INDEX SH_SCALE_CORPID ON SH_SCALE(CORPID);" +
                                "\r\nCREATE INDEX SH_SCALE_SERVERID ON SH_SCALE(SERVERID);";
                    break;
                #endregion

                #region 门店商品流动数据辅助表(SELL_DATA)
                // Creates SELL_DATA, keyed by a VARCHAR(40) ID and also unique per company, DEPART
                // and CODE.
                case "sell_data":
                    // Two rules hold at once: ID is the primary key, and (CORPID, DEPART, CODE) is
                    // unique, so each product has one row per DEPART per company and that row
                    // carries its own ID. Emphases and SFLAG are NOT NULL with defaults 0 and 1.
                    // moditime_fd is a separate DATETIME that defaults to null and, unlike
                    // MODITIME, is not updated automatically. SALEADD is numeric(5,2), up to
                    // 999.99.
                    ls_return = "create table SELL_DATA " +
                                "\r\n(" +
                                "\r\n	ID varchar(40) not null primary key,\r\n	CORPID VARCHAR(30) NOT NULL,\r\n	DEPART  varchar(10) not null,\r\n	CODE    varchar(16) not null,\r\n	ACCDATE datetime    null," +
                                "\r\n	COSTPRICE NUMERIC(12,4) NULL,\r\n	PRICE   decimal(12,2)   null," +
                                "\r\n	MEMPRICE    decimal(12,2)   null,\r\n	BATCHPRICE NUMERIC(12,4) null,\r\n	Emphases    int DEFAULT  0  not null,\r\n	modiprice   int DEFAULT  1  null," +
                                "\r\n	ordersite   int DEFAULT  1  null,\r\n	ordertype   int DEFAULT  1  null,\r\n	style   int DEFAULT  1  null,\r\n	sale_start  datetime    null,\r\n	sale_end    datetime    null," +
                                "\r\n	Sale_amount decimal(12,2)   DEFAULT  0  null,\r\n	Sum_price   decimal(12,2)   DEFAULT  0  null,\r\n	ave_sale    decimal(12,2)   DEFAULT  0  null,\r\n	safeday int null,\r\n	period  int DEFAULT  0  null,\r\n	leadtime    int null,\r\n	coefficient numeric(12,2)   DEFAULT  0  null,\r\n	min_stock   decimal(12,2)   DEFAULT  0  null,\r\n	max_stock   decimal(12,2)   DEFAULT  0  null," +
                                "\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP,\r\n	moditime_fd datetime    DEFAULT   null,\r\n	Sale_profit decimal(12,2)   DEFAULT  0  null,\r\n	EnterDate   datetime  null,\r\n	Provider    varchar(10) null,\r\n	STOCK_START datetime    null,\r\n	STOCK_END   datetime    null,\r\n	SFLAG INT DEFAULT 1 NOT NULL,\r\n	NATURE  varchar(16) null,\r\n	MAST_STOCK  int null,\r\n	SALEADD numeric(5, 2)   DEFAULT  0  null,\r\n	STATE   varchar(10) DEFAULT  '正常'     null,\r\n	OPERATOR    varchar(16) null" +
                                "\r\n);" +
                                "\r\nCREATE UNIQUE INDEX PK_SELL_DATA ON SELL_DATA(CORPID,DEPART,CODE);" +
                                "\r\nCREATE INDEX SELL_DATA_ID ON SELL_DATA(ID);" +
                                "\r\nCREATE INDEX SELL_DATA_CORPID ON SELL_DATA(CORPID);" +
                                "\r\nCREATE INDEX SELL_DATA_DEPART ON SELL_DATA(DEPART);" +
                                "\r\nCREATE INDEX SELL_DATA_CODE ON SELL_DATA(CODE);" +
                                "\r\nCREATE INDEX SELL_DATA_MODITIME ON SELL_DATA(MODITIME);";
                    break;
                #endregion

                #region 合同表(CONTRACT)
                // Creates CONTRACT, which is unique on (CORPID, ID).
                case "contract":
                    // OPSTYLE, PROVIDER and KEEP_TYPE are NOT NULL with no default, so every
                    // insert must supply them; KEEP_TYPE is a BIT. COST_FS defaults to '统一调价';
                    // SHOP, DEPART and ZGCODE to ''; XPRC and IFCREDIT to 1; DEDUCT_TAX to 4.
                    // Columns such as PAYTIME, BALATIME and BALADAY are REAL, a floating type.
                    // Money columns are DECIMAL(12,2), capped at 9999999999.99. RATE_LY and TAX
                    // are DECIMAL(5,2), up to 999.99.
                    ls_return = "CREATE TABLE CONTRACT " +
                                "\r\n(" +
                                "\r\n	ND INT AUTO_INCREMENT PRIMARY KEY,\r\n	CORPID VARCHAR(16) NOT NULL,\r\n	ID  VARCHAR(16) NOT NULL,\r\n	OPSTYLE VARCHAR(10) NOT NULL,\r\n	COST_FS VARCHAR(10) DEFAULT '统一调价' NOT NULL,\r\n	PROVIDER    VARCHAR(10) NOT NULL,\r\n	BALANCE VARCHAR(20) NULL,\r\n	PAYTIME REAL    NULL,\r\n	KEEP_TYPE   BIT NOT NULL,\r\n	KEEP_MONEY  DECIMAL(12, 2)  NULL,\r\n	RATE_LY DECIMAL(5, 2)   NULL,\r\n	BALATIME    REAL    NULL,\r\n	CHECKSTART  REAL    NULL,\r\n	CHECKEND REAL    NULL,\r\n	PAYSTART    REAL    NULL,\r\n	PAYEND REAL    NULL,\r\n	BUSDATE DATETIME NULL,\r\n	STARTDATE   DATETIME NULL,\r\n	ENDDATE DATETIME NULL,\r\n	SHOP    VARCHAR(10) DEFAULT  ''     NOT NULL,\r\n	DEPART  VARCHAR(10) DEFAULT  ''     NOT NULL,\r\n	ZGCODE  VARCHAR(10) DEFAULT  ''     NOT NULL,\r\n	MARK    VARCHAR(40) NULL,\r\n	PZS REAL    NULL,\r\n	BIGSORT VARCHAR(10) NULL,\r\n	PRICETYPE   VARCHAR(20) NULL,\r\n	POSITION    VARCHAR(20) NULL,\r\n	AREA_USE    DECIMAL(7, 2)   NULL,\r\n	AREA_PUB    DECIMAL(7, 2)   NULL,\r\n	ZGZJ    DECIMAL(12, 2)  NULL,\r\n	ACC_FIRST   DECIMAL(12, 2)  NULL,\r\n	KEEP_SALE   DECIMAL(12, 2)  NULL,\r\n	KEEP_ML DECIMAL(12, 2)  NULL,\r\n	JHDD    VARCHAR(20) NULL,\r\n	SELLER_JF   REAL    NULL,\r\n	SELLER_YF   REAL    NULL,\r\n	SKFS    VARCHAR(20) NULL,\r\n	FKFS    VARCHAR(10) NULL,\r\n	MANAGER_PROV    VARCHAR(10) NULL,\r\n	MANAGER1    VARCHAR(10) NULL,\r\n	MANAGER2    VARCHAR(10) NULL,\r\n	MANAGER3    VARCHAR(10) NULL,\r\n	MANAGER4    VARCHAR(10) NULL,\r\n	MANAGER5    VARCHAR(10) NULL,\r\n	OPERATOR    VARCHAR(10) NULL,\r\n	VERIFIER    VARCHAR(10) NULL,\r\n	RECDATE DATETIME NULL,\r\n	REMARK  VARCHAR(60) NULL,\r\n	STATE   VARCHAR(4)  DEFAULT '正常' NOT NULL,\r\n	VER_DATE    DATETIME NULL,\r\n	BALADAY REAL    NULL,\r\n	ACCTYPE VARCHAR(1)  NULL,\r\n	TAX DECIMAL(5, 2)   NULL,\r\n	XPRC    int DEFAULT 1 NOT NULL,\r\n	IFCREDIT INT DEFAULT 1 NOT NULL,\r\n	REGION  VARCHAR(1)  NULL,\r\n	MODITIME  TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP,\r\n	BARCODE_FEE INT DEFAULT  1  NULL,\r\n	BALANCE_FS  INT DEFAULT  0  NULL,\r\n	IFDEDUCT_TAX    INT DEFAULT  0  NULL,\r\n	DEDUCT_TAX  INT DEFAULT  4  NULL,\r\n	JSDD    VARCHAR(10) NULL,\r\n	DIV_JS  INT DEFAULT  0  NULL,\r\n	RATE_BD NUMERIC(12, 4)  NULL,\r\n	ACCOUNT VARCHAR(50) NULL,\r\n	BANK    VARCHAR(50) NULL,\r\n	BP  VARCHAR(40) NULL,\r\n	OTHERRATE   NUMERIC(6, 2)   DEFAULT  0  NULL" +
                                "\r\n);" +
                                "\r\nCREATE UNIQUE INDEX PK_CONTRACT ON CONTRACT( CORPID,ID );" +
                                "\r\nCREATE INDEX CONTRACT_CORPID ON CONTRACT(CORPID);" +
                                "\r\nCREATE INDEX CONTRACT_ID ON CONTRACT(ID);" +
                                "\r\nCREATE INDEX CONTRACT_PROVIDER ON CONTRACT(PROVIDER);";
                    break;
                #endregion

                #region 合同时效表(CONTRACT_ORGAN)
                // Creates CONTRACT_ORGAN, with one row per ORGAN of a contract ID.
                case "contract_organ":
                    // The unique index (CORPID, ID, ORGAN) lets the same ID appear once per ORGAN,
                    // each row with its own dates, BALANCE and flags. STYLE, ACCPRICE and XPRC
                    // default to 1; MODIPRICE and PZS default to 0. No foreign key is declared, so
                    // nothing in the schema ties ID to CONTRACT.ID.
                    ls_return = "CREATE TABLE CONTRACT_ORGAN " +
                                "\r\n(" +
                                "\r\n	ND INT AUTO_INCREMENT PRIMARY KEY,\r\n	CORPID VARCHAR(16) NOT NULL,\r\n	ID  VARCHAR(16) NOT NULL,\r\n	ORGAN   VARCHAR(10) NOT NULL,\r\n	STARTDATE DATETIME NULL,\r\n	ENDDATE DATETIME NULL,						/*有效期*/" +
                                "\r\n	BALANCE VARCHAR(20) NULL,						/*结算方式(允许每个门店结算方式不一样)*/" +
                                "\r\n	STYLE INT DEFAULT 1 NULL,						/*送货方式*/" +
                                "\r\n	MODIPRICE INT DEFAULT 0 NULL,					/*是否允许自动变价*/" +
                                "\r\n	ACCPRICE INT DEFAULT 1 NULL,					/*自采供应商,允许验收时验收价比合同价格高*/" +
                                "\r\n	XPRC INT DEFAULT 1 NULL,						/*控制商品,不允许在不产品目录的商品验收*/" +
                                "\r\n	PZS INT DEFAULT 0 NULL," +
                                "\r\n	STATE VARCHAR(10) DEFAULT '正常' NOT NULL,		/*状态*/" +
                                "\r\n	REMARK  VARCHAR(100)    NULL,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE UNIQUE INDEX PK_CONTRACT_ORGAN ON CONTRACT_ORGAN( CORPID,ID,ORGAN );" +
                                "\r\nCREATE INDEX CONTRACT_ORGAN_CORPID ON CONTRACT_ORGAN(CORPID);" +
                                "\r\nCREATE INDEX CONTRACT_ORGAN_ID ON CONTRACT_ORGAN(ID);" +
                                "\r\nCREATE INDEX CONTRACT_ORGAN_ORGAN ON CONTRACT_ORGAN(ORGAN);";
                    break;
                #endregion

                #region 校园卡名单表(CAMPUS_LIST)
                // Creates CAMPUS_LIST, in which each CARD_FACE appears once.
                case "campus_list":
                    // CARD_FACE is NOT NULL, UNIQUE and defaults to '', so at most one row may
                    // have an empty CARD_FACE, and a card whose CARD_FACE is already present is
                    // rejected. CORPID also defaults to ''. Only MODITIME gets an extra index,
                    // since CARD_FACE is already covered by its unique constraint.
                    ls_return = "create table CAMPUS_LIST " +
                                "\r\n(" +
                                "\r\n	ND INT  AUTO_INCREMENT PRIMARY KEY,\r\n	CORPID VARCHAR(20) NOT NULL DEFAULT '',\r\n	CARD_FACE VARCHAR(30) NOT NULL DEFAULT '' UNIQUE,\r\n	NAME VARCHAR(30) NULL,\r\n	MOBILE VARCHAR(30) NULL,\r\n	STATE VARCHAR(30) NOT NULL DEFAULT '正常',\r\n	REMARK VARCHAR(50) NULL,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE INDEX MODITIME ON CAMPUS_LIST(MODITIME);";
                    break;
                #endregion

                #region 门店数据上传下传状态(MS_UPDOWN)
                // Creates MS_UPDOWN, with one row per TYPE, DEPART and TBNAME.
                case "ms_updown":
                    // The composite primary key (TYPE, DEPART, TBNAME) allows one row per
                    // combination, so inserting an existing combination fails and the row must be
                    // updated instead. MODITIME refreshes on any update, so it holds the time of
                    // the row's latest change.
                    ls_return = "create table MS_UPDOWN " +
                                "\r\n(" +
                                "\r\n	TYPE VARCHAR(20) NOT NULL,\r\n	DEPART  VARCHAR(10) NOT NULL,\r\n	TBNAME  VARCHAR(30) NOT NULL,\r\n	MODITIME TIMESTAMP NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP,\r\n	CONSTRAINT PK_MS_UPDOWN PRIMARY KEY  CLUSTERED ( TYPE,DEPART,TBNAME )" +
                                "\r\n);" +
                                "\r\nCREATE INDEX TYPE ON MS_UPDOWN(TYPE);" +
                                "\r\nCREATE INDEX DEPART ON MS_UPDOWN(DEPART);" +
                                "\r\nCREATE INDEX TBNMAE ON MS_UPDOWN(TBNAME);";
                    break;
                #endregion

                #region 操作员密码(OPERATOR_PASS)
                // Creates OPERATOR_PASS, which is unique per (CORPID, CODE, ORGAN, NATURE).
                case "operator_pass":
                    // The same CODE may have separate rows per ORGAN and per NATURE. NATURE
                    // defaults to '收银员' and ORGAN to '', so rows inserted without them share those
                    // key values. ORGAN is CHAR(4), so longer values are rejected in strict mode
                    // and cut otherwise. PASSWORD is NOT NULL with default ''. The tab line before
                    // ')' is only whitespace.
                    ls_return = "CREATE TABLE OPERATOR_PASS" +
                                "\r\n(" +
                                "\r\n	ND  INT AUTO_INCREMENT  PRIMARY KEY," +
                                "\r\n	CORPID VARCHAR(20) NOT NULL,\r\n	CODE VARCHAR(20) DEFAULT '' NOT NULL,\r\n	ORGAN CHAR(4) DEFAULT '' NOT NULL,\r\n	PASSWORD VARCHAR(30) NOT NULL DEFAULT '',\r\n	NATURE VARCHAR(30) NOT NULL DEFAULT '收银员',\r\n	STATE VARCHAR(10) NOT NULL DEFAULT '正常',\r\n	MODITIME TIMESTAMP NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n		" +
                                "\r\n);" +
                                "\r\nCREATE UNIQUE INDEX PK_OPERATOR_PASS ON OPERATOR_PASS( CORPID,CODE,ORGAN,NATURE);" +
                                "\r\nCREATE INDEX CODE ON OPERATOR_PASS(CODE);";
                    break;
                #endregion

                #region 收银机列表POSLIST
                // Creates POSLIST, with one row per PosID.
                case "poslist":
                    // PosID is the primary key. CORPID, MAC and GUID are NOT NULL without
                    // defaults, so an insert must supply them along with PosID. Type defaults to a
                    // six-character value that exactly fills its varchar(6). Statu defaults to
                    // '正常' and Down to 1. The POSLIST_POSID index names the column POSID while it
                    // is declared PosID, which works because MySQL column names are
                    // case-insensitive.
                    ls_return = "create table POSLIST " +
                                "\r\n(" +
                                "\r\n	CORPID VARCHAR(20) NOT NULL,\r\n	PosID   varchar(20) not null primary key,\r\n	Ipaddress   varchar(20) null,\r\n	MAC VARCHAR(40) NOT NULL,\r\n	GUID VARCHAR(40) NOT NULL,\r\n	Code    varchar(10) null,\r\n	Area    varchar(20) null,\r\n	RegCode varchar(18) null,\r\n	ServerID    varchar(10) DEFAULT  ''     not null," +
                                "\r\n	Type    varchar(6)  DEFAULT  'LINPOS'   not null,\r\n	dbname  varchar(20) null,\r\n	LastDate    datetime    null,\r\n	NowDate datetime   null,\r\n	Remark  varchar(200)    null,\r\n	Statu   varchar(4)  DEFAULT  '正常'     not null,\r\n	Down    smallint    DEFAULT  1  null,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE INDEX POSLIST_CORPID ON POSLIST(CORPID);" +
                                "\r\nCREATE INDEX POSLIST_POSID ON POSLIST(POSID);" +
                                "\r\nCREATE INDEX POSLIST_MODITIME ON POSLIST(MODITIME);";
                    break;
                #endregion

                #region 收银机设置POSETUP
                // Creates POSETUP, which stores ITEM and VALUE pairs per POSID.
                case "posetup":
                    // The composite primary key (POSID, ITEM) allows each ITEM once per POSID, so
                    // changing a value means updating its row. VALUE is NVARCHAR(250) and may be
                    // NULL, so a NULL value and a missing row are two different states. There is
                    // no CORPID column.
                    ls_return = "CREATE TABLE POSETUP " +
                                "\r\n(" +
                                "\r\n	POSID   VARCHAR(20) NOT NULL,\r\n	ITEM    NVARCHAR(30)    NOT NULL,\r\n	VALUE   NVARCHAR(250)   NULL,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP,\r\n	CONSTRAINT PK_POSETUP PRIMARY KEY  CLUSTERED ( POSID,ITEM )" +
                                "\r\n);" +
                                "\r\nCREATE INDEX POSID ON POSETUP(POSID);" +
                                "\r\nCREATE INDEX ITEM ON POSETUP(ITEM);" +
                                "\r\nCREATE INDEX MODITIME ON POSETUP(MODITIME);\r\n";
                    break;
                #endregion

                #region 收银机设置POS_CONFIG
                // Creates POS_CONFIG, which is unique per (CORPID, ORGAN, CODE).
                case "pos_config":
                    // ORGAN defaults to '', so a row inserted without ORGAN takes the '' slot for
                    // its CORPID and CODE, and a second such row is rejected. MESSAGE holds up to
                    // 500 characters. TITLE defaults to ''. The tabs after the table name are only
                    // whitespace.
                    ls_return = "CREATE TABLE POS_CONFIG		" +
                                "\r\n(" +
                                "\r\n	ND INT AUTO_INCREMENT PRIMARY KEY,\r\n	CORPID VARCHAR(16) NOT NULL,\r\n	ORGAN VARCHAR(20) NOT NULL DEFAULT '',\r\n	CODE    VARCHAR(30) NOT NULL,\r\n	TITLE VARCHAR(50) NOT NULL DEFAULT '',\r\n	MESSAGE VARCHAR(500) NULL,\r\n	STATE VARCHAR(20) NOT NULL DEFAULT '正常',\r\n	MODITIME TIMESTAMP NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE UNIQUE INDEX PK_POS_CONFIG ON POS_CONFIG(CORPID,ORGAN,CODE);" +
                                "\r\nCREATE INDEX ORGAN ON POS_CONFIG(ORGAN);" +
                                "\r\nCREATE INDEX CODE ON POS_CONFIG(CODE);\r\n";
                    break;
                #endregion

                #region 售货员资料SELLER
                // Creates SELLER, keyed by (CORPID, CODE) only.
                case "seller":
                    // ORGAN is NOT NULL but not part of the primary key, so a CODE can exist once
                    // per company regardless of ORGAN; using the same CODE for two ORGAN values
                    // under one CORPID is rejected. STATE defaults to '正常'.
                    ls_return = "CREATE TABLE SELLER " +
                                "\r\n(" +
                                "\r\n	CORPID VARCHAR(20) NOT NULL,\r\n	ORGAN VARCHAR(20) NOT NULL,\r\n	CODE    varchar(20) not null,\r\n	NAME    varchar(20) null,\r\n	ADMI_DEPART varchar(20) null,\r\n	ZGCODE  varchar(20) null,\r\n	MANAGER varchar(20) null," +
                                "\r\n	STATE   varchar(10) DEFAULT  '正常'     not null,\r\n	REMARK  varchar(40) null,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP,\r\n	constraint PK_SELLER PRIMARY KEY  CLUSTERED ( CORPID,CODE )" +
                                "\r\n);" +
                                "\r\nCREATE INDEX CORPID ON SELLER(CORPID);" +
                                "\r\nCREATE INDEX CODE ON SELLER(CODE);";
                    break;
                #endregion

                #region 采购员资料RECEIVER
                // Creates RECEIVER, where CODE alone is the primary key.
                case "receiver":
                    // With CODE as the primary key, a code is unique across all companies, so any
                    // row that passes the key also passes the unique (CORPID, CODE) index.
                    // MOREITEM holds up to 200 characters and PUR_ORDER up to 20. STATE is
                    // varchar(4) with default '正常'.
                    ls_return = "create table RECEIVER " +
                                "\r\n(" +
                                "\r\n	CORPID VARCHAR(20) NOT NULL,\r\n	CODE    varchar(20) not null PRIMARY KEY,\r\n	NAME    varchar(20) null,\r\n	PASSWORD    varchar(20) null,\r\n	PUR_ORDER   varchar(20)  null,\r\n	ADMI_DEPART varchar(20) null,\r\n	MOREITEM VARCHAR(200) NULL,\r\n	REMARK  varchar(40) null,\r\n	STATE   varchar(4)  DEFAULT  '正常'     not null,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE UNIQUE INDEX PK_RECEIVER_KEY ON RECEIVER(CORPID,CODE);" +
                                "\r\nCREATE INDEX RECEIVER_CORPID ON RECEIVER(CORPID);" +
                                "\r\nCREATE INDEX RECEIVER_CODE ON RECEIVER(CODE);" +
                                "\r\nCREATE INDEX RECEIVER_MODITIME ON RECEIVER(MODITIME);";
                    break;
                #endregion

                #region 采购员资料U_RECEIVER
                // Creates U_RECEIVER, with the RECEIVER layout minus MOREITEM and with PUR_ORDER
                // narrowed to 4 characters.
                case "u_receiver":
                    // Its index names match those of RECEIVER, which MySQL allows because index
                    // names are scoped per table. CODE is again the primary key, so a code exists
                    // once in the table regardless of CORPID.
                    ls_return = "create table U_RECEIVER " +
                                "\r\n(" +
                                "\r\n	CORPID VARCHAR(20) NOT NULL,\r\n	CODE    varchar(20) not null PRIMARY KEY,\r\n	NAME    varchar(20) null,\r\n	PASSWORD    varchar(20) null,\r\n	PUR_ORDER   varchar(4)  null,\r\n	ADMI_DEPART varchar(20) null,\r\n	REMARK  varchar(40) null,\r\n	STATE   varchar(4)  DEFAULT  '正常'     not null,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE UNIQUE INDEX PK_RECEIVER_KEY ON U_RECEIVER(CORPID,CODE);" +
                                "\r\nCREATE INDEX RECEIVER_CORPID ON U_RECEIVER(CORPID);" +
                                "\r\nCREATE INDEX RECEIVER_CODE ON U_RECEIVER(CODE);" +
                                "\r\nCREATE INDEX RECEIVER_MODITIME ON U_RECEIVER(MODITIME);";
                    break;
                #endregion

                #region 采购员模块信息RECEIVER_PUR
                // Creates RECEIVER_PUR, with one row per CODE.
                case "receiver_pur":
                    // CODE is the primary key, so each CODE has one PUR_GRADE string of up to 500
                    // characters. CORPID is indexed but not part of the key. No foreign key ties
                    // CODE to RECEIVER.CODE.
                    ls_return = "create table RECEIVER_PUR " +
                                "\r\n(" +
                                "\r\n	CORPID VARCHAR(20) NOT NULL,\r\n	CODE   varchar(20)  not null PRIMARY KEY,\r\n	PUR_GRADE   varchar(500)    null,\r\n	REMARK  varchar(40) null,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE INDEX RECEIVER_PUR_CORPID ON RECEIVER_PUR(CORPID);" +
                                "\r\nCREATE INDEX RECEIVER_PUR_CODE ON RECEIVER_PUR(CODE);\r\n";
                    break;
                #endregion

                #region 收银机列表U_POSLIST
                // Creates U_POSLIST, with POSLIST's columns and defaults under U_POSLIST_ index
                // names.
                case "u_poslist":
                    // PosID is again the primary key, and MAC and GUID are again NOT NULL without
                    // defaults. The two scripts keep separate copies of the column text, so a
                    // change to one is not reflected in the other.
                    ls_return = "create table U_POSLIST " +
                                "\r\n(" +
                                "\r\n	CORPID VARCHAR(20) NOT NULL,\r\n	PosID   varchar(20) not null primary key,\r\n	Ipaddress   varchar(20) null,\r\n	MAC VARCHAR(40) NOT NULL,\r\n	GUID VARCHAR(40) NOT NULL,\r\n	Code    varchar(10) null,\r\n	Area    varchar(20) null,\r\n	RegCode varchar(18) null," +
                                "\r\n	ServerID    varchar(10) DEFAULT  ''     not null,\r\n	Type    varchar(6)  DEFAULT  'LINPOS'   not null,\r\n	dbname  varchar(20) null,\r\n	LastDate    datetime    null,\r\n	NowDate datetime   null,\r\n	Remark  varchar(200)    null,\r\n	Statu   varchar(4)  DEFAULT  '正常'     not null,\r\n	Down    smallint    DEFAULT  1  null,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE INDEX U_POSLIST_CORPID ON U_POSLIST(CORPID);" +
                                "\r\nCREATE INDEX U_POSLIST_POSID ON U_POSLIST(POSID);" +
                                "\r\nCREATE INDEX U_POSLIST_MODITIME ON U_POSLIST(MODITIME);\r\n";
                    break;
                #endregion

                #region 批发供应商资料(BATCH_CLIENT)
                // Creates BATCH_CLIENT, which is unique per (CORPID, CODE).
                case "batch_client":
                    // ND is the AUTO_INCREMENT key and CODE is VARCHAR(10). KEEP_AMOU, CREDIT_AMOU
                    // and REG_MONEY are NUMERIC(12,0), whole numbers up to 999999999999, whereas
                    // RATE keeps two decimals. POSTCODE is VARCHAR(6) and ORGAN_CODE VARCHAR(4).
                    // STATE is VARCHAR(4) with default '正常'. IFADD_COMM defaults to 1.
                    ls_return = "CREATE TABLE BATCH_CLIENT " +
                                "\r\n(" +
                                "\r\n	ND INT AUTO_INCREMENT PRIMARY KEY,\r\n	CORPID VARCHAR(20) NOT NULL,\r\n	CODE    VARCHAR(10) NOT NULL,\r\n	NAME    VARCHAR(60) NULL,\r\n	BALANCE VARCHAR(60) NULL,\r\n	PAYTIME INT NULL,\r\n	BALATIME    INT NULL,\r\n	BALADAY VARCHAR(20) NULL,\r\n	KEEP_AMOU   NUMERIC(12, 0)  NULL,\r\n	CREDIT_AMOU NUMERIC(12, 0)  NULL,\r\n	CREDIT  VARCHAR(10) NULL,\r\n	ADDRESS VARCHAR(60) NULL,\r\n	REG_MONEY   NUMERIC(12, 0)  NULL,\r\n	LIENCE  VARCHAR(20) NULL,\r\n	SENDTO  VARCHAR(40) NULL,\r\n	CORPORATION VARCHAR(10) NULL,\r\n	LINKMAN VARCHAR(10) NULL,\r\n	POSTCODE    VARCHAR(6)  NULL,\r\n	FAX VARCHAR(20) NULL,\r\n	PHONE   VARCHAR(20) NULL,\r\n	HANDSET VARCHAR(20) NULL,\r\n	BP  VARCHAR(20) NULL,\r\n	EMAIL   VARCHAR(30) NULL,\r\n	BANK    VARCHAR(60) NULL,\r\n	ACCOUNT VARCHAR(20) NULL,\r\n	DOMAIN  VARCHAR(20) NULL,\r\n	RATEPAYING  VARCHAR(20) NULL,\r\n	TAXNUM  VARCHAR(20) NULL,\r\n	MANAGER VARCHAR(10) NULL,\r\n	ENT_TYPE    VARCHAR(10) NULL,\r\n	ENT_NATURE  VARCHAR(10) NULL,\r\n	NOTE    VARCHAR(60) NULL,\r\n	SALETO  VARCHAR(60) NULL,\r\n	MARKETS INT NULL,\r\n	BATCHES INT NULL,\r\n	SALES   INT NULL,\r\n	AREA1   INT NULL,\r\n	AREA2   INT NULL,\r\n	TRUCKS  INT NULL,\r\n	CANSEND VARCHAR(60) NULL,\r\n	REQUIRER VARCHAR(60) NULL,\r\n	REMARK  VARCHAR(60) NULL,\r\n	OPERATOR    VARCHAR(10) NULL,\r\n	RECDATE DATETIME NULL,\r\n	STATE   VARCHAR(4)  DEFAULT  '正常'     NOT NULL,\r\n	DEPART  VARCHAR(10) NULL,\r\n	THFS    VARCHAR(20) NULL,\r\n	KPJ VARCHAR(10) NULL,\r\n	SEND_TAX    VARCHAR(20) NULL,\r\n	IFADD_COMM  INT DEFAULT  1  NULL,\r\n	SORT    VARCHAR(4)  NULL,\r\n	GRADE VARCHAR(10) NULL,\r\n	RATE numeric(12,2) NULL,\r\n	PROVIDER VARCHAR(20) NULL,\r\n	ORGAN_CODE  VARCHAR(4)  NULL,\r\n	MODITIME  TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE UNIQUE INDEX PK_PF_BATCH_CLIENT ON BATCH_CLIENT(CORPID, CODE );" +
                                "\r\nCREATE INDEX CORPID ON BATCH_CLIENT(CORPID);" +
                                "\r\nCREATE INDEX CODE ON BATCH_CLIENT(CODE);\r\n";
                    break;
                #endregion

                #region 商品与供应商对照表(CLIENT_COMM)
                // Creates CLIENT_COMM, which links a CLIENT to a CODE with prices.
                case "client_comm":
                    // ORGAN is NOT NULL and defaults to 'ALL'. No composite key covers CLIENT and
                    // CODE; the only uniqueness rule is on KD, which is UNIQUE with default '', so
                    // at most one row may omit KD. PRICE and LAST_PRICE keep four decimals and
                    // default to 0.
                    ls_return = "create table CLIENT_COMM" +
                                "\r\n(" +
                                "\r\n	ND INT AUTO_INCREMENT PRIMARY KEY,\r\n	CORPID VARCHAR(30) NOT NULL,\r\n	ORGAN VARCHAR(20) DEFAULT 'ALL' NOT NULL,\r\n	CLIENT VARCHAR(20) NOT NULL,\r\n	CODE VARCHAR(16) NOT NULL,\r\n	PRICE NUMERIC(12,4) DEFAULT 0 NOT NULL,\r\n	LAST_PRICE NUMERIC(12,4) DEFAULT 0 NOT NULL,\r\n	REMARK VARCHAR(50) DEFAULT '' NULL,\r\n	KD VARCHAR(40) NOT NULL DEFAULT '' UNIQUE,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE INDEX CLIENT_COMM_CORPID ON CLIENT_COMM(CORPID);" +
                                "\r\nCREATE INDEX CLIENT_COMM_CLIENT ON CLIENT_COMM(CLIENT);" +
                                "\r\nCREATE INDEX CLIENT_COMM_CODE ON CLIENT_COMM(CODE);" +
                                "\r\nCREATE INDEX CLIENT_COMM_MODITIME ON CLIENT_COMM(MODITIME);\r\n";
                    break;
                #endregion

                #region 柜台费主表FRAMECOMM_INFO
                // Creates FRAMECOMM_INFO, rows that hold a CODE, a FRAME, position numbers and a
                // date range.
                case "framecomm_info":
                    // ORGAN, BILLID, CODE, FRAME, STARTDATE and ENDDATE are NOT NULL without
                    // defaults, so all six must be supplied. NUM_ROW, NUM_COLUMN and NO are
                    // nullable integers. KD is UNIQUE with default ''. Unlike most tables here,
                    // CORPID has no index.
                    ls_return =
      "CREATE TABLE FRAMECOMM_INFO" +
      "\r\n(" +
      "\r\n	ND INT AUTO_INCREMENT PRIMARY KEY,\r\n	CORPID VARCHAR(30) NOT NULL,\r\n	ORGAN VARCHAR(30) NOT NULL,\r\n	BILLID VARCHAR(30) NOT NULL,\r\n	CODE VARCHAR(20) NOT NULL,\r\n	FRAME VARCHAR(30) NOT NULL,\r\n	NUM_ROW INT NULL,\r\n	NUM_COLUMN INT NULL,\r\n	NO INT NULL,\r\n	STARTDATE DATETIME NOT NULL,\r\n	ENDDATE DATETIME NOT NULL,\r\n	MANAGER VARCHAR(30) NULL,\r\n	BILL_TYPE   VARCHAR(20) NULL,\r\n	KD VARCHAR(40) NOT NULL DEFAULT '' UNIQUE,\r\n	REMARK   VARCHAR(50) NULL,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE INDEX ORGAN ON FRAMECOMM_INFO(ORGAN);" +
                                "\r\nCREATE INDEX BILLID ON FRAMECOMM_INFO(BILLID);" +
                                "\r\nCREATE INDEX CODE ON FRAMECOMM_INFO(CODE);" +
                                "\r\nCREATE INDEX STARTDATE ON FRAMECOMM_INFO(STARTDATE);" +
                                "\r\nCREATE INDEX ENDDATE ON FRAMECOMM_INFO(ENDDATE);" +
                                "\r\nCREATE INDEX MODITIME ON FRAMECOMM_INFO(MODITIME);\r\n";
                    break;
                #endregion

                #region 功能键码表(KEY_FUNCTION)
                // Creates KEY_FUNCTION, which is unique per (CORPID, CODE).
                case "key_function":
                    // CODE and PROGRAM are CHAR, so MySQL pads them to 10 and 30 characters on
                    // storage and strips the trailing spaces on read. NOTES, TYPE and STATE are
                    // NOT NULL without defaults, and STATE is an INT here. KEYCODE defaults to 0,
                    // and MODITIME may be NULL.
                    ls_return = "CREATE TABLE KEY_FUNCTION" +
                                "\r\n(" +
                                "\r\n	CORPID VARCHAR(20) NOT NULL,\r\n	CODE CHAR(10) NOT NULL,\r\n	PROGRAM CHAR(30) DEFAULT '' NOT NULL,\r\n	NOTES VARCHAR(40) NOT NULL,\r\n	KEYCODE INT NULL DEFAULT 0,\r\n	KEYTAG CHAR(10) NULL,\r\n	TYPE CHAR(20) NOT NULL,\r\n	STATE INT NOT NULL,\r\n	MODITIME TIMESTAMP NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE UNIQUE INDEX PK_KEY_FUNCTION ON KEY_FUNCTION( CORPID,CODE );" +
                                "\r\nCREATE INDEX CORPID ON KEY_FUNCTION(CORPID);" +
                                "\r\nCREATE INDEX MODITIME ON KEY_FUNCTION(MODITIME);";
                    break;
                #endregion

                #region 按键映射表
                // Creates KEYMAP, keyed by a VARCHAR(30) ID, with POSID and KEYCODE indexed.
                case "keymap":
                    // ID is the primary key, and no unique rule covers POSID with KEYCODE, so two
                    // rows may use the same KEYCODE on one POSID. CODE, PROGRAM, NOTES and TYPE
                    // are NOT NULL without defaults, and STATE defaults to 0. The column names
                    // follow KEY_FUNCTION, but they use varchar instead of CHAR, and KEYTAG is
                    // widened to 30.
                    ls_return = "CREATE TABLE KEYMAP " +
                                "\r\n(" +
                                "\r\n	ID VARCHAR(30) NOT NULL PRIMARY KEY,\r\n	CORPID VARCHAR(30) NOT NULL,\r\n	POSID VARCHAR(20) NOT NULL,\r\n	CODE varchar(10) NOT NULL,\r\n	PROGRAM varchar(30) NOT NULL,\r\n	NOTES varchar(40) NOT NULL,\r\n	KEYCODE int NULL DEFAULT 0,\r\n	KEYTAG varchar(30) NULL,\r\n	TYPE varchar(20) NOT NULL,\r\n	STATE int default 0 NOT NULL,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\ncreate index KEYMAP_ID ON KEYMAP(ID);" +
                                "\r\nCREATE INDEX KEYMAP_CORPID ON KEYMAP(CORPID);" +
                                "\r\nCREATE INDEX KEYMAP_POSID ON KEYMAP(POSID);\r\nCREATE INDEX KEYMAP_KEYCODE ON KEYMAP(KEYCODE);\r\nCREATE INDEX KEYMAP_MODITIME ON KEYMAP(MODITIME);\r\n";
                    break;
                #endregion

                #region 删除单据表D_DATADEL
                // Creates D_DATADEL, keyed by a VARCHAR(100) ID and also unique on KD.
                case "d_datadel":
                    // ID is the primary key and KD is UNIQUE with default '', so no two rows may
                    // share either value, and at most one row may leave KD empty. TBNAME and CODE
                    // are NOT NULL without defaults. DEPART defaults to '' and STATE to 0. STATE
                    // and MODITIME are both indexed, so rows can be selected by either.
                    ls_return = "CREATE TABLE D_DATADEL " +
                                "\r\n(" +
                                "\r\n	ID VARCHAR(100) NOT NULL PRIMARY KEY,\r\n	CORPID VARCHAR(30) NOT NULL,\r\n	TBNAME  varchar(30) not null,\r\n	DEPART varchar(10) DEFAULT  ''     not null,\r\n	CODE    varchar(50) not null,\r\n	STATE INT DEFAULT 0 NOT NULL,\r\n	KD VARCHAR(50) NOT NULL DEFAULT '' UNIQUE,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE INDEX D_DATADEL_ID ON D_DATADEL(ID);" +
                                "\r\nCREATE INDEX D_DATADEL_CORPID ON D_DATADEL(CORPID);" +
                                "\r\nCREATE INDEX D_DATADEL_TBNAME ON D_DATADEL(TBNAME);" +
                                "\r\nCREATE INDEX D_DATADEL_DEPART ON D_DATADEL(DEPART);" +
                                "\r\nCREATE INDEX D_DATADEL_CODE ON D_DATADEL(CODE);" +
                                "\r\nCREATE INDEX D_DATADEL_STATE ON D_DATADEL(STATE);" +
                                "\r\nCREATE INDEX D_DATADEL_MODITIME ON D_DATADEL(MODITIME);";
                    break;
                #endregion

                #region 前台流水表(REC_CLEA)
                // Creates REC_CLEA, rows with an AUTO_INCREMENT ND and a unique KD.
                case "rec_clea":
                    // KD is VARCHAR(40) NOT NULL with no default and has a unique index, so every
                    // row needs its own KD. SELLDATE is NOT NULL. ND is declared in the middle of
                    // the column list, which MySQL accepts. Unlike SELL_WASTE_DAY, SELLDATE is a
                    // plain datetime without fractional seconds, and the table has no MODITIME
                    // column.
                    ls_return = "create table REC_CLEA " +
                                "\r\n(" +
                                "\r\n    CORPID VARCHAR(30) NOT NULL,\r\n    SELLDATE    datetime    not null,\r\n    POSID   varchar(20) null,\r\n    RECEIPT varchar(20) null,\r\n    RECEID  varchar(10) null,\r\n    CODE    varchar(16) null,\r\n    AMOUNT  numeric(12, 4)  DEFAULT  0  null,\r\n    SUM_SELL    numeric(12, 2)  DEFAULT  0  null,\r\n    DEPART  varchar(10) null,\r\n    DISCOUNT    numeric(12, 2)  DEFAULT  0  null,\r\n    PRICE   numeric(12, 2)  DEFAULT  0  null,\r\n    AGIO    numeric(5, 2)   null,\r\n    TYPE    nvarchar(12)    null,\r\n    REGION  varchar(4)  null,\r\n    SELLER  varchar(4)  null,\r\n    CARDID  varchar(16) null,\r\n    PAYMENT varchar(10)    null,\r\n    ND  INTEGER PRIMARY KEY  AUTO_INCREMENT,\r\n    STATE   int DEFAULT  0  not null,\r\n    BARCODE varchar(20) null,\r\n    UNCODE VARCHAR(18) NULL,\t\t\t\t\t\t\t" +
                                "\r\n    ZG_AGIO numeric(12, 2)   null,\r\n    SELLTYPE    int null,\r\n	KD VARCHAR(40) NOT NULL" +
                                "\r\n);" +
                                "\r\nCREATE INDEX REC_CLEA_CORPID ON REC_CLEA(CORPID);" +
                                "\r\nCREATE INDEX REC_CLEA_SELLDATE ON REC_CLEA(SELLDATE);" +
                                "\r\nCREATE INDEX REC_CLEA_POSID ON REC_CLEA(POSID);" +
                                "\r\nCREATE INDEX REC_CLEA_RECEIPT ON REC_CLEA(RECEIPT);" +
                                "\r\nCREATE INDEX REC_CLEA_CODE ON REC_CLEA(CODE);" +
                                "\r\nCREATE UNIQUE INDEX REC_CLEA_KD ON REC_CLEA(KD);";
                    break;
                #endregion

                #region 门店会员积分消费/调整表(ACCOUNT_INTEGRAL)
                // Creates ACCOUNT_INTEGRAL, which is unique on KD.
                case "account_integral":
                    // BUSDATE, BOOK_ID, CARD_ID, RESUME, SUM_PRICE, INTEGRAL, STATE and KD are NOT
                    // NULL without defaults, so every insert must supply them. SUM_PRICE and
                    // INTEGRAL keep two decimals, range up to 9999999999.99 and accept negative
                    // values. BUSDATE is a plain DATETIME, while the _BAK copy uses DATETIME(3).
                    // The unique KD index is created before the other indexes.
                    ls_return = "CREATE TABLE ACCOUNT_INTEGRAL" +
                                "\r\n(" +
                                "\r\n	ND INT NOT NULL AUTO_INCREMENT PRIMARY KEY," +
                                "\r\n	BUSDATE DATETIME NOT NULL," +
                                "\r\n	BOOK_ID VARCHAR(30) NOT NULL," +
                                "\r\n	CARD_ID VARCHAR(30) NOT NULL," +
                                "\r\n	CARD_FACE VARCHAR(30) NULL," +
                                "\r\n	ORGAN VARCHAR(16) NULL," +
                                "\r\n	DEPART VARCHAR(10) NULL," +
                                "\r\n	ORDERID VARCHAR(32) NULL," +
                                "\r\n	BILLID  VARCHAR(32) NULL," +
                                "\r\n	CODE VARCHAR(30) NOT NULL DEFAULT ''," +
                                "\r\n	RESUME  VARCHAR(10) NOT NULL," +
                                "\r\n	SUM_PRICE   NUMERIC(12,2)   NOT NULL," +
                                "\r\n	INTEGRAL    NUMERIC(12,2)   NOT NULL," +
                                "\r\n	STATE   INT NOT NULL," +
                                "\r\n	STATUS	INT NOT NULL DEFAULT 0,\r\n	POSID   VARCHAR(20) NULL,\r\n	RECEID VARCHAR(20) NULL,\r\n	RECEIPT VARCHAR(20) NULL,\r\n	PROVIDER VARCHAR(30) NOT NULL DEFAULT '',\r\n	ORGAN_CODE  VARCHAR(10)  NULL,\r\n	KD VARCHAR(50) NOT NULL," +
                                "\r\n	moditime TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE UNIQUE INDEX KD ON ACCOUNT_INTEGRAL(KD);\r\nCREATE INDEX BUSDATE ON ACCOUNT_INTEGRAL(BUSDATE);\r\nCREATE INDEX BOOK_ID ON ACCOUNT_INTEGRAL(BOOK_ID);\r\nCREATE INDEX CARD_ID ON ACCOUNT_INTEGRAL(CARD_ID);\r\nCREATE INDEX CARD_FACE ON ACCOUNT_INTEGRAL(CARD_FACE);\r\nCREATE INDEX BILLID ON ACCOUNT_INTEGRAL(BILLID);\r\nCREATE INDEX POSID ON ACCOUNT_INTEGRAL(POSID);\r\nCREATE INDEX RECEIPT ON ACCOUNT_INTEGRAL(RECEIPT);\r\nCREATE INDEX ORGAN_CODE ON ACCOUNT_INTEGRAL(ORGAN_CODE);\r\n";
                    break;
                #endregion

                #region 门店会员积分消费/调整备份表(ACCOUNT_INTEGRAL_BAK)
                // Creates ACCOUNT_INTEGRAL_BAK, with the ACCOUNT_INTEGRAL columns.
                case "account_integral_bak":
                    // BUSDATE is DATETIME(3) and keeps milliseconds, so a whole-second BUSDATE
                    // from ACCOUNT_INTEGRAL fits unchanged. A millisecond value written into
                    // ACCOUNT_INTEGRAL's plain DATETIME is rounded to whole seconds instead. KD is
                    // still unique, so the same KD cannot be stored twice here, and ND is again
                    // AUTO_INCREMENT.
                    ls_return = "CREATE TABLE ACCOUNT_INTEGRAL_BAK" +
                                "\r\n(" +
                                "\r\n	ND INT NOT NULL AUTO_INCREMENT PRIMARY KEY," +
                                "\r\n	BUSDATE DATETIME(3) NOT NULL," +
                                "\r\n	BOOK_ID VARCHAR(30) NOT NULL," +
                                "\r\n	CARD_ID VARCHAR(30) NOT NULL," +
                                "\r\n	CARD_FACE VARCHAR(30) NULL," +
                                "\r\n	ORGAN VARCHAR(16) NULL," +
                                "\r\n	DEPART VARCHAR(10) NULL," +
                                "\r\n	ORDERID VARCHAR(32) NULL," +
                                "\r\n	BILLID  VARCHAR(32) NULL," +
                                "\r\n	CODE VARCHAR(30) NOT NULL DEFAULT ''," +
                                "\r\n	RESUME  VARCHAR(10) NOT NULL," +
                                "\r\n	SUM_PRICE   NUMERIC(12,2)   NOT NULL," +
                                "\r\n	INTEGRAL    NUMERIC(12,2)   NOT NULL," +
                                "\r\n	STATE   INT NOT NULL," +
                                "\r\n	STATUS	INT NOT NULL DEFAULT 0,\r\n	POSID   VARCHAR(20) NULL,\r\n	RECEID VARCHAR(20) NULL,\r\n	RECEIPT VARCHAR(20) NULL,\r\n	PROVIDER VARCHAR(30) NOT NULL DEFAULT '',\r\n	ORGAN_CODE  VARCHAR(10)  NULL,\r\n	KD VARCHAR(50) NOT NULL,\r\n	moditime TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE INDEX BUSDATE ON ACCOUNT_INTEGRAL_BAK(BUSDATE);\r\nCREATE INDEX BOOK_ID ON ACCOUNT_INTEGRAL_BAK(BOOK_ID);\r\nCREATE INDEX CARD_ID ON ACCOUNT_INTEGRAL_BAK(CARD_ID);\r\nCREATE INDEX CARD_FACE ON ACCOUNT_INTEGRAL_BAK(CARD_FACE);\r\nCREATE INDEX BILLID ON ACCOUNT_INTEGRAL_BAK(BILLID);\r\nCREATE INDEX POSID ON ACCOUNT_INTEGRAL_BAK(POSID);\r\nCREATE INDEX RECEIPT ON ACCOUNT_INTEGRAL_BAK(RECEIPT);\r\nCREATE INDEX ORGAN_CODE ON ACCOUNT_INTEGRAL_BAK(ORGAN_CODE);\r\nCREATE UNIQUE INDEX KD ON ACCOUNT_INTEGRAL_BAK(KD);\r\n";
                    break;
                #endregion

                #region 门店虚拟货币帐(ACCOUNT_INTEGRAL_COMM)
                // Creates ACCOUNT_INTEGRAL_COMM, with the same columns, types and indexes as
                // ACCOUNT_INTEGRAL.
                case "account_integral_comm":
                    // KD is VARCHAR(50) NOT NULL with a unique index and no default, so every row
                    // needs a distinct KD. The column text is a separate copy of
                    // ACCOUNT_INTEGRAL's, so a change to one script is not carried to the other.
                    ls_return = "CREATE TABLE ACCOUNT_INTEGRAL_COMM" +
                                "\r\n(" +
                                "\r\n	ND INT NOT NULL AUTO_INCREMENT PRIMARY KEY," +
                                "\r\n	BUSDATE DATETIME NOT NULL," +
                                "\r\n	BOOK_ID VARCHAR(30) NOT NULL," +
                                "\r\n	CARD_ID VARCHAR(30) NOT NULL," +
                                "\r\n	CARD_FACE VARCHAR(30) NULL," +
                                "\r\n	ORGAN VARCHAR(16) NULL," +
                                "\r\n	DEPART VARCHAR(10) NULL," +
                                "\r\n	ORDERID VARCHAR(32) NULL," +
                                "\r\n	BILLID  VARCHAR(32) NULL," +
                                "\r\n	CODE VARCHAR(30) NOT NULL DEFAULT ''," +
                                "\r\n	RESUME  VARCHAR(10) NOT NULL," +
                                "\r\n	SUM_PRICE   NUMERIC(12,2)   NOT NULL," +
                                "\r\n	INTEGRAL    NUMERIC(12,2)   NOT NULL," +
                                "\r\n	STATE   INT NOT NULL," +
                                "\r\n	STATUS	INT NOT NULL DEFAULT 0,\r\n	POSID   VARCHAR(20) NULL,\r\n	RECEID VARCHAR(20) NULL,\r\n	RECEIPT VARCHAR(20) NULL,\r\n	PROVIDER VARCHAR(30) NOT NULL DEFAULT '',\r\n	ORGAN_CODE  VARCHAR(10)  NULL,\r\n	KD VARCHAR(50) NOT NULL,\r\n	moditime TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE UNIQUE INDEX KD ON ACCOUNT_INTEGRAL_COMM(KD);\r\nCREATE INDEX BUSDATE ON ACCOUNT_INTEGRAL_COMM(BUSDATE);\r\nCREATE INDEX BOOK_ID ON ACCOUNT_INTEGRAL_COMM(BOOK_ID);\r\nCREATE INDEX CARD_ID ON ACCOUNT_INTEGRAL_COMM(CARD_ID);\r\nCREATE INDEX CARD_FACE ON ACCOUNT_INTEGRAL_COMM(CARD_FACE);\r\nCREATE INDEX BILLID ON ACCOUNT_INTEGRAL_COMM(BILLID);\r\nCREATE INDEX POSID ON ACCOUNT_INTEGRAL_COMM(POSID);\r\nCREATE INDEX RECEIPT ON ACCOUNT_INTEGRAL_COMM(RECEIPT);\r\nCREATE INDEX ORGAN_CODE ON ACCOUNT_INTEGRAL_COMM(ORGAN_CODE);\r\n";
                    break;
                #endregion

                #region 门店虚拟货币帐备份(ACCOUNT_INTEGRAL_COMM_BAK)
                // Creates ACCOUNT_INTEGRAL_COMM_BAK, with a DATETIME(3) BUSDATE.
                case "account_integral_comm_bak":
                    // KD here is VARCHAR(40), while KD in ACCOUNT_INTEGRAL_COMM is VARCHAR(50), so
                    // a KD longer than 40 characters is rejected here in strict mode and truncated
                    // otherwise. The unique KD index is created last.
                    ls_return = "CREATE TABLE ACCOUNT_INTEGRAL_COMM_BAK" +
                                "\r\n(" +
                                "\r\n	ND INT NOT NULL AUTO_INCREMENT PRIMARY KEY," +
                                "\r\n	BUSDATE DATETIME(3) NOT NULL," +
                                "\r\n	BOOK_ID VARCHAR(30) NOT NULL," +
                                "\r\n	CARD_ID VARCHAR(30) NOT NULL," +
                                "\r\n	CARD_FACE VARCHAR(30) NULL," +
                                "\r\n	ORGAN VARCHAR(16) NULL," +
                                "\r\n	DEPART VARCHAR(10) NULL," +
                                "\r\n	ORDERID VARCHAR(32) NULL," +
                                "\r\n	BILLID  VARCHAR(32) NULL," +
                                "\r\n	CODE VARCHAR(30) NOT NULL DEFAULT ''," +
                                "\r\n	RESUME  VARCHAR(10) NOT NULL," +
                                "\r\n	SUM_PRICE   NUMERIC(12,2)   NOT NULL," +
                                "\r\n	INTEGRAL    NUMERIC(12,2)   NOT NULL," +
                                "\r\n	STATE   INT NOT NULL," +
                                "\r\n	STATUS	INT NOT NULL DEFAULT 0,\r\n	POSID   VARCHAR(20) NULL,\r\n	RECEID VARCHAR(20) NULL,\r\n	RECEIPT VARCHAR(20) NULL,\r\n	PROVIDER VARCHAR(30) NOT NULL DEFAULT '',\r\n	ORGAN_CODE  VARCHAR(10)  NULL,\r\n	KD VARCHAR(40) NOT NULL,\r\n	moditime TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE INDEX BUSDATE ON ACCOUNT_INTEGRAL_COMM_BAK(BUSDATE);\r\nCREATE INDEX BOOK_ID ON ACCOUNT_INTEGRAL_COMM_BAK(BOOK_ID);\r\nCREATE INDEX CARD_ID ON ACCOUNT_INTEGRAL_COMM_BAK(CARD_ID);\r\nCREATE INDEX CARD_FACE ON ACCOUNT_INTEGRAL_COMM_BAK(CARD_FACE);\r\nCREATE INDEX BILLID ON ACCOUNT_INTEGRAL_COMM_BAK(BILLID);\r\nCREATE INDEX POSID ON ACCOUNT_INTEGRAL_COMM_BAK(POSID);\r\nCREATE INDEX RECEIPT ON ACCOUNT_INTEGRAL_COMM_BAK(RECEIPT);\r\nCREATE INDEX ORGAN_CODE ON ACCOUNT_INTEGRAL_COMM_BAK(ORGAN_CODE);\r\nCREATE UNIQUE INDEX KD ON ACCOUNT_INTEGRAL_COMM_BAK(KD);\r\n";
                    break;
                #endregion

                #region 万客券正式表(ACCOUNT_WKQ)
                // Creates ACCOUNT_WKQ, which is unique on KD.
                case "account_wkq":
                    // CARD_NUM, CARD_TYPE, NATURE, ACCEPTID and STATE are NOT NULL without
                    // defaults. BOOK_ID, CARD_ID and CARD_FACE default to ''. SUM_SELL and MONEY
                    // default to 0 and keep two decimals. KD is VARCHAR(40), UNIQUE and defaults
                    // to '', so at most one row may leave it empty. Index definitions such as
                    // card_face and CARD_id use a different case from the columns they name, which
                    // MySQL resolves case-insensitively.
                    ls_return = "CREATE TABLE ACCOUNT_WKQ" +
                                "\r\n(" +
                                "\r\n	ND INT NOT NULL AUTO_INCREMENT PRIMARY KEY,\r\n	BUSDATE DATETIME NOT NULL," +
                                "\r\n	BOOK_ID VARCHAR(32) NOT NULL DEFAULT '',\r\n	CARD_ID VARCHAR(30) NOT NULL DEFAULT '',\r\n	CARD_FACE VARCHAR(30) NOT NULL DEFAULT '',\r\n	CARD_NUM VARCHAR(30) NOT NULL,\r\n	BILLID  VARCHAR(32) NULL," +
                                "\r\n	RESUME  VARCHAR(10) NULL," +
                                "\r\n	CARD_TYPE VARCHAR(30) NOT NULL,\r\n	NATURE VARCHAR(20) NOT NULL," +
                                "\r\n	ACCEPTID VARCHAR(30) NOT NULL,\r\n	SUM_SELL NUMERIC(12,2) DEFAULT 0 NOT NULL,\r\n	MONEY   NUMERIC(12,2)   DEFAULT  0  NOT NULL," +
                                "\r\n	STATE   INT NOT NULL,\r\n	ORGAN   VARCHAR(10) NULL," +
                                "\r\n	DEPART  VARCHAR(16) NULL,\r\n	POSID VARCHAR(30) NULL,\r\n	RECEID VARCHAR(30) NULL,\r\n	RECEIPT VARCHAR(30) NULL,\r\n	ORDERID VARCHAR(30) NULL,\r\n	KD VARCHAR(40) NOT NULL DEFAULT '' UNIQUE,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE INDEX BUSDATE ON ACCOUNT_WKQ(BUSDATE);" +
                                "\r\nCREATE INDEX BOOK_ID ON ACCOUNT_WKQ(BOOK_ID);" +
                                "\r\nCREATE INDEX card_face ON ACCOUNT_WKQ(card_face);" +
                                "\r\nCREATE INDEX CARD_id ON ACCOUNT_WKQ(CARD_ID);" +
                                "\r\nCREATE INDEX BILLID ON ACCOUNT_WKQ(BILLID);" +
                                "\r\nCREATE INDEX NATURE ON ACCOUNT_WKQ(NATURE);" +
                                "\r\nCREATE INDEX ORGAN ON ACCOUNT_WKQ(ORGAN);" +
                                "\r\nCREATE INDEX ORDERID ON ACCOUNT_WKQ(ORDERID);" +
                                "\r\nCREATE INDEX CARD_NUM ON ACCOUNT_WKQ(CARD_NUM);";
                    break;
                #endregion

                #region 万客券正式备份表(ACCOUNT_WKQ_BAK)
                // Creates ACCOUNT_WKQ_BAK, with the same column text as ACCOUNT_WKQ.
                case "account_wkq_bak":
                    // BUSDATE stays a plain DATETIME here, unlike the DATETIME(3) in
                    // ACCOUNT_INTEGRAL_BAK. KD is UNIQUE with default '', so this table also holds
                    // at most one row without a KD.
                    ls_return = "CREATE TABLE ACCOUNT_WKQ_BAK" +
                                "\r\n(" +
                                "\r\n	ND INT NOT NULL AUTO_INCREMENT PRIMARY KEY,\r\n	BUSDATE DATETIME NOT NULL," +
                                "\r\n	BOOK_ID VARCHAR(32) NOT NULL DEFAULT '',\r\n	CARD_ID VARCHAR(30) NOT NULL DEFAULT '',\r\n	CARD_FACE VARCHAR(30) NOT NULL DEFAULT '',\r\n	CARD_NUM VARCHAR(30) NOT NULL,\r\n	BILLID  VARCHAR(32) NULL," +
                                "\r\n	RESUME  VARCHAR(10) NULL," +
                                "\r\n	CARD_TYPE VARCHAR(30) NOT NULL,\r\n	NATURE VARCHAR(20) NOT NULL," +
                                "\r\n	ACCEPTID VARCHAR(30) NOT NULL,\r\n	SUM_SELL NUMERIC(12,2) DEFAULT 0 NOT NULL,\r\n	MONEY   NUMERIC(12,2)   DEFAULT  0  NOT NULL," +
                                "\r\n	STATE   INT NOT NULL,\r\n	ORGAN   VARCHAR(10) NULL," +
                                "\r\n	DEPART  VARCHAR(16) NULL,\r\n	POSID VARCHAR(30) NULL,\r\n	RECEID VARCHAR(30) NULL,\r\n	RECEIPT VARCHAR(30) NULL,\r\n	ORDERID VARCHAR(30) NULL,\r\n	KD VARCHAR(40) NOT NULL DEFAULT '' UNIQUE,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE INDEX BUSDATE ON ACCOUNT_WKQ_BAK(BUSDATE);" +
                                "\r\nCREATE INDEX BOOK_ID ON ACCOUNT_WKQ_BAK(BOOK_ID);" +
                                "\r\nCREATE INDEX card_face ON ACCOUNT_WKQ_BAK(card_face);" +
                                "\r\nCREATE INDEX CARD_id ON ACCOUNT_WKQ_BAK(CARD_ID);" +
                                "\r\nCREATE INDEX BILLID ON ACCOUNT_WKQ_BAK(BILLID);" +
                                "\r\nCREATE INDEX NATURE ON ACCOUNT_WKQ_BAK(NATURE);" +
                                "\r\nCREATE INDEX ORGAN ON ACCOUNT_WKQ_BAK(ORGAN);" +
                                "\r\nCREATE INDEX ORDERID ON ACCOUNT_WKQ_BAK(ORDERID);" +
                                "\r\nCREATE INDEX CARD_NUM ON ACCOUNT_WKQ_BAK(CARD_NUM);";
                    break;
                #endregion

                #region 优惠券正式表(ACCOUNT_COUP)
                // Creates ACCOUNT_COUP, the ACCOUNT_WKQ layout plus a STATU column.
                case "account_coup":
                    // STATU is INT NOT NULL with default 0 and sits next to STATE. KD is widened
                    // to VARCHAR(50) and is UNIQUE with default ''. Every index has the same name
                    // and column as in ACCOUNT_WKQ.
                    ls_return = "CREATE TABLE ACCOUNT_COUP" +
                                "\r\n(" +
                                "\r\n	ND INT NOT NULL AUTO_INCREMENT PRIMARY KEY,\r\n	BUSDATE DATETIME NOT NULL," +
                                "\r\n	BOOK_ID VARCHAR(32) NOT NULL DEFAULT '',\r\n	CARD_ID VARCHAR(30) NOT NULL DEFAULT '',\r\n	CARD_FACE VARCHAR(30) NOT NULL DEFAULT '',\r\n	CARD_NUM VARCHAR(30) NOT NULL,\r\n	BILLID  VARCHAR(32) NULL," +
                                "\r\n	RESUME  VARCHAR(10) NULL," +
                                "\r\n	CARD_TYPE VARCHAR(30) NOT NULL,\r\n	NATURE VARCHAR(20) NOT NULL," +
                                "\r\n	ACCEPTID VARCHAR(30) NOT NULL,\r\n	SUM_SELL NUMERIC(12,2) DEFAULT 0 NOT NULL,\r\n	MONEY   NUMERIC(12,2)   DEFAULT  0  NOT NULL," +
                                "\r\n	STATE   INT NOT NULL,\r\n	STATU INT DEFAULT 0 NOT NULL,\r\n	ORGAN   VARCHAR(10) NULL," +
                                "\r\n	DEPART  VARCHAR(16) NULL,\r\n	POSID VARCHAR(30) NULL,\r\n	RECEID VARCHAR(30) NULL,\r\n	RECEIPT VARCHAR(30) NULL,\r\n	ORDERID VARCHAR(30) NULL,\r\n	KD VARCHAR(50) NOT NULL DEFAULT '' UNIQUE,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE INDEX BUSDATE ON ACCOUNT_COUP(BUSDATE);" +
                                "\r\nCREATE INDEX BOOK_ID ON ACCOUNT_COUP(BOOK_ID);" +
                                "\r\nCREATE INDEX card_face ON ACCOUNT_COUP(card_face);" +
                                "\r\nCREATE INDEX CARD_id ON ACCOUNT_COUP(CARD_ID);" +
                                "\r\nCREATE INDEX BILLID ON ACCOUNT_COUP(BILLID);" +
                                "\r\nCREATE INDEX NATURE ON ACCOUNT_COUP(NATURE);" +
                                "\r\nCREATE INDEX ORGAN ON ACCOUNT_COUP(ORGAN);" +
                                "\r\nCREATE INDEX ORDERID ON ACCOUNT_COUP(ORDERID);" +
                                "\r\nCREATE INDEX CARD_NUM ON ACCOUNT_COUP(CARD_NUM);";
                    break;
                #endregion

                #region 优惠券正式备份表(ACCOUNT_COUP_BAK)
                // Creates ACCOUNT_COUP_BAK, with the same column text as ACCOUNT_COUP, including
                // STATU and a VARCHAR(50) KD.
                case "account_coup_bak":
                    // KD has the same width and the same UNIQUE default '' rule, so any KD that
                    // fits ACCOUNT_COUP fits here, but it can appear in this table only once.
                    ls_return = "CREATE TABLE ACCOUNT_COUP_BAK" +
                                "\r\n(" +
                                "\r\n	ND INT NOT NULL AUTO_INCREMENT PRIMARY KEY,\r\n	BUSDATE DATETIME NOT NULL," +
                                "\r\n	BOOK_ID VARCHAR(32) NOT NULL DEFAULT '',\r\n	CARD_ID VARCHAR(30) NOT NULL DEFAULT '',\r\n	CARD_FACE VARCHAR(30) NOT NULL DEFAULT '',\r\n	CARD_NUM VARCHAR(30) NOT NULL,\r\n	BILLID  VARCHAR(32) NULL," +
                                "\r\n	RESUME  VARCHAR(10) NULL," +
                                "\r\n	CARD_TYPE VARCHAR(30) NOT NULL,\r\n	NATURE VARCHAR(20) NOT NULL," +
                                "\r\n	ACCEPTID VARCHAR(30) NOT NULL,\r\n	SUM_SELL NUMERIC(12,2) DEFAULT 0 NOT NULL,\r\n	MONEY   NUMERIC(12,2)   DEFAULT  0  NOT NULL," +
                                "\r\n	STATE   INT NOT NULL,\r\n	STATU INT DEFAULT 0 NOT NULL,\r\n	ORGAN   VARCHAR(10) NULL," +
                                "\r\n	DEPART  VARCHAR(16) NULL,\r\n	POSID VARCHAR(30) NULL,\r\n	RECEID VARCHAR(30) NULL,\r\n	RECEIPT VARCHAR(30) NULL,\r\n	ORDERID VARCHAR(30) NULL,\r\n	KD VARCHAR(50) NOT NULL DEFAULT '' UNIQUE,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE INDEX BUSDATE ON ACCOUNT_COUP_BAK(BUSDATE);" +
                                "\r\nCREATE INDEX BOOK_ID ON ACCOUNT_COUP_BAK(BOOK_ID);" +
                                "\r\nCREATE INDEX card_face ON ACCOUNT_COUP_BAK(card_face);" +
                                "\r\nCREATE INDEX CARD_id ON ACCOUNT_COUP_BAK(CARD_ID);" +
                                "\r\nCREATE INDEX BILLID ON ACCOUNT_COUP_BAK(BILLID);" +
                                "\r\nCREATE INDEX NATURE ON ACCOUNT_COUP_BAK(NATURE);" +
                                "\r\nCREATE INDEX ORGAN ON ACCOUNT_COUP_BAK(ORGAN);" +
                                "\r\nCREATE INDEX ORDERID ON ACCOUNT_COUP_BAK(ORDERID);" +
                                "\r\nCREATE INDEX CARD_NUM ON ACCOUNT_COUP_BAK(CARD_NUM);";
                    break;
                #endregion

                #region 万客券暂存表WKQ_PROCESS (原WKQ)
                // Creates WKQ_PROCESS, the ACCOUNT_WKQ layout plus STATU.
                case "wkq_process":
                    // STATU defaults to 0. KD is VARCHAR(40), UNIQUE with default '', matching
                    // ACCOUNT_WKQ's width rather than ACCOUNT_COUP's VARCHAR(50). The same nine
                    // indexes as in ACCOUNT_WKQ follow.
                    ls_return = "CREATE TABLE WKQ_PROCESS" +
                                "\r\n(" +
                                "\r\n	ND INT NOT NULL AUTO_INCREMENT PRIMARY KEY,\r\n	BUSDATE DATETIME NOT NULL," +
                                "\r\n	BOOK_ID VARCHAR(32) NOT NULL DEFAULT '',\r\n	CARD_ID VARCHAR(30) NOT NULL DEFAULT '',\r\n	CARD_FACE VARCHAR(30) NOT NULL DEFAULT '',\r\n	CARD_NUM VARCHAR(30) NOT NULL,\r\n	BILLID  VARCHAR(32) NULL," +
                                "\r\n	RESUME  VARCHAR(10) NULL," +
                                "\r\n	CARD_TYPE VARCHAR(30) NOT NULL,\r\n	NATURE VARCHAR(20) NOT NULL," +
                                "\r\n	ACCEPTID VARCHAR(30) NOT NULL,\r\n	SUM_SELL NUMERIC(12,2) DEFAULT 0 NOT NULL,\r\n	MONEY   NUMERIC(12,2)   DEFAULT  0  NOT NULL," +
                                "\r\n	STATE   INT NOT NULL,\r\n	STATU INT NOT NULL DEFAULT 0,\r\n	ORGAN   VARCHAR(10) NULL," +
                                "\r\n	DEPART  VARCHAR(16) NULL,\r\n	POSID VARCHAR(30) NULL,\r\n	RECEID VARCHAR(30) NULL,\r\n	RECEIPT VARCHAR(30) NULL,\r\n	ORDERID VARCHAR(30) NULL,\r\n	KD VARCHAR(40) NOT NULL DEFAULT '' UNIQUE,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE INDEX BUSDATE ON WKQ_PROCESS(BUSDATE);" +
                                "\r\nCREATE INDEX BOOK_ID ON WKQ_PROCESS(BOOK_ID);" +
                                "\r\nCREATE INDEX card_face ON WKQ_PROCESS(card_face);" +
                                "\r\nCREATE INDEX CARD_id ON WKQ_PROCESS(CARD_ID);" +
                                "\r\nCREATE INDEX BILLID ON WKQ_PROCESS(BILLID);" +
                                "\r\nCREATE INDEX NATURE ON WKQ_PROCESS(NATURE);" +
                                "\r\nCREATE INDEX ORGAN ON WKQ_PROCESS(ORGAN);" +
                                "\r\nCREATE INDEX ORDERID ON WKQ_PROCESS(ORDERID);" +
                                "\r\nCREATE INDEX CARD_NUM ON WKQ_PROCESS(CARD_NUM);";
                    break;
                #endregion

                #region 会员储值卡流水
                // Creates ACCOUNT_CARD, rows that carry SUM_SELL, MONEY and a BALANCE per card.
                case "account_card":
                    // BUSDATE is DATETIME(3), so rows within the same second keep their
                    // millisecond values. book_id, CARD_ID, NATURE, ACCEPTID and STATE are NOT
                    // NULL without defaults. BALANCE, SUM_SELL and MONEY default to 0. KD is
                    // VARCHAR(50), UNIQUE with default ''. Unlike the WKQ tables there is no
                    // CARD_TYPE or CARD_NUM. The index definitions mix cases, which MySQL resolves
                    // because column names are case-insensitive.
                    ls_return = "CREATE TABLE ACCOUNT_CARD" +
                                "\r\n(" +
                                "\r\n	ND INT NOT NULL AUTO_INCREMENT PRIMARY KEY,\r\n	BUSDATE DATETIME(3) NOT NULL," +
                                "\r\n	book_id VARCHAR(32) NOT NULL,"
                                + "\r\n	CARD_ID VARCHAR(30) NOT NULL,"
                                + "\r\n	card_FACE VARCHAR(30) NULL," +
                                "\r\n	BILLID  VARCHAR(32) NULL," +
                                "\r\n	RESUME  VARCHAR(10) NULL," +
                                "\r\n	NATURE VARCHAR(20) NOT NULL," +
                                "\r\n	ACCEPTID VARCHAR(30) NOT NULL,\r\n	SUM_SELL NUMERIC(12,2) DEFAULT 0 NOT NULL,\r\n	MONEY   NUMERIC(12,2)   DEFAULT  0  NOT NULL,\r\n	STATE   INT NOT NULL,\r\n	STATU	INT DEFAULT 0 NOT NULL,\r\n	ORGAN   VARCHAR(10) NULL,\r\n	DEPART  VARCHAR(16) NULL,\r\n	POSID VARCHAR(30) NULL,\r\n	RECEID VARCHAR(30) NULL,\r\n	RECEIPT VARCHAR(30) NULL,\r\n	ORDERID VARCHAR(30) NULL,\r\n	BALANCE NUMERIC(12,2) DEFAULT 0 NOT NULL,	\r\n	CS VARCHAR(40) NULL," +
                                "\r\n	KD VARCHAR(50) NOT NULL DEFAULT '' UNIQUE,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE INDEX BUSDATE ON ACCOUNT_CARD(BUSDATE);" +
                                "\r\nCREATE INDEX BOOK_ID ON ACCOUNT_CARD(BOOK_ID);" +
                                "\r\nCREATE INDEX card_face ON ACCOUNT_CARD(card_face);" +
                                "\r\nCREATE INDEX CARD_id ON ACCOUNT_CARD(CARD_ID);" +
                                "\r\nCREATE INDEX BILLID ON ACCOUNT_CARD(BILLID);" +
                                "\r\nCREATE INDEX NATURE ON ACCOUNT_CARD(NATURE);\r\nCREATE INDEX ORGAN ON ACCOUNT_CARD(ORGAN);\r\nCREATE INDEX ORDERID ON ACCOUNT_CARD(ORDERID);\r\n";
                    break;
                #endregion

                #region 会员储值卡流水备份
                // Creates ACCOUNT_CARD_BAK, with the same column text as ACCOUNT_CARD.
                case "account_card_bak":
                    // All eight indexes are written in one literal here instead of one per
                    // concatenated piece, with the same names and columns as in ACCOUNT_CARD. KD
                    // keeps its UNIQUE default '' rule, so the table holds at most one row without
                    // a KD.
                    ls_return = "CREATE TABLE ACCOUNT_CARD_BAK" +
                                "\r\n(" +
                                "\r\n	ND INT NOT NULL AUTO_INCREMENT PRIMARY KEY,\r\n	BUSDATE DATETIME(3) NOT NULL," +
                                "\r\n	book_id VARCHAR(32) NOT NULL,"
                                + "\r\n	CARD_ID VARCHAR(30) NOT NULL,"
                                + "\r\n	card_FACE VARCHAR(30) NULL," +
                                "\r\n	BILLID  VARCHAR(32) NULL," +
                                "\r\n	RESUME  VARCHAR(10) NULL," +
                                "\r\n	NATURE VARCHAR(20) NOT NULL," +
                                "\r\n	ACCEPTID VARCHAR(30) NOT NULL,\r\n	SUM_SELL NUMERIC(12,2) DEFAULT 0 NOT NULL,\r\n	MONEY   NUMERIC(12,2)   DEFAULT  0  NOT NULL,\r\n	STATE   INT NOT NULL,\r\n	STATU	INT DEFAULT 0 NOT NULL,\r\n	ORGAN   VARCHAR(10) NULL,\r\n	DEPART  VARCHAR(16) NULL,\r\n	POSID VARCHAR(30) NULL,\r\n	RECEID VARCHAR(30) NULL,\r\n	RECEIPT VARCHAR(30) NULL,\r\n	ORDERID VARCHAR(30) NULL,\r\n	BALANCE NUMERIC(12,2) DEFAULT 0 NOT NULL,	\r\n	CS VARCHAR(40) NULL," +
                                "\r\n	KD VARCHAR(50) NOT NULL DEFAULT '' UNIQUE,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE INDEX BUSDATE ON ACCOUNT_CARD_BAK(BUSDATE);\r\nCREATE INDEX BOOK_ID ON ACCOUNT_CARD_BAK(BOOK_ID);\r\nCREATE INDEX card_face ON ACCOUNT_CARD_BAK(card_face);\r\nCREATE INDEX CARD_id ON ACCOUNT_CARD_BAK(CARD_ID);\r\nCREATE INDEX BILLID ON ACCOUNT_CARD_BAK(BILLID);\r\nCREATE INDEX NATURE ON ACCOUNT_CARD_BAK(NATURE);\r\nCREATE INDEX ORGAN ON ACCOUNT_CARD_BAK(ORGAN);\r\nCREATE INDEX ORDERID ON ACCOUNT_CARD_BAK(ORDERID);\r\n";
                    break;
                #endregion

                #region 会员储值卡提请流水
                // Creates ACCOUNT_CARD_TMP, a third copy of the ACCOUNT_CARD layout.
                case "account_card_tmp":
                    // The columns, defaults and eight indexes match ACCOUNT_CARD. BALANCE defaults
                    // to 0 and CS holds up to 40 characters. KD is UNIQUE with default '', so a
                    // second row inserted without KD fails.
                    ls_return = "CREATE TABLE ACCOUNT_CARD_TMP" +
                                "\r\n(" +
                                "\r\n	ND INT NOT NULL AUTO_INCREMENT PRIMARY KEY,\r\n	BUSDATE DATETIME(3) NOT NULL," +
                                "\r\n	book_id VARCHAR(32) NOT NULL,"
                                + "\r\n	CARD_ID VARCHAR(30) NOT NULL,"
                                + "\r\n	card_FACE VARCHAR(30) NULL," +
                                "\r\n	BILLID  VARCHAR(32) NULL," +
                                "\r\n	RESUME  VARCHAR(10) NULL," +
                                "\r\n	NATURE VARCHAR(20) NOT NULL," +
                                "\r\n	ACCEPTID VARCHAR(30) NOT NULL,\r\n	SUM_SELL NUMERIC(12,2) DEFAULT 0 NOT NULL,\r\n	MONEY   NUMERIC(12,2)   DEFAULT  0  NOT NULL,\r\n	STATE   INT NOT NULL,\r\n	STATU	INT DEFAULT 0 NOT NULL,\r\n	ORGAN   VARCHAR(10) NULL,\r\n	DEPART  VARCHAR(16) NULL,\r\n	POSID VARCHAR(30) NULL,\r\n	RECEID VARCHAR(30) NULL,\r\n	RECEIPT VARCHAR(30) NULL,\r\n	ORDERID VARCHAR(30) NULL,\r\n	BALANCE NUMERIC(12,2) DEFAULT 0 NOT NULL,	\r\n	CS VARCHAR(40) NULL," +
                                "\r\n	KD VARCHAR(50) NOT NULL DEFAULT '' UNIQUE,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE INDEX BUSDATE ON ACCOUNT_CARD_TMP(BUSDATE);\r\nCREATE INDEX BOOK_ID ON ACCOUNT_CARD_TMP(BOOK_ID);\r\nCREATE INDEX card_face ON ACCOUNT_CARD_TMP(card_face);\r\nCREATE INDEX CARD_id ON ACCOUNT_CARD_TMP(CARD_ID);\r\nCREATE INDEX BILLID ON ACCOUNT_CARD_TMP(BILLID);\r\nCREATE INDEX NATURE ON ACCOUNT_CARD_TMP(NATURE);\r\nCREATE INDEX ORGAN ON ACCOUNT_CARD_TMP(ORGAN);\r\nCREATE INDEX ORDERID ON ACCOUNT_CARD_TMP(ORDERID);\r\n";
                    break;
                #endregion

                #region 会员储值卡提请流水备份
                // Creates ACCOUNT_CARD_TMP_BAK, a fourth copy of the ACCOUNT_CARD layout.
                case "account_card_tmp_bak":
                    // ACCOUNT_CARD, ACCOUNT_CARD_BAK, ACCOUNT_CARD_TMP and this table each hold
                    // their own copy of the column text, so a column change must be made in all
                    // four scripts to keep them the same.
                    ls_return = "CREATE TABLE ACCOUNT_CARD_TMP_BAK" +
                                "\r\n(" +
                                "\r\n	ND INT NOT NULL AUTO_INCREMENT PRIMARY KEY,\r\n	BUSDATE DATETIME(3) NOT NULL," +
                                "\r\n	book_id VARCHAR(32) NOT NULL,"
                                + "\r\n	CARD_ID VARCHAR(30) NOT NULL,"
                                + "\r\n	card_FACE VARCHAR(30) NULL," +
                                "\r\n	BILLID  VARCHAR(32) NULL," +
                                "\r\n	RESUME  VARCHAR(10) NULL," +
                                "\r\n	NATURE VARCHAR(20) NOT NULL," +
                                "\r\n	ACCEPTID VARCHAR(30) NOT NULL,\r\n	SUM_SELL NUMERIC(12,2) DEFAULT 0 NOT NULL,\r\n	MONEY   NUMERIC(12,2)   DEFAULT  0  NOT NULL,\r\n	STATE   INT NOT NULL,\r\n	STATU	INT DEFAULT 0 NOT NULL,\r\n	ORGAN   VARCHAR(10) NULL,\r\n	DEPART  VARCHAR(16) NULL,\r\n	POSID VARCHAR(30) NULL,\r\n	RECEID VARCHAR(30) NULL,\r\n	RECEIPT VARCHAR(30) NULL,\r\n	ORDERID VARCHAR(30) NULL,\r\n	BALANCE NUMERIC(12,2) DEFAULT 0 NOT NULL,	\r\n	CS VARCHAR(40) NULL," +
                                "\r\n	KD VARCHAR(50) NOT NULL DEFAULT '' UNIQUE,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE INDEX BUSDATE ON ACCOUNT_CARD_TMP_BAK(BUSDATE);\r\nCREATE INDEX BOOK_ID ON ACCOUNT_CARD_TMP_BAK(BOOK_ID);\r\nCREATE INDEX card_face ON ACCOUNT_CARD_TMP_BAK(card_face);\r\nCREATE INDEX CARD_id ON ACCOUNT_CARD_TMP_BAK(CARD_ID);\r\nCREATE INDEX BILLID ON ACCOUNT_CARD_TMP_BAK(BILLID);\r\nCREATE INDEX NATURE ON ACCOUNT_CARD_TMP_BAK(NATURE);\r\nCREATE INDEX ORGAN ON ACCOUNT_CARD_TMP_BAK(ORGAN);\r\nCREATE INDEX ORDERID ON ACCOUNT_CARD_TMP_BAK(ORDERID);\r\n";
                    break;
                #endregion

                #region 商品报废表(SELL_WASTE_DAY)
                // Creates SELL_WASTE_DAY, which is unique on KD and has millisecond SELLDATE and
                // SELLTIME.
                case "sell_waste_day":
                    // SELLDATE and SELLTIME are DATETIME(3) and keep milliseconds. KD is
                    // VARCHAR(40) NOT NULL UNIQUE with no default, so every row needs its own
                    // value. CLASS defaults to '', SELLTYPE to 1 and STATE to 0. Unlike
                    // SELL_WASTE_DISC, there is no LINE_NO and no MODITIME column. ND sits in the
                    // middle of the column list, which MySQL accepts for an AUTO_INCREMENT primary
                    // key.
                    ls_return = "create table SELL_WASTE_DAY " +
                                "\r\n(" +
                                "\r\n	CORPID VARCHAR(30) NOT NULL,\r\n	SELLDATE    datetime(3) not null,\r\n	POSID   varchar(20) null,\r\n	RECEIPT varchar(20) null,\r\n	RECEID  varchar(20) null,\r\n	CLASS	VARCHAR(20) default '' null,\r\n	CODE    varchar(16) null,\r\n	AMOUNT  numeric(12, 4)  DEFAULT  0  null,\r\n	SUM_SELL    numeric(12, 2)  DEFAULT  0  null,\r\n	DEPART  varchar(10) null,\r\n	DISCOUNT    numeric(12, 2)  DEFAULT  0  null,\r\n	PRICE   numeric(12, 2)  DEFAULT  0  null,\r\n	AGIO    numeric(5, 2)   null,\r\n	TYPE    varchar(10) null,\r\n	REGION  varchar(10) null,\r\n	SELLER  varchar(10) null,\r\n	CARDID  varchar(30) null,\r\n	CARD_FACE VARCHAR(30) NULL,\r\n	PAYMENT varchar(20) null,\r\n	ND  INTEGER PRIMARY KEY  AUTO_INCREMENT,\r\n	STATE   int DEFAULT  0  not null,\r\n	BARCODE varchar(30) DEFAULT  ''     null,\r\n	UNCODE VARCHAR(30) NULL,\r\n	ZG_AGIO numeric(10,2)   null,\r\n	SELLTYPE    int DEFAULT  1  null,\r\n	CLIENT VARCHAR(30) NULL,\r\n	BILLID VARCHAR(40) NULL,\r\n	KD VARCHAR(40) NOT NULL UNIQUE,\r\n	SELLTIME DATETIME(3) NULL" +
                                "\r\n);" +
                                "\r\nCREATE INDEX SELL_WASTE_DAY_CORPID ON SELL_WASTE_DAY(CORPID);" +
                                "\r\ncreate index SELL_WASTE_DAY_CODE on SELL_WASTE_DAY (CODE);" +
                                "\r\ncreate index SELL_WASTE_DAY_DEPART on SELL_WASTE_DAY (DEPART);" +
                                "\r\ncreate index SELL_WASTE_DAY_SELLDATE on SELL_WASTE_DAY (SELLDATE);" +
                                "\r\ncreate index SELL_WASTE_DAY_RECEID ON SELL_WASTE_DAY(RECEID);" +
                                "\r\ncreate index SELL_WASTE_DAY_RECEIPT ON SELL_WASTE_DAY(RECEIPT);" +
                                "\r\ncreate index SELL_WASTE_DAY_TYPE ON SELL_WASTE_DAY(TYPE);" +
                                "\r\ncreate index SELL_WASTE_DAY_SELLTIME ON SELL_WASTE_DAY(SELLTIME);\r\n";
                    break;
                #endregion
                #region 商品报废表(SELL_WASTE_DISC)
                // Creates SELL_WASTE_DISC, the SELL_WASTE_DAY layout plus LINE_NO and MODITIME.
                case "sell_waste_disc":
                    // LINE_NO is INT NOT NULL without a default, so every insert must supply it.
                    // MODITIME is set on insert and refreshed on update. KD stays VARCHAR(40) NOT
                    // NULL UNIQUE with no default. The eight indexes match those of
                    // SELL_WASTE_DAY, so neither LINE_NO nor MODITIME is indexed.
                    ls_return = "create table SELL_WASTE_DISC " +
                                "\r\n(" +
                                "\r\n	CORPID VARCHAR(30) NOT NULL,\r\n	SELLDATE    datetime(3) not null,\r\n	POSID   varchar(20) null,\r\n	RECEIPT varchar(20) null,\r\n	RECEID  varchar(20) null,\r\n	CLASS	VARCHAR(20) default '' null,\r\n	CODE    varchar(16) null,\r\n	LINE_NO INT NOT NULL,\r\n	AMOUNT  numeric(12, 4)  DEFAULT  0  null,\r\n	SUM_SELL    numeric(12, 2)  DEFAULT  0  null,\r\n	DEPART  varchar(10) null,\r\n	DISCOUNT    numeric(12, 2)  DEFAULT  0  null,\r\n	PRICE   numeric(12, 2)  DEFAULT  0  null,\r\n	AGIO    numeric(5, 2)   null,\r\n	TYPE    varchar(10) null,\r\n	REGION  varchar(10) null,\r\n	SELLER  varchar(10) null,\r\n	CARDID  varchar(30) null,\r\n	CARD_FACE VARCHAR(30) NULL," +
                                "\r\n	PAYMENT varchar(20) null,\r\n	ND  INTEGER PRIMARY KEY  AUTO_INCREMENT,\r\n	STATE   int DEFAULT  0  not null,\r\n	BARCODE varchar(30) DEFAULT  ''     null,\r\n	UNCODE VARCHAR(30) NULL,\r\n	ZG_AGIO numeric(10,2)   null,\r\n	SELLTYPE    int DEFAULT  1  null," +
                                "\r\n	CLIENT VARCHAR(30) NULL," +
                                "\r\n	BILLID VARCHAR(40) NULL,\r\n	KD VARCHAR(40) NOT NULL UNIQUE,\r\n	SELLTIME DATETIME(3) NULL,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE INDEX SELL_WASTE_DISC_CORPID ON SELL_WASTE_DISC(CORPID);\r\ncreate index SELL_WASTE_DISC_CODE on SELL_WASTE_DISC (CODE);\r\ncreate index SELL_WASTE_DISC_DEPART on SELL_WASTE_DISC (DEPART);\r\ncreate index SELL_WASTE_DISC_SELLDATE on SELL_WASTE_DISC (SELLDATE);\r\ncreate index SELL_WASTE_DISC_RECEID ON SELL_WASTE_DISC(RECEID);\r\ncreate index SELL_WASTE_DISC_RECEIPT ON SELL_WASTE_DISC(RECEIPT);\r\ncreate index SELL_WASTE_DISC_TYPE ON SELL_WASTE_DISC(TYPE);\r\ncreate index SELL_WASTE_DISC_SELLTIME ON SELL_WASTE_DISC(SELLTIME);\r\n";
                    break;
                #endregion
                #region 商品报废表(SELL_WASTE_DISC_BAK)
                // Creates SELL_WASTE_DISC_BAK, the SELL_WASTE_DISC layout without MODITIME.
                case "sell_waste_disc_bak":
                    // LINE_NO is still NOT NULL without a default, and KD is still VARCHAR(40) NOT
                    // NULL UNIQUE with no default, so both must be supplied on every insert. The
                    // index names carry the SELL_WASTE_DISC_BAK_ prefix.
                    ls_return = "create table SELL_WASTE_DISC_BAK " +
                                "\r\n(" +
                                "\r\n	CORPID VARCHAR(30) NOT NULL,\r\n	SELLDATE    datetime(3) not null,\r\n	POSID   varchar(20) null,\r\n	RECEIPT varchar(20) null,\r\n	RECEID  varchar(20) null,\r\n	CLASS	VARCHAR(20) default '' null,\r\n	CODE    varchar(16) null,\r\n	LINE_NO INT NOT NULL,\r\n	AMOUNT  numeric(12, 4)  DEFAULT  0  null,\r\n	SUM_SELL    numeric(12, 2)  DEFAULT  0  null,\r\n	DEPART  varchar(10) null,\r\n	DISCOUNT    numeric(12, 2)  DEFAULT  0  null,\r\n	PRICE   numeric(12, 2)  DEFAULT  0  null,\r\n	AGIO    numeric(5, 2)   null,\r\n	TYPE    varchar(10) null,\r\n	REGION  varchar(10) null,\r\n	SELLER  varchar(10) null,\r\n	CARDID  varchar(30) null,\r\n	CARD_FACE VARCHAR(30) NULL," +
                                "\r\n	PAYMENT varchar(20) null,\r\n	ND  INTEGER PRIMARY KEY  AUTO_INCREMENT,\r\n	STATE   int DEFAULT  0  not null,\r\n	BARCODE varchar(30) DEFAULT  ''     null,\r\n	UNCODE VARCHAR(30) NULL,\r\n	ZG_AGIO numeric(10,2)   null,\r\n	SELLTYPE    int DEFAULT  1  null," +
                                "\r\n	CLIENT VARCHAR(30) NULL," +
                                "\r\n	BILLID VARCHAR(40) NULL,\r\n	KD VARCHAR(40) NOT NULL UNIQUE,\r\n	SELLTIME DATETIME(3) NULL" +
                                "\r\n);" +
                                "\r\nCREATE INDEX SELL_WASTE_DISC_BAK_CORPID ON SELL_WASTE_DISC_BAK(CORPID);\r\ncreate index SELL_WASTE_DISC_BAK_CODE on SELL_WASTE_DISC_BAK (CODE);\r\ncreate index SELL_WASTE_DISC_BAK_DEPART on SELL_WASTE_DISC_BAK (DEPART);\r\ncreate index SELL_WASTE_DISC_BAK_SELLDATE on SELL_WASTE_DISC_BAK (SELLDATE);\r\ncreate index SELL_WASTE_DISC_BAK_RECEID ON SELL_WASTE_DISC_BAK(RECEID);\r\ncreate index SELL_WASTE_DISC_BAK_RECEIPT ON SELL_WASTE_DISC_BAK(RECEIPT);\r\ncreate index SELL_WASTE_DISC_BAK_TYPE ON SELL_WASTE_DISC_BAK(TYPE);\r\ncreate index SELL_WASTE_DISC_BAK_SELLTIME ON SELL_WASTE_DISC_BAK(SELLTIME);\r\n";
                    break;
                #endregion
                #region 商品报废表(SELL_WASTE_BAK)
                // Creates SELL_WASTE_BAK, with SELL_WASTE_DAY's columns.
                case "sell_waste_bak":
                    // Unlike SELL_WASTE_DAY, KD here has DEFAULT '', so one row may omit KD, and a
                    // second such row is rejected by the UNIQUE rule. ZG_AGIO is numeric(10,2), up
                    // to 99999999.99, as in the other waste tables. There is no LINE_NO or
                    // MODITIME column.
                    ls_return = "create table SELL_WASTE_BAK " +
                                "\r\n(" +
                                "\r\n	CORPID VARCHAR(30) NOT NULL,\r\n	SELLDATE    datetime(3)    not null,\r\n	POSID   varchar(20) null,\r\n	RECEIPT varchar(20) null,\r\n	RECEID  varchar(20) null,\r\n	CLASS	VARCHAR(20) DEFAULT '' null,\r\n	CODE    varchar(16) null,\r\n	AMOUNT  numeric(12, 4)  DEFAULT  0  null,\r\n	SUM_SELL    numeric(12, 2)  DEFAULT  0  null,\r\n	DEPART  varchar(10) null,\r\n	DISCOUNT    numeric(12, 2)  DEFAULT  0  null,\r\n	PRICE   numeric(12, 2)  DEFAULT  0  null,\r\n	AGIO    numeric(5, 2)   null,\r\n	TYPE    varchar(10) null,\r\n	REGION  varchar(10) null,\r\n	SELLER  varchar(10) null,\r\n	CARDID  varchar(30) null,\r\n	CARD_FACE VARCHAR(30) NULL," +
                                "\r\n	PAYMENT varchar(20) null,\r\n	ND  INTEGER PRIMARY KEY  AUTO_INCREMENT,\r\n	STATE   int DEFAULT  0  not null,\r\n	BARCODE varchar(30) DEFAULT  ''     null,\r\n	UNCODE VARCHAR(30) NULL,\r\n	ZG_AGIO numeric(10, 2)   null,\r\n	SELLTYPE    int DEFAULT  1  null," +
                                "\r\n	CLIENT VARCHAR(30) NULL," +
                                "\r\n	BILLID VARCHAR(40) NULL,\r\n	KD VARCHAR(40) DEFAULT '' NOT NULL UNIQUE,\r\n	SELLTIME DATETIME(3) NULL" +
                                "\r\n);" +
                                "\r\nCREATE INDEX SELL_WASTE_BAK_CORPID ON SELL_WASTE_BAK(CORPID);\r\ncreate index SELL_WASTE_BAK_CODE on SELL_WASTE_BAK (CODE);\r\ncreate index SELL_WASTE_BAK_DEPART on SELL_WASTE_BAK (DEPART);\r\ncreate index SELL_WASTE_BAK_SELLDATE on SELL_WASTE_BAK (SELLDATE);\r\ncreate index SELL_WASTE_BAK_RECEID ON SELL_WASTE_BAK(RECEID);\r\ncreate index SELL_WASTE_BAK_RECEIPT ON SELL_WASTE_BAK(RECEIPT);\r\ncreate index SELL_WASTE_BAK_TYPE ON SELL_WASTE_BAK(TYPE);\r\ncreate index SELL_WASTE_BAK_SELLTIME ON SELL_WASTE_BAK(SELLTIME);\r\n";
                    break;
                #endregion

                #region 前台销售表(SALES)
                // Creates SALES, with one row per sale and an AUTO_INCREMENT ID.
                case "sales":
                    // ID is an AUTO_INCREMENT primary key, so an insert that omits ID gets the
                    // next number. RECEIPT is char(8), so longer values are rejected in strict
                    // mode. Discount defaults to 100, ReturnGoods to 1, and Suspend, Rebate,
                    // RuleCut and LINE_NO to 0. VIP_HANDSET defaults to 'NO'. SELLDATE is
                    // datetime(3). The table has no MODITIME column, and the script is a single
                    // literal rather than concatenated pieces.
                    ls_return = "CREATE TABLE SALES (\r\n	ID INTEGER not null AUTO_INCREMENT PRIMARY KEY,\r\n	SELLDATE datetime(3) NOT NULL,\r\n	POSID char(20) NULL,\r\n	RECEIPT char(8) NULL,\r\n	RECEID char(10) NULL,\r\n	SELLER char(10) NULL,\r\n	CLIENT VARCHAR(20) NULL,\r\n	CARDID char(30) NULL,\r\n	CARD_FACE varchar(30) null,\r\n	CARDTYPE char(2) NULL,\r\n	Suspend smallint NULL DEFAULT 0,\r\n	Rebate decimal(18,2) NULL DEFAULT 0,\r\n	RuleCut decimal(18,2) NULL DEFAULT 0,\r\n	Discount decimal(18,2) NULL DEFAULT 100,\r\n	REGION char(4) NULL,\r\n	INTEGRAL decimal(12,2) null,\r\n	INTEGRAL_ALL decimal(12,2) null,\r\n	ReturnGoods smallint NOT NULL DEFAULT 1,\r\n	LINE_NO int NOT NULL DEFAULT 0,\r\n	XJ decimal(12,2) null,\r\n	roomid varchar(10) NULL,\r\n	VIP_HANDSET varchar(10) NULL DEFAULT 'NO' \r\n );\r\n CREATE INDEX SALES_SELLDATE ON SALES(SELLDATE);\r\n CREATE INDEX SALES_POSID ON SALES(POSID);\r\n CREATE INDEX SALES_RECEIPT ON SALES(RECEIPT);\r\n CREATE INDEX SALES_CARDID ON SALES(CARDID);";
                    break;
                #endregion

                #region 前台销售表备份(SALES_BAK)
                // Creates SALES_BAK, with SALES's columns but a plain INT primary key ID.
                case "sales_bak":
                    // ID has no AUTO_INCREMENT here, so every insert must give ID explicitly, and
                    // a row whose ID is already present is rejected. This lets the stored IDs
                    // equal those of SALES rows. The index names use the SALES_BAK_ prefix.
                    ls_return = "CREATE TABLE SALES_BAK (\r\n	ID int NOT NULL PRIMARY KEY,\r\n	SELLDATE datetime(3) NOT NULL,\r\n	POSID char(20) NULL,\r\n	RECEIPT char(8) NULL,\r\n	RECEID char(10) NULL,\r\n	SELLER char(10) NULL,\r\n	CLIENT VARCHAR(20) NULL,\r\n	CARDID char(30) NULL,\r\n	CARD_FACE varchar(30) null,\r\n	CARDTYPE char(2) NULL,\r\n	Suspend smallint NULL DEFAULT 0,\r\n	Rebate decimal(18,2) NULL DEFAULT 0,\r\n	RuleCut decimal(18,2) NULL DEFAULT 0,\r\n	Discount decimal(18,2) NULL DEFAULT 100,\r\n	REGION char(4) NULL,\r\n	INTEGRAL decimal(12,2) null,\r\n	INTEGRAL_ALL decimal(12,2) null,\r\n	ReturnGoods smallint NOT NULL DEFAULT 1,\r\n	LINE_NO int NOT NULL DEFAULT 0,\r\n	XJ decimal(12,2) null,\r\n	roomid varchar(10) NULL,\r\n	VIP_HANDSET varchar(10) NULL DEFAULT 'NO' \r\n );\r\n CREATE INDEX SALES_BAK_SELLDATE ON SALES_BAK(SELLDATE);\r\n CREATE INDEX SALES_BAK_POSID ON SALES_BAK(POSID);\r\n CREATE INDEX SALES_BAK_RECEIPT ON SALES_BAK(RECEIPT);\r\n CREATE INDEX SALES_BAK_CARDID ON SALES_BAK(CARDID);";
                    break;
                #endregion

                #region 前台销售流水表(SALESITEMS)
                // Creates SALESITEMS, line rows that are unique per (ID, LINE_NO).
                case "salesitems":
                    // ID and LINE_NO are NOT NULL without defaults, and their pair is unique, so
                    // each LINE_NO value appears once per ID. No foreign key ties ID to SALES.ID.
                    // SELLDATE is TIMESTAMP(3) and defaults to CURRENT_TIMESTAMP(3), but it has no
                    // ON UPDATE, so it is not refreshed. SELLTYPE and ISPLU default to 0, and TARE
                    // keeps four decimals. SUM_SELL, PRICE and DISCOUNT are numeric(10,2), up to
                    // 99999999.99.
                    ls_return = "CREATE TABLE SALESITEMS " +
                                "\r\n(" +
                                "\r\n	ID int NOT NULL,\r\n	LINE_NO int NOT NULL,\r\n	SELLDATE TIMESTAMP(3) NOT NULL DEFAULT CURRENT_TIMESTAMP(3),\r\n	CODE char(16) NULL,\r\n	AMOUNT numeric(12,4) NULL,\r\n	SUM_SELL numeric(10,2) NULL,\r\n	SUM_PRICE numeric(10,2) null,\r\n	DEPART char(10) NULL,\r\n	DISCOUNT numeric(10,2) NULL,\r\n	PRICE numeric(10,2) NULL,\r\n	SELL_PRICE NUMERIC(12,2) NULL,\r\n	AGIO numeric(8,2) NULL,\r\n	ZG_AGIO numeric(8,2) NULL,\r\n	DISC_NUM NUMERIC(12,2) NULL,/*用于存储满省金额*/\r\n	TYPE char(12) NULL,\r\n	SELLTYPE INT NOT NULL DEFAULT 0,\r\n	ISPLU INT NOT NULL DEFAULT 0,\r\n	TARE NUMERIC(12,4) DEFAULT 0 NULL,\r\n	SPECFLAG varchar(20) NULL,\r\n	QFLAG VARCHAR(10) null,\r\n	BARCODE varchar(40) NULL,\r\n	UNCODE VARCHAR(30) NULL,\r\n	SELLER varchar(10) NULL,\r\n	PAY_INFO varchar(100) NULL,\r\n	DISC_INFO VARCHAR(100) NULL,\r\n	POSID VARCHAR(30) NULL\r\n );\r\n CREATE UNIQUE INDEX PK_SALESITEMS_KEY ON SALESITEMS(ID,LINE_NO);\r\n CREATE INDEX SALESITEMS_ID ON SALESITEMS(ID);\r\n CREATE INDEX SALESITEMS_LINE_NO ON SALESITEMS(LINE_NO);\r\n CREATE INDEX SALESITEMS_SELLDATE ON SALESITEMS(SELLDATE);\r\n CREATE INDEX SALESITEMS_CODE ON SALESITEMS(CODE);";
                    break;
                #endregion

                #region 前台销售流水表备份(SALESITEMS_BAK)
                // Creates SALESITEMS_BAK, with the SALESITEMS columns and a unique (ID, LINE_NO)
                // key.
                case "salesitems_bak":
                    // SELLDATE again defaults to the insert time with milliseconds, so an insert
                    // that omits SELLDATE stores the insert time, not the sale time. Giving
                    // SELLDATE explicitly keeps the supplied value.
                    ls_return = "CREATE TABLE SALESITEMS_BAK " +
                                "\r\n(" +
                                "\r\n	ID int NOT NULL,\r\n	LINE_NO int NOT NULL,\r\n	SELLDATE TIMESTAMP(3) NOT NULL DEFAULT CURRENT_TIMESTAMP(3),\r\n	CODE char(16) NULL,\r\n	AMOUNT numeric(12,4) NULL,\r\n	SUM_SELL numeric(10,2) NULL,\r\n	SUM_PRICE numeric(10,2) null,\r\n	DEPART char(10) NULL,\r\n	DISCOUNT numeric(10,2) NULL,\r\n	PRICE numeric(10,2) NULL,\r\n	SELL_PRICE NUMERIC(12,2) NULL,\r\n	AGIO numeric(8,2) NULL,\r\n	ZG_AGIO numeric(8,2) NULL,\r\n	DISC_NUM NUMERIC(12,2) NULL,/*用于存储满省金额*/\r\n	TYPE char(12) NULL,\r\n	SELLTYPE int NOT NULL DEFAULT 0,\r\n	ISPLU INT NOT NULL DEFAULT 0,\r\n	TARE NUMERIC(12,4) DEFAULT 0 NULL,\r\n	SPECFLAG varchar(20) NULL,\r\n	QFLAG VARCHAR(10) null,\r\n	BARCODE varchar(40) NULL,\r\n	UNCODE VARCHAR(30) NULL,\r\n	SELLER varchar(10) NULL,\r\n	PAY_INFO varchar(100) NULL,\r\n	DISC_INFO VARCHAR(100) NULL,\r\n	POSID VARCHAR(30) NULL\r\n );\r\n CREATE UNIQUE INDEX PK_SALESITEMS_BAK_KEY ON SALESITEMS_BAK(ID,LINE_NO);\r\n CREATE INDEX SALESITEMS_BAK_ID ON SALESITEMS_BAK(ID);\r\n CREATE INDEX SALESITEMS_BAK_LINE_NO ON SALESITEMS_BAK(LINE_NO);\r\n CREATE INDEX SALESITEMS_BAK_SELLDATE ON SALESITEMS_BAK(SELLDATE);\r\n CREATE INDEX SALESITEMS_BAK_CODE ON SALESITEMS_BAK(CODE);";
                    break;
                #endregion

                #region 销售付款表(SALESTENDER)
                // Creates SALESTENDER, rows that are unique per (ID, LINE_NO) and carry a PAYMENT
                // code and amounts.
                case "salestender":
                    // STATE is NOT NULL with default 1, and STATUS allows NULL with default 0; the
                    // two columns exist side by side. CARD_MONEY keeps two decimals and is
                    // nullable. SELLDATE is TIMESTAMP(3) and defaults to the insert time, with no
                    // ON UPDATE. PAYMENT and CARDTYPE are char(10) and are padded on storage.
                    ls_return = "CREATE TABLE SALESTENDER" +
                                "\r\n(" +
                                "\r\n	ID int NOT NULL,\r\n	LINE_NO int NOT NULL,\r\n	SELLDATE TIMESTAMP(3) NOT NULL DEFAULT CURRENT_TIMESTAMP(3),\r\n	PAYMENT char(10) NULL,\r\n	SUM_SELL numeric(12,2) NULL,\r\n	SUM_PRICE NUMERIC(12,2) NULL,\r\n	DISCOUNT numeric(12,2) NULL,\r\n	CARDTYPE char(10) NULL,\r\n	CARDID varchar(30) NULL,\r\n	CARD_FACE varchar(30) NULL,\r\n	ACCEPTID VARCHAR(30) NULL,\r\n	CARD_MONEY NUMERIC(12,2) NUll,\r\n	ORGAN varchar(10) NULL,\r\n    BILLID VARCHAR(40) NULL,\r\n    STATUS INT DEFAULT 0 NULL,\r\n	STATE INT DEFAULT 1 NOT NULL\r\n);\r\nCREATE UNIQUE INDEX PK_SALESTENDER_KEY ON SALESTENDER(ID,LINE_NO);\r\nCREATE INDEX SALESTENDER_ID ON SALESTENDER(ID);\r\nCREATE INDEX SALESTENDER_LINE_NO ON SALESTENDER(LINE_NO);\r\nCREATE INDEX SALESTENDER_SELLDATE ON SALESTENDER(SELLDATE);\r\nCREATE INDEX SALESTENDER_CARDID ON SALESTENDER(CARDID);";
                    break;
                #endregion

                #region 销售付款表备份(SALESTENDER_BAK)
                // Creates SALESTENDER_BAK, with the SALESTENDER columns.
                case "salestender_bak":
                    // DISCOUNT is declared decimal(12,2) here and numeric(12,2) in SALESTENDER;
                    // MySQL treats the two as the same type, so the columns match. The unique (ID,
                    // LINE_NO) key applies here too, so each line can be stored once.
                    ls_return = "CREATE TABLE SALESTENDER_BAK" +
                                "\r\n(" +
                                "\r\n	ID int NOT NULL,\r\n	LINE_NO int NOT NULL,\r\n	SELLDATE TIMESTAMP(3) NOT NULL DEFAULT CURRENT_TIMESTAMP(3),\r\n	PAYMENT char(10) NULL,\r\n	SUM_SELL numeric(12,2) NULL,\r\n	SUM_PRICE NUMERIC(12,2) NULL,\r\n	DISCOUNT decimal(12,2) NULL,\r\n	CARDTYPE char(10) NULL,\r\n	CARDID varchar(30) NULL,\r\n	CARD_FACE varchar(30) NULL,\r\n	ACCEPTID VARCHAR(30) NULL,\r\n	CARD_MONEY NUMERIC(12,2) NUll,\r\n	ORGAN varchar(10) NULL ,\r\n    BILLID VARCHAR(40) NULL,\r\n    STATUS INT DEFAULT 0 NULL,\r\n	STATE INT DEFAULT 1 NOT NULL\r\n);\r\nCREATE UNIQUE INDEX PK_SALESTENDER_BAK_KEY ON SALESTENDER_BAK(ID,LINE_NO);\r\nCREATE INDEX SALESTENDER_BAK_ID ON SALESTENDER_BAK(ID);\r\nCREATE INDEX SALESTENDER_BAK_LINE_NO ON SALESTENDER_BAK(LINE_NO);\r\nCREATE INDEX SALESTENDER_BAK_SELLDATE ON SALESTENDER_BAK(SELLDATE);\r\nCREATE INDEX SALESTENDER_BAK_CARDID ON SALESTENDER_BAK(CARDID);";
                    break;
                #endregion

                #region 会员类型(VIP_TYPE)
                // Creates VIP_TYPE, keyed by a two-character TYPE.
                case "vip_type":
                    // TYPE is VARCHAR(2) and the primary key, so there is at most one row per
                    // two-character code; vip_cards.vip_type has the same width. DISC is INT with
                    // default 0. The script ends after the closing ');' and creates no indexes.
                    ls_return = "CREATE TABLE VIP_TYPE " +
                                "\r\n(" +
                                "\r\n	TYPE    VARCHAR(2)  NOT NULL PRIMARY KEY,\r\n	NAME    VARCHAR(20) NULL,								\r\n	NATURE  VARCHAR(20) NULL,								\r\n	DISC    INT DEFAULT  0  NULL,								\r\n	STYLE  VARCHAR(30) NULL,								\r\n	MEMDAY VARCHAR(30) NULL,\r\n	BIRTH_CONFIG varchar(30) null,								\r\n	NOTES   VARCHAR(40) NULL,								\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);";
                    break;
                #endregion

                #region 万客券类型(WKQ_TYPE)
                // Creates WKQ_TYPE, which is unique on ID.
                case "wkq_type":
                    // ID is NOT NULL with default '' and a unique index, so only one row may leave
                    // ID empty. NATURE defaults to '代金券' and CARD_MONEY to 0. STARTDATE and
                    // ENDDATE are NOT NULL with no default, so every row must supply both dates.
                    ls_return = "CREATE TABLE WKQ_TYPE " +
                                "\r\n(" +
                                "\r\n	ND INT  AUTO_INCREMENT PRIMARY KEY,\r\n	ID VARCHAR(30) NOT NULL DEFAULT '',\r\n	NAME    VARCHAR(30) NULL,\r\n	NATURE VARCHAR(30) NOT NULL DEFAULT '代金券',\r\n	CARD_MONEY DECIMAL(12,2) NOT NULL DEFAULT 0,\r\n	STARTDATE DATETIME NOT NULL,\r\n	ENDDATE DATETIME NOT NULL,\r\n	TYPE VARCHAR(30) NOT NULL DEFAULT ''," +
                                "\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE UNIQUE INDEX ID ON WKQ_TYPE(ID);";
                    break;
                #endregion

                #region 万客券规则表(WKQ_RULE)
                // Creates WKQ_RULE, which is unique per (CORPID, BILLID, ORGAN, CODE).
                case "wkq_rule":
                    // CODE defaults to '', so rows for a BILLID and ORGAN without a CODE share one
                    // key slot, and a second such row is rejected. KD is separately UNIQUE with
                    // default ''. STARTTIME and ENDTIME are VARCHAR(5), which fits 'HH:MM'.
                    // SEND_AMOU is an INT, while AMOUNT keeps four decimals.
                    ls_return = "CREATE TABLE WKQ_RULE " +
                                "\r\n(" +
                                "\r\n	ND INT  AUTO_INCREMENT PRIMARY KEY,\r\n	CORPID VARCHAR(30) NOT NULL,\r\n	BILLID  VARCHAR(20) NOT NULL,\r\n	ORGAN VARCHAR(30) NOT NULL,\r\n	CODE VARCHAR(30) NOT NULL DEFAULT '',\r\n	NAME    VARCHAR(30) NULL,\r\n	STARTDATE   DATETIME NULL,\r\n	STARTTIME   VARCHAR(5)  NULL,\r\n	ENDDATE DATETIME NULL,\r\n	ENDTIME VARCHAR(5)  NULL,\r\n	AGIO    INT DEFAULT  0  NULL,\r\n	AMOUNT  NUMERIC(12, 4)  DEFAULT  0  NULL,\r\n	INTEGRAL_PRE NUMERIC(12,2) DEFAULT 0 NULL,\r\n	PRICE NUMERIC(12,2) DEFAULT 0 NULL,\r\n	SUM_SELL    NUMERIC(12, 2)  DEFAULT  0      NULL,\r\n	SEND_AMOU INT DEFAULT 0 NULL,\r\n	MINAMOU_BUY NUMERIC(12, 4)  DEFAULT  0  NULL,\r\n	MAXAMOU_BUY NUMERIC(12, 4)  DEFAULT  0  NULL,\r\n	TYPE VARCHAR(20) DEFAULT '' NOT NULL,\r\n	BILL_TYPE VARCHAR(20) DEFAULT '' NOT NULL,\r\n	KD VARCHAR(40) DEFAULT '' NOT NULL UNIQUE,\r\n	REMARK VARCHAR(100) NULL,\r\n	MODITIME TIMESTAMP NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE UNIQUE INDEX PK_WKQ_RULE ON WKQ_RULE(CORPID,BILLID,ORGAN,CODE);" +
                                "\r\nCREATE INDEX BILLID ON WKQ_RULE(BILLID);";
                    break;
                #endregion

                #region 会员消费积分标准表(VIP_INTEGRAL_SET)
                // Creates VIP_INTEGRAL_SET, keyed by (ORGAN, SORT).
                case "vip_integral_set":
                    // ORGAN is VARCHAR(4) and SORT VARCHAR(10), and the composite primary key
                    // allows one row per pair. STATE is VARCHAR(4) NOT NULL without a default.
                    // INTEGRAL_LINE and INTEGRAL default to 0 and keep two decimals. There is no
                    // CORPID column.
                    ls_return = "CREATE TABLE VIP_INTEGRAL_SET " +
                                "\r\n(" +
                                "\r\n	ORGAN   VARCHAR(4)  NOT NULL,\r\n	SORT    VARCHAR(10) NOT NULL,\r\n	INTEGRAL_LINE   NUMERIC(12,2)   DEFAULT  0  NULL,\r\n	INTEGRAL    NUMERIC(12,2)   DEFAULT  0  NULL,\r\n	NOTES   VARCHAR(40) NULL,\r\n	STATE   VARCHAR(4)  NOT NULL,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP,\r\n	CONSTRAINT PK_VIP_INTEGRAL_SET PRIMARY KEY  CLUSTERED ( ORGAN,SORT )" +
                                "\r\n);" +
                                "\r\nCREATE INDEX ORGAN ON VIP_INTEGRAL_SET(ORGAN);" +
                                "\r\nCREATE INDEX SORT ON VIP_INTEGRAL_SET(SORT);" +
                                "\r\nCREATE INDEX MODITIME ON VIP_INTEGRAL_SET(MODITIME);\r\n";
                    break;
                #endregion

                #region 会员资料(VIP_CUSTOMERS)
                // Creates vip_customers, keyed by a VARCHAR(20) ID.
                case "vip_customers":
                    // ID is the primary key. NAME, OPERATOR and MOBILE are NOT NULL without
                    // defaults, so each must be supplied. MOBILE is indexed but not unique, so two
                    // rows may share it. MARRIED defaults to 0 and remark to ''. The table name is
                    // lowercase in the script, which matters on servers where MySQL table names
                    // are case-sensitive, such as with lower_case_table_names set to 0.
                    ls_return = "CREATE TABLE vip_customers " +
                                "\r\n(" +
                                "\r\n	ID VARCHAR(20) NOT NULL PRIMARY KEY,\r\n	NAME    VARCHAR(40) NOT NULL,\r\n	ID_TYPE VARCHAR(10) NULL,\r\n	ID_CARD VARCHAR(30) NULL,\r\n	OPERATOR    VARCHAR(10) NOT NULL,\r\n	STATE   VARCHAR(4)  NULL,\r\n	SEX VARCHAR(2)  NULL,\r\n	BIRTHDAY    DATETIME    NULL,\r\n	MARRIED INT DEFAULT   0    NULL,\r\n	MOBILE  VARCHAR(30) NOT NULL,\r\n	HOMEPHONE   VARCHAR(20) NULL,\r\n	WORKPHONE   VARCHAR(20) NULL,\r\n	FAX VARCHAR(20) NULL,\r\n	EMAIL   VARCHAR(40) NULL,\r\n	PLATE_NO varchar(100) NULL,\r\n	POSTCODE    VARCHAR(6)  NULL,\r\n	PROVINCE    VARCHAR(10) NULL,\r\n	CITY    VARCHAR(10) NULL,\r\n	DISTRICT    VARCHAR(10) NULL,\r\n	ADDRESS VARCHAR(60) NULL,\r\n	JOB VARCHAR(10)  NULL,\r\n	INCOME  VARCHAR(4)  NULL,\r\n	MANAGER VARCHAR(10) NULL,\r\n	RECDATE DATETIME    NULL,\r\n	VIP_CARD    VARCHAR(20) NULL,\r\n	ENGLISH_NAME    VARCHAR(16) NULL,\r\n	EMPLOYER    VARCHAR(60) NULL,\r\n	OCCUPATION  VARCHAR(20) NULL,\r\n	AGENTS_NAME VARCHAR(16) NULL,\r\n	HOBBY   VARCHAR(60) NULL,\r\n	QUALIFICATION   VARCHAR(4)  NULL,\r\n	QQ  VARCHAR(20) NULL,\r\n	WechatNo VARCHAR(40) NULL,\r\n	OpenID varchar(40) NULL,\r\n	ORGAN   VARCHAR(10) NULL,\r\n	DEPART  VARCHAR(16) NULL,\r\n	remark VARCHAR(200) NOT NULL DEFAULT '',\r\n	moditime TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE INDEX NAME ON vip_customers(NAME);" +
                                "\r\nCREATE INDEX ID_CARD ON vip_customers(ID_CARD);" +
                                "\r\nCREATE INDEX MOBILE ON vip_customers(MOBILE);" +
                                "\r\nCREATE INDEX HOMEPHONE ON vip_customers(HOMEPHONE);" +
                                "\r\nCREATE INDEX WORKPHONE ON vip_customers(WORKPHONE);" +
                                "\r\nCREATE INDEX QQ ON vip_customers(QQ);" +
                                "\r\nCREATE INDEX WechatNO on vip_customers(WechatNO);";
                    break;
                #endregion

                #region 会员卡(VIP_CARDS)
                // Creates vip_cards, where CARD_ID and CARD_FACE are each unique.
                case "vip_cards":
                    // CARD_ID and CARD_FACE each have their own UNIQUE constraint, so each value
                    // can be stored once. BOOK_ID and customer_id are indexed but not unique, so
                    // one BOOK_ID or customer_id may hold several cards. ND is the AUTO_INCREMENT
                    // primary key and is declared last. INTEGRAL_STATE defaults to 'Y' and
                    // CARD_MONEY to 0. The CUSTOMER_ID index names the table VIP_CARDS in
                    // uppercase, which resolves only where table names compare case-insensitively.
                    ls_return = "CREATE TABLE vip_cards" +
                                "\r\n(" +
                                "\r\n	BOOK_ID VARCHAR(32) NOT NULL,				" +
                                "\r\n	CARD_ID VARCHAR(30) NOT NULL UNIQUE,					" +
                                "\r\n	CARD_FACE VARCHAR(30) NOT NULL UNIQUE,					" +
                                "\r\n	customer_id VARCHAR(20) NOT NULL,		" +
                                "\r\n	card_type VARCHAR(10) NOT NULL,	" +
                                "\r\n	AGENT_TYPE VARCHAR(20) NOT NULL,						" +
                                "\r\n	vip_type VARCHAR(2) NULL,		" +
                                "\r\n	PASSWORD VARCHAR(32) NULL,\r\n	STARTDATE DATETIME NULL,	" +
                                "\r\n	ENDDATE DATETIME NULL,	" +
                                "\r\n	STOPDATE DATETIME NULL,\r\n	OPERATOR VARCHAR(10) NULL,	" +
                                "\r\n	STATE VARCHAR(10) NOT NULL DEFAULT '正常',\r\n	RECDATE DATETIME NULL,\r\n	INTEGRAL_STATE VARCHAR(1) NOT NULL DEFAULT 'Y',	" +
                                "\r\n	INTEGRAL DECIMAL(12,2) NULL,\r\n	INTEGRAL_ALL DECIMAL(12, 2) NULL,\r\n	CARD_MONEY DECIMAL(12,2) DEFAULT 0 NOT NULL,\r\n	ORGAN VARCHAR(20) NOT NULL,\r\n	REMARK VARCHAR(50) NULL,\r\n	VALITIME TIMESTAMP NULL,\r\n	LRC varchar(10) null,\r\n	AUTHCODE VARCHAR(20) NULL,\r\n	MANAGER VARCHAR(30) NULL,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP,\r\n	ND INT NOT NULL AUTO_INCREMENT PRIMARY KEY" +
                                "\r\n);" +
                                "\r\nCREATE INDEX BOOK_ID ON vip_cards(book_id);\r\nCREATE INDEX CUSTOMER_ID ON VIP_CARDS(customer_id);\r\nCREATE INDEX MODITIME ON vip_cards(moditime);\r\n";
                    break;
                #endregion

                #region 门店储值卡货卷账户(VIP_BAGS)
                // Creates vip_bags, with rows per book_id and NATURE.
                case "vip_bags":
                    // (book_id, NATURE, ACCEPTID) is unique, and ACCEPTID defaults to '', so a
                    // book_id holds one row per NATURE when ACCEPTID is omitted. UNIT is
                    // VARCHAR(4) with default '', and CARD_MONEY defaults to 0. The BOOK_ID index
                    // refers to the table as VIP_BAGS, which resolves only where table names
                    // compare case-insensitively.
                    ls_return = "CREATE TABLE vip_bags" +
                                "\r\n(" +
                                "\r\n	book_id VARCHAR(32) NOT NULL, " +
                                "\r\n	NATURE VARCHAR(10) NOT NULL,\r\n	NATURE_NAME VARCHAR(20) NOT NULL,\r\n	UNIT VARCHAR(4) DEFAULT '' NOT NULL,\r\n	state VARCHAR(10) NOT NULL DEFAULT '正常',\r\n	CARD_MONEY NUMERIC(12,2) NOT NULL DEFAULT 0,\r\n	ACCEPTID VARCHAR(30) NOT NULL DEFAULT '',\r\n	STARTDATE DATETIME NULL,\r\n	LOSEDATE DATETIME NULL,\r\n	ORGAN VARCHAR(16) NULL,\r\n	CRYPT VARCHAR(255) NULL,\r\n	remark VARCHAR(80) NULL,\r\n	nd INT NOT NULL AUTO_INCREMENT PRIMARY KEY,\r\n	moditime TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE UNIQUE INDEX UQ_vip_bags ON vip_bags(book_id,NATURE,ACCEPTID);\r\nCREATE INDEX BOOK_ID ON VIP_BAGS(BOOK_ID)";
                    break;
                #endregion

                #region 储值卡货卷账户备份(VIP_BAGS_HIS)
                // Creates vip_bags_his, the vip_bags layout plus ID, CARD_ID and CARD_FACE.
                case "vip_bags_his":
                    // ID is INT NOT NULL without a default and is part of the unique key (ID,
                    // book_id, NATURE, ACCEPTID), so the same book_id, NATURE and ACCEPTID
                    // combination may be stored once per ID. CARD_ID and CARD_FACE are NOT NULL
                    // and indexed here, but not unique. nd is its own AUTO_INCREMENT primary key.
                    ls_return = "CREATE TABLE vip_bags_his" +
                                "\r\n(" +
                                "\r\n	ID int NOT NULL,\r\n	BOOK_ID VARCHAR(32) NOT NULL," +
                                "\r\n	CARD_ID VARCHAR(30) NOT NULL," +
                                "\r\n	CARD_FACE VARCHAR(30) NOT NULL,\r\n	NATURE VARCHAR(10) NOT NULL,\r\n	NATURE_NAME VARCHAR(20) NOT NULL,\r\n	UNIT VARCHAR(4) DEFAULT '' NOT NULL,\r\n	state VARCHAR(10) NOT NULL DEFAULT '正常',\r\n	CARD_MONEY NUMERIC(12,2) NOT NULL DEFAULT 0,\r\n	ACCEPTID VARCHAR(30) NOT NULL DEFAULT '',\r\n	STARTDATE DATETIME NULL,\r\n	LOSEDATE DATETIME NULL,\r\n	ORGAN VARCHAR(16) NULL,\r\n	CRYPT VARCHAR(255) NULL,\r\n	remark VARCHAR(80) NULL,\r\n	nd INT NOT NULL AUTO_INCREMENT PRIMARY KEY,\r\n	moditime TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE UNIQUE INDEX UQ_vip_bags_his ON vip_bags_his(ID,book_id,NATURE,ACCEPTID);\r\nCREATE INDEX ID ON vip_bags_his(ID);\r\nCREATE INDEX BOOK_ID ON vip_bags_his(BOOK_ID);\r\nCREATE INDEX CARD_ID ON VIP_BAGS_HIS(CARD_ID);\r\nCREATE INDEX CARD_FACE ON VIP_BAGS_HIS(CARD_FACE);\r\n";
                    break;
                #endregion

                #region 卡激活原始数据(VIP_ACTIVE)
                // Creates VIP_ACTIVE, rows of BOOK_ID, CARD_ID and CARD_FACE with an ACTIVE_DATE.
                case "vip_active":
                    // No uniqueness rule covers the card columns, so the same card may appear in
                    // several rows; ND alone is the key. STATU defaults to 0 and is indexed, so
                    // rows can be selected by STATU. ACTIVE_DATE keeps milliseconds. There is no
                    // MODITIME column.
                    ls_return =
      "CREATE TABLE VIP_ACTIVE" +
      "\r\n(" +
      "\r\n	BOOK_ID VARCHAR(32) NOT NULL,\r\n	CARD_ID VARCHAR(32) NOT NULL,\r\n	CARD_FACE VARCHAR(32) NOT NULL,\r\n	ACTIVE_DATE DATETIME(3) NULL,\r\n	POSID VARCHAR(30) NULL,\r\n	RECEID VARCHAR(30) NULL,\r\n	STATU INT DEFAULT 0 NOT NULL,\r\n	ND INT NOT NULL AUTO_INCREMENT PRIMARY KEY" +
                                "\r\n);" +
                                "\r\nCREATE INDEX BOOK_ID ON VIP_ACTIVE(BOOK_ID);\r\nCREATE INDEX CARD_ID ON VIP_ACTIVE(CARD_ID);\r\nCREATE INDEX CARD_FACE ON VIP_ACTIVE(CARD_FACE);\r\nCREATE INDEX POSID ON VIP_ACTIVE(POSID);\r\nCREATE INDEX STATU ON VIP_ACTIVE(STATU);";
                    break;
                #endregion

                #region  系统锁(SYS_LOCK)
                // Creates SYS_LOCK, with a single nullable DATETIME column.
                case "sys_lock":
                    // The table has no key and no index, so it accepts any number of rows,
                    // including duplicates and NULL RECDATE values.
                    ls_return =
      "CREATE TABLE SYS_LOCK(RECDATE DATETIME NULL);";
                    break;
                #endregion

                #region 会员储值卡/优惠券发卡表(VIP_ORDERS)
                // Creates VIP_ORDERS, which is unique on BILLID.
                case "vip_orders":
                    // BILLID is VARCHAR(30) NOT NULL UNIQUE without a default, so every row needs
                    // its own BILLID. PAYTYPE, CARD_ID and CARD_FACE are also NOT NULL without
                    // defaults. PARM and MONEY_INFO are TEXT and PRORESULT is LONGTEXT. STATE
                    // defaults to 1; STATUS and ISUPLOAD default to 0. REFUND_SN defaults to ''
                    // and is indexed but not unique. BUSDATE is a TIMESTAMP set at insert and,
                    // lacking ON UPDATE, is not changed afterwards.
                    ls_return =
      "create table VIP_ORDERS" +
      "\r\n(" +
      "\r\n	ND INT NOT NULL AUTO_INCREMENT PRIMARY KEY,\r\n    PAYTYPE VARCHAR(20) NOT NULL,\r\n\tBUSDATE TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP,\r\n	BILLID VARCHAR(30) NOT NULL UNIQUE,\r\n	ORGAN VARCHAR(20) DEFAULT '' NOT NULL,\r\n	DEPART VARCHAR(20) DEFAULT '' NOT NULL,\r\n	POSID VARCHAR(20) NULL,\r\n	RECEID VARCHAR(20) NULL,\r\n	RECEIPT VARCHAR(20) NULL,\r\n	DEBITTYPE VARCHAR(20) NULL,\r\n	PAYMENT VARCHAR(20) NULL,\r\n	CARD_ID VARCHAR(32) NOT NULL,\r\n	CARD_FACE VARCHAR(32) NOT NULL,\r\n	PARM TEXT NULL,\r\n	SUM_PAY NUMERIC(12,2) DEFAULT 0 NOT NULL,\r\n	STATE INT DEFAULT 1 NOT NULL,\r\n	RESUME VARCHAR(20) NULL,\r\n	STATUS INT DEFAULT 0 NOT NULL,	\r\n	ISUPLOAD INT DEFAULT 0 NOT NULL,\r\n	PROCTIME DATETIME NULL,\r\n	PRORESULT LONGTEXT NULL,\r\n	REFUND_SN VARCHAR(50) NOT NULL DEFAULT '',\r\n	MONEY_INFO TEXT NULL,\r\n	REMARK VARCHAR(50) NULL,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE INDEX BUSDATE ON VIP_ORDERS(BUSDATE);" +
                                "\r\nCREATE INDEX DEPART ON VIP_ORDERS(DEPART);\r\nCREATE INDEX RECEIPT ON VIP_ORDERS(RECEIPT);\r\nCREATE INDEX PROCTIME ON VIP_ORDERS(PROCTIME);\r\nCREATE INDEX REFUND_SN ON VIP_ORDERS(REFUND_SN);\r\nCREATE INDEX MODITIME ON VIP_ORDERS(MODITIME);";
                    break;
                #endregion

                #region 超市供货主表(SUPPLY_FATH)
                // Creates SUPPLY_FATH, keyed by a VARCHAR(16) ID.
                case "supply_fath":
                    // ID is the primary key. BUSDATE, OPERATOR and BILL_TYPE are NOT NULL without
                    // defaults. MONEY_TYPE defaults to '00', and MONEY and MONEY_PRE default to 0.
                    // ORDERID is indexed but not unique. REMARK holds up to 240 characters.
                    ls_return = "CREATE TABLE SUPPLY_FATH" +
                                "\r\n(" +
                                "\r\n	ID  VARCHAR(16) NOT NULL PRIMARY KEY,\r\n	BUSDATE DATETIME    NOT NULL,\r\n	ORGAN   VARCHAR(10) NULL,\r\n	CLIENT VARCHAR(40) NULL,\r\n	MONEY_TYPE VARCHAR(10) DEFAULT '00' NOT NULL,\r\n	MONEY   NUMERIC(12,2)  DEFAULT 0 NOT  NULL,\r\n	MONEY_PRE NUMERIC(12,2) DEFAULT 0 NOT NULL,\r\n	PAYMENT VARCHAR(20) NULL,\r\n	OPERATOR    VARCHAR(20) NOT NULL,\r\n	VERIFIER    VARCHAR(20) NULL,\r\n	TREASURER VARCHAR(20) NULL,\r\n	RECDATE DATETIME NULL,\r\n	VER_DATE    DATETIME    NULL,\r\n	TRE_DATE DATETIME NULL,\r\n	ORGAN_CODE VARCHAR(20) NULL,\r\n	REMARK  VARCHAR(240)   NULL,\r\n	ORDERID VARCHAR(30) NULL,\r\n	BILL_TYPE VARCHAR(20) NOT NULL,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE INDEX BUSDATE ON SUPPLY_FATH(BUSDATE);" +
                                "\r\nCREATE INDEX ORGAN ON SUPPLY_FATH(ORGAN);" +
                                "\r\nCREATE INDEX ORGAN_CODE ON SUPPLY_FATH(ORGAN_CODE);" +
                                "\r\nCREATE INDEX RECDATE ON SUPPLY_FATH(RECDATE);" +
                                "\r\nCREATE INDEX BILL_TYPE ON SUPPLY_FATH(BILL_TYPE);\r\nCREATE INDEX ORDERID ON SUPPLY_FATH(ORDERID);";
                    break;
                #endregion

                #region 超市供货辅助表(SUPPLY_CHI)
                // Creates SUPPLY_CHI, detail rows that are unique per (ID, CARD_ID, ACCEPTID).
                case "supply_chi":
                    // ACCEPTID defaults to '', so rows for one card under one ID without an
                    // ACCEPTID share a key slot. KD is VARCHAR(36), UNIQUE with default ''. TICK
                    // is INT NOT NULL with no default, so every insert must supply it. CARD_FACE
                    // is VARCHAR(20) here, so a CARD_FACE longer than 20 characters does not fit,
                    // whereas other tables allow 30 or 32.
                    ls_return = "CREATE TABLE SUPPLY_CHI" +
                                "\r\n(" +
                                "\r\n	ID  VARCHAR(16) NOT NULL,\r\n	BOOK_ID VARCHAR(32) NOT NULL DEFAULT '',\r\n	CARD_ID  VARCHAR(32) NOT NULL,\r\n	CARD_FACE   VARCHAR(20) NOT NULL,\r\n	ACCEPTID VARCHAR(30) NOT NULL DEFAULT '',\r\n	AMOUNT NUMERIC(12,4) DEFAULT 0 NOT NULL,\r\n	MONEY   NUMERIC(12,2)   NULL,\r\n	MONEY_PRE  NUMERIC(12,2)   NULL,\r\n	MONEY_OLD NUMERIC(12,2) NULL,\r\n	MONEY_PREOLD NUMERIC(12,2) NULL,\r\n	REGULAR VARCHAR(20) NULL,\r\n	NATURE VARCHAR(30) NULL,\r\n	INTEGRAL_BL NUMERIC(12,2) DEFAULT 0 NOT NULL,\r\n	INTEGRAL NUMERIC(12,2) DEFAULT 0 NOT NULL,\r\n	INTEGRAL_ALL NUMERIC(12,2) DEFAULT 0 NOT NULL,\r\n	TICK_PRE NUMERIC(12,2) default 0 not null,\r\n	STARTDATE DATETIME NULL,\r\n	ENDDATE DATETIME NULL,\r\n	NAME VARCHAR(30) NULL,\r\n	ID_CARD VARCHAR(30) NULL,\r\n	ADDRESS VARCHAR(50) NULL,\r\n	TYPE VARCHAR(30) NULL,\r\n	REMARK VARCHAR(240) NULL,\r\n	KD VARCHAR(36) NOT NULL DEFAULT '' UNIQUE,\r\n	TICK INT NOT NULL,\r\n	ND INT NOT NULL AUTO_INCREMENT PRIMARY KEY,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE UNIQUE INDEX PK_SUPPLY_CHI ON SUPPLY_CHI( ID,CARD_ID,ACCEPTID);" +
                                "\r\nCREATE INDEX ID ON SUPPLY_CHI(ID);\r\nCREATE INDEX CARD_ID ON SUPPLY_CHI(CARD_ID);\r\nCREATE INDEX CARD_FACE ON SUPPLY_CHI(CARD_FACE);";
                    break;
                #endregion

                #region 网上订单头表(WebOrder_Fath)
                // Creates WebOrder_Fath, with an AUTO_INCREMENT ID and a separate webid column.
                case "weborder_fath":
                    // webid is INT NOT NULL with default 0 and only a non-unique index, so several
                    // rows may share a webid, including 0 for rows that omit it. The status
                    // columns are INT and default to 0. The -- notes are SQL line comments, each
                    // ending at its \r\n. jsstr is TEXT. The indexes name the table weborder_fath,
                    // which resolves to WebOrder_Fath only where table names compare
                    // case-insensitively.
                    ls_return = "create table WebOrder_Fath" +
                                "\r\n(" +
                                "\r\n	ID INT AUTO_INCREMENT PRIMARY KEY ,\r\n	webid int not null default 0,		-- 单号\r\n	orderid varchar(30) null,				-- 订单号\r\n	busdate datetime null,					-- 预约送货日期\r\n	order_status int default 0,				-- 订单状态(接单,废单,送货,完成)\r\n	shipping_status int default 0,			-- 发货状态\r\n	pay_status	int default 0,				-- 是否支付\r\n	payment varchar(20) null,				-- 支付方式\r\n	sendmode int default 0,					-- 配送方式\r\n	sendtitle varchar(50) null,				-- 配送方式说明\r\n	userid varchar(30) null,				-- 会员ID\r\n	client varchar(30) null,				-- 收件人名称\r\n	tel varchar(30) null,					-- 电话\r\n	mobile varchar(30) null,				-- 手机\r\n	address varchar(200) null,				-- 地址\r\n	sendtime datetime null,					-- 送货时间\r\n	sendnote varchar(100) null,				-- 送货备注(如下午6点后送货)\r\n	freight numeric(12,2) default 0 null,	-- 送货费\r\n	posid varchar(20) null,\r\n	receid varchar(20) null,\r\n	operator varchar(20) null,\r\n	verifier varchar(20) null,\r\n	treasurer varchar(20) null,\r\n	manager varchar(30) null,\r\n	sender varchar(20) null,				-- 送货人\r\n	sendmobile varchar(20) null,				-- 送货人联系方式\r\n	arrdate datetime null,					-- 预计到达时间\r\n	recdate datetime null,					-- 下单日期\r\n	ver_date datetime null,					-- 到货时间\r\n	tre_date datetime null,					-- \r\n	jsstr text null,				-- js字符串\r\n	remark varchar(100) null,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\ncreate index webid on weborder_fath(webid);" +
                                "\r\ncreate index orderid on weborder_fath(orderid);" +
                                "\r\ncreate index busdate on weborder_fath(busdate);" +
                                "\r\ncreate index moditime on weborder_fath(moditime);";
                    break;
                #endregion

                #region 网上订单辅表(WebOrder_CHI)
                // Creates WebOrder_CHI, item rows that carry an ID but have no key of their own.
                case "weborder_chi":
                    // There is no primary key or unique index, so duplicate rows are accepted. ID
                    // is NOT NULL and indexed. AGIO is numeric(5,2), up to 999.99. SELLTYPE is
                    // smallint here, while SALESITEMS uses INT.
                    ls_return = "create table WebOrder_CHI" +
                                "\r\n(" +
                                "\r\n	ID int NOT NULL,\r\n	SELLDATE datetime(3) NULL,\r\n	CODE char(16) NULL,\r\n	NAME VARCHAR(50) NULL,\r\n	AMOUNT numeric(12,4) NULL,\r\n	SUM_SELL numeric(10,2) NULL,\r\n	SUM_PRICE numeric(10,2) null,\r\n	DEPART char(10) NULL,\r\n	DISCOUNT numeric(10,2) NULL,\r\n	PRICE numeric(10,2) NULL,\r\n	AGIO numeric(5,2) NULL,\r\n	ZG_AGIO numeric(8,2) NULL,\r\n	SELLTYPE smallint NULL,\r\n	SPECFLAG char(4) NULL,\r\n	BARCODE varchar(40) NULL,\r\n	UNCODE VARCHAR(30) NULL,\r\n	SELLER varchar(10) NULL,\r\n	PAY_INFO varchar(100) NULL\r\n );\r\n CREATE INDEX WebOrder_CHI_ID ON WebOrder_CHI(ID);\r\n CREATE INDEX WebOrder_CHI_CODE ON WebOrder_CHI(CODE);\r\n CREATE INDEX WebOrder_CHI_BARCODE ON WebOrder_CHI(BARCODE);";
                    break;
                #endregion

                #region 网上订单转入后台状态
                // Creates WebOrder_Proclog, with one STATUS row per ID.
                case "weborder_proclog":
                    // ID is the primary key, so each ID has one row and a change of STATUS means
                    // updating that row. RECDATE then refreshes because of ON UPDATE
                    // CURRENT_TIMESTAMP. STATUS defaults to 0.
                    ls_return = "create table WebOrder_Proclog" +
                                "\r\n(" +
                                "\r\n	ID int NOT NULL PRIMARY KEY,\r\n	STATUS INT NOT NULL DEFAULT 0,\r\n	RECDATE TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP\r\n);";
                    break;
                #endregion

                #region 系统设置表(SYSTEM_CONFIG)
                // Creates SYSTEM_CONFIG, which is unique per (CORPID, CODE).
                case "system_config":
                    // Only CORPID, CODE and STATE are NOT NULL, with STATE defaulting to '正常'; the
                    // other columns are nullable. There is no MODITIME column. The tabs after the
                    // table name are only whitespace.
                    ls_return = "CREATE TABLE SYSTEM_CONFIG		" +
                                "\r\n(" +
                                "\r\n	ND INT AUTO_INCREMENT PRIMARY KEY,\r\n	CORPID VARCHAR(16) NOT NULL,\r\n	CODE    VARCHAR(20) NOT NULL,\r\n	STATUS  INT NULL,\r\n	MESSAGE VARCHAR(100) NULL,\r\n	AUTOMATISM_LEN  INT NULL,\r\n	TABLE_NAME  VARCHAR(30) NULL,\r\n	TABLE_COLUMN    VARCHAR(30) NULL,\r\n	TITLE   VARCHAR(20) NULL,\r\n	STATE VARCHAR(10) NOT NULL DEFAULT '正常',\r\n	TYPE    VARCHAR(10) NULL" +
                                "\r\n);" +
                                "\r\nCREATE UNIQUE INDEX PK_SYSTEM_CONFIG ON SYSTEM_CONFIG(CORPID,CODE);";
                    break;
                #endregion

                #region 系统同步设置表(SYS_BACKUP)
                // Creates SYS_BACKUP, which holds path and connection settings per WORKSTATION.
                case "sys_backup":
                    // CORPID, ORGAN, WORKSTATION, PATH, DBMS and SERVERNAME are NOT NULL without
                    // defaults. APPNAME has a fixed default and is indexed. BUSDATE is set at
                    // insert only. MODITIME defaults to CURRENT_TIMESTAMP but has no ON UPDATE
                    // clause, so it keeps the insert time. ConnectionString has no NULL clause and
                    // therefore accepts NULL.
                    ls_return = "CREATE TABLE SYS_BACKUP		" +
                                "\r\n(" +
                                "\r\n	ND INT AUTO_INCREMENT PRIMARY KEY,\r\n	BUSDATE timestamp NULL DEFAULT CURRENT_TIMESTAMP,\r\n	CORPID VARCHAR(16) NOT NULL,\r\n	ORGAN VARCHAR(10) NOT NULL,\r\n	APPNAME VARCHAR(30) NOT NULL DEFAULT 'Tiger',\r\n	WORKSTATION VARCHAR(50) NOT NULL,\r\n	PATH VARCHAR(200) NOT NULL,\r\n	DBMS VARCHAR(10) NOT NULL,\r\n	SERVERNAME VARCHAR(30) NOT NULL,\r\n	LogID varchar(30) null,\r\n	LogPass varchar(50) null,\r\n	ConnectionString varchar(200),\r\n	REMARK VARCHAR(200) NULL,\r\n	MODITIME timestamp not null default CURRENT_TIMESTAMP not null" +
                                "\r\n);" +
                                "\r\nCREATE INDEX BUSDATE ON SYS_BACKUP(BUSDATE);" +
                                "\r\nCREATE INDEX CORPID ON SYS_BACKUP(CORPID);" +
                                "\r\nCREATE INDEX ORGAN ON SYS_BACKUP(ORGAN);\r\nCREATE INDEX APPNAME ON SYS_BACKUP(APPNAME);\r\nCREATE INDEX MODITIME ON SYS_BACKUP(MODITIME);";
                    break;
                #endregion

                #region 系统同步设置表(SYS_TOKEN)
                // Creates SYS_TOKEN, which is unique per (CORPID, ORGAN, TYPE).
                case "sys_token":
                    // Each company and ORGAN can hold one row per TYPE; a second insert for the
                    // same triple fails. PartnerID, SecretKey and LRC are NOT NULL with default
                    // '', while the other ID and login columns default to NULL. PRIVATE_KEY and
                    // PUBLIC_KEY are TEXT and Parm is LONGTEXT. STATE defaults to '正常'.
                    ls_return = "CREATE TABLE SYS_TOKEN		" +
                                "\r\n(" +
                                "\r\n	ND INT AUTO_INCREMENT PRIMARY KEY,\r\n	CORPID VARCHAR(16) NOT NULL,\r\n	ORGAN VARCHAR(10) NOT NULL,\r\n	TYPE VARCHAR(30) NOT NULL,\r\n	PartnerID VARCHAR(50) NOT NULL DEFAULT '',\r\n	SecretKey VARCHAR(50) NOT NULL DEFAULT '',\r\n	AppID VARCHAR(50) NULL DEFAULT NULL,\r\n	AgentID VARCHAR(50) NULL DEFAULT NULL,\r\n	OpenID VARCHAR(50) NULL DEFAULT NULL,\r\n	LogID VARCHAR(50) NULL DEFAULT NULL,\r\n	LogPass VARCHAR(50) NULL DEFAULT NULL,\r\n	PRIVATE_KEY TEXT NULL,\r\n	PUBLIC_KEY TEXT NULL,\r\n	Parm LONGTEXT NULL,\r\n	STATE VARCHAR(10) NOT NULL DEFAULT '正常',\r\n	LRC VARCHAR(50) NOT NULL DEFAULT '',\r\n	REMARK VARCHAR(200) NULL DEFAULT NULL,\r\n	MODITIME TIMESTAMP NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE UNIQUE INDEX PK_SYS_TOKEN ON SYS_TOKEN(CORPID,ORGAN,TYPE);\r\nCREATE INDEX CORPID ON SYS_TOKEN(CORPID);\r\nCREATE INDEX ORGAN ON SYS_TOKEN(ORGAN);\r\nCREATE INDEX TYPE ON SYS_TOKEN(TYPE);";
                    break;
                #endregion
                #region 系统同步设置表(SYS_LOGS)
                // Creates SYS_LOGS, which is unique on ID and also on (CORPID, ORGAN, POSID).
                case "sys_logs":
                    // Two rules hold. ID is NOT NULL UNIQUE without a default, and (CORPID, ORGAN,
                    // POSID) is unique, so each POSID keeps one row per CORPID and ORGAN, and a
                    // second row for the same POSID is rejected even with a new ID. CORPID, ORGAN,
                    // POSID and OS default to ''. MODITIME keeps the insert time because it has no
                    // ON UPDATE clause.
                    ls_return = "CREATE TABLE SYS_LOGS		" +
                                "\r\n(" +
                                "\r\n	ND INT AUTO_INCREMENT PRIMARY KEY,\r\n	CORPID VARCHAR(30) NOT NULL DEFAULT '',\r\n	ORGAN VARCHAR(30) NOT NULL DEFAULT '',\r\n	POSID VARCHAR(30) NOT NULL DEFAULT '',\r\n	OS VARCHAR(250) NOT NULL DEFAULT '',\r\n	ID VARCHAR(40) NOT NULL UNIQUE,\r\n	RESULT TEXT NULL,\r\n	MODITIME timestamp not null default CURRENT_TIMESTAMP not null" +
                                "\r\n);" +
                                "\r\nCREATE INDEX CORPID ON SYS_LOGS(CORPID);\r\nCREATE INDEX ORGAN ON SYS_LOGS(ORGAN);\r\nCREATE INDEX POSID ON SYS_LOGS(POSID);\r\nCREATE UNIQUE INDEX PK_SYS_LOGS ON SYS_LOGS(CORPID,ORGAN,POSID);\r\n";
                    break;
                #endregion

                #region 销售排名统计表(XXYWL)
                // Creates XXYWL, rows of TYPE, TBNAME, DEPART, CODE and AMOUNT.
                case "xxywl":
                    // BUSDATE is a TIMESTAMP with DEFAULT and ON UPDATE CURRENT_TIMESTAMP, so it
                    // changes whenever its row is updated. TYPE and TBNAME are NOT NULL without
                    // defaults. AMOUNT defaults to 0 and keeps four decimals. ND is the
                    // AUTO_INCREMENT key, and no unique rule covers the other columns.
                    ls_return =
      "create table XXYWL (" +
      "\r\n    BUSDATE TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP,\r\n    TYPE varchar(20) not null,\r\n    TBNAME  varchar(50) not null,\r\n    DEPART  varchar(20) null,\r\n    CODE    varchar(20) null,\r\n    AMOUNT  numeric(12, 4)  DEFAULT  0  null,\r\n    ND INT AUTO_INCREMENT PRIMARY KEY" +
                                "\r\n);" +
                                "\r\nCREATE INDEX BUSDATE ON XXYWL(BUSDATE);" +
                                "\r\nCREATE INDEX TYPE ON XXYWL(TYPE);" +
                                "\r\nCREATE INDEX TBNAME ON XXYWL(TBNAME);\r\nCREATE INDEX DEPART ON XXYWL(DEPART);" +
                                "\r\nCREATE INDEX CODE ON XXYWL(CODE);";
                    break;
                #endregion
                #region 操作流水记录(OPERATOR_LOG)
                // Creates OPERATOR_LOG, rows with millisecond timestamps and no secondary indexes.
                case "operator_log":
                    // OPRTIME and MODITIME are TIMESTAMP(3). OPRTIME is fixed at insert, while
                    // MODITIME also refreshes on update, both with milliseconds. POSID is NOT NULL
                    // without a default. ID and LINE_NO default to 0. OPRINFO holds up to 2000
                    // characters. The script creates no indexes, so only ND is indexed.
                    ls_return =
      "create table OPERATOR_LOG " +
      "\r\n(" +
      "\r\n	ND INT AUTO_INCREMENT PRIMARY KEY,\r\n	CORPID VARCHAR(30) NULL,\r\n	ID INT NOT NULL DEFAULT 0,\r\n	LINE_NO INT NOT NULL DEFAULT 0,\r\n	OPRTIME TIMESTAMP(3) NOT NULL DEFAULT CURRENT_TIMESTAMP(3),\r\n	POSID VARCHAR(30) NOT NULL,\r\n	OPRCODE varchar(20) null,\r\n	OPRNAME varchar(30) null,\r\n	TXTINFO VARCHAR(30) NULL,\r\n	CMD VARCHAR(30) NULL,\r\n	CMDNAME VARCHAR(200) NULL,\r\n	OPRINFO varchar(2000)    null,\r\n	MODITIME TIMESTAMP(3) NOT NULL DEFAULT CURRENT_TIMESTAMP(3) ON UPDATE CURRENT_TIMESTAMP(3)" +
                                "\r\n);";
                    break;
                #endregion

                #region 会员核兑表(VIP_HMCX)
                // Creates VIP_HMCX, rows per CODE and card with a date and time window.
                case "vip_hmcx":
                    // KD is VARCHAR(50), UNIQUE with default '', so at most one row may omit it.
                    // CARD_ID, CARD_FACE, VIP_TYPE and DEPART are NOT NULL and default to ''.
                    // STARTTIME and ENDTIME are VARCHAR(5), which fits 'HH:MM'. BUSDATE is set at
                    // insert without ON UPDATE, while MODITIME refreshes on update. STATU defaults
                    // to 0. Thirteen single-column indexes follow the table.
                    ls_return = "CREATE TABLE VIP_HMCX" +
                                "\r\n(" +
                                "\r\n	ND  INT AUTO_INCREMENT PRIMARY KEY,\r\n	BUSDATE TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP,\r\n	CORPID VARCHAR(30) NOT NULL,\r\n	BILLID  VARCHAR(20) NOT NULL,\r\n	VIP_TYPE    VARCHAR(30)  DEFAULT  '' NOT NULL,\r\n	DEPART  VARCHAR(20) DEFAULT  ''  NOT NULL,\r\n	CODE    VARCHAR(16) NOT NULL,\r\n	SPEC_PRICE  NUMERIC(12, 2)  DEFAULT  0  NULL,\r\n	AGIO    INT DEFAULT 0 NULL,\r\n	STARTDATE   DATETIME NULL,\r\n	STARTTIME   VARCHAR(5)  NULL,\r\n	ENDDATE DATETIME NULL,\r\n	ENDTIME VARCHAR(5)  NULL,\r\n	MINAMOU_BUY NUMERIC(12, 4)  DEFAULT  0  NULL,\r\n	MAXAMOU_BUY NUMERIC(12, 4)  DEFAULT  0  NULL,\r\n	CARD_ID VARCHAR(30) DEFAULT '' NOT NULL,\r\n	CARD_FACE VARCHAR(30) DEFAULT '' NOT NULL,\r\n	AMOUNT  NUMERIC(12, 4)  DEFAULT  0  NULL,\r\n	SUM_SELL NUMERIC(12,2) DEFAULT 0 NOT NULL,\r\n	TYPE VARCHAR(20) DEFAULT '' NOT NULL,\r\n	BILL_TYPE VARCHAR(20) DEFAULT '' NOT NULL,\r\n	KD VARCHAR(50) DEFAULT '' NOT NULL UNIQUE,\r\n	REMARK VARCHAR(30) NULL,\r\n	STATU INT DEFAULT 0 NOT NULL,\r\n	MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP" +
                                "\r\n);" +
                                "\r\nCREATE INDEX BUSDATE ON VIP_HMCX(BUSDATE);" +
                                "\r\nCREATE INDEX CORPID ON VIP_HMCX(CORPID);" +
                                "\r\nCREATE INDEX BILLID ON VIP_HMCX(BILLID);" +
                                "\r\nCREATE INDEX VIP_TYPE ON VIP_HMCX(VIP_TYPE);" +
                                "\r\nCREATE INDEX DEPART ON VIP_HMCX(DEPART);" +
                                "\r\nCREATE INDEX CODE ON VIP_HMCX(CODE);" +
                                "\r\nCREATE INDEX STARTDATE ON VIP_HMCX(STARTDATE);" +
                                "\r\nCREATE INDEX ENDDATE ON VIP_HMCX(ENDDATE);" +
                                "\r\nCREATE INDEX CARD_ID ON VIP_HMCX(CARD_ID);" +
                                "\r\nCREATE INDEX CARD_FACE ON VIP_HMCX(CARD_FACE);" +
                                "\r\nCREATE INDEX TYPE ON VIP_HMCX(TYPE);" +
                                "\r\nCREATE INDEX BILL_TYPE ON VIP_HMCX(BILL_TYPE);" +
                                "\r\nCREATE INDEX MODITIME ON VIP_HMCX(MODITIME);";
                    break;
                #endregion

            }
            // Returns the script built by the matched case, or the empty string set at the start
            // when no case matched. Nothing is executed here; the caller receives only the
            // statement text.
            return ls_return;
        }
        #endregion
    }
}
