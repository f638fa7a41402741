// What a station may produce now (the items set up for the machine against the order-item
// lists).
using System.Collections.Generic;
using System.Linq;
using BrineTro.Models;
using BrineTro.Public_Classes;
using Xunit;
using static BrineTro.Tests.ProductionRows;
using static BrineTro.Tests.TestSettings;

namespace BrineTro.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own machine, items and
    /// order items.
    /// </summary>
    public class AvailableEndtestTests : DatabaseTest
    {
        /// <summary>
        /// A unique machine name keeps relation rows from earlier runs out of the results.
        /// </summary>
        private readonly string machine = "M-" + UniqueNumber();
        /// <summary>
        /// These are the order items of one order in different production states.
        /// </summary>
        private readonly int item, otherItem, running, released, notReleased, ended;

        public AvailableEndtestTests()
        {
            item = Item("I-" + UniqueNumber());
            otherItem = Item("J-" + UniqueNumber());
            int order = Order(0, "A-" + UniqueNumber(), "K/1");
            foreach (int i in new[] { item, otherItem })
            {
                // Both items are set up for this machine only. The last test relies on another
                // machine name having no rows.
                Exec("INSERT INTO o_machine_endtest_relation (Machine, Item_ID, AdditionalDataDescription) VALUES (@M, @I, 'AvailableEndtest')", "@M", machine, "@I", i);
            }
            running = OrderItem(order, item, 10, canProduce: true, started: true);
            released = OrderItem(order, item, 10, canProduce: true);
            notReleased = OrderItem(order, item, 10);
            // This order item is started and ended, so only GetEndtestItem still lists it.
            ended = OrderItem(order, item, 10, canProduce: true, started: true, ended: true);
            // This order item of the other item must never appear, since the item lists below hold
            // only item.
            OrderItem(order, otherItem, 5, canProduce: true);
        }

        /// <summary>
        /// The IDs are sorted so the asserts compare sets, not the order the queries return.
        /// </summary>
        private static int[] Ids(List<Omni_Model_Machine_Endtest_Item_Produce> list)
        {
            return list.Select(e => e.pub_int_OrderItemID).OrderBy(id => id).ToArray();
        }

        [Fact]
        public void OffersOnlyTheRunningOrderOnceOneIsStarted()
        {
            var available = new Omni_Class_GetAvailableEndtestForMachine();
            var items = new List<int> { item };

            // With the eighth argument true, only the started and not ended order item is offered.
            var now = available.GetAvailableEndtestItemForMachine(items, "", false, false, false, false, 0, true, machine);
            Assert.Equal(new[] { running }, Ids(now));
            Assert.Equal("A-", now[0].pub_str_Order_Number.Substring(0, 2));
            Assert.Equal("K/1", now[0].pub_str_Custom_Order_Number);
            Assert.StartsWith("I-", now[0].pub_str_Item_Number);
            // No packs exist yet, so all 10 are open.
            Assert.Equal(10, now[0].pub_int_QuantityOpen);

            Assert.Equal(new[] { running }, Ids(available.GetAvailableEndtestItemForMachine_new(items, "", 0, 0, true, machine)));
            Assert.Equal(new[] { running }, Ids(available.GetAvailableEndtestItem(items, "", false, false, false, false, 0)));
            // With that argument false, every order item that is not ended is offered, including
            // the one not released.
            Assert.Equal(new[] { running, released, notReleased }.OrderBy(id => id).ToArray(),
                         Ids(available.GetAvailableEndtestItemForMachine(items, "", false, false, false, false, 0, false, machine)));
            Assert.Equal(new[] { running, released, notReleased, ended }.OrderBy(id => id).ToArray(),
                         Ids(available.GetEndtestItem(items, "", false, false, false, 0)));
            // A machine without relation rows gets nothing.
            Assert.Empty(available.GetAvailableEndtestItemForMachine(items, "", false, false, false, false, 0, true, "other-" + machine));
        }

        [Fact]
        public void OffersTheNextReleasedOrderWhenTheLinesPacksFillTheRunningOne()
        {
            // Ten packs under Station_3_Order_Item match the running order item's quantity of 10.
            for (int i = 0; i < 10; i++) Pack("Station_3_Order_Item", running);
            var available = new Omni_Class_GetAvailableEndtestForMachine();
            var items = new List<int> { item };

            // With 3 those packs fill the running order item, so the released one is offered. With
            // 2 the running one stays on offer.
            Assert.Equal(new[] { released }, Ids(available.GetAvailableEndtestItemForMachine(items, "", true, false, false, false, 3, true, machine)));
            Assert.Equal(new[] { running }, Ids(available.GetAvailableEndtestItemForMachine(items, "", true, false, false, false, 2, true, machine)));
        }
    }
}
