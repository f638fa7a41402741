// Load the master data (customers, projects, orders, order items, items, end tests,
// incoming serials) and look up IDs and numbers.
using System;
using System.Linq;
using BrineTro.Public_Classes;
using Xunit;
using static BrineTro.Tests.ProductionRows;
using static BrineTro.Tests.TestSettings;

namespace BrineTro.Tests
{
    /// <summary>
    /// These tests insert rows through the ProductionRows helpers and then check which of them
    /// Omni_Class_Customer_Project_Order_Item loads into its dictionaries, keyed by each row's ID.
    /// </summary>
    public class MasterDataTests : DatabaseTest
    {
        [Fact]
        public void LoadsTheHierarchyAndLooksUpNumbers()
        {
            // Every number and name is built from n, so the assertions can pick out this test's
            // rows among all the others in the tables.
            int n = UniqueNumber();
            // The suffix is passed both to ItemData and to the loader, so the end-test row is
            // written to, and read from, the suffixed table.
            string suffix = SuffixTable("_p7");
            int customer = Customer("C-" + n, "Kunde " + n);
            int project = Project(customer, "P-" + n);
            int order = Order(project, "A-" + n, "K/" + n);
            int item = Item("I-" + n, "CN-" + n);
            int orderItem = OrderItem(order, item, 25);
            int itemData = ItemData(orderItem, item, 1001, suffix, machine: "ST-03");
            int serialID = UniqueNumber();
            Exec("INSERT INTO o_production_item_batch_serial_incoming (Batch_Serial_Number_ID, CreatedUserID, CreatedDateTime, ChangedUserID, ChangedDateTime, ItemDataID, Batch_Serial_Number, ItemID) " +
                 "VALUES (@ID, 5, NOW(), 5, NOW(), @ItemData, @Serial, @Item)", "@ID", serialID, "@ItemData", itemData, "@Serial", "uC-" + n, "@Item", item);

            // With true as the second argument the loader also fills the incoming-serial
            // dictionary; the next test passes false and finds it without that row.
            var data = new Omni_Class_Customer_Project_Order_Item(5, true, suffix).pub_omni_Class_Customer_Project_Order_Item_Data;

            Assert.Equal("Kunde " + n, data.pub_dic_Customer_Data[customer].pub_str_Customer_Name1);
            // "Ulm" and the project date below are not passed in by this test, so they come from
            // defaults of the Customer and Project helpers.
            Assert.Equal("Ulm", data.pub_dic_Customer_Data[customer].pub_str_City);
            Assert.Equal(customer, data.pub_dic_Project_Data_Depending_Customer[project].pub_int_Customer_ID);
            Assert.Equal(new DateTime(2024, 3, 14), data.pub_dic_Project_Data_Depending_Customer[project].pub_datetime_Project_Date);
            Assert.Equal("A-" + n, data.pub_dic_Order_Data_Depending_Project[order].pub_str_Order_Number);
            Assert.Equal(project, data.pub_dic_Order_Data_Depending_Project[order].pub_int_Project_ID);
            Assert.Equal(item, data.pub_dic_Item_Data_Depending_Order[orderItem].pub_int_Item_ID);
            Assert.Equal(order, data.pub_dic_Item_Data_Depending_Order[orderItem].pub_int_Order_ID);
            Assert.Equal("CN-" + n, data.pub_dic_Item_Data[item].pub_str_Item_Number_Customer);
            // 1001 is the outgoing serial number given to ItemData above.
            Assert.Equal(1001, data.pub_dic_Endtest_Data[itemData].pub_long_Batch_Serial_Number_Outgoing);
            Assert.Equal(orderItem, data.pub_dic_Endtest_Data[itemData].pub_int_Order_Item_ID);
            Assert.Equal("ST-03", data.pub_dic_Endtest_Data[itemData].pub_str_Machine);
            Assert.Equal("uC-" + n, data.pub_dic_Serial_Incoming_Data[serialID].pub_str_Batch_Serial_Incoming_Number);
            Assert.Equal(itemData, data.pub_dic_Serial_Incoming_Data[serialID].pub_int_ItemDataID);

            // Each available project carries the number and name of its customer alongside its own
            // number.
            var projects = new Omni_Class_Project().GetAvailableProjects().Where(p => p.pub_int_ProjectID == project).ToList();
            Assert.Single(projects);
            Assert.Equal("C-" + n, projects[0].pub_str_CustomerNumber);
            Assert.Equal("Kunde " + n, projects[0].pub_str_CustomerName);
            Assert.Equal("P-" + n, projects[0].pub_str_ProjectNumber);
            Assert.Contains(new Omni_Class_Customer_Project_Order_Item().Get_Item(), i => i.pub_int_Item_ID == item && i.pub_str_Item_Number == "I-" + n);

            // The lookups work in both directions: item, order and number from IDs, and an item ID
            // from an item number.
            var ids = new Omni_Class_GetProduceIDsAndNumbers();
            Assert.Equal(item, ids.GetItemID(orderItem));
            Assert.Equal(order, ids.GetOrderID(orderItem));
            Assert.Equal("A-" + n, ids.GetOrderNumber(order));
            Assert.Equal("I-" + n, ids.GetItemNumber(item));
            Assert.Equal("CN-" + n, ids.GetItemCustomerNumber(item));
            Assert.Equal(item, ids.GetItemID("I-" + n));

            var relation = new Omni_Class_GetOrderItemRelation();
            Assert.Equal("A-" + n, relation.GetOrderNumber(order));
            // The custom order number is the fourth argument given to Order above.
            Assert.Equal("K/" + n, relation.GetCustomOrderNumber(order));
            Assert.Equal("I-" + n, relation.GetItemNumber(item));
        }

        /// <summary>
        /// This test checks each filter separately: a customer marked deleted, an inactive item, an
        /// order-item link marked deleted, an end-test row only in the base table, and an incoming
        /// serial with the load flag off.
        /// </summary>
        [Fact]
        public void LoadsOnlyLiveRowsFromTheSuffixTableAndSerialsOnlyWhenAsked()
        {
            int n = UniqueNumber();
            string suffix = SuffixTable("_p7");
            int deletedCustomer = Customer("C-" + n, "weg");
            Exec("UPDATE o_base_customer SET `Delete` = 1 WHERE Customer_ID = @ID", "@ID", deletedCustomer);
            int inactiveItem = Item("I-" + n);
            Exec("UPDATE o_base_item SET Active = 0 WHERE Item_ID = @ID", "@ID", inactiveItem);
            int item = Item("J-" + n);
            // The order uses project 0, yet its live order-item link is still loaded, as the
            // assertion on orderItem shows.
            int order = Order(0, "A-" + n);
            int deletedLink = OrderItem(order, item, 5);
            Exec("UPDATE o_production_order_item_relation SET `Delete` = 1 WHERE Order_Item_ID = @ID", "@ID", deletedLink);
            int orderItem = OrderItem(order, item, 5);
            // This row goes to the table without the suffix and must not be loaded; only the
            // suffixed row below is.
            int inBase = ItemData(orderItem, item, 1);
            int inSuffix = ItemData(orderItem, item, 2, suffix);
            int serialID = UniqueNumber();
            Exec("INSERT INTO o_production_item_batch_serial_incoming (Batch_Serial_Number_ID, CreatedUserID, CreatedDateTime, ChangedUserID, ChangedDateTime, ItemDataID, Batch_Serial_Number, ItemID) " +
                 "VALUES (@ID, 5, NOW(), 5, NOW(), @ItemData, 'uC', @Item)", "@ID", serialID, "@ItemData", inSuffix, "@Item", item);

            var data = new Omni_Class_Customer_Project_Order_Item(5, false, suffix).pub_omni_Class_Customer_Project_Order_Item_Data;

            Assert.False(data.pub_dic_Customer_Data.ContainsKey(deletedCustomer));
            Assert.False(data.pub_dic_Item_Data.ContainsKey(inactiveItem));
            Assert.False(data.pub_dic_Item_Data_Depending_Order.ContainsKey(deletedLink));
            Assert.True(data.pub_dic_Item_Data_Depending_Order.ContainsKey(orderItem));
            Assert.True(data.pub_dic_Endtest_Data.ContainsKey(inSuffix));
            Assert.False(data.pub_dic_Endtest_Data.ContainsKey(inBase));
            Assert.False(data.pub_dic_Serial_Incoming_Data.ContainsKey(serialID));

            var ids = new Omni_Class_GetProduceIDsAndNumbers();
            // Lookups on a deleted link, an inactive item's number and an unknown order ID give 0
            // or an empty string rather than throwing.
            Assert.Equal(0, ids.GetItemID(deletedLink));
            Assert.Equal(0, ids.GetItemID("I-" + n));
            Assert.Equal("", new Omni_Class_GetOrderItemRelation().GetOrderNumber(UniqueNumber()));
        }

        /// <summary>
        /// The constructor taking 0 loads packs. Each pack's Station value decides which Station_N_
        /// columns fill its entry, and packs at station 7 or marked deleted are left out.
        /// </summary>
        [Fact]
        public void LineConstructorTakesEachPacksStationColumnsAndTheBcuFlagOfStation5()
        {
            int n = UniqueNumber();
            int result = UniqueNumber();
            Exec("INSERT INTO result_eol_test (Result_ID, Passed_BCU) VALUES (@ID, 1)", "@ID", result);
            int pack5 = UniqueNumber(), pack1 = UniqueNumber(), pack7 = UniqueNumber(), packDeleted = UniqueNumber();
            DateTime day = new DateTime(2024, 3, 14, 10, 15, 0);
            // This pack also has Station_1_Order_Item 11, but its entry must take 55 from the
            // station 5 columns because its Station is 5.
            Pack("Pack_ID", pack5, "Station", 5, "SPSN", "S" + n, "Batch_Bottom", "bottom", "Batch_Cell", "cell", "CupID", 66051,
                 "Result_Server", 3, "Result_ID", result, "Station_1_Order_Item", 11,
                 "Station_5_Order_Item", 55, "Station_5_User", 7, "Station_5_Date", day, "Station_5_Machine", "ST-05", "Station_5_Print", 1);
            // This pack shares the result row whose Passed_BCU is 1, yet its BCU flag must be
            // false, so the flag is taken only for packs at station 5.
            Pack("Pack_ID", pack1, "Station", 1, "SPSN", "T" + n, "Result_Server", 3, "Result_ID", result,
                 "Station_1_Order_Item", 11, "Station_1_User", 8, "Station_1_Machine", "ST-01", "Station_5_Order_Item", 55);
            Pack("Pack_ID", pack7, "Station", 7, "SPSN", "U" + n);
            Pack("Pack_ID", packDeleted, "Station", 1, "SPSN", "V" + n, "Delete", 1);

            var packs = new Omni_Class_Customer_Project_Order_Item(5, 0).pub_omni_Class_Customer_Project_Order_Item_Data.pub_dic_VellaFen66_Endtest_Data;

            var p5 = packs[pack5];
            Assert.Equal(55, p5.pub_int_Order_Item_ID);
            Assert.Equal(7, p5.pub_int_UserID);
            Assert.Equal(day, p5.pub_dt_DateTime);
            Assert.Equal("ST-05", p5.pub_str_Machine);
            Assert.True(p5.pub_bool_isPrinted);
            Assert.True(p5.pub_bool_BCU_Test_Passed);
            Assert.Equal("bottom", p5.pub_str_Batch_Bottom);
            Assert.Equal("cell", p5.pub_str_Batch_Cell);
            Assert.Equal(66051, p5.pub_int_CupID);
            var p1 = packs[pack1];
            Assert.Equal(11, p1.pub_int_Order_Item_ID);
            Assert.Equal("ST-01", p1.pub_str_Machine);
            Assert.False(p1.pub_bool_BCU_Test_Passed);
            Assert.False(packs.ContainsKey(pack7));
            Assert.False(packs.ContainsKey(packDeleted));
        }

        /// <summary>
        /// The dictionary is keyed by the first argument. Adding the same key again updates the
        /// existing entry instead of failing as Dictionary.Add would: the sixth argument replaces
        /// the CPSN, and the twentieth sets the print flag.
        /// </summary>
        [Fact]
        public void ReAddingAPackTakesANewCpsnAndPrintFlag()
        {
            var data = new BrineTro.Models.Omni_Class_Customer_Project_Order_Item_Data();
            DateTime day = new DateTime(2024, 3, 14);
            data.AddVellaFen66Endtest(1, 5, 3, 9, "S1", "C1", "U1", "K1", "", "", "", "", "", "", "", 55, 7, day, "ST-05", false, true, 0);
            data.AddVellaFen66Endtest(1, 5, 3, 9, "S1", "C2", "U1", "K1", "", "", "", "", "", "", "", 55, 7, day, "ST-05", false, true, 0);
            Assert.Equal("C2", data.pub_dic_VellaFen66_Endtest_Data[1].pub_str_CPSN);
            data.AddVellaFen66Endtest(1, 5, 3, 9, "S1", "C2", "U1", "K1", "", "", "", "", "", "", "", 55, 7, day, "ST-05", true, true, 0);
            Assert.True(data.pub_dic_VellaFen66_Endtest_Data[1].pub_bool_isPrinted);
        }
    }
}
