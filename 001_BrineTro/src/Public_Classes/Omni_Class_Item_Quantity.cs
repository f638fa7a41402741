/*
 * Works out how far an order item has progressed against its ordered quantity, both overall and
 * for the current day. Every quantity method reads the ordered amount from
 * `o_production_order_item_relation`. When that amount is positive, it counts produced rows in one
 * of two places: `o_production_item_data` plus an optional suffix, read through the "Dorlefen"
 * connection name, or `pack_ids` on a numbered entry of the server dictionary that the variant
 * picks. The counts are packed into an Omni_Model_Item_Quantities, where open equals ordered minus
 * produced. Smaller methods return only the open or produced number. Get_Station_ID supplies the
 * station number that the Ralmelin_66 variants use to build their column names.
 */
using MySql.Data.MySqlClient;
using BrineTro.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BrineTro.Public_Classes
{
    /// <summary>
    /// Each public method creates its own Omni_Class_MySQL inside a using block, so that instance
    /// is disposed when the method returns. The class has no fields, and no state carries from one
    /// call to the next.
    /// </summary>
    public class Omni_Class_Item_Quantity
    {

        /// <summary>
        /// The suffix is pasted into a backtick-quoted table name, so each backtick is doubled to
        /// keep it inside the identifier rather than ending it. For example, a`b becomes a``b. A
        /// null suffix becomes empty, which leaves the base table name `o_production_item_data`.
        /// </summary>
        private static string Escape_Table_Suffix(string str_Suffix)
        {
            return (str_Suffix ?? "").Replace("`", "``");
        }

        /// <summary>
        /// Builds the full quantity model from `o_production_item_data` plus the suffix. For
        /// example, a suffix of "_2" reads `o_production_item_data_2`. Item_IDs is enumerated only
        /// when Check_Per_Day_Overall is true, so it may be null otherwise. User_ID is used only
        /// for the per-user count.
        /// </summary>
        public Omni_Model_Item_Quantities Get_Order_Item_Quantities(int User_ID, int Order_Item_ID, List<int> Item_IDs, bool Check_Per_Day_Overall, string str_Suffix = "")
        {
            // The suffix has to be concatenated into the SQL text because MySQL parameters can
            // stand for values but not for table names, so it is escaped before any query is
            // built.
            str_Suffix = Escape_Table_Suffix(str_Suffix);

            // When the ordered quantity turns out not to be positive, this object is returned
            // exactly as constructed, because none of its fields are assigned here in that case.
            Omni_Model_Item_Quantities dataitem = new Omni_Model_Item_Quantities();
            using (Omni_Class_MySQL mysql = new Omni_Class_MySQL())
            {
                List<MySQLParameter> parameterList = new List<MySQLParameter>();
                // This list is created with only @Order_Item_ID for the quantity read. The same
                // list then grows and is passed to every count query below, and each query uses
                // only the names its text refers to.
                parameterList.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = Order_Item_ID });
                // The quantity comes back as text. The TryParse below turns null, empty or
                // non-numeric text into 0, and 0 then skips all counting.
                string rec = mysql.ExecuteReader("Dorlefen", parameterList, "SELECT `Quantity` FROM `o_production_order_item_relation` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Order_Item_ID` = @Order_Item_ID)");

                int Order_Item_Quantity = 0;
                int.TryParse(rec, out Order_Item_Quantity);
                
                // The gate makes a missing relation row, a zero quantity and a negative quantity
                // all behave alike: no count query runs and the model stays unfilled.
                if (Order_Item_Quantity > 0)
                {
                    // These parameters are added only after the quantity read has run, so that
                    // query never sees them. From here on, every count query receives all six
                    // names.
                    parameterList.Add(new MySQLParameter { ParameterName = "@UserID", ParameterValue = User_ID });
                    parameterList.Add(new MySQLParameter { ParameterName = "@Machine", ParameterValue = Environment.MachineName });

                    // Both comparisons against this window are strict. Only rows stamped after
                    // 00:00:01 and before 23:59:59 today are counted, so a row at exactly 00:00:01
                    // or 23:59:59 falls outside.
                    parameterList.Add(new MySQLParameter { ParameterName = "@DateTimeStart", ParameterValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 1) });
                    parameterList.Add(new MySQLParameter { ParameterName = "@DateTimeStop", ParameterValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59) });

                    int Order_Item_Produce_Quantity = 0;
                    // The total produced count has no date filter. It counts every active,
                    // undeleted data row for the order item, whichever day, machine or user made
                    // it. If the count exceeds int.MaxValue, the parse fails and the value stays
                    // 0.
                    int.TryParse(mysql.ExecuteScalar("Dorlefen", parameterList, "Select Count(ID) from `o_production_item_data" + str_Suffix + "` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Order_Item_ID` = @Order_Item_ID)").ToString(), out Order_Item_Produce_Quantity);

                    int Order_Item_Per_Day_Quantity = 0;
                    // This is the same count as the total above, limited to today's window on
                    // `CreatedDateTime`. It can therefore be no larger than the total.
                    int.TryParse(mysql.ExecuteScalar("Dorlefen", parameterList, "Select Count(ID) from `o_production_item_data" + str_Suffix + "` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Order_Item_ID` = @Order_Item_ID) AND (`CreatedDateTime` > @DateTimeStart) AND (`CreatedDateTime` < @DateTimeStop)").ToString(), out Order_Item_Per_Day_Quantity);

                    int Order_Item_Per_Machine_Quantity = 0;
                    // This adds a `Machine` match on Environment.MachineName to today's count.
                    // Rows that other computers created today are excluded, so this value is at
                    // most the per-day count.
                    int.TryParse(mysql.ExecuteScalar("Dorlefen", parameterList, "Select Count(ID) from `o_production_item_data" + str_Suffix + "` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Order_Item_ID` = @Order_Item_ID) AND (`CreatedDateTime` > @DateTimeStart) AND (`CreatedDateTime` < @DateTimeStop) AND (`Machine` = @Machine)").ToString(), out Order_Item_Per_Machine_Quantity);

                    int Order_Item_Per_User_Quantity = 0;
                    // This narrows today's count to rows whose `CreatedUserID` equals User_ID,
                    // whichever machine they came from.
                    int.TryParse(mysql.ExecuteScalar("Dorlefen", parameterList, "Select Count(ID) from `o_production_item_data" + str_Suffix + "` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Order_Item_ID` = @Order_Item_ID) AND (`CreatedDateTime` > @DateTimeStart) AND (`CreatedDateTime` < @DateTimeStop) AND (`CreatedUserID` = @UserID)").ToString(), out Order_Item_Per_User_Quantity);

                    // This stays 0 unless the flag is set. When it is set, it becomes the sum of
                    // today's counts over every order item linked to the given items, and it can
                    // include this order item's own rows.
                    int Order_Items_Per_Day_Overall_Quantity = 0;
                    if (Check_Per_Day_Overall == true)
                    {
                        // Order-item IDs are gathered here in first-seen order. The second loop
                        // counts each of them exactly once.
                        List<int> Order_Items_Per_Day_Overall_IDs = new List<int>();

                        // A null Item_IDs throws here when the flag is true. An empty list leaves
                        // the ID list empty and the overall quantity at 0.
                        foreach (int Item_ID in Item_IDs)
                        {
                            // A fresh parameter set is built for each item and holds only the
                            // three names the relation query needs. The outer list is not reused
                            // here.
                            MySQLParameterArray parameterListSubArray = new MySQLParameterArray();
                            parameterListSubArray.Add(new MySQLParameter { ParameterName = "@Item_ID", ParameterValue = Item_ID });
                            parameterListSubArray.Add(new MySQLParameter { ParameterName = "@DateTimeStart", ParameterValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 1) });
                            parameterListSubArray.Add(new MySQLParameter { ParameterName = "@DateTimeStop", ParameterValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59) });

                            // The result is keyed by `ID`, so each relation row appears once per
                            // item. An order item returned again (for another item in Item_IDs or
                            // by another relation row) is added to the list only once.
                            Dictionary<int, Dictionary<string, string>> dicdorlefen_o_production_order_item_relation = mysql.ExecuteReaderAllResultAllColumnsWithParameters("Dorlefen", "SELECT `ID`, `Order_Item_ID` FROM `o_production_order_item_relation` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Item_ID` = @Item_ID) AND (((`EndProduce` = 1) AND (`EndProduceDateTime` < @DateTimeStop) AND (`EndProduceDateTime` > @DateTimeStart)) or ((`StartProduce` = 1) AND (`StartProduceDateTime` < @DateTimeStop) AND ((`EndProduce` = 0) OR (`EndProduce` is NULL))))", "ID", parameterListSubArray);
                            // The rows are keyed by `ID`, but only the values are read. A relation
                            // row qualifies either when it ended production inside today's window,
                            // or when it started production before today's stop and has not ended.
                            // For example, an order item started yesterday and still running is
                            // included, and one that ended yesterday is not.
                            foreach (Dictionary<string, string> relationrow in dicdorlefen_o_production_order_item_relation.Values)
                            {
                                int Order_Items_Per_Day_Overall_ID = 0;
                                // A relation row without a positive Order_Item_ID, or with one
                                // already in the list, is skipped rather than counted.
                                int.TryParse(relationrow["Order_Item_ID"].ToString(), out Order_Items_Per_Day_Overall_ID);
                                if (Order_Items_Per_Day_Overall_ID > 0 && !Order_Items_Per_Day_Overall_IDs.Contains(Order_Items_Per_Day_Overall_ID))
                                {
                                    Order_Items_Per_Day_Overall_IDs.Add(Order_Items_Per_Day_Overall_ID);
                                }
                            }
                        }

                        // Second pass. Suppose Item_IDs {10, 11}, item 10 yields order items 5 and
                        // 7, and item 11 yields 7 and 9. The list is then [5, 7, 9]. With today's
                        // counts of 3, 0 and 4, the overall quantity is 7.
                        foreach(int Order_Item_Per_Day_Overall_ID in Order_Items_Per_Day_Overall_IDs)
                        {
                            int Order_Items_Per_Day_Overall_Quantity_Sub = 0;

                            // Each order item gets its own parameter list, so @Order_Item_ID here
                            // is the linked item and not the method's Order_Item_ID.
                            List<MySQLParameter> parameterListSub = new List<MySQLParameter>();
                            parameterListSub.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = Order_Item_Per_Day_Overall_ID });
                            parameterListSub.Add(new MySQLParameter { ParameterName = "@DateTimeStart", ParameterValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 1) });
                            parameterListSub.Add(new MySQLParameter { ParameterName = "@DateTimeStop", ParameterValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59) });

                            int.TryParse(mysql.ExecuteScalar("Dorlefen", parameterListSub, "Select Count(ID) from `o_production_item_data" + str_Suffix + "` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Order_Item_ID` = @Order_Item_ID) AND (`CreatedDateTime` > @DateTimeStart) AND (`CreatedDateTime` < @DateTimeStop)").ToString(), out Order_Items_Per_Day_Overall_Quantity_Sub);
                            // If the method's own order item is among the linked ones, its per-day
                            // count is included in this sum as well.
                            Order_Items_Per_Day_Overall_Quantity += Order_Items_Per_Day_Overall_Quantity_Sub;
                        }
                    }

                    // All eight fields are assigned only inside the gate. The order item ID is set
                    // here, so the returned model carries it only when counting ran.
                    dataitem.pub_int_Order_Item_ID = Order_Item_ID;
                    dataitem.pub_int_Order_Item_Order_Quantity = Order_Item_Quantity;
                    dataitem.pub_int_Order_Item_Produce_Quantity = Order_Item_Produce_Quantity;
                    // The open quantity can go negative when more rows were produced than ordered.
                    // For example, 100 ordered and 37 produced gives 63, while 100 ordered and 104
                    // produced gives -4.
                    dataitem.pub_int_Order_Item_Open_Quantity = Order_Item_Quantity - Order_Item_Produce_Quantity;
                    dataitem.pub_int_Order_Item_Per_Day_Quantity = Order_Item_Per_Day_Quantity;
                    dataitem.pub_int_Order_Item_Per_Machine_Quantity = Order_Item_Per_Machine_Quantity;
                    dataitem.pub_int_Order_Item_Per_User_Quantity = Order_Item_Per_User_Quantity;
                    dataitem.pub_int_Order_Items_Per_Day_Overall_Quantity = Order_Items_Per_Day_Overall_Quantity;
                }
            }
            return dataitem;
        }

        /// <summary>
        /// This is the station-based variant. Item_IDs are not passed in but read from
        /// `item_variants` for the station. Counts come from `pack_ids` on server entry 1 using
        /// columns named after the station, and the ordered quantity and relation rows come from
        /// server entry 0.
        /// </summary>
        public Omni_Model_Item_Quantities Get_Order_Item_Quantities_Ralmelin_66(int User_ID, int Order_Item_ID, bool Check_Per_Day_Overall, int Station_ID)
        {
            Omni_Model_Item_Quantities dataitem = new Omni_Model_Item_Quantities();
            // Unlike the other variants, this one sets every field up front. The caller therefore
            // gets the order item ID and zeros back when the station is 0 or the quantity is not
            // positive.
            dataitem.pub_int_Order_Item_ID = Order_Item_ID;
            dataitem.pub_int_Order_Item_Order_Quantity = 0;
            dataitem.pub_int_Order_Item_Produce_Quantity = 0;
            dataitem.pub_int_Order_Item_Open_Quantity = 0;
            dataitem.pub_int_Order_Item_Per_Day_Quantity = 0;
            dataitem.pub_int_Order_Item_Per_Machine_Quantity = 0;
            dataitem.pub_int_Order_Item_Per_User_Quantity = 0;
            dataitem.pub_int_Order_Items_Per_Day_Overall_Quantity = 0;

            // The machine name is read once and reused for the @Machine parameter of the
            // per-machine count.
            string Machine = Environment.MachineName;
            // A Station_ID of 0 skips every query. Get_Station_ID returns 0 for a machine with no
            // `o_machine` row, so such a machine gets the zeroed model.
            if (Station_ID != 0)
            {
                using (Omni_Class_MySQL mysql = new Omni_Class_MySQL())
                {
                    // Only keys 0 and 1 of this dictionary are used here. A missing key throws
                    // KeyNotFoundException at its first use.
                    Dictionary<int, Omni_Model_MySQLServer> dicsqlServer = mysql.Get_SQLServers();
                    List<int> Item_IDs = new List<int>();

                    List<MySQLParameter> parameterList = new List<MySQLParameter>();
                    parameterList.Add(new MySQLParameter { ParameterName = "@Station", ParameterValue = Station_ID });

                    // The station's items are read before the quantity gate. This query runs on
                    // every call with a nonzero station, even when Check_Per_Day_Overall is false
                    // and the list is never used.
                    DataTable itemlist = mysql.ExecuteReader(dicsqlServer[1], parameterList, "SELECT `ItemID` FROM `item_variants` WHERE (`Station` = @Station)");
                    if (itemlist != null && itemlist.Rows.Count > 0)
                    {
                        foreach (DataRow itemrow in itemlist.Rows)
                        {
                            // Null item IDs are skipped. Convert.ToInt32 throws FormatException on
                            // a value that is present but not numeric.
                            if (itemrow[0] != DBNull.Value)
                            {
                                Item_IDs.Add(Convert.ToInt32(itemrow[0].ToString()));
                            }
                        }
                    }

                    // A new list replaces the one holding @Station, so the quantity and count
                    // queries below carry only their own parameters.
                    parameterList = new List<MySQLParameter>();
                    parameterList.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = Order_Item_ID });

                    // The ordered quantity is read from server entry 0 through the first-row,
                    // first-column reader, not through the "Dorlefen" name used by the other
                    // variants.
                    string rec = mysql.ExecuteReaderFirstResultFirstColumn(dicsqlServer[0], parameterList, "SELECT `Quantity` FROM `o_production_order_item_relation` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Order_Item_ID` = @Order_Item_ID)");
                    int Order_Item_Quantity = 0;
                    int.TryParse(rec, out Order_Item_Quantity);

                    if (Order_Item_Quantity > 0)
                    {
                        parameterList.Add(new MySQLParameter { ParameterName = "@UserID", ParameterValue = User_ID });
                        parameterList.Add(new MySQLParameter { ParameterName = "@Machine", ParameterValue = Machine });

                        parameterList.Add(new MySQLParameter { ParameterName = "@DateTimeStart", ParameterValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 1) });
                        parameterList.Add(new MySQLParameter { ParameterName = "@DateTimeStop", ParameterValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59) });

                        int Order_Item_Produce_Quantity = 0;
                        // The column names are built from the station number. For example,
                        // Station_ID 3 gives `Station_3_Order_Item`, `Station_3_Date`,
                        // `Station_3_Machine` and `Station_3_User`. Because Station_ID is an int,
                        // only digits and an optional minus sign enter the SQL text.
                        int.TryParse(mysql.ExecuteScalar(dicsqlServer[1], parameterList, "Select Count(ID) from `pack_ids` WHERE (`Delete` = 0) AND (`Station_" + Station_ID.ToString() + "_Order_Item` = @Order_Item_ID)").ToString(), out Order_Item_Produce_Quantity);

                        int Order_Item_Per_Day_Quantity = 0;
                        // As in the other variants, today's window is applied with strict
                        // comparisons, here on the station's own date column.
                        int.TryParse(mysql.ExecuteScalar(dicsqlServer[1], parameterList, "Select Count(ID) from `pack_ids` WHERE (`Delete` = 0) AND (`Station_" + Station_ID.ToString() + "_Order_Item` = @Order_Item_ID) AND (`Station_" + Station_ID.ToString() + "_Date` > @DateTimeStart) AND (`Station_" + Station_ID.ToString() + "_Date` < @DateTimeStop)").ToString(), out Order_Item_Per_Day_Quantity);

                        int Order_Item_Per_Machine_Quantity = 0;
                        // The machine filter uses the station's machine column. That column must
                        // hold the same text as Environment.MachineName for a row to count.
                        int.TryParse(mysql.ExecuteScalar(dicsqlServer[1], parameterList, "Select Count(ID) from `pack_ids` WHERE (`Delete` = 0) AND (`Station_" + Station_ID.ToString() + "_Order_Item` = @Order_Item_ID) AND (`Station_" + Station_ID.ToString() + "_Date` > @DateTimeStart) AND (`Station_" + Station_ID.ToString() + "_Date` < @DateTimeStop) AND (`Station_" + Station_ID.ToString() + "_Machine` = @Machine)").ToString(), out Order_Item_Per_Machine_Quantity);

                        int Order_Item_Per_User_Quantity = 0;
                        // The user filter compares the station's user column with User_ID.
                        int.TryParse(mysql.ExecuteScalar(dicsqlServer[1], parameterList, "Select Count(ID) from `pack_ids` WHERE (`Delete` = 0) AND (`Station_" + Station_ID.ToString() + "_Order_Item` = @Order_Item_ID) AND (`Station_" + Station_ID.ToString() + "_Date` > @DateTimeStart) AND (`Station_" + Station_ID.ToString() + "_Date` < @DateTimeStop) AND (`Station_" + Station_ID.ToString() + "_User` = @UserID)").ToString(), out Order_Item_Per_User_Quantity);

                        int Order_Items_Per_Day_Overall_Quantity = 0;
                        if (Check_Per_Day_Overall == true)
                        {
                            List<int> Order_Items_Per_Day_Overall_IDs = new List<int>();

                            foreach (int Item_ID in Item_IDs)
                            {
                                List<MySQLParameter> parameterListSub = new List<MySQLParameter>();
                                parameterListSub.Add(new MySQLParameter { ParameterName = "@Item_ID", ParameterValue = Item_ID });
                                parameterListSub.Add(new MySQLParameter { ParameterName = "@DateTimeStart", ParameterValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 1) });
                                parameterListSub.Add(new MySQLParameter { ParameterName = "@DateTimeStop", ParameterValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59) });

                                // Here the relation rows come from server entry 0 as a DataTable.
                                // A null or empty table simply adds no IDs for that item.
                                DataTable itemordertable = mysql.ExecuteReader(dicsqlServer[0], parameterListSub, "SELECT `ID`, `Order_Item_ID` FROM `o_production_order_item_relation` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Item_ID` = @Item_ID) AND (((`EndProduce` = 1) AND (`EndProduceDateTime` < @DateTimeStop) AND (`EndProduceDateTime` > @DateTimeStart)) or ((`StartProduce` = 1) AND (`StartProduceDateTime` < @DateTimeStop) AND ((`EndProduce` = 0) OR (`EndProduce` is NULL))))");
                                if (itemordertable != null && itemordertable.Rows.Count > 0)
                                {
                                    foreach (DataRow itemorderrow in itemordertable.Rows)
                                    {
                                        // A null `Order_Item_ID` is skipped before parsing. A
                                        // value that is present but not numeric parses to 0 and is
                                        // then rejected by the positive check.
                                        if (itemorderrow["Order_Item_ID"] != DBNull.Value)
                                        {
                                            int Order_Items_Per_Day_Overall_ID = 0;
                                            int.TryParse(itemorderrow["Order_Item_ID"].ToString(), out Order_Items_Per_Day_Overall_ID);
                                            if (Order_Items_Per_Day_Overall_ID > 0 && !Order_Items_Per_Day_Overall_IDs.Contains(Order_Items_Per_Day_Overall_ID))
                                            {
                                                Order_Items_Per_Day_Overall_IDs.Add(Order_Items_Per_Day_Overall_ID);
                                            }
                                        }
                                    }
                                }
                            }

                            foreach (int Order_Item_Per_Day_Overall_ID in Order_Items_Per_Day_Overall_IDs)
                            {
                                int Order_Items_Per_Day_Overall_Quantity_Sub = 0;
                                List<MySQLParameter> parameterListSub = new List<MySQLParameter>();
                                parameterListSub.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = Order_Item_Per_Day_Overall_ID });
                                parameterListSub.Add(new MySQLParameter { ParameterName = "@DateTimeStart", ParameterValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 1) });
                                parameterListSub.Add(new MySQLParameter { ParameterName = "@DateTimeStop", ParameterValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59) });
                                // Each linked order item is counted on the same station columns,
                                // so only rows recorded through this station add to the overall
                                // sum.
                                int.TryParse(mysql.ExecuteScalar(dicsqlServer[1], parameterListSub, "Select Count(ID) from `pack_ids` WHERE (`Delete` = 0) AND (`Station_" + Station_ID.ToString() + "_Order_Item` = @Order_Item_ID) AND (`Station_" + Station_ID.ToString() + "_Date` > @DateTimeStart) AND (`Station_" + Station_ID.ToString() + "_Date` < @DateTimeStop)").ToString(), out Order_Items_Per_Day_Overall_Quantity_Sub);
                                Order_Items_Per_Day_Overall_Quantity += Order_Items_Per_Day_Overall_Quantity_Sub;
                            }
                        }

                        dataitem.pub_int_Order_Item_ID = Order_Item_ID;
                        dataitem.pub_int_Order_Item_Order_Quantity = Order_Item_Quantity;
                        dataitem.pub_int_Order_Item_Produce_Quantity = Order_Item_Produce_Quantity;
                        dataitem.pub_int_Order_Item_Open_Quantity = Order_Item_Quantity - Order_Item_Produce_Quantity;
                        dataitem.pub_int_Order_Item_Per_Day_Quantity = Order_Item_Per_Day_Quantity;
                        dataitem.pub_int_Order_Item_Per_Machine_Quantity = Order_Item_Per_Machine_Quantity;
                        dataitem.pub_int_Order_Item_Per_User_Quantity = Order_Item_Per_User_Quantity;
                        dataitem.pub_int_Order_Items_Per_Day_Overall_Quantity = Order_Items_Per_Day_Overall_Quantity;
                    }
                }
            }

            // The zeroed model from the start is returned unchanged when Station_ID is 0 or the
            // ordered quantity is not positive.
            return dataitem;
        }

        /// <summary>
        /// Reads the ordered quantity and related order items through the "Dorlefen" connection
        /// name, and reads the counts from `pack_ids` on server entry 5, using the plain columns
        /// `Order_Item`, `Date`, `Machine` and `User`. Item_IDs must not be null when
        /// Check_Per_Day_Overall is true.
        /// </summary>
        public Omni_Model_Item_Quantities Get_Order_Item_Quantities_TORBENO_671(int User_ID, int Order_Item_ID, List<int> Item_IDs, bool Check_Per_Day_Overall)
        {

            Omni_Model_Item_Quantities dataitem = new Omni_Model_Item_Quantities();
            using (Omni_Class_MySQL mysql = new Omni_Class_MySQL())
            {
                // The dictionary is fetched before the gate, but entry 5 is first indexed inside
                // it. A missing key 5 therefore throws only when the ordered quantity is positive.
                Dictionary<int, Omni_Model_MySQLServer> dicsqlServer = mysql.Get_SQLServers();

                List<MySQLParameter> parameterList = new List<MySQLParameter>();
                parameterList.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = Order_Item_ID });
                string rec = mysql.ExecuteReader("Dorlefen", parameterList, "SELECT `Quantity` FROM `o_production_order_item_relation` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Order_Item_ID` = @Order_Item_ID)");
                int Order_Item_Quantity = 0;
                int.TryParse(rec, out Order_Item_Quantity);

                if (Order_Item_Quantity > 0)
                {
                    parameterList.Add(new MySQLParameter { ParameterName = "@UserID", ParameterValue = User_ID });
                    parameterList.Add(new MySQLParameter { ParameterName = "@Machine", ParameterValue = Environment.MachineName });

                    parameterList.Add(new MySQLParameter { ParameterName = "@DateTimeStart", ParameterValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 1) });
                    parameterList.Add(new MySQLParameter { ParameterName = "@DateTimeStop", ParameterValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59) });

                    int Order_Item_Produce_Quantity = 0;
                    // This form of `pack_ids` has plain `Order_Item`, `Date`, `Machine` and `User`
                    // columns and filters only on `Delete`. Unlike `o_production_item_data`, there
                    // is no `Active` condition.
                    int.TryParse(mysql.ExecuteScalar(dicsqlServer[5], parameterList, "Select Count(ID) from `pack_ids` WHERE (`Delete` = 0) AND (`Order_Item` = @Order_Item_ID)").ToString(), out Order_Item_Produce_Quantity);

                    int Order_Item_Per_Day_Quantity = 0;
                    int.TryParse(mysql.ExecuteScalar(dicsqlServer[5], parameterList, "Select Count(ID) from `pack_ids` WHERE (`Delete` = 0) AND (`Order_Item` = @Order_Item_ID) AND (`Date` > @DateTimeStart) AND (`Date` < @DateTimeStop)").ToString(), out Order_Item_Per_Day_Quantity);

                    int Order_Item_Per_Machine_Quantity = 0;
                    int.TryParse(mysql.ExecuteScalar(dicsqlServer[5], parameterList, "Select Count(ID) from `pack_ids` WHERE (`Delete` = 0) AND (`Order_Item` = @Order_Item_ID) AND (`Date` > @DateTimeStart) AND (`Date` < @DateTimeStop) AND (`Machine` = @Machine)").ToString(), out Order_Item_Per_Machine_Quantity);

                    int Order_Item_Per_User_Quantity = 0;
                    int.TryParse(mysql.ExecuteScalar(dicsqlServer[5], parameterList, "Select Count(ID) from `pack_ids` WHERE (`Delete` = 0) AND (`Order_Item` = @Order_Item_ID) AND (`Date` > @DateTimeStart) AND (`Date` < @DateTimeStop) AND (`User` = @UserID)").ToString(), out Order_Item_Per_User_Quantity);

                    int Order_Items_Per_Day_Overall_Quantity = 0;
                    if (Check_Per_Day_Overall == true)
                    {
                        List<int> Order_Items_Per_Day_Overall_IDs = new List<int>();

                        // The relation rows for the overall sum are still read through "Dorlefen",
                        // while the counts for those rows below come from server entry 5.
                        foreach (int Item_ID in Item_IDs)
                        {
                            MySQLParameterArray parameterListSubArray = new MySQLParameterArray();
                            parameterListSubArray.Add(new MySQLParameter { ParameterName = "@Item_ID", ParameterValue = Item_ID });
                            parameterListSubArray.Add(new MySQLParameter { ParameterName = "@DateTimeStart", ParameterValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 1) });
                            parameterListSubArray.Add(new MySQLParameter { ParameterName = "@DateTimeStop", ParameterValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59) });

                            Dictionary<int, Dictionary<string, string>> dicdorlefen_o_production_order_item_relation = mysql.ExecuteReaderAllResultAllColumnsWithParameters("Dorlefen", "SELECT `ID`, `Order_Item_ID` FROM `o_production_order_item_relation` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Item_ID` = @Item_ID) AND (((`EndProduce` = 1) AND (`EndProduceDateTime` < @DateTimeStop) AND (`EndProduceDateTime` > @DateTimeStart)) or ((`StartProduce` = 1) AND (`StartProduceDateTime` < @DateTimeStop) AND ((`EndProduce` = 0) OR (`EndProduce` is NULL))))", "ID", parameterListSubArray);
                            foreach (Dictionary<string, string> relationrow in dicdorlefen_o_production_order_item_relation.Values)
                            {
                                int Order_Items_Per_Day_Overall_ID = 0;
                                int.TryParse(relationrow["Order_Item_ID"].ToString(), out Order_Items_Per_Day_Overall_ID);
                                if (Order_Items_Per_Day_Overall_ID > 0 && !Order_Items_Per_Day_Overall_IDs.Contains(Order_Items_Per_Day_Overall_ID))
                                {
                                    Order_Items_Per_Day_Overall_IDs.Add(Order_Items_Per_Day_Overall_ID);
                                }
                            }
                        }

                        foreach (int Order_Item_Per_Day_Overall_ID in Order_Items_Per_Day_Overall_IDs)
                        {
                            int Order_Items_Per_Day_Overall_Quantity_Sub = 0;

                            List<MySQLParameter> parameterListSub = new List<MySQLParameter>();
                            parameterListSub.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = Order_Item_Per_Day_Overall_ID });
                            parameterListSub.Add(new MySQLParameter { ParameterName = "@DateTimeStart", ParameterValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 1) });
                            parameterListSub.Add(new MySQLParameter { ParameterName = "@DateTimeStop", ParameterValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59) });

                            // Each linked order item's rows for today are counted on entry 5 and
                            // added to the overall sum.
                            int.TryParse(mysql.ExecuteScalar(dicsqlServer[5], parameterListSub, "Select Count(ID) from `pack_ids` WHERE (`Delete` = 0) AND (`Order_Item` = @Order_Item_ID) AND (`Date` > @DateTimeStart) AND (`Date` < @DateTimeStop)").ToString(), out Order_Items_Per_Day_Overall_Quantity_Sub);
                            Order_Items_Per_Day_Overall_Quantity += Order_Items_Per_Day_Overall_Quantity_Sub;
                        }
                    }

                    dataitem.pub_int_Order_Item_ID = Order_Item_ID;
                    dataitem.pub_int_Order_Item_Order_Quantity = Order_Item_Quantity;
                    dataitem.pub_int_Order_Item_Produce_Quantity = Order_Item_Produce_Quantity;
                    dataitem.pub_int_Order_Item_Open_Quantity = Order_Item_Quantity - Order_Item_Produce_Quantity;
                    dataitem.pub_int_Order_Item_Per_Day_Quantity = Order_Item_Per_Day_Quantity;
                    dataitem.pub_int_Order_Item_Per_Machine_Quantity = Order_Item_Per_Machine_Quantity;
                    dataitem.pub_int_Order_Item_Per_User_Quantity = Order_Item_Per_User_Quantity;
                    dataitem.pub_int_Order_Items_Per_Day_Overall_Quantity = Order_Items_Per_Day_Overall_Quantity;
                }
            }
            return dataitem;
        }

        /// <summary>
        /// This matches Get_Order_Item_Quantities_TORBENO_671 in every query, except that the
        /// `pack_ids` counts go to server entry 7. Item_IDs must not be null when
        /// Check_Per_Day_Overall is true, because it is enumerated then.
        /// </summary>
        public Omni_Model_Item_Quantities Get_Order_Item_Quantities_Corvus_652(int User_ID, int Order_Item_ID, List<int> Item_IDs, bool Check_Per_Day_Overall)
        {

            Omni_Model_Item_Quantities dataitem = new Omni_Model_Item_Quantities();
            using (Omni_Class_MySQL mysql = new Omni_Class_MySQL())
            {
                Dictionary<int, Omni_Model_MySQLServer> dicsqlServer = mysql.Get_SQLServers();

                List<MySQLParameter> parameterList = new List<MySQLParameter>();
                parameterList.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = Order_Item_ID });
                string rec = mysql.ExecuteReader("Dorlefen", parameterList, "SELECT `Quantity` FROM `o_production_order_item_relation` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Order_Item_ID` = @Order_Item_ID)");
                int Order_Item_Quantity = 0;
                int.TryParse(rec, out Order_Item_Quantity);

                if (Order_Item_Quantity > 0)
                {
                    parameterList.Add(new MySQLParameter { ParameterName = "@UserID", ParameterValue = User_ID });
                    parameterList.Add(new MySQLParameter { ParameterName = "@Machine", ParameterValue = Environment.MachineName });

                    parameterList.Add(new MySQLParameter { ParameterName = "@DateTimeStart", ParameterValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 1) });
                    parameterList.Add(new MySQLParameter { ParameterName = "@DateTimeStop", ParameterValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59) });

                    int Order_Item_Produce_Quantity = 0;
                    // Entry 7 is first indexed here, inside the gate. A missing key throws
                    // KeyNotFoundException only when the ordered quantity is positive.
                    int.TryParse(mysql.ExecuteScalar(dicsqlServer[7], parameterList, "Select Count(ID) from `pack_ids` WHERE (`Delete` = 0) AND (`Order_Item` = @Order_Item_ID)").ToString(), out Order_Item_Produce_Quantity);

                    int Order_Item_Per_Day_Quantity = 0;
                    int.TryParse(mysql.ExecuteScalar(dicsqlServer[7], parameterList, "Select Count(ID) from `pack_ids` WHERE (`Delete` = 0) AND (`Order_Item` = @Order_Item_ID) AND (`Date` > @DateTimeStart) AND (`Date` < @DateTimeStop)").ToString(), out Order_Item_Per_Day_Quantity);

                    int Order_Item_Per_Machine_Quantity = 0;
                    int.TryParse(mysql.ExecuteScalar(dicsqlServer[7], parameterList, "Select Count(ID) from `pack_ids` WHERE (`Delete` = 0) AND (`Order_Item` = @Order_Item_ID) AND (`Date` > @DateTimeStart) AND (`Date` < @DateTimeStop) AND (`Machine` = @Machine)").ToString(), out Order_Item_Per_Machine_Quantity);

                    int Order_Item_Per_User_Quantity = 0;
                    int.TryParse(mysql.ExecuteScalar(dicsqlServer[7], parameterList, "Select Count(ID) from `pack_ids` WHERE (`Delete` = 0) AND (`Order_Item` = @Order_Item_ID) AND (`Date` > @DateTimeStart) AND (`Date` < @DateTimeStop) AND (`User` = @UserID)").ToString(), out Order_Item_Per_User_Quantity);

                    int Order_Items_Per_Day_Overall_Quantity = 0;
                    if (Check_Per_Day_Overall == true)
                    {
                        List<int> Order_Items_Per_Day_Overall_IDs = new List<int>();

                        // Linked order items are found through "Dorlefen" and counted on entry 7,
                        // so both sources must refer to the same order-item numbers for the sum to
                        // mean anything.
                        foreach (int Item_ID in Item_IDs)
                        {
                            MySQLParameterArray parameterListSubArray = new MySQLParameterArray();
                            parameterListSubArray.Add(new MySQLParameter { ParameterName = "@Item_ID", ParameterValue = Item_ID });
                            parameterListSubArray.Add(new MySQLParameter { ParameterName = "@DateTimeStart", ParameterValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 1) });
                            parameterListSubArray.Add(new MySQLParameter { ParameterName = "@DateTimeStop", ParameterValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59) });

                            Dictionary<int, Dictionary<string, string>> dicdorlefen_o_production_order_item_relation = mysql.ExecuteReaderAllResultAllColumnsWithParameters("Dorlefen", "SELECT `ID`, `Order_Item_ID` FROM `o_production_order_item_relation` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Item_ID` = @Item_ID) AND (((`EndProduce` = 1) AND (`EndProduceDateTime` < @DateTimeStop) AND (`EndProduceDateTime` > @DateTimeStart)) or ((`StartProduce` = 1) AND (`StartProduceDateTime` < @DateTimeStop) AND ((`EndProduce` = 0) OR (`EndProduce` is NULL))))", "ID", parameterListSubArray);
                            foreach (Dictionary<string, string> relationrow in dicdorlefen_o_production_order_item_relation.Values)
                            {
                                int Order_Items_Per_Day_Overall_ID = 0;
                                int.TryParse(relationrow["Order_Item_ID"].ToString(), out Order_Items_Per_Day_Overall_ID);
                                if (Order_Items_Per_Day_Overall_ID > 0 && !Order_Items_Per_Day_Overall_IDs.Contains(Order_Items_Per_Day_Overall_ID))
                                {
                                    Order_Items_Per_Day_Overall_IDs.Add(Order_Items_Per_Day_Overall_ID);
                                }
                            }
                        }

                        foreach (int Order_Item_Per_Day_Overall_ID in Order_Items_Per_Day_Overall_IDs)
                        {
                            int Order_Items_Per_Day_Overall_Quantity_Sub = 0;

                            List<MySQLParameter> parameterListSub = new List<MySQLParameter>();
                            parameterListSub.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = Order_Item_Per_Day_Overall_ID });
                            parameterListSub.Add(new MySQLParameter { ParameterName = "@DateTimeStart", ParameterValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 1) });
                            parameterListSub.Add(new MySQLParameter { ParameterName = "@DateTimeStop", ParameterValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59) });

                            int.TryParse(mysql.ExecuteScalar(dicsqlServer[7], parameterListSub, "Select Count(ID) from `pack_ids` WHERE (`Delete` = 0) AND (`Order_Item` = @Order_Item_ID) AND (`Date` > @DateTimeStart) AND (`Date` < @DateTimeStop)").ToString(), out Order_Items_Per_Day_Overall_Quantity_Sub);
                            Order_Items_Per_Day_Overall_Quantity += Order_Items_Per_Day_Overall_Quantity_Sub;
                        }
                    }

                    dataitem.pub_int_Order_Item_ID = Order_Item_ID;
                    dataitem.pub_int_Order_Item_Order_Quantity = Order_Item_Quantity;
                    dataitem.pub_int_Order_Item_Produce_Quantity = Order_Item_Produce_Quantity;
                    dataitem.pub_int_Order_Item_Open_Quantity = Order_Item_Quantity - Order_Item_Produce_Quantity;
                    dataitem.pub_int_Order_Item_Per_Day_Quantity = Order_Item_Per_Day_Quantity;
                    dataitem.pub_int_Order_Item_Per_Machine_Quantity = Order_Item_Per_Machine_Quantity;
                    dataitem.pub_int_Order_Item_Per_User_Quantity = Order_Item_Per_User_Quantity;
                    dataitem.pub_int_Order_Items_Per_Day_Overall_Quantity = Order_Items_Per_Day_Overall_Quantity;
                }
            }
            return dataitem;
        }

        /// <summary>
        /// General `pack_ids` variant. The caller chooses the server key, which must exist in the
        /// dictionary or KeyNotFoundException is thrown. The ordered quantity and related order
        /// items are still read through "Dorlefen", whichever server is chosen.
        /// </summary>
        public Omni_Model_Item_Quantities Get_Order_Item_Quantities_ALL(int User_ID, int Order_Item_ID, int Server, List<int> Item_IDs, bool Check_Per_Day_Overall)
        {

            Omni_Model_Item_Quantities dataitem = new Omni_Model_Item_Quantities();
            using (Omni_Class_MySQL mysql = new Omni_Class_MySQL())
            {
                Dictionary<int, Omni_Model_MySQLServer> dicsqlServer = mysql.Get_SQLServers();
                // The server is looked up before the quantity is read, so an unknown key fails
                // before any count query runs. Passing 5 or 7 gives the same `pack_ids` queries as
                // the TORBENO_671 or Corvus_652 variant.
                Omni_Model_MySQLServer MySQLServer = dicsqlServer[Server];

                List<MySQLParameter> parameterList = new List<MySQLParameter>();
                parameterList.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = Order_Item_ID });
                string rec = mysql.ExecuteReader("Dorlefen", parameterList, "SELECT `Quantity` FROM `o_production_order_item_relation` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Order_Item_ID` = @Order_Item_ID)");
                int Order_Item_Quantity = 0;
                int.TryParse(rec, out Order_Item_Quantity);

                if (Order_Item_Quantity > 0)
                {
                    parameterList.Add(new MySQLParameter { ParameterName = "@UserID", ParameterValue = User_ID });
                    parameterList.Add(new MySQLParameter { ParameterName = "@Machine", ParameterValue = Environment.MachineName });

                    parameterList.Add(new MySQLParameter { ParameterName = "@DateTimeStart", ParameterValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 1) });
                    parameterList.Add(new MySQLParameter { ParameterName = "@DateTimeStop", ParameterValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59) });

                    int Order_Item_Produce_Quantity = 0;
                    // Every count in this method, including the overall sum below, goes to the one
                    // server chosen above.
                    int.TryParse(mysql.ExecuteScalar(MySQLServer, parameterList, "Select Count(ID) from `pack_ids` WHERE (`Delete` = 0) AND (`Order_Item` = @Order_Item_ID)").ToString(), out Order_Item_Produce_Quantity);

                    int Order_Item_Per_Day_Quantity = 0;
                    int.TryParse(mysql.ExecuteScalar(MySQLServer, parameterList, "Select Count(ID) from `pack_ids` WHERE (`Delete` = 0) AND (`Order_Item` = @Order_Item_ID) AND (`Date` > @DateTimeStart) AND (`Date` < @DateTimeStop)").ToString(), out Order_Item_Per_Day_Quantity);

                    int Order_Item_Per_Machine_Quantity = 0;
                    int.TryParse(mysql.ExecuteScalar(MySQLServer, parameterList, "Select Count(ID) from `pack_ids` WHERE (`Delete` = 0) AND (`Order_Item` = @Order_Item_ID) AND (`Date` > @DateTimeStart) AND (`Date` < @DateTimeStop) AND (`Machine` = @Machine)").ToString(), out Order_Item_Per_Machine_Quantity);

                    int Order_Item_Per_User_Quantity = 0;
                    int.TryParse(mysql.ExecuteScalar(MySQLServer, parameterList, "Select Count(ID) from `pack_ids` WHERE (`Delete` = 0) AND (`Order_Item` = @Order_Item_ID) AND (`Date` > @DateTimeStart) AND (`Date` < @DateTimeStop) AND (`User` = @UserID)").ToString(), out Order_Item_Per_User_Quantity);

                    int Order_Items_Per_Day_Overall_Quantity = 0;
                    if (Check_Per_Day_Overall == true)
                    {
                        List<int> Order_Items_Per_Day_Overall_IDs = new List<int>();

                        // When the flag is true, a null Item_IDs throws here.
                        foreach (int Item_ID in Item_IDs)
                        {
                            MySQLParameterArray parameterListSubArray = new MySQLParameterArray();
                            parameterListSubArray.Add(new MySQLParameter { ParameterName = "@Item_ID", ParameterValue = Item_ID });
                            parameterListSubArray.Add(new MySQLParameter { ParameterName = "@DateTimeStart", ParameterValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 1) });
                            parameterListSubArray.Add(new MySQLParameter { ParameterName = "@DateTimeStop", ParameterValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59) });

                            Dictionary<int, Dictionary<string, string>> dicdorlefen_o_production_order_item_relation = mysql.ExecuteReaderAllResultAllColumnsWithParameters("Dorlefen", "SELECT `ID`, `Order_Item_ID` FROM `o_production_order_item_relation` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Item_ID` = @Item_ID) AND (((`EndProduce` = 1) AND (`EndProduceDateTime` < @DateTimeStop) AND (`EndProduceDateTime` > @DateTimeStart)) or ((`StartProduce` = 1) AND (`StartProduceDateTime` < @DateTimeStop) AND ((`EndProduce` = 0) OR (`EndProduce` is NULL))))", "ID", parameterListSubArray);
                            foreach (Dictionary<string, string> relationrow in dicdorlefen_o_production_order_item_relation.Values)
                            {
                                int Order_Items_Per_Day_Overall_ID = 0;
                                int.TryParse(relationrow["Order_Item_ID"].ToString(), out Order_Items_Per_Day_Overall_ID);
                                if (Order_Items_Per_Day_Overall_ID > 0 && !Order_Items_Per_Day_Overall_IDs.Contains(Order_Items_Per_Day_Overall_ID))
                                {
                                    Order_Items_Per_Day_Overall_IDs.Add(Order_Items_Per_Day_Overall_ID);
                                }
                            }
                        }

                        foreach (int Order_Item_Per_Day_Overall_ID in Order_Items_Per_Day_Overall_IDs)
                        {
                            int Order_Items_Per_Day_Overall_Quantity_Sub = 0;

                            List<MySQLParameter> parameterListSub = new List<MySQLParameter>();
                            parameterListSub.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = Order_Item_Per_Day_Overall_ID });
                            parameterListSub.Add(new MySQLParameter { ParameterName = "@DateTimeStart", ParameterValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 1) });
                            parameterListSub.Add(new MySQLParameter { ParameterName = "@DateTimeStop", ParameterValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59) });

                            // Each linked order item adds its count for today from the chosen
                            // server's `pack_ids`.
                            int.TryParse(mysql.ExecuteScalar(MySQLServer, parameterListSub, "Select Count(ID) from `pack_ids` WHERE (`Delete` = 0) AND (`Order_Item` = @Order_Item_ID) AND (`Date` > @DateTimeStart) AND (`Date` < @DateTimeStop)").ToString(), out Order_Items_Per_Day_Overall_Quantity_Sub);
                            Order_Items_Per_Day_Overall_Quantity += Order_Items_Per_Day_Overall_Quantity_Sub;
                        }
                    }

                    dataitem.pub_int_Order_Item_ID = Order_Item_ID;
                    dataitem.pub_int_Order_Item_Order_Quantity = Order_Item_Quantity;
                    dataitem.pub_int_Order_Item_Produce_Quantity = Order_Item_Produce_Quantity;
                    dataitem.pub_int_Order_Item_Open_Quantity = Order_Item_Quantity - Order_Item_Produce_Quantity;
                    dataitem.pub_int_Order_Item_Per_Day_Quantity = Order_Item_Per_Day_Quantity;
                    dataitem.pub_int_Order_Item_Per_Machine_Quantity = Order_Item_Per_Machine_Quantity;
                    dataitem.pub_int_Order_Item_Per_User_Quantity = Order_Item_Per_User_Quantity;
                    dataitem.pub_int_Order_Items_Per_Day_Overall_Quantity = Order_Items_Per_Day_Overall_Quantity;
                }
            }
            return dataitem;
        }

        /// <summary>
        /// Maps this computer to a station number through `o_machine` on server entry 0, matching
        /// `Machine` against Environment.MachineName. A result of 0 means no station and makes the
        /// Ralmelin_66 methods skip their queries.
        /// </summary>
        public int Get_Station_ID()
        {
            int Station_ID = 0;
            using (Omni_Class_MySQL mysql = new Omni_Class_MySQL())
            {
                List<MySQLParameter> parameterList = new List<MySQLParameter>();
                parameterList.Add(new MySQLParameter { ParameterName = "@Machine", ParameterValue = Environment.MachineName });

                // The single server is fetched by index 0, the same entry the Ralmelin_66 quantity
                // method uses for the ordered quantity.
                Omni_Model_MySQLServer MySQLServer = mysql.Get_SQLServer(0);
                string rec = mysql.ExecuteReaderFirstResultFirstColumn(MySQLServer, parameterList, "SELECT `Station` FROM `o_machine` WHERE (`Machine` = @Machine)");
                // A missing row or an empty value leaves Station_ID at 0.
                if (rec != null && rec != "")
                {
                    // Convert.ToInt32 throws FormatException on non-numeric text and
                    // OverflowException on a number outside the int range.
                    Station_ID = Convert.ToInt32(rec);
                }
            }
            return Station_ID;
        }

        /// <summary>
        /// Returns only the open quantity from the suffixed `o_production_item_data` table, using
        /// the same two queries as Get_Order_Item_Quantities. A result of 0 can mean nothing
        /// ordered, no relation row, or exactly fulfilled.
        /// </summary>
        public int Get_Order_Item_Quantity_Open(int Order_Item_ID, string str_Suffix)
        {
            str_Suffix = Escape_Table_Suffix(str_Suffix);

            int Order_Item_Quantity_Open = 0;
            using (Omni_Class_MySQL mysql = new Omni_Class_MySQL())
            {
                List<MySQLParameter> parameterList = new List<MySQLParameter>();
                parameterList.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = Order_Item_ID });
                string rec = mysql.ExecuteReader("Dorlefen", parameterList, "SELECT `Quantity` FROM `o_production_order_item_relation` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Order_Item_ID` = @Order_Item_ID)");

                int Order_Item_Quantity = 0;
                int.TryParse(rec, out Order_Item_Quantity);

                // Without a positive ordered quantity, the produced count is never queried and 0
                // is returned.
                if (Order_Item_Quantity > 0)
                {
                    int Order_Item_Produce_Quantity = 0;
                    int.TryParse(mysql.ExecuteScalar("Dorlefen", parameterList, "Select Count(ID) from `o_production_item_data" + str_Suffix + "` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Order_Item_ID` = @Order_Item_ID)").ToString(), out Order_Item_Produce_Quantity);

                    // For example, 50 ordered and 12 produced returns 38. When production exceeds
                    // the order, the result is negative.
                    Order_Item_Quantity_Open = Order_Item_Quantity - Order_Item_Produce_Quantity;
                }
            }
            return Order_Item_Quantity_Open;
        }

        /// <summary>
        /// Counts active, undeleted rows for the order item in the suffixed table without reading
        /// the ordered quantity. The count is returned even for an order item with no relation row.
        /// </summary>
        public int Get_Order_Item_Quantity_Produce(int Order_Item_ID, string str_Suffix)
        {
            str_Suffix = Escape_Table_Suffix(str_Suffix);

            int Order_Item_Quantity_Produce = 0;
            using (Omni_Class_MySQL mysql = new Omni_Class_MySQL())
            {
                List<MySQLParameter> parameterList = new List<MySQLParameter>();
                parameterList.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = Order_Item_ID });
                // The count covers all dates, with no window, machine or user filter.
                int.TryParse(mysql.ExecuteScalar("Dorlefen", parameterList, "Select Count(ID) from `o_production_item_data" + str_Suffix + "` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Order_Item_ID` = @Order_Item_ID)").ToString(), out Order_Item_Quantity_Produce);
            }
            return Order_Item_Quantity_Produce;
        }

        /// <summary>
        /// The ordered quantity is read through "Dorlefen", and the produced count is read from
        /// server entry 1 on the station column. A Station_ID of 0 returns 0 without any query.
        /// </summary>
        public int Get_Order_Item_Quantity_Open_Ralmelin_66(int Order_Item_ID, int Station_ID)
        {

            int Order_Item_Quantity_Open = 0;
            if (Station_ID != 0)
            {
                using (Omni_Class_MySQL mysql = new Omni_Class_MySQL())
                {
                    Dictionary<int, Omni_Model_MySQLServer> dicsqlServer = mysql.Get_SQLServers();

                    List<MySQLParameter> parameterList = new List<MySQLParameter>();
                    parameterList.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = Order_Item_ID });
                    string rec = mysql.ExecuteReader("Dorlefen", parameterList, "SELECT `Quantity` FROM `o_production_order_item_relation` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Order_Item_ID` = @Order_Item_ID)");

                    int Order_Item_Quantity = 0;
                    int.TryParse(rec, out Order_Item_Quantity);

                    if (Order_Item_Quantity > 0)
                    {
                        int Order_Item_Produce_Quantity = 0;
                        // Two different sources are mixed here. The ordered quantity comes through
                        // "Dorlefen", and the produced count comes from server entry 1 on the
                        // station's `Order_Item` column.
                        int.TryParse(mysql.ExecuteScalar(dicsqlServer[1], parameterList, "Select Count(ID) from `pack_ids` WHERE (`Delete` = 0) AND (`Station_" + Station_ID.ToString() + "_Order_Item` = @Order_Item_ID)").ToString(), out Order_Item_Produce_Quantity);

                        // For example, 20 ordered with 25 station rows gives -5.
                        Order_Item_Quantity_Open = Order_Item_Quantity - Order_Item_Produce_Quantity;
                    }
                }
            }
            return Order_Item_Quantity_Open;
        }

        /// <summary>
        /// Returns the all-time count of undeleted `pack_ids` rows on server entry 1 whose station
        /// column holds the order item. It returns 0 without any query when Station_ID is 0.
        /// </summary>
        public int Get_Order_Item_Quantity_Produce_Ralmelin_66(int Order_Item_ID, int Station_ID)
        {

            int Order_Item_Quantity_Produce = 0;
            if (Station_ID != 0)
            {
                using (Omni_Class_MySQL mysql = new Omni_Class_MySQL())
                {
                    Dictionary<int, Omni_Model_MySQLServer> dicsqlServer = mysql.Get_SQLServers();

                    List<MySQLParameter> parameterList = new List<MySQLParameter>();
                    parameterList.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = Order_Item_ID });
                    int.TryParse(mysql.ExecuteScalar(dicsqlServer[1], parameterList, "Select Count(ID) from `pack_ids` WHERE (`Delete` = 0) AND (`Station_" + Station_ID.ToString() + "_Order_Item` = @Order_Item_ID)").ToString(), out Order_Item_Quantity_Produce);
                }
            }
            return Order_Item_Quantity_Produce;
        }

        /// <summary>
        /// Counts undeleted `pack_ids` rows on server entry 5 with the plain `Order_Item` column. A
        /// missing key 5 throws KeyNotFoundException.
        /// </summary>
        public int Get_Order_Item_Quantity_Produce_TORBENO_671(int Order_Item_ID)
        {

            int Order_Item_Quantity_Produce = 0;
            using (Omni_Class_MySQL mysql = new Omni_Class_MySQL())
            {
                Dictionary<int, Omni_Model_MySQLServer> dicsqlServer = mysql.Get_SQLServers();
                List<MySQLParameter> parameterList = new List<MySQLParameter>();
                parameterList.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = Order_Item_ID });
                int.TryParse(mysql.ExecuteScalar(dicsqlServer[5], parameterList, "Select Count(ID) from `pack_ids` WHERE (`Delete` = 0) AND (`Order_Item` = @Order_Item_ID)").ToString(), out Order_Item_Quantity_Produce);
            }
            return Order_Item_Quantity_Produce;
        }

        /// <summary>
        /// Same count as the overload above, but on a server the caller supplies. A Station_ID of 0
        /// still returns 0 without opening a connection.
        /// </summary>
        public int Get_Order_Item_Quantity_Produce_Ralmelin_66(Omni_Model_MySQLServer MySQLServer, int Order_Item_ID, int Station_ID)
        {

            int Order_Item_Quantity_Produce = 0;
            if (Station_ID != 0)
            {
                using (Omni_Class_MySQL mysql = new Omni_Class_MySQL())
                {
                    List<MySQLParameter> parameterList = new List<MySQLParameter>();
                    parameterList.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = Order_Item_ID });
                    int.TryParse(mysql.ExecuteScalar(MySQLServer, parameterList, "Select Count(ID) from `pack_ids` WHERE (`Delete` = 0) AND (`Station_" + Station_ID.ToString() + "_Order_Item` = @Order_Item_ID)").ToString(), out Order_Item_Quantity_Produce);
                }
            }

            return Order_Item_Quantity_Produce;
        }

        /// <summary>
        /// Runs the plain `Order_Item` count on the supplied server. The query text is identical to
        /// the Corvus_652 and Endtest overloads, so the methods differ only in the server the
        /// caller passes.
        /// </summary>
        public int Get_Order_Item_Quantity_Produce_TORBENO_671(Omni_Model_MySQLServer MySQLServer, int Order_Item_ID)
        {

            int Order_Item_Quantity_Produce = 0;
            using (Omni_Class_MySQL mysql = new Omni_Class_MySQL())
            {
                List<MySQLParameter> parameterList = new List<MySQLParameter>();
                parameterList.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = Order_Item_ID });
                int.TryParse(mysql.ExecuteScalar(MySQLServer, parameterList, "Select Count(ID) from `pack_ids` WHERE (`Delete` = 0) AND (`Order_Item` = @Order_Item_ID)").ToString(), out Order_Item_Quantity_Produce);
            }
            return Order_Item_Quantity_Produce;
        }

        /// <summary>
        /// The same all-time `pack_ids` count on the supplied server. No order-quantity read and no
        /// date filter are involved.
        /// </summary>
        public int Get_Order_Item_Quantity_Produce_Corvus_652(Omni_Model_MySQLServer MySQLServer, int Order_Item_ID)
        {

            int Order_Item_Quantity_Produce = 0;
            using (Omni_Class_MySQL mysql = new Omni_Class_MySQL())
            {
                List<MySQLParameter> parameterList = new List<MySQLParameter>();
                parameterList.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = Order_Item_ID });
                int.TryParse(mysql.ExecuteScalar(MySQLServer, parameterList, "Select Count(ID) from `pack_ids` WHERE (`Delete` = 0) AND (`Order_Item` = @Order_Item_ID)").ToString(), out Order_Item_Quantity_Produce);
            }
            return Order_Item_Quantity_Produce;
        }

        /// <summary>
        /// The same plain `Order_Item` count again. The result depends only on the server and order
        /// item passed in.
        /// </summary>
        public int Get_Order_Item_Quantity_Produce_Endtest(Omni_Model_MySQLServer MySQLServer, int Order_Item_ID)
        {

            int Order_Item_Quantity_Produce = 0;
            using (Omni_Class_MySQL mysql = new Omni_Class_MySQL())
            {
                List<MySQLParameter> parameterList = new List<MySQLParameter>();
                parameterList.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = Order_Item_ID });
                int.TryParse(mysql.ExecuteScalar(MySQLServer, parameterList, "Select Count(ID) from `pack_ids` WHERE (`Delete` = 0) AND (`Order_Item` = @Order_Item_ID)").ToString(), out Order_Item_Quantity_Produce);
            }
            return Order_Item_Quantity_Produce;
        }

    }
}
