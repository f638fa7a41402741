// Serial numbers (outgoing string, incoming serial to production data, ItemDataID from the
// outgoing serial, WLAN MAC from the pack serial).
using System;
using BrineTro.Public_Classes;
using Xunit;
using static BrineTro.Tests.ProductionRows;
using static BrineTro.Tests.TestSettings;

namespace BrineTro.Tests
{
    /// <summary>
    /// Tests serial lookups through Omni_Class_Serial: formatting outgoing serials, resolving an
    /// incoming serial, and reading pack data.
    /// </summary>
    public class SerialTests : DatabaseTest
    {
        [Fact]
        public void BuildsTheOutgoingSerialFromPrefixAndLength()
        {
            int item = Item("I-" + UniqueNumber());
            // Prefix "K" with a length of 6 digits. The stored last number does not affect
            // formatting.
            Exec("INSERT INTO o_production_item_batch_serial_outgoing (Item_ID, Batch_Serial_Praefix, Batch_Serial_Number, Batch_Serial_Number_Length) VALUES (@Item, 'K', 1000, 6)", "@Item", item);
            var serial = new Omni_Class_Serial();

            // 42 is zero-padded to 6 digits, and false leaves the prefix off.
            Assert.Equal("K000042", serial.GetSerialOutgoingString(item, 42, true));
            Assert.Equal("000042", serial.GetSerialOutgoingString(item, 42, false));
            Assert.Equal("K099999", serial.GetSerialOutgoingString(item, 99999, true));
            Assert.Equal("K123456", serial.GetSerialOutgoingString(item, 123456, true));
            // A number longer than the set length is neither cut nor refused, so 1234567 keeps all
            // 7 digits.
            Assert.Equal("K1234567", serial.GetSerialOutgoingString(item, 1234567, true));
            // An item without an outgoing-serial row gives "".
            Assert.Equal("", serial.GetSerialOutgoingString(Item("J-" + UniqueNumber()), 42, true));
        }

        [Fact]
        public void ResolvesSerialsToProductionDataAndPacks()
        {
            int n = UniqueNumber();
            // Creates o_production_item_data_p7 with the same layout as the base table, if it does
            // not exist yet.
            string suffix = SuffixTable("_p7");
            int item = Item("I-" + n);
            int orderItem = OrderItem(Order(0, "A-" + n), item, 10);
            DateTime made = new DateTime(2024, 3, 14, 10, 15, 0);
            int itemData = ItemData(orderItem, item, 1001, suffix, created: made, serialString: "K001001");
            // Links the incoming serial "uC-n" to the production data row in the suffix table.
            Exec("INSERT INTO o_production_item_batch_serial_incoming (Batch_Serial_Number_ID, CreatedUserID, CreatedDateTime, ChangedUserID, ChangedDateTime, ItemDataID, Batch_Serial_Number, ItemID) " +
                 "VALUES (@ID, 5, NOW(), 5, NOW(), @ItemData, @Serial, @Item)", "@ID", UniqueNumber(), "@ItemData", itemData, "@Serial", "uC-" + n, "@Item", item);
            Pack("SPSN", "S" + n, "WLAN_MAC_ID", "00:11:22:33:44:55");
            // The second pack is flagged as deleted, so its MAC must not be found.
            Pack("SPSN", "T" + n, "WLAN_MAC_ID", "66:77:88:99:AA:BB", "Delete", 1);
            var serial = new Omni_Class_Serial();

            // Goes from the incoming serial to its production data in the suffix table, then to
            // the order number. It returns the outgoing serial text and the creation time.
            var data = serial.GetSerialIncomingData(item, "uC-" + n, suffix);
            Assert.Equal("K001001", data.pub_str_SerialNumberPack);
            Assert.Equal("uC-" + n, data.pub_str_SerialNumberuC);
            Assert.Equal("A-" + n, data.pub_str_OrderNumber);
            Assert.Equal(made, data.pub_dt_ManufacturingDate);
            // The base table has no such data, so the fields stay "" and the result is not null.
            Assert.Equal("", serial.GetSerialIncomingData(item, "uC-" + n, "").pub_str_SerialNumberPack);
            Assert.Equal("", serial.GetSerialIncomingData(item, "unknown", suffix).pub_str_OrderNumber);

            Assert.Equal(itemData, serial.GetItemDataIDFromSerialOutgoing(item, "K001001", suffix));
            // 0 means not found.
            Assert.Equal(0, serial.GetItemDataIDFromSerialOutgoing(item, "K001001", ""));

            Assert.Equal("00:11:22:33:44:55", serial.GetVellaFenMACIDFromSerial("S" + n));
            // A pack flagged with Delete = 1 gives "".
            Assert.Equal("", serial.GetVellaFenMACIDFromSerial("T" + n));
        }
    }
}
