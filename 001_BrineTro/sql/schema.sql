-- Schema of the BrineTro library: database `dorlefen` with every table and column that the SQL of
-- 001_BrineTro/src uses, and the login the library connects with. Re-runnable: it drops and
-- re-creates the database, so it is meant for a fresh or a test server.
--   mariadb -u root < 001_BrineTro/sql/schema.sql
-- The servers listed in o_database_server (settings.sql) point back at this same database: the
-- tables reached through them (tan, config, Station, item_variants, pack_ids, result_eol_test,
-- tlu_*) share no name with the central o_* tables, so both sets live here side by side.
--
-- Conventions the C# code relies on:
-- * Flags are TINYINT without display width: the connector turns TINYINT(1) into a bool, whose
--   text "True" fails the code's  ToString() == "1"  tests.
-- * IDs that the INSERTs leave out are AUTO_INCREMENT; business IDs (Order_ID, Project_ID, ...)
--   come from o_tan / tan through Omni_Class_TAN and Omni_Class_NewID.
-- * XML results and label templates are LONGTEXT (read with ToString()), images are BLOBs (cast to
--   byte[]).
-- * Active defaults to 1 and `Delete` to 0; columns that INSERTs leave out are NULL-able or have
--   a default.

DROP DATABASE IF EXISTS `dorlefen`;
CREATE DATABASE `dorlefen` CHARACTER SET utf8mb4;
USE `dorlefen`;

-- ---------------------------------------------------------------------------------------------
-- Central tables (registry key "Dorlefen", server 0)
-- ---------------------------------------------------------------------------------------------

-- Database servers that Omni_Class_MySQL.Get_SQLServers / Get_SQLServer hand out by Server_ID.
-- Password holds the password encoded with Omni_Class_Crypt.SerializeBase64Omni. Server_ID 0 is
-- the registry address itself: no row with ID 0.
CREATE TABLE `o_database_server` (
  `Server_ID` INT NOT NULL PRIMARY KEY,
  `Description` VARCHAR(255) NULL,
  `Database` VARCHAR(64) NOT NULL,
  `IP` VARCHAR(255) NOT NULL,
  `Port` INT UNSIGNED NOT NULL,
  `User` VARCHAR(64) NOT NULL,
  `Password` VARCHAR(255) NOT NULL
);

-- Sequence numbers (Omni_Class_TAN.GetSetTan(name), Omni_Class_NewID.GetNewID): TableName is 'ID_' + name.
CREATE TABLE `o_tan` (
  `TableName` VARCHAR(100) NOT NULL PRIMARY KEY,
  `IDValue` INT NOT NULL
);

CREATE TABLE `o_config` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `Property` VARCHAR(255) NOT NULL,
  `Value` TEXT NULL
);

CREATE TABLE `o_user_rights` (
  `RightsID` INT NOT NULL PRIMARY KEY,
  `RightsName` VARCHAR(100) NOT NULL
  -- Every column after RightsName is one right (TINYINT NOT NULL DEFAULT 0, 1 = granted), named
  -- after the column (Omni_Class_UserRights.GetUserRightsParameter). The library names none.
);

-- Passwords, PINs and chip keys are stored encoded with Omni_Class_Crypt.SerializeBase64Omni.
CREATE TABLE `o_user` (
  `UserID` INT NOT NULL PRIMARY KEY,
  `UserName` VARCHAR(100) NOT NULL,
  `UserForename` VARCHAR(100) NULL,
  `UserSurname` VARCHAR(100) NULL,
  `UserPassword` VARCHAR(255) NULL,
  `UserPIN` VARCHAR(255) NULL,
  `UserChipkey` VARCHAR(255) NULL,
  `UserRightsID` INT NULL,
  `DisplayTopMost` TINYINT NULL,
  `DisplayStartFullScreen` TINYINT NULL,
  `UserImage` LONGBLOB NULL
);

CREATE TABLE `o_user_online` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `UserID` INT NOT NULL,
  `UserName` VARCHAR(100) NULL,
  `UserNameDisplay` VARCHAR(200) NULL,
  `DeviceName` VARCHAR(100) NULL,
  `DeviceNameDisplay` VARCHAR(200) NULL,
  `UserPosition` VARCHAR(200) NULL,
  `UserImage` LONGBLOB NULL,
  `UserInsertDateTime` DATETIME NULL
);

CREATE TABLE `o_user_message` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `UserID_From` INT NULL,
  `UserID_To` INT NULL,
  `Machine_From` VARCHAR(64) NULL,
  `Machine_To` VARCHAR(64) NULL,
  `UserReaded` TINYINT NOT NULL DEFAULT 0,
  `MessageDateTime` DATETIME NULL,
  `MessageContent` TEXT NULL
);

CREATE TABLE `o_user_message_individual_text` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `UserID` INT NOT NULL,
  `Position` INT NOT NULL,
  `IndividualText` VARCHAR(255) NULL
);

CREATE TABLE `o_user_layout` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `UserID` INT NOT NULL,
  `LayoutChoice` VARCHAR(100) NOT NULL,
  `LayoutContent` LONGTEXT NULL
);

-- One row per workstation (Machine = computer name). The INSERTs set only Machine and the
-- internet-access flags.
CREATE TABLE `o_machine` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `Machine` VARCHAR(64) NOT NULL,
  `DisplayName` VARCHAR(100) NULL,
  `IPAddressV4` VARCHAR(15) NULL,
  `Alive` DATETIME NULL,
  `InternetAccessRequest` TINYINT NOT NULL DEFAULT 0,
  `InternetAccessResponse` TINYINT NOT NULL DEFAULT 0,
  `InternetAccessPermanent` TINYINT NOT NULL DEFAULT 0,
  `VNCEnable` TINYINT NOT NULL DEFAULT 0,
  `VNCRequest` TINYINT NOT NULL DEFAULT 0,
  `VNCResponse` TINYINT NOT NULL DEFAULT 0,
  `ActionEnable` TINYINT NOT NULL DEFAULT 0,
  `Action` INT NOT NULL DEFAULT 0,
  `SingleSignOn` TINYINT NOT NULL DEFAULT 0,
  `SingleSignOffTemp` TINYINT NOT NULL DEFAULT 0,
  `Homeoffice` TINYINT NOT NULL DEFAULT 0,
  `OIPVersion` VARCHAR(50) NULL,
  `Station` INT NULL
);

-- Per-machine item settings: AdditionalDataDescription 'AvailableEndtest' marks the items a machine
-- tests; printer and PLC settings are further rows.
CREATE TABLE `o_machine_endtest_relation` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `Machine` VARCHAR(64) NOT NULL,
  `Item_ID` INT NOT NULL,
  `AdditionalDataType` VARCHAR(100) NULL,
  `AdditionalDataDescription` VARCHAR(100) NULL,
  `AdditionalDataValue` VARCHAR(255) NULL,
  `AdditionalDataChoice` INT NULL
);

CREATE TABLE `o_base_customer` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `Customer_ID` INT NOT NULL,
  `Customer_Number` VARCHAR(100) NULL,
  `Customer_Name1` VARCHAR(255) NULL,
  `Customer_Name2` VARCHAR(255) NULL,
  `Street` VARCHAR(255) NULL,
  `Street_Number` VARCHAR(20) NULL,
  `ZIP` VARCHAR(20) NULL,
  `City` VARCHAR(100) NULL,
  `Country` VARCHAR(100) NULL,
  `Active` TINYINT NOT NULL DEFAULT 1,
  `Delete` TINYINT NOT NULL DEFAULT 0
);

CREATE TABLE `o_base_item` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `Item_ID` INT NOT NULL,
  `CreatedUserID` INT NULL,
  `CreatedDateTime` DATETIME NULL,
  `ChangedUserID` INT NULL,
  `ChangedDateTime` DATETIME NULL,
  `Active` TINYINT NOT NULL DEFAULT 1,
  `Delete` TINYINT NOT NULL DEFAULT 0,
  `Item_Number` VARCHAR(100) NULL,
  `Item_Number_Customer` VARCHAR(100) NULL,
  `Item_Description` VARCHAR(255) NULL,
  `DefaultProjectID` INT NULL
);

CREATE TABLE `o_production_project` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `Project_ID` INT NOT NULL,
  `CreatedUserID` INT NULL,
  `CreatedDateTime` DATETIME NULL,
  `ChangedUserID` INT NULL,
  `ChangedDateTime` DATETIME NULL,
  `Active` TINYINT NOT NULL DEFAULT 1,
  `Delete` TINYINT NOT NULL DEFAULT 0,
  `Project_Number` VARCHAR(100) NULL,
  `Project_Date` DATETIME NULL,
  `Customer_ID` INT NULL
);

CREATE TABLE `o_production_order` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `Order_ID` INT NOT NULL,
  `CreatedUserID` INT NULL,
  `CreatedDateTime` DATETIME NULL,
  `ChangedUserID` INT NULL,
  `ChangedDateTime` DATETIME NULL,
  `Active` TINYINT NOT NULL DEFAULT 1,
  `Delete` TINYINT NOT NULL DEFAULT 0,
  `Order_Number` VARCHAR(100) NULL,
  `Order_Custom_Number` VARCHAR(100) NULL,
  `Project_ID` INT NULL
);

-- An item of an order with its quantity; production start/end and the serial range are set later.
CREATE TABLE `o_production_order_item_relation` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `Order_Item_ID` INT NOT NULL,
  `CreatedUserID` INT NULL,
  `CreatedDateTime` DATETIME NULL,
  `ChangedUserID` INT NULL,
  `ChangedDateTime` DATETIME NULL,
  `Active` TINYINT NOT NULL DEFAULT 1,
  `Delete` TINYINT NOT NULL DEFAULT 0,
  `Item_ID` INT NULL,
  `Order_ID` INT NULL,
  `Quantity` INT NULL,
  `CanProduce` TINYINT NOT NULL DEFAULT 0,
  `StartProduce` TINYINT NULL,
  `StartProduceDateTime` DATETIME NULL,
  `EndProduce` TINYINT NULL,
  `EndProduceDateTime` DATETIME NULL,
  `SerialNumberStart` BIGINT NULL,
  `SerialNumberStop` BIGINT NULL
);

-- One row per produced item. The code also reads and writes o_production_item_data<suffix>
-- (suffix of letters, digits and '_', given by the caller, e.g. '_2') with the same columns:
-- a station that uses a suffix creates its copy with
--   CREATE TABLE `o_production_item_data_2` LIKE `o_production_item_data`;
-- and so do the tests.
CREATE TABLE `o_production_item_data` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `ItemDataID` INT NOT NULL,
  `CreatedUserID` INT NOT NULL,
  `CreatedDateTime` DATETIME NOT NULL,
  `ChangedUserID` INT NOT NULL,
  `ChangedDateTime` DATETIME NOT NULL,
  `Active` TINYINT NOT NULL DEFAULT 1,
  `Delete` TINYINT NOT NULL DEFAULT 0,
  `Batch_Serial_Number_Outgoing` BIGINT NOT NULL,
  `Batch_Serial_Number_Outgoing_String` VARCHAR(100) NOT NULL,
  `Order_Item_ID` INT NOT NULL,
  `Machine` VARCHAR(64) NULL,
  `Endtest_Result` LONGTEXT NULL,
  `Preparation_Result` LONGTEXT NULL,
  `LabelPrint` TINYINT NOT NULL DEFAULT 0,
  `ItemID` INT NULL
);

CREATE TABLE `o_production_item_batch_serial_incoming` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `Batch_Serial_Number_ID` INT NOT NULL,
  `CreatedUserID` INT NOT NULL,
  `CreatedDateTime` DATETIME NOT NULL,
  `ChangedUserID` INT NOT NULL,
  `ChangedDateTime` DATETIME NOT NULL,
  `Active` TINYINT NOT NULL DEFAULT 1,
  `Delete` TINYINT NOT NULL DEFAULT 0,
  `ItemDataID` INT NOT NULL,
  `Batch_Serial_Number` VARCHAR(100) NOT NULL,
  `ItemID` INT NOT NULL
);

-- Outgoing serial numbers per item: prefix, last number handed out, and the padded length.
CREATE TABLE `o_production_item_batch_serial_outgoing` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `Item_ID` INT NOT NULL,
  `Batch_Serial_Praefix` VARCHAR(20) NOT NULL DEFAULT '',
  `Batch_Serial_Number` BIGINT NOT NULL DEFAULT 0,
  `Batch_Serial_Number_Length` INT NOT NULL DEFAULT 0,
  `Active` TINYINT NOT NULL DEFAULT 1,
  `Delete` TINYINT NOT NULL DEFAULT 0
);

-- Rows imported from the Access files of the line (omni_Class_Endtest_Ralmelin_66_GetNewItemFromAccess):
-- every value arrives as a string, '' for an empty one, so the imported columns are text.
CREATE TABLE `o_production_item_batch_serial_line_66` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `Corepack` VARCHAR(100) NULL,
  `SU` VARCHAR(100) NULL,
  `CU` VARCHAR(100) NULL,
  `MACID` VARCHAR(100) NULL,
  `CANID` VARCHAR(100) NULL,
  `WLANSN` VARCHAR(100) NULL,
  `SPSN` VARCHAR(100) NULL,
  `PRT50` VARCHAR(100) NULL,
  `PRT55` VARCHAR(100) NULL,
  `Testresult` VARCHAR(100) NULL,
  `Zellcharge` VARCHAR(100) NULL,
  `ChargeBoden` VARCHAR(100) NULL,
  `ChargeDeckel` VARCHAR(100) NULL,
  `ChargeHalter` VARCHAR(100) NULL,
  `ProduceDate` VARCHAR(19) NULL,
  `Status` VARCHAR(10) NULL,
  `OrderNumber` VARCHAR(100) NULL,
  `DataBase` VARCHAR(255) NULL,
  `ItemDataID` INT NULL
);

CREATE TABLE `o_production_item_user_log` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `Log_ID` INT NOT NULL,
  `CreatedUserID` INT NOT NULL,
  `CreatedDateTime` DATETIME NOT NULL,
  `ChangedUserID` INT NULL,
  `ChangedDateTime` DATETIME NULL,
  `Active` TINYINT NOT NULL DEFAULT 1,
  `Delete` TINYINT NOT NULL DEFAULT 0,
  `Order_Item_ID` INT NULL,
  `Batch_Serial_Number_Outgoing` BIGINT NULL,
  `Log` TEXT NOT NULL
);

-- Label templates. ItemID holds the LabelID of o_production_item_label_relation. Omni_Class_Save
-- keeps history by copying a row (all columns but ID) and deactivating the old one, so no unique
-- keys here.
CREATE TABLE `o_production_item_label` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `ItemID` INT NOT NULL,
  `CreatedUserID` INT NULL,
  `CreatedDateTime` DATETIME NULL,
  `ChangedUserID` INT NULL,
  `ChangedDateTime` DATETIME NULL,
  `Active` TINYINT NOT NULL DEFAULT 1,
  `Delete` TINYINT NOT NULL DEFAULT 0,
  `Choice` INT NULL,
  `Content` LONGTEXT NULL,
  `Heat` INT NULL,
  `Speed` INT NULL
);

CREATE TABLE `o_production_item_label_relation` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `LabelID` INT NOT NULL,
  `CreatedUserID` INT NULL,
  `CreatedDateTime` DATETIME NULL,
  `ChangedUserID` INT NULL,
  `ChangedDateTime` DATETIME NULL,
  `Active` TINYINT NOT NULL DEFAULT 1,
  `Delete` TINYINT NOT NULL DEFAULT 0,
  `ItemID` INT NULL,
  `Choice` INT NULL
);

-- Written by Omni_Class_Save.InsertTwoValues, which fills every column it does not know with '':
-- any further column must be a text column.
CREATE TABLE `o_production_item_label_dynamic_field` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `ItemID` INT NULL,
  `ChoiceID` INT NULL,
  `Dynamic_Field_Name` VARCHAR(100) NULL,
  `Dynamic_Field_Value` TEXT NULL,
  `CreatedUserID` INT NULL,
  `CreatedDateTime` DATETIME NULL,
  `ChangedUserID` INT NULL,
  `ChangedDateTime` DATETIME NULL,
  `Active` TINYINT NOT NULL DEFAULT 1,
  `Delete` TINYINT NOT NULL DEFAULT 0
);

CREATE TABLE `o_production_image_animation` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `ItemID` INT NULL,
  `Choice` INT NULL,
  `ImageNumber` INT NULL,
  `Image` LONGBLOB NULL
);

-- State of charge: capacity per voltage of an item (read with SELECT *, so the names are exact).
CREATE TABLE `o_production_item_soc` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `ItemID` INT NULL,
  `Voltage` DOUBLE NOT NULL,
  `Capacity` DOUBLE NOT NULL
);

CREATE TABLE `o_programmer_bq_type` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `BQ_Type` VARCHAR(100) NOT NULL
);

CREATE TABLE `o_programmer_bq_firmware` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `BQ_Firmware` VARCHAR(100) NOT NULL
);

CREATE TABLE `o_programmer_bq_file_type` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `BQ_File_Type` VARCHAR(100) NOT NULL,
  `BQ_File_Type_Extension` VARCHAR(20) NOT NULL
);

-- Each ID must exist in its lookup table above.
CREATE TABLE `o_programmer_bq_relation` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `ID_BQ_Type` INT NOT NULL,
  `ID_BQ_Firmware` INT NOT NULL,
  `ID_BQ_FileType` INT NOT NULL
);

CREATE TABLE `o_link` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `CreatedUserID` INT NULL,
  `CreatedDateTime` DATETIME NULL,
  `ChangedUserID` INT NULL,
  `ChangedDateTime` DATETIME NULL,
  `Active` TINYINT NOT NULL DEFAULT 1,
  `Delete` TINYINT NOT NULL DEFAULT 0,
  `Source` VARCHAR(64) NULL,
  `Source_ID` INT NULL,
  `Destination` VARCHAR(64) NULL,
  `Destination_ID` INT NULL
);

CREATE TABLE `o_dms_doc` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `Doc_ID` INT NOT NULL,
  `CreatedUserID` INT NULL,
  `CreatedDateTime` DATETIME NULL,
  `ChangedUserID` INT NULL,
  `ChangedDateTime` DATETIME NULL,
  `Active` TINYINT NOT NULL DEFAULT 1,
  `Delete` TINYINT NOT NULL DEFAULT 0,
  `Matchcode_ID` INT NULL,
  `Version_ID` INT NULL,
  `Description` VARCHAR(255) NULL,
  `FileName` VARCHAR(255) NULL
);

-- ---------------------------------------------------------------------------------------------
-- Tables of the line and result servers (reached through o_database_server)
-- ---------------------------------------------------------------------------------------------

-- Sequence numbers of a result server (Omni_Class_TAN.GetSetTan(name, server)).
CREATE TABLE `tan` (
  `TableName` VARCHAR(100) NOT NULL PRIMARY KEY,
  `IDValue` INT NOT NULL
);

-- Settings of a line server; the code uses Current_Item_Result_Server (the Server_ID that
-- receives the results), and writes the caller's default when it is missing.
CREATE TABLE `config` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `Property` VARCHAR(255) NOT NULL,
  `Value` TEXT NULL
);

-- Capital S: table names are case-sensitive on Linux.
CREATE TABLE `Station` (
  `StationID` INT NOT NULL PRIMARY KEY,
  `Description` VARCHAR(100) NULL
);

CREATE TABLE `item_variants` (
  `ItemID` INT NULL,
  `Station` INT NULL
);

-- The packs of a line. The lines use two layouts under this name; as all servers point at this
-- database, the table holds both: the station columns Station_1..6_* with the pack serials
-- (server 1), and Order_Item / Date / Machine / User (servers 5, 7, 9). SN and SPSN are the pack
-- serial under the two names the code uses.
CREATE TABLE `pack_ids` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `Pack_ID` INT NULL,
  `SPSN` VARCHAR(100) NULL,
  `SN` VARCHAR(100) NULL,
  `CPSN` VARCHAR(100) NULL,
  `SUSN` VARCHAR(100) NULL,
  `CUSN` VARCHAR(100) NULL,
  `LAN_MAC_ID` VARCHAR(100) NULL,
  `WLAN_MAC_ID` VARCHAR(100) NULL,
  `CANID` VARCHAR(100) NULL,
  `Batch_Cell` VARCHAR(100) NULL,
  `Batch_Bottom` VARCHAR(100) NULL,
  `Batch_Holder` VARCHAR(100) NULL,
  `Batch_Cover` VARCHAR(100) NULL,
  `Station` INT NULL,
  `CupID` INT NULL,
  `Station_1_Order_Item` INT NULL,
  `Station_1_User` INT NULL,
  `Station_1_Date` DATETIME NULL,
  `Station_1_Machine` VARCHAR(64) NULL,
  `Station_1_Print` TINYINT NULL,
  `Station_2_Order_Item` INT NULL,
  `Station_2_User` INT NULL,
  `Station_2_Date` DATETIME NULL,
  `Station_2_Machine` VARCHAR(64) NULL,
  `Station_2_Print` TINYINT NULL,
  `Station_3_Order_Item` INT NULL,
  `Station_3_User` INT NULL,
  `Station_3_Date` DATETIME NULL,
  `Station_3_Machine` VARCHAR(64) NULL,
  `Station_3_Print` TINYINT NULL,
  `Station_4_Order_Item` INT NULL,
  `Station_4_User` INT NULL,
  `Station_4_Date` DATETIME NULL,
  `Station_4_Machine` VARCHAR(64) NULL,
  `Station_4_Print` TINYINT NULL,
  `Station_5_Order_Item` INT NULL,
  `Station_5_User` INT NULL,
  `Station_5_Date` DATETIME NULL,
  `Station_5_Machine` VARCHAR(64) NULL,
  `Station_5_Print` TINYINT NULL,
  `Station_6_Order_Item` INT NULL,
  `Station_6_User` INT NULL,
  `Station_6_Date` DATETIME NULL,
  `Station_6_Machine` VARCHAR(64) NULL,
  `Station_6_Print` TINYINT NULL,
  `Order_Item` INT NULL,
  `Date` DATETIME NULL,
  `Machine` VARCHAR(64) NULL,
  `User` INT NULL,
  `Result_Server` INT NULL,
  `Result_ID` INT NULL,
  `Delete` TINYINT NOT NULL DEFAULT 0
);

-- Results of a pack (Result_ID from `tan`, key ID_result_eol_test). Each INSERT fills one group
-- (Log, *_CP or *_SN); the *_BCU columns are written by the test stations.
CREATE TABLE `result_eol_test` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `Result_ID` INT NOT NULL,
  `CreatedUserID` INT NULL,
  `CreatedDateTime` DATETIME NULL,
  `ChangedUserID` INT NULL,
  `ChangedDateTime` DATETIME NULL,
  `Active` TINYINT NOT NULL DEFAULT 1,
  `Delete` TINYINT NOT NULL DEFAULT 0,
  `Log` LONGTEXT NULL,
  `Result_BCU` LONGTEXT NULL,
  `Requirements_BCU` LONGTEXT NULL,
  `History_BCU` LONGTEXT NULL,
  `Error_BCU` LONGTEXT NULL,
  `Passed_BCU` TINYINT NULL,
  `Result_CP` LONGTEXT NULL,
  `Passed_CP` TINYINT NULL,
  `Result_SN` LONGTEXT NULL,
  `Passed_SN` TINYINT NULL
);

-- Test racks, boards and cups of the VellaFen 66 line (Omni_Class_VellaFen_66_TLU). Board_ID is
-- rack << 8 | board, Cup_ID rack << 16 | board << 8 | cup. A group of columns counts only when
-- all of its columns are set.
CREATE TABLE `tlu_rack` (
  `Rack_ID` INT NOT NULL PRIMARY KEY,
  `Description` VARCHAR(100) NULL,
  `Master_MAC` VARCHAR(20) NULL,
  `Master_IP` VARCHAR(15) NULL,
  `Master_Version` VARCHAR(50) NULL,
  `Master_Active` TINYINT NULL,
  `Control_MAC` VARCHAR(20) NULL,
  `Control_IP` VARCHAR(15) NULL,
  `Control_Version` VARCHAR(50) NULL,
  `Control_Active` TINYINT NULL
);

CREATE TABLE `tlu_board` (
  `Board_ID` INT NOT NULL PRIMARY KEY,
  `Description` VARCHAR(100) NULL,
  `Master_MAC` VARCHAR(20) NULL,
  `Master_IP` VARCHAR(15) NULL,
  `Master_Version` VARCHAR(50) NULL,
  `Master_Active` TINYINT NULL,
  `AccuLink_UART_MAC` VARCHAR(20) NULL,
  `AccuLink_UART_IP` VARCHAR(15) NULL,
  `AccuLink_UART_Version` VARCHAR(50) NULL,
  `AccuLink_UART_COM_Port` INT NULL,
  `AccuLink_UART_Active` TINYINT NULL,
  `Display_I2C_ID` INT NULL,
  `Display_Version` VARCHAR(50) NULL,
  `Display_Active` TINYINT NULL
);

CREATE TABLE `tlu_cup` (
  `Cup_ID` INT NOT NULL PRIMARY KEY,
  `Description` VARCHAR(100) NULL,
  `Cup_I2C_ID` TINYINT UNSIGNED NULL,
  `Cup_App_Version` VARCHAR(50) NULL,
  `Cup_EEprom_Version` VARCHAR(50) NULL,
  `Cup_Active` TINYINT NULL,
  `Cup_Status` INT NULL,
  `iDummy_Last_Test` DATETIME NULL
);

-- ---------------------------------------------------------------------------------------------
-- The login of the library (registry values MySQLUser / MySQLPassword, o_database_server rows)
-- ---------------------------------------------------------------------------------------------
DROP USER IF EXISTS 'brinetro'@'127.0.0.1';
DROP USER IF EXISTS 'brinetro'@'localhost';
CREATE USER 'brinetro'@'127.0.0.1' IDENTIFIED BY 'brinetro';
CREATE USER 'brinetro'@'localhost' IDENTIFIED BY 'brinetro';
GRANT ALL PRIVILEGES ON `dorlefen`.* TO 'brinetro'@'127.0.0.1';
GRANT ALL PRIVILEGES ON `dorlefen`.* TO 'brinetro'@'localhost';
