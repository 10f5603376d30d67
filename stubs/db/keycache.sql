-- The key cache schema's tables.
CREATE TABLE keys (serialnumber bigint);
CREATE TABLE kek_keys (kekid int PRIMARY KEY);
