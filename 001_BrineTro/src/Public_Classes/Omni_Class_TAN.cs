using System;
using BrineTro.Models;
using System.Collections.Generic;
namespace BrineTro.Public_Classes
{
    public class Omni_Class_TAN
    {
        /// <summary>
        /// Hands out the next sequence number for TableName, which is stored under the key "ID_" +
        /// TableName in o_tan. The first call for a key inserts the row with the value 1.
        /// </summary>
        public int GetSetTan(string TableName)
        {
            int TanNumber = 0;

            TableName = "ID_" + TableName;

            // A missing row or a value that cannot be parsed leaves TanNumber at 0, which takes
            // the insert branch.
            Int32.TryParse(new Omni_Class_MySQL().ExecuteReaderFirstResultFirstColumnWithParameter("Dorlefen", "SELECT `IDValue` FROM `o_tan` WHERE (`TableName` = @TableName)", new MySQLParameter { ParameterName = "@TableName", ParameterValue = TableName }), out TanNumber);

            if (TanNumber > 0)
            {
                // The read and the update are separate statements with no lock, so two callers at
                // the same time can both receive the same number.
                TanNumber = TanNumber + 1;

                new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", new List<MySQLParameter>() { new MySQLParameter { ParameterName = "@TableName", ParameterValue = TableName }, new MySQLParameter { ParameterName = "@IDValue", ParameterValue = TanNumber } }, @"UPDATE `o_tan` SET `IDValue` = @IDValue WHERE (`TableName` = @TableName)");
            }
            else
            {
                TanNumber = 1;

                new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", new List<MySQLParameter>() { new MySQLParameter { ParameterName = "@TableName", ParameterValue = TableName }, new MySQLParameter { ParameterName = "@IDValue", ParameterValue = TanNumber } }, @"INSERT INTO `o_tan` (`TableName`, `IDValue`) VALUES (@TableName, @IDValue)");
            }

            return TanNumber;
        }

        public int GetSetTan(string TableName, int MySQLServerID)
        {
            Omni_Model_MySQLServer omni_Model_MySQLServer = new Omni_Class_MySQL().Get_SQLServer(MySQLServerID);

            return GetSetTan(TableName, omni_Model_MySQLServer);
        }

        /// <summary>
        /// Works like the overload above, but uses the `tan` table on the given server instead of
        /// o_tan.
        /// </summary>
        public int GetSetTan(string TableName, Omni_Model_MySQLServer omni_Model_MySQLServer)
        {
            int TanNumber = 0;

            TableName = "ID_" + TableName;

            List<MySQLParameter> MPAList = new List<MySQLParameter>();

            MPAList.Add(new MySQLParameter { ParameterName = "@TableName", ParameterValue = TableName });

            Int32.TryParse(new Omni_Class_MySQL().ExecuteReaderFirstResultFirstColumn(omni_Model_MySQLServer, MPAList, "SELECT `IDValue` FROM `tan` WHERE (`TableName` = @TableName)"), out TanNumber);

            if (TanNumber > 0)
            {
                TanNumber = TanNumber + 1;

                // @TableName is already in the list, so the list now carries both parameters for
                // the UPDATE.
                MPAList.Add(new MySQLParameter { ParameterName = "@IDValue", ParameterValue = TanNumber });

                new Omni_Class_MySQL().ExecuteNonQuery(omni_Model_MySQLServer, MPAList, @"UPDATE `tan` SET `IDValue` = @IDValue  WHERE (`TableName` = @TableName)");
            }
            else
            {
                TanNumber = 1;

                MPAList.Add(new MySQLParameter { ParameterName = "@IDValue", ParameterValue = TanNumber });

                new Omni_Class_MySQL().ExecuteNonQuery(omni_Model_MySQLServer, MPAList, @"INSERT INTO `tan` (`TableName`, `IDValue`) VALUES (@TableName, @IDValue)");
            }

            return TanNumber;
        }
    }
}
