// The library's example: does what a station program does before it uses the library (the registry
// settings and the o_database_server rows, pointing at the MariaDB on 127.0.0.1, port
// BRINETRO_DB_PORT or 3306), then runs a few jobs on the local database and prints what came back:
// an item with its serial counter, a customer, a project for that customer, an order for the item
// with a quantity, production started with its serial range, and the quantities read back.
using System;
using System.Collections.Generic;
using System.Linq;
using BrineTro.Models;
using BrineTro.Public_Classes;
using BrineTro.Public_Static_Classes;
using Microsoft.Win32;

namespace BrineTro.Example
{
    internal static class Program
    {
        private static int Main()
        {
            // An unset variable gives 3306; a value that is not a whole unsigned number makes
            // uint.Parse throw before anything is written.
            uint port = uint.Parse(Environment.GetEnvironmentVariable("BRINETRO_DB_PORT") ?? "3306");
            // SetSettings writes the registry key and the o_database_server rows, and it has to
            // run before any library call below. SetSettings itself already inserts through the
            // key it has just written.
            SetSettings(port);
            // The server IDs are printed sorted. After SetSettings they include 1, 3, 5, 7 and 9,
            // plus any other rows the table already held.
            Console.WriteLine("Settings: database dorlefen on 127.0.0.1:" + port + ", servers " +
                string.Join(", ", new Omni_Class_MySQL().Get_SQLServers().Keys.OrderBy(k => k)));

            // Passed as the acting user to each library call that takes one.
            const int UserID = 1;
            // The run stamp is precise to the second, so runs a second or more apart get different
            // project and order numbers.
            string run = DateTime.Now.ToString("yyyyMMddHHmmss");
            // Used for the direct SQL that sets up rows the library only reads, and for the
            // project lookup.
            Omni_Class_MySQL mysql = new Omni_Class_MySQL();

            // Master data the station's office keeps: an item and its outgoing serial counter (last serial 1000).
            int itemID = new Omni_Class_NewID().GetNewID("o_base_item");
            // The item number is built from the new ID, so ID 12 gives "4711-12".
            string itemNumber = "4711-" + itemID;
            mysql.ExecuteNonQuery("Dorlefen", Parameters("@Item_ID", itemID, "@Item_Number", itemNumber),
                "INSERT INTO `o_base_item` (`Item_ID`, `Active`, `Delete`, `Item_Number`, `Item_Description`) VALUES (@Item_ID, 1, 0, @Item_Number, 'Akkupack')");
            // The serial counter is stored with prefix K, last number 1000 and length 6.
            mysql.ExecuteNonQuery("Dorlefen", Parameters("@Item_ID", itemID),
                "INSERT INTO `o_production_item_batch_serial_outgoing` (`Item_ID`, `Batch_Serial_Praefix`, `Batch_Serial_Number`, `Batch_Serial_Number_Length`) VALUES (@Item_ID, 'K', 1000, 6)");
            // Reading the number back through the library shows the inserted row is visible to it.
            Console.WriteLine("Item: " + new Omni_Class_GetProduceIDsAndNumbers().GetItemNumber(itemID) + " (Item_ID " + itemID + ")");

            // The customer the project is for (every project of the library belongs to one in o_base_customer).
            int customerID = new Omni_Class_NewID().GetNewID("o_base_customer");
            string customerNumber = "KD-" + customerID, customerName = "Musterkunde GmbH";
            mysql.ExecuteNonQuery("Dorlefen", Parameters("@Customer_ID", customerID, "@Customer_Number", customerNumber, "@Customer_Name1", customerName),
                "INSERT INTO `o_base_customer` (`Customer_ID`, `Customer_Number`, `Customer_Name1`, `Active`, `Delete`) VALUES (@Customer_ID, @Customer_Number, @Customer_Name1, 1, 0)");
            Console.WriteLine("Customer: " + customerNumber + " " + customerName + " (Customer_ID " + customerID + ")");

            string projectNumber = "P-" + run;
            // SetNewProject only reports success, so the new Project_ID is looked up by its number
            // below.
            bool projectSaved = new Omni_Class_Project().SetNewProject(UserID, new Omni_Model_Customer_Project
            {
                pub_int_CustomerID = customerID, pub_str_ProjectNumber = projectNumber, pub_datetime_Project_Date = DateTime.Today
            });
            // The reader's result goes through Omni_Class_Convert.ToInt32, so no matching row or
            // an unreadable value gives 0.
            int projectID = Omni_Class_Convert.ToInt32(mysql.ExecuteReader("Dorlefen", Parameters("@Project_Number", projectNumber),
                "SELECT `Project_ID` FROM `o_production_project` WHERE `Project_Number` = @Project_Number"));
            Console.WriteLine("Project: " + projectNumber + " for customer " + customerNumber + " saved " + projectSaved + ", Project_ID " + projectID);

            // The fourth argument is the customer's own order number. The returned ID is checked
            // for 0 below.
            int orderID = new Omni_Class_Order().SetNewOrder(UserID, projectID, "A-" + run, "K/77");
            Console.WriteLine("Order: A-" + run + ", Order_ID " + orderID);

            Omni_Class_OrderItemRelation relation = new Omni_Class_OrderItemRelation();
            // This links the item to the order with a quantity of 25.
            bool linked = relation.SetNewOrderItemRelation(UserID, orderID, 25, itemID);
            // The list is filtered by order and item to find the relation just saved and its
            // Order_Item_ID.
            Omni_Model_Order_Item_Relation orderItem = new Omni_Class_GetOrderItemRelation().GetOrderItemRelation("")
                .FirstOrDefault(r => r.pub_int_OrderID == orderID && r.pub_int_ItemID == itemID);
            // Any failure so far ends the run with exit code 1 before the Order_Item_ID is used.
            if (orderID == 0 || !linked || orderItem == null)
            {
                Console.WriteLine("The order or its item could not be saved.");
                return 1;
            }
            Console.WriteLine("Order item: " + itemNumber + " x " + orderItem.pub_int_Quantity + ", Order_Item_ID " + orderItem.pub_int_OrderItemID);

            // The order item is marked produceable before production is started on it.
            relation.SetProduceable(orderItem.pub_int_OrderItemID, true);
            // Only entries 1 and 2 are read, as the first and last serial of the range. Fewer than
            // three entries is treated as failure.
            Dictionary<int, long> serials = relation.SetProduceStart(orderItem.pub_int_OrderItemID, true);
            if (serials.Count < 3)
            {
                Console.WriteLine("Production could not be started.");
                return 1;
            }
            Console.WriteLine("Production started: serials " + serials[1] + " to " + serials[2]);

            // The item list holds only the one item of this order item.
            Omni_Model_Item_Quantities quantities = new Omni_Class_Item_Quantity().Get_Order_Item_Quantities(UserID, orderItem.pub_int_OrderItemID, new List<int> { itemID }, true);
            Console.WriteLine("Quantities: ordered " + quantities.pub_int_Order_Item_Order_Quantity + ", produced " + quantities.pub_int_Order_Item_Produce_Quantity +
                ", open " + quantities.pub_int_Order_Item_Open_Quantity + ", today " + quantities.pub_int_Order_Item_Per_Day_Quantity +
                ", today on all orders of the item " + quantities.pub_int_Order_Items_Per_Day_Overall_Quantity);
            return 0;
        }

        /// <summary>
        /// The settings of this machine: the registry values Omni_Class_RegistryReadWrite.MySQLAddressRead("Dorlefen")
        /// reads, and the servers 1, 3, 5, 7 and 9 of o_database_server, all on the same local database.
        /// </summary>
        private static void SetSettings(uint port)
        {
            // The same encoded password goes into the registry value and into every server row.
            string password = Omni_Class_Crypt.SerializeBase64Omni("brinetro");
            // The key name is lower case, the form MySQLAddressRead looks up after lower-casing
            // "Dorlefen". CreateSubKey opens the key if it already exists.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\BrineTro\MySQL\dorlefen"))
            {
                // The archive tests place files under this AppServer folder.
                key.SetValue("AppServer", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "brinetro-appserver"));
                key.SetValue("MySQLServer", "127.0.0.1");
                key.SetValue("MySQLDatabase", "dorlefen");
                // The port is stored as a DWORD, which needs an int value, so the uint is cast.
                key.SetValue("MySQLPort", (int)port, RegistryValueKind.DWord);
                key.SetValue("MySQLUser", "brinetro");
                key.SetValue("MySQLPassword", password);
                key.SetValue("XMLFile", "");
            }
            foreach (int serverID in new[] { 1, 3, 5, 7, 9 })
            {
                // The upsert lets a second run update the existing server rows instead of failing
                // on their keys.
                new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", Parameters("@Server_ID", serverID, "@Port", port, "@Password", password),
                    "INSERT INTO `o_database_server` (`Server_ID`, `Description`, `Database`, `IP`, `Port`, `User`, `Password`) " +
                    "VALUES (@Server_ID, CONCAT('Server ', @Server_ID), 'dorlefen', '127.0.0.1', @Port, 'brinetro', @Password) " +
                    "ON DUPLICATE KEY UPDATE `IP` = '127.0.0.1', `Port` = @Port, `Database` = 'dorlefen', `User` = 'brinetro', `Password` = @Password");
            }
        }

        /// <summary>
        /// Builds parameters from alternating name and value arguments. A name that is not a string
        /// makes the cast throw.
        /// </summary>
        private static List<MySQLParameter> Parameters(params object[] nameValuePairs)
        {
            List<MySQLParameter> list = new List<MySQLParameter>();
            // The loop stops while a pair is incomplete, so a trailing name without a value is
            // dropped: five arguments give two parameters.
            for (int i = 0; i + 1 < nameValuePairs.Length; i += 2)
            {
                list.Add(new MySQLParameter { ParameterName = (string)nameValuePairs[i], ParameterValue = nameValuePairs[i + 1] });
            }
            return list;
        }
    }
}
