/*
 * Reads the active, undeleted rows of o_production_order_item_relation through Omni_Class_MySQL on
 * the "Dorlefen" connection and maps each row into an Omni_Model_Order_Item_Relation, sorted
 * descending by the StartProduce column. The five list methods share the same row mapping and
 * differ only in how the open quantity is found. The general method counts item-data rows in a
 * suffixed table inside its own SQL. The other four call an Omni_Class_Item_Quantity method once
 * per row against one entry of the dictionary returned by Get_SQLServers. Each call builds its own
 * database object, so no state is kept between calls. The three string getters look up a single
 * order or item number by ID and return an empty string when anything throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using BrineTro.Models;

namespace BrineTro.Public_Classes
{
    /// <summary>
    /// Has no fields. Every method builds its own parameters and database object per call, so the
    /// methods can be called in any order.
    /// </summary>
    public class Omni_Class_GetOrderItemRelation
    {
        /// <summary>
        /// Accepts null, or a string whose characters are all either char.IsLetterOrDigit or an
        /// underscore. The suffix is pasted into a table name in the SQL text, where parameters
        /// cannot stand, so this check is the only limit on that text. Example: "_B2" passes, while
        /// "x-1" fails on the hyphen and "a b" fails on the space.
        /// </summary>
        private static bool IsValidTableSuffix(string str_Suffix)
        {
            return str_Suffix == null || str_Suffix.All(c => char.IsLetterOrDigit(c) || c == '_');
        }

        /// <summary>
        /// Alle Itemzuordnungen anzeigen 
        /// </summary>
        public  List<Omni_Model_Order_Item_Relation> GetOrderItemRelation(string str_Suffix)
        {
            // The list is created before the suffix check. A rejected suffix and a query with no
            // rows therefore both reach the caller as the same empty list.
            List<Omni_Model_Order_Item_Relation> Itemlist = new List<Omni_Model_Order_Item_Relation>();
            // The check must run before the SQL string is built, because the suffix is
            // concatenated into it.
            if (!IsValidTableSuffix(str_Suffix))
            {
                return Itemlist;
            }
            // The database object is disposed at the end of the block, after all rows have been
            // mapped into the list.
            using (Omni_Class_MySQL MySQL = new Omni_Class_MySQL())
            {
                // Called with 0 before the query. The other list methods call Get_SQLServers
                // instead and index the returned dictionary.
                MySQL.Get_SQLServer(0);

                // Only Active and Delete are bound as parameters. The suffix cannot be bound
                // because it forms part of an identifier.
                MySQLParameterArray Parameters = new MySQLParameterArray();
                // With @Active = 1 and @Delete = 0, only live, not-deleted relations are listed.
                // The subquery repeats the same filter as literals.
                Parameters.Add(new MySQLParameter { ParameterName = "@Active", ParameterValue = 1 });
                Parameters.Add(new MySQLParameter { ParameterName = "@Delete", ParameterValue = 0 });

               
                // The alias QuantityOpen holds the count of active, undeleted rows in
                // o_production_item_data plus the suffix whose Order_Item_ID matches the outer
                // relation row. It is turned into an open amount further down. With a null suffix,
                // C# concatenation yields the bare table name o_production_item_data.
                DataTable dt_Result = MySQL.ExecuteReaderDataTableResultsWithParameters("Dorlefen",
                     "SELECT `Item_ID`, `Order_Item_ID`, `Order_ID`, `CanProduce`, `SerialNumberStart`, `SerialNumberStop`, `StartProduce`, `StartProduceDateTime`, `EndProduce`, `EndProduceDateTime`, `Quantity`, (Select Count(ID) from `o_production_item_data" + str_Suffix + "` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Order_Item_ID` = o_production_order_item_relation.Order_Item_ID)) as QuantityOpen  FROM `o_production_order_item_relation` WHERE `Active` = @Active AND `Delete` = @Delete order by `StartProduce` DESC", Parameters);
                // A null table or zero rows skips all mapping, and the method returns the empty
                // list.
                if (dt_Result != null && dt_Result.Rows.Count > 0)
                {
                        // Rows are visited in the SQL sort order, so the list keeps that order
                        // minus the excluded rows.
                        foreach (DataRow Row in dt_Result.Rows)
                        {
                            Omni_Model_Order_Item_Relation tmp_Item = new Omni_Model_Order_Item_Relation();
                            // Order_Item_ID is converted with no DBNull check, so each row is
                            // expected to carry it. Convert.ToInt32 throws on text that is not an
                            // integer, which aborts the whole call and drops rows already mapped.
                            tmp_Item.pub_int_OrderItemID = System.Convert.ToInt32(Row["Order_Item_ID"].ToString());
                            // Each field first gets a default, so a NULL column leaves 0, false or
                            // DateTime.MinValue (what new DateTime() gives). pub_int_QuantityOpen
                            // is not set here; it keeps the model's initial value unless the
                            // quantity block below assigns it.
                            tmp_Item.pub_int_OrderID = 0;
                            tmp_Item.pub_int_ItemID = 0;
                            tmp_Item.pub_long_SerialStart = 0;
                            tmp_Item.pub_long_SerialStop = 0;
                            tmp_Item.pub_bool_CanProduce = false;
                            tmp_Item.pub_bool_StartProduce = false;
                            tmp_Item.pub_bool_EndProduce = false;
                            tmp_Item.pub_datetime_StartProduce = new DateTime();
                            tmp_Item.pub_datetime_EndProduce = new DateTime();
                            tmp_Item.pub_int_Quantity = 0;

                            // Each nullable column is copied only when it is not DBNull. Values
                            // pass through ToString and a Convert call, so the column's text must
                            // parse as the target type.
                            if (Row["Item_ID"] != DBNull.Value)
                            {
                                tmp_Item.pub_int_ItemID = System.Convert.ToInt32(Row["Item_ID"].ToString());
                            }
                            if (Row["Order_ID"] != DBNull.Value)
                            {
                                tmp_Item.pub_int_OrderID = System.Convert.ToInt32(Row["Order_ID"].ToString());
                            }
                            if (Row["CanProduce"] != DBNull.Value)
                            {
                                // Only the text "1" counts as true. Any other value, such as "0"
                                // or "2", leaves the flag false.
                                tmp_Item.pub_bool_CanProduce = (Row["CanProduce"].ToString() == "1" ? true : false);
                            }
                            if (Row["SerialNumberStart"] != DBNull.Value)
                            {
                                // Serial numbers are read as Int64, so values beyond the int range
                                // are kept whole.
                                tmp_Item.pub_long_SerialStart = System.Convert.ToInt64(Row["SerialNumberStart"].ToString());
                            }
                            if (Row["SerialNumberStop"] != DBNull.Value)
                            {
                                tmp_Item.pub_long_SerialStop = System.Convert.ToInt64(Row["SerialNumberStop"].ToString());
                            }
                            if (Row["StartProduce"] != DBNull.Value)
                            {
                                tmp_Item.pub_bool_StartProduce = (Row["StartProduce"].ToString() == "1" ? true : false);
                            }
                            if (Row["EndProduce"] != DBNull.Value)
                            {
                                tmp_Item.pub_bool_EndProduce = (Row["EndProduce"].ToString() == "1" ? true : false);
                            }
                            if (Row["StartProduceDateTime"] != DBNull.Value)
                            {
                                // The date value is turned into text and parsed back by
                                // Convert.ToDateTime using the current culture.
                                tmp_Item.pub_datetime_StartProduce = System.Convert.ToDateTime(Row["StartProduceDateTime"].ToString());
                            }
                            if (Row["EndProduceDateTime"] != DBNull.Value)
                            {
                                tmp_Item.pub_datetime_EndProduce = System.Convert.ToDateTime(Row["EndProduceDateTime"].ToString());
                            }
                            if (Row["Quantity"] != DBNull.Value)
                            {
                                tmp_Item.pub_int_Quantity = System.Convert.ToInt32(Row["Quantity"].ToString());
                            }
                            // The open amount is only computed for a positive quantity. Example:
                            // Quantity 10 and a counted 4 item-data rows give pub_int_QuantityOpen
                            // 6. A count above the quantity gives a negative result, since nothing
                            // clamps it.
                            if (tmp_Item.pub_int_Quantity > 0)
                            {
                                if (Row["QuantityOpen"] != DBNull.Value)
                                {
                                    tmp_Item.pub_int_QuantityOpen = tmp_Item.pub_int_Quantity - System.Convert.ToInt32(Row["QuantityOpen"].ToString());
                                }
                            }
                            // Rows whose Order_Item_ID is 94 are left out of the result. The same
                            // exclusion appears in every list method here, so changing it means
                            // changing all five.
                            if(tmp_Item.pub_int_OrderItemID != 94)
                            {
                                Itemlist.Add(tmp_Item);
                            }
                        }
                    }
                }
            
            return Itemlist;
        }

        /// <summary>
        /// Alle Itemzuordnungen für Ralmelin 66 anzeigen 
        /// </summary>
        public List<Omni_Model_Order_Item_Relation> GetOrderItemRelation_Ralmelin_66(int Station_ID)
        {
            List<Omni_Model_Order_Item_Relation> Itemlist = new List<Omni_Model_Order_Item_Relation>();
            using (Omni_Class_MySQL MySQL = new Omni_Class_MySQL())
            {
                // Get_SQLServers returns a dictionary keyed by int. This method reads entry 1 once
                // for each row with a positive quantity, and the indexer throws
                // KeyNotFoundException if that key is absent.
                Dictionary<int, Omni_Model_MySQLServer> MySQLServers = MySQL.Get_SQLServers();

                MySQLParameterArray Parameters = new MySQLParameterArray();
                Parameters.Add(new MySQLParameter { ParameterName = "@Active", ParameterValue = 1 });
                Parameters.Add(new MySQLParameter { ParameterName = "@Delete", ParameterValue = 0 });


                // Same query as GetOrderItemRelation but without the counting subquery. The open
                // amount is instead fetched per row from a separate server below.
                DataTable dt_Result = MySQL.ExecuteReaderDataTableResultsWithParameters("Dorlefen",
                    "SELECT `Item_ID`, `Order_Item_ID`, `Order_ID`, `CanProduce`, `SerialNumberStart`, `SerialNumberStop`, `StartProduce`, `StartProduceDateTime`, `EndProduce`, `EndProduceDateTime`, `Quantity` FROM `o_production_order_item_relation` WHERE `Active` = @Active AND `Delete` = @Delete order by `StartProduce` DESC", Parameters);
                if (dt_Result != null && dt_Result.Rows.Count > 0)
                {
                    foreach (DataRow Row in dt_Result.Rows)
                    {
                        // The row mapping matches GetOrderItemRelation field for field. A change
                        // to the model or the selected columns has to be made in all five list
                        // methods.
                        Omni_Model_Order_Item_Relation tmp_Item = new Omni_Model_Order_Item_Relation();
                        tmp_Item.pub_int_OrderItemID = System.Convert.ToInt32(Row["Order_Item_ID"].ToString());
                        tmp_Item.pub_int_OrderID = 0;
                        tmp_Item.pub_int_ItemID = 0;
                        tmp_Item.pub_long_SerialStart = 0;
                        tmp_Item.pub_long_SerialStop = 0;
                        tmp_Item.pub_bool_CanProduce = false;
                        tmp_Item.pub_bool_StartProduce = false;
                        tmp_Item.pub_bool_EndProduce = false;
                        tmp_Item.pub_datetime_StartProduce = new DateTime();
                        tmp_Item.pub_datetime_EndProduce = new DateTime();
                        tmp_Item.pub_int_Quantity = 0;

                        if (Row["Item_ID"] != DBNull.Value)
                        {
                            tmp_Item.pub_int_ItemID = System.Convert.ToInt32(Row["Item_ID"].ToString());
                        }
                        if (Row["Order_ID"] != DBNull.Value)
                        {
                            tmp_Item.pub_int_OrderID = System.Convert.ToInt32(Row["Order_ID"].ToString());
                        }
                        if (Row["CanProduce"] != DBNull.Value)
                        {
                            tmp_Item.pub_bool_CanProduce = (Row["CanProduce"].ToString() == "1" ? true : false);
                        }
                        if (Row["SerialNumberStart"] != DBNull.Value)
                        {
                            tmp_Item.pub_long_SerialStart = System.Convert.ToInt64(Row["SerialNumberStart"].ToString());
                        }
                        if (Row["SerialNumberStop"] != DBNull.Value)
                        {
                            tmp_Item.pub_long_SerialStop = System.Convert.ToInt64(Row["SerialNumberStop"].ToString());
                        }
                        if (Row["StartProduce"] != DBNull.Value)
                        {
                            tmp_Item.pub_bool_StartProduce = (Row["StartProduce"].ToString() == "1" ? true : false);
                        }
                        if (Row["EndProduce"] != DBNull.Value)
                        {
                            tmp_Item.pub_bool_EndProduce = (Row["EndProduce"].ToString() == "1" ? true : false);
                        }
                        if (Row["StartProduceDateTime"] != DBNull.Value)
                        {
                            tmp_Item.pub_datetime_StartProduce = System.Convert.ToDateTime(Row["StartProduceDateTime"].ToString());
                        }
                        if (Row["EndProduceDateTime"] != DBNull.Value)
                        {
                            tmp_Item.pub_datetime_EndProduce = System.Convert.ToDateTime(Row["EndProduceDateTime"].ToString());
                        }
                        if (Row["Quantity"] != DBNull.Value)
                        {
                            tmp_Item.pub_int_Quantity = System.Convert.ToInt32(Row["Quantity"].ToString());
                        }
                        // Rows with Quantity 0 or NULL make no extra lookup and leave
                        // pub_int_QuantityOpen unset.
                        if (tmp_Item.pub_int_Quantity > 0)
                        {
                            // Makes one new Omni_Class_Item_Quantity call per row, passing server
                            // entry 1, the order item ID and Station_ID, and subtracts the
                            // returned amount from Quantity. Example: Quantity 50 and a returned
                            // 20 give 30. With n such rows there are n extra lookups after the
                            // main query.
                            tmp_Item.pub_int_QuantityOpen = tmp_Item.pub_int_Quantity - new Omni_Class_Item_Quantity().Get_Order_Item_Quantity_Produce_Ralmelin_66(MySQLServers[1],tmp_Item.pub_int_OrderItemID, Station_ID);

                        }
                        if (tmp_Item.pub_int_OrderItemID != 94)
                        {
                            Itemlist.Add(tmp_Item);
                        }
                    }
                }
            }

            return Itemlist;
        }

        /// <summary>
        /// Alle Itemzuordnungen für TORBENO 671 anzeigen 
        /// </summary>
        public List<Omni_Model_Order_Item_Relation> GetOrderItemRelation_TORBENO_671()
        {
            List<Omni_Model_Order_Item_Relation> Itemlist = new List<Omni_Model_Order_Item_Relation>();
            using (Omni_Class_MySQL MySQL = new Omni_Class_MySQL())
            {
                // Only entry 5 of the server dictionary is used, and only when some row has a
                // positive quantity. A missing key 5 then throws from the indexer.
                Dictionary<int, Omni_Model_MySQLServer> MySQLServers = MySQL.Get_SQLServers();

                MySQLParameterArray Parameters = new MySQLParameterArray();
                Parameters.Add(new MySQLParameter { ParameterName = "@Active", ParameterValue = 1 });
                Parameters.Add(new MySQLParameter { ParameterName = "@Delete", ParameterValue = 0 });


                // Same query and mapping as the Ralmelin_66 variant. Only the per-row quantity
                // lookup differs.
                DataTable dt_Result = MySQL.ExecuteReaderDataTableResultsWithParameters("Dorlefen",
                    "SELECT `Item_ID`, `Order_Item_ID`, `Order_ID`, `CanProduce`, `SerialNumberStart`, `SerialNumberStop`, `StartProduce`, `StartProduceDateTime`, `EndProduce`, `EndProduceDateTime`, `Quantity` FROM `o_production_order_item_relation` WHERE `Active` = @Active AND `Delete` = @Delete order by `StartProduce` DESC", Parameters);
                if (dt_Result != null && dt_Result.Rows.Count > 0)
                {
                    foreach (DataRow Row in dt_Result.Rows)
                    {
                        Omni_Model_Order_Item_Relation tmp_Item = new Omni_Model_Order_Item_Relation();
                        tmp_Item.pub_int_OrderItemID = System.Convert.ToInt32(Row["Order_Item_ID"].ToString());
                        tmp_Item.pub_int_OrderID = 0;
                        tmp_Item.pub_int_ItemID = 0;
                        tmp_Item.pub_long_SerialStart = 0;
                        tmp_Item.pub_long_SerialStop = 0;
                        tmp_Item.pub_bool_CanProduce = false;
                        tmp_Item.pub_bool_StartProduce = false;
                        tmp_Item.pub_bool_EndProduce = false;
                        tmp_Item.pub_datetime_StartProduce = new DateTime();
                        tmp_Item.pub_datetime_EndProduce = new DateTime();
                        tmp_Item.pub_int_Quantity = 0;

                        if (Row["Item_ID"] != DBNull.Value)
                        {
                            tmp_Item.pub_int_ItemID = System.Convert.ToInt32(Row["Item_ID"].ToString());
                        }
                        if (Row["Order_ID"] != DBNull.Value)
                        {
                            tmp_Item.pub_int_OrderID = System.Convert.ToInt32(Row["Order_ID"].ToString());
                        }
                        if (Row["CanProduce"] != DBNull.Value)
                        {
                            tmp_Item.pub_bool_CanProduce = (Row["CanProduce"].ToString() == "1" ? true : false);
                        }
                        if (Row["SerialNumberStart"] != DBNull.Value)
                        {
                            tmp_Item.pub_long_SerialStart = System.Convert.ToInt64(Row["SerialNumberStart"].ToString());
                        }
                        if (Row["SerialNumberStop"] != DBNull.Value)
                        {
                            tmp_Item.pub_long_SerialStop = System.Convert.ToInt64(Row["SerialNumberStop"].ToString());
                        }
                        if (Row["StartProduce"] != DBNull.Value)
                        {
                            tmp_Item.pub_bool_StartProduce = (Row["StartProduce"].ToString() == "1" ? true : false);
                        }
                        if (Row["EndProduce"] != DBNull.Value)
                        {
                            tmp_Item.pub_bool_EndProduce = (Row["EndProduce"].ToString() == "1" ? true : false);
                        }
                        if (Row["StartProduceDateTime"] != DBNull.Value)
                        {
                            tmp_Item.pub_datetime_StartProduce = System.Convert.ToDateTime(Row["StartProduceDateTime"].ToString());
                        }
                        if (Row["EndProduceDateTime"] != DBNull.Value)
                        {
                            tmp_Item.pub_datetime_EndProduce = System.Convert.ToDateTime(Row["EndProduceDateTime"].ToString());
                        }
                        if (Row["Quantity"] != DBNull.Value)
                        {
                            tmp_Item.pub_int_Quantity = System.Convert.ToInt32(Row["Quantity"].ToString());
                        }
                        if (tmp_Item.pub_int_Quantity > 0)
                        {
                            // Unlike the Ralmelin_66 variant, no station ID is passed. The
                            // returned amount is subtracted from Quantity, e.g. 40 − 15 = 25.
                            tmp_Item.pub_int_QuantityOpen = tmp_Item.pub_int_Quantity - new Omni_Class_Item_Quantity().Get_Order_Item_Quantity_Produce_TORBENO_671(MySQLServers[5], tmp_Item.pub_int_OrderItemID);

                        }
                        if (tmp_Item.pub_int_OrderItemID != 94)
                        {
                            Itemlist.Add(tmp_Item);
                        }
                    }
                }
            }

            return Itemlist;
        }

        /// <summary>
        /// Alle Itemzuordnungen für Corvus anzeigen 
        /// </summary>
        public List<Omni_Model_Order_Item_Relation> GetOrderItemRelation_Corvus()
        {
            List<Omni_Model_Order_Item_Relation> Itemlist = new List<Omni_Model_Order_Item_Relation>();
            using (Omni_Class_MySQL MySQL = new Omni_Class_MySQL())
            {
                // Entry 7 of the server dictionary is read for each row with a positive quantity
                // and must exist whenever such a row is returned.
                Dictionary<int, Omni_Model_MySQLServer> MySQLServers = MySQL.Get_SQLServers();

                MySQLParameterArray Parameters = new MySQLParameterArray();
                Parameters.Add(new MySQLParameter { ParameterName = "@Active", ParameterValue = 1 });
                Parameters.Add(new MySQLParameter { ParameterName = "@Delete", ParameterValue = 0 });


                DataTable dt_Result = MySQL.ExecuteReaderDataTableResultsWithParameters("Dorlefen",
                    "SELECT `Item_ID`, `Order_Item_ID`, `Order_ID`, `CanProduce`, `SerialNumberStart`, `SerialNumberStop`, `StartProduce`, `StartProduceDateTime`, `EndProduce`, `EndProduceDateTime`, `Quantity` FROM `o_production_order_item_relation` WHERE `Active` = @Active AND `Delete` = @Delete order by `StartProduce` DESC", Parameters);
                if (dt_Result != null && dt_Result.Rows.Count > 0)
                {
                    foreach (DataRow Row in dt_Result.Rows)
                    {
                        Omni_Model_Order_Item_Relation tmp_Item = new Omni_Model_Order_Item_Relation();
                        tmp_Item.pub_int_OrderItemID = System.Convert.ToInt32(Row["Order_Item_ID"].ToString());
                        tmp_Item.pub_int_OrderID = 0;
                        tmp_Item.pub_int_ItemID = 0;
                        tmp_Item.pub_long_SerialStart = 0;
                        tmp_Item.pub_long_SerialStop = 0;
                        tmp_Item.pub_bool_CanProduce = false;
                        tmp_Item.pub_bool_StartProduce = false;
                        tmp_Item.pub_bool_EndProduce = false;
                        tmp_Item.pub_datetime_StartProduce = new DateTime();
                        tmp_Item.pub_datetime_EndProduce = new DateTime();
                        tmp_Item.pub_int_Quantity = 0;

                        if (Row["Item_ID"] != DBNull.Value)
                        {
                            tmp_Item.pub_int_ItemID = System.Convert.ToInt32(Row["Item_ID"].ToString());
                        }
                        if (Row["Order_ID"] != DBNull.Value)
                        {
                            tmp_Item.pub_int_OrderID = System.Convert.ToInt32(Row["Order_ID"].ToString());
                        }
                        if (Row["CanProduce"] != DBNull.Value)
                        {
                            tmp_Item.pub_bool_CanProduce = (Row["CanProduce"].ToString() == "1" ? true : false);
                        }
                        if (Row["SerialNumberStart"] != DBNull.Value)
                        {
                            tmp_Item.pub_long_SerialStart = System.Convert.ToInt64(Row["SerialNumberStart"].ToString());
                        }
                        if (Row["SerialNumberStop"] != DBNull.Value)
                        {
                            tmp_Item.pub_long_SerialStop = System.Convert.ToInt64(Row["SerialNumberStop"].ToString());
                        }
                        if (Row["StartProduce"] != DBNull.Value)
                        {
                            tmp_Item.pub_bool_StartProduce = (Row["StartProduce"].ToString() == "1" ? true : false);
                        }
                        if (Row["EndProduce"] != DBNull.Value)
                        {
                            tmp_Item.pub_bool_EndProduce = (Row["EndProduce"].ToString() == "1" ? true : false);
                        }
                        if (Row["StartProduceDateTime"] != DBNull.Value)
                        {
                            tmp_Item.pub_datetime_StartProduce = System.Convert.ToDateTime(Row["StartProduceDateTime"].ToString());
                        }
                        if (Row["EndProduceDateTime"] != DBNull.Value)
                        {
                            tmp_Item.pub_datetime_EndProduce = System.Convert.ToDateTime(Row["EndProduceDateTime"].ToString());
                        }
                        if (Row["Quantity"] != DBNull.Value)
                        {
                            tmp_Item.pub_int_Quantity = System.Convert.ToInt32(Row["Quantity"].ToString());
                        }
                        if (tmp_Item.pub_int_Quantity > 0)
                        {
                            // Calls Get_Order_Item_Quantity_Produce_Corvus_652 on server entry 7.
                            // The result is subtracted from Quantity the same way as in the other
                            // variants.
                            tmp_Item.pub_int_QuantityOpen = tmp_Item.pub_int_Quantity - new Omni_Class_Item_Quantity().Get_Order_Item_Quantity_Produce_Corvus_652(MySQLServers[7], tmp_Item.pub_int_OrderItemID);

                        }
                        if (tmp_Item.pub_int_OrderItemID != 94)
                        {
                            Itemlist.Add(tmp_Item);
                        }
                    }
                }
            }

            return Itemlist;
        }

        /// <summary>
        /// Alle Itemzuordnungen für Endtest anzeigen 
        /// </summary>
        public List<Omni_Model_Order_Item_Relation> GetOrderItemRelation_Endtest(int Server = 0)
        {
            List<Omni_Model_Order_Item_Relation> Itemlist = new List<Omni_Model_Order_Item_Relation>();
            using (Omni_Class_MySQL MySQL = new Omni_Class_MySQL())
            {
                // The Server argument picks the dictionary entry, defaulting to key 0. That key
                // must exist whenever any row has a positive quantity, otherwise the indexer
                // throws.
                Dictionary<int, Omni_Model_MySQLServer> MySQLServers = MySQL.Get_SQLServers();

                MySQLParameterArray Parameters = new MySQLParameterArray();
                Parameters.Add(new MySQLParameter { ParameterName = "@Active", ParameterValue = 1 });
                Parameters.Add(new MySQLParameter { ParameterName = "@Delete", ParameterValue = 0 });


                DataTable dt_Result = MySQL.ExecuteReaderDataTableResultsWithParameters("Dorlefen",
                    "SELECT `Item_ID`, `Order_Item_ID`, `Order_ID`, `CanProduce`, `SerialNumberStart`, `SerialNumberStop`, `StartProduce`, `StartProduceDateTime`, `EndProduce`, `EndProduceDateTime`, `Quantity` FROM `o_production_order_item_relation` WHERE `Active` = @Active AND `Delete` = @Delete order by `StartProduce` DESC", Parameters);
                if (dt_Result != null && dt_Result.Rows.Count > 0)
                {
                    foreach (DataRow Row in dt_Result.Rows)
                    {
                        Omni_Model_Order_Item_Relation tmp_Item = new Omni_Model_Order_Item_Relation();
                        tmp_Item.pub_int_OrderItemID = System.Convert.ToInt32(Row["Order_Item_ID"].ToString());
                        tmp_Item.pub_int_OrderID = 0;
                        tmp_Item.pub_int_ItemID = 0;
                        tmp_Item.pub_long_SerialStart = 0;
                        tmp_Item.pub_long_SerialStop = 0;
                        tmp_Item.pub_bool_CanProduce = false;
                        tmp_Item.pub_bool_StartProduce = false;
                        tmp_Item.pub_bool_EndProduce = false;
                        tmp_Item.pub_datetime_StartProduce = new DateTime();
                        tmp_Item.pub_datetime_EndProduce = new DateTime();
                        tmp_Item.pub_int_Quantity = 0;

                        if (Row["Item_ID"] != DBNull.Value)
                        {
                            tmp_Item.pub_int_ItemID = System.Convert.ToInt32(Row["Item_ID"].ToString());
                        }
                        if (Row["Order_ID"] != DBNull.Value)
                        {
                            tmp_Item.pub_int_OrderID = System.Convert.ToInt32(Row["Order_ID"].ToString());
                        }
                        if (Row["CanProduce"] != DBNull.Value)
                        {
                            tmp_Item.pub_bool_CanProduce = (Row["CanProduce"].ToString() == "1" ? true : false);
                        }
                        if (Row["SerialNumberStart"] != DBNull.Value)
                        {
                            tmp_Item.pub_long_SerialStart = System.Convert.ToInt64(Row["SerialNumberStart"].ToString());
                        }
                        if (Row["SerialNumberStop"] != DBNull.Value)
                        {
                            tmp_Item.pub_long_SerialStop = System.Convert.ToInt64(Row["SerialNumberStop"].ToString());
                        }
                        if (Row["StartProduce"] != DBNull.Value)
                        {
                            tmp_Item.pub_bool_StartProduce = (Row["StartProduce"].ToString() == "1" ? true : false);
                        }
                        if (Row["EndProduce"] != DBNull.Value)
                        {
                            tmp_Item.pub_bool_EndProduce = (Row["EndProduce"].ToString() == "1" ? true : false);
                        }
                        if (Row["StartProduceDateTime"] != DBNull.Value)
                        {
                            tmp_Item.pub_datetime_StartProduce = System.Convert.ToDateTime(Row["StartProduceDateTime"].ToString());
                        }
                        if (Row["EndProduceDateTime"] != DBNull.Value)
                        {
                            tmp_Item.pub_datetime_EndProduce = System.Convert.ToDateTime(Row["EndProduceDateTime"].ToString());
                        }
                        if (Row["Quantity"] != DBNull.Value)
                        {
                            tmp_Item.pub_int_Quantity = System.Convert.ToInt32(Row["Quantity"].ToString());
                        }
                        if (tmp_Item.pub_int_Quantity > 0)
                        {
                            // Passes the entry chosen by Server and the order item ID, then
                            // subtracts the returned amount from Quantity.
                            tmp_Item.pub_int_QuantityOpen = tmp_Item.pub_int_Quantity - new Omni_Class_Item_Quantity().Get_Order_Item_Quantity_Produce_Endtest(MySQLServers[Server], tmp_Item.pub_int_OrderItemID);

                        }
                        if (tmp_Item.pub_int_OrderItemID != 94)
                        {
                            Itemlist.Add(tmp_Item);
                        }
                    }
                }
            }

            return Itemlist;
        }

        /// <summary>
        /// Looks up Order_Number for one Order_ID. Any exception, whether from building the
        /// database object or from running the query, is swallowed and leaves the initial empty
        /// string. A caller therefore cannot tell a failed query from an empty result.
        /// </summary>
        public string GetOrderNumber(int OrderID)
        {
            string str_OderNumber = "";
            try
            {
                List<MySQLParameter> List_Parameters = new List<MySQLParameter>();
                List_Parameters.Add(new MySQLParameter { ParameterName = "@Order_ID", ParameterValue = OrderID });
                // ExecuteReader yields a single string here. The ID is bound as a parameter,
                // unlike the table suffix in the list query.
                str_OderNumber = new Omni_Class_MySQL().ExecuteReader("Dorlefen", List_Parameters, "SELECT `Order_Number` FROM `o_production_order` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Order_ID` = @Order_ID)"); 
            }catch{ }
            return str_OderNumber;
        }
        /// <summary>
        /// Same pattern as GetOrderNumber, but reads Order_Custom_Number, with the same swallow-all
        /// error handling.
        /// </summary>
        public string GetCustomOrderNumber(int OrderID)
        {
            string str_OderNumber = "";
            try
            {
                List<MySQLParameter> List_Parameters = new List<MySQLParameter>();
                List_Parameters.Add(new MySQLParameter { ParameterName = "@Order_ID", ParameterValue = OrderID });
                str_OderNumber = new Omni_Class_MySQL().ExecuteReader("Dorlefen", List_Parameters, "SELECT `Order_Custom_Number` FROM `o_production_order` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Order_ID` = @Order_ID)");
            }
            catch { }
            return str_OderNumber;
        }

        /// <summary>
        /// Reads Item_Number from o_base_item by Item_ID. Active = 1 and Delete = 0 are required,
        /// and exceptions are swallowed as in the order-number getters.
        /// </summary>
        public string GetItemNumber(int ItemID)
        {
            string str_ItemNumber = "";
            try
            {
                List<MySQLParameter> List_Parameters = new List<MySQLParameter>();
                List_Parameters.Add(new MySQLParameter { ParameterName = "@Item_ID", ParameterValue = ItemID });
                str_ItemNumber = new Omni_Class_MySQL().ExecuteReader("Dorlefen", List_Parameters, "SELECT `Item_Number` FROM `o_base_item` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Item_ID` = @Item_ID)");
            } catch{}
            return str_ItemNumber;
        }
    }
}
