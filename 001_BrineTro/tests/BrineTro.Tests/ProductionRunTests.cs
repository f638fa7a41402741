// Release, start and finish the production of an order item, reserving its serial range.
using System.Collections.Generic;
using BrineTro.Public_Classes;
using Xunit;
using static BrineTro.Tests.ProductionRows;
using static BrineTro.Tests.TestSettings;

namespace BrineTro.Tests
{
    /// <summary>
    /// Tests releasing, starting and ending an order item through Omni_Class_OrderItemRelation,
    /// including the serial range reserved at start.
    /// </summary>
    public class ProductionRunTests : DatabaseTest
    {
        /// <summary>
        /// Creates an item whose outgoing-serial row holds lastSerial as the last number used. A
        /// start reserves the range from lastSerial + 1.
        /// </summary>
        private static int ItemWithLastSerial(long lastSerial)
        {
            int item = Item("I-" + UniqueNumber());
            Exec("INSERT INTO o_production_item_batch_serial_outgoing (Item_ID, Batch_Serial_Praefix, Batch_Serial_Number, Batch_Serial_Number_Length) VALUES (@Item, 'K', @Last, 6)",
                 "@Item", item, "@Last", lastSerial);
            return item;
        }

        private static string Link(int orderItem, string columns)
        {
            // CONCAT_WS joins the columns with spaces and skips NULLs. A start without a range
            // therefore reads "1" instead of "1 …".
            return Scalar("SELECT CONCAT_WS(' ', " + columns + ") FROM o_production_order_item_relation WHERE Order_Item_ID = @ID", "@ID", orderItem);
        }

        [Fact]
        public void ReleasesStartsWithTheNextSerialRangeAndEnds()
        {
            int orderItem = OrderItem(Order(0, "A-" + UniqueNumber()), ItemWithLastSerial(1000), 25);
            var links = new Omni_Class_OrderItemRelation();

            links.SetProduceable(orderItem, true);
            Assert.Equal("1", Link(orderItem, "CanProduce"));

            // Keys 0, 1 and 2 hold the order item, the first serial and the last serial: 1000 + 1
            // = 1001 and 1000 + 25 = 1025.
            Dictionary<int, long> started = links.SetProduceStart(orderItem, true);
            Assert.Equal(new Dictionary<int, long> { { 0, orderItem }, { 1, 1001 }, { 2, 1025 } }, started);
            Assert.Equal("1 1001 1025 1", Link(orderItem, "StartProduce, SerialNumberStart, SerialNumberStop, StartProduceDateTime IS NOT NULL"));

            links.SetProduceEnd(orderItem);
            Assert.Equal("1 1", Link(orderItem, "EndProduce, EndProduceDateTime IS NOT NULL"));
            links.SetProduceable(orderItem, false);
            Assert.Equal("0", Link(orderItem, "CanProduce"));
        }

        [Fact]
        public void StartsOnceAndFillsAMissingRangeLater()
        {
            int item = ItemWithLastSerial(500);
            int order = Order(0, "A-" + UniqueNumber());
            var links = new Omni_Class_OrderItemRelation();

            int plain = OrderItem(order, item, 10);
            // Passing false starts without reserving a range, so only key 0 is returned and
            // SerialNumberStart stays NULL.
            Assert.Equal(new Dictionary<int, long> { { 0, plain } }, links.SetProduceStart(plain, false));
            Assert.Equal("1", Link(plain, "StartProduce, SerialNumberStart"));
            // A second start of an item that is already started returns an empty dictionary.
            Assert.Empty(links.SetProduceStart(plain, false));

            // Asking for a range later still reserves one, 500 + 1 = 501 to 500 + 10 = 510. Once
            // the range exists, a further call returns nothing.
            Assert.Equal(new Dictionary<int, long> { { 0, plain }, { 1, 501 }, { 2, 510 } }, links.SetProduceStart(plain, true));
            Assert.Empty(links.SetProduceStart(plain, true));

            // With quantity 0 no range can be reserved, so the call returns nothing and the item
            // is not started.
            int empty = OrderItem(order, item, 0);
            Assert.Empty(links.SetProduceStart(empty, true));
            Assert.Equal("0", Link(empty, "StartProduce, SerialNumberStart"));
        }
    }
}
