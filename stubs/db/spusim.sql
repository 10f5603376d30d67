-- The SPU simulator's SQL Server database on PostgreSQL: the tables the bulk copies fill, and
-- SQL Server's sys.columns and OBJECT_ID for the Bulkloader console's column query.
CREATE VIEW sys.columns AS
  SELECT attrelid::int AS object_id, attname::text AS name, attnum::int AS column_id
  FROM pg_attribute WHERE attnum > 0 AND NOT attisdropped;
CREATE FUNCTION spusim.object_id(name text) RETURNS int LANGUAGE sql STABLE AS $$ SELECT to_regclass(name)::oid::int $$;

CREATE TABLE SPUSerialNumbers (spuId int PRIMARY KEY, serialNumber varchar(50));
CREATE TABLE SPUSimulationParameters (spuSimulatorId int PRIMARY KEY, spuId int);

-- A sample target table for the Bulkloader console (README).
CREATE TABLE loadsample (id int, name varchar(50), amount numeric(10,2));
