-- The HQ's staging database exchange for the ShopExchange automatic transfer (WinPuma's
-- ShopExchange.ini [ServerTo]), and the HQ tables for the MIS's other items: run by
-- `HQServer.exe load` after hq.sql and mis.sql.
create table exchange.commodity like db502276.commodity;
create table exchange.comm_barcode like db502276.comm_barcode;
create table exchange.cur_stock like mis.cur_stock;
create table exchange.sell_waste_day like db502276.sell_waste_day;
create table exchange.table_lock like db502276.table_lock;
create table exchange.ms_updown like db502276.ms_updown;
create table exchange.wlface like db502276.wlface;

-- the HQ's copies of the MIS tables that the item exchange (ShopExchange.StartShopExProcess(string)) writes
create table db502276.cur_stock like mis.cur_stock;
create table db502276.provider like mis.provider;
create table db502276.provider_price like mis.provider_price;
create table db502276.specicost_info like mis.specicost_info;
create table db502276.personnel like mis.personnel;
create table db502276.vip_books like mis.vip_books;
create table db502276.vip_card_jns like mis.vip_card_jns;
create table db502276.contract_fee like mis.contract_fee;
create table db502276.operator_pur(CORPID varchar(30) not null, OPERATOR varchar(20) not null, ORGAN varchar(16) null,
    TYPE varchar(20) not null, SUBAPP_ID varchar(60) not null, STATE varchar(10) not null default '正常',
    KD varchar(120) not null primary key);
insert into db502276.cur_stock(corpid,organ,depart,code,amount,sum_cost,provider) values
    ('502276','0101','010101','000001',300,240.00,'P001'),('502276','0101','010101','000002',50,400.00,'P001');
insert into db502276.provider(corpid,code,name,jyfs,disc_type) values('502276','P001','示例饮料公司','经销','A'),('502276','P002','示例日化公司','联营','B');
