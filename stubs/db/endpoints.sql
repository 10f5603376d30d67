-- The endpoint tables of the head-end schemas (CC, M2M and SBS), columns as the loader's
-- control files and the named queries name them.
CREATE TABLE endpoints (endpointid int PRIMARY KEY, serialnumber bigint, endpointtypeid int, spuid int);
CREATE TABLE collectors (collectorid int PRIMARY KEY, cltrappedptid int);
CREATE TABLE meters (meterid int PRIMARY KEY);
CREATE TABLE eventlog (eventlogid int PRIMARY KEY);
CREATE SEQUENCE ENDPOINTS_ENDPOINTID_SEQ;
CREATE SEQUENCE COLLECTORS_COLLECTORID_SEQ;
CREATE SEQUENCE METERS_METERID_SEQ;
CREATE SEQUENCE RSSDEVICES_RSSDEVICEID_SEQ;
CREATE SEQUENCE EVENTLOG_EVENTLOGID_SEQ;
CREATE TABLE dvcprtclmap (dvcprtclmapid int PRIMARY KEY, dvcprtclsrcid varchar(50), dvcprtclsvcnm varchar(100));
CREATE TABLE layerinfo (layerinfoid int PRIMARY KEY);
CREATE TABLE nmsserverdetails (nmsserverid int PRIMARY KEY, ipaddress varchar(50), subnet varchar(60));
