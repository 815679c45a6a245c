-- A few rows a table for the tests and the example.
insert into dictcompanyparent values (1, 2), (2, 1);
insert into dictcompany values (1), (2);
insert into dictdept values (1, '调度部'), (2, '车队'), (3, '安全部');
insert into dictcargroup values (1, 1), (2, 2);
insert into dictcartype values (1, '货车'), (2, '客车');
insert into dictgpsvt values (1);
insert into dictfuel values (1);
insert into dictroute values (1), (2);
insert into dictsp values (1, '移动'), (2, '联通');
insert into dictdriver (nodriver, cdrivercode, cdrivername, noparent, nocompany, bphoto) values
  (1, 'D01', '张三', 1, 1, '\x0102'), (2, 'D02', '李四', 1, 1, null), (3, 'D03', '王五', 2, 2, null);
insert into dictcar (nocar, ccarcode, csimcode, nocompany, nodept, nodriver, noparent, bcarphoto) values
  (1, '京A001', '13900000001', 1, 1, 1, 1, '\x0a0b'), (2, '京A002', '13900000002', 1, 2, 2, 1, null),
  (3, '京A003', null, 2, 3, 3, 2, null);
insert into gps_usercardict values (1, 1), (1, 2), (2, 3);
insert into rela_gpscar_area values (2, '京A001'), (1, '京A002'), (1, '京A001');
insert into gps_car_sensitivearea values (1, '京A001');
insert into gps_car_parking values (1, '京A002');
insert into 区域报警 (mi_prinx, name) values (1, '区域一');
insert into 面县界 values (5, '\x050505');
insert into 敏感信息点 (mi_prinx, cname) values (1, '加油站');
insert into 停车范围 (mi_prinx, cparkname, noparent) values (1, '停车场', 1);
insert into 车辆线路 (mi_prinx, name) values (1, '线路一'), (3, '线路三');
