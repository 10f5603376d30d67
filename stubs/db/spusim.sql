-- The SPU simulator's SQL Server database on PostgreSQL: the tables the bulk copies fill, and
-- SQL Server's sys.columns and OBJECT_ID for the Bulkloader console's column query.
CREATE VIEW sys.columns AS
  SELECT attrelid::int AS object_id, attname::text AS name, attnum::int AS column_id
  FROM pg_attribute WHERE attnum > 0 AND NOT attisdropped;
CREATE FUNCTION spusim.object_id(name text) RETURNS int LANGUAGE sql STABLE AS $$ SELECT to_regclass(name)::oid::int $$;

CREATE TABLE SPUSerialNumbers (spuId int PRIMARY KEY, serialNumber varchar(50));
-- Columns and types as the BulkCopyClasses name them.
CREATE TABLE SPUSimulationDataDfnLatValues (endPointId int, dataDefinitionId int, latestValue numeric, latestValueDate timestamp, previousLatestValue int, currentIntervalCount int, spuSimulatorId int);
CREATE TABLE SPUSimulationEndPtAllocation (endpointAllocationId int, endPointId int, channel int, phase char(1), lastPacketEndDate timestamp, packetNumSinceReset int, chState char(1), spuSimulatorId int, noiseOnly boolean, configurationGroupId int, endPointTypeId int, meterId int, firmwareVersion varchar(200));
CREATE TABLE SPUSimulationEndPtEncryptionInfo (endPointId int, encryptionMode smallint, encryptionKeyId int, encryptionKeyType smallint, hmacLength smallint, segmentKeySetId int, decryptionKeyId int, decryptionKeyType smallint);
CREATE TABLE SPUSimulationEndPtProperties (endPointId int, hwModelId int, meterModelId int, meterModeId int, wanAddress bigint, kHFactor int, kTFactor int, kFactor int, kvFactor int, kiFactor int, demandSubInterval int, demandInterval int, inputScalar int, meterConfigurationId int, lpChannels int, meshLayer smallint, bestNeighborSerialNumber int, installationDate timestamp, ConfirmResponse int);
CREATE TABLE SPUSimulationParameters (spuSimulatorId int, spuId int, multiSpuSlaveId int, endPointIdLow int, endPointIdHigh int, FODelay int, active int, rssDelay int, unitTestSpu boolean, version varchar(200), compressReply boolean, maxChannels int, readingDaysToKeep int, name varchar(200), autdUrl varchar(200), rfSendCommandsUrl varchar(200), autdTimeoutSeconds int, readingEventsEnabled boolean, spuSimServerId int, collectorTypeId int, organizationId int, collectorRadioSerialNumber int, comIPAddress varchar(200), commandResponsePort int, pushPacketPort int);
CREATE TABLE SPUSimulationRdgLogStatistics (readingLogStatisticId int, requestedReadingDate timestamp, startTime timestamp, endTime timestamp, totalWriteTime int, endPointCount int, spuSimulatorId int, interval boolean);

-- A sample target table for the Bulkloader console (README).
CREATE TABLE loadsample (id int, name varchar(50), amount numeric(10,2));
