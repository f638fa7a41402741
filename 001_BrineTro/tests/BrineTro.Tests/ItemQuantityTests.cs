// Quantity counters of an order item (ordered, produced, open, today, this machine, this
// user, today over all running order items of the items), from item data and from the lines' packs.
using System;
using System.Collections.Generic;
using BrineTro.Models;
using BrineTro.Public_Classes;
using Xunit;
using static BrineTro.Tests.ProductionRows;
using static BrineTro.Tests.TestSettings;

namespace BrineTro.Tests
{
    /// <summary>
    /// A new item and order are built for each test, with two started, producible order items of
    /// the same item: orderItem (100 ordered) and sameItemRunning (10 ordered).
    /// </summary>
    public class ItemQuantityTests : DatabaseTest
    {
        private readonly int user = UniqueNumber(), otherUser = UniqueNumber();
        private readonly string here = Environment.MachineName;
        /// <summary>
        /// Rows dated yesterday fall outside every "today" figure.
        /// </summary>
        private readonly DateTime yesterday = DateTime.Now.AddDays(-1);
        private readonly int item, orderItem, sameItemRunning;

        public ItemQuantityTests()
        {
            item = Item("I-" + UniqueNumber());
            int order = Order(0, "A-" + UniqueNumber());
            orderItem = OrderItem(order, item, 100, canProduce: true, started: true);
            sameItemRunning = OrderItem(order, item, 10, canProduce: true, started: true);
        }

        /// <summary>ordered produced open day machine user overall</summary>
        private static string Counts(Omni_Model_Item_Quantities q)
        {
            // The output order is the one listed in the summary, so each expected string below
            // reads ordered, produced, open, day, machine, user, overall.
            return string.Join(" ", q.pub_int_Order_Item_Order_Quantity, q.pub_int_Order_Item_Produce_Quantity, q.pub_int_Order_Item_Open_Quantity,
                               q.pub_int_Order_Item_Per_Day_Quantity, q.pub_int_Order_Item_Per_Machine_Quantity, q.pub_int_Order_Item_Per_User_Quantity,
                               q.pub_int_Order_Items_Per_Day_Overall_Quantity);
        }

        [Fact]
        public void CountsTheItemDataOfTheSuffixTable()
        {
            string suffix = SuffixTable("_p7");
            ItemData(orderItem, item, 1, suffix, userID: user);
            ItemData(orderItem, item, 2, suffix, userID: user);
            ItemData(orderItem, item, 3, suffix, userID: user, machine: "other-" + here);
            ItemData(orderItem, item, 4, suffix, userID: otherUser);
            ItemData(orderItem, item, 5, suffix, userID: user, created: yesterday);
            int deleted = ItemData(orderItem, item, 6, suffix, userID: user);
            Exec("UPDATE o_production_item_data_p7 SET `Delete` = 1 WHERE ItemDataID = @ID", "@ID", deleted);
            ItemData(sameItemRunning, item, 7, suffix);
            ItemData(sameItemRunning, item, 8, suffix);
            ItemData(orderItem, item, 9);
            var quantity = new Omni_Class_Item_Quantity();

            // Trace: rows 1 to 5 count (6 is deleted) for produced 5 and open 95; today excludes
            // row 5, giving 4; this machine today is rows 1, 2 and 4, giving 3; this user today is
            // rows 1, 2 and 3, giving 3; overall adds rows 7 and 8 of sameItemRunning to the 4,
            // giving 6. Row 9 is in the unsuffixed table and is not counted.
            Assert.Equal("100 5 95 4 3 3 6", Counts(quantity.Get_Order_Item_Quantities(user, orderItem, new List<int> { item }, true, suffix)));
            // With no item list and false the overall figure is 0; the other figures are
            // unchanged.
            Assert.Equal("100 5 95 4 3 3 0", Counts(quantity.Get_Order_Item_Quantities(user, orderItem, null, false, suffix)));
            // Without the suffix only row 9 counts, and it has no user given, so the user figure
            // is 0.
            Assert.Equal("100 1 99 1 1 0 0", Counts(quantity.Get_Order_Item_Quantities(user, orderItem, null, false)));
            Assert.Equal(95, quantity.Get_Order_Item_Quantity_Open(orderItem, suffix));
            Assert.Equal(5, quantity.Get_Order_Item_Quantity_Produce(orderItem, suffix));
            // An order item with no rows gives all zeros.
            Assert.Equal("0 0 0 0 0 0 0", Counts(quantity.Get_Order_Item_Quantities(user, UniqueNumber(), null, false, suffix)));
        }

        [Fact]
        public void CountsThePacksOfTheStationAndOfThePackServers()
        {
            // The item in two variant rows of the station: its order items count once in the overall figure.
            Exec("INSERT INTO item_variants (ItemID, Station) VALUES (@Item, 3), (@Item, 3)", "@Item", item);
            // Five station-3 packs: two for this user, this machine and today, one on another
            // machine, one from yesterday and one from the other user.
            foreach (object[] p in new[]
            {
                new object[] { user, here, DateTime.Now }, new object[] { user, here, DateTime.Now }, new object[] { user, "other", DateTime.Now },
                new object[] { user, here, yesterday }, new object[] { otherUser, here, DateTime.Now },
            })
            {
                Pack("Station_3_Order_Item", orderItem, "Station_3_User", p[0], "Station_3_Machine", p[1], "Station_3_Date", p[2]);
            }
            Pack("Station_3_Order_Item", sameItemRunning, "Station_3_Date", DateTime.Now);
            Pack("Station_2_Order_Item", orderItem, "Station_2_Date", DateTime.Now);
            Pack("Order_Item", orderItem, "User", user, "Machine", here, "Date", DateTime.Now);
            Pack("Order_Item", orderItem, "User", user, "Machine", here, "Date", yesterday);
            Pack("Order_Item", orderItem, "User", otherUser, "Machine", "other", "Date", DateTime.Now);
            Pack("Order_Item", orderItem, "User", user, "Machine", here, "Date", DateTime.Now, "Delete", 1);
            Pack("Order_Item", sameItemRunning, "Date", DateTime.Now);
            Pack("Order_Item", sameItemRunning, "Date", DateTime.Now);
            var quantity = new Omni_Class_Item_Quantity();
            var items = new List<int> { item };
            var servers = new Omni_Class_MySQL().Get_SQLServers();

            try
            {
                // Trace: 5 produced, 4 today, 3 on this machine today, 3 for this user today, and
                // overall 4 plus the one station-3 pack of sameItemRunning, giving 5.
                Assert.Equal("100 5 95 4 3 3 5", Counts(quantity.Get_Order_Item_Quantities_Ralmelin_66(user, orderItem, true, 3)));
            }
            finally
            {
                // The station's item list is shared by all order items of station 3.
                Exec("DELETE FROM item_variants WHERE ItemID = @Item", "@Item", item);
            }
            // With station 0 every figure is 0.
            Assert.Equal("0 0 0 0 0 0 0", Counts(quantity.Get_Order_Item_Quantities_Ralmelin_66(user, orderItem, true, 0)));
            // The packs on the plain Order_Item columns count here: the deleted one is left out,
            // so 3 are produced, 2 are today, 1 is on this machine and 1 is for this user today;
            // overall adds sameItemRunning's two packs.
            Assert.Equal("100 3 97 2 1 1 4", Counts(quantity.Get_Order_Item_Quantities_TORBENO_671(user, orderItem, items, true)));
            Assert.Equal("100 3 97 2 1 1 4", Counts(quantity.Get_Order_Item_Quantities_Corvus_652(user, orderItem, items, true)));
            // With false the overall figure is 0 here as well.
            Assert.Equal("100 3 97 2 1 1 0", Counts(quantity.Get_Order_Item_Quantities_ALL(user, orderItem, 9, items, false)));

            Assert.Equal(95, quantity.Get_Order_Item_Quantity_Open_Ralmelin_66(orderItem, 3));
            Assert.Equal(5, quantity.Get_Order_Item_Quantity_Produce_Ralmelin_66(orderItem, 3));
            // With station 2 only the one Station_2 pack counts.
            Assert.Equal(1, quantity.Get_Order_Item_Quantity_Produce_Ralmelin_66(servers[1], orderItem, 2));
            Assert.Equal(0, quantity.Get_Order_Item_Quantity_Produce_Ralmelin_66(servers[1], orderItem, 0));
            Assert.Equal(3, quantity.Get_Order_Item_Quantity_Produce_TORBENO_671(orderItem));
            Assert.Equal(3, quantity.Get_Order_Item_Quantity_Produce_TORBENO_671(servers[5], orderItem));
            Assert.Equal(3, quantity.Get_Order_Item_Quantity_Produce_Corvus_652(servers[7], orderItem));
            Assert.Equal(3, quantity.Get_Order_Item_Quantity_Produce_Endtest(servers[9], orderItem));
        }
    }
}
