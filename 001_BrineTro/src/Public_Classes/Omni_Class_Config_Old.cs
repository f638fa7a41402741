/*
 * Older get/set pair for the `o_config` table through the "dorlefen" connection. The getter
 * returns the stored value or "", with no default handling. The setter inserts when no row exists
 * for the property and otherwise updates, so it also writes when several rows share the property.
 * Exceptions are swallowed, giving "" or false.
 */
using BrineTro.Models;
using System.Collections.Generic;
using System.Linq;

namespace BrineTro.Public_Classes
{
    public class Omni_Class_Config_Old
    {
        /// <summary>
        /// Returns "" both when the property is missing and when the read throws; the caller cannot
        /// tell the two apart.
        /// </summary>
        public string GetConfigValue(string property)
        {
            string output = "";

            try
            {
                List<MySQLParameter> Params = new List<MySQLParameter>();

                Params.Add(new MySQLParameter { ParameterName = "@Property", ParameterValue = property });

                output = new Omni_Class_MySQL().ExecuteReader("dorlefen", Params, "SELECT `value` FROM `o_config` WHERE `Property` = @Property");
                
            }
            catch
            {

            }

            return output;
        }

        /// <summary>
        /// Returns true only when the INSERT or UPDATE call reports exactly 1.
        /// </summary>
        public bool SetConfigValue(string property, string value)
        {
            bool output = false;

            try
            {
                List<MySQLParameter> Params = new List<MySQLParameter>();

                Params.Add(new MySQLParameter { ParameterName = "@Property", ParameterValue = property });
                Params.Add(new MySQLParameter { ParameterName = "@Value", ParameterValue = value });

                object result = new Omni_Class_MySQL().ExecuteScalar("dorlefen", Params, "SELECT count(`ID`) from`o_config`WHERE`Property` = @Property");

                int count = 0;


                // An unparsable count leaves 0 and leads to an INSERT. A null scalar makes
                // ToString throw, which returns false.
                int.TryParse(result.ToString(), out count);

                if (count == 0)
                {
                    if (new Omni_Class_MySQL().ExecuteNonQuery("dorlefen", Params, "INSERT INTO `o_config` (`Property`, `Value`) VALUES (@Property, @Value)") == 1)
                    {
                        output = true;
                    }
                }
                else
                {
                    // Taken for any count other than 0. With 2 matching rows the UPDATE targets
                    // both, and success still requires the call to return exactly 1.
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
    }
}
