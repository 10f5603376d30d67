-- What given Oracle SQL needs in each schema of the stand-in: DUAL and USER_SEQUENCES
-- (LAST_NUMBER is the next value the sequence hands out).
CREATE VIEW dual AS SELECT 'X'::varchar AS dummy;
CREATE VIEW user_sequences AS
  SELECT upper(sequencename) AS sequence_name, COALESCE(last_value + increment_by, start_value) AS last_number
  FROM pg_sequences WHERE schemaname = current_schema();
