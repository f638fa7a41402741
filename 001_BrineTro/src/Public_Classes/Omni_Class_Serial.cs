/*
 * Formats production serial numbers as strings and looks up records by serial on the Dorlefen
 * connection, plus one lookup on a separately configured server. GetSerialOutgoingString formats a
 * number from the item's outgoing serial settings. GetSerialIncomingData and
 * GetItemDataIDFromSerialOutgoing map an incoming or outgoing serial to an ItemDataID. The item
 * data table is chosen by appending a suffix to o_production_item_data, passed through
 * EscapeIdentifier. The Dorlefen queries consider only rows with Active = 1 and Delete = 0, and
 * the methods return an empty string, 0 or an unfilled result object when their first lookup comes
 * back empty.
 */
using BrineTro.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrineTro.Public_Classes
{
    public class Omni_Class_Serial
    {
        /// <summary>
        /// Reads the item's prefix and target length. With no settings row for the item the result
        /// is an empty string, and an unparsable length counts as 0, so no padding is added.
        /// </summary>
        public string GetSerialOutgoingString(int ItemID, long long_SerialNumber, bool WithPraefix)
        {
            string pub_str_Return = "";

            MySQLParameterArray lst_Parameters = new MySQLParameterArray();
            lst_Parameters.Add(new MySQLParameter { ParameterName = "@Item_ID", ParameterValue = ItemID });

            Dictionary<string, string> dic_Production_Item = new Omni_Class_MySQL().ExecuteReaderFirstResultAllColumnsWithParameters("Dorlefen", "SELECT " +
                "`Batch_Serial_Praefix`, `Batch_Serial_Number`, `Batch_Serial_Number_Length` " +
                "FROM `o_production_item_batch_serial_outgoing` WHERE (`Active`= 1) AND (`Delete` = 0) " +
                 "AND (`Item_ID` = @Item_ID)", lst_Parameters);

            if (dic_Production_Item.Count > 0)
            {
                string str_Batch_Serial_Praefix = dic_Production_Item["Batch_Serial_Praefix"];

                int int_Batch_Serial_Number_Length = 0;
                int.TryParse(dic_Production_Item["Batch_Serial_Number_Length"], out int_Batch_Serial_Number_Length);

                string str_Serial_Number = long_SerialNumber.ToString();

                int int_Serial_Number_Length = str_Serial_Number.Length;

                if((int_Batch_Serial_Number_Length - int_Serial_Number_Length) > 0)
                {
                    // Pads with zeros to the set length. Example: length 6 and serial 42 add 4
                    // zeros, giving "000042". A serial already as long as the length or longer is
                    // left as it is.
                    for (int i = 0; i < (int_Batch_Serial_Number_Length - int_Serial_Number_Length); i++)
                    {
                        str_Serial_Number = "0" + str_Serial_Number;
                    }
                }

                // Example: prefix "SN", length 6 and serial 42 give "SN000042" with the prefix and
                // "000042" without it.
                if (WithPraefix)
                {
                    pub_str_Return = str_Batch_Serial_Praefix + str_Serial_Number;
                }
                else
                {
                    pub_str_Return = str_Serial_Number;
                }
            }

            return pub_str_Return;
        }
        /// <summary>
        /// Resolves an incoming serial to its item data rows, and fills the result with the
        /// outgoing serial string, the incoming serial, the order number and the creation date.
        /// </summary>
        public Omni_Model_Endtest_Result GetSerialIncomingData(int ItemID, String SerialIncomingNumber, string str_Suffix)
        {
            Omni_Model_Endtest_Result pub_Result = new Omni_Model_Endtest_Result();

            List<MySQLParameter> lst_Parameters = new List<MySQLParameter>();
            lst_Parameters.Add(new MySQLParameter { ParameterName = "@Item_ID", ParameterValue = ItemID });
            lst_Parameters.Add(new MySQLParameter { ParameterName = "@Batch_Serial_Number", ParameterValue = SerialIncomingNumber });

            // The first step finds the ItemDataID that links the incoming serial to the produced
            // data. An empty answer skips the rest and returns the unfilled result.
            string str_ItemData_ID = new Omni_Class_MySQL().ExecuteReader("Dorlefen", lst_Parameters, "SELECT " +
                   "`ItemDataID` FROM `o_production_item_batch_serial_incoming` WHERE (`Active`= 1) AND (`Delete` = 0) " +
                   "AND (`ItemID` = @Item_ID) AND (`Batch_Serial_Number` = @Batch_Serial_Number)");

            if (str_ItemData_ID.Trim() != "")
            {
                int int_ItemData_ID = 0;
                int.TryParse(str_ItemData_ID.Trim(), out int_ItemData_ID);

                MySQLParameterArray lst_ItemData_Parameters = new MySQLParameterArray();
                lst_ItemData_Parameters.Add(new MySQLParameter { ParameterName = "@ItemDataID", ParameterValue = str_ItemData_ID });

                // The suffix is appended inside the backticks, so it selects among tables whose
                // names start with o_production_item_data. The rows are keyed by ID.
                Dictionary<int, Dictionary<string, string>> dic_Production_Item_Data = new Omni_Class_MySQL().ExecuteReaderAllResultAllColumnsWithParameters("Dorlefen", 
                    "Select `ID`, `Order_Item_ID`, `Batch_Serial_Number_Outgoing`, `Batch_Serial_Number_Outgoing_String`, `CreatedDateTime`, `Machine` " +
                    "from `o_production_item_data" + EscapeIdentifier(str_Suffix) + "` where (`Active` = 1) AND (`Delete` = 0) AND (`ItemDataID` = @ItemDataID) " +
                    "order by `Batch_Serial_Number_Outgoing` DESC", "ID", lst_ItemData_Parameters);

                // Each pass overwrites the same result fields, so the returned values come from
                // the last row enumerated.
                foreach (Dictionary<string, string> dic_ItemData in dic_Production_Item_Data.Values)
                {
                    int int_ItemData_ID_SN = 0;
                    int.TryParse(dic_ItemData["ID"], out int_ItemData_ID_SN);

                    int int_Order_Item_ID = 0;
                    int.TryParse(dic_ItemData["Order_Item_ID"], out int_Order_Item_ID);

                    long long_Batch_Serial_Number_Outgoing = 0;
                    long.TryParse(dic_ItemData["Batch_Serial_Number_Outgoing"], out long_Batch_Serial_Number_Outgoing);

                    DateTime dt_CreatedDateTime = new DateTime();
                    DateTime.TryParse(dic_ItemData["CreatedDateTime"], out dt_CreatedDateTime);

                    string str_Batch_Serial_Number_Outgoing_String = dic_ItemData["Batch_Serial_Number_Outgoing_String"];

                    pub_Result.pub_str_SerialNumberPack = str_Batch_Serial_Number_Outgoing_String;

                    pub_Result.pub_str_SerialNumberuC = SerialIncomingNumber;

                    // The order number takes two lookups. GetOrderID maps the row's Order_Item_ID,
                    // which is 0 if it failed to parse, to an order ID, and that ID is then
                    // matched against active orders.
                    pub_Result.pub_str_OrderNumber = 
                    new Omni_Class_MySQL().ExecuteReaderFirstResultFirstColumnWithParameter("Dorlefen",
                            "SELECT `Order_Number` FROM `o_production_order` WHERE (`Active` = 1) AND (`Delete` = 0) " +
                            "AND (`Order_ID` = @Order_ID)",
                            new MySQLParameter { ParameterName = "@Order_ID", ParameterValue = new Omni_Class_GetProduceIDsAndNumbers().GetOrderID(int_Order_Item_ID) });

                    // CreatedDateTime becomes the manufacturing date. An unparsable value leaves
                    // DateTime's default.
                    pub_Result.pub_dt_ManufacturingDate = dt_CreatedDateTime;
                }
            }

            return pub_Result;
        }
        /// <summary>
        /// Reverses the outgoing formatting by finding the ItemDataID stored with a given outgoing
        /// serial string in the suffixed table. Returns 0 when nothing matches or the value is not
        /// a number.
        /// </summary>
        public int GetItemDataIDFromSerialOutgoing(int ItemID, string SerialOutgoing_String, string str_Suffix)
        {
            int pub_int_Return = 0;

            List<MySQLParameter> lst_Parameters = new List<MySQLParameter>();
            lst_Parameters.Add(new MySQLParameter { ParameterName = "@Item_ID", ParameterValue = ItemID });
            lst_Parameters.Add(new MySQLParameter { ParameterName = "@Batch_Serial_Number_Outgoing_String", ParameterValue = SerialOutgoing_String });

            string str_ItemData_ID = new Omni_Class_MySQL().ExecuteReader("Dorlefen", lst_Parameters, "SELECT " +
                   "`ItemDataID` FROM `o_production_item_data"+EscapeIdentifier(str_Suffix)+"` WHERE (`Active`= 1) AND (`Delete` = 0) " +
                   "AND (`ItemID` = @Item_ID) AND (`Batch_Serial_Number_Outgoing_String` = @Batch_Serial_Number_Outgoing_String)");

            if(str_ItemData_ID.Trim() != "")
            {
                int.TryParse(str_ItemData_ID.Trim(), out pub_int_Return);
            }

            return pub_int_Return;
        }

        /// <summary>
        /// Reads from the server configuration with id 1, not from the Dorlefen connection. Only the
        /// Delete flag is checked here, not Active.
        /// </summary>
        public string GetVellaFenMACIDFromSerial(string SerialNumber)
        {
            // The server settings for id 1 are read first, and the query below runs against that
            // server.
            Omni_Model_MySQLServer omni_Model_MySQLServer = new Omni_Class_MySQL().Get_SQLServer(1);

            List<MySQLParameter> lst_Parameters = new List<MySQLParameter>();
            lst_Parameters.Add(new MySQLParameter { ParameterName = "@SPSN", ParameterValue = SerialNumber });
            // Delete = 0 is passed as a parameter rather than written into the SQL. The serial is
            // matched against the SPSN column.
            lst_Parameters.Add(new MySQLParameter { ParameterName = "@Delete", ParameterValue = 0 });

            return new Omni_Class_MySQL().ExecuteReaderFirstResultFirstColumn(omni_Model_MySQLServer, lst_Parameters, "SELECT `WLAN_MAC_ID` FROM " +
                   "`pack_ids` WHERE (`Delete` = @Delete) AND (`SPSN` = @SPSN)");
        }

        /// <summary>
        /// Doubles backticks in the same way as in Omni_Class_Save; here it applies to the table
        /// suffix, so a`b becomes a``b.
        /// </summary>
        private static string EscapeIdentifier(string name)
        {
            return (name ?? "").Replace("`", "``");
        }
    }
}
