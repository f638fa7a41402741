-- Local settings of this machine: points every database server of o_database_server at this
-- machine (127.0.0.1, database dorlefen, login brinetro), after schema.sql.
-- Port: the port MariaDB runs on, taken from @port when the caller sets it, else 3306:
--   mariadb -u root -e "SET @port = 3307; SOURCE 001_BrineTro/sql/settings.sql;"
-- Password: 'brinetro' encoded with Omni_Class_Crypt.SerializeBase64Omni.
-- Servers: 1 the VellaFen 66 line (stations, packs), 3 the default result server, 5 TORBENO 671,
-- 7 Corvus 652, 9 RaldaBex; 11 and 51 are the result servers that Omni_Class_Production_Item_Log
-- writes as default (Production_Server + "1") for production servers 1 and 5.
USE `dorlefen`;
SET @port = IFNULL(@port, 3306);

DELETE FROM `o_database_server` WHERE `Server_ID` IN (1, 3, 5, 7, 9, 11, 51);
INSERT INTO `o_database_server` (`Server_ID`, `Description`, `Database`, `IP`, `Port`, `User`, `Password`) VALUES
  (1, 'VellaFen 66 line', 'dorlefen', '127.0.0.1', @port, 'brinetro', 'YnJpbmV0cm8='),
  (3, 'Results', 'dorlefen', '127.0.0.1', @port, 'brinetro', 'YnJpbmV0cm8='),
  (5, 'TORBENO 671', 'dorlefen', '127.0.0.1', @port, 'brinetro', 'YnJpbmV0cm8='),
  (7, 'Corvus 652', 'dorlefen', '127.0.0.1', @port, 'brinetro', 'YnJpbmV0cm8='),
  (9, 'RaldaBex', 'dorlefen', '127.0.0.1', @port, 'brinetro', 'YnJpbmV0cm8='),
  (11, 'Results of server 1', 'dorlefen', '127.0.0.1', @port, 'brinetro', 'YnJpbmV0cm8='),
  (51, 'Results of server 5', 'dorlefen', '127.0.0.1', @port, 'brinetro', 'YnJpbmV0cm8=');
