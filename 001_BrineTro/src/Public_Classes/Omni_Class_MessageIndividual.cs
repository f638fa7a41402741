using System;
using System.Collections.Generic;
using System.Data;
using BrineTro.Models;

namespace BrineTro.Public_Classes
{
  /// <summary>
  /// class with functions for Messages
  /// </summary>
  public class Omni_Class_MessageIndividual
  {

    /// <summary>
    /// Methode to get Individual Texts for a user from server
    /// </summary>
    /// <param name="UserID">UserID of the user</param>
    /// <returns>Dictionary with the Individual Text and the Position on the view</returns>
    public System.Collections.Generic.Dictionary<int, string> GetIndividualTexts(int UserID)
    {
      // Keys are view positions 0 to 8, and each key holds one text.
      System.Collections.Generic.Dictionary<int, string> dictionary_IndividualText = new Dictionary<int, string>();
      using (Omni_Class_MySQL omnimySQL = new Omni_Class_MySQL())
      {
        MySQLParameterArray parameterArray = new MySQLParameterArray();
        parameterArray.Add(new MySQLParameter { ParameterName = "@UserID", ParameterValue = UserID });

        DataTable dataTableIndividualTexts = omnimySQL.ExecuteReaderDataTableResultsWithParameters(
            "Dorlefen",
            "SELECT  `Position`,  IndividualText FROM `o_user_message_individual_text` where UserID = @UserID ORDER BY Position ASC",
            parameterArray
            );
        if (dataTableIndividualTexts != null && dataTableIndividualTexts.Rows.Count > 0)
        {
          foreach (DataRow dataRowIndividualText in dataTableIndividualTexts.Rows)
          {
            // A row with a null position counts as position 0.
            int position = 0;
            if (dataRowIndividualText["Position"] != DBNull.Value)
            {
              position = Convert.ToInt32(dataRowIndividualText["Position"].ToString());
            }
            // If several rows share a position, the first row read is kept and the later ones are
            // ignored.
            if (!dictionary_IndividualText.ContainsKey(position))
            {
              // Positions 9 and above are left out of the result.
              if (position < 9)
              {
                if (dataRowIndividualText["IndividualText"] != DBNull.Value)
                {
                  dictionary_IndividualText.Add(position, dataRowIndividualText["IndividualText"].ToString());
                }
                else
                {
                  // --- a stored row without text is an empty text; the insert below skips the existing row
                  dictionary_IndividualText.Add(position, "");
                }
              }
            }
          }
        }
      }

      // Fewer than nine entries means some position has no stored row yet. Default texts are
      // written to the server for the missing positions.
      if (dictionary_IndividualText.Count < 9)
      {
        // => insert Text into server
        dictionary_IndividualText = InsertIndividualTexts(UserID, dictionary_IndividualText);
      }

      return dictionary_IndividualText;
    }

    /// <summary>
    /// Methode to insert Individual Texts into server
    /// </summary>
    /// <param name="UserID">UserID of the user</param>
    /// <param name="dictionary_IndividualText">Dictionary with the Individual Text and the Position on the view</param>
    /// <returns>Dictionary with the Individual Text and the Position on the view</returns>
    public System.Collections.Generic.Dictionary<int, string> InsertIndividualTexts(int UserID, Dictionary<int, string> dictionary_IndividualText)
    {
      // Only positions 0 to 8 are filled. An entry under any other key is kept but never replaced.
      for (int position = 0; position < 9; position++)
      {
        if (!dictionary_IndividualText.ContainsKey(position))
        {
          string str_IndividualText = "";
          // The view numbers its texts from 1, so position 4 gets "Text 5" and position 8 gets
          // "Text 9".
          switch (position)
          {
            case 0:
              str_IndividualText = "Brauche Hilfe";
              break;
            case 1:
              str_IndividualText = "Brauche dringend Hilfe";
              break;
            case 2:
              str_IndividualText = "Brauche Material";
              break;
            case 3:
              str_IndividualText = "Brauche dringend Material";
              break;
            case 4:
              str_IndividualText = "Text 5";
              break;
            case 5:
              str_IndividualText = "Text 6";
              break;
            case 6:
              str_IndividualText = "Text 7";
              break;
            case 7:
              str_IndividualText = "Text 8";
              break;
            case 8:
              str_IndividualText = "Text 9";
              break;
          }

          List<MySQLParameter> parameterList = new List<MySQLParameter>();
          parameterList.Add(new MySQLParameter { ParameterName = "@UserID", ParameterValue = UserID });
          parameterList.Add(new MySQLParameter { ParameterName = "@Position", ParameterValue = position });
          parameterList.Add(new MySQLParameter { ParameterName = "@IndividualText", ParameterValue = str_IndividualText });

          // A row may already exist for this position even though it was not read above. In that
          // case nothing is inserted and the position stays missing from the returned dictionary.
          if (Convert.ToInt32(new Omni_Class_MySQL().ExecuteScalar("dorlefen", parameterList, "Select count(*) from `o_user_message_individual_text` where (`UserID` = @UserID) and (`Position` = @Position)").ToString()) == 0)
          {
            // The text is added to the result only when exactly one row was inserted, so a failed
            // insert leaves the gap.
            if (new Omni_Class_MySQL().ExecuteNonQuery("dorlefen", parameterList, "INSERT INTO `o_user_message_individual_text` (`UserID`, `Position`, `IndividualText`) VALUES (@UserID, @Position, @IndividualText)") == 1)
            {
              dictionary_IndividualText.Add(position, str_IndividualText);
            }
          }

        }
      }
      return dictionary_IndividualText;
    }

    /// <summary>
    /// Methode to Update individaul Text into server
    /// </summary>
    /// <param name="UserID">UserID of the user</param>
    /// <param name="Position">Positionin the Individual Text View</param>
    /// <param name="IndividualText">The Text that shoud be transferred</param>
    /// <returns>True if OK or False if an Error raised</returns>
    public bool UpdateIndividualText(int UserID, int Position, string IndividualText)
    {
      bool returnValue = false;
      List<MySQLParameter> parameterList = new List<MySQLParameter>();
      parameterList.Add(new MySQLParameter { ParameterName = "@UserID", ParameterValue = UserID });
      parameterList.Add(new MySQLParameter { ParameterName = "@Position", ParameterValue = Position });
      parameterList.Add(new MySQLParameter { ParameterName = "@IndividualText", ParameterValue = IndividualText });

      // Returns false when no row exists for this user and position, because this method never
      // creates a row.
      if (new Omni_Class_MySQL().ExecuteNonQuery("dorlefen", parameterList, "UPDATE `o_user_message_individual_text` SET `IndividualText` = @IndividualText WHERE (`UserID` = @UserID) and (`Position` = @Position)") > 0)
      {
        returnValue = true;
      }
      return returnValue;
    }
  }
}
