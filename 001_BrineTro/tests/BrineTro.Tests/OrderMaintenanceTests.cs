// Create and maintain projects, orders and order-item links.
using System;
using BrineTro.Models;
using BrineTro.Public_Classes;
using Xunit;
using static BrineTro.Tests.ProductionRows;
using static BrineTro.Tests.TestSettings;

namespace BrineTro.Tests
{
    public class OrderMaintenanceTests : DatabaseTest
    {
        [Fact]
        public void CreatesChangesAndDeletesAnOrderWithItsLinks()
        {
            int n = UniqueNumber();
            int customer = Customer("C-" + n, "Kunde");
            var projectModel = new Omni_Model_Customer_Project { pub_int_CustomerID = customer, pub_str_ProjectNumber = "P-" + n, pub_datetime_Project_Date = new DateTime(2024, 3, 14) };
            // SetNewProject only returns true or false, so the new project's ID is looked up by
            // number and customer.
            Assert.True(new Omni_Class_Project().SetNewProject(5, projectModel));
            int project = int.Parse(Scalar("SELECT Project_ID FROM o_production_project WHERE Project_Number = @N AND Customer_ID = @C AND Active = 1 AND `Delete` = 0", "@N", "P-" + n, "@C", customer));

            // SetNewOrder returns the new order's ID, which must be above 0.
            int order = new Omni_Class_Order().SetNewOrder(5, project, "A-" + n, "K/" + n);
            Assert.True(order > 0);
            Assert.Equal("K/" + n, Scalar("SELECT Order_Custom_Number FROM o_production_order WHERE Order_ID = @ID AND Project_ID = @P", "@ID", order, "@P", project));

            int item1 = Item("I-" + n), item2 = Item("J-" + n);
            var links = new Omni_Class_OrderItemRelation();
            Assert.True(links.SetNewOrderItemRelation(5, order, 25, item1));
            // Links are made either by item ID or by a project model and an item model.
            Assert.True(links.SetNewOrderItemRelation(5, order, 10, projectModel, new Omni_Model_Item { pub_int_Item_ID = item2 }));
            // A new link starts with CanProduce at 0.
            Assert.Equal("25 0", Scalar("SELECT CONCAT(Quantity, ' ', CanProduce) FROM o_production_order_item_relation WHERE Order_ID = @O AND Item_ID = @I", "@O", order, "@I", item1));

            Assert.True(links.SetModifyOrderItemRelationQuantity(5, order, 30));
            // The change is made per order, so both links now hold 30.
            Assert.Equal("2", Scalar("SELECT COUNT(*) FROM o_production_order_item_relation WHERE Order_ID = @O AND Quantity = 30", "@O", order));
            Assert.True(links.SetModifyOrderItemRelationOrderNumber(5, order, "B-" + n));
            Assert.True(links.SetModifyOrderItemRelationCustomOrderNumber(5, order, "L/" + n));
            Assert.Equal("B-" + n, new Omni_Class_GetOrderItemRelation().GetOrderNumber(order));
            Assert.Equal("L/" + n, new Omni_Class_GetOrderItemRelation().GetCustomOrderNumber(order));

            // Deleting works per order: no undeleted link remains, and GetOrderNumber then returns
            // an empty string.
            Assert.True(links.SetDeleteOrderItemRelation(5, order));
            Assert.Equal("0", Scalar("SELECT COUNT(*) FROM o_production_order_item_relation WHERE Order_ID = @O AND `Delete` = 0", "@O", order));
            Assert.Equal("", new Omni_Class_GetOrderItemRelation().GetOrderNumber(order));
        }

        [Fact]
        public void RefusesDuplicatesPerProjectAndTakesTheItemsDefaultProject()
        {
            int n = UniqueNumber();
            int project = Project(Customer("C-" + n, "Kunde"), "P-" + n);
            int otherProject = Project(Customer("D-" + n, "Kunde"), "Q-" + n);
            var orders = new Omni_Class_Order();

            int order = orders.SetNewOrder(5, project, "A-" + n, "");
            Assert.True(order > 0);
            // The same order number in the same project is refused with 0. In another project it
            // is accepted.
            Assert.Equal(0, orders.SetNewOrder(5, project, "A-" + n, "x"));
            Assert.NotEqual(0, orders.SetNewOrder(5, otherProject, "A-" + n, ""));

            Item("I-" + n, defaultProjectID: project);
            // Given an item number, SetNewOrder uses the item's default project. A-n already
            // exists there, so 0 comes back, and an unknown item also gives 0.
            Assert.Equal(0, orders.SetNewOrder(5, "I-" + n, "A-" + n, ""));
            int byItem = orders.SetNewOrder(5, "I-" + n, "E-" + n, "");
            Assert.Equal(project.ToString(), Scalar("SELECT Project_ID FROM o_production_order WHERE Order_ID = @ID", "@ID", byItem));
            Assert.Equal(0, orders.SetNewOrder(5, "unknown-" + n, "F-" + n, ""));

            int item = Item("J-" + n);
            var links = new Omni_Class_OrderItemRelation();
            Assert.True(links.SetNewOrderItemRelation(5, order, 5, item));
            // A second link of the same item to the same order is refused, and only one row stays.
            Assert.False(links.SetNewOrderItemRelation(5, order, 7, item));
            Assert.Equal("1", Scalar("SELECT COUNT(*) FROM o_production_order_item_relation WHERE Order_ID = @O", "@O", order));
            // An order ID with no links gives false.
            Assert.False(links.SetModifyOrderItemRelationOrderNumber(5, UniqueNumber(), "G-" + n));
        }

        [Fact]
        public void LeavesOrdersAndQuantitiesOfProducibleLinksAlone()
        {
            int n = UniqueNumber();
            int order = Order(0, "A-" + n);
            OrderItem(order, Item("I-" + n), 10, canProduce: true);
            var links = new Omni_Class_OrderItemRelation();

            // A producible link makes both the delete and the quantity change with true fail, and
            // they leave the data as it was.
            Assert.False(links.SetDeleteOrderItemRelation(5, order));
            Assert.Equal("A-" + n, new Omni_Class_GetOrderItemRelation().GetOrderNumber(order));
            Assert.False(links.SetModifyOrderItemRelationQuantity(5, order, 99, true));
            Assert.Equal("10", Scalar("SELECT Quantity FROM o_production_order_item_relation WHERE Order_ID = @O", "@O", order));
        }

        [Fact]
        public void OnlyNotProducibleQuantityChangeLeavesAStartedLinkAlone()
        {
            int n = UniqueNumber();
            int order = Order(0, "A-" + n);
            int open = OrderItem(order, Item("I-" + n), 10);
            int started = OrderItem(order, Item("J-" + n), 10, started: true);

            // With true, the open link gets 99 while the started one keeps 10. The call still
            // returns true.
            Assert.True(new Omni_Class_OrderItemRelation().SetModifyOrderItemRelationQuantity(5, order, 99, true));
            Assert.Equal("99", Scalar("SELECT Quantity FROM o_production_order_item_relation WHERE Order_Item_ID = @L", "@L", open));
            Assert.Equal("10", Scalar("SELECT Quantity FROM o_production_order_item_relation WHERE Order_Item_ID = @L", "@L", started));
        }
    }
}
