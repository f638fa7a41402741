/*
 * Resolves a user's rights ID from o_user in three ways: by name plus password or PIN, by name
 * alone after a single sign-on, or by chip key. It also reads a rights row from o_user_rights into
 * a UserRightParameter. Stored passwords and PINs are decoded with
 * Omni_Class_Crypt.DeserializeBase64Omni before comparing, while a chip key is encoded with
 * SerializeBase64Omni before lookup. The lookup methods swallow every exception and fall back to 0
 * or an empty array. The two GetUserRightsParameter overloads share the same column-to-flag
 * mapping, the second first finding the rights ID from a user ID.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using BrineTro.Models;
using BrineTro.Public_Static_Classes;

namespace BrineTro.Public_Classes
{
  /// <summary>
  /// class for user rights 
  /// </summary>
  public class Omni_Class_UserRights
  {
    /// <summary>
    /// Methode to get the User ID with the UserName and the UserPassword
    /// </summary>
    /// <param name="UserName">UserName</param>
    /// <param name="UserPassword">UserPassword</param>
    /// <returns>Retrun an user id or 0 if password and user did not fit</returns>
    public int UserRights(string UserName, string UserPassword)
    {

      // Returns the UserRightsID column of the matched user, not the UserID; 0 means no match, no
      // rights value or any error, since the catch below absorbs all exceptions.
      int returnValue = 0;
      try
      {
        using (Omni_Class_MySQL omniMySQL = new Omni_Class_MySQL())
        {
          // One parameter object and one connection serve all three queries in this method.
          MySQLParameter parameter = new MySQLParameter { ParameterName = "@UserName", ParameterValue = UserName };

          bool passwordOK = false;

          string str_UserPassword = omniMySQL.ExecuteReaderFirstResultFirstColumnWithParameter(
              "Dorlefen",
              "select UserPassword from `o_user` where UserName = @UserName",
              parameter
              );

          string passwordStr = "";
          if (str_UserPassword.Trim() != "")
          {
            passwordStr = Omni_Class_Crypt.DeserializeBase64Omni(str_UserPassword);
          }
          // The decoded stored value is compared with the typed input by ordinary case-sensitive
          // string equality.
          if (passwordStr == UserPassword)
          {
            passwordOK = true;
          }
          else
          {
            // When the password does not match, the same input is tried as the user's PIN, so one
            // entry field accepts either.
            string str_UserPIN = omniMySQL.ExecuteReaderFirstResultFirstColumnWithParameter(
                  "Dorlefen",
                  "select UserPIN from `o_user` where UserName = @UserName",
                  parameter
                  );
            string PINStr = "";
            if (str_UserPIN.Trim() != "")
            {
              PINStr = Omni_Class_Crypt.DeserializeBase64Omni(str_UserPIN);
            }
            // An empty decoded PIN never matches, so a user without a PIN cannot sign on through
            // this branch.
            if (PINStr != "" && PINStr == UserPassword)
            {
              passwordOK = true;
            }
          }

          if (passwordOK)
          {
            string str_UserRights = omniMySQL.ExecuteReaderFirstResultFirstColumnWithParameter(
                    "Dorlefen",
                    "select UserRightsID from `o_user` where UserName = @UserName",
                    parameter
                    );
            // A value that is not a whole number makes Convert.ToInt32 throw, and the catch turns
            // that into 0.
            if (str_UserRights.Trim() != "")
            {
              returnValue = Convert.ToInt32(str_UserRights.Trim());
            }
          }
        }
      }
      catch
      {
        // do nothing
      }
      return returnValue;
    }

    /// <summary>
    /// Methode to get the rigts by the user name without password check (already checked by UserSignOn) 
    /// </summary>
    /// <param name="UserName">UserName</param>
    /// <param name="SingleSignOn"> only if true</param>
    /// <returns>User Right or 0 if an Error raised</returns>
    public int UserRights(string UserName, bool SingleSignOn)
    {
      int returnValue = 0;

      // Without the SingleSignOn flag no query runs and 0 is returned; with it, the rights ID is
      // read by user name alone, with no password check.
      if (SingleSignOn)
      {
        try
        {
          using (Omni_Class_MySQL omniMySQL = new Omni_Class_MySQL())
          {
            MySQLParameter parameter = new MySQLParameter { ParameterName = "@UserName", ParameterValue = UserName };

            string str_UserRights = omniMySQL.ExecuteReaderFirstResultFirstColumnWithParameter(
                    "Dorlefen",
                    "select UserRightsID from `o_user` where UserName = @UserName",
                    parameter
                    );

            if (str_UserRights.Trim() != "")
            {
              returnValue = Convert.ToInt32(str_UserRights.Trim());
            }
          }
        }
        catch
        {
          // do nothing
        }
      }
      return returnValue;
    }

    /// <summary>
    /// Methode to get user rights with chipcarte key
    /// </summary>
    /// <param name="ChipKey">Key of the Chipcarte</param>
    /// <returns>Return String fied, first String is user rigt number, second is user name</returns>
    public string[] UserRights(string ChipKey)
    {
      // Failure is signalled by an empty array, not null, so callers should check Length before
      // reading both entries.
      string[] returnValue = new string[] { };
      try
      {
        // The key is upper-cased before encoding, so chip keys "ab12" and "AB12" look up the same
        // stored value; a null key throws here and ends in the empty-array result.
        string str_ChipKey = Omni_Class_Crypt.SerializeBase64Omni(ChipKey.ToUpper());
        using (Omni_Class_MySQL omniMySQL = new Omni_Class_MySQL())
        {
          MySQLParameter parameter = new MySQLParameter { ParameterName = "@UserChipkey", ParameterValue = str_ChipKey };

          string str_UserName = omniMySQL.ExecuteReaderFirstResultFirstColumnWithParameter(
                        "Dorlefen",
                        "select UserName  from `o_user` where UserChipkey = @UserChipkey",
                        parameter
                        );
          // Rights are read only when a user name was found, and both values must be non-empty to
          // get the two-element result.
          if (str_UserName.Trim() != "")
          {
            string str_UserRights = omniMySQL.ExecuteReaderFirstResultFirstColumnWithParameter(
                        "Dorlefen",
                        "select UserRightsID from `o_user` where UserChipkey = @UserChipkey",
                        parameter
                        );
            if (str_UserRights.Trim() != "")
            {
              returnValue = new string[2];
              // Index 0 holds the trimmed rights ID as text; index 1 holds the user name as read,
              // untrimmed.
              returnValue[0] = str_UserRights.Trim();
              returnValue[1] = str_UserName;
            }
          }
        }
      }
      catch
      {
        // do nothing
      }
      return returnValue;

    }

    /// <summary>
    /// Methode to get the user rights parameters with the user Right ID from server
    /// </summary>
    /// <param name="UserRightsID">User right ID</param>
    /// <returns>UserRigtParameter with the UserRightName and Dictionary with the Right Paramter and the Right parameter value </returns>
    public UserRightParameter GetUserRightsParameter(int UserRightsID)
    {
      // If no rights row exists, the object is returned as constructed, and this method does not
      // assign pub_dic_Rights.
      UserRightParameter userRightParameter = new UserRightParameter();

      using (Omni_Class_MySQL omniMySQL = new Omni_Class_MySQL())
      {
        MySQLParameterArray parameterArray = new MySQLParameterArray();
        parameterArray.Add(new MySQLParameter { ParameterName = "@RightsID", ParameterValue = UserRightsID });

        DataTable dataTableRights = omniMySQL.ExecuteReaderDataTableResultsWithParameters(
            "Dorlefen",
            "select * from `o_user_rights` where RightsID = @RightsID",
            parameterArray
            );
        if (dataTableRights != null && dataTableRights.Rows.Count > 0)
        {
          DataRow dataRowUserRights = dataTableRights.Rows[0];

          if (dataRowUserRights["RightsID"] != DBNull.Value)
          {
            userRightParameter.pub_int_ID = Convert.ToInt32(dataRowUserRights["RightsID"].ToString());
          }
          if (dataRowUserRights["RightsName"] != DBNull.Value)
          {
            userRightParameter.pub_str_Name = dataRowUserRights["RightsName"].ToString();
          }

          Dictionary<string, bool> dictionary_UserRights = new Dictionary<string, bool>();
          // Every column after RightsName in the select * result is treated as a rights flag, so
          // the table's column order decides which columns count: with columns RightsID,
          // RightsName, X, Y the dictionary gets keys X and Y. A new rights column must come after
          // RightsName to appear here.
          int RightName_Ordinal = dataTableRights.Columns["RightsName"].Ordinal;
          foreach (DataColumn dataColumn_Rights in dataTableRights.Columns)
          {
            if (dataColumn_Rights.Ordinal > RightName_Ordinal)
            {
              bool Value = false;
              if (dataRowUserRights[dataColumn_Rights.Ordinal] != DBNull.Value)
              {
                try
                {
                  // Only the text "1" gives true; NULL and any other value leave the flag false.
                  Value = dataRowUserRights[dataColumn_Rights.Ordinal].ToString() == "1" ? true : false;
                }
                catch
                {

                }
              }
              // Keys are the column names exactly as the database returns them, so callers must
              // look rights up by that spelling.
              dictionary_UserRights.Add(dataColumn_Rights.ColumnName, Value);
            }
          }
          userRightParameter.pub_dic_Rights = dictionary_UserRights;
        }
      }

      return userRightParameter;
    }

    /// <summary>
    /// Methode to get the user rights parameters with the user ID from server
    /// </summary>
    /// <param name="UserID">user ID</param>
    /// <param name="Dummy">Dummy parameter to decide wich search</param>
    /// <returns>UserRigtParameter with the UserRightName and Dictionary with the Right Paramter and the Right parameter value</returns>
    public UserRightParameter GetUserRightsParameter(int UserID, bool Dummy)
    {
      // Dummy is never read; it only gives this overload a signature different from the one that
      // takes a rights ID.
      UserRightParameter userRightParameter = new UserRightParameter();

      using (Omni_Class_MySQL omniMySQL = new Omni_Class_MySQL())
      {

        MySQLParameter parameterUserID = new MySQLParameter { ParameterName = "@UserID", ParameterValue = UserID };
        // The first step maps the user ID to a rights ID; an unknown user gives an empty string,
        // and the object is then returned as constructed.
        string str_UserRightsID = omniMySQL.ExecuteReaderFirstResultFirstColumnWithParameter(
          "Dorlefen",
          "select UserRightsID from `o_user` where UserID = @UserID",
          parameterUserID
          );
        if (str_UserRightsID.Trim() != "")
        {
          int UserRightsID = Convert.ToInt32(str_UserRightsID.Trim());
          MySQLParameterArray parameterArray = new MySQLParameterArray();
          parameterArray.Add(new MySQLParameter { ParameterName = "@RightsID", ParameterValue = UserRightsID });

          DataTable dataTableRights = omniMySQL.ExecuteReaderDataTableResultsWithParameters(
              "Dorlefen",
              "select * from `o_user_rights` where RightsID = @RightsID",
              parameterArray
              );

          if (dataTableRights != null && dataTableRights.Rows.Count > 0)
          {
            DataRow dataRowUserRights = dataTableRights.Rows[0];

            if (dataRowUserRights["RightsID"] != DBNull.Value)
            {
              userRightParameter.pub_int_ID = Convert.ToInt32(dataRowUserRights["RightsID"].ToString());
            }
            if (dataRowUserRights["RightsName"] != DBNull.Value)
            {
              userRightParameter.pub_str_Name = dataRowUserRights["RightsName"].ToString();
            }

            Dictionary<string, bool> dictionary_UserRights = new Dictionary<string, bool>();
            // Same flag mapping as the rights-ID overload: columns after RightsName become
            // entries, and only the text "1" gives true.
            int RightName_Ordinal = dataTableRights.Columns["RightsName"].Ordinal;
            foreach (DataColumn dataColumn_Rights in dataTableRights.Columns)
            {
              if (dataColumn_Rights.Ordinal > RightName_Ordinal)
              {
                bool Value = false;
                if (dataRowUserRights[dataColumn_Rights.Ordinal] != DBNull.Value)
                {
                  try
                  {
                    Value = dataRowUserRights[dataColumn_Rights.Ordinal].ToString() == "1" ? true : false;
                  }
                  catch
                  {

                  }
                }
                dictionary_UserRights.Add(dataColumn_Rights.ColumnName, Value);
              }
            }
            userRightParameter.pub_dic_Rights = dictionary_UserRights;
          }
        }
      }

      return userRightParameter;
    }
  }
}
