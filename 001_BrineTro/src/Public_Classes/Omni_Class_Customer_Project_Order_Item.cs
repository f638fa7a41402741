/*
 * Loads production master data and test records from MySQL into one shared
 * Omni_Class_Customer_Project_Order_Item_Data object, and reads and writes the o_user_online and
 * o_user tables. The constructors run private loaders in a fixed chain: customers, projects,
 * orders, order-item relations, items, then one of two end-test loaders. Each loader opens its own
 * Omni_Class_MySQL, runs one SELECT and passes every row to an Add method of the shared data
 * object. The station end-test loader reads pack rows from server 1, builds a Result_ID lookup
 * from the result servers those rows name, and only then adds the pack rows. The user-online
 * methods do not touch the loaded data; each builds its own parameter list and connection per
 * call.
 */
using BrineTro.Models;
using BrineTro.Public_Static_Classes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;

namespace BrineTro.Public_Classes
{
    /// <summary>
    /// Holds the user ID and table suffix given at construction, which the loaders read from fields
    /// rather than parameters, so both are stored before any loader runs. The parameterless
    /// constructor leaves the ID at 0 and the suffix empty and loads nothing; only the public
    /// methods fill anything afterwards.
    /// </summary>
    public class Omni_Class_Customer_Project_Order_Item
    {
        /// <summary>
        /// Stamped onto every customer, project, order, relation and item row passed to the data
        /// object. It is never used as a query filter, so every active row is loaded whatever its
        /// value.
        /// </summary>
        private Int32 pri_int_UserID;

        /// <summary>
        /// Appended verbatim to the o_production_item_data table name in GetEndtestDatas and read
        /// nowhere else. Empty selects the base table; for example "_x" selects
        /// o_production_item_data_x.
        /// </summary>
        private String pri_str_Suffix = "";

        /// <summary>
        /// Created with the instance, so the loaders always have a target. Every loader appends
        /// into whichever object this field holds at that moment, so replacing it through the
        /// setter sends later loads to the new object while earlier rows stay with the old one.
        /// </summary>
        private Omni_Class_Customer_Project_Order_Item_Data pri_omni_Class_Customer_Project_Order_Item_Data = new Omni_Class_Customer_Project_Order_Item_Data();
        /// <summary>
        /// Callers read all loaded customers, projects, orders, items and test records through this
        /// property once construction has finished.
        /// </summary>
        public Omni_Class_Customer_Project_Order_Item_Data pub_omni_Class_Customer_Project_Order_Item_Data
        {
            get { return pri_omni_Class_Customer_Project_Order_Item_Data; }
            set { pri_omni_Class_Customer_Project_Order_Item_Data = value; }
        }

        /// <summary>
        /// Loads nothing, and UserID stays 0 for the life of the instance because only constructors
        /// set it. Later calls to Get_Customer_Project or Get_Item therefore stamp their rows with
        /// user ID 0.
        /// </summary>
        public Omni_Class_Customer_Project_Order_Item()
        {

        }
        
        /// <summary>
        /// Loads the whole chain eagerly, so construction costs one query per loader: six, or seven
        /// with incoming serials. The user ID and suffix are stored first because the loaders read
        /// the fields. Incoming serials load last, and only when WithIncommingSerial is true, which
        /// is the default.
        /// </summary>
        public Omni_Class_Customer_Project_Order_Item(Int32 UserID, Boolean WithIncommingSerial = true, String Suffix = "")
        {
            pri_int_UserID = UserID;

            pri_str_Suffix = Suffix;

            // Each loader runs its own query, and none reads another's result. An exception from
            // one, such as a failed conversion, leaves the constructor before the later loaders
            // run, so the data object may be partly filled.
            GetCustomerDatasFromBase();
            GetProjectDatasDependingCustomer();
            GetOrderDatasDependingProject();
            GetItemDatasDependingOrder();
            GetItemDatas();

            // Reads the suffixed item-data table, which is why pri_str_Suffix is set above before
            // any loader starts.
            GetEndtestDatas();

            if (WithIncommingSerial)
            {
                GetSerialIncomingDatas();
            }

            
        }

        /// <summary>
        /// The second integer only selects this overload; its value is never read. The chain
        /// matches the constructor above up to the items. End tests then come from the station pack
        /// table through GetVellaFen66EndtestDatas instead of the item-data table. No incoming
        /// serials are loaded, and the suffix stays empty because nothing here reads it.
        /// </summary>
        public Omni_Class_Customer_Project_Order_Item(Int32 UserID, Int32 Dummy)
        {
            pri_int_UserID = UserID;

            GetCustomerDatasFromBase();
            GetProjectDatasDependingCustomer();
            GetOrderDatasDependingProject();
            GetItemDatasDependingOrder();
            GetItemDatas();
            GetVellaFen66EndtestDatas();
        }

        /// <summary>
        /// Runs only the first two loaders into the existing data object. On an instance that
        /// already loaded them, every customer and project row goes to AddCustomer and AddProject a
        /// second time, so the result depends on how those methods treat repeated IDs.
        /// </summary>
        public void Get_Customer_Project()
        {
            GetCustomerDatasFromBase();
            GetProjectDatasDependingCustomer();
        }

        /// <summary>
        /// Re-queries o_base_item on every call, then builds a new list from the values of
        /// pub_dic_Item_Data. Adding or removing entries in the returned list does not touch the
        /// dictionary. The list holds whatever the dictionary keeps after AddItem, in the
        /// dictionary's enumeration order rather than database order.
        /// </summary>
        public List<Omni_Model_Item> Get_Item()
        {
            GetItemDatas();
            return pri_omni_Class_Customer_Project_Order_Item_Data.pub_dic_Item_Data.Values.ToList();
        }

        /// <summary>
        /// Reads every customer row with Active = 1 and Delete = 0. Every column except Customer_ID
        /// falls back to an empty string when it is NULL. A null or empty result table adds nothing
        /// and is not treated as an error.
        /// </summary>
        private void GetCustomerDatasFromBase()
        {
            using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
            {
                MySQLParameterArray MySQLParameterArray_QS = new MySQLParameterArray();
                MySQLParameterArray_QS.Add(new MySQLParameter() { ParameterName = "@Active", ParameterValue = 1 });
                MySQLParameterArray_QS.Add(new MySQLParameter() { ParameterName = "@Delete", ParameterValue = 0 });

                // The query has no ORDER BY, so rows reach AddCustomer in whatever order the
                // server returns them.
                var dt_result = omni_Class_MySQL.ExecuteReaderDataTableResultsWithParameters("Dorlefen", "SELECT `ID`, `Customer_ID`, `Customer_Number`, `Customer_Name1`, `Customer_Name2`, `Street`, `Street_Number`, `ZIP`, `City`, `Country` FROM `o_base_customer` WHERE  `Active` = @Active AND `Delete` = @Delete", MySQLParameterArray_QS);
                if (dt_result != null && dt_result.Rows.Count > 0)
                {
                    foreach (DataRow dr_Row in dt_result.Rows)
                    {
                        // This column is required. A NULL becomes an empty string through
                        // DBNull.ToString(), Convert.ToInt32 then throws FormatException, and the
                        // exception ends the whole load.
                        Int32 pri_int_Customer_ID = Convert.ToInt32(dr_Row["Customer_ID"].ToString());
                        String pri_str_Customer_Number = "";
                        String pri_str_Customer_Name1 = "";
                        String pri_str_Customer_Name2 = "";

                        String pri_str_Customer_Street = "";
                        String pri_str_Customer_Street_Number = "";
                        String pri_str_Customer_ZIP = "";
                        String pri_str_Customer_Citz = "";
                        String pri_str_Customer_Country = "";


                        if (dr_Row["Customer_Number"] != DBNull.Value)
                        {
                            pri_str_Customer_Number = dr_Row["Customer_Number"].ToString();
                        }

                        if (dr_Row["Customer_Name1"] != DBNull.Value)
                        {
                            pri_str_Customer_Name1 = dr_Row["Customer_Name1"].ToString();
                        }

                        if (dr_Row["Customer_Name2"] != DBNull.Value)
                        {
                            pri_str_Customer_Name2 = dr_Row["Customer_Name2"].ToString();
                        }

                        if (dr_Row["Street"] != DBNull.Value)
                        {
                            pri_str_Customer_Street = dr_Row["Street"].ToString();
                        }

                        if (dr_Row["Street_Number"] != DBNull.Value)
                        {
                            pri_str_Customer_Street_Number = dr_Row["Street_Number"].ToString();
                        }

                        if (dr_Row["ZIP"] != DBNull.Value)
                        {
                            pri_str_Customer_ZIP = dr_Row["ZIP"].ToString();
                        }

                        if (dr_Row["City"] != DBNull.Value)
                        {
                            pri_str_Customer_Citz = dr_Row["City"].ToString();
                        }

                        if (dr_Row["Country"] != DBNull.Value)
                        {
                            pri_str_Customer_Country = dr_Row["Country"].ToString();
                        }

                        // Each row is stamped with the constructor's user ID, not with any column
                        // from the row itself.
                        pri_omni_Class_Customer_Project_Order_Item_Data.AddCustomer(pri_int_UserID, pri_int_Customer_ID, pri_str_Customer_Number, pri_str_Customer_Name1, pri_str_Customer_Name2, pri_str_Customer_Street, pri_str_Customer_Street_Number, pri_str_Customer_ZIP, pri_str_Customer_Citz, pri_str_Customer_Country);
                    }
                }
            }
        }

        /// <summary>
        /// Reads active project rows. Project_ID is required in the same way as Customer_ID above.
        /// A NULL Customer_ID becomes 0, so the project is still passed on rather than skipped. A
        /// NULL Project_Date becomes default(DateTime), which is DateTime.MinValue.
        /// </summary>
        private void GetProjectDatasDependingCustomer()
        {
            using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
            {
                MySQLParameterArray MySQLParameterArray_QS = new MySQLParameterArray();
                MySQLParameterArray_QS.Add(new MySQLParameter() { ParameterName = "@Active", ParameterValue = 1 });
                MySQLParameterArray_QS.Add(new MySQLParameter() { ParameterName = "@Delete", ParameterValue = 0 });

                var dt_result = omni_Class_MySQL.ExecuteReaderDataTableResultsWithParameters("Dorlefen", "SELECT `ID`, `Project_ID`, `CreatedUserID`, `CreatedDateTime`, `ChangedUserID`, `ChangedDateTime`, `Project_Number`, `Customer_ID`, `Project_Date` FROM `o_production_project` WHERE  `Active` = @Active AND `Delete` = @Delete", MySQLParameterArray_QS);
                if (dt_result != null && dt_result.Rows.Count > 0)
                {
                    foreach (DataRow dr_Row in dt_result.Rows)
                    {
                        Int32 pri_int_Project_ID = Convert.ToInt32(dr_Row["Project_ID"].ToString());
                        String pri_str_Project_Number = "";
                        Int32 pri_int_Customer_ID = 0;
                        DateTime pri_dt_date = new DateTime();

                        if (dr_Row["Project_Number"] != DBNull.Value)
                        {
                            pri_str_Project_Number = dr_Row["Project_Number"].ToString();
                        }

                        if (dr_Row["Customer_ID"] != DBNull.Value)
                        {
                            pri_int_Customer_ID = Convert.ToInt32(dr_Row["Customer_ID"].ToString());
                        }

                        if (dr_Row["Project_Date"] != DBNull.Value)
                        {
                            // The date is rendered as text and parsed back with
                            // Convert.ToDateTime. Both steps use the current culture, so the round
                            // trip relies on that culture parsing its own output.
                            pri_dt_date = Convert.ToDateTime(dr_Row["Project_Date"].ToString());
                        }

                        pri_omni_Class_Customer_Project_Order_Item_Data.AddProject(pri_int_UserID, pri_int_Project_ID, pri_str_Project_Number, pri_int_Customer_ID, pri_dt_date);
                    }
                }
            }
        }

        /// <summary>
        /// Reads active orders. Order_ID is required. A NULL Order_Number becomes "" and a NULL
        /// Project_ID becomes 0, so such orders reach AddOrder with project 0 instead of being
        /// dropped.
        /// </summary>
        private void GetOrderDatasDependingProject()
        {
            using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
            {
                MySQLParameterArray MySQLParameterArray_QS = new MySQLParameterArray();
                MySQLParameterArray_QS.Add(new MySQLParameter() { ParameterName = "@Active", ParameterValue = 1 });
                MySQLParameterArray_QS.Add(new MySQLParameter() { ParameterName = "@Delete", ParameterValue = 0 });

                var dt_result = omni_Class_MySQL.ExecuteReaderDataTableResultsWithParameters("Dorlefen", "SELECT `ID`, `Order_ID`, `CreatedUserID`, `CreatedDateTime`, `ChangedUserID`, `ChangedDateTime`, `Order_Number`, `Project_ID` FROM `o_production_order` WHERE `Active` = @Active AND `Delete` = @Delete", MySQLParameterArray_QS);
                if (dt_result != null && dt_result.Rows.Count > 0)
                {
                    foreach (DataRow dr_Row in dt_result.Rows)
                    {
                        Int32 pri_int_Order_ID = Convert.ToInt32(dr_Row["Order_ID"].ToString());
                        String pri_str_Order_Number = "";
                        Int32 pri_int_Project_ID = 0;

                        if (dr_Row["Order_Number"] != DBNull.Value)
                        {
                            pri_str_Order_Number = dr_Row["Order_Number"].ToString();
                        }

                        if (dr_Row["Project_ID"] != DBNull.Value)
                        {
                            pri_int_Project_ID = Convert.ToInt32(dr_Row["Project_ID"].ToString());
                        }

                        pri_omni_Class_Customer_Project_Order_Item_Data.AddOrder(pri_int_UserID, pri_int_Order_ID, pri_str_Order_Number, pri_int_Project_ID);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the relation table, which pairs an Item_ID with an Order_ID under its own
        /// Order_Item_ID. Order_Item_ID is required, and a NULL Item_ID or Order_ID becomes 0.
        /// </summary>
        private void GetItemDatasDependingOrder()
        {
            using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
            {
                MySQLParameterArray MySQLParameterArray_QS = new MySQLParameterArray();
                MySQLParameterArray_QS.Add(new MySQLParameter() { ParameterName = "@Active", ParameterValue = 1 });
                MySQLParameterArray_QS.Add(new MySQLParameter() { ParameterName = "@Delete", ParameterValue = 0 });

                var dt_result = omni_Class_MySQL.ExecuteReaderDataTableResultsWithParameters("Dorlefen", "SELECT `ID`, `Order_Item_ID`, `CreatedUserID`, `CreatedDateTime`, `ChangedUserID`, `ChangedDateTime`, `Item_ID`, `Order_ID` FROM `o_production_order_item_relation` WHERE `Active` = @Active AND `Delete` = @Delete", MySQLParameterArray_QS);
                if (dt_result != null && dt_result.Rows.Count > 0)
                {
                    foreach (DataRow dr_Row in dt_result.Rows)
                    {
                        Int32 iOrder_Item_ID = Convert.ToInt32(dr_Row["Order_Item_ID"].ToString());
                        Int32 iOrder_ID = 0;
                        Int32 iItem_ID = 0;

                        if (dr_Row["Item_ID"] != DBNull.Value)
                        {
                            iItem_ID = Convert.ToInt32(dr_Row["Item_ID"].ToString());
                        }

                        if (dr_Row["Order_ID"] != DBNull.Value)
                        {
                            iOrder_ID = Convert.ToInt32(dr_Row["Order_ID"].ToString());
                        }

                        // Arguments go in the order relation ID, item ID, order ID. All three are
                        // Int32, so a swap would still compile, and the order must match
                        // AddOrderItemRelation's parameter list.
                        pri_omni_Class_Customer_Project_Order_Item_Data.AddOrderItemRelation(pri_int_UserID, iOrder_Item_ID, iItem_ID, iOrder_ID);
                    }
                }
            }
        }

        /// <summary>
        /// Reads active items. Item_ID is the only required column; the item number, customer item
        /// number and description default to "". Get_Item also calls this method, so it can run
        /// more than once per instance.
        /// </summary>
        private void GetItemDatas()
        {
            using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
            {
                MySQLParameterArray MySQLParameterArray_QS = new MySQLParameterArray();
                MySQLParameterArray_QS.Add(new MySQLParameter() { ParameterName = "@Active", ParameterValue = 1 });
                MySQLParameterArray_QS.Add(new MySQLParameter() { ParameterName = "@Delete", ParameterValue = 0 });

                var dt_result = omni_Class_MySQL.ExecuteReaderDataTableResultsWithParameters("Dorlefen", "SELECT `ID`, `Item_ID`, `CreatedUserID`, `CreatedDateTime`, `ChangedUserID`, `ChangedDateTime`, `Item_Number`, `Item_Number_Customer`, `Item_Description` FROM `o_base_item` WHERE `Active` = @Active AND `Delete` = @Delete", MySQLParameterArray_QS);
                if (dt_result != null && dt_result.Rows.Count > 0)
                {
                    foreach (DataRow dr_Row in dt_result.Rows)
                    {
                        Int32 pri_int_ID = Convert.ToInt32(dr_Row["Item_ID"].ToString());
                        String pri_str_Item_Number = "";
                        String pri_str_Item_Number_Customer = "";
                        String pri_str_Item_Description = "";

                        if (dr_Row["Item_Number"] != DBNull.Value)
                        {
                            pri_str_Item_Number = dr_Row["Item_Number"].ToString();
                        }

                        if (dr_Row["Item_Number_Customer"] != DBNull.Value)
                        {
                            pri_str_Item_Number_Customer = dr_Row["Item_Number_Customer"].ToString();
                        }

                        if (dr_Row["Item_Description"] != DBNull.Value)
                        {
                            pri_str_Item_Description = dr_Row["Item_Description"].ToString();
                        }

                        pri_omni_Class_Customer_Project_Order_Item_Data.AddItem(pri_int_UserID, pri_int_ID, pri_str_Item_Number, pri_str_Item_Number_Customer, pri_str_Item_Description);
                    }
                }
            }
        }

        /// <summary>
        /// Reads end-test rows from o_production_item_data plus the suffix. All nine values are
        /// converted without a DBNull check, so the integer and date columns must be non-NULL,
        /// while a NULL text column arrives as "" through DBNull.ToString().
        /// Batch_Serial_Number_Outgoing is parsed as Int64, so values beyond the Int32 range are
        /// kept. These rows carry their own created and changed user IDs, and pri_int_UserID is not
        /// attached.
        /// </summary>
        private void GetEndtestDatas()
        {
            using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
            {
                MySQLParameterArray MySQLParameterArray_QS = new MySQLParameterArray();
                MySQLParameterArray_QS.Add(new MySQLParameter() { ParameterName = "@Active", ParameterValue = 1 });
                MySQLParameterArray_QS.Add(new MySQLParameter() { ParameterName = "@Delete", ParameterValue = 0 });

                // The suffix is concatenated into the table name because bound parameters carry
                // values, not identifiers.
                var dt_result = omni_Class_MySQL.ExecuteReaderDataTableResultsWithParameters("Dorlefen", "SELECT `ID`, `ItemDataID`, `CreatedUserID`, `CreatedDateTime`, `ChangedUserID`, `ChangedDateTime`, `Batch_Serial_Number_Outgoing`, `Batch_Serial_Number_Outgoing_String`, `Order_Item_ID`, `Machine`  FROM `o_production_item_data" + pri_str_Suffix + "` WHERE `Active` = @Active AND `Delete` = @Delete", MySQLParameterArray_QS);
                if (dt_result != null && dt_result.Rows.Count > 0)
                {
                    foreach (DataRow dr_Row in dt_result.Rows)
                    {
                        // Argument order is created user, created time, changed user, changed
                        // time, ItemDataID, outgoing serial number, its string form,
                        // Order_Item_ID, machine, and it must match AddEndtest's parameter list.
                        pri_omni_Class_Customer_Project_Order_Item_Data.AddEndtest(Convert.ToInt32(dr_Row["CreatedUserID"].ToString()), Convert.ToDateTime(dr_Row["CreatedDateTime"].ToString()), Convert.ToInt32(dr_Row["ChangedUserID"].ToString()), Convert.ToDateTime(dr_Row["ChangedDateTime"].ToString()), Convert.ToInt32(dr_Row["ItemDataID"].ToString()), Convert.ToInt64(dr_Row["Batch_Serial_Number_Outgoing"].ToString()), dr_Row["Batch_Serial_Number_Outgoing_String"].ToString(), Convert.ToInt32(dr_Row["Order_Item_ID"].ToString()), dr_Row["Machine"].ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Loads station end tests in three steps that must run in this order. First it collects
        /// the result servers named by pack rows. Next it builds a Result_ID to Passed_BCU lookup
        /// from those servers. Finally it adds every pack row, consulting the lookup only for
        /// station 5.
        /// </summary>
        private void GetVellaFen66EndtestDatas()
        {
            Dictionary<Int32, Omni_Model_MySQLServer> pub_dic_Model_MySQLServers = new Dictionary<Int32, Omni_Model_MySQLServer>();
            // Maps a server number to its connection model. Key 1 is where pack_ids is read, and
            // any key can serve as a result server if pack rows name it.
            pub_dic_Model_MySQLServers = new Omni_Class_MySQL().Get_SQLServers();

            // Without server 1 the method adds nothing, and no result server is queried either.
            if (pub_dic_Model_MySQLServers.ContainsKey(1))
            {
                using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
                {
                    List<MySQLParameter> MySQLParameters = new List<MySQLParameter>();
                    MySQLParameters.Add(new MySQLParameter() { ParameterName = "@Delete", ParameterValue = 0 });
                    // Filters only on Delete = 0; this query has no Active filter, unlike the
                    // other loaders.
                    DataTable dt_ResultSet = omni_Class_MySQL.ExecuteReader(pub_dic_Model_MySQLServers[1], MySQLParameters, "SELECT `Pack_ID`, `SPSN`, `CPSN`, `SUSN`, `CUSN`, `LAN_MAC_ID`, `WLAN_MAC_ID`, `CANID`, `Batch_Cell`, `Batch_Bottom`, `Batch_Holder`, `Batch_Cover`, `Station`, `Result_Server`, `Result_ID`, `CupID`, `Station_1_Order_Item`, `Station_1_User`, `Station_1_Date`, `Station_1_Machine`, `Station_1_Print`, `Station_2_Order_Item`, `Station_2_User`, `Station_2_Date`, `Station_2_Machine`, `Station_2_Print`, `Station_3_Order_Item`, `Station_3_User`, `Station_3_Date`, `Station_3_Machine`, `Station_3_Print`, `Station_4_Order_Item`, `Station_4_User`, `Station_4_Date`, `Station_4_Machine`, `Station_4_Print`, `Station_5_Order_Item`, `Station_5_User`, `Station_5_Date`, `Station_5_Machine`, `Station_5_Print`, `Station_6_Order_Item`, `Station_6_User`, `Station_6_Date`, `Station_6_Machine`, `Station_6_Print` FROM `pack_ids` WHERE `Delete` = @Delete");

                    // Holds distinct result-server numbers in first-seen order, kept unique by the
                    // Contains test. For Result_Server values 2, 0, 3, 2 across four rows it ends
                    // as [2, 3], because the > 0 test skips 0.
                    List<Int32> int_Server = new List<int>();
                    // Maps Result_ID to Passed_BCU and is filled only from servers listed in
                    // int_Server. Station 5 rows read it in the last pass.
                    Dictionary<Int32, Boolean> pub_Dic_BCU_Result = new Dictionary<int, bool>();

                    if (dt_ResultSet != null && dt_ResultSet.Rows.Count > 0)
                    {
                        foreach (DataRow pub_dr_Row in dt_ResultSet.Rows)
                        {
                            Int32 pub_int_Result_Server_Number = Omni_Class_Convert.ToInt32(pub_dr_Row["Result_Server"].ToString());

                            if (pub_int_Result_Server_Number > 0 && !int_Server.Contains(pub_int_Result_Server_Number))
                            {
                                int_Server.Add(pub_int_Result_Server_Number);
                            }
                        }
                    }

                    // Servers are visited in first-seen order, which decides which server wins
                    // when the same Result_ID appears on more than one.
                    foreach (Int32 int_Server_Tmp in int_Server)
                    {
                        // A server number named by a pack row but absent from the dictionary is
                        // skipped. Its results never enter the lookup, so station 5 rows pointing
                        // at it get false.
                        if (pub_dic_Model_MySQLServers.ContainsKey(int_Server_Tmp))
                        {
                            // Reads every result row on that server, not only those referenced by
                            // pack rows. The Active and Delete conditions are written as literals,
                            // and the same @Delete parameter list as the pack query is passed
                            // along.
                            DataTable dt_ResultSetTmp = omni_Class_MySQL.ExecuteReader(pub_dic_Model_MySQLServers[int_Server_Tmp], MySQLParameters, "SELECT `Result_ID`, `Passed_BCU` FROM `result_eol_test` WHERE (`Active` = 1) AND (`Delete` = 0)");

                            if (dt_ResultSetTmp != null && dt_ResultSetTmp.Rows.Count > 0)
                            {
                                foreach (DataRow pub_dr_Row in dt_ResultSetTmp.Rows)
                                {
                                    Int32 pub_int_Result_ID = Omni_Class_Convert.ToInt32(pub_dr_Row["Result_ID"].ToString());

                                    // The lookup is keyed by Result_ID alone, not by server. When
                                    // two servers hold the same Result_ID, the first one in
                                    // int_Server order wins and later ones are ignored. IDs of 0
                                    // or below are never stored.
                                    if (pub_int_Result_ID > 0 && !pub_Dic_BCU_Result.ContainsKey(pub_int_Result_ID))
                                    {
                                        pub_Dic_BCU_Result.Add(pub_int_Result_ID, Omni_Class_Convert.ToBool(pub_dr_Row["Passed_BCU"].ToString()));
                                    }
                                }
                            }
                        }
                    }


                    // Second pass over the same pack rows; it starts only after the lookup above
                    // is complete.
                    if (dt_ResultSet != null && dt_ResultSet.Rows.Count > 0)
                    {
                        foreach (DataRow pub_dr_Row in dt_ResultSet.Rows)
                        {
                            // Station selects which Station_N column group is read. A value
                            // outside 1 to 6 matches no case, so that pack row adds nothing.
                            switch (Omni_Class_Convert.ToInt32(pub_dr_Row["Station"].ToString()))
                            {
                                // Each station reads its own Station_N_Order_Item, User, Date,
                                // Machine and Print columns. Batch_Bottom is passed before
                                // Batch_Cell, Cover and Holder, which is the reverse of the SELECT
                                // order, so the parameter order of AddVellaFen66Endtest governs
                                // here.
                                case 1:
                                    // Stations 1 to 4 and 6 pass false as the second-to-last
                                    // argument; only station 5 can pass a value taken from the
                                    // lookup.
                                    pri_omni_Class_Customer_Project_Order_Item_Data.AddVellaFen66Endtest(
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Pack_ID"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Station"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Result_Server"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Result_ID"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["SPSN"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["CPSN"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["SUSN"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["CUSN"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["LAN_MAC_ID"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["WLAN_MAC_ID"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["CANID"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Batch_Bottom"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Batch_Cell"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Batch_Cover"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Batch_Holder"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Station_1_Order_Item"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Station_1_User"].ToString()),
                                        Omni_Class_Convert.ToDateTime(pub_dr_Row["Station_1_Date"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Station_1_Machine"].ToString()),
                                        Omni_Class_Convert.ToBool(pub_dr_Row["Station_1_Print"].ToString()),
                                        false,
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["CupID"].ToString())
                                        );
                                    break;
                                case 2:
                                    pri_omni_Class_Customer_Project_Order_Item_Data.AddVellaFen66Endtest(
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Pack_ID"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Station"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Result_Server"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Result_ID"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["SPSN"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["CPSN"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["SUSN"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["CUSN"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["LAN_MAC_ID"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["WLAN_MAC_ID"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["CANID"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Batch_Bottom"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Batch_Cell"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Batch_Cover"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Batch_Holder"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Station_2_Order_Item"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Station_2_User"].ToString()),
                                        Omni_Class_Convert.ToDateTime(pub_dr_Row["Station_2_Date"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Station_2_Machine"].ToString()),
                                        Omni_Class_Convert.ToBool(pub_dr_Row["Station_2_Print"].ToString()),
                                        false,
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["CupID"].ToString())
                                        );

                                    break;
                                case 3:
                                    pri_omni_Class_Customer_Project_Order_Item_Data.AddVellaFen66Endtest(
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Pack_ID"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Station"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Result_Server"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Result_ID"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["SPSN"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["CPSN"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["SUSN"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["CUSN"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["LAN_MAC_ID"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["WLAN_MAC_ID"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["CANID"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Batch_Bottom"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Batch_Cell"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Batch_Cover"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Batch_Holder"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Station_3_Order_Item"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Station_3_User"].ToString()),
                                        Omni_Class_Convert.ToDateTime(pub_dr_Row["Station_3_Date"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Station_3_Machine"].ToString()),
                                        Omni_Class_Convert.ToBool(pub_dr_Row["Station_3_Print"].ToString()),
                                        false,
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["CupID"].ToString())
                                        );
                                    break;
                                case 4:
                                    pri_omni_Class_Customer_Project_Order_Item_Data.AddVellaFen66Endtest(
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Pack_ID"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Station"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Result_Server"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Result_ID"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["SPSN"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["CPSN"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["SUSN"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["CUSN"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["LAN_MAC_ID"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["WLAN_MAC_ID"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["CANID"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Batch_Bottom"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Batch_Cell"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Batch_Cover"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Batch_Holder"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Station_4_Order_Item"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Station_4_User"].ToString()),
                                        Omni_Class_Convert.ToDateTime(pub_dr_Row["Station_4_Date"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Station_4_Machine"].ToString()),
                                        Omni_Class_Convert.ToBool(pub_dr_Row["Station_4_Print"].ToString()),
                                        false,
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["CupID"].ToString())
                                        );
                                    break;
                                case 5:
                                    // Result_ID is parsed once here and reused both for the lookup
                                    // and as the fourth argument.
                                    Int32 pub_int_Result_ID = Omni_Class_Convert.ToInt32(pub_dr_Row["Result_ID"].ToString());
                                    // A Result_ID missing from the lookup takes the else branch,
                                    // which is identical except that it passes false. Examples are
                                    // 0, or an ID whose server was not in the dictionary.
                                    if (pub_Dic_BCU_Result.ContainsKey(pub_int_Result_ID))
                                    {
                                        pri_omni_Class_Customer_Project_Order_Item_Data.AddVellaFen66Endtest(
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Pack_ID"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Station"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Result_Server"].ToString()),
                                        pub_int_Result_ID,
                                        Omni_Class_Convert.ToString(pub_dr_Row["SPSN"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["CPSN"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["SUSN"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["CUSN"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["LAN_MAC_ID"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["WLAN_MAC_ID"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["CANID"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Batch_Bottom"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Batch_Cell"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Batch_Cover"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Batch_Holder"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Station_5_Order_Item"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Station_5_User"].ToString()),
                                        Omni_Class_Convert.ToDateTime(pub_dr_Row["Station_5_Date"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Station_5_Machine"].ToString()),
                                        Omni_Class_Convert.ToBool(pub_dr_Row["Station_5_Print"].ToString()),
                                        pub_Dic_BCU_Result[pub_int_Result_ID],
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["CupID"].ToString())
                                        );
                                    }
                                    else
                                    {
                                        pri_omni_Class_Customer_Project_Order_Item_Data.AddVellaFen66Endtest(
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Pack_ID"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Station"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Result_Server"].ToString()),
                                        pub_int_Result_ID,
                                        Omni_Class_Convert.ToString(pub_dr_Row["SPSN"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["CPSN"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["SUSN"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["CUSN"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["LAN_MAC_ID"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["WLAN_MAC_ID"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["CANID"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Batch_Bottom"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Batch_Cell"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Batch_Cover"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Batch_Holder"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Station_5_Order_Item"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Station_5_User"].ToString()),
                                        Omni_Class_Convert.ToDateTime(pub_dr_Row["Station_5_Date"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Station_5_Machine"].ToString()),
                                        Omni_Class_Convert.ToBool(pub_dr_Row["Station_5_Print"].ToString()),
                                        false,
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["CupID"].ToString())
                                        );
                                    }
                                    break;
                                case 6:
                                    pri_omni_Class_Customer_Project_Order_Item_Data.AddVellaFen66Endtest(
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Pack_ID"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Station"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Result_Server"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Result_ID"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["SPSN"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["CPSN"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["SUSN"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["CUSN"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["LAN_MAC_ID"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["WLAN_MAC_ID"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["CANID"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Batch_Bottom"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Batch_Cell"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Batch_Cover"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Batch_Holder"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Station_6_Order_Item"].ToString()),
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["Station_6_User"].ToString()),
                                        Omni_Class_Convert.ToDateTime(pub_dr_Row["Station_6_Date"].ToString()),
                                        Omni_Class_Convert.ToString(pub_dr_Row["Station_6_Machine"].ToString()),
                                        Omni_Class_Convert.ToBool(pub_dr_Row["Station_6_Print"].ToString()),
                                        false,
                                        Omni_Class_Convert.ToInt32(pub_dr_Row["CupID"].ToString())
                                        );
                                    break;
                                    
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads incoming batch serial rows. As in GetEndtestDatas, every integer and date column
        /// must be non-NULL or its conversion throws, and a NULL Batch_Serial_Number arrives as "".
        /// Only the first full constructor calls this, and only when WithIncommingSerial is true.
        /// </summary>
        private void GetSerialIncomingDatas()
        {
            using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
            {
                MySQLParameterArray MySQLParameterArray_QS = new MySQLParameterArray();
                MySQLParameterArray_QS.Add(new MySQLParameter() { ParameterName = "@Active", ParameterValue = 1 });
                MySQLParameterArray_QS.Add(new MySQLParameter() { ParameterName = "@Delete", ParameterValue = 0 });

                var dt_result = omni_Class_MySQL.ExecuteReaderDataTableResultsWithParameters("Dorlefen", "SELECT `ID`, `Batch_Serial_Number_ID`, `CreatedUserID`, `CreatedDateTime`, `ChangedUserID`, `ChangedDateTime`, `ItemDataID`, `Batch_Serial_Number`, `ItemID`  FROM `o_production_item_batch_serial_incoming` WHERE `Active` = @Active AND `Delete` = @Delete", MySQLParameterArray_QS);
                if (dt_result != null && dt_result.Rows.Count > 0)
                {
                    foreach (DataRow dr_Row in dt_result.Rows)
                    {
                        // Argument order is created user, created time, changed user, changed
                        // time, Batch_Serial_Number_ID, ItemDataID, serial text, ItemID.
                        pri_omni_Class_Customer_Project_Order_Item_Data.AddSerialIncomingData(Convert.ToInt32(dr_Row["CreatedUserID"].ToString()), Convert.ToDateTime(dr_Row["CreatedDateTime"].ToString()), Convert.ToInt32(dr_Row["ChangedUserID"].ToString()), Convert.ToDateTime(dr_Row["ChangedDateTime"].ToString()), Convert.ToInt32(dr_Row["Batch_Serial_Number_ID"].ToString()), Convert.ToInt32(dr_Row["ItemDataID"].ToString()), dr_Row["Batch_Serial_Number"].ToString(), Convert.ToInt32(dr_Row["ItemID"].ToString()));
                    }
                }
            }
        }

        /// <summary>
        /// Returns every o_user_online row as a dictionary keyed by the table's ID column. The
        /// result is never null: it is empty when the query yields null or no rows. It uses neither
        /// the shared data object nor the stored user ID.
        /// </summary>
        public Dictionary<Int32, UserOnlineData> GetUsersOnlineData()
        {
            Dictionary<Int32, UserOnlineData> pub_dic_Data = new Dictionary<int, UserOnlineData>();

           using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
            {
                // No filter is applied: all online rows are read and sorted by UserNameDisplay. An
                // empty parameter array is passed because the query has no placeholders.
                var dt_result = omni_Class_MySQL.ExecuteReaderDataTableResultsWithParameters("Dorlefen", "SELECT  `ID`, `UserID`,  `UserName`,  `UserNameDisplay`, `DeviceName`,  `DeviceNameDisplay`, `UserPosition`, `UserImage` FROM `o_user_online` ORDER BY `UserNameDisplay`", new MySQLParameterArray() { });
                if (dt_result != null && dt_result.Rows.Count > 0)
                {
                    foreach (DataRow dr_Row in dt_result.Rows)
                    {
                        // A fresh object is created per row, so no two entries share state.
                        UserOnlineData userOnlineData = new UserOnlineData();

                        // Defaults are set first so that a NULL column still leaves a usable
                        // value. MessageButton_Visible and Active are never read from the table,
                        // so every returned entry has true and false for them.
                        userOnlineData.pub_int_ID = 0;
                        userOnlineData.pub_int_UserID = 0;
                        userOnlineData.pub_str_UserName = "";
                        userOnlineData.pub_str_DeviceName = "";
                        userOnlineData.pub_str_Position = "";
                        userOnlineData.pub_bytes_UserImage = new byte[] { };
                        userOnlineData.pub_str_DisplayUserName = "";
                        userOnlineData.pub_bool_MessageButton_Visible = true;
                        userOnlineData.pub_bool_Active = false;

                        if (dr_Row["ID"] != DBNull.Value)
                        {
                            userOnlineData.pub_int_ID = Convert.ToInt32(dr_Row["ID"].ToString());
                        }

                        if (dr_Row["UserID"] != DBNull.Value)
                        {
                            userOnlineData.pub_int_UserID = Convert.ToInt32(dr_Row["UserID"].ToString());
                        }

                        if (dr_Row["UserName"] != DBNull.Value)
                        {
                            userOnlineData.pub_str_UserName = dr_Row["UserName"].ToString();
                        }

                        if (dr_Row["UserNameDisplay"] != DBNull.Value)
                        {
                            userOnlineData.pub_str_DisplayUserName = dr_Row["UserNameDisplay"].ToString();
                        }

                        if (dr_Row["DeviceName"] != DBNull.Value)
                        {
                            userOnlineData.pub_str_DeviceName = dr_Row["DeviceName"].ToString();
                        }

                        if (dr_Row["DeviceNameDisplay"] != DBNull.Value)
                        {
                            userOnlineData.pub_str_DisplayDeviceName = dr_Row["DeviceNameDisplay"].ToString();
                        }

                        if (dr_Row["UserPosition"] != DBNull.Value)
                        {
                            userOnlineData.pub_str_Position = dr_Row["UserPosition"].ToString();
                        }

                        // The image column is cast directly, so a non-NULL value must come back as
                        // a byte array. NULL keeps the empty array set above.
                        if (dr_Row["UserImage"] != DBNull.Value)
                        {
                            userOnlineData.pub_bytes_UserImage = (Byte[])dr_Row["UserImage"];
                        }

                        // For duplicate IDs, the first row in UserNameDisplay order is kept. A
                        // NULL ID maps to key 0, so several such rows collapse into one entry.
                        if (!pub_dic_Data.ContainsKey(userOnlineData.pub_int_ID))
                        {
                            pub_dic_Data.Add(userOnlineData.pub_int_ID, userOnlineData);
                        }
                    }
                }
            }

            return pub_dic_Data;
        }
   
        public bool SetUserData(Int32 int_UserID, String str_Column, Object Value)
        {
            bool bReturn = false;

            // A name that is empty or contains anything but letters, digits and underscores
            // returns false without a query. IsNullOrEmpty is tested first because Regex.IsMatch
            // throws ArgumentNullException for null input, and && stops before that call.
            if (!String.IsNullOrEmpty(str_Column) && Regex.IsMatch(str_Column, "^[A-Za-z0-9_]+$"))
            {
                List<MySQLParameter> MySQLParameterArray_Tmp = new List<MySQLParameter>();
                MySQLParameterArray_Tmp.Add(new MySQLParameter() { ParameterName = "@UserID", ParameterValue = int_UserID });
                MySQLParameterArray_Tmp.Add(new MySQLParameter() { ParameterName = "@" + str_Column, ParameterValue = Value });

                if (new Omni_Class_MySQL().ExecuteNonQuery("dorlefen", MySQLParameterArray_Tmp, "UPDATE `o_user` SET `" + str_Column + "` = @" + str_Column + " WHERE `UserID` = @UserID") == 1)
                {
                    bReturn = true;
                }
            }

            return bReturn;
        }

        /// <summary>
        /// Updates one column of the o_user_online rows that match the entry's UserID, UserName and
        /// DeviceName, and returns true when at least one row changes. Those three names are
        /// refused as the column to set, because their parameter names already hold the match
        /// values. The same identifier rule as SetUserData applies, and any refused name returns
        /// false without a query.
        /// </summary>
        public bool UpdateUserOnlineData(UserOnlineData userOnlineData, String str_Parameter, Object Value)
        {
            bool bReturn = false;
            
            if (str_Parameter != "UserID" & str_Parameter != "UserName" & str_Parameter != "DeviceName" && !String.IsNullOrEmpty(str_Parameter) && Regex.IsMatch(str_Parameter, "^[A-Za-z0-9_]+$"))
            {
                List<MySQLParameter> lst_MySQLParameters = new List<MySQLParameter>();
                lst_MySQLParameters.Add(new MySQLParameter() { ParameterName = "@UserID", ParameterValue = userOnlineData.pub_int_UserID });
                lst_MySQLParameters.Add(new MySQLParameter() { ParameterName = "@UserName", ParameterValue = userOnlineData.pub_str_UserName });
                lst_MySQLParameters.Add(new MySQLParameter() { ParameterName = "@DeviceName", ParameterValue = userOnlineData.pub_str_DeviceName });
                // The new value's parameter is named after the column, for example @UserPosition
                // for "UserPosition". This is why the column must not clash with the three key
                // parameters above.
                lst_MySQLParameters.Add(new MySQLParameter() { ParameterName = "@" + str_Parameter, ParameterValue = Value });

                // Matching uses all three key columns, so the same user's entry on another device
                // is left unchanged.
                if (new Omni_Class_MySQL().ExecuteNonQuery("dorlefen", lst_MySQLParameters, "UPDATE `o_user_online` SET `" + str_Parameter + "` = @" + str_Parameter + " WHERE (`UserID` = @UserID) and (`UserName` = @UserName) and (`DeviceName` = @DeviceName)") > 0)
                {
                    bReturn = true;
                }
            }

            return bReturn;
        }

        /// <summary>
        /// Adds an o_user_online entry unless one already exists for the same UserID, UserName and
        /// DeviceName. An existing entry counts as success and is left as it is, so the display
        /// names, position and image passed here are not written. A new row succeeds only when the
        /// insert reports exactly one affected row.
        /// </summary>
        public bool InsertUserOnlineData(UserOnlineData userOnlineData)
        {
            bool bReturn = false;

            List<MySQLParameter> lst_MySQLParameters = new List<MySQLParameter>();
            lst_MySQLParameters.Add(new MySQLParameter() { ParameterName = "@UserID", ParameterValue = userOnlineData.pub_int_UserID });
            lst_MySQLParameters.Add(new MySQLParameter() { ParameterName = "@UserName", ParameterValue = userOnlineData.pub_str_UserName });
            lst_MySQLParameters.Add(new MySQLParameter() { ParameterName = "@UserNameDisplay", ParameterValue = userOnlineData.pub_str_DisplayUserName });
            lst_MySQLParameters.Add(new MySQLParameter() { ParameterName = "@DeviceName", ParameterValue = userOnlineData.pub_str_DeviceName });
            lst_MySQLParameters.Add(new MySQLParameter() { ParameterName = "@DeviceNameDisplay", ParameterValue = userOnlineData.pub_str_DisplayDeviceName });
            lst_MySQLParameters.Add(new MySQLParameter() { ParameterName = "@UserPosition", ParameterValue = userOnlineData.pub_str_Position });
            lst_MySQLParameters.Add(new MySQLParameter() { ParameterName = "@UserImage", ParameterValue = userOnlineData.pub_bytes_UserImage });
            // The insert time comes from this machine's local clock through DateTime.Now.
            lst_MySQLParameters.Add(new MySQLParameter() { ParameterName = "@UserInsertDateTime", ParameterValue = DateTime.Now });
            // One parameter list serves both statements, and the count query uses only the three
            // key parameters. The scalar result is converted to text and then parsed into an
            // Int32.
            int i_Count = Convert.ToInt32(new Omni_Class_MySQL().ExecuteScalar("dorlefen", lst_MySQLParameters, "Select count(*) from `o_user_online` where (`UserID` = @UserID) and (`UserName` = @UserName) and (`DeviceName` = @DeviceName)").ToString());

            if (i_Count == 0)
            {
                if (new Omni_Class_MySQL().ExecuteNonQuery("dorlefen", lst_MySQLParameters, "INSERT INTO `o_user_online` (`UserID`, `UserName`, `UserNameDisplay`, `DeviceName`, `DeviceNameDisplay`, `UserPosition`, `UserImage`, `UserInsertDateTime`) VALUES(@UserID, @UserName, @UserNameDisplay, @DeviceName, @DeviceNameDisplay, @UserPosition, @UserImage, @UserInsertDateTime)") == 1)
                {
                    bReturn = true;
                }
            }
            else
            {
                bReturn = true;
            }

            return bReturn;
        }

        /// <summary>
        /// Removes the o_user_online rows matching the entry's three key values. A null entry
        /// returns true, since there is nothing to remove. Otherwise true requires at least one
        /// deleted row, so deleting an entry that is already gone returns false.
        /// </summary>
        public bool DeleteUserOnlineData(UserOnlineData userOnlineData)
        {
            bool bReturn = false;

            if (userOnlineData != null)
            {
                List<MySQLParameter> lst_MySQLParameters = new List<MySQLParameter>();
                lst_MySQLParameters.Add(new MySQLParameter() { ParameterName = "@UserID", ParameterValue = userOnlineData.pub_int_UserID });
                lst_MySQLParameters.Add(new MySQLParameter() { ParameterName = "@UserName", ParameterValue = userOnlineData.pub_str_UserName });
                lst_MySQLParameters.Add(new MySQLParameter() { ParameterName = "@DeviceName", ParameterValue = userOnlineData.pub_str_DeviceName });

                // Matching on all three key values removes only this user's entry for this name
                // and device.
                if (new Omni_Class_MySQL().ExecuteNonQuery("dorlefen", lst_MySQLParameters, "DELETE FROM `o_user_online` WHERE (`UserID` = @UserID) and (`UserName` = @UserName) and (`DeviceName` = @DeviceName)") > 0)
                {
                    bReturn = true;
                }
            }
            else
            {
                bReturn = true;
            }

            return bReturn;
        }
    }
}
