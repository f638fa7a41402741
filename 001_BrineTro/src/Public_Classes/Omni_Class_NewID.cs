using System;
using System.Collections.Generic;
using System.Linq;
using BrineTro.Models;

namespace BrineTro.Public_Classes
{
  /// <summary>
  /// Class to get a new ID for a Table
  /// </summary>
  public class Omni_Class_NewID
  {
    /// <summary>
    /// Method to get the new ID for a table from the dorlefen database o_tan
    /// </summary>
    /// <param name="TableName">name of the Table where to get the new ID</param>
    /// <returns>new ID or 0 if an error occurs</returns>
    public int GetNewID(string TableName)
    {
      // 0 is the failure value, so callers must treat 0 as no ID.
      int NewID = 0;

      // Any exception, including a failed read or conversion, ends in the catch and returns 0.
      try
      {
        // --- set Table name in correct form
        TableName = "ID_" + TableName;

        // --- check if Table with ID exists
        string str_IDValue = new Omni_Class_MySQL().ExecuteReaderFirstResultFirstColumnWithParameter(
                             "dorlefen",
                             "SELECT `IDValue` FROM `o_tan` WHERE `TableName` = @TableName",
                             new MySQLParameter
                             {
                               ParameterName = "@TableName",
                               ParameterValue = TableName
                             }
                             );

        // An empty result means no counter row exists yet, so the first ID is 1. For example,
        // "Orders" is looked up as "ID_Orders".
        if (str_IDValue.Trim() == "")
        {
          // --- first entry for Table
          // --- use 1
          List<MySQLParameter> parameterList = new List<MySQLParameter>();
          parameterList.Add(new MySQLParameter { ParameterName = "@TableName", ParameterValue = TableName });
          parameterList.Add(new MySQLParameter { ParameterName = "@IDValue", ParameterValue = 1 });

          // --- insert in dorlefen database 'o_tan' in column 'IDValue' value '1' for row where 'TableName' is '@TableName'
          if (new Omni_Class_MySQL().ExecuteNonQuery("dorlefen", parameterList, "INSERT INTO `o_tan` (TableName, IDValue) VALUES (@TableName, @IDValue)") == 1)
          {
            // The ID stays 0 when the insert did not affect exactly one row.
            NewID = 1;
          }
        }
        else
        {
          // --- + 1 of current value
          List<MySQLParameter> parameterList = new List<MySQLParameter>();
          parameterList.Add(new MySQLParameter { ParameterName = "@TableName", ParameterValue = TableName });

          // --- update in dorlefen database 'o_tan' column 'IDValue' to current value + 1 for row where 'TableName' is '@TableName'
          // --- in one statement on the server; LAST_INSERT_ID gives this value back on the same connection, so two clients get two IDs
          NewID = Convert.ToInt32(new Omni_Class_MySQL().ExecuteScalar("dorlefen", parameterList, "UPDATE `o_tan` SET `IDValue` = LAST_INSERT_ID(`IDValue` + 1) WHERE `TableName` = @TableName; SELECT LAST_INSERT_ID()"));
        }

      }
      catch
      {
        NewID = 0;
      }

      return NewID;
    }
  }
}
