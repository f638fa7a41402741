/*
 * Writes single records to MySQL tables on the Dorlefen connection while keeping a copy of a row's
 * earlier state. Each public method first reads the table's column names from information_schema
 * for the current database, and returns false without touching data when that list is empty. The
 * two UpdateOneValue overloads copy the matching active row into a new row using every column but
 * ID, then delete or deactivate the original, and only then set the new value on the active row
 * that remains. InsertTwoValues instead builds one INSERT whose value is picked column by column.
 * Table and column names are spliced into the SQL through EscapeIdentifier, data values travel as
 * parameters, and each public method returns false on any exception.
 */
using MySql.Data.MySqlClient;
using BrineTro.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrineTro.Public_Classes
{
    public class Omni_Class_Save
    {
        /// <summary>
        /// Returns true only when four steps succeed in order: find the active row, copy it, retire
        /// the original, and update the copy. Each step after the lookup runs only if the step
        /// before it reported exactly one row.
        /// </summary>
        public bool UpdateOneValue(int UserID, string TableName, string IDField, object IDValue, bool IsNew, string NewField, object NewValue)
        {
            bool bol_Return = false;

            try
            {
                // Column names come from the live schema, so the copy below follows the table as
                // it is now. An unknown table gives an empty list, and the method returns false.
                List<string> lst_Columns = new Omni_Class_MySQL().ExecuteReaderAllResultFirstColumnsWithParameters("Dorlefen", new List<MySQLParameter> { new MySQLParameter { ParameterName = "@TableName", ParameterValue = TableName } }, "SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() AND table_name = @TableName");

                if (lst_Columns.Count > 0)
                {
                    // One list serves both the lookup and the final UPDATE, which use the same
                    // IDField condition with the same value.
                    List<MySQLParameter> lst_Garretor_Admin_Parameters = new List<MySQLParameter>();
                    lst_Garretor_Admin_Parameters.Add(new MySQLParameter { ParameterName = "@IDField", ParameterValue = IDValue });
                    lst_Garretor_Admin_Parameters.Add(new MySQLParameter { ParameterName = "@UserID", ParameterValue = UserID });
                    lst_Garretor_Admin_Parameters.Add(new MySQLParameter { ParameterName = "@DateTimeNow", ParameterValue = DateTime.Now });
                    lst_Garretor_Admin_Parameters.Add(new MySQLParameter { ParameterName = "@NewValue", ParameterValue = NewValue });

                    string str_RowID = "0";
                    // The ID of the first matching row, as a string, marks the row to copy. The
                    // Active and Delete filters skip rows that earlier calls already retired.
                    str_RowID = new Omni_Class_MySQL().ExecuteReaderFirstResultFirstColumnWithParameters("Dorlefen", lst_Garretor_Admin_Parameters, "SELECT `ID` from `" + EscapeIdentifier(TableName) + "` where (`" + EscapeIdentifier(IDField) + "` = @IDField) AND (`Active` = 1) AND (`Delete` = 0)");

                    string str_CommandInsert = "";
                    foreach (string str_ColumnName in lst_Columns)
                    {
                        // ID is left out so the INSERT below does not repeat the original row's
                        // key. The check ignores case and surrounding spaces.
                        if (str_ColumnName.ToUpper().Trim() != "ID")
                        {
                            str_CommandInsert = str_CommandInsert + "`" + EscapeIdentifier(str_ColumnName) + "`,";
                        }
                    }

                    // Drops the trailing comma. If ID is the only column, the string is empty,
                    // Substring(0, -1) throws, and the catch turns that into false.
                    str_CommandInsert = str_CommandInsert.Substring(0, str_CommandInsert.Length - 1);

                    List<MySQLParameter> lst_ID_Parameters = new List<MySQLParameter> { new MySQLParameter { ParameterName = "@ID", ParameterValue = str_RowID } };

                    // INSERT ... SELECT duplicates the row with the same column list on both
                    // sides, so each value lands in its own column. The copy keeps Active = 1 and
                    // Delete = 0 from the original.
                    int int_InsertCopyReturn = new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", lst_ID_Parameters, "Insert Into `" + EscapeIdentifier(TableName) + "` (" + str_CommandInsert + ")(Select " + str_CommandInsert + " From `" + EscapeIdentifier(TableName) + "` where ID=@ID)");
                    int int_ExecuteReturnCopyDelete = 0;
                    int int_ExecuteReturn = 0;

                    // Nothing is retired unless exactly one row was copied, so when no row matches
                    // @ID the table stays as it was.
                    if (int_InsertCopyReturn == 1)
                    {
                        // With IsNew the original row is removed, so the copy replaces it.
                        // Otherwise the original stays in the table with Active = 0 beside the
                        // copy.
                        if(IsNew)
                        {
                            int_ExecuteReturnCopyDelete = new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", lst_ID_Parameters, "delete from `" + EscapeIdentifier(TableName) + "` where `ID`= @ID");
                        }
                        else
                        {
                            int_ExecuteReturnCopyDelete = new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", lst_ID_Parameters, "Update `" + EscapeIdentifier(TableName) + "` set `Active` = 0 where `ID` = @ID");
                        }

                        if (int_ExecuteReturnCopyDelete == 1)
                        {
                            // Runs after the original is retired, so the same IDField filter plus
                            // Active = 1 and Delete = 0 now matches the copy, which gets the new
                            // value and the change stamp. A result other than exactly one changed
                            // row gives false.
                            int_ExecuteReturn = new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", lst_Garretor_Admin_Parameters, "Update `" + EscapeIdentifier(TableName) + "` set `" + EscapeIdentifier(NewField) + "` = @NewValue, `ChangedUserID` = @UserID, `ChangedDateTime` =  @DateTimeNow where (`" + EscapeIdentifier(IDField) + "` = @IDField) AND (`Active` = 1) AND (`Delete` = 0)");
                        }
                    }

                    // Any earlier step that failed leaves this at 0, so the method returns false.
                    if (int_ExecuteReturn == 1)
                    {
                        bol_Return = true;
                    }
                }
            }
            catch 
            {
                // Exceptions from any of the queries, or from the Substring above, end up here.
                bol_Return = false;
            }

            return bol_Return;
        }
        /// <summary>
        /// Follows the same four steps as the overload above, but the row is found and updated by
        /// two conditions, IDField and ChoiceIDField, both passed as parameters.
        /// </summary>
        public bool UpdateOneValue(int UserID, string TableName, string IDField, object IDValue, string ChoiceIDField, object ChoiceIDValue, bool IsNew, string NewField, object NewValue)
        {
            bool bol_Return = false;

            try
            {
                List<string> lst_Columns = new Omni_Class_MySQL().ExecuteReaderAllResultFirstColumnsWithParameters("Dorlefen", new List<MySQLParameter> { new MySQLParameter { ParameterName = "@TableName", ParameterValue = TableName } }, "SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() AND table_name = @TableName");

                if (lst_Columns.Count > 0)
                {
                    List<MySQLParameter> lst_Garretor_Admin_Parameters = new List<MySQLParameter>();
                    lst_Garretor_Admin_Parameters.Add(new MySQLParameter { ParameterName = "@IDField", ParameterValue = IDValue });
                    lst_Garretor_Admin_Parameters.Add(new MySQLParameter { ParameterName = "@ChoiceIDField", ParameterValue = ChoiceIDValue });
                    lst_Garretor_Admin_Parameters.Add(new MySQLParameter { ParameterName = "@UserID", ParameterValue = UserID });
                    lst_Garretor_Admin_Parameters.Add(new MySQLParameter { ParameterName = "@DateTimeNow", ParameterValue = DateTime.Now });
                    lst_Garretor_Admin_Parameters.Add(new MySQLParameter { ParameterName = "@NewValue", ParameterValue = NewValue });

                    string str_RowID = "0";
                    // Both fields must match, and the first matching row is the one copied.
                    str_RowID = new Omni_Class_MySQL().ExecuteReaderFirstResultFirstColumnWithParameters("Dorlefen", lst_Garretor_Admin_Parameters, "SELECT `ID` from `" + EscapeIdentifier(TableName) + "` where (`" + EscapeIdentifier(IDField) + "` = @IDField) AND (`"+ EscapeIdentifier(ChoiceIDField) + "` = @ChoiceIDField) AND (`Active` = 1) AND (`Delete` = 0)");

                    string str_CommandInsert = "";
                    foreach (string str_ColumnName in lst_Columns)
                    {
                        if (str_ColumnName.ToUpper().Trim() != "ID")
                        {
                            str_CommandInsert = str_CommandInsert + "`" + EscapeIdentifier(str_ColumnName) + "`,";
                        }
                    }

                    str_CommandInsert = str_CommandInsert.Substring(0, str_CommandInsert.Length - 1);

                    List<MySQLParameter> lst_ID_Parameters = new List<MySQLParameter> { new MySQLParameter { ParameterName = "@ID", ParameterValue = str_RowID } };

                    int int_InsertCopyReturn = new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", lst_ID_Parameters, "Insert Into `" + EscapeIdentifier(TableName) + "` (" + str_CommandInsert + ")(Select " + str_CommandInsert + " From `" + EscapeIdentifier(TableName) + "` where ID=@ID)");
                    int int_ExecuteReturnCopyDelete = 0;
                    int int_ExecuteReturn = 0;

                    if (int_InsertCopyReturn == 1)
                    {
                        if (IsNew)
                        {
                            int_ExecuteReturnCopyDelete = new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", lst_ID_Parameters, "delete from `" + EscapeIdentifier(TableName) + "` where `ID`= @ID");
                        }
                        else
                        {
                            int_ExecuteReturnCopyDelete = new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", lst_ID_Parameters, "Update `" + EscapeIdentifier(TableName) + "` set `Active` = 0 where `ID` = @ID");
                        }

                        if (int_ExecuteReturnCopyDelete == 1)
                        {
                            // The copy is found again by both conditions. The retired original no
                            // longer matches, because it is either deleted or has Active = 0.
                            int_ExecuteReturn = new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", lst_Garretor_Admin_Parameters, "Update `" + EscapeIdentifier(TableName) + "` set `" + EscapeIdentifier(NewField) + "` = @NewValue, `ChangedUserID` = @UserID, `ChangedDateTime` =  @DateTimeNow where (`" + EscapeIdentifier(IDField) + "` = @IDField) AND (`" + EscapeIdentifier(ChoiceIDField) + "` = @ChoiceIDField) AND (`Active` = 1) AND (`Delete` = 0)");
                        }
                    }

                    if (int_ExecuteReturn == 1)
                    {
                        bol_Return = true;
                    }
                }
            }
            catch
            {
                bol_Return = false;
            }

            return bol_Return;
        }
        /// <summary>
        /// Inserts one fresh row in a single statement rather than copying an existing one, and
        /// returns true when exactly one row was inserted.
        /// </summary>
        public bool InsertTwoValues(int UserID, string TableName, string IDField, object IDValue, string ChoiceIDField, object ChoiceIDValue, bool IsNew, 
            string NewField1, object NewValue1, string NewField2, object NewValue2)
        {
            bool bol_Return = false;

            try
            {
                // As in the update methods, an unknown table yields no columns and the result is
                // false.
                List<string> lst_Columns = new Omni_Class_MySQL().ExecuteReaderAllResultFirstColumnsWithParameters("Dorlefen", new List<MySQLParameter> { new MySQLParameter { ParameterName = "@TableName", ParameterValue = TableName } }, 
                                    "SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() AND table_name = @TableName");

                if (lst_Columns.Count > 0)
                {
                    List<MySQLParameter> lst_Garretor_Admin_Parameters = new List<MySQLParameter>();
                    lst_Garretor_Admin_Parameters.Add(new MySQLParameter { ParameterName = "@IDField", ParameterValue = IDValue });
                    lst_Garretor_Admin_Parameters.Add(new MySQLParameter { ParameterName = "@ChoiceIDField", ParameterValue = ChoiceIDValue });
                    lst_Garretor_Admin_Parameters.Add(new MySQLParameter { ParameterName = "@UserID", ParameterValue = UserID });
                    lst_Garretor_Admin_Parameters.Add(new MySQLParameter { ParameterName = "@DateTimeNow", ParameterValue = DateTime.Now });
                    lst_Garretor_Admin_Parameters.Add(new MySQLParameter { ParameterName = "@NewValue1", ParameterValue = NewValue1 });
                    lst_Garretor_Admin_Parameters.Add(new MySQLParameter { ParameterName = "@NewValue2", ParameterValue = NewValue2 });

                    // Builds two lists side by side, column names and value expressions, with one
                    // entry per column, so position n in one list matches position n in the other.
                    string str_CommandInsert = "";
                    string str_CommandInsertParameter = "";

                    foreach (string str_ColumnName in lst_Columns)
                    {
                        if (str_ColumnName.ToUpper().Trim() != "ID")
                        {
                            str_CommandInsert += "`" + EscapeIdentifier(str_ColumnName) + "`,";
                            // The checks run in this order, so a column named by more than one of
                            // IDField, ChoiceIDField, NewField1 and NewField2 takes the first
                            // match. The comparison ignores case and outer spaces.
                            if (str_ColumnName.ToUpper().Trim() == IDField.ToUpper().Trim())
                            {
                                str_CommandInsertParameter += "@IDField,";
                            }
                            else if (str_ColumnName.ToUpper().Trim() == ChoiceIDField.ToUpper().Trim())
                            {
                                str_CommandInsertParameter += "@ChoiceIDField,";
                            }
                            else if (str_ColumnName.ToUpper().Trim() == NewField1.ToUpper().Trim())
                            {
                                str_CommandInsertParameter += "@NewValue1,";
                            }
                            else if (str_ColumnName.ToUpper().Trim() == NewField2.ToUpper().Trim())
                            {
                                str_CommandInsertParameter += "@NewValue2,";
                            }
                            else
                            {
                                // Columns the caller did not name are filled by their name. The
                                // created and changed user columns both get the caller, the
                                // created and changed time columns both get the current time,
                                // Active gets 1 and Delete gets 0.
                                switch (str_ColumnName.ToUpper().Trim())
                                {
                                    case "CREATEDUSERID":
                                        str_CommandInsertParameter += "@UserID,";
                                        break;
                                    case "CHANGEDUSERID":
                                        str_CommandInsertParameter += "@UserID,";
                                        break;
                                    case "CREATEDDATETIME":
                                        str_CommandInsertParameter += "@DateTimeNow,";
                                        break;
                                    case "CHANGEDDATETIME":
                                        str_CommandInsertParameter += "@DateTimeNow,";
                                        break;
                                    case "ACTIVE":
                                        str_CommandInsertParameter += "1,";
                                        break;
                                    case "DELETE":
                                        str_CommandInsertParameter += "0,";
                                        break;
                                    default:
                                        // Every other column receives an empty string literal.
                                        // Example: columns ID, A, B, C, D, Active and Note, with
                                        // fields A, B, C and D, give
                                        // "`A`,`B`,`C`,`D`,`Active`,`Note`" and
                                        // "@IDField,@ChoiceIDField,@NewValue1,@NewValue2,1,''".
                                        str_CommandInsertParameter += "'',";
                                        break;
                                }
                            }
                        }
                    }

                    // Cuts the trailing comma from both lists. A table whose only column is ID
                    // throws here and ends in false.
                    str_CommandInsert = str_CommandInsert.Substring(0, str_CommandInsert.Length - 1);
                    str_CommandInsertParameter = str_CommandInsertParameter.Substring(0, str_CommandInsertParameter.Length - 1);

                    if (new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", lst_Garretor_Admin_Parameters, "Insert Into `" + EscapeIdentifier(TableName) + "` (" + str_CommandInsert + ") VALUES (" + str_CommandInsertParameter + ")") == 1)
                    {
                        bol_Return = true;
                    }
                }
            }
            catch
            {
                bol_Return = false;
            }

            return bol_Return;
        }

        /// <summary>
        /// Doubles each backtick so a name stays one identifier inside backtick quotes; for
        /// example, a`b becomes a``b. Null becomes an empty string.
        /// </summary>
        private static string EscapeIdentifier(string name)
        {
            return (name ?? "").Replace("`", "``");
        }
    }
}
