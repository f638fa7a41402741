// Order-item lists with the open quantity per line (local item data, line 66 station,
// TORBENO 671, Corvus, end-test server).
using System.Linq;
using BrineTro.Models;
using BrineTro.Public_Classes;
using Xunit;
using static BrineTro.Tests.ProductionRows;
using static BrineTro.Tests.TestSettings;

namespace BrineTro.Tests
{
    public class OrderItemListTests : DatabaseTest
    {
        private static Omni_Model_Order_Item_Relation Line(System.Collections.Generic.List<Omni_Model_Order_Item_Relation> list, int orderItem)
        {
            // Single throws if the line is missing or listed twice, so each lookup also checks
            // that it appears exactly once.
            return list.Single(r => r.pub_int_OrderItemID == orderItem);
        }

        [Fact]
        public void ListsLiveLinksWithOrderedMinusProducedInTheSuffixTable()
        {
            string suffix = SuffixTable("_p7");
            int item = Item("I-" + UniqueNumber());
            int order = Order(0, "A-" + UniqueNumber());
            int orderItem = OrderItem(order, item, 50, canProduce: true, started: true);
            Exec("UPDATE o_production_order_item_relation SET SerialNumberStart = 1001, SerialNumberStop = 1050 WHERE Order_Item_ID = @ID", "@ID", orderItem);
            // Three rows go into the suffix table and one into the base table.
            for (int i = 0; i < 3; i++) ItemData(orderItem, item, 1001 + i, suffix);
            ItemData(orderItem, item, 1004);
            int deleted = ItemData(orderItem, item, 1005, suffix);
            // A fifth row in the suffix table is marked deleted.
            Exec("UPDATE o_production_item_data_p7 SET `Delete` = 1 WHERE ItemDataID = @ID", "@ID", deleted);
            int removedLink = OrderItem(order, item, 5);
            // The inactive link must not be listed at all.
            Exec("UPDATE o_production_order_item_relation SET Active = 0 WHERE Order_Item_ID = @ID", "@ID", removedLink);

            var list = new Omni_Class_GetOrderItemRelation().GetOrderItemRelation(suffix);

            var line = Line(list, orderItem);
            Assert.Equal(50, line.pub_int_Quantity);
            // 50 ordered minus the 3 undeleted rows of the suffix table gives 47. The base-table
            // row and the deleted row do not count.
            Assert.Equal(47, line.pub_int_QuantityOpen);
            Assert.Equal(item, line.pub_int_ItemID);
            Assert.Equal(order, line.pub_int_OrderID);
            Assert.True(line.pub_bool_CanProduce && line.pub_bool_StartProduce && !line.pub_bool_EndProduce);
            Assert.Equal(1001, line.pub_long_SerialStart);
            Assert.Equal(1050, line.pub_long_SerialStop);
            Assert.DoesNotContain(list, r => r.pub_int_OrderItemID == removedLink);
            // An empty suffix counts the base table: 50 minus 1 gives 49.
            Assert.Equal(49, Line(new Omni_Class_GetOrderItemRelation().GetOrderItemRelation(""), orderItem).pub_int_QuantityOpen);
            // A suffix holding a backquote and a space gives an empty list instead of an error.
            Assert.Empty(new Omni_Class_GetOrderItemRelation().GetOrderItemRelation("_p7` x"));
        }

        [Fact]
        public void CountsThePacksOfEachLine()
        {
            int orderItem = OrderItem(Order(0, "A-" + UniqueNumber()), Item("I-" + UniqueNumber()), 20);
            // Two packs are made for station 3, one for station 2, three on Order_Item and a
            // fourth on Order_Item marked deleted.
            Pack("Station_3_Order_Item", orderItem);
            Pack("Station_3_Order_Item", orderItem);
            Pack("Station_2_Order_Item", orderItem);
            for (int i = 0; i < 3; i++) Pack("Order_Item", orderItem);
            Pack("Order_Item", orderItem, "Delete", 1);
            var relation = new Omni_Class_GetOrderItemRelation();

            // Station 3 counts its 2 packs: 20 minus 2 gives 18. Station 2 counts only its own one
            // pack, giving 19.
            Assert.Equal(18, Line(relation.GetOrderItemRelation_Ralmelin_66(3), orderItem).pub_int_QuantityOpen);
            Assert.Equal(19, Line(relation.GetOrderItemRelation_Ralmelin_66(2), orderItem).pub_int_QuantityOpen);
            // TORBENO 671, Corvus and the end-test list count the three undeleted Order_Item
            // packs: 20 minus 3 gives 17.
            Assert.Equal(17, Line(relation.GetOrderItemRelation_TORBENO_671(), orderItem).pub_int_QuantityOpen);
            Assert.Equal(17, Line(relation.GetOrderItemRelation_Corvus(), orderItem).pub_int_QuantityOpen);
            Assert.Equal(17, Line(relation.GetOrderItemRelation_Endtest(9), orderItem).pub_int_QuantityOpen);
            // The ordered quantity stays 20; only the open quantity falls.
            Assert.Equal(20, Line(relation.GetOrderItemRelation_Endtest(9), orderItem).pub_int_Quantity);
        }
    }
}
