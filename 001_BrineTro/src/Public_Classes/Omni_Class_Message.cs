/*
 * Reads, marks as read and inserts user-to-user messages in the o_user_message table through
 * Omni_Class_MySQL. getMessageData fetches one message for a recipient user and machine, copies
 * its columns into a MessageData, then adds display names through user and machine lookups.
 * SetMessageReaded and InsertNewMessage each run one statement and report success only when
 * exactly one row is affected. The methods share no state, and each call creates its own database
 * helper.
 */
using BrineTro.Models;
using System;
using System.Collections.Generic;
using System.Data;


namespace BrineTro.Public_Classes
{
    public class Omni_Class_Message
    {
        /// <summary>
        /// Only the first row of the result is used, so the ascending MessageDateTime order makes
        /// this the oldest matching message. When Unreaded is true, rows already read are skipped.
        /// </summary>
        public MessageData getMessageData(int UserID_To, String Machine_To, bool Unreaded)
        {

            MessageData messageData = new MessageData();

            // Any failure, including in the name lookups, is written out; the caller then gets
            // whatever fields were filled before the error, or an empty object.
            try
            {

                using (Omni_Class_MySQL omniMySQL = new Omni_Class_MySQL())
                {
                    MySQLParameterArray parms = new MySQLParameterArray();
                    parms.Add(new MySQLParameter { ParameterName = "@UserID_To", ParameterValue = UserID_To });
                    parms.Add(new MySQLParameter { ParameterName = "@Machine_To", ParameterValue = Machine_To });
                    // @UserReaded is always bound to false, but it only takes effect when Unreaded
                    // adds the clause that refers to it.
                    parms.Add(new MySQLParameter { ParameterName = "@UserReaded", ParameterValue = false });

                    // An empty clause means no read-status filter. With Unreaded false, the oldest
                    // message to this user and machine comes back whether it was read or not.
                    string Readed = "";
                    if (Unreaded)
                    {
                        Readed = "AND (`UserReaded` = @UserReaded)";
                    }

                    DataTable data = omniMySQL.ExecuteReaderDataTableResultsWithParameters("Dorlefen", "SELECT `ID`, `UserID_From`, `UserID_To`, `Machine_From`, `Machine_To`, `UserReaded`, `MessageDateTime`, `MessageContent` FROM `dorlefen`.`o_user_message` WHERE  (`UserID_To` = @UserID_To) AND (`Machine_To` = @Machine_To) " + Readed + " order by `MessageDateTime` ASC", parms);
                    // With no matching rows, the object stays at its defaults, and even
                    // pub_int_UserID_To is left unset.
                    if (data != null && data.Rows.Count > 0)
                    {

                        DataRow dataRow = data.Rows[0];
                        // The recipient ID is copied from the argument rather than read from the
                        // row.
                        messageData.pub_int_UserID_To = UserID_To;
                        if (dataRow["ID"] != System.DBNull.Value)
                        {
                            messageData.pub_int_MessageID = Convert.ToInt32(dataRow["ID"].ToString());
                        }

                        if (dataRow["UserID_From"] != System.DBNull.Value)
                        {
                            messageData.pub_int_UserID_From = Convert.ToInt32(dataRow["UserID_From"].ToString());
                        }

                        if (dataRow["Machine_From"] != System.DBNull.Value)
                        {
                            messageData.pub_str_Machine_From = dataRow["Machine_From"].ToString();
                        }

                        if (dataRow["Machine_To"] != System.DBNull.Value)
                        {
                            messageData.pub_str_Machine_To = dataRow["Machine_To"].ToString();
                        }

                        if (dataRow["UserReaded"] != System.DBNull.Value)
                        {

                            // The flag is compared as text, so only "1" counts as read, and any
                            // other non-null text, such as "0", gives false.
                            if (dataRow["UserReaded"].ToString() == "1")
                            {
                                messageData.pub_bool_Readed = true;
                            }
                            else
                            {
                                messageData.pub_bool_Readed = false;
                            }


                        }

                        if (dataRow["MessageDateTime"] != System.DBNull.Value)
                        {
                            messageData.pub_dt_MessageDateTime = Convert.ToDateTime(dataRow["MessageDateTime"].ToString());
                        }

                        if (dataRow["MessageContent"] != System.DBNull.Value)
                        {
                            messageData.pub_str_MessageContent = dataRow["MessageContent"].ToString();
                        }

                        // These lookups run after all columns are copied. If UserID_From was null,
                        // the sender lookup uses whatever value pub_int_UserID_From defaults to.
                        // When both name parts are empty strings, the joined name is a single
                        // space.
                        UserData userData_To = new Omni_Class_UserData().GetUserData(messageData.pub_int_UserID_To);
                        messageData.pub_str_UserDisplayName_To = userData_To.pub_str_Forename + " " + userData_To.pub_str_Surname;

                        UserData userData_From = new Omni_Class_UserData().GetUserData(messageData.pub_int_UserID_From);
                        messageData.pub_str_UserDisplayName_From = userData_From.pub_str_Forename + " " + userData_From.pub_str_Surname;

                        // Each machine name comes from a fresh Omni_Class_MachineData lookup keyed
                        // by the machine string copied above.
                        messageData.pub_str_MachineDisplayName_From = new Omni_Class_MachineData().GetMachineConnectionData(messageData.pub_str_Machine_From).pub_str_MachineDisplayName;
                        messageData.pub_str_MachineDisplayName_To = new Omni_Class_MachineData().GetMachineConnectionData(messageData.pub_str_Machine_To).pub_str_MachineDisplayName; 

                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return messageData;
        }

        /// <summary>
        /// Sets the read flag on the row with this ID. An ID that matches no row gives an affected
        /// count of zero, and the method returns false.
        /// </summary>
        public bool SetMessageReaded(int MessageID)
        {
            bool returnvalue = false;
            List<MySQLParameter> parms = new List<MySQLParameter>();

            parms.Add(new MySQLParameter { ParameterName = "@ID", ParameterValue = MessageID });
            parms.Add(new MySQLParameter { ParameterName = "@UserReaded", ParameterValue = true });

            // Nothing in this method catches exceptions, so failures from ExecuteNonQuery reach
            // the caller instead of being written out as in getMessageData.
            if (new Omni_Class_MySQL().ExecuteNonQuery("dorlefen", parms, "UPDATE `o_user_message` SET UserReaded = @UserReaded WHERE `ID` = @ID") == 1)
            {
                returnvalue = true;
            }
            return returnvalue;
        }

        /// <summary>
        /// Writes the sender, recipient, machines, read flag, timestamp and content from
        /// messageData. The ID and the four display-name fields are not written.
        /// </summary>
        public bool InsertNewMessage(MessageData messageData)
        {
            bool returnvalue = false;
            List<MySQLParameter> parms = new List<MySQLParameter>();

            parms.Add(new MySQLParameter { ParameterName = "@UserID_From", ParameterValue = messageData.pub_int_UserID_From });
            parms.Add(new MySQLParameter { ParameterName = "@UserID_To", ParameterValue = messageData.pub_int_UserID_To });

            parms.Add(new MySQLParameter { ParameterName = "@Machine_From", ParameterValue = messageData.pub_str_Machine_From });
            parms.Add(new MySQLParameter { ParameterName = "@Machine_To", ParameterValue = messageData.pub_str_Machine_To });

            // The read flag and the timestamp are taken from the caller as given, so
            // pub_dt_MessageDateTime must be filled before calling, because this method never sets
            // the time itself.
            parms.Add(new MySQLParameter { ParameterName = "@UserReaded", ParameterValue = messageData.pub_bool_Readed });
            parms.Add(new MySQLParameter { ParameterName = "@MessageDateTime", ParameterValue = messageData.pub_dt_MessageDateTime });
            parms.Add(new MySQLParameter { ParameterName = "@MessageContent", ParameterValue = messageData.pub_str_MessageContent });

            // A count other than 1 gives false.
            if (new Omni_Class_MySQL().ExecuteNonQuery("dorlefen", parms, "INSERT INTO `o_user_message` (`UserID_From`, `UserID_To`, `Machine_From`, `Machine_To`, `UserReaded`, `MessageDateTime`, `MessageContent`) VALUES (@UserID_From, @UserID_To, @Machine_From, @Machine_To, @UserReaded, @MessageDateTime, @MessageContent)") == 1)
            {
                returnvalue = true;
            }
            return returnvalue;
        }
    }
}
