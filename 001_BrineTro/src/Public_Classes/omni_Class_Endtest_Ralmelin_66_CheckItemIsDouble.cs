/*
 * Validates a scanned pack serial before its voltage measurement is stored.
 * CheckItemIsDoubleAndSave looks the serial up in o_production_item_batch_serial_line_66. It
 * checks that the row's SU, CU, MACID, WLANSN and CANID are not shared with other rows, that the
 * pack was not measured under this order item, and that it belongs to the given order or customer
 * order. Only then does DataSetInto_o_production_item_data write the record. Both methods report
 * through the shared result field. A duplicate CAN ID goes to the AuthenticationByDoubleCANID
 * subscriber, which may allow it through the public flag.
 */
using BrineTro.Models;

using System;
using System.Collections.Generic;

namespace BrineTro.Public_Classes
{
    public class omni_Class_Endtest_Ralmelin_66_CheckItemIsDouble
    {
        /// <summary>
        /// Each check starts a new result object, filled in by both that method and the save step.
        /// Callers read the fail flag, message and code from it.
        /// </summary>
        private Omni_Model_Result pri_omni_Model_Result = new Omni_Model_Result();

        /// <summary>
        /// Set by the AuthenticationByDoubleCANID subscriber to approve a duplicate CAN ID. This
        /// class never resets it, so once true, the same instance skips the CAN ID duplicate check
        /// on later calls, and every later save logs the approval again.
        /// </summary>
        public bool pub_bool_Allow_Double_CANIDs = false;
        /// <summary>
        /// User recorded in the approval log entry when a duplicate CAN ID is allowed; this class
        /// only reads it.
        /// </summary>
        public int pub_int_Allow_Double_CANIDs_UserID = 0;

        /// <summary>
        /// Raised synchronously with the duplicate CAN ID. The flag is read right after the
        /// handlers return, so a handler must set it before returning.
        /// </summary>
        public delegate void AuthenticationByDoubleCANID_Delegate(object sender, string str_CANID);
        public event AuthenticationByDoubleCANID_Delegate AuthenticationByDoubleCANID;

        public omni_Class_Endtest_Ralmelin_66_CheckItemIsDouble()
        {
        }

        /// <summary>
        /// Each call replaces the shared result, so a result returned earlier is not written to by
        /// later calls. A measurement of 0 or less, or a blank serial, skips every check and
        /// returns the fresh result unchanged. A null serial or order number throws inside the try
        /// and ends as code 292. Codes: 201 serial unknown, 212 serial row found several times, 207
        /// to 211 duplicate components, 202 already measured, 206 no order number, 203 and 205
        /// order mismatches.
        /// </summary>
        public Omni_Model_Result CheckItemIsDoubleAndSave(int int_UserID, int int_OrderItemID, string str_SPSN, string str_OrderNumber, string str_CustomOrderNumber, double double_Measuring,string str_BarCode ,string str_Suffix)
        {
            pri_omni_Model_Result = new Omni_Model_Result();
            try
            {
                // The non-short-circuit & evaluates both sides, so str_SPSN.Trim() runs even when
                // the measurement is 0 or less.
                if ( double_Measuring > 0 & str_SPSN.Trim() != "" )
                {
                    List<MySQLParameter> list_MySQLparameters1 = new List<MySQLParameter>();
                    list_MySQLparameters1.Add(new MySQLParameter() { ParameterName = "@SPSN", ParameterValue = str_SPSN });

                    // The parameter list only grows as the checks proceed, and each later query
                    // receives all parameters added before it.
                    object objectResult = new Omni_Class_MySQL().ExecuteScalar("Dorlefen", list_MySQLparameters1, "SELECT COUNT(ID) FROM o_production_item_batch_serial_line_66 WHERE `SPSN` = @SPSN");

                    if ( objectResult != null )
                    {
                        int int_SPSN_Count = 0;
                        // A count that fails to parse leaves 0, which is then handled like an
                        // unknown serial (201).
                        int.TryParse(objectResult.ToString(), out int_SPSN_Count);

                        switch ( int_SPSN_Count )
                        {
                            case 0:
                                pri_omni_Model_Result.pub_bool_Result_Fail = true;
                                pri_omni_Model_Result.pub_string_Result_Fail_Message = "Seriennummer " + str_SPSN + " wurde nicht gefunden!";
                                pri_omni_Model_Result.pub_int_Result_Fail_Code = 201;
                                break;

                            // Exactly one serial row: each identifier stored on it is counted
                            // across the whole table, and a count above 1 means another row shares
                            // that value.
                            case 1:
                                bool blDoubleSU = false;
                                bool blDoubleCU = false;
                                bool blDoubleMacID = false;
                                bool blDoubleWLAN = false;
                                bool blDoubleCANID = false;

                                string str_SU = "";
                                string str_CU = "";
                                string str_MacID = "";
                                string str_WLANSN = "";
                                string str_CANID = "";

                                // Reads the SU of this serial's row. A blank SU skips every later
                                // component check, so the pack then goes straight to the order
                                // checks.
                                str_SU = new Omni_Class_MySQL().ExecuteReader("Dorlefen", list_MySQLparameters1, "SELECT `SU` FROM o_production_item_batch_serial_line_66 WHERE (`SPSN` = @SPSN)");

                                if ( str_SU.Trim() != "" )
                                {
                                    list_MySQLparameters1.Add(new MySQLParameter() { ParameterName = "@SU", ParameterValue = str_SU.Trim() });
                                    objectResult = new Omni_Class_MySQL().ExecuteScalar("Dorlefen", list_MySQLparameters1, "SELECT COUNT(ID) FROM o_production_item_batch_serial_line_66 WHERE (`SU` = @SU)");

                                    if ( objectResult != null )
                                    {
                                        int int_Count = 0;
                                        int.TryParse(objectResult.ToString(), out int_Count);
                                        // Unlike the checks below, a duplicate SU does not stop
                                        // the chain: the CU check still runs, but the SU error is
                                        // the one reported.
                                        blDoubleSU = int_Count > 1;

                                        str_CU = new Omni_Class_MySQL().ExecuteReader("Dorlefen", list_MySQLparameters1, "SELECT `CU` FROM o_production_item_batch_serial_line_66 WHERE (`SPSN` = @SPSN)");

                                        if ( str_CU.Trim() != "" )
                                        {
                                            list_MySQLparameters1.Add(new MySQLParameter() { ParameterName = "@CU", ParameterValue = str_CU.Trim() });
                                            objectResult = new Omni_Class_MySQL().ExecuteScalar("Dorlefen", list_MySQLparameters1, "SELECT COUNT(ID) FROM o_production_item_batch_serial_line_66 WHERE (`CU` = @CU)");

                                            if ( objectResult != null )
                                            {
                                                int_Count = 0;
                                                int.TryParse(objectResult.ToString(), out int_Count);

                                                // From CU on, a duplicate ends the chain, so at most
                                                // one of the CU, MACID, WLANSN and CANID flags is
                                                // set. A blank value also ends the chain, without an
                                                // error.
                                                if ( int_Count > 1 )
                                                {
                                                    blDoubleCU = true;
                                                }
                                                else
                                                {
                                                    // MACID, WLANSN and CANID are each read from this
                                                    // serial's row and counted across the table, in the
                                                    // same way as SU and CU.
                                                    str_MacID = new Omni_Class_MySQL().ExecuteReader("Dorlefen", list_MySQLparameters1, "SELECT `MACID` FROM o_production_item_batch_serial_line_66 WHERE (`SPSN` = @SPSN)");

                                                    if ( str_MacID.Trim() != "" )
                                                    {
                                                        list_MySQLparameters1.Add(new MySQLParameter() { ParameterName = "@MACID", ParameterValue = str_MacID.Trim() });
                                                        objectResult = new Omni_Class_MySQL().ExecuteScalar("Dorlefen", list_MySQLparameters1, "SELECT COUNT(ID) FROM o_production_item_batch_serial_line_66 WHERE (`MACID` = @MACID)");

                                                        if ( objectResult != null )
                                                        {
                                                            int_Count = 0;
                                                            int.TryParse(objectResult.ToString(), out int_Count);

                                                            if ( int_Count > 1 )
                                                            {
                                                                blDoubleMacID = true;
                                                            }
                                                            else
                                                            {
                                                                str_WLANSN = new Omni_Class_MySQL().ExecuteReader("Dorlefen", list_MySQLparameters1, "SELECT `WLANSN` FROM o_production_item_batch_serial_line_66 WHERE (`SPSN` = @SPSN)");

                                                                if ( str_WLANSN.Trim() != "" )
                                                                {
                                                                    list_MySQLparameters1.Add(new MySQLParameter() { ParameterName = "@WLANSN", ParameterValue = str_WLANSN.Trim() });
                                                                    objectResult = new Omni_Class_MySQL().ExecuteScalar("Dorlefen", list_MySQLparameters1, "SELECT COUNT(ID) FROM o_production_item_batch_serial_line_66 WHERE (`WLANSN` = @WLANSN)");

                                                                    if ( objectResult != null )
                                                                    {
                                                                        int_Count = 0;
                                                                        int.TryParse(objectResult.ToString(), out int_Count);

                                                                        if ( int_Count > 1 )
                                                                        {
                                                                            blDoubleWLAN = true;
                                                                        }
                                                                        else
                                                                        {
                                                                            str_CANID = new Omni_Class_MySQL().ExecuteReader("Dorlefen", list_MySQLparameters1, "SELECT `CANID` FROM o_production_item_batch_serial_line_66 WHERE (`SPSN` = @SPSN)");

                                                                            if ( str_CANID.Trim() != "" )
                                                                            {
                                                                                list_MySQLparameters1.Add(new MySQLParameter() { ParameterName = "@CANID", ParameterValue = str_CANID.Trim() });
                                                                                int_Count = 0;
                                                                                // Convert.ToString turns a null scalar into an empty
                                                                                // string. That fails to parse and leaves the count
                                                                                // at 0, so a missing result counts as no duplicate.
                                                                                int.TryParse(Convert.ToString(new Omni_Class_MySQL().ExecuteScalar("Dorlefen", list_MySQLparameters1, "SELECT COUNT(ID) FROM o_production_item_batch_serial_line_66 WHERE (`CANID` = @CANID)")), out int_Count);

                                                                                // A duplicate CAN ID may be approved: the event asks the
                                                                                // caller, who sets pub_bool_Allow_Double_CANIDs.
                                                                                if ( int_Count > 1 & this.pub_bool_Allow_Double_CANIDs == false )
                                                                                {
                                                                                    AuthenticationByDoubleCANID?.Invoke(this, str_CANID);
                                                                                    // The flag is read again after the handlers ran. If
                                                                                    // it is still false, or there is no subscriber, the
                                                                                    // CAN ID is marked as duplicate (211).
                                                                                    blDoubleCANID = !this.pub_bool_Allow_Double_CANIDs;
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // All five flags must be false before the measurement and order
                                // checks run. Otherwise the else-if chain below reports only the
                                // first duplicate, in the order SU, CU, MACID, WLANSN, CANID.
                                if ( blDoubleSU == false & blDoubleCU == false & blDoubleMacID == false & blDoubleWLAN == false & blDoubleCANID == false )
                                {
                                    list_MySQLparameters1.Add(new MySQLParameter() { ParameterName = "@Order_Item_ID", ParameterValue = int_OrderItemID });

                                    // Counts earlier measurement rows for this serial under the
                                    // same order item. 0 allows saving and 1 or more means this
                                    // pack was already measured (code 202).
                                    objectResult = new Omni_Class_MySQL().ExecuteScalar("Dorlefen", list_MySQLparameters1, "SELECT COUNT(ID) FROM `o_production_item_data" + Omni_Class_Endtest_Result.SanitizeSuffix(str_Suffix) + "` WHERE (`Batch_Serial_Number_Outgoing_String` = @SPSN) AND (`Order_Item_ID` = @Order_Item_ID)");

                                    if ( objectResult != null )
                                    {
                                        int int_Measured_Count = 0;
                                        int.TryParse(objectResult.ToString(), out int_Measured_Count);

                                        switch ( int_Measured_Count )
                                        {
                                            case 0:
                                                // A blank order number cannot be matched and fails
                                                // with code 206, without a query.
                                                if ( str_OrderNumber.Trim() != "" )
                                                {
                                                    list_MySQLparameters1.Add(new MySQLParameter() { ParameterName = "@OrderNumber", ParameterValue = str_OrderNumber.Trim() });
                                                    // Matches the serial row's OrderNumber exactly: one
                                                    // row saves, zero falls back to the customer order
                                                    // number, and more than one gives code 205.
                                                    objectResult = new Omni_Class_MySQL().ExecuteScalar("Dorlefen", list_MySQLparameters1, "SELECT COUNT(ID) FROM o_production_item_batch_serial_line_66 WHERE (`SPSN` = @SPSN) AND (`OrderNumber`= @OrderNumber)");
                                                    if ( objectResult != null )
                                                    {
                                                        int int_Order_Count = 0;
                                                        int.TryParse(objectResult.ToString(), out int_Order_Count);

                                                        switch ( int_Order_Count )
                                                        {
                                                            case 0:
                                                                bool blCustomOrderChecked = false;
                                                                // A null customer order number passes this test, and
                                                                // the IndexOf call then throws, ending as code 292.
                                                                if (str_CustomOrderNumber != "")
                                                                {
                                                                    // Keeps only the text after the first "/", when there
                                                                    // is any, and matches it as a prefix. For example,
                                                                    // "12/345" becomes the pattern "345%", which matches
                                                                    // order "3456".
                                                                    if (str_CustomOrderNumber.IndexOf("/") > -1 & str_CustomOrderNumber.IndexOf("/") + 1 < str_CustomOrderNumber.Length)
                                                                    {
                                                                        str_CustomOrderNumber = str_CustomOrderNumber.Substring(str_CustomOrderNumber.IndexOf("/") + 1);
                                                                    }

                                                                    // If "/" is the last character, as in "12/", nothing
                                                                    // is cut and the pattern becomes "12/%".
                                                                    list_MySQLparameters1.Add(new MySQLParameter() { ParameterName = "@CustomOrderNumber", ParameterValue = str_CustomOrderNumber + "%" });
                                                                    objectResult = new Omni_Class_MySQL().ExecuteScalar("Dorlefen", list_MySQLparameters1, "SELECT COUNT(ID) FROM o_production_item_batch_serial_line_66 WHERE (`SPSN` = @SPSN) AND (`OrderNumber` like @CustomOrderNumber)");

                                                                    // Only a non-null scalar marks the customer order as
                                                                    // checked; a null result falls through to the plain
                                                                    // code 203 below.
                                                                    if (objectResult != null)
                                                                    {
                                                                        blCustomOrderChecked = true;

                                                                        int int_CustomOrder_Count = 0;
                                                                        int.TryParse(objectResult.ToString(), out int_CustomOrder_Count);

                                                                        switch (int_CustomOrder_Count)
                                                                        {
                                                                            case 0:
                                                                                pri_omni_Model_Result.pub_bool_Result_Fail = true;
                                                                                // The message ends with a customer-order marker that
                                                                                // tells it apart from the plain 203 message below.
                                                                                pri_omni_Model_Result.pub_string_Result_Fail_Message = "" + pri_omni_Model_Result.pub_string_Result_Fail_Message + "ACHTUNG!\r\nDer Datensatz wurde unter einem anderen Auftrag gespeichert!\r\nDer aktuelle Datensatz wurde nicht gespeichert!\r\nInformieren Sie den Produktionsleiter!\r\n(Fehler bei Kundenabrufnummer)";
                                                                                pri_omni_Model_Result.pub_int_Result_Fail_Code = 203;
                                                                                break;
                                                                            case 1:
                                                                                DataSetInto_o_production_item_data(int_UserID, int_OrderItemID, str_SPSN, double_Measuring, str_OrderNumber, str_SU, str_BarCode, str_Suffix);
                                                                                break;
                                                                            default:
                                                                                pri_omni_Model_Result.pub_bool_Result_Fail = true;
                                                                                pri_omni_Model_Result.pub_string_Result_Fail_Message = "" + pri_omni_Model_Result.pub_string_Result_Fail_Message + "ACHTUNG!\r\nEs sind mehrere Datensätze vorhanden!\r\nDer aktuelle Datensatz wurde nicht gespeichert!\r\nInformieren Sie den Produktionsleiter!\r\n(Fehler bei Kundenabrufnummer)";
                                                                                pri_omni_Model_Result.pub_int_Result_Fail_Code = 205;
                                                                                break;
                                                                        }
                                                                    }
                                                                }

                                                                // Reached when the customer order number is empty or
                                                                // its query returned null: the pack is reported as
                                                                // stored under another order, code 203.
                                                                if (blCustomOrderChecked == false)
                                                                {
                                                                    pri_omni_Model_Result.pub_bool_Result_Fail = true;
                                                                    pri_omni_Model_Result.pub_string_Result_Fail_Message = "ACHTUNG!\r\nDer Datensatz wurde unter einem anderen Auftrag gespeichert!\r\nDer aktuelle Datensatz wurde nicht gespeichert!\r\nInformieren Sie den Produktionsleiter!";
                                                                    pri_omni_Model_Result.pub_int_Result_Fail_Code = 203;
                                                                }
                                                                break;
                                                            case 1:
                                                                DataSetInto_o_production_item_data(int_UserID, int_OrderItemID, str_SPSN, double_Measuring, str_OrderNumber, str_SU, str_BarCode, str_Suffix);
                                                                break;
                                                            default:
                                                                pri_omni_Model_Result.pub_bool_Result_Fail = true;
                                                                pri_omni_Model_Result.pub_string_Result_Fail_Message = "ACHTUNG!\r\nEs sind mehrere Datensätze vorhanden!\r\nDer aktuelle Datensatz wurde nicht gespeichert!\r\nInformieren Sie den Produktionsleiter!";
                                                                pri_omni_Model_Result.pub_int_Result_Fail_Code = 205;
                                                                break;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    pri_omni_Model_Result.pub_bool_Result_Fail = true;
                                                    pri_omni_Model_Result.pub_string_Result_Fail_Message = "ACHTUNG!\r\nDie Seriennummer wurde unter dieser Auftragsnummer noch nicht produziert!\r\nInformieren Sie den Produktionsleiter!";
                                                    pri_omni_Model_Result.pub_int_Result_Fail_Code = 206;
                                                }
                                                break;

                                            // Any earlier measurement row for this serial and
                                            // order item, whether one or several, gives code 202.
                                            case 1:
                                            default:
                                                pri_omni_Model_Result.pub_bool_Result_Fail = true;
                                                pri_omni_Model_Result.pub_string_Result_Fail_Message = "ACHTUNG!\r\nBei einem Akku-Pack mit dieser Seriennummer\r\nwurde bereits die Spannung gemessen!\r\nEs gibt ein weiteres Pack mit gleicher Seriennummer!\r\nDer aktuelle Datensatz wurde nicht gespeichert!\r\nInformieren Sie den Produktionsleiter!";
                                                pri_omni_Model_Result.pub_int_Result_Fail_Code = 202;
                                                break;
                                        }
                                    }
                                }
                                else if ( blDoubleSU == true )
                                {
                                    pri_omni_Model_Result.pub_bool_Result_Fail = true;
                                    pri_omni_Model_Result.pub_string_Result_Fail_Message = "ACHTUNG!\r\nEs sind doppelte Schutzschaltungen (SU)\r\nvorhanden! Nummer: " + str_SU + "\r\nDer aktuelle Datensatz wurde nicht gespeichert!\r\nInformieren Sie den Produktionsleiter!";
                                    pri_omni_Model_Result.pub_int_Result_Fail_Code = 207;
                                }
                                else if ( blDoubleCU == true )
                                {
                                    pri_omni_Model_Result.pub_bool_Result_Fail = true;
                                    pri_omni_Model_Result.pub_string_Result_Fail_Message = "ACHTUNG!\r\nEs sind doppelte Ladeplatinen (CU)\r\nvorhanden! Nummer: " + str_CU + "\r\nDer aktuelle Datensatz wurde nicht gespeichert!\r\nInformieren Sie den Produktionsleiter!";
                                    pri_omni_Model_Result.pub_int_Result_Fail_Code = 208;
                                }
                                else if ( blDoubleMacID == true )
                                {
                                    pri_omni_Model_Result.pub_bool_Result_Fail = true;
                                    pri_omni_Model_Result.pub_string_Result_Fail_Message = "ACHTUNG!\r\nEs sind doppelte MAC-Adressen (MACID)\r\nvorhanden! Nummer: " + str_MacID + "\r\nDer aktuelle Datensatz wurde nicht gespeichert!\r\nInformieren Sie den Produktionsleiter!";
                                    pri_omni_Model_Result.pub_int_Result_Fail_Code = 209;
                                }
                                else if ( blDoubleWLAN == true )
                                {
                                    pri_omni_Model_Result.pub_bool_Result_Fail = true;
                                    pri_omni_Model_Result.pub_string_Result_Fail_Message = "ACHTUNG!\r\nEs sind doppelte WLAN-Seriennummern (WLANSN)\r\nvorhanden! Nummer: " + str_WLANSN + "\r\nDer aktuelle Datensatz wurde nicht gespeichert!\r\nInformieren Sie den Produktionsleiter!";
                                    pri_omni_Model_Result.pub_int_Result_Fail_Code = 210;
                                }
                                else if ( blDoubleCANID == true )
                                {
                                    pri_omni_Model_Result.pub_bool_Result_Fail = true;
                                    pri_omni_Model_Result.pub_string_Result_Fail_Message = "ACHTUNG!\r\nEs sind doppelte CAN-IDs\r\nvorhanden! Nummer: " + str_CANID + "\r\nDer aktuelle Datensatz wurde nicht gespeichert!\r\nInformieren Sie den Produktionsleiter!";
                                    pri_omni_Model_Result.pub_int_Result_Fail_Code = 211;
                                }
                                break;

                            // Two or more rows with the same pack serial in the serial table:
                            // nothing further is checked, code 212.
                            default:
                                pri_omni_Model_Result.pub_bool_Result_Fail = true;
                                pri_omni_Model_Result.pub_string_Result_Fail_Message = "ACHTUNG!\r\nEs sind mehrere Datensätze vorhanden!\r\nDer aktuelle Datensatz wurde nicht gespeichert!\r\nInformieren Sie den Produktionsleiter!";
                                pri_omni_Model_Result.pub_int_Result_Fail_Code = 212;

                                break;
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                // Any exception in the checks, including those thrown by Trim or IndexOf on null,
                // becomes code 292. Exceptions inside the save step are caught there and never
                // reach this handler.
                pri_omni_Model_Result.pub_bool_Result_Fail = true;
                pri_omni_Model_Result.pub_string_Result_Fail_Message = "ACHTUNG!\r\nDer Datensatz konnte nicht abgespeichert werden!\r\nInformieren Sie den Produktionsleiter!\r\nDer Test wird nun beendet!\r\nFolgender Fehler war vorhanden:\r\n" + ex.Message;
                pri_omni_Model_Result.pub_int_Result_Fail_Code = 292;
            }

            return pri_omni_Model_Result;
        }
                
        /// <summary>
        /// Writes the measurement row and its result, logs the step, flags the label for printing
        /// and links the serial row to the new record. It returns nothing; failures go into the
        /// shared result field as codes 213 to 215, so it relies on CheckItemIsDoubleAndSave having
        /// created that result for the current call.
        /// </summary>
        private void DataSetInto_o_production_item_data(int int_UserID, int int_OrderItemID, string str_SPSN, double double_Measuring, string str_OrderNumber, string str_SUSerial, string BarCode, string str_Suffix)
        {
            try
            {
                Int64 long_SPSN = 0;
                // A serial that is not a whole number within Int64 range leaves 0. That 0 goes
                // into the numeric column and the log calls, while the text column keeps the
                // original string.
                Int64.TryParse(str_SPSN, out long_SPSN);

                // The order item's item ID selects the customer item number, read from o_base_item
                // rows that are active and not deleted.
                int int_ItemID = new Omni_Class_GetProduceIDsAndNumbers().GetItemID(int_OrderItemID);

                string str_CustomerItemNumber = new Omni_Class_MySQL().ExecuteReaderFirstResultFirstColumnWithParameter("Dorlefen","SELECT `Item_Number_Customer` FROM `o_base_item` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Item_ID` = @Item_ID)",new MySQLParameter() { ParameterName = "@Item_ID",ParameterValue = int_ItemID });

                Omni_Model_Endtest_Result omni_Model_Endtest_Result1 = new Omni_Model_Endtest_Result();
                // The result holds a single sub-result, at position 0.
                omni_Model_Endtest_Result1.pub_dic_Results = new Omni_Model_Endtest_Sub_Result[1];
                
                Omni_Model_Endtest_Sub_Result omni_Model_Endtest_Sub_Result1 = new Omni_Model_Endtest_Sub_Result();
                omni_Model_Endtest_Sub_Result1.pub_int_Pos = 0;
                omni_Model_Endtest_Sub_Result1.pub_str_Description = "Akku-Spannung";
                omni_Model_Endtest_Sub_Result1.pub_str_Unit = "V";
                // The minimum and maximum are fixed here and stored with the measured value in the
                // sub-result.
                omni_Model_Endtest_Sub_Result1.pub_double_Limit_Min = 7.95;
                omni_Model_Endtest_Sub_Result1.pub_double_Limit_Max = 8.25;
                omni_Model_Endtest_Sub_Result1.pub_double_Value = double_Measuring;                                
                omni_Model_Endtest_Sub_Result1.pub_str_Result = "PASS";
                omni_Model_Endtest_Sub_Result1.pub_bool_Result = true;
                omni_Model_Endtest_Result1.pub_dic_Results[0] = omni_Model_Endtest_Sub_Result1;

                omni_Model_Endtest_Result1.pub_str_Type = "Ralmelin 66 Endtest Spannungsmessung";

                omni_Model_Endtest_Result1.pub_dt_ManufacturingDate = DateTime.Now;
                                
                omni_Model_Endtest_Result1.pub_str_ItemCustomerNumber = str_CustomerItemNumber;

                // The SU serial read by the caller is stored in pub_str_SerialNumberuC.
                omni_Model_Endtest_Result1.pub_str_SerialNumberuC = str_SUSerial;
                omni_Model_Endtest_Result1.pub_str_OrderNumber = str_OrderNumber;
                omni_Model_Endtest_Result1.pub_bool_OverallPass = true;
                omni_Model_Endtest_Result1.pub_str_ErrorDescription = "";

                omni_Model_Endtest_Result1.pub_str_BarCode = BarCode;

                omni_Model_Endtest_Result1.pub_str_SerialNumberPack = str_SPSN;

                // GetSetTan supplies the new ItemDataID before the insert; the same ID is then
                // used for the result, the label flag and the serial-row update.
                int int_ItemDataID = new Omni_Class_TAN().GetSetTan("o_production_item_data");
                
                List<MySQLParameter> list_MySQLparameters1 = new List<MySQLParameter>();
                list_MySQLparameters1.Add(new MySQLParameter() { ParameterName = "@Batch_Serial_Number_Outgoing", ParameterValue = long_SPSN });
                list_MySQLparameters1.Add(new MySQLParameter() { ParameterName = "@Order_Item_ID", ParameterValue = int_OrderItemID });

                list_MySQLparameters1.Add(new MySQLParameter() { ParameterName = "@ItemDataID", ParameterValue = int_ItemDataID });
                list_MySQLparameters1.Add(new MySQLParameter() { ParameterName = "@UserID", ParameterValue = int_UserID });
                list_MySQLparameters1.Add(new MySQLParameter() { ParameterName = "@DateTimeNow", ParameterValue = DateTime.Now });
                // The serial is stored twice, as the parsed number and as the original string; the
                // caller's measured-count query matches on the string.
                list_MySQLparameters1.Add(new MySQLParameter() { ParameterName = "@Batch_Serial_Number_Outgoing_String", ParameterValue = str_SPSN });
                             
                // Records the name of the computer running the save.
                list_MySQLparameters1.Add(new MySQLParameter() { ParameterName = "@Machine", ParameterValue = System.Environment.MachineName });

                list_MySQLparameters1.Add(new MySQLParameter() { ParameterName = "@SPSN", ParameterValue = str_SPSN });

                // The follow-up steps run only when the insert reports exactly one row. They run
                // in order, and an exception in any of them stops the rest and gives code 213.
                if ( new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", list_MySQLparameters1, "INSERT INTO `o_production_item_data" + Omni_Class_Endtest_Result.SanitizeSuffix(str_Suffix) + "` (`ItemDataID`, `CreatedUserID`, `CreatedDateTime`, `ChangedUserID`, `ChangedDateTime`, `Active`, `Delete`, `Batch_Serial_Number_Outgoing`, `Batch_Serial_Number_Outgoing_String`, `Order_Item_ID`, `Machine`) VALUES (@ItemDataID, @UserID, @DateTimeNow, @UserID, @DateTimeNow, 1, 0, @Batch_Serial_Number_Outgoing, @Batch_Serial_Number_Outgoing_String, @Order_Item_ID, @Machine)") == 1 )
                {
                    // Stores the sub-result and header data for the new ItemDataID, passing the
                    // same suffix as the insert.
                    new Omni_Class_Endtest_Result().SetResult(int_ItemDataID, omni_Model_Endtest_Result1, str_Suffix);
                  
                    new Omni_Class_Production_Item_Log().SetLog(int_OrderItemID, long_SPSN, int_UserID, "Spannung gemessen, Seriennummer gescannt");

                    // Logs the approval under the approving user rather than the tester, on every
                    // save while the flag stays true.
                    if ( this.pub_bool_Allow_Double_CANIDs == true )
                    {
                        new Omni_Class_Production_Item_Log().SetLog(int_OrderItemID, long_SPSN, this.pub_int_Allow_Double_CANIDs_UserID, "ACHTUNG! Doppelte CAN-ID zugelassen!");
                    }

                    // Marks the new record for label printing, with the same suffix as the insert.
                    new Omni_Class_Production_Item_Label_Print_Flag().SetLabelPrintFlag(int_ItemDataID, true, str_Suffix);

                    // Links the serial row to the new record through ItemDataID. Zero rows changed
                    // gives code 214 and more than one gives 215; both come after the data row,
                    // result, logs and label flag were already written.
                    int int_Return = new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", list_MySQLparameters1, "UPDATE o_production_item_batch_serial_line_66 SET `ItemDataID` = @ItemDataID WHERE (`SPSN` = @SPSN)");
                    if ( int_Return == 0 )
                    {
                        pri_omni_Model_Result.pub_bool_Result_Fail = true;
                        pri_omni_Model_Result.pub_string_Result_Fail_Message = "Datensatz konnte nicht abgespeichert werden!\r\nBitte informieren Sie den Produktionsleiter!";
                        pri_omni_Model_Result.pub_int_Result_Fail_Code = 214;

                    }
                    if ( int_Return > 1 )
                    {
                        pri_omni_Model_Result.pub_bool_Result_Fail = true;
                        pri_omni_Model_Result.pub_string_Result_Fail_Message = "Es gibt doppelte Datensätze!\r\nBitte informieren Sie den Produktionsleiter!";
                        pri_omni_Model_Result.pub_int_Result_Fail_Code = 215;
                    }
                }
            }
            catch ( Exception ex )
            {
                // Failures here set code 213 and are not rethrown, so the caller's own catch with
                // code 292 never sees them.
                pri_omni_Model_Result.pub_bool_Result_Fail = true;
                pri_omni_Model_Result.pub_string_Result_Fail_Message = "ACHTUNG!\r\nDer Datensatz konnte nicht abgespeichert werden!\r\nInformieren Sie den Produktionsleiter!\r\nFolgender Fehler war vorhanden:\r\n" + ex.Message;
                pri_omni_Model_Result.pub_int_Result_Fail_Code = 213;
            }
        }
    }
}
