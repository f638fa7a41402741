using System;
using System.Collections.Generic;
using BrineTro.Models;

namespace BrineTro.Public_Classes
{
    /// <summary>
    /// Maps a voltage to the capacity of the nearest voltage row in the table. It does not
    /// interpolate between rows.
    /// </summary>
    public class Omni_Class_SoC
    {
        /// <summary>
        /// Example with rows 4.2, 4.0 and 3.8: a voltage of 3.95 gives Up 4.0 (difference 0.05) and
        /// Min 3.8 (difference 0.15), so the result is the capacity at 4.0.
        /// </summary>
        public double GetStateOfCharge(int ItemID, double Voltage)
        {
            double dbl_Return = 0;

            BrineTro.Models.MySQLParameterArray MPA_Paramters = new MySQLParameterArray();

            MPA_Paramters.Add(new Models.MySQLParameter() { ParameterName = "@ItemID", ParameterValue = ItemID });

            Dictionary<int, Dictionary<string, string>> dict_Reader = new Omni_Class_MySQL().ExecuteReaderAllResultAllColumnsWithParameters("Dorlefen", "Select * from `o_production_item_soc` where ItemID = @ItemID order by `Voltage` DESC", "ID", MPA_Paramters);

            double Sub_Up = double.MaxValue;
            double Sub_Min = double.MaxValue;

            double Cap_Up = 0;
            double Cap_Min = 0;

            foreach (Dictionary<string, string> dict_Soc in dict_Reader.Values)
            {
                if (dict_Soc["Voltage"] != "")
                {
                    double dbl_DB_Voltage = Convert.ToDouble(dict_Soc["Voltage"]);

                    double dbl_Subtraction = Voltage - dbl_DB_Voltage;

                    // Rows are scanned in descending voltage order, so the first row strictly
                    // below the input is the lower neighbour and the scan stops there. Every row
                    // before it overwrites Up, so Up ends as the closest row at or above the
                    // input.
                    if (dbl_Subtraction > 0)
                    {
                        Sub_Min = dbl_Subtraction;
                        Cap_Min = Convert.ToDouble(dict_Soc["Capacity"]);

                        break;
                    }
                    else
                    {
                        Sub_Up = dbl_DB_Voltage - Voltage;
                        Cap_Up = Convert.ToDouble(dict_Soc["Capacity"]);
                    }
                }
            }

            // On a tie the upper row wins. If the input is below every row, Sub_Min stays MaxValue
            // and the lowest row's capacity is returned. If it is above every row, Sub_Up stays
            // MaxValue and the highest row's capacity is returned. With no rows the result is 0.
            if (Sub_Min >= Sub_Up)
            {
                dbl_Return = Cap_Up;
            }
            else
            {
                dbl_Return = Cap_Min;
            }

            return dbl_Return;
        }
    }
}
