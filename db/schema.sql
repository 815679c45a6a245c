-- ClassSet: the tables and the view that csSet's SQL names, in their plainest form.
create table dictcompanyparent (noparent integer primary key, iorder integer);
create table dictcompany (ino_company integer primary key);
create table dictdept (nodept integer primary key, cdeptname text);
create table dictcargroup (nocargroup integer primary key, iorder integer);
create table dictcartype (nocartype integer primary key, ccartypename text);
create table dictgpsvt (novt integer primary key);
create table dictfuel (nofuel integer primary key);
create table dictroute (noroute integer primary key);
create table dictsp (nosp integer primary key, cspname text);
create table dictdriver (nodriver integer primary key, isex integer, cdrivercode text, cdrivername text,
  ibirthday integer, cphone text, cadd text, cmemo text, iworkdate integer, cidcardcode text, nosa integer,
  cnp text, cdriliccode text, cdricartype text, idrifristdate integer, ilifedate integer, noparent integer,
  nocompany integer, bphoto bytea);
create table dictcar (nocar integer primary key, csimcodesmall text, nodept integer, nocargroup integer,
  ccarcode text, nocartype integer, nodriver integer, nodeliveryman integer, cenginecode text, novt integer,
  csimcode text, csimpassword text, ivtinterval integer, icarcontent integer, ccardesc text, ccarbuydate text,
  ccarmemo text, icarstatus integer, dfx double precision, dfy double precision, prio integer,
  noroute1 integer, noroute2 integer, noroute3 integer, noroute4 integer, noroute5 integer,
  fodometer double precision, noroute integer, nocompany integer, fspeed double precision, idirection integer,
  ccomminfo text, isystime integer, istatus integer, ivtcommtime integer, fspeedmax double precision,
  cdirection text, nocolor integer, iseat integer, fecd double precision, nofuel integer, cvin text,
  fcarweight double precision, fload double precision, idatemake integer, fpricebuy double precision,
  imaintainmile integer, noparent integer, ilk integer, imile integer, iyx integer, iacc integer, isd integer,
  ikc integer, bcarphoto bytea);
create table gps_usercardict (ino_user integer, nocar integer, primary key (ino_user, nocar));
create view uv_gps_dictcar as select nocar, ccarcode, nocompany, nodept, noparent from dictcar;
create table rela_gpscar_area (areami_prinx integer, ccarcode text, primary key (areami_prinx, ccarcode));
create table gps_car_sensitivearea (mi_prinx integer, ccarcode text, primary key (mi_prinx, ccarcode));
create table gps_car_parking (mi_prinx integer, ccarcode text, primary key (mi_prinx, ccarcode));
create table 区域报警 (mi_prinx integer primary key, name text, memo text, code text, mi_style text,
  iflag integer, ctimebegin text, ctimeend text, itype integer, geoloc bytea);
create table 面县界 (gid integer primary key, geoloc bytea);
create table 敏感信息点 (mi_prinx integer primary key, cname text, cmemo text, cadd text, ctel text, ccode text,
  mi_style text);
create table 停车范围 (mi_prinx integer primary key, cparkname text, cparkmemo text, cparkcode text,
  noparent integer, mi_style text);
create table 车辆线路 (mi_prinx integer primary key, name text, ccarcode text, memo text, mi_style text,
  iflag integer);
