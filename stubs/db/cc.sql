-- The CC schema's own tables: meter programs and configurations, settings and groups.
CREATE TABLE meterprogram (meterprogramid int PRIMARY KEY, meterprogramcrc varchar(50));
CREATE TABLE meterprogramfactor (meterprogramfactorid int PRIMARY KEY, meterprogramfactorcrc varchar(50));
CREATE SEQUENCE METERCONFIGURATION_METERCONFIG;
CREATE TABLE meterconfiguration (meterconfigurationid int PRIMARY KEY, meterconfigurationcrc varchar(50));
CREATE TABLE lpsets (lpsetid int PRIMARY KEY, meterconfigurationid int);
CREATE TABLE lpchannels (lpsetid int, channelnumber int, datadefinitionid int, PRIMARY KEY (lpsetid, channelnumber));
CREATE TABLE servicelocation (servicelocationid int PRIMARY KEY, branchcode varchar(50));
CREATE TABLE endpointhistory (endpointhistoryid int PRIMARY KEY);
CREATE TABLE lcsbasicsetting (lcsbasicsettingid int PRIMARY KEY);
CREATE TABLE lcstempsetting (lcstempsettingid int PRIMARY KEY);
CREATE TABLE enrgyztnstrttimestng (enrgyztnstrttimestngid int PRIMARY KEY);
CREATE TABLE configurationgroups (configurationgroupid int PRIMARY KEY, name varchar(100));
CREATE TABLE securityconfiguration (configurationgroupid int PRIMARY KEY, encryptionmode int);
INSERT INTO configurationgroups VALUES
  (1, 'Security'), (2, 'CollectorSecurity'), (3, 'LGInventory'), (4, 'CollectorApplicationModel'),
  (5, 'SBS'), (6, 'SBSModelFamily'), (7, 'M2M'), (8, 'M2MModelFamily'), (9, 'Repeaters'),
  (10, 'RepeatersModelFamily'), (11, 'RepeatersHardwareModel'), (12, 'RepeatersFirmwarePlatform'),
  (13, 'HV'), (14, 'HVModelFamily');
INSERT INTO securityconfiguration VALUES (1, 1), (2, 1);
