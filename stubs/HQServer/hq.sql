-- Sample head office (HQ) data for the HQ stand-in: run by `HQServer.exe load` in db502276,
-- after the PUMA tables that ExData_Function creates.
-- The licence check stays in force: sys_licenses holds no row for any machine, and
-- unpointx.system_config holds no SYSTEM CORPID row.

create table unpointx.system_config(
    CORPID varchar(16) not null,
    CODE varchar(20) not null,
    MESSAGE varchar(200) null,
    primary key(corpid, code)
);
create table unpointx.sys_licenses(
    CORPID varchar(16) not null,
    MAC varchar(40) not null primary key,
    WORKSTATION varchar(60) null,
    IPADDRESS varchar(40) null,
    MODITIME timestamp not null default current_timestamp on update current_timestamp
);

-- HQ-only tables the program reads
create table window_config(
    ND int auto_increment primary key,
    CORPID varchar(30) not null,
    OPERATOR varchar(20) not null,
    `WINDOW` varchar(40) not null,
    CODE varchar(30) not null,
    TITLE varchar(60) null,
    MESSAGE varchar(200) null,
    STATE varchar(10) not null default '正常',
    MODITIME timestamp not null default current_timestamp on update current_timestamp
);
create table adjust_fath(
    ID varchar(30) not null primary key,
    CORPID varchar(30) not null,
    BILL_TYPE varchar(30) null,
    VERIFIER varchar(20) null,
    MODITIME timestamp not null default current_timestamp on update current_timestamp
);
create table operator_log(
    ND int auto_increment primary key,
    CORPID varchar(30) null,
    OPRTIME timestamp(3) not null default current_timestamp(3),
    OPRCODE varchar(20) null,
    OPRNAME varchar(30) null,
    WORKSTATION varchar(60) null,
    OPRINFO varchar(2000) null
);
create table wlface(
    CORPID varchar(30) not null,
    TBNAME varchar(30) not null,
    DEPART varchar(10) not null default '',
    CODE varchar(30) null,
    MODITIME datetime null,
    primary key(corpid, tbname)
);
create table table_lock(
    NAME varchar(30) not null primary key,
    RECDATE datetime not null
);

-- the HQ's sell_data has the KD that ExData_Function's sell_data download reads as the shop's ID
alter table sell_data add KD varchar(50) not null default '';

-- the HQ numbers its own keymap rows: Mis2Puma's night run (before 7 o'clock) inserts them with no ID
alter table keymap modify ID varchar(30) not null default (uuid_short());

-- the HQ's commodity and sell_waste_day are wider than the shop's: the columns the ShopExchange merge
-- (ShopExchange.StartShopExProcess) writes and reads
alter table commodity modify DEPART char(10) not null default '',
    add MAIN_BARCODE varchar(20) null, add PrepnType varchar(20) null, add CLASS varchar(20) null,
    add PACKAGE varchar(20) null, add PkgNum numeric(12,4) null, add CONVERSION numeric(12,4) null,
    add MINPRICE decimal(12,2) null, add INVOICE varchar(20) null, add SALETAX decimal(8,6) null,
    add SPECTAX decimal(8,6) null, add KEEPDAY int null, add ValiDAY int null, add GRADE varchar(20) null,
    add COSTCHECK varchar(20) null, add OPERATOR varchar(20) null, add RECDATE datetime null,
    add PRICEDATE datetime null, add BALANCE varchar(20) null, add SEX varchar(10) null,
    add OTHERRATE decimal(8,4) null, add INVALIDDATE datetime null, add MINSEND numeric(12,4) null,
    add IFPACK int null, add IFSTOCK int null, add IFSPLIT int null, add CXFS varchar(20) null,
    add LOSEPRICE decimal(12,2) null, add MODITIME_FD datetime null, add RATE decimal(8,4) null,
    add FACTORY varchar(60) null, add SENDAGE varchar(20) null, add SEASON varchar(20) null,
    add IN_DATE datetime null, add LENGTH numeric(12,4) null, add WIDTH numeric(12,4) null,
    add HEIGHT numeric(12,4) null, add WEIGHT numeric(12,4) null, add TEST_MARKET varchar(20) null,
    add COMM_TYPE varchar(20) null, add SDATE_TYPE varchar(20) null, add SALE_START datetime null,
    add SALE_END datetime null, add UPC varchar(30) null, add REMARK varchar(60) null,
    add AuthorizedNo varchar(60) null, add ProductCode varchar(60) null, add FItemID varchar(30) null,
    add FNumber varchar(30) null;
alter table sell_waste_day add FItemID varchar(30) null, add FNumber varchar(30) null,
    add MODITIME timestamp not null default current_timestamp on update current_timestamp;
create table sell_waste_all like sell_waste_day;

-- bill numbers: GetServerBillid(corpid, billtype, prefix) = prefix + yyMMdd + a 4-digit running number
-- kept per company, bill type and prefix
create table sys_billid(
    CORPID varchar(30) not null,
    BILLTYPE varchar(30) not null,
    PREFIX varchar(30) not null,
    SEQ int not null default 0,
    primary key(corpid, billtype, prefix)
);
create function get_billid(as_corpid varchar(30), as_billtype varchar(30), as_prefix varchar(30)) returns varchar(60)
modifies sql data
begin
    insert into sys_billid(corpid,billtype,prefix,seq) values(as_corpid,as_billtype,as_prefix,1)
        on duplicate key update seq=seq+1;
    return concat(as_prefix, date_format(now(),'%y%m%d'),
        lpad((select seq from sys_billid where corpid=as_corpid and billtype=as_billtype and prefix=as_prefix),4,'0'));
end;

-- the HQ tables, bill-number and bill rules behind ShopExchange_prinelix's public calls
-- (UpdataToServer, UpCommodityToServer, GetBillFromServer, bill_treasurer, CheckDeviceInfo, ...)
insert into unpointx.system_config(corpid,code,message) values('502276','CORPID','502276');
alter table datachange_chi modify KD varchar(50) not null default (uuid());
create table sell_fath(CORPID varchar(30) not null, ID varchar(30) not null primary key, BUSDATE date null,
    BILLID varchar(60) null, ORGAN varchar(16) null, EXPORT varchar(16) null, IMPORT varchar(16) null,
    CLIENT varchar(30) null, POSID varchar(20) null, RECEID varchar(20) null, OPERATOR varchar(20) null,
    VIPNO varchar(40) null, VERIFIER varchar(20) null, RECDATE datetime null, VER_DATE datetime null,
    BILL_TYPE varchar(20) null, ORGAN_CODE varchar(16) null, OPAYMENT varchar(20) null,
    CASH decimal(12,2) null, ALIPAY decimal(12,2) null, WXZF decimal(12,2) null, TICKET decimal(12,2) null,
    CHEQUE decimal(12,2) null, CREDIT decimal(12,2) null, REBATE decimal(12,2) null, DEBIT decimal(12,2) null,
    SUM_OTHER decimal(12,2) null,
    MODITIME timestamp not null default current_timestamp on update current_timestamp);
create table sell_chi(CORPID varchar(30) not null, ID varchar(30) not null, CODE varchar(16) not null,
    BARCODE varchar(30) null, AMOUNT numeric(12,4) null, COSTPRICE numeric(12,4) null, SPEC_COSTPRICE numeric(12,4) null,
    PRICE decimal(12,2) null, CLIENT_PRICE decimal(12,2) null, BATCH_PRICE decimal(12,2) null, NATURE varchar(20) null,
    REMARK varchar(60) null, KD varchar(50) not null primary key, TICK int null);
create table commodity_req_fath(CORPID varchar(30) not null, ID varchar(30) not null primary key, BUSDATE datetime null,
    PROVIDER varchar(10) null, ORGAN varchar(16) null, CONTRACTID varchar(16) null, SORT varchar(20) null,
    BILLID varchar(40) null, MANAGER varchar(20) null, OPERATOR varchar(20) null, RECDATE datetime null,
    REMARK varchar(60) null, ACCTYPE varchar(10) null, JYFS varchar(10) null, HEA_DATE datetime null,
    TYPE varchar(20) null, BILL_TYPE varchar(20) null, ORGAN_CODE varchar(16) null);
create table commodity_req_chi like commodity;
alter table commodity_req_chi drop primary key, add ID varchar(30) not null first, add CODE_TITLE varchar(30) null,
    add DRUGCODE varchar(30) null, add PACK_CODE varchar(30) null, add PACK_BARCODE varchar(30) null,
    add PACK_PRICE decimal(12,2) null, add DOSEAGE varchar(30) null, add STORAGE varchar(30) null,
    add EATING varchar(30) null, add PLU varchar(10) null, add KD varchar(50) not null primary key, add TICK int null;
create table billdata_fath(CORPID varchar(30) not null, ID varchar(30) not null primary key, PROVIDER varchar(10) null,
    CONTRACTID varchar(16) null, BILLID varchar(40) null, SOURCEID varchar(30) null, TARGETID varchar(30) null,
    ORGAN varchar(16) null, EXPORT varchar(16) null, IMPORT varchar(16) null, CLIENT varchar(30) null,
    SORT varchar(20) null, BUSDATE datetime null, MANAGER varchar(20) null, VERIFIER varchar(20) null,
    TREASURER varchar(20) null, HEAD_TRE varchar(20) null, OPERATOR varchar(20) null, RECDATE datetime null,
    REMARK varchar(60) null, ACCTYPE varchar(10) null, JYFS varchar(10) null, ACC varchar(10) null,
    SELL_DAY int null, VER_DATE datetime null, TRE_DATE datetime null, HEA_DATE datetime null,
    SENDER varchar(20) null, RECEIVER varchar(20) null, MOREORGAN varchar(60) null, APPID varchar(30) null,
    LRC varchar(30) null, BILL_TYPE varchar(20) null, ORGAN_CODE varchar(16) null,
    MODITIME timestamp not null default current_timestamp on update current_timestamp);
create table billdata_chi(CORPID varchar(30) not null, ID varchar(30) not null, CODE varchar(16) not null,
    BARCODE varchar(30) null, AMOUNT numeric(12,4) null, COSTPRICE numeric(12,4) null, PRICE decimal(12,2) null,
    KD varchar(50) not null default (uuid()) primary key);
create table costadjust_fath like billdata_fath;
alter table costadjust_fath add STARTDATE datetime null, add ENDDATE datetime null;
create table costadjust_chi(ID varchar(30) not null, CODE varchar(16) not null, BARCODE varchar(30) null,
    AMOUNT numeric(12,4) null, COSTPRICE numeric(12,4) null, COST_NEW numeric(12,4) null,
    KD varchar(50) not null default (uuid()) primary key);
create table balance_fath(CORPID varchar(30) not null, ID varchar(30) not null primary key, PROVIDER varchar(10) null,
    ORGAN_CODE varchar(16) null, BUSDATE datetime null, STARTDATE datetime null, ENDDATE datetime null,
    VERIFIER varchar(20) null, SELL_COST decimal(12,2) null, SUM_BALA decimal(12,2) null, SUM_FEE decimal(12,2) null,
    BILL_TYPE varchar(20) not null default '厂商结算单');
create table balance_chi(ID varchar(30) not null, ACCOUNTDATE datetime null, VOUCHER varchar(30) null,
    RESUME varchar(30) null, SUM_COST decimal(12,2) null, STATE int not null default 1, RECED_SUM decimal(12,2) null,
    KD varchar(50) not null default (uuid()) primary key);
create table bill_treasurer(ID varchar(30) not null, BILL_TYPE varchar(20) not null, STATE int not null default 1,
    OPERATOR varchar(20) null, RECDATE datetime null, primary key(id, bill_type));
create table sys_device(CORPID varchar(30) not null, APPNAME varchar(30) not null, DEVID varchar(60) not null,
    DEVFACE varchar(60) null, MARK varchar(60) null, MODEL varchar(60) null, IMEI varchar(60) null, PHONE varchar(20) null,
    MAC varchar(40) null, IPADDRESS varchar(40) null, UserId varchar(30) null, UserName varchar(30) null,
    STATE varchar(10) not null default '正常', REMARK varchar(60) null,
    MODITIME timestamp not null default current_timestamp on update current_timestamp,
    FIRSTREGIST_TIME datetime null, LASTLOGIN_TIME datetime null, LOSEDATE datetime null, primary key(appname, devid));
create table sys_module(APPNAME varchar(30) not null, APPLICATION varchar(60) not null, OPTIONS varchar(200) null,
    primary key(appname, application));
create table provider_pass(CORPID varchar(30) not null, PROVIDER varchar(10) not null primary key, PASSWORD varchar(60) null,
    MODITIME timestamp not null default current_timestamp on update current_timestamp);

-- DataExchangeProcess: the server takes a pushed data-change bill as processed
create procedure up_exchange_process(as_corpid varchar(30), as_billid varchar(30), as_parm varchar(50))
    update datachange_fath set verifier='SYSTEM', ver_date=now() where id=as_billid;
-- the sale bill's verification after UpdataToServer(client_sell)
create procedure up_sell_verify(as_corpid varchar(30), as_id varchar(30), as_operator varchar(20))
    update sell_fath set verifier=as_operator, ver_date=now() where id=as_id;
-- bill_treasurer: a transfer bill taken in by the receiving shop
create procedure up_movein_treasurer(as_corpid varchar(30), as_id varchar(30), as_operator varchar(20), as_organ varchar(16), as_type varchar(20))
begin
    update billdata_fath set treasurer=as_operator, tre_date=now() where id=as_id;
    replace into bill_treasurer(id, bill_type, state, operator, recdate)
        select id, bill_type, 1, as_operator, now() from billdata_fath where id=as_id;
end;
-- a platform function (sys_module.options) that GetPlatformAPIJson calls through GetProcJson: stock of the codes asked
create procedure up_stock_query(code varchar(2000))
    select cur_stock.organ, cur_stock.depart, cur_stock.code, cur_stock.amount from cur_stock
        where find_in_set(cur_stock.code, code) order by cur_stock.code;

-- the sample company 502276 with its shop 0101, two POS terminals and a few goods
insert into system_config(corpid,code,message) values('502276','MS','0101');
insert into sys_organ(corpid,code,name,centerid,nature,state) values('502276','0001','总部','0001',1,'正常'),('502276','0101','示例一店','0001',2,'正常');
insert into sys_depart(corpid,organ,code,name,grade,nature,state) values('502276','0101','010101','一店卖场','1','M1','正常');
insert into poslist(corpid,posid,ipaddress,mac,guid,serverid,type,lastdate,statu,down) values
    ('502276','0101','127.0.0.1','','','0101','PUMA','2000-01-01','正常',0),
    ('502276','010101','127.0.0.2','','','0101','Maxpos','2000-01-01','正常',1),
    ('502276','010102','127.0.0.3','','','0101','Maxpos','2000-01-01','正常',1);
insert into comm_sort(corpid,code,name) values('502276','01','食品'),('502276','02','日用');
insert into commodity(corpid,code,depart,name,spec,sort,unit,costprice,price,memprice,provider,state) values
    ('502276','000001','010101','矿泉水','550ml','01','瓶',0.80,1.50,1.40,'P001','正常'),
    ('502276','000002','010101','方便面','五连包','01','袋',8.00,12.50,12.00,'P001','正常'),
    ('502276','000003','010101','洗衣粉','1kg','02','袋',9.00,15.80,15.00,'P002','正常');
insert into sell_data(id,corpid,depart,code,price,memprice,costprice,kd) values
    ('0101-000001','502276','010101','000001',1.50,1.40,0.80,'0101-000001'),
    ('0101-000002','502276','010101','000002',12.50,12.00,8.00,'0101-000002'),
    ('0101-000003','502276','010101','000003',15.80,15.00,9.00,'0101-000003');
insert into comm_barcode(corpid,barcode,code) values('502276','6901234500011','000001'),('502276','6901234500028','000002'),('502276','6901234500035','000003');
insert into billdata_fath(corpid,id,provider,organ,export,import,busdate,operator,verifier,bill_type,organ_code) values
    ('502276','0101YS0001','P001','0101','P001','010101',now(),'1001','1001','商品验收单','0101'),
    ('502276','0101DB0001',null,'0101','0001','010101',now(),'1001','1001','商品调拨单','0101');
insert into billdata_chi(corpid,id,code,barcode,amount,costprice,price) values
    ('502276','0101YS0001','000001','6901234500011',24,0.80,1.50),('502276','0101YS0001','000002','6901234500028',10,8.00,12.50),
    ('502276','0101DB0001','000003','6901234500035',5,9.00,15.80);
insert into sys_device(corpid,appname,devid,devface,state) values('502276','fox','PDA-01','PDA-01','正常'),('502276','fox','PDA-02','PDA-02','禁用');
insert into sys_module(appname,application,options) values('Fox','w_stock_query','up_stock_query');
insert into receiver(corpid,code,name,password,state) values('502276','1001','收银员甲','1001','正常'),('502276','1002','收银员乙','1002','正常');
