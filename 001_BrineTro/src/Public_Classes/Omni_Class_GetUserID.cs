/*
 * Resolves a user name to its numeric user ID with one parameterized query on the "Dorlefen"
 * connection, and returns 0 when it finds no user or anything fails.
 */
using System;
using BrineTro.Models;

namespace BrineTro.Public_Classes
{
    public class Omni_Class_GetUserID
    {
        public int GetUserID(string UserName)
        {
            int UserID = 0;

            try
            {
                using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
                {
                    string strUserID = omni_Class_MySQL.ExecuteReaderFirstResultFirstColumnWithParameter("Dorlefen", "select UserID from `o_user` where UserName = @UserName", new BrineTro.Models.MySQLParameter { ParameterName = "@UserName", ParameterValue = UserName });

                    // A blank result leaves 0. Text that is not a whole number makes Convert
                    // throw, and the empty catch also leaves 0.
                    if (strUserID.Trim() != "")
                    {
                        UserID = Convert.ToInt32(strUserID.Trim());
                    }
                }
            }
            catch
            {
            }

            return UserID;
        }
    }
}
