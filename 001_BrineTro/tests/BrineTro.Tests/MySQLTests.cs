// The MySQL access core (Omni_Class_MySQL) on the registry database and on the servers of
// o_database_server, and the empty results it gives when a server cannot be reached.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BrineTro.Models;
using BrineTro.Public_Classes;
using Xunit;

namespace BrineTro.Tests
{
    public class MySQLTests : DatabaseTest
    {
        [Fact]
        public void WriteQueryAndScalar_OnRegistryDatabase_WithAndWithoutParameters()
        {
            Omni_Class_MySQL mysql = new Omni_Class_MySQL();
            int n = TestSettings.UniqueNumber();
            string property = "mysql_test_" + n;

            // The property is new for each run, so the counts below see only this test's rows.
            // ExecuteNonQuery gives the affected-row count, which is 1 for one inserted row. The
            // inline insert stores 'a' and the parameterised one stores 'b' under the same
            // property.
            Assert.Equal(1, mysql.ExecuteNonQuery("Dorlefen", "INSERT INTO o_config (Property, Value) VALUES ('" + property + "', 'a')"));
            Assert.Equal(1, mysql.ExecuteNonQuery("Dorlefen", TestSettings.Parameters("@Property", property, "@Value", "b"),
                "INSERT INTO o_config (Property, Value) VALUES (@Property, @Value)"));

            // The database-name overload of ExecuteReader returns the first cell of the first row
            // as a string. Sorted by ID ascending, the test expects the row inserted first, so
            // 'a'.
            Assert.Equal("a", mysql.ExecuteReader("Dorlefen", "SELECT Value FROM o_config WHERE Property = '" + property + "' ORDER BY ID"));
            // With the extra true argument the same first cell comes back.
            Assert.Equal("a", mysql.ExecuteReader("Dorlefen", "SELECT Value FROM o_config WHERE Property = '" + property + "' ORDER BY ID", true));
            List<MySQLParameter> byProperty = TestSettings.Parameters("@Property", property);
            // Sorting descending gives 'b', so the parameterised overload also returns the first
            // cell of the first row.
            Assert.Equal("b", mysql.ExecuteReader("Dorlefen", byProperty, "SELECT Value FROM o_config WHERE Property = @Property ORDER BY ID DESC"));
            // ExecuteScalar returns an object. Converting it to long keeps the check apart from
            // the boxed type the driver uses for COUNT(*).
            Assert.Equal(2L, Convert.ToInt64(mysql.ExecuteScalar("Dorlefen", byProperty, "SELECT COUNT(*) FROM o_config WHERE Property = @Property")));

            // With true, row 0 of the array holds the column names. Two data rows therefore give a
            // 3 by 2 array.
            string[,] table = mysql.ExecuteReader2Dim("Dorlefen", "SELECT Property, Value FROM o_config WHERE Property = '" + property + "' ORDER BY ID", true);
            Assert.Equal(new[,] { { "Property", "Value" }, { property, "a" }, { property, "b" } }, table);

            MySQLParameterArray array = new MySQLParameterArray();
            array.Add(new MySQLParameter { ParameterName = "@Property", ParameterValue = property });
            // The result is keyed by the value of the named ID column, and each row maps column
            // name to text.
            Dictionary<int, Dictionary<string, string>> rows = mysql.ExecuteReaderAllResultAllColumnsWithParameters("Dorlefen", "SELECT ID, Value FROM o_config WHERE Property = @Property", "ID", array);
            // The smallest and largest ID keys pick the first and second inserted rows, so the
            // check does not depend on the dictionary's order.
            Assert.Equal(new[] { "a", "b" }, new[] { rows[rows.Keys.Min()]["Value"], rows[rows.Keys.Max()]["Value"] });
            // This overload takes a List of MySQLParameter, while the dictionary readers take a
            // MySQLParameterArray.
            DataTable dataTable = mysql.ExecuteReaderDataTableResultsWithParameters("Dorlefen", "SELECT Value FROM o_config WHERE Property = @Property", byProperty);
            Assert.Equal(2, dataTable.Rows.Count);
        }

        [Fact]
        public void NullCells_StayNullInArrays_AndAreLeftOutOfRowMaps()
        {
            Omni_Class_MySQL mysql = new Omni_Class_MySQL();
            string property = "mysql_null_" + TestSettings.UniqueNumber();
            TestSettings.Exec("INSERT INTO o_config (Property, Value) VALUES (@Property, NULL)", "@Property", property);
            MySQLParameterArray array = new MySQLParameterArray();
            array.Add(new MySQLParameter { ParameterName = "@Property", ParameterValue = property });

            // With false there is no header row, so [0, 0] is the Value cell itself, and a NULL
            // there stays null.
            Assert.Null(mysql.ExecuteReader2Dim("Dorlefen", "SELECT Value FROM o_config WHERE Property = '" + property + "'", false)[0, 0]);
            // The first-column reader returns an empty string for a NULL cell.
            Assert.Equal("", mysql.ExecuteReaderFirstResultFirstColumnWithParameters("Dorlefen", "SELECT Value FROM o_config WHERE Property = @Property", array));
            // The all-columns row map leaves out columns whose cell is NULL, so only Property
            // remains as a key.
            Dictionary<string, string> row = mysql.ExecuteReaderFirstResultAllColumnsWithParameters("Dorlefen", "SELECT Property, Value FROM o_config WHERE Property = @Property", array);
            Assert.Equal(new[] { "Property" }, row.Keys);
            // ExecuteScalar passes DBNull.Value through for a NULL cell. This keeps it apart from
            // the null it gives when the server cannot be reached, as checked further down.
            Assert.Equal(DBNull.Value, mysql.ExecuteScalar("Dorlefen", TestSettings.Parameters("@Property", property), "SELECT Value FROM o_config WHERE Property = @Property"));
        }

        [Fact]
        public void Servers_FromDatabaseServerTable_TakeTheSameCalls()
        {
            Omni_Class_MySQL mysql = new Omni_Class_MySQL();
            // The dictionary is keyed by Server_ID. Every listed ID must lie within 0, 1, 3, 5, 7
            // and 9.
            Dictionary<int, Omni_Model_MySQLServer> servers = mysql.Get_SQLServers();
            Assert.Subset(new HashSet<int>(servers.Keys), new HashSet<int> { 0, 1, 3, 5, 7, 9 });
            Assert.Equal(TestSettings.Port, servers[0].pub_uint_Port);

            Omni_Model_MySQLServer server = mysql.Get_SQLServer(3);
            Assert.Equal(3, server.pub_int_Server_ID);
            Assert.Equal("127.0.0.1", server.pub_str_IP);
            Assert.Equal(TestSettings.Port, server.pub_uint_Port);
            // An unknown ID still yields a model, whose IP is null; it gives neither null nor an
            // exception.
            Assert.Null(mysql.Get_SQLServer(-TestSettings.UniqueNumber()).pub_str_IP);

            string property = "server_test_" + TestSettings.UniqueNumber();
            List<MySQLParameter> parameters = TestSettings.Parameters("@Property", property, "@Value", "42");
            // The server overloads take the model instead of a database name and work on that
            // server's `config` table.
            Assert.Equal(1, mysql.ExecuteNonQuery(server, parameters, "INSERT INTO config (Property, Value) VALUES (@Property, @Value)"));
            Assert.Equal("42", mysql.ExecuteReaderFirstResultFirstColumn(server, parameters, "SELECT Value FROM config WHERE Property = @Property"));
            Assert.Equal(1L, Convert.ToInt64(mysql.ExecuteScalar(server, parameters, "SELECT COUNT(*) FROM config WHERE Property = @Property")));
            // With a server, ExecuteReader returns a DataTable instead of the first cell.
            Assert.Equal("42", mysql.ExecuteReader(server, parameters, "SELECT Value FROM config WHERE Property = @Property").Rows[0]["Value"].ToString());
            // A null parameter list is accepted. Server 0 finds the row written through server 3,
            // so in this setup both entries lead to the same database.
            Assert.Equal("42", mysql.ExecuteReader(mysql.Get_SQLServer(0), null, "SELECT Value FROM config WHERE Property = '" + property + "'").Rows[0][0].ToString());
        }

        [Fact]
        public void AFailingQueryOrWrite_IsWrittenOut()
        {
            Omni_Class_MySQL mysql = new Omni_Class_MySQL();
            string table = "t_missing_" + TestSettings.UniqueNumber();
            List<MySQLParameter> parameters = TestSettings.Parameters("@TableName", table);
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            // Failures are written to Console.Out instead of being thrown, so the output is
            // captured to check their text.
            Console.SetOut(output);
            try
            {
                // A missing table gives an empty array, and the MySQL error text appears in the
                // output.
                Assert.Empty(mysql.ExecuteReader2Dim("Dorlefen", "SELECT * FROM " + table, true));
                Assert.Contains(table + "' doesn't exist", output.ToString());
                Assert.Equal(1, mysql.ExecuteNonQuery(mysql.Get_SQLServer(1), parameters, "INSERT INTO tan (TableName, IDValue) VALUES (@TableName, 1)"));
                // The second insert of the same TableName into `tan` fails on the duplicate key.
                // ExecuteNonQuery then returns 0 and writes the error out.
                Assert.Equal(0, mysql.ExecuteNonQuery(mysql.Get_SQLServer(1), parameters, "INSERT INTO tan (TableName, IDValue) VALUES (@TableName, 1)"));
                Assert.Contains("Duplicate entry '" + table + "'", output.ToString());
            }
            finally
            {
                // Restored in finally so that later tests write to the real console even after a
                // failed assertion.
                Console.SetOut(console);
            }
        }

        [Fact]
        public void ServerOnClosedPort_GivesEmptyResults()
        {
            Omni_Class_MySQL mysql = new Omni_Class_MySQL();
            int serverID = TestSettings.UniqueNumber();
            // The row points at a port that UserMachineRows.ClosedPort returns, where nothing
            // accepts a connection.
            TestSettings.Exec("INSERT INTO o_database_server (Server_ID, Description, `Database`, IP, Port, User, Password) " +
                              "VALUES (@Server_ID, 'closed', 'dorlefen', '127.0.0.1', @Port, 'brinetro', 'YnJpbmV0cm8=')",
                "@Server_ID", serverID, "@Port", UserMachineRows.ClosedPort());
            // The model is read before the row is deleted and keeps its values afterwards.
            Omni_Model_MySQLServer server = mysql.Get_SQLServer(serverID);
            // The row would only slow down the callers that list every server: it goes again.
            TestSettings.Exec("DELETE FROM o_database_server WHERE Server_ID = @Server_ID", "@Server_ID", serverID);
            List<MySQLParameter> parameters = TestSettings.Parameters("@Property", "x");

            Assert.Equal("127.0.0.1", server.pub_str_IP);
            // Every call on the unreachable server returns its empty value (0, "", null, an empty
            // DataTable or an empty dictionary) and throws nothing.
            Assert.Equal(0, mysql.ExecuteNonQuery(server, parameters, "INSERT INTO config (Property) VALUES (@Property)"));
            Assert.Equal("", mysql.ExecuteReaderFirstResultFirstColumn(server, parameters, "SELECT 1"));
            Assert.Null(mysql.ExecuteScalar(server, parameters, "SELECT 1"));
            Assert.Equal(0, mysql.ExecuteReader(server, parameters, "SELECT 1").Rows.Count);
            Assert.Empty(mysql.ExecuteReaderAllResultAllColumnsWithParameters(server, "SELECT 1 AS ID", "ID", new MySQLParameterArray()));
        }

        [Fact]
        public void RegistryDatabaseOnClosedPort_GivesEmptyResults_AndAMissingKeyThrows()
        {
            Omni_Class_MySQL mysql = new Omni_Class_MySQL();
            // The assertions expect every call on this registry database to fail to connect.
            string database = UserMachineRows.ClosedRegistryDatabase();
            List<MySQLParameter> parameters = TestSettings.Parameters("@Property", "x");

            Assert.Equal("", mysql.ExecuteReader(database, "SELECT 1"));
            Assert.Equal("", mysql.ExecuteReader(database, parameters, "SELECT 1"));
            Assert.Equal(0, mysql.ExecuteReader2Dim(database, "SELECT 1", true).Length);
            // The WHERE 0 clause matches no row anyway, so here the 0 also stands for the failed
            // connection.
            Assert.Equal(0, mysql.ExecuteNonQuery(database, "DELETE FROM o_config WHERE 0"));
            Assert.Equal(0, mysql.ExecuteNonQuery(database, parameters, "DELETE FROM o_config WHERE Property = @Property"));
            Assert.Null(mysql.ExecuteScalar(database, parameters, "SELECT 1"));
            Assert.Equal(0, mysql.ExecuteReaderDataTableResultsWithParameters(database, "SELECT 1", parameters).Rows.Count);
            Assert.Empty(mysql.ExecuteReaderFirstResultAllColumnsWithParameters(database, "SELECT 1", new MySQLParameterArray()));

            // A database name with no registry entry throws InvalidOperationException, unlike an
            // entry that cannot be reached.
            Assert.Throws<InvalidOperationException>(() => mysql.ExecuteReader("NoSuchDatabase" + TestSettings.UniqueNumber(), "SELECT 1"));
        }
    }
}
