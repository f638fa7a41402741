/*
 * Maintains the links between production orders and items in `o_production_order_item_relation`,
 * plus the number fields on the order row itself. Creating a link first checks for an existing
 * active link for the same item and order. Deletes are soft and set `Delete` to 1, and edits
 * overwrite fields only on rows still marked Active = 1 and Delete = 0. Production on a single
 * link is driven by three separate calls: SetProduceable sets CanProduce, SetProduceStart stamps
 * StartProduce and can reserve a serial range, and SetProduceEnd stamps EndProduce. Each bool
 * method returns true only when its pre-check passes and its write changes at least one row.
 */
using BrineTro.Models;
using System;
using System.Collections.Generic;

namespace BrineTro.Public_Classes
{
    /// <summary>
    /// Every method opens its own database command against the "Dorlefen" connection name and binds
    /// values as parameters; nothing here runs inside a shared transaction, so each step commits on
    /// its own.
    /// </summary>
    public class Omni_Class_OrderItemRelation
    {
        /// <summary>
        /// The customer project argument is never read and only the item's pub_int_Item_ID is
        /// forwarded, so that argument may be null.
        /// </summary>
        public bool SetNewOrderItemRelation(int UserID, int OrderID, int Quantity, Omni_Model_Customer_Project omni_Model_Customer_Project, Omni_Model_Item omni_Model_Item)
        {
            return SetNewOrderItemRelation(UserID, OrderID, Quantity, omni_Model_Item.pub_int_Item_ID);
        }
        /// <summary>
        /// Returns true only for a fresh insert. An existing active link for the same item and
        /// order makes it return false and leaves that link's quantity unchanged.
        /// </summary>
        public bool SetNewOrderItemRelation(int UserID, int OrderID, int Quantity, int Item_ID)
        {
            bool ReturnValue = false;
            List<MySQLParameter> ls_mySQLParameter = new List<MySQLParameter>();
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@UserID", ParameterValue = UserID });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@DateTimeNow", ParameterValue = DateTime.Now });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Item_ID", ParameterValue = Item_ID });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Order_ID", ParameterValue = OrderID });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Quantity", ParameterValue = Quantity});
            int int_Result = 0;
            // The duplicate key is item plus order. The same item can therefore be linked once per
            // order, while one order can hold many different items.
            int.TryParse(new Omni_Class_MySQL().ExecuteScalar("Dorlefen", ls_mySQLParameter, "SELECT Count(ID) FROM `o_production_order_item_relation` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Item_ID` = @Item_ID) AND (`Order_ID` = @Order_ID)").ToString(), out int_Result);
            if (int_Result == 0)
            {
                int NewID = new Omni_Class_NewID().GetNewID("o_production_order_item_relation");
                ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = NewID });
                // New links start with CanProduce = 0, which is the state that
                // SetDeleteOrderItemRelation and the restricted quantity update look for.
                if (new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", ls_mySQLParameter, "INSERT INTO `o_production_order_item_relation` (`Order_Item_ID`, `CreatedUserID`, `CreatedDateTime`, `ChangedUserID`, `ChangedDateTime`, `Active`, `Delete`, `Item_ID`, `Order_ID`, `Quantity`, `CanProduce`) VALUES (@Order_Item_ID, @UserID, @DateTimeNow, @UserID, @DateTimeNow, 1, 0, @Item_ID, @Order_ID, @Quantity, 0)") > 0)
                {
                    ReturnValue = true;
                }
            }
            return ReturnValue;
        }

        /// <summary>
        /// Soft-deletes an order together with its eligible links in four steps, each gated on the
        /// previous one: count the eligible links, mark them deleted, confirm the order row is
        /// still active, and mark the order deleted. Take an order with three links where one has
        /// StartProduce = 1. The two other links and the order get Delete = 1, while the started
        /// link keeps Delete = 0. An order with no eligible link is left untouched and the method
        /// returns false.
        /// </summary>
        public bool SetDeleteOrderItemRelation(int UserID, int OrderID)
        {
            bool ReturnValue = false;
            List<MySQLParameter> ls_mySQLParameter = new List<MySQLParameter>();
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@UserID", ParameterValue = UserID });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@DateTimeNow", ParameterValue = DateTime.Now });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Order_ID", ParameterValue = OrderID });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@CanProduce", ParameterValue = 0 });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@StartProduce", ParameterValue = 0 });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Active", ParameterValue = 1 });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Delete", ParameterValue = 0 });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@DeleteNew", ParameterValue = 1 });
            // Eligible links are active, undeleted, not marked produceable and not started. A NULL
            // StartProduce counts the same as 0.
            object obj_Check1 = new Omni_Class_MySQL().ExecuteScalar("Dorlefen", ls_mySQLParameter, "SELECT COUNT(*) FROM `o_production_order_item_relation` WHERE (`Active` = @Active) AND (`Delete` = @Delete) AND (`CanProduce` = @CanProduce) AND ((`StartProduce` IS NULL) OR (`StartProduce` = @StartProduce)) AND (`Order_ID` = @Order_ID)");
            if (obj_Check1 != null && Convert.ToInt32(obj_Check1) > 0)
            {
                ReturnValue = true;
            }
            // Each gate resets ReturnValue before its step, so true means all four steps
            // succeeded. Writes already done stay in place if a later step fails.
            if (ReturnValue)
            {
                ReturnValue = false;
                // One statement sets `Delete` = @DeleteNew on every link matching the same filter
                // as the count above.
                if (new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", ls_mySQLParameter, "Update `o_production_order_item_relation` SET `Delete` = @DeleteNew, `ChangedUserID` = @UserID, `ChangedDateTime` = @DateTimeNow WHERE (`Active` = @Active) AND (`Delete` = @Delete) AND (`CanProduce` = @CanProduce) AND ((`StartProduce` IS NULL) OR (`StartProduce` = @StartProduce)) AND (`Order_ID` = @Order_ID)") > 0)
                {
                    ReturnValue = true;
                }
            }
            if (ReturnValue)
            {
                ReturnValue = false;
                // This check runs after the links are already marked deleted. A false result here
                // therefore leaves those links deleted while the order row is unchanged.
                object obj_Check3 = new Omni_Class_MySQL().ExecuteScalar("Dorlefen", ls_mySQLParameter, "SELECT COUNT(*) FROM `o_production_order` WHERE (`Active` = @Active) AND (`Delete` = @Delete) AND (`Order_ID` = @Order_ID)");
                if (obj_Check3 != null && Convert.ToInt32(obj_Check3) > 0)
                {
                    ReturnValue = true;
                }
            }
            if (ReturnValue)
            {
                ReturnValue = false;
                // The WHERE clause repeats the Active and Delete filter. If the order is deleted
                // between the check and this update, zero rows change and the method returns
                // false.
                if (new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", ls_mySQLParameter, "Update `o_production_order` SET `Delete` = @DeleteNew, `ChangedUserID` = @UserID, `ChangedDateTime` = @DateTimeNow WHERE (`Active` = @Active) AND (`Delete` = @Delete) AND (`Order_ID` = @Order_ID)") > 0)
                {
                    ReturnValue = true;
                }
            }
            return ReturnValue;
        }
        /// <summary>
        /// OnlyNotProceEnable limits both the check and the update to links with CanProduce = 0
        /// and StartProduce NULL or 0, so a started link keeps its quantity.
        /// </summary>
        public bool SetModifyOrderItemRelationQuantity(int UserID, int OrderID, int Quantity, bool OnlyNotProceEnable = false)
        {
            // The quantity is written to every matching link of the order, not to a single item's
            // link. For example, with two eligible links on order 12, both receive the new
            // Quantity, and true means at least one link changed.
            bool ReturnValue = false;
            List<MySQLParameter> ls_mySQLParameter = new List<MySQLParameter>();
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@UserID", ParameterValue = UserID });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@DateTimeNow", ParameterValue = DateTime.Now });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Order_ID", ParameterValue = OrderID });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Quantity", ParameterValue = Quantity });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@CanProduce", ParameterValue = 0 });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@StartProduce", ParameterValue = 0 });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Active", ParameterValue = 1 });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Delete", ParameterValue = 0 });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@DeleteNew", ParameterValue = 1 });
            object obj_Check1 = null;
            if (OnlyNotProceEnable)
            {
                obj_Check1 = new Omni_Class_MySQL().ExecuteScalar("Dorlefen", ls_mySQLParameter, "SELECT COUNT(*) FROM `o_production_order_item_relation` WHERE (`Active` = @Active) AND (`Delete` = @Delete) AND (`CanProduce` = @CanProduce) AND ((`StartProduce` IS NULL) OR (`StartProduce` = @StartProduce)) AND (`Order_ID` = @Order_ID)");
            }
            else
            {
                obj_Check1 = new Omni_Class_MySQL().ExecuteScalar("Dorlefen", ls_mySQLParameter, "SELECT COUNT(*) FROM `o_production_order_item_relation` WHERE (`Active` = @Active) AND (`Delete` = @Delete) AND (`Order_ID` = @Order_ID)");
            }
            // In each branch the COUNT uses the same filter as the UPDATE that follows. With
            // OnlyNotProceEnable false, any active, undeleted link qualifies, including links
            // already produceable or started.
            if (obj_Check1 != null && Convert.ToInt32(obj_Check1) > 0)
            {
                ReturnValue = true;
            }
            if (ReturnValue)
            {
                ReturnValue = false;
                if (OnlyNotProceEnable)
                {
                    if (new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", ls_mySQLParameter, "Update `o_production_order_item_relation` SET `Quantity` = @Quantity, `ChangedUserID` = @UserID, `ChangedDateTime` = @DateTimeNow WHERE (`Active` = @Active) AND (`Delete` = @Delete) AND (`CanProduce` = @CanProduce) AND ((`StartProduce` IS NULL) OR (`StartProduce` = @StartProduce)) AND (`Order_ID` = @Order_ID)") > 0)
                    {
                        ReturnValue = true;
                    }
                }
                else
                {
                    if (new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", ls_mySQLParameter, "Update `o_production_order_item_relation` SET `Quantity` = @Quantity, `ChangedUserID` = @UserID, `ChangedDateTime` = @DateTimeNow WHERE (`Active` = @Active) AND (`Delete` = @Delete) AND (`Order_ID` = @Order_ID)") > 0)
                    {
                        ReturnValue = true;
                    }
                }
            }
            return ReturnValue;
        }
        /// <summary>
        /// Despite its name, this changes `Order_Number` on the `o_production_order` row, not on
        /// any link. It runs no duplicate check against other orders in the same project, unlike
        /// SetNewOrder.
        /// </summary>
        public bool SetModifyOrderItemRelationOrderNumber(int UserID, int OrderID, string OrderNumber)
        {
            bool ReturnValue = false;
            List<MySQLParameter> ls_mySQLParameter = new List<MySQLParameter>();
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@UserID", ParameterValue = UserID });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@DateTimeNow", ParameterValue = DateTime.Now });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Order_ID", ParameterValue = OrderID });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Order_Number", ParameterValue = OrderNumber });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@CanProduce", ParameterValue = 0 });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@StartProduce", ParameterValue = 0 });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Active", ParameterValue = 1 });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Delete", ParameterValue = 0 });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@DeleteNew", ParameterValue = 1 });
            // The pre-check confirms that the order is active and undeleted. A deleted or unknown
            // OrderID returns false without issuing the update.
            object obj_Check1 = new Omni_Class_MySQL().ExecuteScalar("Dorlefen", ls_mySQLParameter, "SELECT COUNT(*) FROM `o_production_order` WHERE (`Active` = @Active) AND (`Delete` = @Delete) AND (`Order_ID` = @Order_ID)");
            if (obj_Check1 != null && Convert.ToInt32(obj_Check1) > 0)
            {
                ReturnValue = true;
            }
            if (ReturnValue)
            {
                ReturnValue = false;
                if (new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", ls_mySQLParameter, "Update `o_production_order` SET `Order_Number` = @Order_Number, `ChangedUserID` = @UserID, `ChangedDateTime` = @DateTimeNow WHERE (`Active` = @Active) AND (`Delete` = @Delete) AND (`Order_ID` = @Order_ID)") > 0)
                {
                    ReturnValue = true;
                }
            }
            return ReturnValue;
        }
        /// <summary>
        /// Uses the same two-step pattern as the order-number update, applied to
        /// `Order_Custom_Number` on the order row.
        /// </summary>
        public bool SetModifyOrderItemRelationCustomOrderNumber(int UserID, int OrderID, string CustomOrderNumber)
        {
            bool ReturnValue = false;
            List<MySQLParameter> ls_mySQLParameter = new List<MySQLParameter>();
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@UserID", ParameterValue = UserID });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@DateTimeNow", ParameterValue = DateTime.Now });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Order_ID", ParameterValue = OrderID });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Order_Custom_Number", ParameterValue = CustomOrderNumber });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@CanProduce", ParameterValue = 0 });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@StartProduce", ParameterValue = 0 });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Active", ParameterValue = 1 });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Delete", ParameterValue = 0 });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@DeleteNew", ParameterValue = 1 });
            object obj_Check1 = new Omni_Class_MySQL().ExecuteScalar("Dorlefen", ls_mySQLParameter, "SELECT COUNT(*) FROM `o_production_order` WHERE (`Active` = @Active) AND (`Delete` = @Delete) AND (`Order_ID` = @Order_ID)");
            if (obj_Check1 != null && Convert.ToInt32(obj_Check1) > 0)
            {
                ReturnValue = true;
            }
            if (ReturnValue)
            {
                ReturnValue = false;
                if (new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", ls_mySQLParameter, "Update `o_production_order` SET `Order_Custom_Number` = @Order_Custom_Number, `ChangedUserID` = @UserID, `ChangedDateTime` = @DateTimeNow WHERE (`Active` = @Active) AND (`Delete` = @Delete) AND (`Order_ID` = @Order_ID)") > 0)
                {
                    ReturnValue = true;
                }
            }
            return ReturnValue;
        }

        /// <summary>
        /// Sets CanProduce on one link addressed by its Order_Item_ID rather than by order. It
        /// returns nothing and writes no ChangedUserID or ChangedDateTime, so callers cannot tell
        /// whether a row matched.
        /// </summary>
        public void SetProduceable(int OrderItemID, bool Produceable)
        {
            // The using block disposes the Omni_Class_MySQL instance once the single update
            // returns.
            using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
            {
                List<MySQLParameter> ls_mySQLParameter = new List<MySQLParameter>();
                ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = OrderItemID });
                ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@CanProduce", ParameterValue = Produceable });
                ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Active", ParameterValue = 1 });
                ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Delete", ParameterValue = 0 });
                omni_Class_MySQL.ExecuteNonQuery("Dorlefen", ls_mySQLParameter, "Update `o_production_order_item_relation` SET `CanProduce` = @CanProduce WHERE (`Active` = @Active) AND (`Delete` = @Delete) AND (`Order_Item_ID` = @Order_Item_ID)");
            }
        }

        /// <summary>
        /// Marks a link finished with EndProduce = 1 and the current time. It does not look at
        /// StartProduce or CanProduce, so it can also stamp a link that was never started.
        /// </summary>
        public void SetProduceEnd(int OrderItemID)
        {
            using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
            {
                List<MySQLParameter> ls_mySQLParameter = new List<MySQLParameter>();
                ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = OrderItemID });
                ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@EndProduce", ParameterValue = 1 });
                ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@EndProduceDateTime", ParameterValue = DateTime.Now });
                ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Active", ParameterValue = 1 });
                ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Delete", ParameterValue = 0 });
                omni_Class_MySQL.ExecuteNonQuery("Dorlefen", ls_mySQLParameter, "Update `o_production_order_item_relation` SET `EndProduce` = @EndProduce, `EndProduceDateTime` = @EndProduceDateTime WHERE (`Active` = @Active) AND (`Delete` = @Delete) AND (`Order_Item_ID` = @Order_Item_ID)");
            }
        }

        /// <summary>
        /// Starts production on one link and returns a dictionary keyed 0, 1 and 2. Key 0 holds the
        /// OrderItemID, and keys 1 and 2 hold the first and last serial number when
        /// WithSerialNumber is true. An empty dictionary means nothing was updated, either because
        /// the link did not qualify or because the write found no row.
        /// </summary>
        public Dictionary<int, long> SetProduceStart(int OrderItemID, bool WithSerialNumber)
        {
            Dictionary<int, long> ReturnValue = new Dictionary<int, long>();
            using (Omni_Class_MySQL omni_Class_MySQL = new Omni_Class_MySQL())
            {
                List<MySQLParameter> ls_mySQLParameter = new List<MySQLParameter>();
                ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = OrderItemID });
                ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Active", ParameterValue = 1 });
                ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Delete", ParameterValue = 0 });
                string SNP = string.Empty;
                if (WithSerialNumber)
                {
                    // When serial numbers are requested, a link also qualifies if it was started
                    // but is missing either serial bound. The call can then fill in a range on an
                    // already-started link.
                    SNP = " OR (`SerialNumberStart` IS NULL) OR (`SerialNumberStart` = 0) OR (`SerialNumberStop` IS NULL) OR (`SerialNumberStop` = 0)";
                }
                // SNP is spliced inside the first parenthesised group. Its OR terms therefore
                // widen only the StartProduce test, which still sits under the Active, Delete and
                // Order_Item_ID conditions.
                object obj_Check1 = omni_Class_MySQL.ExecuteScalar("Dorlefen", ls_mySQLParameter, "SELECT count(ID) FROM `o_production_order_item_relation` WHERE ((`StartProduce` IS NULL) OR (`StartProduce` = 0)" + SNP + ") AND (`Active` = @Active) AND (`Delete` = @Delete) AND (`Order_Item_ID` = @Order_Item_ID)");
                if (obj_Check1 != null)
                {
                    int int_Check1 = 0;
                    int.TryParse(obj_Check1.ToString(), out int_Check1);
                    if (int_Check1 > 0)
                    {
                        ls_mySQLParameter = new List<MySQLParameter>();
                        ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = OrderItemID });
                        ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Active", ParameterValue = 1 });
                        ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Delete", ParameterValue = 0 });
                        int int_ItemID = 0;
                        // Item_ID and Quantity are read with two separate queries on the same
                        // link, and a value that does not parse leaves its variable at 0.
                        int.TryParse(omni_Class_MySQL.ExecuteReader("Dorlefen", ls_mySQLParameter, "SELECT `Item_ID` FROM `o_production_order_item_relation` WHERE (`Active` = @Active) AND (`Delete` = @Delete) AND (`Order_Item_ID` = @Order_Item_ID)"), out int_ItemID);
                        int int_Quantity = 0;
                        int.TryParse(omni_Class_MySQL.ExecuteReader("Dorlefen", ls_mySQLParameter, "SELECT `Quantity` FROM `o_production_order_item_relation` WHERE (`Active` = @Active) AND (`Delete` = @Delete) AND (`Order_Item_ID` = @Order_Item_ID)"), out int_Quantity);
                        long lon_LastSerialForItem = 0;
                        ls_mySQLParameter = new List<MySQLParameter>();
                        ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Item_ID", ParameterValue = int_ItemID });
                        ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Active", ParameterValue = 1 });
                        ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Delete", ParameterValue = 0 });
                        // The serial base is whatever Batch_Serial_Number value ExecuteReader
                        // returns for the item's active, undeleted outgoing rows. An empty or
                        // unparsable result leaves the base at 0, so the range then starts at 1.
                        long.TryParse(omni_Class_MySQL.ExecuteReader("Dorlefen", ls_mySQLParameter, "SELECT `Batch_Serial_Number` FROM `o_production_item_batch_serial_outgoing` WHERE (`Active`= 1) AND (`Delete` = 0) AND (`Item_ID` = @Item_ID)"), out lon_LastSerialForItem);
                        // The range holds Quantity numbers starting one past the base. For
                        // example, base 500 and quantity 20 give SerialNumberStart 501 and
                        // SerialNumberStop 520.
                        if (lon_LastSerialForItem > -1 & int_Quantity > 0)
                        {
                            ls_mySQLParameter = new List<MySQLParameter>();
                            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = OrderItemID });
                            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@StartProduce", ParameterValue = 1 });
                            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@StartProduceDateTime", ParameterValue = DateTime.Now });
                            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@SerialNumberStart", ParameterValue = lon_LastSerialForItem + 1 });
                            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@SerialNumberStop", ParameterValue = lon_LastSerialForItem + int_Quantity });
                            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Active", ParameterValue = 1 });
                            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Delete", ParameterValue = 0 });

                        }
                        // Both branches set StartProduce = 1 and the start time. Only the serial
                        // branch also stores the range, and only it returns keys 1 and 2.
                        if (WithSerialNumber)
                        {
                            if (omni_Class_MySQL.ExecuteNonQuery("Dorlefen", ls_mySQLParameter, "Update `o_production_order_item_relation` SET `StartProduce` = @StartProduce, `StartProduceDateTime` = @StartProduceDateTime, `SerialNumberStart` = @SerialNumberStart, `SerialNumberStop` = @SerialNumberStop WHERE (`Active` = @Active) AND (`Delete` = @Delete) AND (`Order_Item_ID` = @Order_Item_ID)") > 0)
                            {
                                // Key 0 stores the int OrderItemID widened to long, because the
                                // dictionary holds long values alongside the serial numbers.
                                ReturnValue.Add(0, OrderItemID);
                                ReturnValue.Add(1, lon_LastSerialForItem + 1);
                                ReturnValue.Add(2, lon_LastSerialForItem + int_Quantity);
                            }
                        }
                        else
                        {
                            if (omni_Class_MySQL.ExecuteNonQuery("Dorlefen", ls_mySQLParameter, "Update `o_production_order_item_relation` SET `StartProduce` = @StartProduce, `StartProduceDateTime` = @StartProduceDateTime WHERE (`Active` = @Active) AND (`Delete` = @Delete) AND (`Order_Item_ID` = @Order_Item_ID)") > 0)
                            {
                                ReturnValue.Add(0, OrderItemID);
                            }
                        }
                    }
                }
            }
            return ReturnValue;
        }
    }
}
