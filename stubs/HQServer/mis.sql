-- A third-party shop system (MIS) of the 正禾软件 / JALMEVIK kind (ShopExchange_prinelix) for the
-- ShopExchange jobs: run by `HQServer.exe load` in the database mis, after the PUMA tables that
-- ExData_Function creates there and after hq.sql. Its goods, barcodes and stock go to the HQ through the
-- database exchange; the HQ's sales come back into its sell_waste_day.
drop table commodity;
create table commodity like db502276.commodity;
drop table sell_waste_day;
create table sell_waste_day like db502276.sell_waste_day;
create table sell_waste_tmp like db502276.sell_waste_day;
create table cur_stock(
    CORPID varchar(30) not null,
    ORGAN varchar(16) not null,
    DEPART varchar(10) not null,
    CODE varchar(16) not null,
    AMOUNT numeric(12,4) not null default 0,
    SUM_COST numeric(12,2) not null default 0,
    PROVIDER varchar(10) null,
    JYFS varchar(10) null,
    MODITIME timestamp not null default current_timestamp on update current_timestamp,
    primary key(depart, code)
);
-- the MIS's own tables behind the adapter's other items (ShopExchange.ShopExchangeList)
create table provider(CORPID varchar(30) not null, CODE varchar(10) not null primary key, NAME varchar(60) null,
    LINKMAN varchar(20) null, PHONE varchar(20) null, JYFS varchar(10) null, DISC_TYPE varchar(10) null,
    STATE varchar(10) not null default '正常',
    MODITIME timestamp not null default current_timestamp on update current_timestamp);
create table provider_price(CORPID varchar(30) not null, PROVIDER varchar(10) not null, CODE varchar(16) not null,
    PRICE decimal(12,2) null, MODITIME timestamp not null default current_timestamp on update current_timestamp,
    primary key(provider, code));
create table specicost_info(CORPID varchar(30) not null, BILLID varchar(30) not null, ORGAN varchar(16) null,
    CODE varchar(16) not null, PROVIDER varchar(10) null, SPEC_COSTPRICE decimal(12,4) null, STARTDATE datetime null, ENDDATE datetime null,
    MODITIME timestamp not null default current_timestamp on update current_timestamp, primary key(billid, code));
create table personnel(CORPID varchar(30) not null, CODE varchar(20) not null primary key, NAME varchar(30) null,
    PASSWORD varchar(60) null, SEX varchar(4) null, ID_TYPE varchar(10) null, ID_CARD varchar(30) null,
    BIRTHDAY datetime null, FOLK varchar(10) null, APPOINTMENT varchar(20) null, DEPARTMENT varchar(20) null,
    WORKPHONE varchar(20) null, HOMEPHONE varchar(20) null, MOBILE varchar(20) null, EMAIL varchar(60) null,
    QQ varchar(20) null, ADDRESS varchar(60) null, INDATE datetime null, OUTDATE datetime null,
    STATE varchar(10) not null default '正常', ORGAN varchar(16) null, REMARK varchar(60) null, OPERATOR varchar(20) null,
    NATURE varchar(20) null, APPNAME varchar(30) null, TYPE varchar(10) null, PUR_GROUP varchar(30) null,
    RECEIVE_GROUP varchar(30) null, RECDATE datetime null,
    MODITIME timestamp not null default current_timestamp on update current_timestamp);
create table vip_books(CORPID varchar(30) not null, BOOK_ID varchar(30) not null primary key, NAME varchar(30) null,
    BALANCE decimal(12,2) not null default 0, MODITIME timestamp not null default current_timestamp on update current_timestamp);
create table operator_pur(CORPID varchar(30) not null, OPERATOR varchar(20) not null, ORGAN varchar(16) null,
    TYPE varchar(20) not null, SUBAPP_ID varchar(60) not null, STATE varchar(10) not null default '正常',
    MODITIME timestamp not null default current_timestamp on update current_timestamp, primary key(type, operator, subapp_id));
create table vip_card_jns(CORPID varchar(30) not null, BILLID varchar(30) not null, CARD_ID varchar(30) not null,
    MONEY decimal(12,2) not null default 0, BUSDATE datetime null,
    MODITIME timestamp not null default current_timestamp on update current_timestamp, primary key(billid, card_id));
create table contract_fee(CORPID varchar(30) not null, ID varchar(30) not null, PROVIDER varchar(10) null,
    FEE_CODE varchar(20) not null, MONEY decimal(12,2) not null default 0,
    MODITIME timestamp not null default current_timestamp on update current_timestamp, primary key(id, fee_code));

-- a Wusoft MIS's shop list (ShopExchange_Wusoft.GetServerList), beside the PUMA depart view
create table organ(CODE varchar(16) not null primary key, NAME varchar(40) not null, NATURE int not null, STATE varchar(10) not null default '正常');
insert into organ(code,name,nature) values('0001','总部',1),('0101','示例一店',2);

-- the column list the adapter reads (ShopExchange_prinelix.GetShopExchangeSyntax)
create view syscolumns as
    select table_name as tbname, column_name as name, ordinal_position as colid
    from information_schema.columns where table_schema=database();

insert into commodity(corpid,code,main_barcode,name,spec,sort,unit,costprice,price,memprice,provider,state,fitemid,fnumber) values
    ('502276','200001','6920000000011','绿茶','500ml','01','瓶',2.00,3.00,2.80,'P003','正常','1001','F200001'),
    ('502276','200002','6920000000028','饼干','200g','01','盒',4.50,6.80,6.50,'P003','正常','1002','F200002');
insert into provider(corpid,code,name,linkman,jyfs,disc_type) values('502276','P003','示例食品厂','王经理','经销','A');
insert into personnel(corpid,code,name,organ,type) values('502276','2001','操作员丙','0101','用户');
insert into comm_barcode(corpid,barcode,code) values('502276','6920000000011','200001'),('502276','6920000000028','200002');
insert into cur_stock(corpid,organ,depart,code,amount,sum_cost,provider) values
    ('502276','0101','010101','200001',120,240.00,'P003'),('502276','0101','010101','200002',40,180.00,'P003');
