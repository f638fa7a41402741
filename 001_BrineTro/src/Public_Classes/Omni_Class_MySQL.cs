/*
 * Runs SQL against MySQL servers and turns the results into strings, string arrays, dictionaries,
 * DataTables, affected-row counts or scalar objects. Connection details come either from a
 * registry address looked up by a database key through
 * Omni_Class_RegistryReadWrite.MySQLAddressRead, or from an Omni_Model_MySQLServer the caller
 * passes. Every call builds its own connection, optionally binds named parameters, runs one
 * statement and disposes the connection again. Most failures are written to the console and the
 * method returns its default value instead of throwing. Get_SQLServers and Get_SQLServer build the
 * server models that the model-based overloads take.
 */
using System;
using System.Data;
using System.Collections.Generic;
using BrineTro.Models;
using BrineTro.Public_Static_Classes;
using MySql.Data.MySqlClient;

namespace BrineTro.Public_Classes
{
    /// <summary>
    /// Declares no fields, so calls share no state and may run in any order. Each method builds its
    /// own connection string and opens and disposes its own connection.
    /// </summary>
    public class Omni_Class_MySQL : IDisposable
    {
        public void Dispose()
        {
        }


        /// <summary>
        /// Fills a DataTable with the whole result of Query and copies it into a string grid
        /// indexed [row, column]. With WithColumnNames the grid gets one extra leading row holding
        /// the column names, and the data rows shift down by one. For 3 rows and 2 columns the grid
        /// is [4, 2], with the names in row 0 and the data in rows 1 to 3. After a handled failure
        /// the [0, 0] grid comes back.
        /// </summary>
        public string[,] ExecuteReader2Dim(string Database, string Query, bool WithColumnNames)
        {
            // The registry lookup runs before the outer try, so an exception thrown while reading
            // the address reaches the caller instead of being written to the console.
            Omni_Class_MySQLAddress MySQLAddress = Omni_Class_RegistryReadWrite.MySQLAddressRead(Database);

            //--> diese Rückgabe wird im Fehlerfall so übernommen
            string[,] result = new string[0, 0];

            try
            {

                // The connection string is built field by field from the stored address, and a
                // null address makes the first field access throw into the outer catch. The stored
                // password goes through Omni_Class_Crypt.DeserializeBase64Omni, so the registry
                // holds it in the form that call accepts, not in the form the server expects.
                MySqlConnectionStringBuilder sb = new MySqlConnectionStringBuilder();
                sb.Server = MySQLAddress.pub_str_MySQLServer;
                sb.Database = MySQLAddress.pub_str_MySQLDatabase;
                sb.UserID = MySQLAddress.pub_str_MySQLUser;
                sb.Password = Omni_Class_Crypt.DeserializeBase64Omni(MySQLAddress.pub_str_MySQLPassword);
                sb.Port = MySQLAddress.pub_uint_MySQLPort;

                // The using block disposes the connection in every case: when the inner try
                // finishes, when it catches a MySqlException, and when another exception leaves it
                // on its way to the outer catch.
                using (MySqlConnection connection = new MySqlConnection(sb.ConnectionString))
                {
                    try
                    {
                        // Open either succeeds or throws. The state check below leaves result at
                        // its default if the connection is somehow not open afterwards.
                        connection.Open();
                        if (connection.State == ConnectionState.Open)
                        {
                            DataTable ResultDataTable = new DataTable();
                            using (MySqlDataAdapter da = new MySqlDataAdapter(Query, connection))
                            {
                                // Fill runs Query exactly as given, with no parameters, and loads
                                // every row into memory before the copy starts.
                                da.Fill(ResultDataTable);
                            }
                            // Both counts come from the filled table, so the grid has the result's
                            // shape. An empty result with three columns gives a [0, 3] grid, or a
                            // [1, 3] grid holding only the names when WithColumnNames is set.
                            int RowCount = ResultDataTable.Rows.Count;
                            int ColumnCount = ResultDataTable.Columns.Count;
                            if (WithColumnNames)
                            {
                                result = new string[RowCount + 1, ColumnCount];
                            }
                            else
                            {
                                result = new string[RowCount, ColumnCount];
                            }
                            // plus is the row offset of the data: 0 without a header row and 1
                            // with one, so result[row + plus, column] never overwrites the names.
                            int plus = 0;
                            if (WithColumnNames)
                            {
                                //--> Columnnames aus dem DT lesen
                                for (int c = 0; c < ColumnCount; c++)
                                {
                                    result[0, c] = ResultDataTable.Columns[c].ColumnName;
                                }
                                plus = 1;
                            }

                            // Cells are copied by ordinal, so grid column c holds the c-th column
                            // of the SELECT list whatever that column is called.
                            for (int row = 0; row < RowCount; row++)
                            {
                                for (int column = 0; column < ColumnCount; column++)
                                {
                                    DataRow CurrentRow = ResultDataTable.Rows[row];

                                    // Only non-NULL cells are converted with ToString. NULL cells
                                    // keep the array default null, so callers must test for null,
                                    // not for an empty string.
                                    if (CurrentRow[column] != DBNull.Value)
                                    {
                                        result[row + plus, column] = CurrentRow[column].ToString();
                                    }
                                }
                            }


                        }
                    }

                    catch (MySqlException ex)
                    {
                        // Number 0 comes from the client when the server cannot be reached, and
                        // 1045 is the server's access-denied code. Any other code is written out
                        // with its message, and the default result is returned.
                        switch (ex.Number)
                        {
                            case 0:
                                Console.WriteLine("Cannot connect to server.  Contact administrator");
                                break;

                            case 1045:
                                Console.WriteLine("Invalid username/password, please try again");
                                break;

                            default:
                                Console.WriteLine(ex.Message);
                                break;
                        }
                    }

                }
            }

            //--> allgemeiner Fehler, kann passieren wanns auch nicht klappt mit der DB
            catch
            {
                // Catches every exception not handled above. That includes exceptions raised
                // inside the inner try that are not a MySqlException. result then holds whatever
                // was assigned before the throw, which may be a partly copied grid.
                Console.WriteLine("Connection failure.  Contact administrator");
            }

            return result;
        }

        /// <summary>
        /// Like ExecuteReader2Dim, but the grid columns follow ColumnNames instead of the result
        /// set. Each requested name is matched to a result column by comparing the ToLower forms. A
        /// requested name with no match leaves that whole grid column null, header included. For
        /// ColumnNames {"name", "id"} against result columns ID and NAME, grid column 0 holds NAME
        /// values, column 1 holds ID values, and the header reads NAME, ID in the server's
        /// spelling.
        /// </summary>
        public string[,] ExecuteReader2DimSpecifyColumns(string Database, string Query, string[] ColumnNames, bool WithColumnNames)
        {
            Omni_Class_MySQLAddress MySQLAddress = Omni_Class_RegistryReadWrite.MySQLAddressRead(Database);

            //--> diese Rückgabe wird im Fehlerfall so übernommen
            string[,] result = new string[0, 0];

            try
            {
                MySqlConnectionStringBuilder sb = new MySqlConnectionStringBuilder();
                sb.Server = MySQLAddress.pub_str_MySQLServer;
                sb.Database = MySQLAddress.pub_str_MySQLDatabase;
                sb.UserID = MySQLAddress.pub_str_MySQLUser;
                sb.Password = Omni_Class_Crypt.DeserializeBase64Omni(MySQLAddress.pub_str_MySQLPassword);
                sb.Port = MySQLAddress.pub_uint_MySQLPort;

                using (MySqlConnection connection = new MySqlConnection(sb.ConnectionString))
                {
                    try
                    {
                        connection.Open();
                        if (connection.State == ConnectionState.Open)
                        {
                            DataTable ResultDataTable = new DataTable();
                            using (MySqlDataAdapter da = new MySqlDataAdapter(Query, connection))
                            {
                                da.Fill(ResultDataTable);
                            }

                            int RowCount = ResultDataTable.Rows.Count;
                            // The width comes from ColumnNames, not from the result, so a null
                            // ColumnNames throws here. That exception is not a MySqlException, so
                            // it ends in the outer catch and the [0, 0] grid comes back.
                            int ColumnCount = ColumnNames.Length;
                            if (WithColumnNames)
                            {
                                // As in ExecuteReader2Dim, the header row adds one to the height.
                                // The width is the number of requested names even when some of
                                // them do not appear in the result.
                                result = new string[RowCount + 1, ColumnCount];
                            }
                            else
                            {
                                result = new string[RowCount, ColumnCount];
                            }
                            int plus = 0;
                            if (WithColumnNames)
                            {
                                //--> Columnnames aus dem DT lesen
                                for (int c = 0; c < ColumnCount; c++)
                                {
                                    // Every result column is compared against each requested name.
                                    // If more than one matches, the last one in table order is the
                                    // name left in the header cell.
                                    foreach (DataColumn dc in ResultDataTable.Columns)
                                    {
                                        if (dc.ColumnName.ToLower() == ColumnNames[c].ToLower())
                                        {
                                            result[0, c] = dc.ColumnName;
                                        }
                                    }
                                }
                                plus = 1;
                            }

                            for (int row = 0; row < RowCount; row++)
                            {
                                for (int column = 0; column < ColumnCount; column++)
                                {
                                    foreach (DataColumn dc in ResultDataTable.Columns)
                                    {
                                        // The name match is repeated for every row and requested
                                        // column, so the work grows with rows times requested
                                        // names times result columns.
                                        if (dc.ColumnName.ToLower() == ColumnNames[column].ToLower())
                                        {
                                            DataRow CurrentRow = ResultDataTable.Rows[row];
                                            // The cell is read through the matched column's name.
                                            // A NULL stays null in the grid, as in
                                            // ExecuteReader2Dim.
                                            if (CurrentRow[dc.ColumnName] != DBNull.Value)
                                            {
                                                result[row + plus, column] = CurrentRow[dc.ColumnName].ToString();
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                    catch (MySqlException exc)
                    {
                        // Same three-way handling as in ExecuteReader2Dim. Afterwards the method
                        // returns whatever result holds, which may already be the resized grid
                        // with some cells filled.
                        switch (exc.Number)
                        {
                            case 0:
                                Console.WriteLine("Cannot connect to server.  Contact administrator");
                                break;

                            case 1045:
                                Console.WriteLine("Invalid username/password, please try again");
                                break;

                            default:
                                Console.WriteLine(exc.Message);
                                break;
                        }
                    }
                }
            }

            //--> allgemeiner Fehler, kann passieren wanns auch nicht klappt mit der DB
            catch
            {
                Console.WriteLine("Connection failure.  Contact administrator");
            }

            return result;

        }

        /// <summary>
        /// Returns one string per result row, taken from the column whose name equals ColumnName
        /// when case is ignored. On success the array length equals the row count. Rows whose value
        /// is NULL keep null entries, and so does every row when no column matches. For three rows
        /// holding "a", NULL and "c", the result is {"a", null, "c"}.
        /// </summary>
        public string[] ExecuteReader1DimSpecifyColumn(string Database, string Query, string ColumnName)
        {
            Omni_Class_MySQLAddress MySQLAddress = Omni_Class_RegistryReadWrite.MySQLAddressRead(Database);

            //--> diese Rückgabe wird im Fehlerfall so übernommen
            string[] result = new string[0];

            try
            {
                MySqlConnectionStringBuilder sb = new MySqlConnectionStringBuilder();
                sb.Server = MySQLAddress.pub_str_MySQLServer;
                sb.Database = MySQLAddress.pub_str_MySQLDatabase;
                sb.UserID = MySQLAddress.pub_str_MySQLUser;
                sb.Password = Omni_Class_Crypt.DeserializeBase64Omni(MySQLAddress.pub_str_MySQLPassword);
                sb.Port = MySQLAddress.pub_uint_MySQLPort;

                using (MySqlConnection connection = new MySqlConnection(sb.ConnectionString))
                {
                    try
                    {
                        connection.Open();
                        if (connection.State == ConnectionState.Open)
                        {
                            // The table is disposed when this block ends. Only the strings already
                            // copied into result survive it.
                            using (DataTable ResultDataTable = new DataTable())
                            {
                                int RowCount = 0;
                                using (MySqlDataAdapter da = new MySqlDataAdapter(Query, connection))
                                {
                                    da.Fill(ResultDataTable);
                                    // The row count is read right after Fill so that the array can
                                    // be sized before the copy loop.
                                    RowCount = ResultDataTable.Rows.Count;
                                }

                                // From this point the sized array is what the method returns. If
                                // ColumnName is null, ToLower throws the first time a row and a
                                // column exist, the outer catch runs, and this array comes back
                                // with null entries.
                                result = new string[RowCount];


                                for (int row = 0; row < RowCount; row++)
                                {
                                    // The matching column is looked up again for every row rather
                                    // than being remembered.
                                    foreach (DataColumn dc in ResultDataTable.Columns)
                                    {
                                        if (dc.ColumnName.ToLower() == ColumnName.ToLower())
                                        {
                                            DataRow CurrentRow = ResultDataTable.Rows[row];
                                            if (CurrentRow[dc.ColumnName] != DBNull.Value)
                                            {
                                                result[row] = CurrentRow[dc.ColumnName].ToString();
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                    catch (MySqlException exc)
                    {
                        switch (exc.Number)
                        {
                            case 0:
                                Console.WriteLine("Cannot connect to server.  Contact administrator");
                                break;

                            case 1045:
                                Console.WriteLine("Invalid username/password, please try again");
                                break;

                            default:
                                Console.WriteLine(exc.Message);
                                break;
                        }
                    }
                }
            }

            //--> allgemeiner Fehler, kann passieren wanns auch nicht klappt mit der DB
            catch
            {
                Console.WriteLine("Connection failure.  Contact administrator");
            }

            return result;

        }

        /// <summary>
        /// Returns the first column of every row as strings, read by ordinal whatever its name. The
        /// array has one slot per row. When a failure happens before the copy, the empty array
        /// comes back.
        /// </summary>
        public string[] ExecuteReader1Dim(string Database, string Query)
        {
            Omni_Class_MySQLAddress MySQLAddress = Omni_Class_RegistryReadWrite.MySQLAddressRead(Database);

            //--> diese Rückgabe wird im Fehlerfall so übernommen
            string[] result = new string[0];

            try
            {
                MySqlConnectionStringBuilder sb = new MySqlConnectionStringBuilder();
                sb.Server = MySQLAddress.pub_str_MySQLServer;
                sb.Database = MySQLAddress.pub_str_MySQLDatabase;
                sb.UserID = MySQLAddress.pub_str_MySQLUser;
                sb.Password = Omni_Class_Crypt.DeserializeBase64Omni(MySQLAddress.pub_str_MySQLPassword);
                sb.Port = MySQLAddress.pub_uint_MySQLPort;

                using (MySqlConnection connection = new MySqlConnection(sb.ConnectionString))
                {
                    try
                    {
                        connection.Open();
                        if (connection.State == ConnectionState.Open)
                        {
                            using (DataTable ResultDataTable = new DataTable())
                            {
                                int RowCount = 0;
                                using (MySqlDataAdapter da = new MySqlDataAdapter(Query, connection))
                                {
                                    da.Fill(ResultDataTable);
                                    RowCount = ResultDataTable.Rows.Count;
                                }

                                // Sized to the row count before copying, so rows with a NULL first
                                // value keep null slots and array positions match row numbers.
                                result = new string[RowCount];


                                for (int row = 0; row < RowCount; row++)
                                {
                                    DataRow CurrentRow = ResultDataTable.Rows[row];

                                    if (CurrentRow[0] != DBNull.Value)
                                    {
                                        result[row] = CurrentRow[0].ToString();
                                    }
                                }
                            }
                        }

                    }
                    catch (MySqlException exc)
                    {
                        switch (exc.Number)
                        {
                            case 0:
                                Console.WriteLine("Cannot connect to server.  Contact administrator");
                                break;

                            case 1045:
                                Console.WriteLine("Invalid username/password, please try again");
                                break;

                            default:
                                Console.WriteLine(exc.Message);
                                break;
                        }
                    }
                }
            }

            //--> allgemeiner Fehler, kann passieren wanns auch nicht klappt mit der DB
            catch
            {
                Console.WriteLine("Connection failure.  Contact administrator");
            }

            return result;

        }

        /// <summary>
        /// Returns the value of the column named ColumnName, matched with case ignored, from the
        /// first row only. The empty string comes back when there are no rows, when no column
        /// matches, or when the value is NULL. A stored empty string looks the same as these cases.
        /// </summary>
        public string ExecuteReaderSpecifyColumn(string Database, string Query, string ColumnName)
        {
            Omni_Class_MySQLAddress MySQLAddress = Omni_Class_RegistryReadWrite.MySQLAddressRead(Database);

            //--> diese Rückgabe wird im Fehlerfall so übernommen
            string result = "";

            try
            {
                MySqlConnectionStringBuilder sb = new MySqlConnectionStringBuilder();
                sb.Server = MySQLAddress.pub_str_MySQLServer;
                sb.Database = MySQLAddress.pub_str_MySQLDatabase;
                sb.UserID = MySQLAddress.pub_str_MySQLUser;
                sb.Password = Omni_Class_Crypt.DeserializeBase64Omni(MySQLAddress.pub_str_MySQLPassword);
                sb.Port = MySQLAddress.pub_uint_MySQLPort;

                using (MySqlConnection connection = new MySqlConnection(sb.ConnectionString))
                {
                    try
                    {
                        connection.Open();
                        if (connection.State == ConnectionState.Open)
                        {
                            using (DataTable ResultDataTable = new DataTable())
                            {
                                using (MySqlDataAdapter da = new MySqlDataAdapter(Query, connection))
                                {
                                    da.Fill(ResultDataTable);
                                }

                                // Fill has loaded every row, but only Rows[0] is read.
                                if (ResultDataTable.Rows.Count > 0)
                                {
                                    foreach (DataColumn dc in ResultDataTable.Columns)
                                    {
                                        // Both sides go through ToLower, so "UserName" matches a
                                        // column called USERNAME. If several columns match, the
                                        // last match's value is the one kept.
                                        if (dc.ColumnName.ToLower() == ColumnName.ToLower())
                                        {
                                            // Rows[0] is fetched inside the column loop, so it is
                                            // only read once a matching column has been found.
                                            DataRow CurrentRow = ResultDataTable.Rows[0];
                                            if (CurrentRow[dc.ColumnName] != DBNull.Value)
                                            {
                                                result = CurrentRow[dc.ColumnName].ToString();
                                            }

                                        }
                                    }


                                }

                            }
                        }

                    }
                    catch (MySqlException exc)
                    {
                        switch (exc.Number)
                        {
                            case 0:
                                Console.WriteLine("Cannot connect to server.  Contact administrator");
                                break;

                            case 1045:
                                Console.WriteLine("Invalid username/password, please try again");
                                break;

                            default:
                                Console.WriteLine(exc.Message);
                                break;
                        }
                    }
                }
            }

            //--> allgemeiner Fehler, kann passieren wanns auch nicht klappt mit der DB
            catch
            {
                Console.WriteLine("Connection failure.  Contact administrator");
            }

            return result;


        }

        /// <summary>
        /// Returns the first column of the first row as a string, or the empty string when there is
        /// no row or the value is NULL. Fill loads every row into the DataTable first, even though
        /// only one cell is used.
        /// </summary>
        public string ExecuteReader(string Database, string Query)
        {
            Omni_Class_MySQLAddress MySQLAddress = Omni_Class_RegistryReadWrite.MySQLAddressRead(Database);

            //--> diese Rückgabe wird im Fehlerfall so übernommen
            string result = "";

            try
            {
                MySqlConnectionStringBuilder sb = new MySqlConnectionStringBuilder();
                sb.Server = MySQLAddress.pub_str_MySQLServer;
                sb.Database = MySQLAddress.pub_str_MySQLDatabase;
                sb.UserID = MySQLAddress.pub_str_MySQLUser;
                sb.Password = Omni_Class_Crypt.DeserializeBase64Omni(MySQLAddress.pub_str_MySQLPassword);
                sb.Port = MySQLAddress.pub_uint_MySQLPort;

                using (MySqlConnection connection = new MySqlConnection(sb.ConnectionString))
                {
                    try
                    {
                        connection.Open();
                        if (connection.State == ConnectionState.Open)
                        {
                            using (DataTable ResultDataTable = new DataTable())
                            {
                                using (MySqlDataAdapter da = new MySqlDataAdapter(Query, connection))
                                {
                                    da.Fill(ResultDataTable);
                                }

                                if (ResultDataTable.Rows.Count > 0)
                                {
                                    DataRow CurrentRow = ResultDataTable.Rows[0];

                                    // Ordinal 0 is the first column of the SELECT list, whatever
                                    // it is named.
                                    if (CurrentRow[0] != DBNull.Value)
                                    {
                                        result = CurrentRow[0].ToString();
                                    }
                                }
                            }
                        }

                    }
                    catch (MySqlException exc)
                    {
                        switch (exc.Number)
                        {
                            case 0:
                                Console.WriteLine("Cannot connect to server.  Contact administrator");
                                break;

                            case 1045:
                                Console.WriteLine("Invalid username/password, please try again");
                                break;

                            default:
                                Console.WriteLine(exc.Message);
                                break;
                        }
                    }
                }
            }

            //--> allgemeiner Fehler, kann passieren wanns auch nicht klappt mit der DB
            catch
            {
                Console.WriteLine("Connection failure.  Contact administrator");
            }

            return result;
        }

        /// <summary>
        /// Returns the same first-row, first-column value as the two-argument ExecuteReader. It
        /// reads through a MySqlDataReader instead of a DataTable, so rows after the first are not
        /// loaded into memory before the reader closes.
        /// </summary>
        public string ExecuteReader(string Database, string Query, bool Dummy)
        {
            Omni_Class_MySQLAddress MySQLAddress = Omni_Class_RegistryReadWrite.MySQLAddressRead(Database);

            //--> diese Rückgabe wird im Fehlerfall so übernommen
            string result = "";

            try
            {
                MySqlConnectionStringBuilder sb = new MySqlConnectionStringBuilder();
                sb.Server = MySQLAddress.pub_str_MySQLServer;
                sb.Database = MySQLAddress.pub_str_MySQLDatabase;
                sb.UserID = MySQLAddress.pub_str_MySQLUser;
                sb.Password = Omni_Class_Crypt.DeserializeBase64Omni(MySQLAddress.pub_str_MySQLPassword);
                sb.Port = MySQLAddress.pub_uint_MySQLPort;

                using (MySqlConnection connection = new MySqlConnection(sb.ConnectionString))
                {
                    try
                    {
                        connection.Open();
                        if (connection.State == ConnectionState.Open)
                        {
                            using (MySqlDataReader dr = new MySqlCommand(Query, connection).ExecuteReader())
                            {
                                // HasRows is checked before Read, so an empty result leaves result
                                // at the empty string. Read then moves to the first row, which
                                // dr[0] reads by ordinal.
                                if (dr.HasRows)
                                {
                                    dr.Read();
                                    if (dr[0] != DBNull.Value)
                                    {
                                        result = dr[0].ToString();
                                    }
                                }
                            }
                        }

                    }
                    catch (MySqlException exc)
                    {
                        switch (exc.Number)
                        {
                            case 0:
                                Console.WriteLine("Cannot connect to server.  Contact administrator");
                                break;

                            case 1045:
                                Console.WriteLine("Invalid username/password, please try again");
                                break;

                            default:
                                Console.WriteLine(exc.Message);
                                break;
                        }
                    }
                }
            }

            //--> allgemeiner Fehler, kann passieren wanns auch nicht klappt mit der DB
            catch
            {
                Console.WriteLine("Connection failure.  Contact administrator");
            }

            return result;
        }

        public string ExecuteReader(string Database, List<MySQLParameter> Parameters, string Query)
        {
            Omni_Class_MySQLAddress MySQLAddress = Omni_Class_RegistryReadWrite.MySQLAddressRead(Database);

            //--> diese Rückgabe wird im Fehlerfall so übernommen
            string result = "";

            try
            {
                MySqlConnectionStringBuilder sb = new MySqlConnectionStringBuilder();
                sb.Server = MySQLAddress.pub_str_MySQLServer;
                sb.Database = MySQLAddress.pub_str_MySQLDatabase;
                sb.UserID = MySQLAddress.pub_str_MySQLUser;
                sb.Password = Omni_Class_Crypt.DeserializeBase64Omni(MySQLAddress.pub_str_MySQLPassword);
                sb.Port = MySQLAddress.pub_uint_MySQLPort;

                using (MySqlConnection connection = new MySqlConnection(sb.ConnectionString))
                {
                    try
                    {
                        connection.Open();
                        if (connection.State == ConnectionState.Open)
                        {

                            // The command lives only inside this block. The nested using blocks
                            // close the reader before the command and the connection are disposed.
                            using (MySqlCommand cmd = new MySqlCommand(Query, connection))
                            {
                                if (Parameters != null)
                                {
                                    foreach (MySQLParameter parameter in Parameters)
                                    {
                                        // Entries are added in list order with no filter. The
                                        // ExecuteNonQuery and ExecuteScalar overloads, in
                                        // contrast, skip entries whose name or value is null.
                                        cmd.Parameters.AddWithValue(parameter.ParameterName, parameter.ParameterValue);
                                    }
                                }
                                using (MySqlDataReader dr = cmd.ExecuteReader())
                                {
                                    if (dr.HasRows)
                                    {
                                        // Only the first row is read before the reader is closed
                                        // at the end of its using block.
                                        dr.Read();
                                        if (dr[0] != DBNull.Value)
                                        {
                                            result = dr[0].ToString();
                                        }
                                    }
                                }
                            }

                        }

                    }
                    catch (MySqlException exc)
                    {
                        switch (exc.Number)
                        {
                            case 0:
                                Console.WriteLine("Cannot connect to server.  Contact administrator");
                                break;

                            case 1045:
                                Console.WriteLine("Invalid username/password, please try again");
                                break;

                            default:
                                Console.WriteLine(exc.Message);
                                break;
                        }
                    }
                }
            }

            //--> allgemeiner Fehler, kann passieren wanns auch nicht klappt mit der DB
            catch
            {
                Console.WriteLine("Connection failure.  Contact administrator");
            }

            return result;
        }

        /// <summary>
        /// Same first-row, first-column read as the list overload, but with at most one parameter.
        /// A null Parameter runs Query unbound. The value comes from a DataTable, so every row is
        /// loaded even though only one cell is returned.
        /// </summary>
        public string ExecuteReaderFirstResultFirstColumnWithParameter(string Database, string Query, MySQLParameter Parameter)
        {
            Omni_Class_MySQLAddress MySQLAddress = Omni_Class_RegistryReadWrite.MySQLAddressRead(Database);

            //--> diese Rückgabe wird im Fehlerfall so übernommen
            string result = "";

            try
            {
                MySqlConnectionStringBuilder sb = new MySqlConnectionStringBuilder();
                sb.Server = MySQLAddress.pub_str_MySQLServer;
                sb.Database = MySQLAddress.pub_str_MySQLDatabase;
                sb.UserID = MySQLAddress.pub_str_MySQLUser;
                sb.Password = Omni_Class_Crypt.DeserializeBase64Omni(MySQLAddress.pub_str_MySQLPassword);
                sb.Port = MySQLAddress.pub_uint_MySQLPort;

                using (MySqlConnection connection = new MySqlConnection(sb.ConnectionString))
                {
                    try
                    {
                        connection.Open();
                        if (connection.State == ConnectionState.Open)
                        {

                            using (DataTable DT_Temp = new DataTable())
                            {
                                using (MySqlCommand cmd = new MySqlCommand(Query, connection))
                                {
                                    if (Parameter != null)
                                    {
                                        cmd.Parameters.AddWithValue(Parameter.ParameterName, Parameter.ParameterValue);
                                    }
                                    // The adapter is built on cmd rather than on the query text,
                                    // which keeps the bound parameter. An adapter built from text
                                    // alone would create its own command with no parameters.
                                    using(MySqlDataAdapter DA = new MySqlDataAdapter(cmd))
                                    {
                                        DA.Fill(DT_Temp);
                                    }
                                    if (DT_Temp.Rows.Count > 0)
                                    {
                                        DataRow dr = DT_Temp.Rows[0];
                                        if (dr[0] != DBNull.Value)
                                        {
                                            result = dr[0].ToString();
                                        }
                                    }
                                }
                            }
                        }

                    }
                    catch (MySqlException exc)
                    {
                        switch (exc.Number)
                        {
                            case 0:
                                Console.WriteLine("Cannot connect to server.  Contact administrator");
                                break;

                            case 1045:
                                Console.WriteLine("Invalid username/password, please try again");
                                break;

                            default:
                                Console.WriteLine(exc.Message);
                                break;
                        }
                    }
                }
            }

            //--> allgemeiner Fehler, kann passieren wanns auch nicht klappt mit der DB
            catch
            {
                Console.WriteLine("Connection failure.  Contact administrator");
            }

            return result;
        }

        /// <summary>
        /// Takes its parameters from the pub_mySQLParameters array inside a MySQLParameterArray. A
        /// null wrapper means no parameters. A wrapper whose array is null makes the foreach throw;
        /// the outer catch reports that, and the empty string comes back.
        /// </summary>
        public string ExecuteReaderFirstResultFirstColumnWithParameters(string Database, string Query, MySQLParameterArray Parameters)
        {
            Omni_Class_MySQLAddress MySQLAddress = Omni_Class_RegistryReadWrite.MySQLAddressRead(Database);

            //--> diese Rückgabe wird im Fehlerfall so übernommen
            string result = "";

            try
            {
                MySqlConnectionStringBuilder sb = new MySqlConnectionStringBuilder();
                sb.Server = MySQLAddress.pub_str_MySQLServer;
                sb.Database = MySQLAddress.pub_str_MySQLDatabase;
                sb.UserID = MySQLAddress.pub_str_MySQLUser;
                sb.Password = Omni_Class_Crypt.DeserializeBase64Omni(MySQLAddress.pub_str_MySQLPassword);
                sb.Port = MySQLAddress.pub_uint_MySQLPort;

                using (MySqlConnection connection = new MySqlConnection(sb.ConnectionString))
                {
                    try
                    {
                        connection.Open();
                        if (connection.State == ConnectionState.Open)
                        {

                            using (DataTable DT_Temp = new DataTable())
                            {
                                using (MySqlCommand cmd = new MySqlCommand(Query, connection))
                                {
                                    if (Parameters != null)
                                    {
                                        foreach (MySQLParameter parameter in Parameters.pub_mySQLParameters)
                                        {
                                            cmd.Parameters.AddWithValue(parameter.ParameterName, parameter.ParameterValue);
                                        }
                                    }
                                    using (MySqlDataAdapter DA = new MySqlDataAdapter(cmd))
                                    {
                                        DA.Fill(DT_Temp);
                                    }
                                    if (DT_Temp.Rows.Count > 0)
                                    {
                                        DataRow dr = DT_Temp.Rows[0];
                                        if (dr[0] != DBNull.Value)
                                        {
                                            result = dr[0].ToString();
                                        }
                                    }
                                }
                            }
                        }

                    }
                    catch (MySqlException exc)
                    {
                        switch (exc.Number)
                        {
                            case 0:
                                Console.WriteLine("Cannot connect to server.  Contact administrator");
                                break;

                            case 1045:
                                Console.WriteLine("Invalid username/password, please try again");
                                break;

                            default:
                                Console.WriteLine(exc.Message);
                                break;
                        }
                    }
                }
            }

            //--> allgemeiner Fehler, kann passieren wanns auch nicht klappt mit der DB
            catch
            {
                Console.WriteLine("Connection failure.  Contact administrator");
            }

            return result;
        }

        /// <summary>
        /// Same behaviour as the MySQLParameterArray overload, but it takes a
        /// List&lt;MySQLParameter&gt;, placed before Query in the argument list.
        /// </summary>
        public string ExecuteReaderFirstResultFirstColumnWithParameters(string Database, List<MySQLParameter> Parameters, string Query)
        {
            Omni_Class_MySQLAddress MySQLAddress = Omni_Class_RegistryReadWrite.MySQLAddressRead(Database);

            //--> diese Rückgabe wird im Fehlerfall so übernommen
            string result = "";

            try
            {
                MySqlConnectionStringBuilder sb = new MySqlConnectionStringBuilder();
                sb.Server = MySQLAddress.pub_str_MySQLServer;
                sb.Database = MySQLAddress.pub_str_MySQLDatabase;
                sb.UserID = MySQLAddress.pub_str_MySQLUser;
                sb.Password = Omni_Class_Crypt.DeserializeBase64Omni(MySQLAddress.pub_str_MySQLPassword);
                sb.Port = MySQLAddress.pub_uint_MySQLPort;

                using (MySqlConnection connection = new MySqlConnection(sb.ConnectionString))
                {
                    try
                    {
                        connection.Open();
                        if (connection.State == ConnectionState.Open)
                        {

                            using (DataTable DT_Temp = new DataTable())
                            {
                                using (MySqlCommand cmd = new MySqlCommand(Query, connection))
                                {
                                    if (Parameters != null)
                                    {
                                        foreach (MySQLParameter parameter in Parameters)
                                        {
                                            cmd.Parameters.AddWithValue(parameter.ParameterName, parameter.ParameterValue);
                                        }
                                    }
                                    using (MySqlDataAdapter DA = new MySqlDataAdapter(cmd))
                                    {
                                        DA.Fill(DT_Temp);
                                    }
                                    if (DT_Temp.Rows.Count > 0)
                                    {
                                        DataRow dr = DT_Temp.Rows[0];
                                        if (dr[0] != DBNull.Value)
                                        {
                                            result = dr[0].ToString();
                                        }
                                    }
                                }
                            }
                        }

                    }
                    catch (MySqlException exc)
                    {
                        switch (exc.Number)
                        {
                            case 0:
                                Console.WriteLine("Cannot connect to server.  Contact administrator");
                                break;

                            case 1045:
                                Console.WriteLine("Invalid username/password, please try again");
                                break;

                            default:
                                Console.WriteLine(exc.Message);
                                break;
                        }
                    }
                }
            }

            //--> allgemeiner Fehler, kann passieren wanns auch nicht klappt mit der DB
            catch
            {
                Console.WriteLine("Connection failure.  Contact administrator");
            }

            return result;
        }

        /// <summary>
        /// Maps each column of the first row to its value as a string, keyed by the column name as
        /// the server reports it. Columns whose value is NULL are left out, so an absent key means
        /// either NULL or no such column. For a first row with id 4 and note NULL the result is
        /// {"id": "4"}. With no rows the dictionary is empty.
        /// </summary>
        public Dictionary<string, string> ExecuteReaderFirstResultAllColumnsWithParameters(string Database, string Query, MySQLParameterArray Parameters)
        {
            Omni_Class_MySQLAddress MySQLAddress = Omni_Class_RegistryReadWrite.MySQLAddressRead(Database);

            //--> diese Rückgabe wird im Fehlerfall so übernommen
            Dictionary<string, string> result = new Dictionary<string, string>();

            try
            {
                MySqlConnectionStringBuilder sb = new MySqlConnectionStringBuilder();
                sb.Server = MySQLAddress.pub_str_MySQLServer;
                sb.Database = MySQLAddress.pub_str_MySQLDatabase;
                sb.UserID = MySQLAddress.pub_str_MySQLUser;
                sb.Password = Omni_Class_Crypt.DeserializeBase64Omni(MySQLAddress.pub_str_MySQLPassword);
                sb.Port = MySQLAddress.pub_uint_MySQLPort;

                using (MySqlConnection connection = new MySqlConnection(sb.ConnectionString))
                {
                    try
                    {
                        connection.Open();
                        if (connection.State == ConnectionState.Open)
                        {

                            using (DataTable DT_Temp = new DataTable())
                            {
                                using (MySqlCommand cmd = new MySqlCommand(Query, connection))
                                {
                                    if (Parameters != null)
                                    {
                                        foreach (MySQLParameter parameter in Parameters.pub_mySQLParameters)
                                        {
                                            cmd.Parameters.AddWithValue(parameter.ParameterName, parameter.ParameterValue);
                                        }
                                    }
                                    using (MySqlDataAdapter DA = new MySqlDataAdapter(cmd))
                                    {
                                        DA.Fill(DT_Temp);
                                    }
                                    // Only Rows[0] is used; any further rows are loaded and then
                                    // ignored.
                                    if (DT_Temp.Rows.Count > 0)
                                    {
                                        DataRow dr = DT_Temp.Rows[0];
                                        foreach (DataColumn dc in DT_Temp.Columns)
                                        {
                                            // Values are read by ordinal rather than by name, so
                                            // the lookup does not depend on how the column name is
                                            // spelled.
                                            if (dr[dc.Ordinal] != DBNull.Value)
                                            {
                                                result.Add(dc.ColumnName, dr[dc.Ordinal].ToString());
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                    catch (MySqlException exc)
                    {
                        switch (exc.Number)
                        {
                            case 0:
                                Console.WriteLine("Cannot connect to server.  Contact administrator");
                                break;

                            case 1045:
                                Console.WriteLine("Invalid username/password, please try again");
                                break;

                            default:
                                Console.WriteLine(exc.Message);
                                break;
                        }
                    }
                }
            }

            //--> allgemeiner Fehler, kann passieren wanns auch nicht klappt mit der DB
            catch
            {
                Console.WriteLine("Connection failure.  Contact administrator");
            }

            return result;
        }

        /// <summary>
        /// Groups every row into a dictionary keyed by the integer in IDColumnName. Each value maps
        /// column names to that row's non-NULL values, and the ID column itself is included. For
        /// rows (ID 5, Name "a") and (ID 7, Name NULL) with IDColumnName "ID", the result is {5:
        /// {ID: "5", Name: "a"}, 7: {ID: "7"}}.
        /// </summary>
        public Dictionary<int, Dictionary<string, string>> ExecuteReaderAllResultAllColumnsWithParameters(string Database, string Query, string IDColumnName, MySQLParameterArray Parameters)
        {
            Omni_Class_MySQLAddress MySQLAddress = Omni_Class_RegistryReadWrite.MySQLAddressRead(Database);

            //--> diese Rückgabe wird im Fehlerfall so übernommen
            Dictionary<int, Dictionary<string, string>> result = new Dictionary<int, Dictionary<string, string>>();

            try
            {
                MySqlConnectionStringBuilder sb = new MySqlConnectionStringBuilder();
                sb.Server = MySQLAddress.pub_str_MySQLServer;
                sb.Database = MySQLAddress.pub_str_MySQLDatabase;
                sb.UserID = MySQLAddress.pub_str_MySQLUser;
                sb.Password = Omni_Class_Crypt.DeserializeBase64Omni(MySQLAddress.pub_str_MySQLPassword);
                sb.Port = MySQLAddress.pub_uint_MySQLPort;

                using (MySqlConnection connection = new MySqlConnection(sb.ConnectionString))
                {
                    try
                    {
                        connection.Open();
                        if (connection.State == ConnectionState.Open)
                        {

                            using (DataTable DT_Temp = new DataTable())
                            {
                                using (MySqlCommand cmd = new MySqlCommand(Query, connection))
                                {
                                    if (Parameters != null)
                                    {
                                        foreach (MySQLParameter parameter in Parameters.pub_mySQLParameters)
                                        {
                                            cmd.Parameters.AddWithValue(parameter.ParameterName, parameter.ParameterValue);
                                        }
                                    }
                                    using (MySqlDataAdapter DA = new MySqlDataAdapter(cmd))
                                    {
                                        DA.Fill(DT_Temp);
                                    }
                                    // The count check only skips the loop. An empty result returns
                                    // the empty outer dictionary.
                                    if (DT_Temp.Rows.Count > 0)
                                    {
                                        foreach (DataRow dr in DT_Temp.Rows)
                                        {
                                            foreach (DataColumn dc in DT_Temp.Columns)
                                            {
                                                // The ID is tested for NULL once per cell, so a row
                                                // with a NULL ID adds nothing at all. A name not
                                                // present in the result makes dr[IDColumnName] throw
                                                // an ArgumentException, which only the outer catch
                                                // handles.
                                                if (dr[IDColumnName] != DBNull.Value && dr[dc.Ordinal] != DBNull.Value)
                                                {
                                                    int rowID = 0;
                                                    // TryParse leaves rowID at 0 when the text is not an
                                                    // integer, so every such row is filed under key 0.
                                                    // When two rows share a key, the second row repeats
                                                    // a column name already in that inner dictionary.
                                                    // Add then throws, and the outer catch returns what
                                                    // has been gathered so far.
                                                    int.TryParse(dr[IDColumnName].ToString(), out rowID);
                                                    // The inner dictionary for a key is created by the
                                                    // first qualifying cell and extended by the cells
                                                    // that follow.
                                                    if (result.ContainsKey(rowID))
                                                    {
                                                        result[rowID].Add(dc.ColumnName, dr[dc.Ordinal].ToString());
                                                    }
                                                    else {
                                                        Dictionary<string, string> column = new Dictionary<string, string>();
                                                        column.Add(dc.ColumnName, dr[dc.Ordinal].ToString());
                                                        result.Add(rowID, column);
                                                    }
                                                }
                                            }
                                        }
                                        
                                    }
                                }
                            }
                        }

                    }
                    catch (MySqlException exc)
                    {
                        switch (exc.Number)
                        {
                            case 0:
                                Console.WriteLine("Cannot connect to server.  Contact administrator");
                                break;

                            case 1045:
                                Console.WriteLine("Invalid username/password, please try again");
                                break;

                            default:
                                Console.WriteLine(exc.Message);
                                break;
                        }
                    }
                }
            }

            //--> allgemeiner Fehler, kann passieren wanns auch nicht klappt mit der DB
            catch
            {
                Console.WriteLine("Connection failure.  Contact administrator");
            }

            return result;
        }

        /// <summary>
        /// Returns one dictionary per row, in the order Fill loaded the rows, each mapping column
        /// name to non-NULL value. Unlike the ID-keyed overload, no key column is needed and equal
        /// values across rows are allowed. A row whose values are all NULL still contributes an
        /// empty dictionary, so the list length equals the row count.
        /// </summary>
        public List<Dictionary<string, string>> ExecuteReaderAllResultAllColumnsWithParameters(string Database, List<MySQLParameter> SQLParametersTemp, string Query)
        {
            Omni_Class_MySQLAddress MySQLAddress = Omni_Class_RegistryReadWrite.MySQLAddressRead(Database);

            //--> diese Rückgabe wird im Fehlerfall so übernommen
            List<Dictionary<string, string>> result = new List<Dictionary<string, string>>();

            try
            {
                MySqlConnectionStringBuilder sb = new MySqlConnectionStringBuilder();
                sb.Server = MySQLAddress.pub_str_MySQLServer;
                sb.Database = MySQLAddress.pub_str_MySQLDatabase;
                sb.UserID = MySQLAddress.pub_str_MySQLUser;
                sb.Password = Omni_Class_Crypt.DeserializeBase64Omni(MySQLAddress.pub_str_MySQLPassword);
                sb.Port = MySQLAddress.pub_uint_MySQLPort;

                using (MySqlConnection connection = new MySqlConnection(sb.ConnectionString))
                {
                    try
                    {
                        connection.Open();
                        if (connection.State == ConnectionState.Open)
                        {

                            using (DataTable DT_Temp = new DataTable())
                            {
                                using (MySqlCommand cmd = new MySqlCommand(Query, connection))
                                {
                                    if (SQLParametersTemp != null)
                                    {
                                        foreach (MySQLParameter parameter in SQLParametersTemp)
                                        {
                                            cmd.Parameters.AddWithValue(parameter.ParameterName, parameter.ParameterValue);
                                        }
                                    }
                                    using (MySqlDataAdapter DA = new MySqlDataAdapter(cmd))
                                    {
                                        DA.Fill(DT_Temp);
                                    }
                                    if (DT_Temp.Rows.Count > 0)
                                    {
                                        foreach (DataRow dr in DT_Temp.Rows)
                                        {
                                            // A fresh dictionary per row keeps the rows
                                            // independent, so the same column name can appear in
                                            // every row's dictionary without a clash.
                                            Dictionary<string, string> columns = new Dictionary<string, string>();
                                            foreach (DataColumn dc in DT_Temp.Columns)
                                            {
                                                if (dr[dc.Ordinal] != DBNull.Value)
                                                {
                                                    columns.Add(dc.ColumnName, dr[dc.Ordinal].ToString());
                                                }
                                            }
                                            result.Add(columns);
                                        }

                                    }
                                }
                            }
                        }

                    }
                    catch (MySqlException exc)
                    {
                        switch (exc.Number)
                        {
                            case 0:
                                Console.WriteLine("Cannot connect to server.  Contact administrator");
                                break;

                            case 1045:
                                Console.WriteLine("Invalid username/password, please try again");
                                break;

                            default:
                                Console.WriteLine(exc.Message);
                                break;
                        }
                    }
                }
            }

            //--> allgemeiner Fehler, kann passieren wanns auch nicht klappt mit der DB
            catch
            {
                Console.WriteLine("Connection failure.  Contact administrator");
            }

            return result;
        }

        /// <summary>
        /// Collects the first column of every row as strings and skips NULLs, so the list can be
        /// shorter than the result and its positions need not match row numbers. For first-column
        /// values 3, NULL and 8 it returns {"3", "8"}.
        /// </summary>
        public List<String> ExecuteReaderAllResultFirstColumnsWithParameters(string Database, List<MySQLParameter> SQLParametersTemp, string Query)
        {
            Omni_Class_MySQLAddress MySQLAddress = Omni_Class_RegistryReadWrite.MySQLAddressRead(Database);

            //--> diese Rückgabe wird im Fehlerfall so übernommen
            List<string> result = new List<string>();

            try
            {
                MySqlConnectionStringBuilder sb = new MySqlConnectionStringBuilder();
                sb.Server = MySQLAddress.pub_str_MySQLServer;
                sb.Database = MySQLAddress.pub_str_MySQLDatabase;
                sb.UserID = MySQLAddress.pub_str_MySQLUser;
                sb.Password = Omni_Class_Crypt.DeserializeBase64Omni(MySQLAddress.pub_str_MySQLPassword);
                sb.Port = MySQLAddress.pub_uint_MySQLPort;

                using (MySqlConnection connection = new MySqlConnection(sb.ConnectionString))
                {
                    try
                    {
                        connection.Open();
                        if (connection.State == ConnectionState.Open)
                        {

                            using (DataTable DT_Temp = new DataTable())
                            {
                                using (MySqlCommand cmd = new MySqlCommand(Query, connection))
                                {
                                    if (SQLParametersTemp != null)
                                    {
                                        foreach (MySQLParameter parameter in SQLParametersTemp)
                                        {
                                            cmd.Parameters.AddWithValue(parameter.ParameterName, parameter.ParameterValue);
                                        }
                                    }
                                    using (MySqlDataAdapter DA = new MySqlDataAdapter(cmd))
                                    {
                                        DA.Fill(DT_Temp);
                                    }
                                    if (DT_Temp.Rows.Count > 0)
                                    {
                                        foreach (DataRow dr in DT_Temp.Rows)
                                        {
                                            // The && stops dr[0] from being read when the result
                                            // has no columns.
                                            if (DT_Temp.Columns.Count > 0 && dr[0] != DBNull.Value)
                                            {
                                                result.Add(dr[0].ToString());
                                            }

                                        }

                                    }
                                }
                            }
                        }

                    }
                    catch (MySqlException exc)
                    {
                        switch (exc.Number)
                        {
                            case 0:
                                Console.WriteLine("Cannot connect to server.  Contact administrator");
                                break;

                            case 1045:
                                Console.WriteLine("Invalid username/password, please try again");
                                break;

                            default:
                                Console.WriteLine(exc.Message);
                                break;
                        }
                    }
                }
            }

            //--> allgemeiner Fehler, kann passieren wanns auch nicht klappt mit der DB
            catch
            {
                Console.WriteLine("Connection failure.  Contact administrator");
            }

            return result;
        }

        /// <summary>
        /// Returns the full result as a DataTable. Fill writes straight into the table that is
        /// returned, so after a failure the caller gets that same table, either empty or holding
        /// whatever Fill had loaded, and never null. Unlike most readers here, the outer catch adds
        /// the exception message to its console text.
        /// </summary>
        public DataTable ExecuteReaderDataTableResultsWithParameters(string Database, string Query, MySQLParameterArray Parameters)
        {
            Omni_Class_MySQLAddress MySQLAddress = Omni_Class_RegistryReadWrite.MySQLAddressRead(Database);

            //--> diese Rückgabe wird im Fehlerfall so übernommen
            DataTable result = new DataTable();

            try
            {
                MySqlConnectionStringBuilder sb = new MySqlConnectionStringBuilder();
                sb.Server = MySQLAddress.pub_str_MySQLServer;
                sb.Database = MySQLAddress.pub_str_MySQLDatabase;
                sb.UserID = MySQLAddress.pub_str_MySQLUser;
                sb.Password = Omni_Class_Crypt.DeserializeBase64Omni(MySQLAddress.pub_str_MySQLPassword);
                sb.Port = MySQLAddress.pub_uint_MySQLPort;

                using (MySqlConnection connection = new MySqlConnection(sb.ConnectionString))
                {
                    try
                    {
                        connection.Open();
                        if (connection.State == ConnectionState.Open)
                        {

                            using (MySqlCommand cmd = new MySqlCommand(Query, connection))
                            {
                                // A null wrapper means no parameters. When the wrapper is present,
                                // its array is iterated directly.
                                if (Parameters != null)
                                {
                                    foreach (MySQLParameter parameter in Parameters.pub_mySQLParameters)
                                    {
                                        cmd.Parameters.AddWithValue(parameter.ParameterName, parameter.ParameterValue);
                                    }
                                }
                                using (MySqlDataAdapter DA = new MySqlDataAdapter(cmd))
                                {
                                    // Fill targets result directly, so no copy step follows, and
                                    // the caller receives the columns with the types the adapter
                                    // gave them.
                                    DA.Fill(result);
                                }
                            }
                        }

                    }
                    catch (MySqlException exc)
                    {
                        switch (exc.Number)
                        {
                            case 0:
                                Console.WriteLine("Cannot connect to server.  Contact administrator");
                                break;

                            case 1045:
                                Console.WriteLine("Invalid username/password, please try again");
                                break;

                            default:
                                Console.WriteLine(exc.Message);
                                break;
                        }
                    }
                }
            }

            //--> allgemeiner Fehler, kann passieren wanns auch nicht klappt mit der DB
            catch (Exception exc)
            {
                // Appending exc.Message means non-MySQL failures in this overload are described,
                // which the fixed-key overload does not do.
                Console.WriteLine("Connection failure.  Contact administrator.\r\n" + exc.Message);
            }

            return result;
        }

        /// <summary>
        /// Wraps the list in a MySQLParameterArray and forwards to the array overload.
        /// ListSQLParameters must not be null: ToArray runs outside any try, so a null list throws
        /// to the caller instead of being reported.
        /// </summary>
        public DataTable ExecuteReaderDataTableResultsWithParameters(string Database, string Query, List<MySQLParameter> ListSQLParameters)
        {
            MySQLParameterArray SQLParameters = new MySQLParameterArray();
            SQLParameters.pub_mySQLParameters = ListSQLParameters.ToArray();
            return ExecuteReaderDataTableResultsWithParameters(Database, Query, SQLParameters);

        }

        /// <summary>
        /// This overload always reads the address stored under "Dorlefen" and ignores any caller
        /// choice of database.
        /// </summary>
        public DataTable ExecuteReaderDataTableResultsWithParameters(string Query, MySQLParameterArray Parameters)
        {
            // Apart from the fixed key, this matches the Database overload, except that its outer
            // catch leaves out the exception message.
            Omni_Class_MySQLAddress MySQLAddress = Omni_Class_RegistryReadWrite.MySQLAddressRead("Dorlefen");

            //--> diese Rückgabe wird im Fehlerfall so übernommen
            DataTable result = new DataTable();

            try
            {
                MySqlConnectionStringBuilder sb = new MySqlConnectionStringBuilder();
                sb.Server = MySQLAddress.pub_str_MySQLServer;
                sb.Database = MySQLAddress.pub_str_MySQLDatabase;
                sb.UserID = MySQLAddress.pub_str_MySQLUser;
                sb.Password = Omni_Class_Crypt.DeserializeBase64Omni(MySQLAddress.pub_str_MySQLPassword);
                sb.Port = MySQLAddress.pub_uint_MySQLPort;

                using (MySqlConnection connection = new MySqlConnection(sb.ConnectionString))
                {
                    try
                    { 
                        connection.Open();
                        if (connection.State == ConnectionState.Open)
                        {

                            using (MySqlCommand cmd = new MySqlCommand(Query, connection))
                            {
                                if (Parameters != null)
                                {
                                    foreach (MySQLParameter parameter in Parameters.pub_mySQLParameters)
                                    {
                                        cmd.Parameters.AddWithValue(parameter.ParameterName, parameter.ParameterValue);
                                    }
                                }
                                using (MySqlDataAdapter DA = new MySqlDataAdapter(cmd))
                                {
                                    DA.Fill(result);
                                }
                            }
                        }

                    }
                    catch (MySqlException exc)
                    {
                        switch (exc.Number)
                        {
                            case 0:
                                Console.WriteLine("Cannot connect to server.  Contact administrator");
                                break;

                            case 1045:
                                Console.WriteLine("Invalid username/password, please try again");
                                break;

                            default:
                                Console.WriteLine(exc.Message);
                                break;
                        }
                    }
                }
            }

            //--> allgemeiner Fehler, kann passieren wanns auch nicht klappt mit der DB
            catch
            {
                Console.WriteLine("Connection failure.  Contact administrator");
            }

            return result;
        }

        /// <summary>
        /// Forwards to the overload that takes Query before Parameters, so both argument orders
        /// return the same DataTable.
        /// </summary>
        public DataTable ExecuteReader(Omni_Model_MySQLServer omni_Model_MySQLServer, List<MySQLParameter> Parameters, string Query)
        {
            return ExecuteReader(omni_Model_MySQLServer, Query, Parameters);
        }

        /// <summary>
        /// Connects with the details in omni_Model_MySQLServer instead of a registry entry, so any
        /// server from Get_SQLServers or Get_SQLServer can be queried. The model password goes
        /// through the same DeserializeBase64Omni call as a registry password, and those two
        /// methods copy the stored form unchanged. A null model throws on the first field access,
        /// which the outer catch reports, and an empty table comes back.
        /// </summary>
        public DataTable ExecuteReader(Omni_Model_MySQLServer omni_Model_MySQLServer, string Query, List<MySQLParameter> Parameters)
        {
            //--> diese Rückgabe wird im Fehlerfall so übernommen
            DataTable result = new DataTable();

            try
            {
                MySqlConnectionStringBuilder sb = new MySqlConnectionStringBuilder();
                sb.Server = omni_Model_MySQLServer.pub_str_IP;
                sb.Database = omni_Model_MySQLServer.pub_str_Database;
                sb.UserID = omni_Model_MySQLServer.pub_str_User;
                sb.Password = Omni_Class_Crypt.DeserializeBase64Omni(omni_Model_MySQLServer.pub_str_Password);
                sb.Port = omni_Model_MySQLServer.pub_uint_Port;

                using (MySqlConnection connection = new MySqlConnection(sb.ConnectionString))
                {
                    try
                    {
                        connection.Open();
                        if (connection.State == ConnectionState.Open)
                        {

                            using (MySqlCommand cmd = new MySqlCommand(Query, connection))
                            {
                                if (Parameters != null)
                                {
                                    foreach (MySQLParameter parameter in Parameters)
                                    {
                                        cmd.Parameters.AddWithValue(parameter.ParameterName, parameter.ParameterValue);
                                    }
                                }
                                using (MySqlDataAdapter DA = new MySqlDataAdapter(cmd))
                                {
                                    // Fill writes into the returned table, as in the
                                    // registry-based overload.
                                    DA.Fill(result);
                                }
                            }
                        }

                    }
                    catch (MySqlException exc)
                    {
                        switch (exc.Number)
                        {
                            case 0:
                                Console.WriteLine("Cannot connect to server.  Contact administrator");
                                break;

                            case 1045:
                                Console.WriteLine("Invalid username/password, please try again");
                                break;

                            default:
                                Console.WriteLine(exc.Message);
                                break;
                        }
                    }
                }
            }

            //--> allgemeiner Fehler, kann passieren wanns auch nicht klappt mit der DB
            catch
            {
                Console.WriteLine("Connection failure.  Contact administrator");
            }

            return result;
        }

        /// <summary>
        /// First column of the first row from a server described by a model. Returns the empty
        /// string when there is no row, when the value is NULL, or when the query fails.
        /// </summary>
        public string ExecuteReaderFirstResultFirstColumn(Omni_Model_MySQLServer omni_Model_MySQLServer, List<MySQLParameter> Parameters, string Query)
        {

            //--> diese Rückgabe wird im Fehlerfall so übernommen
            string result = "";

            try
            {
                MySqlConnectionStringBuilder sb = new MySqlConnectionStringBuilder();
                sb.Server = omni_Model_MySQLServer.pub_str_IP;
                sb.Database = omni_Model_MySQLServer.pub_str_Database;
                sb.UserID = omni_Model_MySQLServer.pub_str_User;
                sb.Password = Omni_Class_Crypt.DeserializeBase64Omni(omni_Model_MySQLServer.pub_str_Password);
                sb.Port = omni_Model_MySQLServer.pub_uint_Port;

                using (MySqlConnection connection = new MySqlConnection(sb.ConnectionString))
                {
                    try
                    {
                        connection.Open();
                        if (connection.State == ConnectionState.Open)
                        {

                            using (DataTable DT_Temp = new DataTable())
                            {
                                using (MySqlCommand cmd = new MySqlCommand(Query, connection))
                                {
                                    if (Parameters != null)
                                    {
                                        foreach (MySQLParameter parameter in Parameters)
                                        {
                                            cmd.Parameters.AddWithValue(parameter.ParameterName, parameter.ParameterValue);
                                        }
                                    }
                                    using (MySqlDataAdapter DA = new MySqlDataAdapter(cmd))
                                    {
                                        DA.Fill(DT_Temp);
                                    }
                                    if (DT_Temp.Rows.Count > 0)
                                    {
                                        DataRow dr = DT_Temp.Rows[0];
                                        if (dr[0] != DBNull.Value)
                                        {
                                            result = dr[0].ToString();
                                        }
                                    }
                                }
                            }
                        }

                    }
                    catch (MySqlException exc)
                    {
                        switch (exc.Number)
                        {
                            case 0:
                                Console.WriteLine("Cannot connect to server.  Contact administrator");
                                break;

                            case 1045:
                                Console.WriteLine("Invalid username/password, please try again");
                                break;

                            default:
                                Console.WriteLine(exc.Message);
                                break;
                        }
                    }
                }
            }

            //--> allgemeiner Fehler, kann passieren wanns auch nicht klappt mit der DB
            catch
            {
                Console.WriteLine("Connection failure.  Contact administrator");
            }

            return result;
        }

        /// <summary>
        /// Model-based twin of the ID-keyed reader. Grouping, skipping of NULL IDs, filing of
        /// unparsable IDs under key 0 and the handling of repeated keys are all the same. Only the
        /// connection comes from omni_Model_MySQLServer.
        /// </summary>
        public Dictionary<int, Dictionary<string, string>> ExecuteReaderAllResultAllColumnsWithParameters(Omni_Model_MySQLServer omni_Model_MySQLServer, string Query, string IDColumnName, MySQLParameterArray Parameters)
        {

            //--> diese Rückgabe wird im Fehlerfall so übernommen
            Dictionary<int, Dictionary<string, string>> result = new Dictionary<int, Dictionary<string, string>>();

            try
            {
                MySqlConnectionStringBuilder sb = new MySqlConnectionStringBuilder();
                sb.Server = omni_Model_MySQLServer.pub_str_IP;
                sb.Database = omni_Model_MySQLServer.pub_str_Database;
                sb.UserID = omni_Model_MySQLServer.pub_str_User;
                sb.Password = Omni_Class_Crypt.DeserializeBase64Omni(omni_Model_MySQLServer.pub_str_Password);
                sb.Port = omni_Model_MySQLServer.pub_uint_Port;

                using (MySqlConnection connection = new MySqlConnection(sb.ConnectionString))
                {
                    try
                    {
                        connection.Open();
                        if (connection.State == ConnectionState.Open)
                        {

                            using (DataTable DT_Temp = new DataTable())
                            {
                                using (MySqlCommand cmd = new MySqlCommand(Query, connection))
                                {
                                    if (Parameters != null)
                                    {
                                        foreach (MySQLParameter parameter in Parameters.pub_mySQLParameters)
                                        {
                                            cmd.Parameters.AddWithValue(parameter.ParameterName, parameter.ParameterValue);
                                        }
                                    }
                                    using (MySqlDataAdapter DA = new MySqlDataAdapter(cmd))
                                    {
                                        DA.Fill(DT_Temp);
                                    }
                                    if (DT_Temp.Rows.Count > 0)
                                    {
                                        foreach (DataRow dr in DT_Temp.Rows)
                                        {
                                            foreach (DataColumn dc in DT_Temp.Columns)
                                            {
                                                // As in the registry-based twin, the ID test and
                                                // TryParse run for every cell. IDColumnName must
                                                // exist in the result, or the row access throws into
                                                // the outer catch.
                                                if (dr[IDColumnName] != DBNull.Value && dr[dc.Ordinal] != DBNull.Value)
                                                {
                                                    int rowID = 0;
                                                    int.TryParse(dr[IDColumnName].ToString(), out rowID);
                                                    if (result.ContainsKey(rowID))
                                                    {
                                                        result[rowID].Add(dc.ColumnName, dr[dc.Ordinal].ToString());
                                                    }
                                                    else
                                                    {
                                                        Dictionary<string, string> column = new Dictionary<string, string>();
                                                        column.Add(dc.ColumnName, dr[dc.Ordinal].ToString());
                                                        result.Add(rowID, column);
                                                    }
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                        }

                    }
                    catch (MySqlException exc)
                    {
                        switch (exc.Number)
                        {
                            case 0:
                                Console.WriteLine("Cannot connect to server.  Contact administrator");
                                break;

                            case 1045:
                                Console.WriteLine("Invalid username/password, please try again");
                                break;

                            default:
                                Console.WriteLine(exc.Message);
                                break;
                        }
                    }
                }
            }

            //--> allgemeiner Fehler, kann passieren wanns auch nicht klappt mit der DB
            catch
            {
                Console.WriteLine("Connection failure.  Contact administrator");
            }

            return result;
        }

        //--> INSERT-Query
        public int ExecuteNonQuery(string Database, List<MySQLParameter> SQLParametersTemp, string str_Command)
        {
            //--> Rückgabe der INSERT-Query in der MySQL-Datenbank, wie viele Datensätze geändert/ erkannt wurden
            int result = 0;
            // Returns 0 on failure. A statement that touches no rows also returns 0, so the value
            // alone does not show whether the statement ran. The registry lookup sits before the
            // try, so its exceptions reach the caller.
            Omni_Class_MySQLAddress MySQLAddress = Omni_Class_RegistryReadWrite.MySQLAddressRead(Database);
            try
            {
                MySqlConnectionStringBuilder sb = new MySqlConnectionStringBuilder();
                sb.Server = MySQLAddress.pub_str_MySQLServer;
                sb.Database = MySQLAddress.pub_str_MySQLDatabase;
                sb.UserID = MySQLAddress.pub_str_MySQLUser;
                sb.Password = Omni_Class_Crypt.DeserializeBase64Omni(MySQLAddress.pub_str_MySQLPassword);
                sb.Port = MySQLAddress.pub_uint_MySQLPort;


                using (MySqlConnection connection = new MySqlConnection(sb.ConnectionString))
                {
                    // There is no inner switch on MySqlException numbers here. Every failure, from
                    // Open to the statement itself, ends in the single catch below along with its
                    // message.
                    connection.Open();
                    //--> Connection gelingt, wenn der Connectionstatus = geöffnet = connected ist
                    if (connection.State == ConnectionState.Open)
                    {
                        using (MySqlCommand cmd = new MySqlCommand(str_Command, connection))
                        {
                            if (SQLParametersTemp != null)
                            {
                                //--> entsprechende Eigenschaften des SQL-Commands-Objekts werden gesetzt
                                foreach (MySQLParameter parameter in SQLParametersTemp)
                                {
                                    // Entries with a null name or a null value are skipped. To
                                    // store SQL NULL the value must be DBNull.Value, which is not
                                    // null and so gets bound.
                                    if (parameter.ParameterName != null & parameter.ParameterValue != null)
                                    {
                                        cmd.Parameters.AddWithValue(parameter.ParameterName, parameter.ParameterValue);
                                    }
                                }
                            }
                            //--> hier wird die INSERT-Query Nonquery ausgeführt
                            result = cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // The text names this overload and appends the exception message, without the
                // split by error number that the reader methods use.
                Console.WriteLine("ExecuteNonQuery 2 konnte nicht abgeschlossen werden werden !\r\n"+exc.Message);
            }
            return result;
        }

        /// <summary>
        /// Runs str_Command as given, with no parameters, and returns the affected-row count, or 0
        /// when anything fails.
        /// </summary>
        public int ExecuteNonQuery(string Database, string str_Command)
        {
            //--> Rückgabe der INSERT-Query in der MySQL-Datenbank, wie viele Datensätze geändert/ erkannt wurden
            int result = 0;
            Omni_Class_MySQLAddress MySQLAddress = Omni_Class_RegistryReadWrite.MySQLAddressRead(Database);

            try
            {
                MySqlConnectionStringBuilder sb = new MySqlConnectionStringBuilder();
                sb.Server = MySQLAddress.pub_str_MySQLServer;
                sb.Database = MySQLAddress.pub_str_MySQLDatabase;
                sb.UserID = MySQLAddress.pub_str_MySQLUser;
                sb.Password = Omni_Class_Crypt.DeserializeBase64Omni(MySQLAddress.pub_str_MySQLPassword);
                sb.Port = MySQLAddress.pub_uint_MySQLPort;

                using (MySqlConnection connection = new MySqlConnection(sb.ConnectionString))
                {
                    connection.Open();
                    //--> Connection gelingt, wenn der Connectionstatus = geöffnet = connected ist
                    if (connection.State == ConnectionState.Open)
                    {
                        result = new MySqlCommand(str_Command, connection).ExecuteNonQuery();
                    }
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine("ExecuteNonQuery 1 konnte nicht abgeschlossen werden werden !\r\n" + exc.Message);
            }
            return result;
        }

        /// <summary>
        /// Model-based form of the parameter overload: it filters parameters the same way, returns
        /// the count on success and returns 0 otherwise.
        /// </summary>
        public int ExecuteNonQuery(Omni_Model_MySQLServer omni_Model_MySQLServer, List<MySQLParameter> Parameters, string str_Command)
        {
            //--> Rückgabe der INSERT-Query in der MySQL-Datenbank, wie viele Datensätze geändert/ erkannt wurden
            int result = 0;

            try
            {
                MySqlConnectionStringBuilder sb = new MySqlConnectionStringBuilder();
                sb.Server = omni_Model_MySQLServer.pub_str_IP;
                sb.Database = omni_Model_MySQLServer.pub_str_Database;
                sb.UserID = omni_Model_MySQLServer.pub_str_User;
                sb.Password = Omni_Class_Crypt.DeserializeBase64Omni(omni_Model_MySQLServer.pub_str_Password);
                sb.Port = omni_Model_MySQLServer.pub_uint_Port;

                // Connection and command errors raised as MySqlException are handled by the inner
                // switch and never reach the outer message. Codes other than 0 and 1045 are written
                // out with the outer message's text, and the method returns 0.
                using (MySqlConnection connection = new MySqlConnection(sb.ConnectionString))
                {
                    try
                    {
                        connection.Open();
                        if (connection.State == ConnectionState.Open)
                        {
                            using (MySqlCommand cmd = new MySqlCommand(str_Command, connection))
                            {
                                if (Parameters != null)
                                {
                                    foreach (MySQLParameter parameter in Parameters)
                                    {
                                        if (parameter.ParameterName != null & parameter.ParameterValue != null)
                                        {
                                            cmd.Parameters.AddWithValue(parameter.ParameterName, parameter.ParameterValue);
                                        }
                                    }
                                }
                                // On success result takes the affected-row count. A MySqlException
                                // leaves it at 0 after the switch has printed its message.
                                result = cmd.ExecuteNonQuery();
                            }
                        }

                    }
                    catch (MySqlException exc)
                    {
                        switch (exc.Number)
                        {
                            case 0:
                                Console.WriteLine("Cannot connect to server.  Contact administrator");
                                break;

                            case 1045:
                                Console.WriteLine("Invalid username/password, please try again");
                                break;

                            default:
                                Console.WriteLine("ExecuteNonQuery 2 konnte nicht abgeschlossen werden werden !\r\n" + exc.Message);
                                break;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine("ExecuteNonQuery 2 konnte nicht abgeschlossen werden werden !\r\n" + exc.Message);
            }
            return result;
        }

        /// <summary>
        /// Returns the object ExecuteScalar gives for the first column of the first row. That
        /// object is DBNull.Value when the cell is NULL. Callers that need a number must convert it
        /// themselves, for example with Convert.ToInt64 on the value of a COUNT(*).
        /// </summary>
        public object ExecuteScalar(string Database, List<MySQLParameter> SQLParametersTemp, string str_Command)
        {
            object result = null;
            // The address is read before the try, so lookup failures propagate to the caller,
            // while everything after the lookup is caught and written out.
            Omni_Class_MySQLAddress MySQLAddress = Omni_Class_RegistryReadWrite.MySQLAddressRead(Database);

            try
            {
                MySqlConnectionStringBuilder sb = new MySqlConnectionStringBuilder();
                sb.Server = MySQLAddress.pub_str_MySQLServer;
                sb.Database = MySQLAddress.pub_str_MySQLDatabase;
                sb.UserID = MySQLAddress.pub_str_MySQLUser;
                sb.Password = Omni_Class_Crypt.DeserializeBase64Omni(MySQLAddress.pub_str_MySQLPassword);
                sb.Port = MySQLAddress.pub_uint_MySQLPort;


                using (MySqlConnection connection = new MySqlConnection(sb.ConnectionString))
                {
                    connection.Open();
                    //--> Connection gelingt, wenn der Connectionstatus = geöffnet = connected ist
                    if (connection.State == ConnectionState.Open)
                    {
                        using (MySqlCommand cmd = new MySqlCommand(str_Command, connection))
                        {
                            if (SQLParametersTemp != null)
                            {
                                //--> entsprechende Eigenschaften des SQL-Commands-Objekts werden gesetzt
                                foreach (MySQLParameter parameter in SQLParametersTemp)
                                {
                                    // Same filter as in ExecuteNonQuery: a parameter is bound only
                                    // when both its name and its value are non-null.
                                    if (parameter.ParameterName != null & parameter.ParameterValue != null)
                                    {
                                        cmd.Parameters.AddWithValue(parameter.ParameterName, parameter.ParameterValue);
                                    }
                                }
                            }
                            // ExecuteScalar is the last step inside the using blocks, so the
                            // returned object is taken before the connection is disposed.
                            result = cmd.ExecuteScalar();
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // A failure leaves result null, the same value a query with no rows produces, so
                // null alone does not mark an error.
                Console.WriteLine("ExecuteScalar konnte nicht abgeschlossen werden werden !\r\n" + exc.Message);
            }
            return result;
        }

        /// <summary>
        /// Model-based twin of the registry ExecuteScalar, with the same null, DBNull.Value and
        /// failure results.
        /// </summary>
        public object ExecuteScalar(Omni_Model_MySQLServer omni_Model_MySQLServer, List<MySQLParameter> SQLParametersTemp, string str_Command)
        {
            object result = null;


            try
            {
                MySqlConnectionStringBuilder sb = new MySqlConnectionStringBuilder();
                sb.Server = omni_Model_MySQLServer.pub_str_IP;
                sb.Database = omni_Model_MySQLServer.pub_str_Database;
                sb.UserID = omni_Model_MySQLServer.pub_str_User;
                sb.Password = Omni_Class_Crypt.DeserializeBase64Omni(omni_Model_MySQLServer.pub_str_Password);
                sb.Port = omni_Model_MySQLServer.pub_uint_Port;

                using (MySqlConnection connection = new MySqlConnection(sb.ConnectionString))
                {
                    connection.Open();
                    //--> Connection gelingt, wenn der Connectionstatus = geöffnet = connected ist
                    if (connection.State == ConnectionState.Open)
                    {
                        using (MySqlCommand cmd = new MySqlCommand(str_Command, connection))
                        {
                            if (SQLParametersTemp != null)
                            {
                                //--> entsprechende Eigenschaften des SQL-Commands-Objekts werden gesetzt
                                foreach (MySQLParameter parameter in SQLParametersTemp)
                                {
                                    if (parameter.ParameterName != null & parameter.ParameterValue != null)
                                    {
                                        cmd.Parameters.AddWithValue(parameter.ParameterName, parameter.ParameterValue);
                                    }
                                }
                            }
                            result = cmd.ExecuteScalar();
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine("ExecuteScalar konnte nicht abgeschlossen werden werden !\r\n" + exc.Message);
            }
            return result;
        }

        /// <summary>
        /// Returns the parameter at index from mySQLParameterArray, or a newly constructed
        /// MySQLParameter when index is at or past the end. For an array of two, index 1 returns
        /// the second element and index 2 returns a fresh object. A negative index passes the
        /// comparison and the array access throws IndexOutOfRangeException. A null wrapper or null
        /// array also throws. None of these is caught here.
        /// </summary>
        public MySQLParameter MySQLParametersSplit(MySQLParameterArray mySQLParameterArray, int index)
        {
            //--> Rückgabe des MySQLParameter-Objekt mit dem abgefragten Index
            MySQLParameter mySQLParameterResult = new MySQLParameter();

            if (index < mySQLParameterArray.pub_mySQLParameters.Length)
            {
                mySQLParameterResult = mySQLParameterArray.pub_mySQLParameters[index];
            }

            return mySQLParameterResult;
        }

        /// <summary>
        /// Builds a map from server ID to connection model. It reads every row of o_database_server
        /// through the fixed registry key, then adds entry 0, built from that registry address
        /// itself. The map therefore holds the table's servers together with the default server.
        /// </summary>
        public Dictionary<int, Omni_Model_MySQLServer> Get_SQLServers()
        {
            Dictionary<int, Omni_Model_MySQLServer> results = new Dictionary<int, Omni_Model_MySQLServer>();
            // A failed query comes back as an empty table, so the loop below finds no rows and
            // only entry 0 is added.
            DataTable DT_Result = ExecuteReaderDataTableResultsWithParameters("Dorlefen", "SELECT `Server_ID`, `Description`, `Database`, `IP`, `Port`, `User`, `Password` FROM `o_database_server`", new MySQLParameterArray());
            if(DT_Result != null)
            {
                if(DT_Result.Rows.Count > 0)
                {
                    foreach(DataRow dr in DT_Result.Rows)
                    {
                        // A row becomes a model only when Server_ID, Database, IP, Port, User and
                        // Password are all non-NULL. Description alone may be NULL and then
                        // becomes the empty string.
                        if (dr["Server_ID"] != DBNull.Value & dr["Database"] != DBNull.Value & dr["IP"] != DBNull.Value & dr["Port"] != DBNull.Value & dr["User"] != DBNull.Value & dr["Password"] != DBNull.Value)
                        {
                            // Convert.ToInt32 throws on text that is not an integer in range, and
                            // results.Add throws on a Server_ID already seen. The empty catch
                            // drops that row and moves on to the next one.
                            try
                            {
                                Omni_Model_MySQLServer omni_Model_MySQLServer = new Omni_Model_MySQLServer();
                                omni_Model_MySQLServer.pub_int_Server_ID = Convert.ToInt32(dr["Server_ID"].ToString());
                                if (dr["Description"] != DBNull.Value)
                                {
                                    omni_Model_MySQLServer.pub_str_Description = dr["Description"].ToString();
                                }
                                else
                                {
                                    omni_Model_MySQLServer.pub_str_Description = "";
                                }
                                omni_Model_MySQLServer.pub_str_Database = dr["Database"].ToString();
                                omni_Model_MySQLServer.pub_str_IP = dr["IP"].ToString();
                                // The port must fit an unsigned 32-bit integer. A negative or
                                // non-numeric port makes Convert.ToUInt32 throw, and the row is
                                // dropped.
                                omni_Model_MySQLServer.pub_uint_Port = Convert.ToUInt32(dr["Port"].ToString());
                                omni_Model_MySQLServer.pub_str_User = dr["User"].ToString();
                                // The password is kept in the stored form. The model overloads
                                // pass it through DeserializeBase64Omni when they connect.
                                omni_Model_MySQLServer.pub_str_Password = dr["Password"].ToString();

                                // Keyed by the parsed Server_ID, so calling Get_SQLServer with the
                                // same number reads the same row.
                                results.Add(omni_Model_MySQLServer.pub_int_Server_ID, omni_Model_MySQLServer);
                            }
                            catch
                            {

                            }
                        }
                    }
                }
            }
            // Entry 0 is added after the table rows. If the table already holds a Server_ID 0, Add
            // throws, the empty catch swallows it, and the table's row stays under key 0.
            try
            {
                Omni_Class_MySQLAddress MySQLAddress = Omni_Class_RegistryReadWrite.MySQLAddressRead("Dorlefen");

                Omni_Model_MySQLServer omni_Model_MySQLServer = new Omni_Model_MySQLServer();
                omni_Model_MySQLServer.pub_int_Server_ID = 0;
                omni_Model_MySQLServer.pub_str_Description = "";
                omni_Model_MySQLServer.pub_str_Database = MySQLAddress.pub_str_MySQLDatabase;
                omni_Model_MySQLServer.pub_str_IP = MySQLAddress.pub_str_MySQLServer;
                omni_Model_MySQLServer.pub_uint_Port = MySQLAddress.pub_uint_MySQLPort;
                omni_Model_MySQLServer.pub_str_User = MySQLAddress.pub_str_MySQLUser;
                // The registry password is copied as stored, in the same form the table rows use.
                omni_Model_MySQLServer.pub_str_Password = MySQLAddress.pub_str_MySQLPassword;

                results.Add(omni_Model_MySQLServer.pub_int_Server_ID, omni_Model_MySQLServer);
            }
            catch
            {

            }

            return results;
        }

        public Omni_Model_MySQLServer Get_SQLServer(int ServerID)
        {
            Omni_Model_MySQLServer omni_Model_MySQLServer = new Omni_Model_MySQLServer();
            if (ServerID == 0)
            {
                try
                {
                    // The registry read is inside the try here. A null address throws only after
                    // Server_ID and Description are set, and the returned model keeps those two
                    // values.
                    Omni_Class_MySQLAddress MySQLAddress = Omni_Class_RegistryReadWrite.MySQLAddressRead("Dorlefen");
                    
                    omni_Model_MySQLServer.pub_int_Server_ID = 0;
                    omni_Model_MySQLServer.pub_str_Description = "";
                    omni_Model_MySQLServer.pub_str_Database = MySQLAddress.pub_str_MySQLDatabase;
                    omni_Model_MySQLServer.pub_str_IP = MySQLAddress.pub_str_MySQLServer;
                    omni_Model_MySQLServer.pub_uint_Port = MySQLAddress.pub_uint_MySQLPort;
                    omni_Model_MySQLServer.pub_str_User = MySQLAddress.pub_str_MySQLUser;
                    omni_Model_MySQLServer.pub_str_Password = MySQLAddress.pub_str_MySQLPassword;
                }
                catch
                {

                }
            }
            else {
                List<MySQLParameter> Parameters = new List<MySQLParameter>();
                // The ID is bound as an int parameter, so only rows with exactly that Server_ID
                // are returned. The first matching row is used.
                Parameters.Add(new MySQLParameter() { ParameterName = "@Server_ID", ParameterValue = ServerID });
                // Uses the list overload, which wraps the list and returns an empty table when the
                // query fails, so an unreachable server gives back the default model.
                DataTable DT_Result = ExecuteReaderDataTableResultsWithParameters("Dorlefen", "SELECT `Server_ID`, `Description`, `Database`, `IP`, `Port`, `User`, `Password` FROM `o_database_server` where `Server_ID` = @Server_ID", Parameters);
                if (DT_Result != null)
                {
                    if (DT_Result.Rows.Count > 0)
                    {
                        DataRow dr = DT_Result.Rows[0];
                        // Same required-field rule as Get_SQLServers: a NULL in any field except
                        // Description leaves the default model in place.
                        if (dr["Server_ID"] != DBNull.Value & dr["Database"] != DBNull.Value & dr["IP"] != DBNull.Value & dr["Port"] != DBNull.Value & dr["User"] != DBNull.Value & dr["Password"] != DBNull.Value)
                        {
                            try
                            {
                                // The model is replaced before it is filled. A conversion failure
                                // below therefore returns this new object with only the fields set
                                // before the throw.
                                omni_Model_MySQLServer = new Omni_Model_MySQLServer();
                                omni_Model_MySQLServer.pub_int_Server_ID = Convert.ToInt32(dr["Server_ID"].ToString());
                                if (dr["Description"] != DBNull.Value)
                                {
                                    omni_Model_MySQLServer.pub_str_Description = dr["Description"].ToString();
                                }
                                else
                                {
                                    omni_Model_MySQLServer.pub_str_Description = "";
                                }
                                omni_Model_MySQLServer.pub_str_Database = dr["Database"].ToString();
                                omni_Model_MySQLServer.pub_str_IP = dr["IP"].ToString();
                                omni_Model_MySQLServer.pub_uint_Port = Convert.ToUInt32(dr["Port"].ToString());
                                omni_Model_MySQLServer.pub_str_User = dr["User"].ToString();
                                omni_Model_MySQLServer.pub_str_Password = dr["Password"].ToString();
                            }
                            catch
                            {

                            }
                        }
                    }
                }
            }


            return omni_Model_MySQLServer;
        }
    }
}
