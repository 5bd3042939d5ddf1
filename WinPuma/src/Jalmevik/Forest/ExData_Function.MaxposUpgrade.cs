/*
 * Upgrades the schema of the current MySQL-family database in place. A single static method takes
 * a connection and runs a long fixed sequence of checks against information_schema.columns or the
 * InnoDB index catalogs, each followed by an ALTER TABLE, CREATE INDEX, UPDATE or DELETE. Most
 * steps act only when the looked-up column, width, data type, nullability or index is not yet in
 * the wanted state, so a database a previous run already brought forward has those steps skipped.
 * Live tables and their _bak twins are usually handled as adjacent pairs with the same change.
 * Order matters: many ADD COLUMN statements use AFTER with a column that an earlier step in the
 * same run may have just created.
 */
namespace Jalmevik.Forest
{
    using System;
    using Jalmevik.Data;

    public partial class ExData_Function
    {
        /// <summary>
        /// Everything goes through four calls on the passed connection: Exists and GetInt64 or
        /// GetString for the lookups, and Execute for the changes. Nothing is returned. No
        /// transaction is opened, and MySQL commits each DDL statement on its own. Any exception
        /// from an Execute outside the few try blocks leaves the method, and the steps already run
        /// stay applied. Rerunning the method then redoes only the steps whose target state is
        /// still absent. Every lookup filters on table_schema=database(), so only the connection's
        /// current schema is examined and changed.
        /// </summary>
        public static void ue_maxpos_database_upgrade(SQLDbConnection data)
        {
            // Reused for every lookup and every change. Each block assigns a fresh statement
            // before its call, so no text carries from one step to the next.
            string ls_sql = string.Empty;
            // Holds the numeric lookups: the SELLDATE fractional-second precision first, then in
            // turn the character lengths of SELL_WASTE_DAY.CARDID, receiver.password,
            // receiver_pur.PUR_GRADE and keymap.KEYTAG. Each use overwrites the previous value.
            long ll_size = 0L;
            // Used only for the IS_NULLABLE text of pop_info.ID, which decides whether that column
            // is dropped and added again.
            string ls_nullable = string.Empty;
            // datetime_precision is the number of fractional-second digits the column stores. Only
            // salesitems.selldate is read, yet the result decides the change for all eleven
            // columns in the statement below.
            ls_sql = "select datetime_precision from information_schema.columns where table_schema=database() and table_name='salesitems' and column_name='selldate'";
            ll_size = data.GetInt64(ls_sql);
            // Worked case: a plain TIMESTAMP column reports precision 0, which fails both tests,
            // so every listed column becomes TIMESTAMP(3). A column already at 3 is left alone. A
            // column at 6 is also left alone, so microsecond precision is not cut back to
            // milliseconds.
            if ((ll_size != 3) && (ll_size != 6))
            {
                // The eleven ALTER statements are concatenated and sent in one Execute. They cover
                // the sales, salesitems, salestender and sell_waste tables with their backups on
                // SELLDATE, and the integral and card account tables on BUSDATE. CHANGE COLUMN
                // redefines the whole column, so each one restates NOT NULL and the
                // CURRENT_TIMESTAMP(3) default explicitly.
                ls_sql = "ALTER TABLE salesitems CHANGE COLUMN SELLDATE SELLDATE TIMESTAMP(3) NOT NULL DEFAULT CURRENT_TIMESTAMP(3);";
                ls_sql = ls_sql + "ALTER TABLE salesitems_bak CHANGE COLUMN SELLDATE SELLDATE TIMESTAMP(3) NOT NULL DEFAULT CURRENT_TIMESTAMP(3);";
                ls_sql = ls_sql + "ALTER TABLE salestender CHANGE COLUMN SELLDATE SELLDATE TIMESTAMP(3) NOT NULL DEFAULT CURRENT_TIMESTAMP(3);";
                ls_sql = ls_sql + "ALTER TABLE salestender_bak CHANGE COLUMN SELLDATE SELLDATE TIMESTAMP(3) NOT NULL DEFAULT CURRENT_TIMESTAMP(3);";
                ls_sql = ls_sql + "ALTER TABLE sales CHANGE COLUMN SELLDATE SELLDATE TIMESTAMP(3) NOT NULL DEFAULT CURRENT_TIMESTAMP(3);";
                ls_sql = ls_sql + "ALTER TABLE sales_bak CHANGE COLUMN SELLDATE SELLDATE TIMESTAMP(3) NOT NULL DEFAULT CURRENT_TIMESTAMP(3);";
                ls_sql = ls_sql + "ALTER TABLE sell_waste_day CHANGE COLUMN SELLDATE SELLDATE TIMESTAMP(3) NOT NULL DEFAULT CURRENT_TIMESTAMP(3);";
                ls_sql = ls_sql + "ALTER TABLE sell_waste_bak CHANGE COLUMN SELLDATE SELLDATE TIMESTAMP(3) NOT NULL DEFAULT CURRENT_TIMESTAMP(3);";
                ls_sql = ls_sql + "ALTER TABLE account_integral CHANGE COLUMN BUSDATE BUSDATE TIMESTAMP(3) NOT NULL DEFAULT CURRENT_TIMESTAMP(3);";
                ls_sql = ls_sql + "ALTER TABLE account_integral_bak CHANGE COLUMN BUSDATE BUSDATE TIMESTAMP(3) NOT NULL DEFAULT CURRENT_TIMESTAMP(3);";
                ls_sql = ls_sql + "ALTER TABLE ACCOUNT_CARD_BAK CHANGE COLUMN BUSDATE BUSDATE TIMESTAMP(3) NOT NULL DEFAULT CURRENT_TIMESTAMP(3);";
                data.Execute(ls_sql);
            }
            // The test is strictly greater than 40. A CODE column of length 40 is widened to 50.
            // One of length 50 passes the test and is skipped, and that also holds on every later
            // run.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='d_datadel' and column_name='code' and CHARACTER_MAXIMUM_LENGTH>40";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE d_datadel CHANGE COLUMN CODE CODE VARCHAR(50) NOT NULL;";
                data.Execute(ls_sql);
            }
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='salesitems' and column_name='selltype' and data_type='smallint'";
            data.Exists(ls_sql);
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='salesitems_bak' and column_name='selltype' and data_type='smallint'";
            data.Exists(ls_sql);
            // QFLAG is positioned after SPECFLAG and added separately to salesitems and
            // salesitems_bak. Each table gets its own lookup, so a database where only one of the
            // pair already has the column gets just the missing one.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='salesitems' and column_name='QFLAG'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE salesitems ADD COLUMN QFLAG VARCHAR(10) null DEFAULT NULL AFTER SPECFLAG;";
                data.Execute(ls_sql);
            }
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='salesitems_bak' and column_name='QFLAG'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE salesitems_bak ADD COLUMN QFLAG VARCHAR(10) null DEFAULT NULL AFTER SPECFLAG;";
                data.Execute(ls_sql);
            }
            // DISC_INFO is added after PAY_INFO. The POSID blocks just below place POSID after
            // DISC_INFO, so these two blocks must keep running first on an old schema.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='salesitems' and column_name='DISC_INFO'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE salesitems ADD COLUMN DISC_INFO VARCHAR(100) null AFTER PAY_INFO;";
                data.Execute(ls_sql);
            }
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='salesitems_bak' and column_name='DISC_INFO'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE salesitems_bak ADD COLUMN DISC_INFO VARCHAR(100) null AFTER PAY_INFO;";
                data.Execute(ls_sql);
            }
            // POSID goes in right after the DISC_INFO column created by the block above. The live
            // table gets VARCHAR(20) and the backup table VARCHAR(30), exactly as the two
            // statements spell it.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='salesitems' and column_name='POSID'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE salesitems ADD COLUMN POSID VARCHAR(20) null AFTER DISC_INFO;";
                data.Execute(ls_sql);
            }
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='salesitems_bak' and column_name='POSID'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE salesitems_bak ADD COLUMN POSID VARCHAR(30) null AFTER DISC_INFO;";
                data.Execute(ls_sql);
            }
            // SELL_PRICE is a NUMERIC(12,2) nullable column placed after PRICE, added to both
            // sales item tables.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='salesitems' and column_name='SELL_PRICE'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE salesitems ADD COLUMN SELL_PRICE NUMERIC(12,2) NULL AFTER PRICE;";
                data.Execute(ls_sql);
            }
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='salesitems_bak' and column_name='SELL_PRICE'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE salesitems_bak ADD COLUMN SELL_PRICE NUMERIC(12,2) NULL AFTER PRICE;";
                data.Execute(ls_sql);
            }
            // The TARE lookup guards a two-part statement. IF NOT EXISTS on ISPLU lets the
            // statement still add TARE when ISPLU is already present. TARE is placed after ISPLU,
            // which the first clause of the same statement ensures exists. ISPLU also gets its own
            // fallback check further down.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='salesitems' and column_name='tare'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE salesitems ADD COLUMN IF NOT EXISTS ISPLU int default 0 not null AFTER selltype, ADD COLUMN TARE NUMERIC(12,4) NULL AFTER ISPLU;";
                data.Execute(ls_sql);
            }
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='salesitems_bak' and column_name='tare'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE salesitems_bak ADD COLUMN IF NOT EXISTS ISPLU int default 0 not null AFTER selltype, ADD COLUMN TARE NUMERIC(12,4) NULL AFTER ISPLU;";
                data.Execute(ls_sql);
            }
            // The length is read from SELL_WASTE_DAY only, but the statement sets CARDID to
            // VARCHAR(20) in four tables. Trace: length 16 sets all four to 20. The later checks
            // then raise SALESTENDER and SALESTENDER_BAK (test >20) and sell_waste_day and
            // sell_waste_bak (test >=30) to 30, so one full run ends with all four at 30.
            ls_sql = "select CHARACTER_MAXIMUM_LENGTH from information_schema.columns where table_schema=database() and table_name='SELL_WASTE_DAY' and column_name='CARDID'";
            ll_size = data.GetInt64(ls_sql);
            if (ll_size < 20)
            {
                // All four ALTERs go in a single Execute. The \r\n pieces are only whitespace
                // between the statements.
                ls_sql = "ALTER TABLE SELL_WASTE_DAY CHANGE COLUMN CARDID CARDID VARCHAR(20) NULL DEFAULT NULL;\r\nALTER TABLE SELL_WASTE_BAK CHANGE COLUMN CARDID CARDID VARCHAR(20) NULL DEFAULT NULL;\r\nALTER TABLE SALESTENDER CHANGE COLUMN CARDID CARDID VARCHAR(20) NULL DEFAULT NULL;\r\nALTER TABLE SALESTENDER_BAK CHANGE COLUMN CARDID CARDID VARCHAR(20) NULL DEFAULT NULL;\r\n";
                data.Execute(ls_sql);
            }
            // A receiver.password length below 20 is raised to exactly 20, so the next run reads
            // 20 and skips this step.
            ls_sql = "select CHARACTER_MAXIMUM_LENGTH from information_schema.columns where table_schema=database() and table_name='receiver' and column_name='password'";
            ll_size = data.GetInt64(ls_sql);
            if (ll_size < 20)
            {
                ls_sql = "ALTER TABLE receiver CHANGE COLUMN PASSWORD PASSWORD VARCHAR(20) NULL DEFAULT NULL;";
                data.Execute(ls_sql);
            }
            // Thresholds differ from the target. Worked case: a length of 255 is below 300, so it
            // becomes 500. Any length from 300 upward is kept, even if it is less than 500.
            ls_sql = "select CHARACTER_MAXIMUM_LENGTH from information_schema.columns where table_schema=database() and table_name='receiver_pur' and column_name='PUR_GRADE'";
            ll_size = data.GetInt64(ls_sql);
            if (ll_size < 300)
            {
                ls_sql = "ALTER TABLE receiver_pur CHANGE COLUMN PUR_GRADE PUR_GRADE VARCHAR(500) NULL DEFAULT NULL;";
                data.Execute(ls_sql);
            }
            // Lengths below 20 become 30. A KEYTAG already between 20 and 29 is left as it is.
            ls_sql = "select CHARACTER_MAXIMUM_LENGTH from information_schema.columns where table_schema=database() and table_name='keymap' and column_name='KEYTAG'";
            ll_size = data.GetInt64(ls_sql);
            if (ll_size < 20)
            {
                ls_sql = "ALTER TABLE KEYMAP CHANGE COLUMN KEYTAG KEYTAG VARCHAR(30) NULL;";
                data.Execute(ls_sql);
            }
            // CLIENT is added after SELLER as VARCHAR(20) on sales and sales_bak. The sell_waste
            // tables get their own CLIENT column later, as VARCHAR(30).
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='sales' and column_name='client'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE sales add CLIENT VARCHAR(20) NULL after SELLER";
                data.Execute(ls_sql);
            }
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='sales_bak' and column_name='client'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE sales_bak add CLIENT VARCHAR(20) NULL after SELLER";
                data.Execute(ls_sql);
            }
            // This lookup matches only when roomid is at least 10 long. The change sets exactly
            // 10, so after one run the lookup matches and the step stops firing. Because CHANGE
            // COLUMN restates the definition as just NULL, any earlier default on roomid is
            // replaced.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='sales' and column_name='roomid' and CHARACTER_MAXIMUM_LENGTH>=10";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE sales CHANGE COLUMN roomid roomid VARCHAR(10) NULL;";
                data.Execute(ls_sql);
            }
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='sales_bak' and column_name='roomid' and CHARACTER_MAXIMUM_LENGTH>=10 ";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE sales_bak CHANGE COLUMN roomid roomid VARCHAR(10) NULL;";
                data.Execute(ls_sql);
            }
            // The guard accepts 30 or more but the change sets 40. Worked case: 20 becomes 40,
            // while a BILLID of 30 to 39 is left unchanged.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='salestender' and column_name='billid' and CHARACTER_MAXIMUM_LENGTH>=30 ";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE SALESTENDER CHANGE COLUMN BILLID BILLID VARCHAR(40) NULL DEFAULT NULL;";
                data.Execute(ls_sql);
            }
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='salestender_bak' and column_name='billid' and CHARACTER_MAXIMUM_LENGTH>=30 ";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE SALESTENDER_BAK CHANGE COLUMN BILLID BILLID VARCHAR(40) NULL DEFAULT NULL;";
                data.Execute(ls_sql);
            }
            // CARDTYPE in salestender and its backup is set to VARCHAR(10) whenever it is shorter
            // than 10.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='salestender' and column_name='cardtype' and CHARACTER_MAXIMUM_LENGTH>=10 ";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE SALESTENDER CHANGE COLUMN CARDTYPE CARDTYPE VARCHAR(10) NULL DEFAULT NULL;";
                data.Execute(ls_sql);
            }
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='salestender_bak' and column_name='cardtype' and CHARACTER_MAXIMUM_LENGTH>=10 ";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE SALESTENDER_BAK CHANGE COLUMN CARDTYPE CARDTYPE VARCHAR(10) NULL DEFAULT NULL;";
                data.Execute(ls_sql);
            }
            // The test is strictly greater than 20, so a CARDID of exactly 20 is raised to 30.
            // That includes the 20 that the four-table change above may have just written.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='salestender' and column_name='cardid' and CHARACTER_MAXIMUM_LENGTH>20 ";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE SALESTENDER CHANGE COLUMN CARDID CARDID VARCHAR(30) NULL;";
                data.Execute(ls_sql);
            }
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='salestender_bak' and column_name='cardid' and CHARACTER_MAXIMUM_LENGTH>20 ";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE SALESTENDER_BAK CHANGE COLUMN CARDID CARDID VARCHAR(30) NULL;";
                data.Execute(ls_sql);
            }
            // SUM_PRICE goes after SUM_SELL as DECIMAL(10,2) on the sales item tables. The
            // salestender tables get their own SUM_PRICE later, as NUMERIC(12,2).
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='salesitems' and column_name='sum_price'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE salesitems ADD COLUMN SUM_PRICE DECIMAL(10,2) NULL DEFAULT NULL AFTER SUM_SELL;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='salesitems_bak' and column_name='sum_price'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE salesitems_BAK ADD COLUMN SUM_PRICE DECIMAL(10,2) NULL DEFAULT NULL AFTER SUM_SELL;";
                data.Execute(ls_sql);
            }
            // SPECFLAG is widened to 20 unless it is already longer than 10. A width of 11 to 19
            // therefore also counts as done.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='salesitems' and column_name='SPECFLAG' and CHARACTER_MAXIMUM_LENGTH>10";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE salesitems CHANGE COLUMN SPECFLAG SPECFLAG VARCHAR(20) NULL;";
                data.Execute(ls_sql);
            }
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='salesitems_bak' and column_name='SPECFLAG' and CHARACTER_MAXIMUM_LENGTH>10";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE salesitems_BAK CHANGE COLUMN SPECFLAG SPECFLAG VARCHAR(20) NULL;";
                data.Execute(ls_sql);
            }
            // The STATE column and an index named STATE on it are created in one Execute. The
            // later d_datadel KD change uses AFTER STATE, so it depends on this block having run
            // first.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='d_datadel' and column_name='STATE'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE d_datadel ADD COLUMN STATE INT NOT NULL DEFAULT 0 AFTER CODE;\r\nCREATE INDEX STATE ON D_DATADEL(STATE);";
                data.Execute(ls_sql);
            }
            // PAYTYPE is added with a fixed text default. The UPDATE in the same batch then writes
            // that same text into any row whose PAYTYPE is still NULL.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='vip_orders' and column_name='paytype'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE vip_orders ADD COLUMN PAYTYPE VARCHAR(20) NULL DEFAULT '储值卡' AFTER ND;update vip_orders set paytype='储值卡' where paytype is null;";
                data.Execute(ls_sql);
            }
            // The data_type filter makes the lookup match only when PRORESULT is already LONGTEXT.
            // Any other type is converted to nullable LONGTEXT.
            ls_sql = "select data_type from information_schema.columns where table_schema=database() and table_name='vip_orders' and column_name='PRORESULT' and data_type='longtext'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE vip_orders CHANGE COLUMN PRORESULT PRORESULT LONGTEXT NULL;";
                data.Execute(ls_sql);
            }
            // MODITIME is set to the current time on insert and refreshed by MySQL on every row
            // update. It is indexed in the same batch.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='vip_orders' and column_name='moditime'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table vip_orders add MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP after remark;create index MODITIME ON VIP_ORDERS(MODITIME);";
                data.Execute(ls_sql);
            }
            // MONEY_INFO and, a few blocks down, REFUND_SN are both placed directly after
            // PRORESULT. When both are added in one run, the later one sits nearer PRORESULT,
            // giving the order PRORESULT, REFUND_SN, MONEY_INFO.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='vip_orders' and column_name='money_info'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table vip_orders add MONEY_INFO TEXT NULL after PRORESULT;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='vip_orders' and column_name='parm'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE VIP_ORDERS ADD COLUMN PARM TEXT NULL AFTER CARD_FACE;";
                data.Execute(ls_sql);
            }
            // A freshly added REFUND_SN is already 50 long. The width check that follows sees more
            // than 40 and skips, so only older, narrower columns get the second change.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='vip_orders' and column_name='REFUND_SN'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE VIP_ORDERS ADD COLUMN REFUND_SN VARCHAR(50) NOT NULL DEFAULT '' after PRORESULT;";
                data.Execute(ls_sql);
            }
            // This lookup matches only when REFUND_SN is longer than 40. A 40-wide column is
            // redefined as VARCHAR(50) NOT NULL with an empty-string default.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='vip_orders' and column_name='REFUND_SN' and CHARACTER_MAXIMUM_LENGTH>40";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE VIP_ORDERS CHANGE COLUMN REFUND_SN REFUND_SN VARCHAR(50) NOT NULL default '';";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='vip_orders' and column_name='IsUpload'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE VIP_ORDERS ADD COLUMN ISUPLOAD INT DEFAULT 0 NOT NULL AFTER STATUS;";
                data.Execute(ls_sql);
            }
            // The lookup matches only while ORGAN still allows NULL. The \t inside the string is
            // just whitespace in the SQL.
            ls_sql = "select IS_NULLABLE from information_schema.columns where table_schema=database()\tand table_name='vip_orders' and COLUMN_NAME='ORGAN' and IS_NULLABLE='YES'";
            if (data.Exists(ls_sql))
            {
                // Existing NULLs are replaced by '' before the column is made NOT NULL. That way
                // the redefinition does not meet NULL values in rows that are already stored.
                ls_sql = "update vip_orders set organ='' where organ is null;ALTER TABLE vip_orders CHANGE COLUMN ORGAN ORGAN VARCHAR(20) NOT NULL DEFAULT '';";
                data.Execute(ls_sql);
            }
            // DEPART follows the same two steps as ORGAN: first fill NULLs with '', then make it
            // NOT NULL DEFAULT ''.
            ls_sql = "select IS_NULLABLE from information_schema.columns where table_schema=database()\tand table_name='vip_orders' and COLUMN_NAME='DEPART' and IS_NULLABLE='YES'";
            if (data.Exists(ls_sql))
            {
                ls_sql = "update vip_orders set depart='' where depart is null;ALTER TABLE vip_orders CHANGE COLUMN DEPART DEPART VARCHAR(20) NOT NULL DEFAULT '';";
                data.Execute(ls_sql);
            }
            // RUNNINGINFO gains a NOT NULL ORGAN column after CORPID. Existing rows take the ''
            // default.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='RUNNINGINFO' and column_name='organ'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table RUNNINGINFO add ORGAN VARCHAR(10) NOT NULL DEFAULT '' after CORPID;";
                data.Execute(ls_sql);
            }
            // LAST_PRICE is NOT NULL with a default of 0, so existing client_comm rows get 0 when
            // the column is added.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='client_comm' and column_name='LAST_PRICE'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table client_comm add LAST_PRICE NUMERIC(12,4) DEFAULT 0 NOT NULL after price;";
                data.Execute(ls_sql);
            }
            // Names shorter than 30 are widened to 40. The statement restates NOT NULL and AFTER
            // ID so the column keeps its place and constraint through the CHANGE.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='vip_customers' and column_name='name' and CHARACTER_MAXIMUM_LENGTH>=30 ";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE `vip_customers` CHANGE COLUMN `NAME` `NAME` VARCHAR(40) NOT NULL AFTER `ID`;";
                data.Execute(ls_sql);
            }
            // WORKPHONE is added after HOMEPHONE. The index block for vip_customers a few steps
            // later indexes this column, so this block must run before it.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='vip_customers' and column_name='WORKPHONE'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table vip_customers add WORKPHONE VARCHAR(20) NULL after HOMEPHONE;";
                data.Execute(ls_sql);
            }
            // ID_CARD is set to VARCHAR(30) NULL unless it is already 30 or longer.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='vip_customers' and column_name='id_card' and CHARACTER_MAXIMUM_LENGTH>=30";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE vip_customers CHANGE COLUMN ID_CARD ID_CARD VARCHAR(30) NULL;";
                data.Execute(ls_sql);
            }
            // OpenID is added after WechatNo as a nullable VARCHAR(40).
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='vip_customers' and column_name='OpenID'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table vip_customers add OpenID varchar(40) NULL after WechatNo;";
                data.Execute(ls_sql);
            }
            // This index lookup template is reused with string.Format below: {0} is the table and
            // {1} the index. InnoDB's catalog names tables as schema/table, hence
            // concat(database(),'/vip_customers'). The join on table_id pairs each index with its
            // table.
            ls_sql = string.Format("select 1 from information_schema.INNODB_SYS_TABLES INNODB_SYS_TABLES,information_schema.INNODB_SYS_INDEXES INNODB_SYS_INDEXES\r\nwhere INNODB_SYS_INDEXES.table_id = INNODB_SYS_TABLES.table_id\r\n\tand INNODB_SYS_TABLES.name=concat(database(),'/{0}') \r\n\tand INNODB_SYS_INDEXES.name='{1}';", "vip_customers", "workphone");
            if (!data.Exists(ls_sql))
            {
                ls_sql = "CREATE INDEX WORKPHONE ON vip_customers(WORKPHONE);";
                data.Execute(ls_sql);
            }
            // AFTER STATE depends on the d_datadel STATE column created in the earlier block. On
            // an old schema, moving this step above that one would make the ALTER name a column
            // that does not exist yet.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='d_datadel' and column_name='kd' and CHARACTER_MAXIMUM_LENGTH>=50 ";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE d_datadel CHANGE COLUMN KD KD VARCHAR(50) NOT NULL AFTER STATE;";
                data.Execute(ls_sql);
            }
            // Both sell_waste CARDID columns end at 30 here. This is the step that lifts them past
            // the 20 set by the four-table change near the top.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='sell_waste_day' and column_name='cardid' and CHARACTER_MAXIMUM_LENGTH>=30";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE sell_waste_day CHANGE COLUMN cardid cardid VARCHAR(30) NULL;";
                data.Execute(ls_sql);
            }
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='sell_waste_bak' and column_name='cardid' and CHARACTER_MAXIMUM_LENGTH>=30";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE sell_waste_bak CHANGE COLUMN cardid cardid VARCHAR(30) NULL;";
                data.Execute(ls_sql);
            }
            // BARCODE in sell_waste_day and sell_waste_bak is set to VARCHAR(30) NULL when shorter
            // than 30.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='sell_waste_day' and column_name='barcode' and CHARACTER_MAXIMUM_LENGTH>=30";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE sell_waste_day CHANGE COLUMN BARCODE BARCODE VARCHAR(30) NULL;";
                data.Execute(ls_sql);
            }
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='sell_waste_bak' and column_name='barcode' and CHARACTER_MAXIMUM_LENGTH>=30";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE sell_waste_bak CHANGE COLUMN BARCODE BARCODE VARCHAR(30) NULL;";
                data.Execute(ls_sql);
            }
            // CLIENT is added after selltype as VARCHAR(30) on both sell_waste tables.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='sell_waste_day' and column_name='client'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE sell_waste_day add CLIENT VARCHAR(30) NULL after selltype;";
                data.Execute(ls_sql);
            }
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='sell_waste_bak' and column_name='client'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE sell_waste_bak add CLIENT VARCHAR(30) NULL after selltype;";
                data.Execute(ls_sql);
            }
            // The discount detail tables get the same BARCODE widening to 30 as the sell_waste
            // tables above.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='sell_waste_disc' and column_name='barcode' and CHARACTER_MAXIMUM_LENGTH>=30";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE sell_waste_disc CHANGE COLUMN BARCODE BARCODE VARCHAR(30) NULL;";
                data.Execute(ls_sql);
            }
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='sell_waste_disc_bak' and column_name='barcode' and CHARACTER_MAXIMUM_LENGTH>=30";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE sell_waste_disc_bak CHANGE COLUMN BARCODE BARCODE VARCHAR(30) NULL;";
                data.Execute(ls_sql);
            }
            // This branch is destructive. When pop_info KD is shorter than 40, every pop_info row
            // is deleted, KD becomes VARCHAR(50) NOT NULL DEFAULT '', and a unique index on KD is
            // attempted.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='pop_info' and column_name='kd' and CHARACTER_MAXIMUM_LENGTH>=40 ";
            if (!data.Exists(ls_sql))
            {
                // Emptying the table before the change means the unique index that follows cannot
                // collide with rows that were already there.
                ls_sql = "delete from pop_info;\r\nALTER TABLE `pop_info` CHANGE COLUMN `KD` `KD` VARCHAR(50) NOT NULL DEFAULT '' AFTER `BILL_TYPE`;";
                data.Execute(ls_sql);
                // Any error from creating the unique KD index is swallowed, and the upgrade
                // carries on without it.
                ls_sql = "ALTER TABLE `pop_info` ADD UNIQUE INDEX `KD` (`KD`); ";
                try
                {
                    data.Execute(ls_sql);
                }
                catch
                {
                }
            }
            // ID is added as a nullable VARCHAR(60) with an empty-string default after KD. The
            // check just below makes sure an existing ID column has that same nullability.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='pop_info' and column_name='id'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE POP_INFO ADD COLUMN ID VARCHAR(60) DEFAULT '' NULL AFTER KD;";
                data.Execute(ls_sql);
            }
            ls_sql = "select IS_NULLABLE from information_schema.columns where table_schema=database() and table_name='pop_info' and column_name='id'";
            // GetString returns the IS_NULLABLE text. ToUpper makes the comparison ignore case, so
            // 'yes' counts the same as 'YES'.
            ls_nullable = data.GetString(ls_sql);
            // Worked case: an ID column created NOT NULL reports 'NO', so it is dropped and added
            // again as nullable. Any values it held are lost. A column that reports 'YES' is left
            // untouched.
            if (ls_nullable.ToUpper() != "YES")
            {
                // The drop and the re-add each have their own try. If the drop fails, the re-add
                // then meets an existing ID column, its error is also swallowed, and ID stays as
                // it was.
                try
                {
                    ls_sql = "ALTER TABLE `pop_info` DROP COLUMN `ID`";
                    data.Execute(ls_sql);
                }
                catch
                {
                }
                try
                {
                    ls_sql = "ALTER TABLE POP_INFO ADD COLUMN ID VARCHAR(60) DEFAULT '' NULL AFTER KD;";
                    data.Execute(ls_sql);
                }
                catch
                {
                }
            }
            // ORGAN is NOT NULL with an empty default, placed after VIP_TYPE.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='pop_info' and column_name='organ'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE POP_INFO ADD COLUMN ORGAN VARCHAR(10) DEFAULT '' NOT NULL AFTER VIP_TYPE;";
                data.Execute(ls_sql);
            }
            // TYPE is added after SUM_SELL and indexed in the same batch. SPFW, added a few blocks
            // later, also goes directly after SUM_SELL, so a single run yields SUM_SELL, SPFW,
            // TYPE.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='pop_info' and column_name='type'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE POP_INFO ADD COLUMN TYPE VARCHAR(20) DEFAULT '' NOT NULL AFTER SUM_SELL;\r\nCREATE INDEX POP_INFO_TYPE ON POP_INFO(TYPE);";
                data.Execute(ls_sql);
            }
            // BILLID becomes VARCHAR(20) NOT NULL only when it is shorter than 20.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='pop_info' and column_name='billid' and CHARACTER_MAXIMUM_LENGTH>=20";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE pop_info CHANGE COLUMN BILLID BILLID VARCHAR(20) NOT NULL;";
                data.Execute(ls_sql);
            }
            // The threshold is 20 but the target is 30, so a VIP_TYPE of 20 to 29 is kept as it
            // is.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='pop_info' and column_name='vip_type' and CHARACTER_MAXIMUM_LENGTH>=20";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE pop_info CHANGE COLUMN VIP_TYPE VIP_TYPE VARCHAR(30) NOT NULL DEFAULT '';";
                data.Execute(ls_sql);
            }
            // This covers a KD between 40 and 49, which the destructive branch above skips. Worked
            // case: length 45 is widened to 50 here, with the rows kept and no unique index added.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='pop_info' and column_name='kd' and CHARACTER_MAXIMUM_LENGTH>=50";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE pop_info CHANGE COLUMN KD KD VARCHAR(50) NOT NULL DEFAULT '';";
                data.Execute(ls_sql);
            }
            // REMARK also goes directly after KD. If ID was added earlier in the same run, the
            // order becomes KD, REMARK, ID.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='pop_info' and column_name='remark'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE POP_INFO ADD COLUMN REMARK VARCHAR(100) NULL AFTER KD;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='pop_info' and column_name='spfw'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE POP_INFO ADD COLUMN SPFW VARCHAR(20) DEFAULT '' NOT NULL after sum_sell;";
                data.Execute(ls_sql);
            }
            // STATE is placed after type, so it depends on the TYPE column from the earlier block.
            // It gets a fixed text default and is NOT NULL.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='pop_info' and column_name='state'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE POP_INFO ADD COLUMN STATE VARCHAR(20) DEFAULT '正常' NOT NULL after type;";
                data.Execute(ls_sql);
            }
            // integral_info gains the same SPFW column, after sum_sell, as pop_info did above.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='integral_info' and column_name='spfw'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE INTEGRAL_INFO ADD COLUMN SPFW VARCHAR(20) DEFAULT '' NOT NULL after sum_sell;";
                data.Execute(ls_sql);
            }
            // When a FS column exists in integral_info it is dropped. Any error from the drop is
            // swallowed.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='integral_info' and column_name='fs'";
            if (data.Exists(ls_sql))
            {
                try
                {
                    ls_sql = "ALTER TABLE `integral_info` DROP COLUMN `FS`";
                    data.Execute(ls_sql);
                }
                catch
                {
                }
            }
            // MESSAGE is handled in two steps. Worked case: length 100 first becomes 200 here,
            // then the later check finds 200 below 300 and makes it 500. A 500-wide column skips
            // both steps.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='pos_config' and column_name='message' and CHARACTER_MAXIMUM_LENGTH>=200";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE pos_config CHANGE COLUMN message message VARCHAR(200) NULL;";
                data.Execute(ls_sql);
            }
            // SERVERIP in sys_organ is widened to VARCHAR(30) when shorter than 30.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='sys_organ' and column_name='serverip' and CHARACTER_MAXIMUM_LENGTH>=30";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE sys_organ CHANGE COLUMN SERVERIP SERVERIP VARCHAR(30) NULL;";
                data.Execute(ls_sql);
            }
            // BRANCH_ID is NOT NULL with an empty default, placed after CORPID.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='sys_organ' and column_name='branch_id'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE sys_organ add BRANCH_ID VARCHAR(20) NOT NULL DEFAULT '' AFTER CORPID;";
                data.Execute(ls_sql);
            }
            // This catches a salesitems table that already had TARE but no ISPLU. The combined
            // TARE step above was skipped in that case, so ISPLU is still missing.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='salesitems' and column_name='IsPlu'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE salesitems ADD COLUMN ISPLU int default 0 not null AFTER selltype;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='salesitems_bak' and column_name='IsPlu'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE salesitems_bak ADD COLUMN ISPLU int default 0 not null AFTER selltype;";
                data.Execute(ls_sql);
            }
            // DISC_NUM is a nullable NUMERIC(12,2) placed after ZG_AGIO, added to both sales item
            // tables.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='salesitems' and column_name='DISC_NUM'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE salesitems ADD COLUMN DISC_NUM NUMERIC(12,2) NULL AFTER ZG_AGIO;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='salesitems_bak' and column_name='DISC_NUM'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE salesitems_bak ADD COLUMN DISC_NUM NUMERIC(12,2) NULL AFTER ZG_AGIO;";
                data.Execute(ls_sql);
            }
            // pos_config STATE is placed after message with a fixed text default.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='pos_config' and column_name='state'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table pos_config add STATE VARCHAR(20) NOT NULL DEFAULT '正常' after message;";
                data.Execute(ls_sql);
            }
            // INTEGRAL is added after region. The INTEGRAL_ALL blocks further down place their
            // column after INTEGRAL, so they depend on this one.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='sales' and column_name='integral'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table sales add INTEGRAL decimal(12,2) null after region;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='sales_bak' and column_name='integral'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table sales_bak add INTEGRAL decimal(12,2) null after region;";
                data.Execute(ls_sql);
            }
            // RuleCut is nullable but defaults to 0, placed after rebate.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='sales' and column_name='RuleCut'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table sales add RuleCut decimal(18, 2) NULL DEFAULT 0 after rebate;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='sales_bak' and column_name='RuleCut'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table sales_bak add RuleCut decimal(18, 2) NULL DEFAULT 0 after rebate;";
                data.Execute(ls_sql);
            }
            // LINE_NO is NOT NULL DEFAULT 0 after ReturnGoods. The later XJ column is positioned
            // after LINE_NO.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='sales' and column_name='LINE_NO'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table sales add LINE_NO int NOT NULL DEFAULT 0 after ReturnGoods;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='sales_bak' and column_name='LINE_NO'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table sales_bak add LINE_NO int NOT NULL DEFAULT 0 after ReturnGoods;";
                data.Execute(ls_sql);
            }
            // CARD_FACE is added after CARDID on sales and sales_bak.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='sales' and column_name='card_face'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table sales add CARD_FACE VARCHAR(30) NULL after CARDID;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='sales_bak' and column_name='card_face'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table sales_bak add CARD_FACE VARCHAR(30) NULL after CARDID;";
                data.Execute(ls_sql);
            }
            // salestender SUM_PRICE is created here. DISCOUNT, a few blocks down, goes after it,
            // so this step has to come first.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='salestender' and column_name='SUM_PRICE'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table SALESTENDER add SUM_PRICE NUMERIC(12,2) NULL after sum_sell;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='salestender_bak' and column_name='SUM_PRICE'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table SALESTENDER_BAK add SUM_PRICE NUMERIC(12,2) NULL after sum_sell;";
                data.Execute(ls_sql);
            }
            // STATE is NOT NULL with a default of 1, so existing tender rows get 1.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='salestender' and column_name='state'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table SALESTENDER add STATE INT DEFAULT 1 NOT NULL after status;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='salestender_bak' and column_name='state'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table SALESTENDER_BAK add STATE INT DEFAULT 1 NOT NULL after status;";
                data.Execute(ls_sql);
            }
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='salestender' and column_name='discount'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE SALESTENDER ADD DISCOUNT NUMERIC(12,2) NULL AFTER SUM_PRICE;";
                data.Execute(ls_sql);
            }
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='salestender_bak' and column_name='discount'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE SALESTENDER_BAK ADD DISCOUNT NUMERIC(12,2) NULL AFTER SUM_PRICE;";
                data.Execute(ls_sql);
            }
            // ACCEPTID is added after CARD_FACE. CARD_MONEY in the next pair is placed after
            // ACCEPTID.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='salestender' and column_name='ACCEPTID'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table SALESTENDER add ACCEPTID VARCHAR(30) NULL after CARD_FACE;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='salestender_bak' and column_name='ACCEPTID'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table SALESTENDER_BAK add ACCEPTID VARCHAR(30) NULL after CARD_FACE;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='salestender' and column_name='CARD_MONEY'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table SALESTENDER add CARD_MONEY NUMERIC(12,2) NULL after ACCEPTID;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='salestender_bak' and column_name='CARD_MONEY'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table SALESTENDER_BAK add CARD_MONEY NUMERIC(12,2) NULL after ACCEPTID;";
                data.Execute(ls_sql);
            }
            // SELLTIME is a nullable DATETIME after KD on both sell_waste tables.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='sell_waste_day' and column_name='SELLTIME'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table sell_waste_day add SELLTIME DATETIME NULL after KD;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='sell_waste_bak' and column_name='SELLTIME'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table sell_waste_bak add SELLTIME DATETIME NULL after KD;";
                data.Execute(ls_sql);
            }
            // CARD_FACE is placed after CARDID and CLASS after RECEID, first on sell_waste_day and
            // then on sell_waste_bak.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='sell_waste_day' and column_name='card_face'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table sell_waste_day add CARD_FACE VARCHAR(30) NULL after CARDID;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='sell_waste_day' and column_name='class'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table sell_waste_day add CLASS VARCHAR(30) NULL after RECEID;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='sell_waste_bak' and column_name='card_face'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table sell_waste_bak add CARD_FACE VARCHAR(30) NULL after CARDID;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='sell_waste_bak' and column_name='class'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table sell_waste_bak add CLASS VARCHAR(30) NULL after RECEID;";
                data.Execute(ls_sql);
            }
            // When OPTION1_C is missing, five columns are added, each directly after OPTION2, from
            // OPTION5_C down to OPTION1_C. Because each new one lands right after OPTION2, the
            // result is OPTION2, OPTION1_C, OPTION2_C, OPTION3_C, OPTION4_C, OPTION5_C.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='code_list' and column_name='OPTION1_C'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table code_list add OPTION5_C varchar(20) null after OPTION2;\r\n\t\t\talter table code_list add OPTION4_C varchar(20) null after OPTION2;\r\n\t\t\talter table code_list add OPTION3_C varchar(20) null after OPTION2;\r\n\t\t\talter table code_list add OPTION2_C varchar(20) null after OPTION2;\r\n\t\t\talter table code_list add OPTION1_C varchar(20) null after OPTION2;";
                data.Execute(ls_sql);
            }
            // UNIT is placed after NAME as a nullable VARCHAR(10).
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='code_list' and column_name='UNIT'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table code_list add UNIT VARCHAR(10) NULL after NAME;";
                data.Execute(ls_sql);
            }
            // These one-column fallbacks each add a missing OPTIONn_C right after OPTION2.
            // Example: if only OPTION3_C is missing, it ends up ahead of OPTION1_C.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='code_list' and column_name='OPTION5_C'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table code_list add OPTION5_C varchar(20) null after OPTION2;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='code_list' and column_name='OPTION4_C'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table code_list add OPTION4_C varchar(20) null after OPTION2;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='code_list' and column_name='OPTION3_C'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table code_list add OPTION3_C varchar(20) null after OPTION2;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='code_list' and column_name='OPTION2_C'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table code_list add OPTION2_C varchar(20) null after OPTION2;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='code_list' and column_name='OPTION1_C'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table code_list add OPTION1_C varchar(20) null after OPTION2;";
                data.Execute(ls_sql);
            }
            // Only OPTION1_C is widened, to 80, when shorter than 30. The other OPTIONn_C columns
            // stay VARCHAR(20).
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='code_list' and column_name='OPTION1_C' and CHARACTER_MAXIMUM_LENGTH>=30";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE code_list CHANGE COLUMN OPTION1_C OPTION1_C VARCHAR(80) NULL;";
                data.Execute(ls_sql);
            }
            // code_list CODE becomes VARCHAR(10) NULL when shorter than 10.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='code_list' and column_name='code' and CHARACTER_MAXIMUM_LENGTH>=10";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE code_list CHANGE COLUMN CODE CODE VARCHAR(10) NULL;";
                data.Execute(ls_sql);
            }
            // This is the same index lookup template with the salestender table. When the lookup
            // finds no match, the CARDID index is created.
            ls_sql = string.Format("select 1 from information_schema.INNODB_SYS_TABLES INNODB_SYS_TABLES,information_schema.INNODB_SYS_INDEXES INNODB_SYS_INDEXES\r\nwhere INNODB_SYS_INDEXES.table_id = INNODB_SYS_TABLES.table_id\r\n\tand INNODB_SYS_TABLES.name=concat(database(),'/{0}') \r\n\tand INNODB_SYS_INDEXES.name='{1}';", "salestender", "salestender_cardid");
            if (!data.Exists(ls_sql))
            {
                ls_sql = "CREATE INDEX SALESTENDER_CARDID ON SALESTENDER(CARDID);;";
                data.Execute(ls_sql);
            }
            ls_sql = string.Format("select 1 from information_schema.INNODB_SYS_TABLES INNODB_SYS_TABLES,information_schema.INNODB_SYS_INDEXES INNODB_SYS_INDEXES\r\nwhere INNODB_SYS_INDEXES.table_id = INNODB_SYS_TABLES.table_id\r\n\tand INNODB_SYS_TABLES.name=concat(database(),'/{0}') \r\n\tand INNODB_SYS_INDEXES.name='{1}';", "salestender_bak", "salestender_bak_cardid");
            if (!data.Exists(ls_sql))
            {
                ls_sql = "CREATE INDEX SALESTENDER_BAK_CARDID ON SALESTENDER_BAK(CARDID);";
                data.Execute(ls_sql);
            }
            // SELLDATE is indexed on sales, and SELLDATE, POSID and RECEIPT are indexed on
            // sales_bak. Each index has its own lookup, so only the missing ones are created.
            ls_sql = string.Format("select 1 from information_schema.INNODB_SYS_TABLES INNODB_SYS_TABLES,information_schema.INNODB_SYS_INDEXES INNODB_SYS_INDEXES\r\nwhere INNODB_SYS_INDEXES.table_id = INNODB_SYS_TABLES.table_id\r\n\tand INNODB_SYS_TABLES.name=concat(database(),'/{0}') \r\n\tand INNODB_SYS_INDEXES.name='{1}';", "sales", "sales_selldate");
            if (!data.Exists(ls_sql))
            {
                ls_sql = "CREATE INDEX SALES_SELLDATE ON SALES(SELLDATE);";
                data.Execute(ls_sql);
            }
            ls_sql = string.Format("select 1 from information_schema.INNODB_SYS_TABLES INNODB_SYS_TABLES,information_schema.INNODB_SYS_INDEXES INNODB_SYS_INDEXES\r\nwhere INNODB_SYS_INDEXES.table_id = INNODB_SYS_TABLES.table_id\r\n\tand INNODB_SYS_TABLES.name=concat(database(),'/{0}') \r\n\tand INNODB_SYS_INDEXES.name='{1}';", "sales_bak", "sales_bak_selldate");
            if (!data.Exists(ls_sql))
            {
                ls_sql = "CREATE INDEX SALES_BAK_SELLDATE ON SALES_BAK(SELLDATE);";
                data.Execute(ls_sql);
            }
            ls_sql = string.Format("select 1 from information_schema.INNODB_SYS_TABLES INNODB_SYS_TABLES,information_schema.INNODB_SYS_INDEXES INNODB_SYS_INDEXES\r\nwhere INNODB_SYS_INDEXES.table_id = INNODB_SYS_TABLES.table_id\r\n\tand INNODB_SYS_TABLES.name=concat(database(),'/{0}') \r\n\tand INNODB_SYS_INDEXES.name='{1}';", "sales_bak", "sales_bak_posid");
            if (!data.Exists(ls_sql))
            {
                ls_sql = "CREATE INDEX SALES_BAK_POSID ON SALES_BAK(POSID);";
                data.Execute(ls_sql);
            }
            ls_sql = string.Format("select 1 from information_schema.INNODB_SYS_TABLES INNODB_SYS_TABLES,information_schema.INNODB_SYS_INDEXES INNODB_SYS_INDEXES\r\nwhere INNODB_SYS_INDEXES.table_id = INNODB_SYS_TABLES.table_id\r\n\tand INNODB_SYS_TABLES.name=concat(database(),'/{0}') \r\n\tand INNODB_SYS_INDEXES.name='{1}';", "sales_bak", "sales_bak_receipt");
            if (!data.Exists(ls_sql))
            {
                ls_sql = "CREATE INDEX SALES_BAK_RECEIPT ON SALES_BAK(RECEIPT);";
                data.Execute(ls_sql);
            }
            // The BOOK_ID index on VIP_BAGS is created when the catalog lookup does not find it.
            ls_sql = string.Format("select 1 from information_schema.INNODB_SYS_TABLES INNODB_SYS_TABLES,information_schema.INNODB_SYS_INDEXES INNODB_SYS_INDEXES\r\nwhere INNODB_SYS_INDEXES.table_id = INNODB_SYS_TABLES.table_id\r\n\tand INNODB_SYS_TABLES.name=concat(database(),'/{0}') \r\n\tand INNODB_SYS_INDEXES.name='{1}';", "vip_bags", "book_id");
            if (!data.Exists(ls_sql))
            {
                ls_sql = "CREATE INDEX BOOK_ID ON VIP_BAGS(BOOK_ID);";
                data.Execute(ls_sql);
            }
            // When the SPELL index is absent, the batch first fills NULL SPELL and NAME values
            // with '', makes SPELL NOT NULL, and then creates both the SPELL and the NAME indexes.
            ls_sql = string.Format("select 1 from information_schema.INNODB_SYS_TABLES INNODB_SYS_TABLES,information_schema.INNODB_SYS_INDEXES INNODB_SYS_INDEXES\r\nwhere INNODB_SYS_INDEXES.table_id = INNODB_SYS_TABLES.table_id\r\n\tand INNODB_SYS_TABLES.name=concat(database(),'/{0}') \r\n\tand INNODB_SYS_INDEXES.name='{1}';", "commodity", "commodity_spell");
            if (!data.Exists(ls_sql))
            {
                ls_sql = "UPDATE COMMODITY SET SPELL='' WHERE SPELL IS NULL;\r\nALTER TABLE commodity CHANGE COLUMN SPELL SPELL VARCHAR(50) NOT NULL DEFAULT '';\r\nCREATE INDEX COMMODITY_SPELL ON COMMODITY(SPELL);\r\nUPDATE COMMODITY SET NAME='' WHERE NAME IS NULL;\r\nALTER TABLE commodity CHANGE COLUMN SPELL SPELL VARCHAR(50) NOT NULL DEFAULT '';\r\nCREATE INDEX COMMODITY_NAME ON COMMODITY(NAME);";
                data.Execute(ls_sql);
            }
            // This runs only when COMMODITY_NAME is still missing, for example when the SPELL
            // index already existed. In that case only the NAME index and its NULL fill are
            // redone.
            ls_sql = string.Format("select 1 from information_schema.INNODB_SYS_TABLES INNODB_SYS_TABLES,information_schema.INNODB_SYS_INDEXES INNODB_SYS_INDEXES\r\nwhere INNODB_SYS_INDEXES.table_id = INNODB_SYS_TABLES.table_id\r\n\tand INNODB_SYS_TABLES.name=concat(database(),'/{0}') \r\n\tand INNODB_SYS_INDEXES.name='{1}';", "commodity", "commodity_name");
            if (!data.Exists(ls_sql))
            {
                ls_sql = "UPDATE COMMODITY SET NAME='' WHERE NAME IS NULL;\r\nALTER TABLE commodity CHANGE COLUMN SPELL SPELL VARCHAR(50) NOT NULL DEFAULT '';\r\nCREATE INDEX COMMODITY_NAME ON COMMODITY(NAME);";
                data.Execute(ls_sql);
            }
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='pos_config' and column_name='message' and CHARACTER_MAXIMUM_LENGTH>=300";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE pos_config CHANGE COLUMN MESSAGE MESSAGE VARCHAR(500) NULL;";
                data.Execute(ls_sql);
            }
            // The live table widens KD unless it is already 40 or more. The backup table check
            // below matches the opposite case instead.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='account_card' and column_name='kd' and CHARACTER_MAXIMUM_LENGTH>=40";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE account_card CHANGE COLUMN KD KD VARCHAR(50) NOT NULL DEFAULT '';";
                data.Execute(ls_sql);
            }
            // Here the change runs only when the lookup finds KD shorter than 40. A missing KD
            // column gives no match and no change; the add-column block further down covers that
            // case.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='account_card_bak' and column_name='kd' and CHARACTER_MAXIMUM_LENGTH<40";
            if (data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE account_card_bak CHANGE COLUMN KD KD VARCHAR(50) NOT NULL DEFAULT '';";
                data.Execute(ls_sql);
            }
            // account_card_bak gets a chain of columns, each placed after the previous one: NATURE
            // after RESUME, then ACCEPTID, SUM_SELL, and so on. The blocks must keep this order so
            // that each AFTER target already exists.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='account_card_bak' and column_name='book_id'";
            if (!data.Exists(ls_sql))
            {
                // book_id is NOT NULL with no default, placed after busdate.
                ls_sql = "alter table account_card_bak add book_id VARCHAR(32) NOT NULL after busdate;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='account_card_bak' and column_name='NATURE'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table account_card_bak add NATURE VARCHAR(20) NOT NULL after RESUME;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='account_card_bak' and column_name='ACCEPTID'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table account_card_bak add ACCEPTID VARCHAR(30) NOT NULL after nature;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='account_card_bak' and column_name='SUM_SELL'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table account_card_bak add SUM_SELL NUMERIC(12,2) DEFAULT 0 NOT NULL after ACCEPTID;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='account_card_bak' and column_name='POSID'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table account_card_bak add POSID VARCHAR(30) NULL after DEPART;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='account_card_bak' and column_name='RECEID'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table account_card_bak add RECEID VARCHAR(30) NULL after posid;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='account_card_bak' and column_name='RECEIPT'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table account_card_bak add RECEIPT VARCHAR(30) NULL after receid;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='account_card_bak' and column_name='ORDERID'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table account_card_bak add ORDERID VARCHAR(30) NULL after RECEIPT;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='account_card_bak' and column_name='BALANCE'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table account_card_bak add BALANCE NUMERIC(12,2) DEFAULT 0 NOT NULL after ORDERID;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='account_card_bak' and column_name='CS'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table account_card_bak add CS VARCHAR(40) NULL after BALANCE;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='account_card_bak' and column_name='KD'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table account_card_bak add KD VARCHAR(50) NOT NULL DEFAULT '' after cs;";
                data.Execute(ls_sql);
            }
            // MODITIME is placed after KD and is refreshed by MySQL on every row update, like the
            // vip_orders column above.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='account_card_bak' and column_name='MODITIME'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table account_card_bak add MODITIME TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP after kd;";
                data.Execute(ls_sql);
            }
            // CS in account_card and account_card_bak is set to VARCHAR(40) NULL when shorter than
            // 40.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='account_card' and column_name='cs' and CHARACTER_MAXIMUM_LENGTH>=40";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE account_card CHANGE COLUMN CS CS VARCHAR(40) NULL;";
                data.Execute(ls_sql);
            }
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='account_card_bak' and column_name='cs' and CHARACTER_MAXIMUM_LENGTH>=40";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE account_card_bak CHANGE COLUMN CS CS VARCHAR(40) NULL;";
                data.Execute(ls_sql);
            }
            // NATURE gets a fixed text default so existing voucher types receive a value when the
            // column is added.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='wkq_type' and column_name='nature'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table wkq_type add NATURE VARCHAR(30) NOT NULL DEFAULT '代金券' after name;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='wkq_type' and column_name='type'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table wkq_type add TYPE VARCHAR(30) NOT NULL DEFAULT '' after ENDDATE;";
                data.Execute(ls_sql);
            }
            // SEND_AMOU is a nullable INT defaulting to 0, placed after SUM_SELL.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='wkq_rule' and column_name='send_amou'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table wkq_rule add SEND_AMOU INT NULL DEFAULT 0 after SUM_SELL;";
                data.Execute(ls_sql);
            }
            // salefq_info gains STYPE after VIP_TYPE and ORGAN after BILLID, both NOT NULL with
            // empty defaults.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='salefq_info' and column_name='stype'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table SALEFQ_info ADD STYPE VARCHAR(30) NOT NULL DEFAULT '' AFTER VIP_TYPE;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='salefq_info' and column_name='organ'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table SALEFQ_INFO ADD ORGAN VARCHAR(20) NOT NULL DEFAULT '' AFTER BILLID;";
                data.Execute(ls_sql);
            }
            // INTEGRAL_ALL goes after the INTEGRAL column added earlier in this method.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='sales' and column_name='integral_all'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table SALES ADD INTEGRAL_ALL decimal(12,2) null AFTER INTEGRAL";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='sales_bak' and column_name='integral_all'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table SALES_BAK ADD INTEGRAL_ALL decimal(12,2) null AFTER INTEGRAL";
                data.Execute(ls_sql);
            }
            // XJ goes after the LINE_NO column added earlier in this method.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='sales' and column_name='XJ'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table SALES ADD XJ decimal(12,2) null AFTER LINE_NO";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='sales_bak' and column_name='XJ'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table SALES_BAK ADD XJ decimal(12,2) null AFTER LINE_NO";
                data.Execute(ls_sql);
            }
            // PLATE_NO is a nullable VARCHAR(100) placed after EMAIL.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='vip_customers' and column_name='PLATE_NO'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE VIP_CUSTOMERS ADD PLATE_NO varchar(100) null AFTER EMAIL;";
                data.Execute(ls_sql);
            }
            // batch_client gains a nullable RATE NUMERIC(12,2) column after GRADE.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='batch_client' and column_name='rate'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table batch_client add RATE numeric(12,2) null after GRADE;";
                data.Execute(ls_sql);
            }
            // system_config STATE is NOT NULL with a fixed text default, placed after TITLE.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='system_config' and column_name='state'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table system_config add STATE VARCHAR(10) NOT NULL DEFAULT '正常' after TITLE;";
                data.Execute(ls_sql);
            }
            // REMARK and MOREITEM are both placed directly after BILL_TYPE. When both are added in
            // one run, the order becomes BILL_TYPE, MOREITEM, REMARK.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='integral_info' and column_name='remark'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table INTEGRAL_INFO add REMARK VARCHAR(50) DEFAULT '' NOT NULL after BILL_TYPE;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='integral_info' and column_name='moreitem'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table INTEGRAL_INFO add MOREITEM VARCHAR(200)  DEFAULT '' NOT NULL after BILL_TYPE;";
                data.Execute(ls_sql);
            }
            // LINE_NO is NOT NULL DEFAULT 0 after CODE in sell_waste_disc.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='sell_waste_disc' and column_name='line_no'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table sell_waste_disc add LINE_NO INT NOT NULL DEFAULT 0 after CODE;";
                data.Execute(ls_sql);
            }
            // The test is strictly greater than 40, so a KD of exactly 40 is raised to 50.
            ls_sql = "select 1 from information_schema.columns where table_schema=database() and table_name='integral_info' and column_name='kd' and CHARACTER_MAXIMUM_LENGTH>40";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE INTEGRAL_INFO CHANGE COLUMN KD KD VARCHAR(50) NOT NULL DEFAULT '';";
                data.Execute(ls_sql);
            }
            // This lookup is written with LIKE rather than string.Format. It matches the
            // integral_info table under the current schema and the index named pk_integral_info.
            ls_sql = "select 1 from information_schema.INNODB_SYS_TABLES INNODB_SYS_TABLES,information_schema.INNODB_SYS_INDEXES INNODB_SYS_INDEXES\r\nwhere INNODB_SYS_INDEXES.table_id = INNODB_SYS_TABLES.table_id\r\n\tand INNODB_SYS_TABLES.name like '%/%'\r\n \tand INNODB_SYS_TABLES.name like concat(database(),'/integral_info')\r\n\tand INNODB_SYS_INDEXES.name='pk_integral_info';";
            if (data.Exists(ls_sql))
            {
                // The index is dropped when the lookup finds it. A failed drop is ignored and the
                // remaining steps still run.
                try
                {
                    ls_sql = "ALTER TABLE integral_info DROP INDEX PK_INTEGRAL_INFO;";
                    data.Execute(ls_sql);
                }
                catch
                {
                }
            }
            // receiver gains a nullable MOREITEM VARCHAR(200) column after REMARK.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='receiver' and column_name='moreitem'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table receiver add MOREITEM VARCHAR(200) NULL after REMARK;";
                data.Execute(ls_sql);
            }
            // STYLE is NOT NULL DEFAULT 0 after spell.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='commodity' and column_name='style'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table commodity add STYLE INT NOT NULL DEFAULT 0 after spell;";
                data.Execute(ls_sql);
            }
            // MARK must exist before the COMMODITY_MARK index step below, which indexes it.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='commodity' and column_name='mark'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table commodity add MARK VARCHAR(30) default '' not NULL after SALEADD;";
                data.Execute(ls_sql);
            }
            // SFLAG defaults to 1 and is NOT NULL, placed after JJFS.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='commodity' and column_name='sflag'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table commodity add SFLAG INT DEFAULT 1 NOT NULL after JJFS;";
                data.Execute(ls_sql);
            }
            // The template is filled with upper-case names here. The index is created only when no
            // catalog row matches.
            ls_sql = string.Format("select 1 from information_schema.INNODB_SYS_TABLES INNODB_SYS_TABLES,information_schema.INNODB_SYS_INDEXES INNODB_SYS_INDEXES\r\nwhere INNODB_SYS_INDEXES.table_id = INNODB_SYS_TABLES.table_id\r\n\tand INNODB_SYS_TABLES.name=concat(database(),'/{0}') \r\n\tand INNODB_SYS_INDEXES.name='{1}';", "COMMODITY", "COMMODITY_MARK");
            if (!data.Exists(ls_sql))
            {
                ls_sql = "CREATE INDEX COMMODITY_MARK ON COMMODITY(MARK);";
                data.Execute(ls_sql);
            }
            // sys_token PARM is converted to nullable LONGTEXT unless its data_type is already
            // longtext.
            ls_sql = "select data_type from information_schema.columns where table_schema=database() and table_name='sys_token' and column_name='parm' and data_type='longtext'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "ALTER TABLE sys_token CHANGE COLUMN PARM PARM LONGTEXT NULL;";
                data.Execute(ls_sql);
            }
            // AUTHCODE is added after LRC. MANAGER in the next block is placed after AUTHCODE.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='vip_cards' and column_name='AUTHCODE'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table vip_cards add AUTHCODE VARCHAR(20) NULL after LRC;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='vip_cards' and column_name='manager'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table vip_cards add MANAGER VARCHAR(30) NULL after AUTHCODE;";
                data.Execute(ls_sql);
            }
            // CODE is NOT NULL with an empty default after billid, added separately to
            // account_integral and its backup.
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='account_integral' and column_name='code'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table account_integral add CODE VARCHAR(30) NOT NULL DEFAULT '' after billid;";
                data.Execute(ls_sql);
            }
            ls_sql = "select column_name from information_schema.columns where table_schema=database() and table_name='account_integral_bak' and column_name='code'";
            if (!data.Exists(ls_sql))
            {
                ls_sql = "alter table account_integral_bak add CODE VARCHAR(30) NOT NULL DEFAULT '' after billid;";
                data.Execute(ls_sql);
            }
        }
    }
}
