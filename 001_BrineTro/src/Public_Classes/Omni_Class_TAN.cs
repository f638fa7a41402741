/*
 * Hands out numbers from a counter table, one counter per name. Each call reads the counter stored
 * under "ID_" plus the name, then counts it up on the server. When no counter exists yet, it
 * creates one that starts at 1. The first overload uses the "Dorlefen" connection and the o_tan
 * table; the other two use a chosen server and the tan table.
 */
using System;
using BrineTro.Models;
using System.Collections.Generic;
namespace BrineTro.Public_Classes
{
    public class Omni_Class_TAN
    {
        /// <summary>
        /// Returns the new counter value, so the first call for a new name returns 1.
        /// </summary>
        public int GetSetTan(string TableName)
        {
            int TanNumber = 0;

            // The prefix is added here, so callers pass the bare name; for example, "Order" is
            // stored as "ID_Order".
            TableName = "ID_" + TableName;

            Int32.TryParse(new Omni_Class_MySQL().ExecuteReaderFirstResultFirstColumnWithParameter("Dorlefen", "SELECT `IDValue` FROM `o_tan` WHERE (`TableName` = @TableName)", new MySQLParameter { ParameterName = "@TableName", ParameterValue = TableName }), out TanNumber);

            // A missing row or a non-numeric value leaves TryParse at 0. A stored value of 0 or
            // below also takes the insert branch.
            if (TanNumber > 0)
            {
                // The server counts up under the row lock of the UPDATE, and LAST_INSERT_ID hands
                // back the value of this statement on the same connection, so two callers at the
                // same time receive two numbers. A failure gives 0.
                TanNumber = Convert.ToInt32(new Omni_Class_MySQL().ExecuteScalar("Dorlefen", new List<MySQLParameter>() { new MySQLParameter { ParameterName = "@TableName", ParameterValue = TableName } }, @"UPDATE `o_tan` SET `IDValue` = LAST_INSERT_ID(`IDValue` + 1) WHERE (`TableName` = @TableName); SELECT LAST_INSERT_ID()"));
            }
            else
            {
                // Passed as @IDValue so that a newly created counter hands out 1.
                TanNumber = 1;

                // A row that another caller inserted meanwhile is counted up instead.
                TanNumber = Convert.ToInt32(new Omni_Class_MySQL().ExecuteScalar("Dorlefen", new List<MySQLParameter>() { new MySQLParameter { ParameterName = "@TableName", ParameterValue = TableName }, new MySQLParameter { ParameterName = "@IDValue", ParameterValue = TanNumber } }, @"INSERT INTO `o_tan` (`TableName`, `IDValue`) VALUES (@TableName, LAST_INSERT_ID(@IDValue)) ON DUPLICATE KEY UPDATE `IDValue` = LAST_INSERT_ID(`IDValue` + 1); SELECT LAST_INSERT_ID()"));
            }

            return TanNumber;
        }

        /// <summary>
        /// Resolves the server by its ID and hands over to the overload that takes a server model.
        /// </summary>
        public int GetSetTan(string TableName, int MySQLServerID)
        {
            Omni_Model_MySQLServer omni_Model_MySQLServer = new Omni_Class_MySQL().Get_SQLServer(MySQLServerID);

            return GetSetTan(TableName, omni_Model_MySQLServer);
        }

        public int GetSetTan(string TableName, Omni_Model_MySQLServer omni_Model_MySQLServer)
        {
            int TanNumber = 0;

            TableName = "ID_" + TableName;

            List<MySQLParameter> MPAList = new List<MySQLParameter>();

            MPAList.Add(new MySQLParameter { ParameterName = "@TableName", ParameterValue = TableName });

            // As in the first overload, a missing row or a value that is not a positive number
            // leads to the insert branch.
            Int32.TryParse(new Omni_Class_MySQL().ExecuteReaderFirstResultFirstColumn(omni_Model_MySQLServer, MPAList, "SELECT `IDValue` FROM `tan` WHERE (`TableName` = @TableName)"), out TanNumber);

            if (TanNumber > 0)
            {
                // Counted up on the server in one statement, as in the overload above.
                TanNumber = Convert.ToInt32(new Omni_Class_MySQL().ExecuteScalar(omni_Model_MySQLServer, MPAList, @"UPDATE `tan` SET `IDValue` = LAST_INSERT_ID(`IDValue` + 1)  WHERE (`TableName` = @TableName); SELECT LAST_INSERT_ID()"));
            }
            else
            {
                TanNumber = 1;

                MPAList.Add(new MySQLParameter { ParameterName = "@IDValue", ParameterValue = TanNumber });

                TanNumber = Convert.ToInt32(new Omni_Class_MySQL().ExecuteScalar(omni_Model_MySQLServer, MPAList, @"INSERT INTO `tan` (`TableName`, `IDValue`) VALUES (@TableName, LAST_INSERT_ID(@IDValue)) ON DUPLICATE KEY UPDATE `IDValue` = LAST_INSERT_ID(`IDValue` + 1); SELECT LAST_INSERT_ID()"));
            }

            return TanNumber;
        }
    }
}
