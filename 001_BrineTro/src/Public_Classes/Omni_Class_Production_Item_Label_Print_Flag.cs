/*
 * Writes a label print flag in one of two places: on one item-data row in a suffix-named table on
 * the "Dorlefen" connection, or on one pack row in pack_ids on entry 1 of the server dictionary.
 * Both methods bind the IDs and the flag as parameters and only concatenate identifier parts,
 * namely the checked suffix or the station number.
 */
using System.Collections.Generic;
using System.Linq;
using BrineTro.Models;

namespace BrineTro.Public_Classes
{
    public class Omni_Class_Production_Item_Label_Print_Flag
    {
        /// <summary>
        /// Same rule as the suffix check in Omni_Class_GetOrderItemRelation: null, or letters,
        /// digits and underscores only.
        /// </summary>
        private static bool IsValidTableSuffix(string str_Suffix)
        {
            return str_Suffix == null || str_Suffix.All(c => char.IsLetterOrDigit(c) || c == '_');
        }

        /// <summary>
        /// Label PrintFlag für Items setzen 
        /// </summary>
        public void SetLabelPrintFlag(int int_Item_Data_ID, bool bool_LabelPrint,string str_Suffix)
        {
            // A rejected suffix returns without writing and without any signal to the caller.
            if (!IsValidTableSuffix(str_Suffix))
            {
                return;
            }
            List<MySQLParameter> List_Parameters = new List<MySQLParameter>();
            List_Parameters.Add(new MySQLParameter { ParameterName = "@ItemDataID", ParameterValue = int_Item_Data_ID });
            List_Parameters.Add(new MySQLParameter { ParameterName = "@LabelPrint", ParameterValue = bool_LabelPrint });
            // Only an active, undeleted row with the given ItemDataID is updated. A null suffix
            // targets o_production_item_data itself.
            new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", List_Parameters, "UPDATE `o_production_item_data"+ str_Suffix + "` SET `LabelPrint` =  @LabelPrint WHERE (`ItemDataID` = @ItemDataID) AND (`Active` = 1) AND (`Delete` = 0) ");
        }

        /// <summary>
        /// Label PrintFlag für ein Pack der Linie 66 setzen: int_Item_Data_ID ist die Pack_ID in
        /// `pack_ids` (Server 1), gesetzt wird `Station_<StationID>_Print`
        /// </summary>
        public void SetLabelPrintFlag_VellaFen_66(int int_Item_Data_ID, bool bool_LabelPrint,int StationID)
        {
            // The server dictionary comes from one Omni_Class_MySQL instance and the update runs
            // through another. Nothing is written if key 1 is absent.
            Dictionary<int, Omni_Model_MySQLServer> dict_Servers = new Omni_Class_MySQL().Get_SQLServers();
            if (dict_Servers.ContainsKey(1))
            {
                List<MySQLParameter> List_Parameters = new List<MySQLParameter>();
                List_Parameters.Add(new MySQLParameter { ParameterName = "@PackID", ParameterValue = int_Item_Data_ID });
                List_Parameters.Add(new MySQLParameter { ParameterName = "@LabelPrint", ParameterValue = bool_LabelPrint });
                // StationID is an int, so the column name is built from its digits; for example, 3
                // gives `Station_3_Print`. The row must have Delete = 0, and Active is not checked
                // here.
                new Omni_Class_MySQL().ExecuteNonQuery(dict_Servers[1], List_Parameters, "UPDATE `pack_ids` SET `Station_" + StationID.ToString() + "_Print` = @LabelPrint WHERE (`Pack_ID` = @PackID) AND (`Delete` = 0)");
            }
        }
    }
}
