/*
 * Reads and writes property/value rows in a MySQL configuration table. It uses either the
 * `o_config` table reached through the "dorlefen" connection name or the `config` table on a
 * server looked up by ID. The getters return the stored value. When that value comes back empty, a
 * count of non-empty stored values decides whether a supplied default is written through the
 * matching setter and returned. The setters count the rows for the property, insert when there are
 * none and update when there is exactly one, and report true only when the write call returns 1.
 * Exceptions inside each try block are swallowed, so callers see "" or false instead.
 */
using BrineTro.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrineTro.Public_Classes
{
    public class Omni_Class_Config
    {
        /// <summary>
        /// Returns "" when the property is absent, empty or unreadable, unless the default path
        /// below stores DefaultValue. Example: property "Port" missing, DefaultValue "3306": the
        /// read gives "", the count gives "0", SetConfigValue inserts the row, and "3306" is
        /// returned.
        /// </summary>
        public string GetConfigValue(string property, string DefaultValue = "")
        {
            string output = "";
            string StoredCount = "";

            // A failed read looks exactly like a missing property. The stored values that are not
            // empty are counted, and only "0" takes the default path, so a read that failed does
            // not overwrite a stored value (nor does a failed count).
            try
            {
                List<MySQLParameter> Params = new List<MySQLParameter>();

                Params.Add(new MySQLParameter { ParameterName = "@Property", ParameterValue = property });

                output = new Omni_Class_MySQL().ExecuteReader("dorlefen", Params, "SELECT `value` FROM `o_config` WHERE `Property` = @Property");

                if (output == "")
                {
                    // The count runs only after an empty read. StoredCount therefore stays ""
                    // whenever a value was found or an exception was thrown, and that keeps the
                    // default branch closed. A row that exists with a NULL or empty value counts
                    // as 0 here.
                    StoredCount = Convert.ToString(new Omni_Class_MySQL().ExecuteScalar("dorlefen", Params, "SELECT count(`ID`) FROM `o_config` WHERE (`Property` = @Property) AND (IFNULL(`Value`, '') <> '')"));
                }
            }
            catch
            {

            }

            // A whitespace-only default counts as no default. If the write fails, output stays "",
            // so the caller never sees a default that was not stored. Example: the row exists with
            // NULL value, count "0", and the setter finds 1 row and UPDATEs it.
            if ((output == "") && (DefaultValue.Trim() != "") && (StoredCount == "0"))
            {
                if (SetConfigValue(property, DefaultValue) == true)
                {
                    output = DefaultValue;
                }
            }

            return output;
        }

        /// <summary>
        /// Server-specific form. The server model comes from Get_SQLServer, and the default is
        /// written back through the setter with the same MySQLServerID, so reading and writing
        /// target the same server.
        /// </summary>
        public string GetConfigValue(string property, int MySQLServerID, string DefaultValue = "")
        {
            string output = "";
            string StoredCount = "";

            // As above, only a count of "0" stored values takes the default path.
            try
            {
                Omni_Model_MySQLServer MySqlServerModel = new Omni_Class_MySQL().Get_SQLServer(MySQLServerID);

                List<MySQLParameter> Params = new List<MySQLParameter>();

                Params.Add(new MySQLParameter { ParameterName = "@Property", ParameterValue = property });

                output = new Omni_Class_MySQL().ExecuteReaderFirstResultFirstColumn(MySqlServerModel, Params, "SELECT`value`FROM`config`WHERE`Property` = @Property");

                if (output == "")
                {
                    StoredCount = Convert.ToString(new Omni_Class_MySQL().ExecuteScalar(MySqlServerModel, Params, "SELECT count(`ID`) FROM `config` WHERE (`Property` = @Property) AND (IFNULL(`Value`, '') <> '')"));
                }
            }
            catch
            {

            }

            // Uses & rather than &&, so all three operands are evaluated; the outcome matches the
            // first overload.
            if ((output == "") & (DefaultValue.Trim() != "") & (StoredCount == "0"))
            {
                if (SetConfigValue(property, DefaultValue, MySQLServerID) == true)
                {
                    output = DefaultValue;
                }
            }

            return output;
        }

        /// <summary>
        /// Branches on the number of existing rows for the property. 0 rows means INSERT, exactly 1
        /// means UPDATE, and 2 or more means no write and false. The method returns true only when
        /// the chosen statement reports exactly 1.
        /// </summary>
        public bool SetConfigValue(string property, string value)
        {
            bool output = false;

            try
            {
                List<MySQLParameter> Params = new List<MySQLParameter>();

                Params.Add(new MySQLParameter { ParameterName = "@Property", ParameterValue = property });
                Params.Add(new MySQLParameter { ParameterName = "@Value", ParameterValue = value });

                object result = new Omni_Class_MySQL().ExecuteScalar("dorlefen", Params, "SELECT count(`ID`) from`o_config`WHERE`Property` =@Property");

                int count = 0;


                // If the scalar text does not parse, count stays 0 and the INSERT path is taken. A
                // null result makes ToString throw, and the catch then returns false.
                int.TryParse(result.ToString(), out count);

                if (count == 0)
                {
                    if (new Omni_Class_MySQL().ExecuteNonQuery("dorlefen", Params, "INSERT INTO `o_config` (`Property`, `Value`) VALUES (@Property, @Value)") == 1)
                    {
                        output = true;
                    }
                }

                if (count == 1)
                {
                    if (new Omni_Class_MySQL().ExecuteNonQuery("dorlefen", Params, "UPDATE `o_config` SET `Value` = @Value WHERE `Property` = @Property") == 1)
                    {
                        output = true;
                    }
                }


            }
            catch
            {

            }

            return output;
        }

        /// <summary>
        /// Same count, insert and update rules as the overload above, applied to the `config` table
        /// on the server resolved from MySQLServerID.
        /// </summary>
        public bool SetConfigValue(string property, string value, int MySQLServerID)
        {
            bool output = false;

            try
            {
                Omni_Model_MySQLServer MySqlServerModel = new Omni_Class_MySQL().Get_SQLServer(MySQLServerID);

                List<MySQLParameter> Params = new List<MySQLParameter>();

                Params.Add(new MySQLParameter { ParameterName = "@Property", ParameterValue = property });
                Params.Add(new MySQLParameter { ParameterName = "@Value", ParameterValue = value });

                // Counts all rows for the property, including ones with empty values, unlike the
                // count in the getter.
                object result = new Omni_Class_MySQL().ExecuteScalar(MySqlServerModel, Params, "SELECT count(`ID`) from`config`WHERE`Property` =@Property");

                int count = 0;


                int.TryParse(result.ToString(), out count);

                if (count == 0)
                {
                    if (new Omni_Class_MySQL().ExecuteNonQuery(MySqlServerModel, Params, "INSERT INTO `config` (`Property`, `Value`) VALUES (@Property, @Value)") == 1)
                    {
                        output = true;
                    }
                }

                if (count == 1)
                {
                    if (new Omni_Class_MySQL().ExecuteNonQuery(MySqlServerModel, Params, "UPDATE `config` SET `Value` = @Value WHERE `Property` = @Property") == 1)
                    {
                        output = true;
                    }
                }


            }
            catch
            {

            }

            return output;
        }
    }
}
