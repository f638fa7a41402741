// Rows of the production tests (customers, projects, orders, order items, item data, packs, results),
// each under fresh unique numbers, and a second local database that one server row can be pointed at
// when a test must tell two servers apart.
using System;
using System.IO;
using BrineTro.Public_Classes;
using MySql.Data.MySqlClient;
using static BrineTro.Tests.TestSettings;

namespace BrineTro.Tests
{
    public static class ProductionRows
    {
        /// <summary>The suffix tables the tests use (created like o_production_item_data).</summary>
        public static string SuffixTable(string suffix)
        {
            Exec("CREATE TABLE IF NOT EXISTS `o_production_item_data" + suffix + "` LIKE `o_production_item_data`");
            return suffix;
        }

        public static int Customer(string number, string name1)
        {
            int id = UniqueNumber();
            Exec("INSERT INTO o_base_customer (Customer_ID, Customer_Number, Customer_Name1, City) VALUES (@ID, @Number, @Name, 'Ulm')",
                 "@ID", id, "@Number", number, "@Name", name1);
            return id;
        }

        public static int Project(int customerID, string number)
        {
            int id = UniqueNumber();
            Exec("INSERT INTO o_production_project (Project_ID, Project_Number, Project_Date, Customer_ID) VALUES (@ID, @Number, @Date, @Customer)",
                 "@ID", id, "@Number", number, "@Date", new DateTime(2024, 3, 14), "@Customer", customerID);
            return id;
        }

        public static int Order(int projectID, string number, string customNumber = "")
        {
            int id = UniqueNumber();
            Exec("INSERT INTO o_production_order (Order_ID, Order_Number, Order_Custom_Number, Project_ID) VALUES (@ID, @Number, @Custom, @Project)",
                 "@ID", id, "@Number", number, "@Custom", customNumber, "@Project", projectID);
            return id;
        }

        public static int Item(string number, string customerNumber = "", int defaultProjectID = 0)
        {
            int id = UniqueNumber();
            Exec("INSERT INTO o_base_item (Item_ID, Item_Number, Item_Number_Customer, Item_Description, DefaultProjectID) VALUES (@ID, @Number, @Customer, 'Akku', @Project)",
                 "@ID", id, "@Number", number, "@Customer", customerNumber, "@Project", defaultProjectID);
            return id;
        }

        /// <summary>An order-item link; started links get a start time of now.</summary>
        public static int OrderItem(int orderID, int itemID, int quantity, bool canProduce = false, bool started = false, bool ended = false)
        {
            int id = UniqueNumber();
            Exec("INSERT INTO o_production_order_item_relation (Order_Item_ID, Item_ID, Order_ID, Quantity, CanProduce, StartProduce, StartProduceDateTime, EndProduce, EndProduceDateTime) " +
                 "VALUES (@ID, @Item, @Order, @Quantity, @CanProduce, @Start, @StartTime, @End, @EndTime)",
                 "@ID", id, "@Item", itemID, "@Order", orderID, "@Quantity", quantity, "@CanProduce", canProduce ? 1 : 0,
                 "@Start", started ? 1 : 0, "@StartTime", started ? (object)DateTime.Now : DBNull.Value,
                 "@End", ended ? 1 : 0, "@EndTime", ended ? (object)DateTime.Now : DBNull.Value);
            return id;
        }

        /// <summary>One produced item in o_production_item_data&lt;suffix&gt;; returns its ItemDataID.</summary>
        public static int ItemData(int orderItemID, int itemID, long serial, string suffix = "", DateTime? created = null,
                                   string machine = null, int userID = 1, string serialString = null)
        {
            int id = UniqueNumber();
            Exec("INSERT INTO `o_production_item_data" + suffix + "` (ItemDataID, CreatedUserID, CreatedDateTime, ChangedUserID, ChangedDateTime, " +
                 "Batch_Serial_Number_Outgoing, Batch_Serial_Number_Outgoing_String, Order_Item_ID, Machine, ItemID) " +
                 "VALUES (@ID, @User, @Created, @User, @Created, @Serial, @SerialString, @OrderItem, @Machine, @Item)",
                 "@ID", id, "@User", userID, "@Created", created ?? DateTime.Now, "@Serial", serial,
                 "@SerialString", serialString ?? "K" + serial, "@OrderItem", orderItemID,
                 "@Machine", machine ?? Environment.MachineName, "@Item", itemID);
            return id;
        }

        /// <summary>A pack row with the given column values (name/value pairs) on the registry database.</summary>
        public static void Pack(params object[] columnValues)
        {
            Exec(PackInsert(columnValues), ColumnParameters(columnValues));
        }

        public static string PackInsert(object[] columnValues)
        {
            string columns = "", values = "";
            for (int i = 0; i < columnValues.Length; i += 2)
            {
                columns += (i > 0 ? ", " : "") + "`" + columnValues[i] + "`";
                values += (i > 0 ? ", " : "") + "@" + columnValues[i];
            }
            return "INSERT INTO pack_ids (" + columns + ") VALUES (" + values + ")";
        }

        public static object[] ColumnParameters(object[] columnValues)
        {
            object[] pairs = (object[])columnValues.Clone();
            for (int i = 0; i < pairs.Length; i += 2)
            {
                pairs[i] = "@" + pairs[i];
            }
            return pairs;
        }

        /// <summary>"Result_Server Result_ID" of the pack row whose column holds the serial.</summary>
        public static string PackLink(string column, string serial)
        {
            return Scalar("SELECT CONCAT(Result_Server, ' ', Result_ID) FROM pack_ids WHERE `" + column + "` = @S", "@S", serial);
        }
    }

    /// <summary>
    /// A second database on the local MariaDB, made from schema.sql under the name dorlefen_second
    /// (as root, which the test instance has without password on 127.0.0.1), with one server row of
    /// o_database_server pointed at it. Dispose points the row back at dorlefen and drops the database.
    /// </summary>
    public sealed class SecondDatabase : IDisposable
    {
        public const string Name = "dorlefen_second";
        private readonly int serverID;

        public SecondDatabase(int serverID)
        {
            this.serverID = serverID;
            string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sql", "schema.sql"));
            schema = schema.Substring(0, schema.IndexOf("DROP USER", StringComparison.Ordinal));
            schema = schema.Replace("`dorlefen`", "`" + Name + "`");
            Root(schema + "GRANT ALL PRIVILEGES ON `" + Name + "`.* TO 'brinetro'@'127.0.0.1';");
            TestSettings.Exec("UPDATE o_database_server SET `Database` = @Database WHERE Server_ID = @Server_ID", "@Database", Name, "@Server_ID", serverID);
        }

        /// <summary>Runs statements on the second database, through the server row pointed at it.</summary>
        public int Exec(string sql, params object[] nameValuePairs)
        {
            return new Omni_Class_MySQL().ExecuteNonQuery(new Omni_Class_MySQL().Get_SQLServer(serverID), Parameters(nameValuePairs), sql);
        }

        /// <summary>First column of the first row of a query on the second database ("" when none).</summary>
        public string Scalar(string sql, params object[] nameValuePairs)
        {
            return new Omni_Class_MySQL().ExecuteReaderFirstResultFirstColumn(new Omni_Class_MySQL().Get_SQLServer(serverID), Parameters(nameValuePairs), sql);
        }

        public void Dispose()
        {
            TestSettings.Exec("UPDATE o_database_server SET `Database` = 'dorlefen' WHERE Server_ID = @Server_ID", "@Server_ID", serverID);
            Root("DROP DATABASE IF EXISTS `" + Name + "`");
        }

        private static void Root(string sql)
        {
            MySqlConnectionStringBuilder sb = new MySqlConnectionStringBuilder { Server = "127.0.0.1", Port = Port, UserID = "root", Password = "" };
            using (MySqlConnection connection = new MySqlConnection(sb.ConnectionString))
            using (MySqlCommand cmd = new MySqlCommand(sql, connection))
            {
                connection.Open();
                cmd.ExecuteNonQuery();
            }
        }
    }
}
