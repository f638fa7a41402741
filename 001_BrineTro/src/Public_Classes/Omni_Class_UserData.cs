/*
 * Reads and writes rows of the o_user and o_user_online tables through Omni_Class_MySQL, turning
 * them into UserData and UserOnlineData objects and back. The readers first give every field they
 * read a default, then overwrite it only where the column is not DBNull, so a missing user or a
 * NULL column yields the default rather than an exception. The writers build named parameter lists
 * and judge success from the affected-row count. An o_user_online row is identified by the triple
 * UserID, UserName and DeviceName, so the insert, update and delete methods must get the same
 * three values to reach the same row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using BrineTro.Models;
using BrineTro.Public_Static_Classes;

namespace BrineTro.Public_Classes
{
  /// <summary>
  /// class with functions for user data and user online data
  /// </summary>
  public class Omni_Class_UserData
  {
    /// <summary>
    /// Methode to get the userName
    /// </summary>
    /// <param name="UserID">UserID</param>
    /// <returns>UserName</returns>
    public string GetUserName(int UserID)
    {
      string returnValue = "";
      using (Omni_Class_MySQL omniMySQL = new Omni_Class_MySQL())
      {
        List<MySQLParameter> parameterList = new List<MySQLParameter>();
        parameterList.Add(new MySQLParameter { ParameterName = "@UserID", ParameterValue = UserID });
        // The name is joined on the server with CONCAT and one space, so forename X and surname Y
        // come back as "X Y".
        returnValue = omniMySQL.ExecuteReader("Dorlefen", parameterList, "select CONCAT(`UserForename`,' ',  `UserSurname`) AS Name from `o_user` where UserID = @UserID");
      }
      return returnValue;
    }

    /// <summary>
    /// Methode to get user data from Server
    /// </summary>
    /// <param name="UserID">UserID</param>
    /// <returns>UserData</returns>
    public UserData GetUserData(int UserID)
    {
      // Defaults are set before the query so a caller always gets a filled object: both display
      // flags default to true, and the image defaults to an empty array rather than null.
      UserData userData = new UserData();
      userData.pub_str_Name = "";
      userData.pub_str_Forename = "";
      userData.pub_str_Surname = "";
      userData.pub_int_UserRightsID = 0;
      userData.pub_bytes_UserImage = new byte[] { };
      userData.pub_str_RightName = "";
      userData.pub_bool_DisplayTopMost = true;
      userData.pub_bool_DisplayStartFullScreen = true;

      using (Omni_Class_MySQL omniMySQL = new Omni_Class_MySQL())
      {
        MySQLParameterArray parameterArray = new MySQLParameterArray();
        parameterArray.Add(new MySQLParameter { ParameterName = "@UserID", ParameterValue = UserID });

        // RightName comes from a correlated subquery on o_user_rights, so a user whose
        // UserRightsID has no matching rights row still returns a row here, with RightName as
        // DBNull.
        DataTable dataTableUserData = omniMySQL.ExecuteReaderDataTableResultsWithParameters(
            "Dorlefen",
            "select UserName, UserForename, UserSurname, UserRightsID, DisplayTopMost, DisplayStartFullScreen, UserImage, (SELECT RightsName FROM `o_user_rights` where `o_user`.UserRightsID = `o_user_rights`.RightsID) AS RightName from `o_user` where UserID = @UserID",
            parameterArray
            );
        if (dataTableUserData != null && dataTableUserData.Rows.Count > 0)
        {
          // Only the first row is read, and pub_int_ID is assigned only here, so when no user
          // matches, this method never sets it.
          DataRow dataRowUserData = dataTableUserData.Rows[0];
          userData.pub_int_ID = UserID;
          if (dataRowUserData["UserName"] != DBNull.Value)
          {
            userData.pub_str_Name = dataRowUserData["UserName"].ToString();
          }
          if (dataRowUserData["UserForename"] != DBNull.Value)
          {
            userData.pub_str_Forename = dataRowUserData["UserForename"].ToString();
          }
          if (dataRowUserData["UserSurname"] != DBNull.Value)
          {
            userData.pub_str_Surname = dataRowUserData["UserSurname"].ToString();
          }
          if (dataRowUserData["UserRightsID"] != DBNull.Value)
          {
            userData.pub_int_UserRightsID = Convert.ToInt32(dataRowUserData["UserRightsID"].ToString());
          }
          if (dataRowUserData["UserImage"] != DBNull.Value)
          {
            // The cast needs the column to arrive as a byte array; any other type throws, and this
            // method does not catch it.
            userData.pub_bytes_UserImage = (byte[])dataRowUserData["UserImage"];
          }
          if (dataRowUserData["RightName"] != DBNull.Value)
          {
            userData.pub_str_RightName = dataRowUserData["RightName"].ToString();
          }
          if (dataRowUserData["DisplayTopMost"] != DBNull.Value)
          {
            // A flag is true only when its text is exactly "1"; "0" or any other text gives false,
            // while NULL keeps the true default.
            userData.pub_bool_DisplayTopMost = dataRowUserData["DisplayTopMost"].ToString() == "1";
          }
          if (dataRowUserData["DisplayStartFullScreen"] != DBNull.Value)
          {
            userData.pub_bool_DisplayStartFullScreen = dataRowUserData["DisplayStartFullScreen"].ToString() == "1";
          }
        }
      }

      return userData;
    }

    /// <summary>
    /// Methode to get Data from all online User
    /// </summary>
    /// <returns>Dictionary with UserOnlineData and UserOnlineID</returns>
    public Dictionary<int, UserOnlineData> GetUsersOnlineData()
    {
      // Keyed by the ID column of o_user_online, not by UserID, so one user signed on from two
      // devices appears twice.
      Dictionary<int, UserOnlineData> dictionary = new Dictionary<int, UserOnlineData>();

      using (Omni_Class_MySQL omniMySQL = new Omni_Class_MySQL())
      {
        // The parameter array stays empty because the query selects every online row without a
        // filter.
        MySQLParameterArray parameterArray = new MySQLParameterArray();

        DataTable dataTableOnlineUserList = omniMySQL.ExecuteReaderDataTableResultsWithParameters(
            "Dorlefen",
            "SELECT  `ID`, `UserID`,  `UserName`,  `UserNameDisplay`, `DeviceName`,  `DeviceNameDisplay`, `UserPosition`, `UserImage` FROM `o_user_online` ORDER BY `UserNameDisplay`",
            parameterArray
            );
        if (dataTableOnlineUserList != null && dataTableOnlineUserList.Rows.Count > 0)
        {
          foreach (DataRow dataRowUserOnlineData in dataTableOnlineUserList.Rows)
          {
            UserOnlineData userData = new UserOnlineData();
            // Each row starts from these defaults; the message button starts visible and
            // pub_bool_Active starts false, and neither is read from the table.
            userData.pub_int_ID = 0;
            userData.pub_int_UserID = 0;
            userData.pub_str_UserName = "";
            userData.pub_str_DeviceName = "";
            userData.pub_str_Position = "";
            userData.pub_bytes_UserImage = new byte[] { };
            userData.pub_str_DisplayUserName = "";
            userData.pub_bool_MessageButton_Visible = true;
            userData.pub_bool_Active = false;

            if (dataRowUserOnlineData["ID"] != DBNull.Value)
            {
              userData.pub_int_ID = Convert.ToInt32(dataRowUserOnlineData["ID"].ToString());
            }
            if (dataRowUserOnlineData["UserID"] != DBNull.Value)
            {
              userData.pub_int_UserID = Convert.ToInt32(dataRowUserOnlineData["UserID"].ToString());
            }
            if (dataRowUserOnlineData["UserName"] != DBNull.Value)
            {
              userData.pub_str_UserName = dataRowUserOnlineData["UserName"].ToString();
            }
            if (dataRowUserOnlineData["UserNameDisplay"] != DBNull.Value)
            {
              userData.pub_str_DisplayUserName = dataRowUserOnlineData["UserNameDisplay"].ToString();
            }
            if (dataRowUserOnlineData["DeviceName"] != DBNull.Value)
            {
              userData.pub_str_DeviceName = dataRowUserOnlineData["DeviceName"].ToString();
            }
            if (dataRowUserOnlineData["DeviceNameDisplay"] != DBNull.Value)
            {
              userData.pub_str_DisplayDeviceName = dataRowUserOnlineData["DeviceNameDisplay"].ToString();
            }
            if (dataRowUserOnlineData["UserPosition"] != DBNull.Value)
            {
              userData.pub_str_Position = dataRowUserOnlineData["UserPosition"].ToString();
            }
            if (dataRowUserOnlineData["UserImage"] != DBNull.Value)
            {
              userData.pub_bytes_UserImage = (byte[])dataRowUserOnlineData["UserImage"];
            }

            // A row with a NULL ID maps to key 0; when two rows share a key, the first in
            // UserNameDisplay order is kept and later ones are dropped.
            if (!dictionary.ContainsKey(userData.pub_int_ID))
            {
              dictionary.Add(userData.pub_int_ID, userData);
            }
          }
        }
      }

      return dictionary;
    }

    /// <summary>
    /// Methode to set user data to server
    /// </summary>
    /// <param name="int_UserID">UserID </param>
    /// <param name="str_Column">Column to change</param>
    /// <param name="Value">Value</param>
    /// <returns></returns>
    public bool SetUserData(int int_UserID, string str_Column, object Value)
    {
      bool returnValue = false;
      // The column name is pasted into the SQL text, so it is checked first; a name that fails the
      // check returns false without touching the database.
      if (IsValidColumnName(str_Column))
      {
        List<MySQLParameter> parameterList = new List<MySQLParameter>();
        parameterList.Add(new MySQLParameter { ParameterName = "@UserID", ParameterValue = int_UserID });
        // The value parameter is named after the column, so for column UserImage the statement
        // becomes UPDATE `o_user` SET UserImage = @UserImage WHERE `UserID` = @UserID.
        parameterList.Add(new MySQLParameter { ParameterName = "@" + str_Column, ParameterValue = Value });

        // Success needs exactly one affected row; zero rows (an unknown UserID) or more than one
        // give false.
        if (new Omni_Class_MySQL().ExecuteNonQuery("dorlefen", parameterList, "UPDATE `o_user` SET " + str_Column + " = @" + str_Column + " WHERE `UserID` = @UserID") == 1)
        {
          returnValue = true;
        }
      }
      return returnValue;
    }

    /// <summary>
    /// Methode to update User Online dat into server
    /// </summary>
    /// <param name="userOnlineData">UserOnlineData with the Identification of the User</param>
    /// <param name="str_Parameter">Parameter to change</param>
    /// <param name="Value">new Value</param>
    /// <returns>True if OK or False an Error raised </returns>
    public bool UpdateUserOnlineData(UserOnlineData userOnlineData, string str_Parameter, object Value)
    {
      bool returnValue = false;
      // The three identifying columns are refused because their parameter names would collide with
      // the ones used in the WHERE clause; any other name must still pass the character check.
      if (str_Parameter != "UserID" &
        str_Parameter != "UserName" &
        str_Parameter != "DeviceName" &
        IsValidColumnName(str_Parameter))
      {
        List<MySQLParameter> parameterList = new List<MySQLParameter>();
        parameterList.Add(new MySQLParameter { ParameterName = "@UserID", ParameterValue = userOnlineData.pub_int_UserID });
        parameterList.Add(new MySQLParameter { ParameterName = "@UserName", ParameterValue = userOnlineData.pub_str_UserName });
        parameterList.Add(new MySQLParameter { ParameterName = "@DeviceName", ParameterValue = userOnlineData.pub_str_DeviceName });
        parameterList.Add(new MySQLParameter { ParameterName = "@" + str_Parameter, ParameterValue = Value });

        // Any positive count counts as success, so if several rows share the triple, all of them
        // are updated.
        if (new Omni_Class_MySQL().ExecuteNonQuery("dorlefen", parameterList, "UPDATE `o_user_online` SET " + str_Parameter + " = @" + str_Parameter + " WHERE (`UserID` = @UserID) and (`UserName` = @UserName) and (`DeviceName` = @DeviceName)") > 0)
        {
          returnValue = true;
        }
      }
      return returnValue;
    }

    /// <summary>
    /// Methode to insert UserOnlineData 
    /// </summary>
    /// <param name="userOnlineData">UserOnlineData with the Userdata</param>
    /// <returns>True if OK or False if an Error raised</returns>
    public bool InsertUserOnlineData(UserOnlineData userOnlineData)
    {
      bool returnValue = false;
      List<MySQLParameter> parameterList = new List<MySQLParameter>();
      parameterList.Add(new MySQLParameter { ParameterName = "@UserID", ParameterValue = userOnlineData.pub_int_UserID });
      parameterList.Add(new MySQLParameter { ParameterName = "@UserName", ParameterValue = userOnlineData.pub_str_UserName });
      parameterList.Add(new MySQLParameter { ParameterName = "@UserNameDisplay", ParameterValue = userOnlineData.pub_str_DisplayUserName });
      parameterList.Add(new MySQLParameter { ParameterName = "@DeviceName", ParameterValue = userOnlineData.pub_str_DeviceName });
      parameterList.Add(new MySQLParameter { ParameterName = "@DeviceNameDisplay", ParameterValue = userOnlineData.pub_str_DisplayDeviceName });
      parameterList.Add(new MySQLParameter { ParameterName = "@UserPosition", ParameterValue = userOnlineData.pub_str_Position });
      parameterList.Add(new MySQLParameter { ParameterName = "@UserImage", ParameterValue = userOnlineData.pub_bytes_UserImage });
      // The insert time comes from the local clock of this machine, not from the database server.
      parameterList.Add(new MySQLParameter { ParameterName = "@UserInsertDateTime", ParameterValue = DateTime.Now });

      // A row with the same UserID, UserName and DeviceName means the user is already online on
      // that device, and that counts as success without a second insert.
      if (Convert.ToInt32(new Omni_Class_MySQL().ExecuteScalar("dorlefen", parameterList, "Select count(*) from `o_user_online` where (`UserID` = @UserID) and (`UserName` = @UserName) and (`DeviceName` = @DeviceName)").ToString()) == 0)
      {
        // A new row is reported as success only when exactly one row was inserted.
        if (new Omni_Class_MySQL().ExecuteNonQuery("dorlefen", parameterList, "INSERT INTO `o_user_online` (`UserID`, `UserName`, `UserNameDisplay`, `DeviceName`, `DeviceNameDisplay`, `UserPosition`, `UserImage`, `UserInsertDateTime`) VALUES(@UserID, @UserName, @UserNameDisplay, @DeviceName, @DeviceNameDisplay, @UserPosition, @UserImage, @UserInsertDateTime)") == 1)
        {
          returnValue = true;
        }
      }
      else
      {
        returnValue = true;
      }
      return returnValue;
    }

    /// <summary>
    /// Methode to delete User Online Data from server
    /// </summary>
    /// <param name="userOnlineData">UserOnlineData to identify the user</param>
    /// <returns>True if OK or False if an Error raised</returns>
    public bool DeleteUserOnlineData(UserOnlineData userOnlineData)
    {
      bool returnValue = false;
      // A null argument has nothing to remove and is reported as success; otherwise at least one
      // row matching the triple must be deleted.
      if (userOnlineData != null)
      {
        List<MySQLParameter> parameterList = new List<MySQLParameter>();
        parameterList.Add(new MySQLParameter { ParameterName = "@UserID", ParameterValue = userOnlineData.pub_int_UserID });
        parameterList.Add(new MySQLParameter { ParameterName = "@UserName", ParameterValue = userOnlineData.pub_str_UserName });
        parameterList.Add(new MySQLParameter { ParameterName = "@DeviceName", ParameterValue = userOnlineData.pub_str_DeviceName });

        if (new Omni_Class_MySQL().ExecuteNonQuery("dorlefen", parameterList, "DELETE FROM `o_user_online` WHERE (`UserID` = @UserID) and (`UserName` = @UserName) and (`DeviceName` = @DeviceName)") > 0)
        {
          returnValue = true;
        }
      }
      else
      {
        returnValue = true;
      }
      return returnValue;
    }

    /// <summary>
    /// Methode to check that a column name holds only letters, digits and underscores
    /// </summary>
    /// <param name="str_Column">Column name</param>
    /// <returns>True if the name can be used in a statement</returns>
    private static bool IsValidColumnName(string str_Column)
    {
      // The pattern allows one or more ASCII letters, digits or underscores from start to end, so
      // "UserForename" passes and "User Forename" fails because of the space; null and empty are
      // rejected before the regex runs.
      return !string.IsNullOrEmpty(str_Column) && Regex.IsMatch(str_Column, "^[A-Za-z0-9_]+$");
    }
  }
}
