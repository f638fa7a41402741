/*
 * Creates production order rows in `o_production_order` and refuses duplicates. Both SetNewOrder
 * overloads follow the same sequence. They count the active, undeleted orders that have the same
 * order number in the same project. Only when that count is zero do they take an ID from
 * Omni_Class_NewID and insert the row. The overload that takes an item number first looks up the
 * item's DefaultProjectID in `o_base_item` and uses it as the project. Each overload returns the
 * new order ID, or 0 when the order already exists, the project cannot be resolved, or the insert
 * wrote no row.
 */
using BrineTro.Models;
using System;
using System.Collections.Generic;

namespace BrineTro.Public_Classes
{
    public class Omni_Class_Order
    {
        /// <summary>
        /// Returns the new Order_ID or 0, and callers must treat 0 as nothing created. For example,
        /// a second call with the same order number and project ID 7 counts 1 existing row and
        /// returns 0.
        /// </summary>
        public int SetNewOrder(int UserID, int ProjektID, string OrderNumber, string CustomOrderNumber)
        {
            int ReturnValue = 0;
            // One parameter list serves both the duplicate count and the insert. The count query
            // uses only @Order_Number and @Project_ID, and the other entries ride along unused
            // there.
            List<MySQLParameter> ls_mySQLParameter = new List<MySQLParameter>();
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@UserID", ParameterValue = UserID });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@DateTimeNow", ParameterValue = DateTime.Now });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Order_Number", ParameterValue = OrderNumber });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Project_ID", ParameterValue = ProjektID });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Order_Custom_Number", ParameterValue = CustomOrderNumber });
            int int_Result = 0;
            // A scalar that does not parse as an integer leaves int_Result at 0, and the check
            // below reads that as no existing order.
            int.TryParse(new Omni_Class_MySQL().ExecuteScalar("Dorlefen", ls_mySQLParameter, "SELECT Count(ID) FROM `o_production_order` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Order_Number` = @Order_Number) AND (`Project_ID` = @Project_ID)").ToString(), out int_Result);
            if (int_Result == 0)
            {
                ReturnValue = new Omni_Class_NewID().GetNewID("o_production_order");
                // @Order_ID is appended only after the count query has run, so it is bound for the
                // insert alone.
                ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Order_ID", ParameterValue = ReturnValue });
                // Created and changed user and time both take @UserID and @DateTimeNow, so a new
                // order starts with identical audit values and Active = 1, Delete = 0.
                if (new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", ls_mySQLParameter, "INSERT INTO `o_production_order` (`Order_ID`, `CreatedUserID`, `CreatedDateTime`, `ChangedUserID`, `ChangedDateTime`, `Active`, `Delete`, `Order_Number`, `Order_Custom_Number`, `Project_ID`) VALUES (@Order_ID, @UserID, @DateTimeNow, @UserID, @DateTimeNow, 1, 0, @Order_Number, @Order_Custom_Number, @Project_ID)") == 0)
                {
                    // An insert that affects zero rows resets the result, so the caller never
                    // receives an ID whose row was not written.
                    ReturnValue = 0;
                }
            }
            return ReturnValue;
        }
        public int SetNewOrder(int UserID, string ItemNumber, string OrderNumber, string CustomOrderNumber)
        {
            int ReturnValue = 0;
            List<MySQLParameter> ls_mySQLParameter = new List<MySQLParameter>();
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@UserID", ParameterValue = UserID });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@DateTimeNow", ParameterValue = DateTime.Now });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Order_Number", ParameterValue = OrderNumber });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Item_Number", ParameterValue = ItemNumber });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Order_Custom_Number", ParameterValue = CustomOrderNumber });
            // The project is resolved through the item's DefaultProjectID, which is read only from
            // an active, undeleted item with this number.
            string str_Result = new Omni_Class_MySQL().ExecuteReaderFirstResultFirstColumnWithParameters("Dorlefen", ls_mySQLParameter, "SELECT `DefaultProjectID` FROM `o_base_item` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Item_Number` = @Item_Number)");
            int int_ProjectID = 0;
            // An empty or whitespace-only lookup result means no matching item, so nothing is
            // inserted and 0 is returned.
            if(str_Result.Trim() != string.Empty)
            {
                // A non-numeric DefaultProjectID leaves int_ProjectID at 0, and the duplicate
                // check and insert then run against project 0.
                int.TryParse(str_Result.Trim(), out int_ProjectID);
                ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Project_ID", ParameterValue = int_ProjectID });
                int int_Result = 0;
                int.TryParse(new Omni_Class_MySQL().ExecuteScalar("Dorlefen", ls_mySQLParameter, "SELECT Count(ID) FROM `o_production_order` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Order_Number` = @Order_Number) AND (`Project_ID` = @Project_ID)").ToString(), out int_Result);
                if (int_Result == 0)
                {
                    ReturnValue = new Omni_Class_NewID().GetNewID("o_production_order");
                    ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Order_ID", ParameterValue = ReturnValue });
                    if (new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", ls_mySQLParameter, "INSERT INTO `o_production_order` (`Order_ID`, `CreatedUserID`, `CreatedDateTime`, `ChangedUserID`, `ChangedDateTime`, `Active`, `Delete`, `Order_Number`, `Order_Custom_Number`, `Project_ID`) VALUES (@Order_ID, @UserID, @DateTimeNow, @UserID, @DateTimeNow, 1, 0, @Order_Number, @Order_Custom_Number, @Project_ID)") == 0)
                    {
                        ReturnValue = 0;
                    }
                }
            }
            return ReturnValue;
        }
    }
}
