-- The key cache schema's tables.
CREATE TABLE keydrvtnkeys (keyid varchar(400), serialnumber bigint, keytypeid bigint, kekid bigint, key varchar(400), keycreatedtm varchar(400), lastupdatedate varchar(400), lastupdateuser varchar(400), keystoreflg bigint);
CREATE TABLE keys (keyid varchar(400), serialnumber bigint, keytypeid bigint, kekid bigint, key varchar(400), keycreatedtm varchar(400), lastupdatedate varchar(400), lastupdateuser varchar(400), keystoreflg bigint);
CREATE TABLE kek_keys (kekid int PRIMARY KEY);
