// Line 66 packs. The import from the line's Access files (omni_Class_Endtest_Ralmelin_66_
// GetNewItemFromAccess) needs the Jet OLEDB provider, which Mono has not (its OleDbConnection throws
// NotImplementedException, even from its finalizer): only the parts before Jet run here (the folder
// setting, an item without Access files). The duplicate check and save of the final voltage test
// (omni_Class_Endtest_Ralmelin_66_CheckItemIsDouble) runs on pack rows the tests write as the import
// writes them.
using System;
using BrineTro.Models;
using BrineTro.Public_Classes;
using Xunit;

namespace BrineTro.Tests
{
    /// <summary>
    /// The tests write o_base_item, o_production_order_item_relation and
    /// o_production_item_batch_serial_line_66 rows directly, then call CheckItemIsDoubleAndSave.
    /// They read the outcome back through o_production_item_data, the stored result and the item
    /// log.
    /// </summary>
    public class Line66Tests : DatabaseTest
    {
        /// <summary>
        /// Name of the o_config property that holds the folder of the line's Access files.
        /// </summary>
        private const string AccessPathSetting = "Endtest_Ralmelin_66_Access_Path";

        /// <summary>
        /// Holds the three values that Check and Saved need. OrderItemID is also the item ID,
        /// because NewPack inserts both under the same number.
        /// </summary>
        private sealed class Pack
        {
            public int OrderItemID;
            public string SPSN;
            public string OrderNumber;
        }

        /// <summary>
        /// An order item of an item with a customer number, and one imported pack row with boards of its
        /// own; Overrides replaces column values (name, value).
        /// </summary>
        private static Pack NewPack(params object[] Overrides)
        {
            // One number n serves as item ID, order item ID and the tail of every board value, so
            // assertions can rebuild expected values such as "SU" + OrderItemID.
            int n = TestSettings.UniqueNumber();
            // The serial stays all digits so the tests can long.Parse it; for example, n = 42
            // gives SPSN "5006600000042" and order "A-42".
            Pack pack = new Pack { OrderItemID = n, SPSN = (5006600000000L + n).ToString(), OrderNumber = "A-" + n };
            TestSettings.Exec("INSERT INTO o_base_item (Item_ID, Item_Number, Item_Number_Customer) VALUES (@ID, @Number, @Customer)", "@ID", n, "@Number", "66-" + n, "@Customer", "C-" + n);
            TestSettings.Exec("INSERT INTO o_production_order_item_relation (Order_Item_ID, Item_ID, Quantity) VALUES (@ID, @ID, 10)", "@ID", n);
            // Each board value carries n, so two packs share a board only when an override sets
            // it.
            InsertPackRow(pack.SPSN, pack.OrderNumber, "SU" + n, "CU" + n, "MAC" + n, "WLAN" + n, "CAN" + n, Overrides);
            return pack;
        }

        private static void InsertPackRow(string SPSN, string OrderNumber, string SU, string CU, string MACID, string WLANSN, string CANID, params object[] Overrides)
        {
            // The values alternate parameter name and value, as TestSettings.Exec takes them.
            object[] values = { "@SPSN", SPSN, "@OrderNumber", OrderNumber, "@SU", SU, "@CU", CU, "@MACID", MACID, "@WLANSN", WLANSN, "@CANID", CANID };
            for (int i = 0; i < Overrides.Length; i += 2)
            {
                // Overrides name a column without "@" (one of the seven above); the value after
                // that name is replaced. For example, ("SU", "SU42") turns @SU into "SU42".
                values[Array.IndexOf(values, "@" + Overrides[i]) + 1] = Overrides[i + 1];
            }
            // Corepack, Testresult, Status and the Access file name are fixed values; only the
            // serial, order and board columns vary.
            TestSettings.Exec("INSERT INTO o_production_item_batch_serial_line_66 (Corepack, SU, CU, MACID, CANID, WLANSN, SPSN, Testresult, Status, OrderNumber, `DataBase`) " +
                              "VALUES ('CP', @SU, @CU, @MACID, @CANID, @WLANSN, @SPSN, 'PASS', '3', @OrderNumber, 'SN50066.mdb')", values);
        }

        /// <summary>
        /// OrderNumber null falls back to the pack's own order. The barcode is "BC" plus the
        /// serial. A voltage of 0 makes the check do nothing, as SerialAndOrderRules shows.
        /// </summary>
        private static Omni_Model_Result Check(Pack pack, string Suffix = "", string CustomOrderNumber = "", string OrderNumber = null, double Voltage = 8.1)
        {
            return new omni_Class_Endtest_Ralmelin_66_CheckItemIsDouble()
                .CheckItemIsDoubleAndSave(5, pack.OrderItemID, pack.SPSN, OrderNumber ?? pack.OrderNumber, CustomOrderNumber, Voltage, "BC" + pack.SPSN, Suffix);
        }

        /// <summary>
        /// Counts rows in o_production_item_data plus Suffix by serial string. The count comes back
        /// as text, so the assertions compare "0" and "1".
        /// </summary>
        private static string Saved(Pack pack, string Suffix = "")
        {
            return TestSettings.Scalar("SELECT COUNT(*) FROM o_production_item_data" + Suffix + " WHERE Batch_Serial_Number_Outgoing_String = @SPSN", "@SPSN", pack.SPSN);
        }

        [Fact]
        public void GetNewItemFromAccess_FolderIsASettingWithTheLineShareAsDefault()
        {
            // The setting is removed so the test can see whether a call writes it with its
            // default.
            TestSettings.Exec("DELETE FROM o_config WHERE Property = @P", "@P", AccessPathSetting);

            // An empty serial reads nothing, not even the setting.
            Assert.False(new omni_Class_Endtest_Ralmelin_66_GetNewItemFromAccess().GetNewItemFromAccess("", 3).pub_bool_Result_Fail);
            // Scalar gives "" when no row matches, so this proves the empty serial did not write
            // the setting.
            Assert.Equal("", TestSettings.Scalar("SELECT Value FROM o_config WHERE Property = @P", "@P", AccessPathSetting));

            // Item 99 has no Access files (no Jet call): the setting is read, and written with its default.
            Omni_Model_Result result = new omni_Class_Endtest_Ralmelin_66_GetNewItemFromAccess().GetNewItemFromAccess("50066123", 99);
            // Code 103 for an item without Access files; the setting is still read and written on
            // this path.
            Assert.Equal(103, result.pub_int_Result_Fail_Code);
            Assert.EndsWith(@"\Shared\Produktion\Labtest#66\Datenbanken\", TestSettings.Scalar("SELECT Value FROM o_config WHERE Property = @P", "@P", AccessPathSetting));

            // A station's own folder stays.
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "line66-access") + System.IO.Path.DirectorySeparatorChar;
            // A station's own folder is set first; the next call must not overwrite it with the
            // default.
            Assert.True(new Omni_Class_Config().SetConfigValue(AccessPathSetting, folder));
            new omni_Class_Endtest_Ralmelin_66_GetNewItemFromAccess().GetNewItemFromAccess("50066123", 99);
            // "x" would come back only if the property were missing.
            Assert.Equal(folder, new Omni_Class_Config().GetConfigValue(AccessPathSetting, "x"));
        }

        [Fact]
        public void CheckItemIsDoubleAndSave_StoresThePassedVoltageAndLinksThePack()
        {
            Pack pack = NewPack();

            Omni_Model_Result result = Check(pack);
            Assert.False(result.pub_bool_Result_Fail, result.pub_string_Result_Fail_Message);

            // The saved row must carry the pack's order item, not just its serial.
            string itemDataID = TestSettings.Scalar("SELECT ItemDataID FROM o_production_item_data WHERE Batch_Serial_Number_Outgoing_String = @SPSN AND Order_Item_ID = @OI", "@SPSN", pack.SPSN, "@OI", pack.OrderItemID);
            Assert.NotEqual("", itemDataID);
            // The pack row gets the new ItemDataID written back, which links it to the saved item.
            Assert.Equal(itemDataID, TestSettings.Scalar("SELECT ItemDataID FROM o_production_item_batch_serial_line_66 WHERE SPSN = @SPSN", "@SPSN", pack.SPSN));
            // Saving sets the label print flag to 1.
            Assert.Equal("1", TestSettings.Scalar("SELECT LabelPrint FROM o_production_item_data WHERE ItemDataID = @ID", "@ID", itemDataID));

            Omni_Model_Endtest_Result stored = new Omni_Class_Endtest_Result().GetResult(pack.OrderItemID, long.Parse(pack.SPSN));
            Assert.True(stored.pub_bool_OverallPass);
            // The first result entry holds the voltage passed to the check.
            Assert.Equal(8.1, stored.pub_dic_Results[0].pub_double_Value);
            Assert.Equal("C-" + pack.OrderItemID, stored.pub_str_ItemCustomerNumber);
            Assert.Equal("SU" + pack.OrderItemID, stored.pub_str_SerialNumberuC);
            Assert.Contains("Spannung gemessen", new Omni_Class_Production_Item_Log().GetLog(pack.OrderItemID, long.Parse(pack.SPSN)));

            // Measured once: a second measurement is refused.
            Assert.Equal(202, Check(pack).pub_int_Result_Fail_Code);
            // The refused second measurement adds no row, so the count stays at one.
            Assert.Equal("1", Saved(pack));
            // Two rows already (one written elsewhere): refused as well, not a silent success.
            ProductionRows.ItemData(pack.OrderItemID, pack.OrderItemID, long.Parse(pack.SPSN), serialString: pack.SPSN);
            // With two rows for the serial, the code is still 202.
            Assert.Equal(202, Check(pack).pub_int_Result_Fail_Code);
        }

        [Fact]
        public void CheckItemIsDoubleAndSave_WithSuffix_RowResultAndPrintFlagInTheSuffixedTable()
        {
            // The suffixed table copies the base table's layout, so the same columns exist there.
            TestSettings.Exec("CREATE TABLE IF NOT EXISTS o_production_item_data_l66 LIKE o_production_item_data");
            Pack pack = NewPack();

            Assert.False(Check(pack, "_l66").pub_bool_Result_Fail);
            // Nothing lands in the unsuffixed table when a suffix is given.
            Assert.Equal("0", Saved(pack));
            Assert.Equal("1", TestSettings.Scalar("SELECT LabelPrint FROM o_production_item_data_l66 WHERE Batch_Serial_Number_Outgoing_String = @SPSN", "@SPSN", pack.SPSN));
            Assert.True(new Omni_Class_Endtest_Result().GetResult(pack.OrderItemID, long.Parse(pack.SPSN), "_l66").pub_bool_OverallPass);

            Assert.Equal(202, Check(pack, "_l66").pub_int_Result_Fail_Code);
            Assert.Equal("1", Saved(pack, "_l66"));
        }

        [Fact]
        public void CheckItemIsDoubleAndSave_BoardOfAnotherPack_FailsWithItsCodeAndSavesNothing()
        {
            // Each tuple holds the column to copy, the value prefix, and the expected fail code.
            foreach (var board in new[] { Tuple.Create("SU", "SU", 207), Tuple.Create("CU", "CU", 208), Tuple.Create("MACID", "MAC", 209), Tuple.Create("WLANSN", "WLAN", 210) })
            {
                Pack pack = NewPack();
                // The second pack gets the first pack's board value in that one column, so only
                // that board is shared.
                NewPack(board.Item1, board.Item2 + pack.OrderItemID);

                Omni_Model_Result result = Check(pack);
                Assert.Equal(board.Item3, result.pub_int_Result_Fail_Code);
                // The fail message names the shared number.
                Assert.Contains("Nummer: " + board.Item2 + pack.OrderItemID, result.pub_string_Result_Fail_Message);
                Assert.Equal("0", Saved(pack));
            }
        }

        [Fact]
        public void CheckItemIsDoubleAndSave_CANIDOfAnotherPack_AskedForApproval()
        {
            Pack pack = NewPack();
            // The second pack shares only the CAN ID with the first.
            NewPack("CANID", "CAN" + pack.OrderItemID);

            // Nobody approves: code 211, nothing saved.
            string asked = null;
            omni_Class_Endtest_Ralmelin_66_CheckItemIsDouble check = new omni_Class_Endtest_Ralmelin_66_CheckItemIsDouble();
            // This handler only records the CAN ID it was asked about and leaves the approval flag
            // unset.
            check.AuthenticationByDoubleCANID += (sender, canID) => asked = canID;
            // Barcode and suffix are empty here, so the unsuffixed table is used.
            Omni_Model_Result result = check.CheckItemIsDoubleAndSave(5, pack.OrderItemID, pack.SPSN, pack.OrderNumber, "", 8.1, "", "");
            Assert.Equal("CAN" + pack.OrderItemID, asked);
            Assert.Equal(211, result.pub_int_Result_Fail_Code);
            Assert.Equal("0", Saved(pack));

            // A foreman approves: saved, and the approval is logged under the foreman.
            check = new omni_Class_Endtest_Ralmelin_66_CheckItemIsDouble();
            // The handler sets the approval flag and the approving user on the sender, and the
            // check reads them after the event returns.
            check.AuthenticationByDoubleCANID += (sender, canID) =>
            {
                ((omni_Class_Endtest_Ralmelin_66_CheckItemIsDouble)sender).pub_bool_Allow_Double_CANIDs = true;
                ((omni_Class_Endtest_Ralmelin_66_CheckItemIsDouble)sender).pub_int_Allow_Double_CANIDs_UserID = 77;
            };
            result = check.CheckItemIsDoubleAndSave(5, pack.OrderItemID, pack.SPSN, pack.OrderNumber, "", 8.1, "", "");
            Assert.False(result.pub_bool_Result_Fail, result.pub_string_Result_Fail_Message);
            Assert.Equal("1", Saved(pack));
            // The approval log entry is written under the approving user (77), not the station's
            // user.
            Assert.Equal("77", TestSettings.Scalar("SELECT CreatedUserID FROM o_production_item_user_log WHERE Batch_Serial_Number_Outgoing = @SN AND Log LIKE 'ACHTUNG! Doppelte CAN-ID%'", "@SN", long.Parse(pack.SPSN)));
        }

        [Fact]
        public void CheckItemIsDoubleAndSave_SerialAndOrderRules()
        {
            Pack pack = NewPack();

            // No voltage or no serial: nothing checked.
            Assert.False(Check(pack, Voltage: 0).pub_bool_Result_Fail);
            // A serial with a letter is refused with 201 before any other rule.
            Assert.Equal(201, Check(new Pack { OrderItemID = pack.OrderItemID, SPSN = "X" + pack.SPSN, OrderNumber = pack.OrderNumber }).pub_int_Result_Fail_Code);

            // Another order: refused (203); a blank order number: 206.
            Assert.Equal(203, Check(pack, OrderNumber: "B-1").pub_int_Result_Fail_Code);
            // A blank order number gives its own code, 206, not 203.
            Assert.Equal(206, Check(pack, OrderNumber: " ").pub_int_Result_Fail_Code);
            // The customer's call-off number matches by the part after "/" (the whole number when nothing follows) as a prefix of the order.
            Assert.Equal(203, Check(pack, OrderNumber: "B-1", CustomOrderNumber: "K/B-").pub_int_Result_Fail_Code);
            // "K/" has nothing after the slash, so the whole "K/" must prefix the order, which it
            // does not.
            Assert.Equal(203, Check(pack, OrderNumber: "B-1", CustomOrderNumber: "K/").pub_int_Result_Fail_Code);
            Assert.Equal("0", Saved(pack));
            // "A-" after the slash prefixes the pack's imported order "A-n", so the pack passes
            // although the order number passed is "B-1".
            Assert.False(Check(pack, OrderNumber: "B-1", CustomOrderNumber: "K/A-").pub_bool_Result_Fail);
            Assert.Equal("1", Saved(pack));

            // The serial imported twice: 212.
            Pack twice = NewPack();
            // A second pack row with the same serial, as a double import would leave it.
            InsertPackRow(twice.SPSN, twice.OrderNumber, "SUx", "CUx", "", "", "");
            Assert.Equal(212, Check(twice).pub_int_Result_Fail_Code);

            // One checker for the station: a refused pack leaves no fail on the next one.
            Pack next = NewPack();
            // The same checker instance is used for two packs in a row, as a station would use it.
            var checker = new omni_Class_Endtest_Ralmelin_66_CheckItemIsDouble();
            Assert.Equal(212, checker.CheckItemIsDoubleAndSave(5, twice.OrderItemID, twice.SPSN, twice.OrderNumber, "", 8.1, "", "").pub_int_Result_Fail_Code);
            // The refusal of the first pack must not carry over as a fail on the next one.
            Assert.False(checker.CheckItemIsDoubleAndSave(5, next.OrderItemID, next.SPSN, next.OrderNumber, "", 8.1, "", "").pub_bool_Result_Fail);
        }
    }
}
