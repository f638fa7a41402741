/*
 * Reads and writes XML-serialized end-test data in MySQL tables, using Omni_Class_MySQL for the
 * database and Omni_Class_XML_Serialize for the XML. The GetResult66_ methods resolve a server
 * from Result_Server and read one column of the active, undeleted result_eol_test row for
 * Result_ID. They deserialize that text into a model, or return a fresh default model when the
 * server number is not positive or the text is empty. The remaining methods use
 * o_production_item_data plus a sanitized table suffix on the "Dorlefen" connection. Getters
 * deserialize Endtest_Result or Preparation_Result, and setters serialize a model into the same
 * column and report success as a bool. No state is kept between calls; each method creates its own
 * helper instances.
 */
using OmniModel;
using BrineTro.Models;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BrineTro.Public_Classes
{
    /// <summary>
    /// reine Get und Set aus der Datenbank
    /// </summary>
    public class Omni_Class_Endtest_Result
    {
        /// <summary>
        /// Builds the table-name suffix by removing every character except ASCII letters, digits
        /// and underscore, and turns null into an empty string so the plain table name is used. For
        /// example "_ab-1" becomes "_ab1" and "x`y z" becomes "xyz". The result is spliced into a
        /// backquoted table name, so the suffix can hold no backquote or space and can only
        /// lengthen that name.
        /// </summary>
        internal static string SanitizeSuffix(string str_Suffix)
        {
            return Regex.Replace(str_Suffix ?? "", "[^A-Za-z0-9_]", "");
        }

        #region "New"
        /// <summary>
        /// Loads the deserialized Result_BCU column for one result row. A Result_Server of zero or
        /// below skips the database entirely, and empty column text also keeps the default. In both
        /// cases the caller gets a new default object rather than database content.
        /// </summary>
        public VellaFen_66_AccuPack_Long GetResult66_Results(int Result_Server, int Result_ID)
        {
            VellaFen_66_AccuPack_Long long_data = new VellaFen_66_AccuPack_Long();

            // Server numbers of zero or below count as no server, and both the server lookup and
            // the query are skipped.
            if (Result_Server > 0)
            {
                // Get_SQLServer turns the number into the connection settings used by the reader
                // call below; the two calls use separate Omni_Class_MySQL instances.
                Omni_Model_MySQLServer omni_Model_MySQLServer = new Public_Classes.Omni_Class_MySQL().Get_SQLServer(Result_Server);

                List<MySQLParameter> list_parameter = new List<MySQLParameter>();
                // The row id travels as a query parameter, not as text spliced into the SQL.
                list_parameter.Add(new MySQLParameter { ParameterName = "@Result_ID", ParameterValue = Result_ID });

                // Only rows with Active = 1 and Delete = 0 match, so a deactivated or soft-deleted
                // result is not returned.
                string data = new Public_Classes.Omni_Class_MySQL().ExecuteReaderFirstResultFirstColumn(omni_Model_MySQLServer, list_parameter, "SELECT `Result_BCU` FROM `result_eol_test` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Result_ID` = @Result_ID)");

                // Empty text leaves the default object; any other text goes to the matching XML
                // deserializer.
                if (data != "")
                {
                    long_data = new Omni_Class_XML_Serialize().Endtest_66_Results_XML_Deserialize(data);
                }
            }

            return long_data;
        }

        /// <summary>
        /// Same lookup pattern, reading Passed_BCU. The result stays false unless a positive server
        /// number finds non-empty text, which Omni_Class_Convert.ToBool then converts.
        /// </summary>
        public bool GetResult66_Passed(int Result_Server, int Result_ID)
        {
            bool passed = false;

            if (Result_Server > 0)
            {
                Omni_Model_MySQLServer omni_Model_MySQLServer = new Public_Classes.Omni_Class_MySQL().Get_SQLServer(Result_Server);

                List<MySQLParameter> list_parameter = new List<MySQLParameter>();
                list_parameter.Add(new MySQLParameter { ParameterName = "@Result_ID", ParameterValue = Result_ID });

                string data = new Public_Classes.Omni_Class_MySQL().ExecuteReaderFirstResultFirstColumn(omni_Model_MySQLServer, list_parameter, "SELECT `Passed_BCU` FROM `result_eol_test` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Result_ID` = @Result_ID)");

                if (data != "")
                {
                    passed = Public_Static_Classes.Omni_Class_Convert.ToBool(data);
                }
            }

            return passed;
        }

        /// <summary>
        /// Same pattern as GetResult66_Results, reading Requirements_BCU into a requirements
        /// object. Each of the five GetResult66_ methods runs its own query, so reading all five
        /// columns of one result takes five separate queries.
        /// </summary>
        public VellaFen_66_AccuPack_Requirements GetResult66_Requirements(int Result_Server, int Result_ID)
        {
            VellaFen_66_AccuPack_Requirements requirements = new VellaFen_66_AccuPack_Requirements();

            if (Result_Server > 0)
            {
                Omni_Model_MySQLServer omni_Model_MySQLServer = new Public_Classes.Omni_Class_MySQL().Get_SQLServer(Result_Server);

                List<MySQLParameter> list_parameter = new List<MySQLParameter>();
                list_parameter.Add(new MySQLParameter { ParameterName = "@Result_ID", ParameterValue = Result_ID });

                string data = new Public_Classes.Omni_Class_MySQL().ExecuteReaderFirstResultFirstColumn(omni_Model_MySQLServer, list_parameter, "SELECT `Requirements_BCU` FROM `result_eol_test` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Result_ID` = @Result_ID)");

                if (data != "")
                {
                    requirements = new Omni_Class_XML_Serialize().Endtest_66_Requirements_XML_Deserialize(data);
                }
            }

            return requirements;
        }

        /// <summary>
        /// Reads History_BCU and falls back to an empty history object on a non-positive server
        /// number or empty text.
        /// </summary>
        public VellaFen_66_AccuPack_List_History GetResult66_History(int Result_Server, int Result_ID)
        {
            VellaFen_66_AccuPack_List_History history = new VellaFen_66_AccuPack_List_History();

            if (Result_Server > 0)
            {
                Omni_Model_MySQLServer omni_Model_MySQLServer = new Public_Classes.Omni_Class_MySQL().Get_SQLServer(Result_Server);

                List<MySQLParameter> list_parameter = new List<MySQLParameter>();
                list_parameter.Add(new MySQLParameter { ParameterName = "@Result_ID", ParameterValue = Result_ID });

                string data = new Public_Classes.Omni_Class_MySQL().ExecuteReaderFirstResultFirstColumn(omni_Model_MySQLServer, list_parameter, "SELECT `History_BCU` FROM `result_eol_test` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Result_ID` = @Result_ID)");

                if (data != "")
                {
                    history = new Omni_Class_XML_Serialize().Endtest_66_History_XML_Deserialize(data);
                }
            }

            return history;
        }

        /// <summary>
        /// Reads Error_BCU the same way. The empty error-list object stands both for no server and
        /// for an empty stored value.
        /// </summary>
        public VellaFen_66_AccuPack_List_Error GetResult66_Error(int Result_Server, int Result_ID)
        {
            VellaFen_66_AccuPack_List_Error error = new VellaFen_66_AccuPack_List_Error();

            if (Result_Server > 0)
            {
                Omni_Model_MySQLServer omni_Model_MySQLServer = new Public_Classes.Omni_Class_MySQL().Get_SQLServer(Result_Server);

                List<MySQLParameter> list_parameter = new List<MySQLParameter>();
                list_parameter.Add(new MySQLParameter { ParameterName = "@Result_ID", ParameterValue = Result_ID });

                string data = new Public_Classes.Omni_Class_MySQL().ExecuteReaderFirstResultFirstColumn(omni_Model_MySQLServer, list_parameter, "SELECT `Error_BCU` FROM `result_eol_test` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Result_ID` = @Result_ID)");

                if (data != "")
                {
                    error = new Omni_Class_XML_Serialize().Endtest_66_Error_XML_Deserialize(data);
                }
            }

            return error;
        }

        /// <summary>
        /// Reads the end-test XML for one order item and outgoing serial number from the "Dorlefen"
        /// connection, in the table chosen by the suffix. Only active, not deleted rows match.
        /// Empty text returns a new default object.
        /// </summary>
        public Omni_Model_Endtest_Result GetResult(int OrderItemID, long SerialNumber, string str_Suffix = "")
        {
            // Returned unchanged when the query yields empty text.
            Omni_Model_Endtest_Result omni_Model_Endtest_Result = new Omni_Model_Endtest_Result();

            List<MySQLParameter> list_parameter = new List<MySQLParameter>();
            list_parameter.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = OrderItemID });
            list_parameter.Add(new MySQLParameter { ParameterName = "@Batch_Serial_Number_Outgoing", ParameterValue = SerialNumber });

            // Unlike the GetResult66_ methods, this uses the named connection and ExecuteReader.
            // The table name is built from the sanitized suffix, so suffix "_b" reads
            // o_production_item_data_b.
            string data = new Public_Classes.Omni_Class_MySQL().ExecuteReader("Dorlefen", list_parameter, "SELECT `Endtest_Result` FROM `o_production_item_data" + SanitizeSuffix(str_Suffix) + "` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Order_Item_ID`= @Order_Item_ID) AND (`Batch_Serial_Number_Outgoing` = @Batch_Serial_Number_Outgoing)");

            if (data != "")
            {
                omni_Model_Endtest_Result = new Omni_Class_XML_Serialize().Endtest_XML_Deserialize(data);
            }

            return omni_Model_Endtest_Result;
        }

        /// <summary>
        /// Mirror of GetResult for the Preparation_Result column of the same row, with the same
        /// suffix handling and empty-text fallback.
        /// </summary>
        public Omni_Model_Preparation_Result GetPreparationResult(int OrderItemID, long SerialNumber, string str_Suffix = "")
        {
            Omni_Model_Preparation_Result omni_Model_Preparation_Result = new Omni_Model_Preparation_Result();

            List<MySQLParameter> list_parameter = new List<MySQLParameter>();
            list_parameter.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = OrderItemID });
            list_parameter.Add(new MySQLParameter { ParameterName = "@Batch_Serial_Number_Outgoing", ParameterValue = SerialNumber });

            string data = new Public_Classes.Omni_Class_MySQL().ExecuteReader("Dorlefen", list_parameter, "SELECT `Preparation_Result` FROM `o_production_item_data" + SanitizeSuffix(str_Suffix) + "` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Order_Item_ID`= @Order_Item_ID) AND (`Batch_Serial_Number_Outgoing` = @Batch_Serial_Number_Outgoing)");

            if (data != "")
            {
                omni_Model_Preparation_Result = new Omni_Class_XML_Serialize().Preparation_XML_Deserialize(data);
            }

            return omni_Model_Preparation_Result;
        }

        /// <summary>
        /// Serializes the end-test model and writes it into Endtest_Result of the active, undeleted
        /// rows that match the order item and outgoing serial number. If several rows match, all of
        /// them are overwritten.
        /// </summary>
        public bool SetResult(int OrderItemID, long SerialNumber, Omni_Model_Endtest_Result omni_Model_Endtest_Result, string str_Suffix = "")
        {
            bool retval = false;

            // Any exception from serializing or writing is caught and becomes a false return, so
            // none reaches the caller and no cause is reported.
            try
            {
                string xml = new Omni_Class_XML_Serialize().Endtest_XML_Serialize(omni_Model_Endtest_Result);

                List<MySQLParameter> list_parameter = new List<MySQLParameter>();
                list_parameter.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = OrderItemID });
                list_parameter.Add(new MySQLParameter { ParameterName = "@Batch_Serial_Number_Outgoing", ParameterValue = SerialNumber });
                list_parameter.Add(new MySQLParameter { ParameterName = "@Endtest_Result", ParameterValue = xml });

                // True only when ExecuteNonQuery reports more than zero affected rows. A count of
                // zero, for instance for an inactive, deleted or absent row, leaves retval false.
                if (new Public_Classes.Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", list_parameter, "UPDATE `o_production_item_data" + SanitizeSuffix(str_Suffix) + "` SET `Endtest_Result` = @Endtest_Result WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Order_Item_ID`= @Order_Item_ID) AND (`Batch_Serial_Number_Outgoing` = @Batch_Serial_Number_Outgoing)") > 0)
                {
                    retval = true;
                }
            }
            catch
            {
            }

            return retval;
        }

        /// <summary>
        /// Same write as the SetResult overload above, but into Preparation_Result.
        /// </summary>
        public bool SetPreparationResult(int OrderItemID, long SerialNumber, Omni_Model_Preparation_Result omni_Model_Preparation_Result, string str_Suffix = "")
        {
            bool retval = false;

            try
            {
                string xml = new Omni_Class_XML_Serialize().Endtest_XML_Serialize(omni_Model_Preparation_Result);

                List<MySQLParameter> list_parameter = new List<MySQLParameter>();
                list_parameter.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = OrderItemID });
                list_parameter.Add(new MySQLParameter { ParameterName = "@Batch_Serial_Number_Outgoing", ParameterValue = SerialNumber });
                list_parameter.Add(new MySQLParameter { ParameterName = "@Preparation_Result", ParameterValue = xml });

                if (new Public_Classes.Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", list_parameter, "UPDATE `o_production_item_data" + SanitizeSuffix(str_Suffix) + "` SET `Preparation_Result` = @Preparation_Result WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Order_Item_ID`= @Order_Item_ID) AND (`Batch_Serial_Number_Outgoing` = @Batch_Serial_Number_Outgoing)") > 0)
                {
                    retval = true;
                }
            }
            catch
            {
            }

            return retval;
        }

        /// <summary>
        /// Overload that targets a row by its ItemDataID instead of order item and serial number.
        /// The Active and Delete filters still apply, so an inactive row is not written and false
        /// is returned.
        /// </summary>
        public bool SetResult(int Item_Data_ID, Omni_Model_Endtest_Result omni_Model_Endtest_Result, string str_Suffix = "")
        {
            bool retval = false;

            try
            {
                string xml = new Omni_Class_XML_Serialize().Endtest_XML_Serialize(omni_Model_Endtest_Result);

                List<MySQLParameter> list_parameter = new List<MySQLParameter>();
                list_parameter.Add(new MySQLParameter { ParameterName = "@ItemDataID", ParameterValue = Item_Data_ID });
                list_parameter.Add(new MySQLParameter { ParameterName = "@Endtest_Result", ParameterValue = xml });

                if (new Public_Classes.Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", list_parameter, "UPDATE `o_production_item_data" + SanitizeSuffix(str_Suffix) + "` SET `Endtest_Result` = @Endtest_Result WHERE (`Active` = 1) AND (`Delete` = 0) AND (`ItemDataID`= @ItemDataID)") > 0)
                {
                    retval = true;
                }
            }
            catch
            {
            }

            return retval;
        }

        /// <summary>
        /// ItemDataID overload of SetPreparationResult, with the same filters and exception
        /// handling. It returns true only when rows were affected.
        /// </summary>
        public bool SetPreparationResult(int Item_Data_ID, Omni_Model_Preparation_Result omni_Model_Preparation_Result, string str_Suffix = "")
        {
            bool retval = false;

            try
            {
                string xml = new Omni_Class_XML_Serialize().Endtest_XML_Serialize(omni_Model_Preparation_Result);

                List<MySQLParameter> list_parameter = new List<MySQLParameter>();
                list_parameter.Add(new MySQLParameter { ParameterName = "@ItemDataID", ParameterValue = Item_Data_ID });
                list_parameter.Add(new MySQLParameter { ParameterName = "@Preparation_Result", ParameterValue = xml });

                if (new Public_Classes.Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", list_parameter, "UPDATE `o_production_item_data" + SanitizeSuffix(str_Suffix) + "` SET `Preparation_Result` = @Preparation_Result WHERE (`Active` = 1) AND (`Delete` = 0) AND (`ItemDataID`= @ItemDataID)") > 0)
                {
                    retval = true;
                }
            }
            catch
            {
            }

            return retval;
        }
        #endregion
    }
}
