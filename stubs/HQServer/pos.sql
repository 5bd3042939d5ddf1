-- Sample sales of one POS terminal for the POS stand-in: run by `HQServer.exe pos` in maxpos after the
-- MAXPOS tables that ExData_Function creates; {posid} is the terminal's posid.
insert into sell_waste_day(corpid,selldate,posid,receipt,receid,code,amount,sum_sell,depart,price,type,payment,state,barcode,kd,selltime) values
    ('502276',now() - interval 2 hour,'{posid}','0001','1001','000001',2,3.00,'010101',1.50,'销售','现金',0,'6901234500011','{posid}-sw-1',now() - interval 2 hour),
    ('502276',now() - interval 1 hour,'{posid}','0002','1001','000002',1,12.50,'010101',12.50,'销售','会员卡',0,'6901234500028','{posid}-sw-2',now() - interval 1 hour);
insert into sell_waste_disc(corpid,selldate,posid,receipt,receid,code,line_no,amount,sum_sell,depart,discount,price,type,state,kd,selltime) values
    ('502276',now() - interval 1 hour,'{posid}','0002','1001','000002',1,1,12.50,'010101',0.50,12.50,'满省',0,'{posid}-sd-1',now() - interval 1 hour);
insert into account_integral(busdate,book_id,card_id,card_face,organ,depart,billid,code,resume,sum_price,integral,state,posid,receid,receipt,kd) values
    (now() - interval 1 hour,'B1','V0001','V0001','0101','010101','{posid}-0002','000002','消费',12.50,12,1,'{posid}','1001','0002','{posid}-ai-1');
insert into account_card(busdate,book_id,card_id,card_face,billid,resume,nature,acceptid,sum_sell,money,state,organ,depart,posid,receid,receipt,balance,kd) values
    (now() - interval 1 hour,'B1','V0001','V0001','{posid}-0002','消费','储值卡','1001',12.50,12.50,1,'0101','010101','{posid}','1001','0002',87.50,'{posid}-ac-1');
insert into account_coup(busdate,book_id,card_id,card_face,card_num,billid,resume,card_type,nature,acceptid,sum_sell,money,state,organ,depart,posid,receid,receipt,kd) values
    (now() - interval 2 hour,'B1','V0001','V0001','Q0001','{posid}-0001','使用','代金券','抵用','1001',3.00,1.00,1,'0101','010101','{posid}','1001','0001','{posid}-cp-1');
insert into vip_orders(paytype,busdate,billid,organ,depart,posid,receid,receipt,payment,card_id,card_face,sum_pay,state,status) values
    ('微信',now() - interval 2 hour,'{posid}-o1','0101','010101','{posid}','1001','0001','微信','V0001','V0001',3.00,1,1);
