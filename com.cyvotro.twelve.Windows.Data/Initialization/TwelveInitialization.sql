-- Runs once, right after the tables of a new twelve store are created and before its system parameter
-- and certificate rows are seeded. The tables come from the model; nothing more is needed here.
SELECT 1;
