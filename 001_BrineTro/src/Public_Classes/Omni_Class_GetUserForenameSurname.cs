/*
 * Looks up one user's forename and surname by numeric user ID with a parameterized query on the
 * "Dorlefen" connection. It returns them in a small dictionary, with the forename under key 0 and
 * the surname under key 1.
 */
using BrineTro.Models;
using System.Collections.Generic;
namespace BrineTro.Public_Classes
{
    public class Omni_Class_GetUserForenameSurname
    {
        public Dictionary<int, string> GetUserForenameSurname(int UserID)
        {
            Dictionary<int, string> dict_Return = new Dictionary<int, string>();

            using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
            {
                BrineTro.Models.MySQLParameterArray MPA_Parameters = new BrineTro.Models.MySQLParameterArray();

                MPA_Parameters.Add(new Models.MySQLParameter { ParameterName = "@UserID", ParameterValue = UserID });

                Dictionary<string, string> dict_Result = omni_Class_MySQL.ExecuteReaderFirstResultAllColumnsWithParameters("Dorlefen", "select UserForename, UserSurname FROM `o_user` WHERE `UserID` = @UserID", MPA_Parameters);

                // An unknown ID gives an empty dictionary, so callers must check Count before
                // reading key 0 or 1. A column missing from the result row still gives an empty
                // string at its key.
                if (dict_Result.Count > 0)
                {
                    string strForename = dict_Result.ContainsKey("UserForename") ? dict_Result["UserForename"] : "";
                    string strSurname = dict_Result.ContainsKey("UserSurname") ? dict_Result["UserSurname"] : "";

                    dict_Return.Add(0, strForename);
                    dict_Return.Add(1, strSurname);
                }
            }

            return dict_Return;
        }
    }
}
