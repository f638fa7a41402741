/*
 * Looks up a station's Description by station ID on the MySQL server stored under key 1 in the
 * server list. It returns an empty string when that server is not in the list, when no row
 * matches, or when anything fails.
 */
using BrineTro.Models;
using BrineTro.Public_Static_Classes;
using System.Collections.Generic;

namespace BrineTro.Public_Classes
{
    public class Omni_Class_Station
    {
        public string GetStationName(int StationID)
        {
            string str_Return = "";

            try
            {
                Dictionary<int, Omni_Model_MySQLServer> dict_Servers = new Omni_Class_MySQL().Get_SQLServers();

                // Server key 1 is fixed here, so no other configured server is ever asked.
                if (dict_Servers.ContainsKey(1))
                {
                    List<MySQLParameter> MPAList = new List<MySQLParameter>();

                    MPAList.Add(new MySQLParameter() { ParameterName = "@StationID", ParameterValue = StationID });

                    str_Return = Omni_Class_Convert.ToString(new Omni_Class_MySQL().ExecuteReaderFirstResultFirstColumn(dict_Servers[1], MPAList, "Select `Description` FROM `Station` WHERE `StationID` = @StationID"));
                }
            }
            catch
            {
            }

            return str_Return;
        }

    }
}
