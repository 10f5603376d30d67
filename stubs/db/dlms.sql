-- The DLMS schema's tables.
CREATE TABLE meter (meterid int PRIMARY KEY);
CREATE TABLE meterconfig (meterconfigid int PRIMARY KEY);
CREATE SEQUENCE METER_SEQ;
CREATE SEQUENCE METERCONFIG_SEQ;
CREATE TABLE package (packageid int PRIMARY KEY, packagecrc varchar(50), byterepresentation bytea, lastupdatedby varchar(50), lastupdateddate timestamp, crtclcnfgrtncrc varchar(50));
