/*
 * Stores and reads free-text notes for a produced item in two places. SetLog with an order item
 * adds rows to o_production_item_user_log on the "Dorlefen" connection, and GetLog lists them. The
 * remaining methods keep a single Log text per pack in result_eol_test. They look the pack up in
 * pack_ids by serial number to get Result_Server and Result_ID, then read or update that row on
 * the named server; when the pack has no Result_ID yet, they create a row with a new ID on a
 * configured server and link it back in pack_ids. SetLog_VellaFen_66 puts the new note in front of
 * the old text, while SetLog(string, ...) and SetLog1 replace it, and the pack methods catch every
 * exception and report failure as false or an empty string.
 */
using BrineTro.Models;
using System;
using System.Collections.Generic;
using System.Data;

namespace BrineTro.Public_Classes
{
    public class Omni_Class_Production_Item_Log
    {

        /// <summary>
        /// Appends one note row whose Log_ID is taken from GetSetTan on the table name before the
        /// insert. Nothing is returned, and no exception is caught here.
        /// </summary>
        public void SetLog(int OrderItemID, long SerialNumber, int UserID, string Log)
        {
            int tmpLogID = new Omni_Class_TAN().GetSetTan("o_production_item_user_log");

            List<MySQLParameter> lMySQLParameter = new List<MySQLParameter>();
            lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Log_ID", ParameterValue = tmpLogID });
            lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Order_Item_ID", ParameterValue = OrderItemID });
            lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Batch_Serial_Number_Outgoing", ParameterValue = SerialNumber });
            lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@UserID", ParameterValue = UserID });
            // DateTime.Now is the local time of this machine, not the time of the database server.
            lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@DateTimeNow", ParameterValue = DateTime.Now });
            lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Log", ParameterValue = Log });

            // Both user columns get @UserID and both time columns get @DateTimeNow, so a new row
            // records creator and last changer as the same user at the same moment; the row is
            // inserted active and not deleted.
            new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", lMySQLParameter, "INSERT INTO `o_production_item_user_log` (`Log_ID`, `CreatedUserID`, `CreatedDateTime`, `ChangedUserID`, `ChangedDateTime`, `Active`, `Delete`, `Order_Item_ID`, `Batch_Serial_Number_Outgoing`, `Log`) VALUES (@Log_ID, @UserID, @DateTimeNow, @UserID, @DateTimeNow, 1, 0, @Order_Item_ID, @Batch_Serial_Number_Outgoing, @Log)");


        }
        /// <summary>
        /// Builds one text with a line per note for the item and serial number, each line ending in
        /// CRLF; returns "" when no row matches.
        /// </summary>
        public string GetLog(int OrderItemID, long SerialNumber)
        {
            string strRetVal = "";

            MySQLParameterArray lMySQLParaArray = new MySQLParameterArray();
            lMySQLParaArray.Add(new MySQLParameter() { ParameterName = "@Order_Item_ID", ParameterValue = OrderItemID });
            lMySQLParaArray.Add(new MySQLParameter() { ParameterName = "@Batch_Serial_Number_Outgoing", ParameterValue = SerialNumber });

            // Rows come back keyed by Log_ID. The query sorts the highest ID first, and the lines
            // follow the order in which DictTable.Values yields the rows.
            var DictTable = new Omni_Class_MySQL().ExecuteReaderAllResultAllColumnsWithParameters("Dorlefen", "SELECT `Log_ID`, `CreatedUserID`, `CreatedDateTime`, `Log` FROM `o_production_item_user_log` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Order_Item_ID`= @Order_Item_ID) AND (`Batch_Serial_Number_Outgoing` = @Batch_Serial_Number_Outgoing) ORDER BY Log_ID DESC","Log_ID", lMySQLParaArray);

            foreach (Dictionary<string, string> dictRow in DictTable.Values)
            {
                int tmpUserID = 0;
                string tmpUserName = "";
                DateTime tmpDate = new DateTime();


                // A value that does not parse leaves 0 or DateTime.MinValue. A user ID of 0 skips
                // the name lookup and leaves the name empty.
                int.TryParse(dictRow["CreatedUserID"], out tmpUserID);
                DateTime.TryParse(dictRow["CreatedDateTime"], out tmpDate);

                if (tmpUserID != 0)
                    tmpUserName = new Omni_Class_UserData().GetUserName(tmpUserID);

                // Each line is time, date, user name, colon and note, using the current culture's
                // short formats. With user 0 the line reads "<time> <date> : <note>".
                strRetVal = strRetVal + tmpDate.ToShortTimeString() + " " + tmpDate.ToShortDateString() + " " + tmpUserName + ": " + dictRow["Log"] + "\r\n";
            }

            return strRetVal;

        }
        /// <summary>
        /// Puts a note in front of the result log of the pack whose SPSN equals the serial number.
        /// Returns true only when every write on the chosen path affected exactly one row.
        /// </summary>
        public bool SetLog_VellaFen_66(int OrderItemID, long SerialNumber, int UserID, string Log)
        {
            bool bool_RetVal = false;

            try
            {
                Dictionary<int, BrineTro.Models.Omni_Model_MySQLServer> DictSQLSever = new Dictionary<int, BrineTro.Models.Omni_Model_MySQLServer>();

                DictSQLSever.Clear();
                // Get_SQLServers maps server numbers to connection settings. Result_Server values
                // read from pack_ids are later used as keys into this same map.
                DictSQLSever = new Omni_Class_MySQL().Get_SQLServers();

                // The pack lookup and its link use server key 1.
                if (DictSQLSever.ContainsKey(1))
                {
                    List<MySQLParameter> lMySQLParameter = new List<MySQLParameter>();
                    lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Order_Item_ID", ParameterValue = OrderItemID });

                    lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Delete", ParameterValue = 0 });
                    lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Active", ParameterValue = 1 });

                    int ResultSever = 0;
                    int ResultID = 0;



                    // The serial number is sent as its decimal text, so 1002003 becomes "1002003"
                    // to compare with SPSN.
                    lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@SPSN", ParameterValue = SerialNumber.ToString() });

                    // Only the first matching row is used.
                    DataTable dt = new Omni_Class_MySQL().ExecuteReader(DictSQLSever[1], lMySQLParameter, "Select `Result_Server`, `Result_ID` FROM `pack_ids` WHERE (`SPSN` = @SPSN) AND (`Delete` = @Delete)");

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        DataRow dtr = dt.Rows[0];

                        // If either column is NULL, both numbers stay 0; int.TryParse also leaves
                        // 0 for text that is not a whole number. These zeros decide which branch
                        // below runs.
                        if (dtr[0] != DBNull.Value && dtr[1] != DBNull.Value)
                            {
                            int.TryParse(dtr[0].ToString(), out ResultSever);
                            int.TryParse(dtr[1].ToString(), out ResultID);

                        }
                    }




                    // These parameters are added to the same list, so each later statement
                    // receives every name collected so far, including names it does not use.
                    lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@UserID", ParameterValue = UserID });
                    lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@DateTimeNow", ParameterValue = DateTime.Now });

                    // Only a nonzero user gets a prefix of time, date and user name; with 0 the
                    // note is stored exactly as passed.
                    if (UserID != 0)
                    {
                        string strusername = new Omni_Class_UserData().GetUserName(UserID);
                        Log = DateTime.Now.ToShortTimeString() + " " + DateTime.Now.ToShortDateString() + " " + strusername + ": " + Log;
                    }
                    // Reads the current text again through a second pack_ids lookup. The new note
                    // goes first: note "B" over stored "A" gives "B\r\nA".
                    string LoghVellafen66 = GetLog_VellaFen_66(OrderItemID, SerialNumber);
                    if (LoghVellafen66 != "")
                    {
                        lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Log", ParameterValue = Log + "\r\n" + LoghVellafen66 });
                    }
                    else
                    {
                        lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Log", ParameterValue = Log });
                    }
                    

                    // This branch means there is no linked result row yet, and it is also taken
                    // when Result_ID parsed as 0, whatever Result_Server holds. The read above
                    // then returned "", so @Log holds only the new note. With a nonzero Result_ID
                    // but Result_Server 0, neither branch runs and false is returned.
                    if (ResultID == 0)
                    {
                        // The server number comes from GetConfigValue. A non-numeric value makes
                        // Convert.ToInt32 throw, which ends in the catch and returns false; a
                        // number that is not in the map skips the insert and also returns false.
                        int intSQL_Server = Convert.ToInt32(new Omni_Class_Config().GetConfigValue("Current_Item_Result_Server", 1, "3"));
                        if (DictSQLSever.ContainsKey(intSQL_Server))
                        {
                            // The new Result_ID is drawn with GetSetTan on the chosen server
                            // before the insert.
                            int intResultEOLID = new Omni_Class_TAN().GetSetTan("result_eol_test", DictSQLSever[intSQL_Server]);

                            lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Result_Server", ParameterValue = intSQL_Server });
                            lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Result_ID", ParameterValue = intResultEOLID });
                            
                            // && skips the pack_ids update when the insert did not report one row.
                            // Both statements must report exactly one row, so a serial number
                            // without a pack_ids row yields false.
                            if (new Omni_Class_MySQL().ExecuteNonQuery(DictSQLSever[intSQL_Server], lMySQLParameter, "INSERT INTO `result_eol_test` (`Result_ID`, `CreatedUserID`, `CreatedDateTime`, `ChangedUserID`, `ChangedDateTime`, `Active`, `Delete`, `Log`) VALUES (@Result_ID, @UserID, @DateTimeNow, @UserID, @DateTimeNow, 1, 0, @Log)") == 1
                                && new Omni_Class_MySQL().ExecuteNonQuery(DictSQLSever[1], lMySQLParameter, "UPDATE `pack_ids` SET `Result_Server` = @Result_Server, `Result_ID` = @Result_ID WHERE (`SPSN` = @SPSN) AND (`Delete` = @Delete)") == 1)
                                bool_RetVal = true;
                        }
                    }
                    else if (ResultSever != 0 & ResultID != 0)
                    {
                        // DictSQLSever[ResultSever] throws when the stored server number is not in
                        // the map; the catch then leaves the result false.
                        lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Result_ID", ParameterValue = ResultID });
                        lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Log_Read", ParameterValue = LoghVellafen66 });


                        // Overwrites Log with the merged text; only active, undeleted rows match, and
                        // only while Log is still the text read above: a read that failed, or a note
                        // written meanwhile, gives false instead of losing the older notes.
                        if (new Omni_Class_MySQL().ExecuteNonQuery(DictSQLSever[ResultSever], lMySQLParameter, "UPDATE `result_eol_test` SET `Log` = @Log, `ChangedUserID` = @UserID, `ChangedDateTime` = @DateTimeNow WHERE (`Result_ID` = @Result_ID) AND (`Delete` = @Delete) AND (`Active` = @Active) AND (IFNULL(`Log`, '') = @Log_Read)") == 1)
                            bool_RetVal = true;
                    }
                }
            }
            catch
            {

            }
            // False unless one of the two write paths succeeded completely.
            return bool_RetVal;
        }
        /// <summary>
        /// Variant keyed by the pack's SN on a given production server. Unlike SetLog_VellaFen_66,
        /// it replaces the result log with this note instead of prepending to it.
        /// </summary>
        public bool SetLog(string SerialNumber, int UserID, string Log, int Production_Server)
        {
            bool bool_RetVal = false;

            try
            {
                Dictionary<int, BrineTro.Models.Omni_Model_MySQLServer> DictSQLSever = new Dictionary<int, BrineTro.Models.Omni_Model_MySQLServer>();

                DictSQLSever.Clear();
                // The server map is loaded on every call.
                DictSQLSever = new Omni_Class_MySQL().Get_SQLServers();

                // A production server number that is not in the map returns false without running
                // any query.
                if (DictSQLSever.ContainsKey(Production_Server))
                {
                    List<MySQLParameter> lMySQLParameter = new List<MySQLParameter>();


                    lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Delete", ParameterValue = 0 });
                    lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Active", ParameterValue = 1 });

                    int ResultSever = 0;
                    int ResultID = 0;



                    lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@SPSN", ParameterValue = SerialNumber });

                    // The pack is looked up by the SN column on the given production server; the
                    // parameter is still named @SPSN.
                    DataTable dt = new Omni_Class_MySQL().ExecuteReader(DictSQLSever[Production_Server], lMySQLParameter, "Select `Result_Server`, `Result_ID` FROM `pack_ids` WHERE (`SN` = @SPSN) AND (`Delete` = @Delete)");

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        DataRow dtr = dt.Rows[0];

                        if (dtr[0] != DBNull.Value && dtr[1] != DBNull.Value)
                        {
                            int.TryParse(dtr[0].ToString(), out ResultSever);
                            int.TryParse(dtr[1].ToString(), out ResultID);

                        }
                    }




                    lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@UserID", ParameterValue = UserID });
                    lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@DateTimeNow", ParameterValue = DateTime.Now });

                    if (UserID != 0)
                    {
                        string strusername = new Omni_Class_UserData().GetUserName(UserID);
                        // The same prefix of time, date and user name as in SetLog_VellaFen_66,
                        // added only for a nonzero user.
                        Log = DateTime.Now.ToShortTimeString() + " " + DateTime.Now.ToShortDateString() + " " + strusername + ": " + Log;
                    }

                    



                    if (ResultID == 0)
                    {
                        // A new result row goes to the server returned by GetConfigValue. It is
                        // called with the production server number and, as the third argument,
                        // that number followed by "1": "21" for server 2.
                        int intSQL_Server = Convert.ToInt32(new Omni_Class_Config().GetConfigValue("Current_Item_Result_Server", Production_Server, Production_Server.ToString() + (1).ToString()));
                        if (DictSQLSever.ContainsKey(intSQL_Server))
                        {
                            int intResultEOLID = new Omni_Class_TAN().GetSetTan("result_eol_test", DictSQLSever[intSQL_Server]);

                            lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Result_Server", ParameterValue = intSQL_Server });
                            lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Result_ID", ParameterValue = intResultEOLID });
                            // @Log is the new note alone, because this method never reads the old
                            // text.
                            lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Log", ParameterValue = Log });

                            // The link is written back on the production server, matched by SN,
                            // and true requires each statement to affect exactly one row.
                            if (new Omni_Class_MySQL().ExecuteNonQuery(DictSQLSever[intSQL_Server], lMySQLParameter, "INSERT INTO `result_eol_test` (`Result_ID`, `CreatedUserID`, `CreatedDateTime`, `ChangedUserID`, `ChangedDateTime`, `Active`, `Delete`, `Log`) VALUES (@Result_ID, @UserID, @DateTimeNow, @UserID, @DateTimeNow, 1, 0, @Log)") == 1
                                && new Omni_Class_MySQL().ExecuteNonQuery(DictSQLSever[Production_Server], lMySQLParameter, "UPDATE `pack_ids` SET `Result_Server` = @Result_Server, `Result_ID` = @Result_ID WHERE (`SN` = @SPSN) AND (`Delete` = @Delete)") == 1)
                                bool_RetVal = true;
                        }
                    }
                    else if (ResultSever != 0 & ResultID != 0)
                    {
                        lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Result_ID", ParameterValue = ResultID });
                        lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Log", ParameterValue = Log });


                        // There is no comparison with earlier text here: the stored Log is
                        // overwritten whatever it holds, as long as the row is active and not
                        // deleted.
                        if (new Omni_Class_MySQL().ExecuteNonQuery(DictSQLSever[ResultSever], lMySQLParameter, "UPDATE `result_eol_test` SET `Log` = @Log, `ChangedUserID` = @UserID, `ChangedDateTime` = @DateTimeNow WHERE (`Result_ID` = @Result_ID) AND (`Delete` = @Delete) AND (`Active` = @Active)") == 1)
                            bool_RetVal = true;
                    }
                }
            }
            catch
            {

            }
            return bool_RetVal;
        }
        /// <summary>
        /// Follows the same steps as SetLog(string, ...), except that pack_ids is matched on SPSN
        /// instead of SN, both when reading the link and when writing it back.
        /// </summary>
        public bool SetLog1(string SerialNumber, int UserID, string Log, int Production_Server)
        {
            bool bool_RetVal = false;

            try
            {
                Dictionary<int, BrineTro.Models.Omni_Model_MySQLServer> DictSQLSever = new Dictionary<int, BrineTro.Models.Omni_Model_MySQLServer>();

                DictSQLSever.Clear();
                DictSQLSever = new Omni_Class_MySQL().Get_SQLServers();

                if (DictSQLSever.ContainsKey(Production_Server))
                {
                    List<MySQLParameter> lMySQLParameter = new List<MySQLParameter>();


                    lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Delete", ParameterValue = 0 });
                    lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Active", ParameterValue = 1 });

                    int ResultSever = 0;
                    int ResultID = 0;



                    lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@SPSN", ParameterValue = SerialNumber });

                    // SPSN here, where SetLog(string, ...) matches on SN.
                    DataTable dt = new Omni_Class_MySQL().ExecuteReader(DictSQLSever[Production_Server], lMySQLParameter, "Select `Result_Server`, `Result_ID` FROM `pack_ids` WHERE (`SPSN` = @SPSN) AND (`Delete` = @Delete)");

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        DataRow dtr = dt.Rows[0];

                        if (dtr[0] != DBNull.Value && dtr[1] != DBNull.Value)
                        {
                            int.TryParse(dtr[0].ToString(), out ResultSever);
                            int.TryParse(dtr[1].ToString(), out ResultID);

                        }
                    }




                    lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@UserID", ParameterValue = UserID });
                    lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@DateTimeNow", ParameterValue = DateTime.Now });

                    if (UserID != 0)
                    {
                        string strusername = new Omni_Class_UserData().GetUserName(UserID);
                        Log = DateTime.Now.ToShortTimeString() + " " + DateTime.Now.ToShortDateString() + " " + strusername + ": " + Log;
                    }





                    if (ResultID == 0)
                    {
                        // Same configuration call as in SetLog(string, ...), so the third argument
                        // for server 2 is again "21".
                        int intSQL_Server = Convert.ToInt32(new Omni_Class_Config().GetConfigValue("Current_Item_Result_Server", Production_Server, Production_Server.ToString() + (1).ToString()));
                        if (DictSQLSever.ContainsKey(intSQL_Server))
                        {
                            int intResultEOLID = new Omni_Class_TAN().GetSetTan("result_eol_test", DictSQLSever[intSQL_Server]);

                            lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Result_Server", ParameterValue = intSQL_Server });
                            lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Result_ID", ParameterValue = intResultEOLID });
                            lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Log", ParameterValue = Log });

                            // The insert and the link update run on different servers, and true
                            // requires both to report one row.
                            if (new Omni_Class_MySQL().ExecuteNonQuery(DictSQLSever[intSQL_Server], lMySQLParameter, "INSERT INTO `result_eol_test` (`Result_ID`, `CreatedUserID`, `CreatedDateTime`, `ChangedUserID`, `ChangedDateTime`, `Active`, `Delete`, `Log`) VALUES (@Result_ID, @UserID, @DateTimeNow, @UserID, @DateTimeNow, 1, 0, @Log)") == 1
                                && new Omni_Class_MySQL().ExecuteNonQuery(DictSQLSever[Production_Server], lMySQLParameter, "UPDATE `pack_ids` SET `Result_Server` = @Result_Server, `Result_ID` = @Result_ID WHERE (`SPSN` = @SPSN) AND (`Delete` = @Delete)") == 1)
                                bool_RetVal = true;
                        }
                    }
                    else if (ResultSever != 0 & ResultID != 0)
                    {
                        lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Result_ID", ParameterValue = ResultID });
                        lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Log", ParameterValue = Log });


                        // Overwrites the stored text with this note, as SetLog(string, ...) does.
                        if (new Omni_Class_MySQL().ExecuteNonQuery(DictSQLSever[ResultSever], lMySQLParameter, "UPDATE `result_eol_test` SET `Log` = @Log, `ChangedUserID` = @UserID, `ChangedDateTime` = @DateTimeNow WHERE (`Result_ID` = @Result_ID) AND (`Delete` = @Delete) AND (`Active` = @Active)") == 1)
                            bool_RetVal = true;
                    }
                }
            }
            catch
            {

            }
            // False when the server is unknown, a write did not affect exactly one row, an
            // exception was thrown, or a linked row has Result_Server 0.
            return bool_RetVal;
        }

        /// <summary>
        /// Reads the Log of one result row directly by server number and Result_ID, without going
        /// through pack_ids. A Result_Server of 0 or below returns "" without any query.
        /// </summary>
        public string GetLog_VellaFen_66(int Result_Server, int Result_ID, bool Dummy)
        {
            string strRetVal = "";

            if (Result_Server > 0)
            {
                try
                {

                    // Get_SQLServer fetches the settings of a single server instead of the whole
                    // map that the other methods use.
                    BrineTro.Models.Omni_Model_MySQLServer lsqlS = new Omni_Class_MySQL().Get_SQLServer(Result_Server);

                    List<MySQLParameter> lMySQLParameter = new List<MySQLParameter>();

                    lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Result_ID", ParameterValue = Result_ID });

                    lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Delete", ParameterValue = 0 });
                    lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Active", ParameterValue = 1 });

                    // Only an active, undeleted row matches; any exception leaves "" as the
                    // result.
                    strRetVal = new Omni_Class_MySQL().ExecuteReaderFirstResultFirstColumn(lsqlS,lMySQLParameter, "SELECT `Log` FROM `result_eol_test` WHERE (`Result_ID` = @Result_ID) AND (`Delete` = @Delete) AND (`Active` = @Active)");
                }
                catch
                {

                }
            }

            return strRetVal;

        }
        /// <summary>
        /// Finds the result log through pack_ids by SPSN. It returns "" when key 1 is missing, the
        /// pack is unlinked, or any error occurs. OrderItemID is sent as a parameter, but no query
        /// uses it.
        /// </summary>
        public string GetLog_VellaFen_66(int OrderItemID, long SerialNumber)
        {
            string strRetVal = "";

            try
            {
                Dictionary<int, BrineTro.Models.Omni_Model_MySQLServer> DictSQLSever = new Dictionary<int, BrineTro.Models.Omni_Model_MySQLServer>();

                DictSQLSever.Clear();
                DictSQLSever = new Omni_Class_MySQL().Get_SQLServers();

                if (DictSQLSever.ContainsKey(1))
                {
                    List<MySQLParameter> lMySQLParameter = new List<MySQLParameter>();
                    lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Order_Item_ID", ParameterValue = OrderItemID });

                    lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Delete", ParameterValue = 0 });
                    lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Active", ParameterValue = 1 });

                    int ResultSever = 0;
                    int ResultID = 0;



                    // The long is sent as its decimal text so that it can be compared with SPSN.
                    lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@SPSN", ParameterValue = SerialNumber.ToString() });

                    DataTable dt = new Omni_Class_MySQL().ExecuteReader(DictSQLSever[1], lMySQLParameter, "Select `Result_Server`, `Result_ID` FROM `pack_ids` WHERE (`SPSN` = @SPSN) AND (`Delete` = @Delete)");

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        DataRow dtr = dt.Rows[0];

                        if (dtr[0] != DBNull.Value && dtr[1] != DBNull.Value)
                        {
                            int.TryParse(dtr[0].ToString(), out ResultSever);
                            int.TryParse(dtr[1].ToString(), out ResultID);

                        }
                    }


                    // Both numbers must be nonzero. The Log query then runs on the server the pack
                    // points to, which can differ from the server holding pack_ids.
                    if (ResultSever != 0 & ResultID != 0)
                    {
                        lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Result_ID", ParameterValue = ResultID });


                        // SetLog_VellaFen_66 compares the text returned here with the stored Log
                        // before it overwrites it.
                        strRetVal = new Omni_Class_MySQL().ExecuteReaderFirstResultFirstColumn(DictSQLSever[ResultSever],lMySQLParameter, "SELECT `Log` FROM `result_eol_test` WHERE (`Result_ID` = @Result_ID) AND (`Delete` = @Delete) AND (`Active` = @Active)");
                    }
                }
            }
            catch
            {

            }

            return strRetVal;

        }
        /// <summary>
        /// Same as the long overload, for a serial number given as text.
        /// </summary>
        public string GetLog_VellaFen_66(int OrderItemID, string SerialNumber)
        {
            string strRetVal = "";

            try
            {
                Dictionary<int, BrineTro.Models.Omni_Model_MySQLServer> DictSQLSever = new Dictionary<int, BrineTro.Models.Omni_Model_MySQLServer>();

                DictSQLSever.Clear();
                DictSQLSever = new Omni_Class_MySQL().Get_SQLServers();

                if (DictSQLSever.ContainsKey(1))
                {
                    List<MySQLParameter> lMySQLParameter = new List<MySQLParameter>();
                    lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Order_Item_ID", ParameterValue = OrderItemID });

                    lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Delete", ParameterValue = 0 });
                    lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Active", ParameterValue = 1 });

                    int ResultSever = 0;
                    int ResultID = 0;



                    // The text is passed unchanged, so it has to equal SPSN exactly.
                    lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@SPSN", ParameterValue = SerialNumber });

                    DataTable dt = new Omni_Class_MySQL().ExecuteReader(DictSQLSever[1], lMySQLParameter, "Select `Result_Server`, `Result_ID` FROM `pack_ids` WHERE (`SPSN` = @SPSN) AND (`Delete` = @Delete)");

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        DataRow dtr = dt.Rows[0];

                        if (dtr[0] != DBNull.Value && dtr[1] != DBNull.Value)
                        {
                            int.TryParse(dtr[0].ToString(), out ResultSever);
                            int.TryParse(dtr[1].ToString(), out ResultID);

                        }
                    }


                    // As in the long overload, a missing or zero link leaves "" as the result.
                    if (ResultSever != 0 & ResultID != 0)
                    {
                        lMySQLParameter.Add(new MySQLParameter() { ParameterName = "@Result_ID", ParameterValue = ResultID });


                        // Same read of the active, undeleted result row as in the long overload.
                        strRetVal = new Omni_Class_MySQL().ExecuteReaderFirstResultFirstColumn(DictSQLSever[ResultSever],lMySQLParameter, "SELECT `Log` FROM `result_eol_test` WHERE (`Result_ID` = @Result_ID) AND (`Delete` = @Delete) AND (`Active` = @Active)");
                    }
                }
            }
            catch
            {

            }

            return strRetVal;

        }
    }
}
