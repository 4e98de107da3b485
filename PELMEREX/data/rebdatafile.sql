-- Product catalogue (rebdatafile.mdb, an SQLite file despite its name) for PELMEREX: the schema the
-- program reads and SAMPLE DATA only: one made-up injection mortar with plausible EC2-style values
-- (bond resistance fbd in N/mm2 per concrete class, cmin = max(a + b*lv, c*diameter) in mm), not a
-- real product or approval.
-- Build it in the unpack folder with: sqlite3 <unpack folder>/rebdatafile.mdb < rebdatafile.sql
CREATE TABLE Datafile (ID INTEGER, UserID INTEGER, Name TEXT);
CREATE TABLE Family (ID INTEGER, imgID INTEGER, DatafileID INTEGER, parentID INTEGER, userID INTEGER, OldID TEXT, OldParentID TEXT, sort INTEGER, short_term_temp REAL, long_term_temp REAL, dry BOOLEAN, wet BOOLEAN, installationID INTEGER);
CREATE TABLE family_information (ID INTEGER, familyID INTEGER, languageID INTEGER, anchor TEXT, approval TEXT, type TEXT, text TEXT, PdfID INTEGER, PdfApprovalID INTEGER);
CREATE TABLE family_drilling_method (ID INTEGER, familyID INTEGER, drilling_method_ID INTEGER);
CREATE TABLE Drilling_method (ID INTEGER, userID INTEGER, diamWithout INTEGER, cmin_a_without_dmin NUMERIC, cmin_b_without_dmin NUMERIC, cmin_c_without_dmin NUMERIC, cmin_a_without_dmaj NUMERIC, cmin_b_without_dmaj NUMERIC, cmin_c_without_dmaj NUMERIC, diam_with INTEGER, cmin_a_with_dmin NUMERIC, cmin_b_with_dmin NUMERIC, cmin_c_with_dmin NUMERIC, cmin_a_with_dmaj NUMERIC, cmin_b_with_dmaj NUMERIC, cmin_c_with_dmaj NUMERIC, method TEXT);
CREATE TABLE drilling_method_information (ID INTEGER, drillingMethodID INTEGER, languageID INTEGER, translation TEXT);
CREATE TABLE Ult_bond_resistance (ID INTEGER, fam_drilling_ID INTEGER, rebar_diam INTEGER, C12_15 NUMERIC, C16_20 NUMERIC, C20_25 NUMERIC, C25_30 NUMERIC, C30_37 NUMERIC, C35_45 NUMERIC, C40_50 NUMERIC, C45_55 NUMERIC, C50_60 NUMERIC);
CREATE TABLE Amplification_factor (ID INTEGER, Fam_drilling_ID INTEGER, rebar_diam INTEGER, C12_15 NUMERIC, C16_20 NUMERIC, C20_25 NUMERIC, C25_30 NUMERIC, C30_37 NUMERIC, C35_45 NUMERIC, C40_50 NUMERIC, C45_55 NUMERIC, C50_60 NUMERIC);
CREATE TABLE Installation_data (ID INTEGER, Fam_Drilling_ID INTEGER, Rebar_diam INTEGER, Drill_bit_diam INTEGER, Max_embed_depth INTEGER, Brush_diameter NUMERIC);
CREATE TABLE Drilling_method_diam (ID INTEGER, Fam_drilling_ID INTEGER, diameter INTEGER);
CREATE TABLE rebartype (ID INTEGER, userID INTEGER, name TEXT, fyk NUMERIC, ftk NUMERIC, euk NUMERIC);
CREATE TABLE helpfiles (ID INTEGER, wordID INTEGER);

INSERT INTO Datafile VALUES (1, 0, 'PELMEREX sample catalogue');
-- Temperatures in degrees C; installationID, PdfID and PdfApprovalID name PDF documents, 0 = none.
INSERT INTO Family VALUES (1, 101, 1, 0, 0, '', '', 1, 40, 24, 1, 1, 14);
INSERT INTO family_information VALUES
  (1, 1, 1, 'PELMEREX EP 500', 'ETA-00/0000 (sample)', 'Epoxy injection mortar', 'Injection mortar for post-installed rebar connections (sample data).', 12, 13),
  (2, 1, 2, '', 'ETA-00/0000 (esempio)', 'Malta epossidica da iniezione', 'Malta da iniezione per riprese di getto con ferri post-installati (dati di esempio).', 0, 0);
INSERT INTO family_drilling_method VALUES (1, 1, 1), (2, 1, 2);
-- Hammer drilling has a drilling-aid variant; compressed air drilling has none (diam_with 0, no values).
INSERT INTO Drilling_method VALUES
  (1, 0, 25, 30, 0.06, 2, 40, 0.06, 2, 25, 30, 0.02, 2, 40, 0.02, 2, 'Hammer drilling'),
  (2, 0, 25, 50, 0.08, 2, 60, 0.08, 2, 0, NULL, NULL, NULL, NULL, NULL, NULL, 'Compressed air drilling');
INSERT INTO drilling_method_information VALUES
  (1, 1, 1, 'Hammer drilling'), (2, 1, 2, 'Foratura a percussione'),
  (3, 2, 1, 'Compressed air drilling'), (4, 2, 2, 'Foratura ad aria compressa');
-- fbd as EC2 gives for good bond; compressed air drilling stops at 3.7 for diameters 25 to 32.
INSERT INTO Ult_bond_resistance VALUES
  (1, 1, 8, 1.6, 2.0, 2.3, 2.7, 3.0, 3.4, 3.7, 4.0, 4.3),
  (2, 1, 10, 1.6, 2.0, 2.3, 2.7, 3.0, 3.4, 3.7, 4.0, 4.3),
  (3, 1, 12, 1.6, 2.0, 2.3, 2.7, 3.0, 3.4, 3.7, 4.0, 4.3),
  (4, 1, 14, 1.6, 2.0, 2.3, 2.7, 3.0, 3.4, 3.7, 4.0, 4.3),
  (5, 1, 16, 1.6, 2.0, 2.3, 2.7, 3.0, 3.4, 3.7, 4.0, 4.3),
  (6, 1, 20, 1.6, 2.0, 2.3, 2.7, 3.0, 3.4, 3.7, 4.0, 4.3),
  (7, 1, 25, 1.6, 2.0, 2.3, 2.7, 3.0, 3.4, 3.7, 4.0, 4.3),
  (8, 1, 28, 1.6, 2.0, 2.3, 2.7, 3.0, 3.4, 3.7, 4.0, 4.3),
  (9, 1, 32, 1.6, 2.0, 2.3, 2.7, 3.0, 3.4, 3.7, 4.0, 4.3),
  (10, 2, 8, 1.6, 2.0, 2.3, 2.7, 3.0, 3.4, 3.7, 4.0, 4.3),
  (11, 2, 10, 1.6, 2.0, 2.3, 2.7, 3.0, 3.4, 3.7, 4.0, 4.3),
  (12, 2, 12, 1.6, 2.0, 2.3, 2.7, 3.0, 3.4, 3.7, 4.0, 4.3),
  (13, 2, 14, 1.6, 2.0, 2.3, 2.7, 3.0, 3.4, 3.7, 4.0, 4.3),
  (14, 2, 16, 1.6, 2.0, 2.3, 2.7, 3.0, 3.4, 3.7, 4.0, 4.3),
  (15, 2, 20, 1.6, 2.0, 2.3, 2.7, 3.0, 3.4, 3.7, 4.0, 4.3),
  (16, 2, 25, 1.6, 2.0, 2.3, 2.7, 3.0, 3.4, 3.7, 3.7, 3.7),
  (17, 2, 28, 1.6, 2.0, 2.3, 2.7, 3.0, 3.4, 3.7, 3.7, 3.7),
  (18, 2, 32, 1.6, 2.0, 2.3, 2.7, 3.0, 3.4, 3.7, 3.7, 3.7);
INSERT INTO Amplification_factor VALUES
  (1, 1, 8, 1.0, 1.0, 1.0, 1.0, 1.0, 1.1, 1.2, 1.3, 1.4),
  (2, 1, 10, 1.0, 1.0, 1.0, 1.0, 1.0, 1.1, 1.2, 1.3, 1.4),
  (3, 1, 12, 1.0, 1.0, 1.0, 1.0, 1.0, 1.1, 1.2, 1.3, 1.4),
  (4, 1, 14, 1.0, 1.0, 1.0, 1.0, 1.0, 1.1, 1.2, 1.3, 1.4),
  (5, 1, 16, 1.0, 1.0, 1.0, 1.0, 1.0, 1.1, 1.2, 1.3, 1.4),
  (6, 1, 20, 1.0, 1.0, 1.0, 1.0, 1.0, 1.1, 1.2, 1.3, 1.4),
  (7, 1, 25, 1.0, 1.0, 1.0, 1.0, 1.0, 1.1, 1.2, 1.3, 1.4),
  (8, 1, 28, 1.0, 1.0, 1.0, 1.0, 1.0, 1.1, 1.2, 1.3, 1.4),
  (9, 1, 32, 1.0, 1.0, 1.0, 1.0, 1.0, 1.1, 1.2, 1.3, 1.4),
  (10, 2, 8, 1.0, 1.0, 1.0, 1.0, 1.1, 1.2, 1.3, 1.4, 1.5),
  (11, 2, 10, 1.0, 1.0, 1.0, 1.0, 1.1, 1.2, 1.3, 1.4, 1.5),
  (12, 2, 12, 1.0, 1.0, 1.0, 1.0, 1.1, 1.2, 1.3, 1.4, 1.5),
  (13, 2, 14, 1.0, 1.0, 1.0, 1.0, 1.1, 1.2, 1.3, 1.4, 1.5),
  (14, 2, 16, 1.0, 1.0, 1.0, 1.0, 1.1, 1.2, 1.3, 1.4, 1.5),
  (15, 2, 20, 1.0, 1.0, 1.0, 1.0, 1.1, 1.2, 1.3, 1.4, 1.5),
  (16, 2, 25, 1.0, 1.0, 1.0, 1.0, 1.1, 1.2, 1.3, 1.4, 1.5),
  (17, 2, 28, 1.0, 1.0, 1.0, 1.0, 1.1, 1.2, 1.3, 1.4, 1.5),
  (18, 2, 32, 1.0, 1.0, 1.0, 1.0, 1.1, 1.2, 1.3, 1.4, 1.5);
-- Drill bit diameter, maximum embedment depth and brush diameter in mm.
INSERT INTO Installation_data VALUES
  (1, 1, 8, 12, 1000, 14),
  (2, 1, 10, 14, 1200, 16),
  (3, 1, 12, 16, 1500, 18),
  (4, 1, 14, 18, 1700, 20),
  (5, 1, 16, 20, 2000, 22),
  (6, 1, 20, 25, 2000, 27),
  (7, 1, 25, 32, 2000, 34),
  (8, 1, 28, 35, 2000, 37),
  (9, 1, 32, 40, 2000, 42),
  (10, 2, 8, 12, 1000, 14),
  (11, 2, 10, 14, 1200, 16),
  (12, 2, 12, 16, 1500, 18),
  (13, 2, 14, 18, 1700, 20),
  (14, 2, 16, 20, 2000, 22),
  (15, 2, 20, 25, 2000, 27),
  (16, 2, 25, 32, 2000, 34),
  (17, 2, 28, 35, 2000, 37),
  (18, 2, 32, 40, 2000, 42);
INSERT INTO Drilling_method_diam VALUES (1, 1, 8), (2, 1, 10), (3, 1, 12), (4, 1, 14), (5, 1, 16), (6, 1, 20), (7, 1, 25), (8, 1, 28), (9, 1, 32), (10, 2, 8), (11, 2, 10), (12, 2, 12), (13, 2, 14), (14, 2, 16), (15, 2, 20), (16, 2, 25), (17, 2, 28), (18, 2, 32);
INSERT INTO rebartype VALUES (1, 0, 'B500B', 500, 540, 5.0), (2, 0, 'B450C', 450, 540, 7.5);
INSERT INTO helpfiles VALUES (1, 1200);
