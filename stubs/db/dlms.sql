-- The DLMS schema's tables.
CREATE TABLE meter (meterid bigint, meterno varchar(400), firmwareversion varchar(400), metermodelid bigint, endpointserialno bigint, isusable bigint, lastupdatedby varchar(400), lastupdateddate varchar(400), isinitpushrcvd bigint, mapid bigint, initpushdatetime varchar(400));
CREATE TABLE meterconfig (meterconfigid bigint, meterid bigint, packageid bigint, lpintervallength bigint, pduversion numeric, pduname varchar(400), lastupdatedby varchar(400), lastupdateddate varchar(400), isinconfigstate bigint);
CREATE SEQUENCE METER_SEQ;
CREATE SEQUENCE METERCONFIG_SEQ;
CREATE TABLE package (packageid int PRIMARY KEY, packagecrc varchar(50), byterepresentation bytea, lastupdatedby varchar(50), lastupdateddate timestamp, crtclcnfgrtncrc varchar(50));
CREATE TABLE dataelmtconfig (dataelmtconfigid int PRIMARY KEY, dataelmtid int, scalar int, unit varchar(20), precision int, lengthofdatatype int, lastupdatedby varchar(50), lastupdateddate timestamp);
CREATE TABLE datapacket (datapacketid int PRIMARY KEY, datapacketcrc varchar(50), isdatetimesensitive int, isnmbrofrecordsincluded int, datapacketlength int, datetimedatatypeid int, lastupdatedby varchar(50), lastupdateddate timestamp, datetimechannelnum int);
CREATE TABLE datapcktelmtconfigmap (datapacketid int, dataelmtconfigid int, sequencenumber int, lastupdatedby varchar(50), lastupdateddate timestamp);
CREATE TABLE pckgpcktmap (packageid int, datapacketid int, mappingcode varchar(20), description varchar(200), lastupdatedby varchar(50), lastupdateddate timestamp);
