// Labels (Omni_Class_Label, Omni_Class_VI, Omni_Class_Label_Dynamic_Fields,
// Omni_Class_VI_Parameter_StringArray2Dim, Omni_Class_Production_Item_Label_Print_Flag): printer
// address and type of this workstation, template, heat and speed, dynamic fields, and the label
// printer stand-in (stubs/LabVIEW.Drivers/LabelPrint.cs) on this machine's address.
using System;
using System.Collections.Generic;
using System.IO;
using BrineTro.Models;
using BrineTro.Public_Classes;
using NSLabelPrint;
using Xunit;

namespace BrineTro.Tests
{
    /// <summary>
    /// Writes printer, label and dynamic field settings for the shared item 3 and checks what the
    /// LabelPrinter object assigned to LabelPrint.Printer records as loaded, printed and designed.
    /// </summary>
    public class LabelTests : DatabaseTest
    {
        // Label_Init, Label_Print and Label_Design fill dynamic fields (choice 1) for fixed item IDs; 3 is one of them.
        private const int Item = 3;
        private const string PrinterAddress = "127.0.0.1";
        private readonly Omni_Class_VI vi = new Omni_Class_VI();
        private readonly Omni_Class_Label label = new Omni_Class_Label();

        /// <summary>The dynamic fields of item 3 (choice 1) are exactly these name/value pairs.</summary>
        private void SetItemFields(params string[] nameValuePairs)
        {
            // Clearing first keeps fields from earlier tests on item 3 out of this test; the
            // arguments must come in pairs, or i + 1 runs past the end.
            TestSettings.Exec("DELETE FROM o_production_item_label_dynamic_field WHERE ItemID = @ItemID AND ChoiceID = 1", "@ItemID", Item);
            for (int i = 0; i < nameValuePairs.Length; i += 2)
            {
                Assert.True(vi.SetDynamicField(5, Item, 1, nameValuePairs[i], nameValuePairs[i + 1]));
            }
        }

        /// <summary>A printer choice and a label choice of the test's own for item 3, with a template.</summary>
        private int NewLabel(out int PrinterChoice, string Template)
        {
            // A unique printer choice keeps this test's printer address and type apart from other
            // settings of item 3.
            PrinterChoice = TestSettings.UniqueNumber();
            Assert.True(vi.SetPrinterIP(Item, PrinterAddress, PrinterChoice));
            Assert.True(vi.SetPrinterType(Item, "ZT410", PrinterChoice));
            int choice = TestSettings.UniqueNumber();
            // SetLabel takes a file path, so the template goes through a temp file; the file can
            // be deleted right away because the content is kept by SetLabel (see GetLabel after
            // deletion below).
            string file = Path.GetTempFileName();
            File.WriteAllText(file, Template);
            Assert.True(vi.SetLabel(Item, choice, file));
            File.Delete(file);
            return choice;
        }

        [Fact]
        public void Label_InitPrintAndDesign_SendTemplateSettingsAndFieldsToThePrinter()
        {
            // The data matrix field mixes the serial token with date tokens, and the mac field
            // holds the bare MAC token.
            SetItemFields("gs1datamatrix", "(01)04012345678901(21)~~spsn~~(11)~~now.yy~~~~now.mm~~~~now.dd~~", "mac", "~~macid~~");
            int choice = NewLabel(out int printerChoice, "^XA^FDLabel^FS^XZ");
            Assert.True(vi.SetLabelHeat(Item, choice, 20));
            Assert.True(vi.SetLabelSpeed(Item, choice, 4));
            LabelPrinter printer = new LabelPrinter { Address = PrinterAddress };
            LabelPrint.Printer = printer;

            // Label_Init loads type, heat, speed, template and fields into the printer before any
            // serial is known.
            Omni_Model_Label m = label.Label_Init(5, Item, choice, printerChoice);
            Assert.Equal("", m.pub_str_Message);
            Assert.Equal("ZT410", printer.Loaded["LabelPrinterType"]);
            Assert.Equal("20", printer.Loaded["HeatSetting"]);
            Assert.Equal("4", printer.Loaded["PrintSpeed"]);
            Assert.Equal("^XA^FDLabel^FS^XZ", printer.Loaded["ContentLabel"]);
            // At init the serial token is filled with K0000000, and only the prefix is checked
            // because the date part is the current date.
            Assert.StartsWith("(01)04012345678901(21)K0000000(11)", printer.Loaded["gs1datamatrix"]);

            DateTime produced = new DateTime(2024, 3, 14, 10, 15, 0);
            // Printing fills the serial, takes the date tokens from the production date (14 March
            // 2024 gives 240314) and writes the MAC with a dash between each pair of characters.
            m = label.Label_Print(m, "K0001001", produced, "001122334455");
            Assert.Equal("", m.pub_str_Message);
            Assert.Equal("(01)04012345678901(21)K0001001(11)240314", m.pub_str_DataMatrix);
            Assert.Equal("(01)04012345678901(21)K0001001(11)240314", printer.Printed[0]["gs1datamatrix"]);
            Assert.Equal("00-11-22-33-44-55", printer.Printed[0]["mac"]);
            // The printer address is sent along with the print fields under IPLabelPrinter.
            Assert.Equal(PrinterAddress, printer.Printed[0]["IPLabelPrinter"]);

            m = label.Label_Design(m, "K0001002", produced);
            Assert.Equal("", m.pub_str_Message);
            // Label_Design fills the fields with the new serial but does not print, so Printed
            // still holds one entry.
            Assert.Equal("(01)04012345678901(21)K0001002(11)240314", printer.Designed["gs1datamatrix"]);
            Assert.Single(printer.Printed);
        }

        [Fact]
        public void Label_NoAddressPrinterOffOrFault_MessageAndNoDataMatrix()
        {
            SetItemFields("barcode", "~~spsn~~");
            LabelPrinter printer = new LabelPrinter { Address = PrinterAddress };
            LabelPrint.Printer = printer;

            // No printer address for this choice: nothing is loaded.
            Omni_Model_Label none = label.Label_Init(5, Item, TestSettings.UniqueNumber(), TestSettings.UniqueNumber());
            Assert.Contains("Die IP für den Drucker fehlt", none.pub_str_Message);
            // Loaded stays null, so the init sent nothing to the printer.
            Assert.Null(printer.Loaded);

            int choice = NewLabel(out int printerChoice, "^XA^XZ");
            Omni_Model_Label m = label.Label_Init(5, Item, choice, printerChoice);
            // No heat was stored for this choice, so the heat setting reads "0".
            Assert.Equal("0", m.pub_str_HeatSetting);

            printer.PoweredOn = false;
            m = label.Label_Print(m, "K0001001", DateTime.Now);
            // With the printer powered off the message reports it and no data matrix is produced.
            Assert.Contains("nicht eingeschaltet", m.pub_str_Message);
            Assert.Equal("", m.pub_str_DataMatrix);

            printer.PoweredOn = true;
            printer.ErrorCode = 1007;
            printer.ErrorDescription = "Etiketten leer";
            m = label.Label_Print(m, "K0001001", DateTime.Now);
            // A printer error puts its code into the message and again leaves the data matrix
            // empty.
            Assert.Contains("Fehler-Code: 1007", m.pub_str_Message);
            Assert.Equal("", m.pub_str_DataMatrix);

            // Without a serial number nothing is printed and nothing is reported.
            printer.ErrorCode = 0;
            m = label.Label_Print(m, "", DateTime.Now);
            Assert.Equal("", m.pub_str_Message);
            // Printed is still empty, so neither the powered-off call nor the failed call recorded
            // a print.
            Assert.Empty(printer.Printed);
        }

        [Fact]
        public void DynamicFields_TokensReplacedFromSerialMacAndDate()
        {
            // One field for each kind of token: date parts, the MAC in part and in full, both
            // serials, an unknown token, and plain text.
            SetItemFields("date", "~~now.dd~~.~~now.mm~~.~~now.yyyy~~", "mac3", "MAC ~~macid.3~~ ", "macdash", "~~macid~~",
                "serials", "~~spsn~~/~~cpsn~~", "unknown", "x~~foo~~y", "plain", "no tokens");
            DateTime date = new DateTime(2023, 1, 5);
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (Omni_Model_Label_Dynamic_Field f in new Omni_Class_Label_Dynamic_Fields().Get_Label_Dynamic_Fields(Item, 1, date, "K42", "A1B2C3D4E5F6"))
            {
                fields[f.pub_str_Label_Dynamic_Field_Name] = f.pub_str_Label_Dynamic_Field_Value;
            }
            // dd.mm.yyyy on 5 January 2023 gives 05.01.2023.
            Assert.Equal("05.01.2023", fields["date"]);
            // macid.3 takes the third pair of A1B2C3D4E5F6, which is C3.
            Assert.Equal("MAC C3", fields["mac3"]);
            Assert.Equal("A1-B2-C3-D4-E5-F6", fields["macdash"]);
            // spsn and cpsn are both filled with the serial K42.
            Assert.Equal("K42/K42", fields["serials"]);
            // An unknown token is removed and the text around it is kept.
            Assert.Equal("xy", fields["unknown"]);
            Assert.Equal("no tokens", fields["plain"]);

            // A MAC with dashes is split at them; without a MAC the MAC tokens are empty.
            string[,] rows = vi.GetDynamicFields(Item, 1, date, "K42", "0A-0B-0C");
            int mac3 = 0;
            while (rows[mac3, 0] != "mac3") mac3++;
            // Each row of the array holds the name, the type "String", the filled value and a
            // fourth column; MAC 0A-0B-0C gives 0C as the third part.
            Assert.Equal(new[] { "mac3", "String", "MAC 0C", "6" }, new[] { rows[mac3, 0], rows[mac3, 1], rows[mac3, 2], rows[mac3, 3] });
            Assert.Equal("MAC ", new Omni_Class_Label_Dynamic_Fields().Get_Label_Dynamic_Fields(Item, 1, date, "K42").Find(f => f.pub_str_Label_Dynamic_Field_Name == "mac3").pub_str_Label_Dynamic_Field_Value);
            // The overload with false returns the stored text with its tokens unreplaced.
            Assert.Equal("~~spsn~~/~~cpsn~~", new Omni_Class_Label_Dynamic_Fields().Get_Label_Dynamic_Fields(Item, 1, date, false, "K42").Find(f => f.pub_str_Label_Dynamic_Field_Name == "serials").pub_str_Label_Dynamic_Field_Value);
        }

        [Fact]
        public void VI_ByItemNumber_StoresAndReadsTheItemsLabel()
        {
            int itemID = TestSettings.UniqueNumber();
            string number = "L-" + itemID;
            // The item is inserted active and not deleted so that the overloads taking an item
            // number can find it.
            TestSettings.Exec("INSERT INTO o_base_item (Item_ID, Active, `Delete`, Item_Number) VALUES (@Item_ID, 1, 0, @Item_Number)", "@Item_ID", itemID, "@Item_Number", number);
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "^XA^FDv1^FS^XZ");

            Assert.True(vi.SetPrinterIP(number, PrinterAddress, 2));
            // A second address for the same item and choice replaces the first one.
            Assert.True(vi.SetPrinterIP(number, "localhost", 2));
            Assert.Equal("localhost", vi.GetPrinterIP(number, 2));
            // Without a choice the call reads a different setting, not the one stored for choice
            // 2.
            Assert.Equal("", vi.GetPrinterIP(number));
            Assert.True(vi.SetPrinterType(number, "ZD420", 2));
            // Reading by item ID returns what was stored by item number, so both overloads reach
            // the same row.
            Assert.Equal("ZD420", vi.GetPrinterType(itemID, 2));

            Assert.True(vi.SetLabel(number, 1, file));
            int labelID = vi.GetLabelID(number, 1);
            Assert.NotEqual(0, labelID);
            Assert.True(vi.SetLabelHeat(number, 1, 15));
            Assert.True(vi.SetLabelSpeed(number, 1, 3));
            Assert.Equal(15, vi.GetLabelHeat(number, 1));
            Assert.Equal(3, vi.GetLabelSpeed(itemID, 1));

            // A new template for the same item and choice replaces the content under the same label ID.
            File.WriteAllText(file, "^XA^FDv2^FS^XZ");
            Assert.True(vi.SetLabel(itemID, 1, file));
            File.Delete(file);
            Assert.Equal(labelID, vi.GetLabelID(itemID, 1));
            // GetLabel by item number returns bytes, decoded here with Encoding.Default.
            Assert.Equal("^XA^FDv2^FS^XZ", System.Text.Encoding.Default.GetString(vi.GetLabel(number, 1)));
            // Replacing the template keeps the heat that was stored for the label.
            Assert.Equal(15, vi.GetLabelHeat(itemID, 1));

            // The same label for a second choice: linked once.
            Assert.True(vi.SetLabelRelation(number, labelID, 2));
            Assert.True(vi.SetLabelRelation(itemID, labelID, 2));
            // Linking the same label to choice 2 by item number and then by item ID leaves one
            // relation row.
            Assert.Equal("1", TestSettings.Scalar("SELECT COUNT(*) FROM o_production_item_label_relation WHERE ItemID = @ItemID AND Choice = 2", "@ItemID", itemID));
            Assert.Equal("^XA^FDv2^FS^XZ", vi.GetLabel(itemID, 2));

            Assert.True(vi.SetDynamicField(number, 1, "sn", "~~spsn~~"));
            Assert.Equal("~~spsn~~", vi.GetDynamicFields(number, 1, DateTime.Now, false, "K1")[0, 2]);
            // Without false the serial token is filled with K1; column 2 of the first row is the
            // field value.
            Assert.Equal("K1", vi.GetDynamicFields(number, 1, DateTime.Now, "K1")[0, 2]);

            // An unknown item number: nothing stored, empty answers.
            Assert.False(vi.SetPrinterIP("unknown-" + itemID, PrinterAddress));
            Assert.Equal(0, vi.GetLabelHeat("unknown-" + itemID, 1));
            Assert.Empty(vi.GetLabel("unknown-" + itemID, 1));
            // An unknown item number gives false, 0, an empty label and an empty array instead of
            // an exception.
            Assert.Equal(0, vi.GetDynamicFields("unknown-" + itemID, 1, DateTime.Now).Length);
        }

        [Fact]
        public void LabelPrintFlag_OnItemDataAndOnLine66Pack()
        {
            int itemDataID = TestSettings.UniqueNumber();
            // The "_lbl" table copies the structure of o_production_item_data, and the same
            // ItemDataID goes into both tables, so the checks show which table the suffix picks.
            TestSettings.Exec("CREATE TABLE IF NOT EXISTS o_production_item_data_lbl LIKE o_production_item_data");
            foreach (string table in new[] { "o_production_item_data", "o_production_item_data_lbl" })
            {
                TestSettings.Exec("INSERT INTO " + table + " (ItemDataID, CreatedUserID, CreatedDateTime, ChangedUserID, ChangedDateTime, Batch_Serial_Number_Outgoing, Batch_Serial_Number_Outgoing_String, Order_Item_ID) " +
                                  "VALUES (@ID, 5, NOW(), 5, NOW(), 1, '1', 1)", "@ID", itemDataID);
            }
            Omni_Class_Production_Item_Label_Print_Flag flag = new Omni_Class_Production_Item_Label_Print_Flag();

            flag.SetLabelPrintFlag(itemDataID, true, "_lbl");
            Assert.Equal("1", TestSettings.Scalar("SELECT LabelPrint FROM o_production_item_data_lbl WHERE ItemDataID = @ID", "@ID", itemDataID));
            // Only the suffixed table has its flag set; the base table's row stays at 0.
            Assert.Equal("0", TestSettings.Scalar("SELECT LabelPrint FROM o_production_item_data WHERE ItemDataID = @ID", "@ID", itemDataID));

            // Line 66: the pack's print flag of the station that printed it.
            int packID = TestSettings.UniqueNumber();
            // The pack starts with both station print flags at 0.
            TestSettings.Exec("INSERT INTO pack_ids (Pack_ID, SPSN, Station, Station_2_Print, Station_3_Print) VALUES (@Pack_ID, @SPSN, 3, 0, 0)", "@Pack_ID", packID, "@SPSN", "P" + packID);
            flag.SetLabelPrintFlag_VellaFen_66(packID, true, 3);
            // Only the flag of station 3 is set; Station_2_Print is left untouched.
            Assert.Equal("0|1", TestSettings.Scalar("SELECT CONCAT(Station_2_Print, '|', Station_3_Print) FROM pack_ids WHERE Pack_ID = @Pack_ID", "@Pack_ID", packID));
            flag.SetLabelPrintFlag_VellaFen_66(packID, false, 3);
            // Passing false clears the station 3 flag again.
            Assert.Equal("0", TestSettings.Scalar("SELECT Station_3_Print FROM pack_ids WHERE Pack_ID = @Pack_ID", "@Pack_ID", packID));
        }
    }
}
