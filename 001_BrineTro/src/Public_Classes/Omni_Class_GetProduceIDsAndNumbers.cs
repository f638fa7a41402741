/*
 * Resolves single IDs and numbers for orders and items. Each method runs one parameterised query
 * on the "Dorlefen" connection through a new Omni_Class_MySQL and returns the string from
 * ExecuteReader, either as text or parsed to an int. The Order_Item_ID lookups yield Item_ID or
 * Order_ID, which can then feed the number lookups by Order_ID or Item_ID. None of the methods
 * catch exceptions.
 */
using System;
using System.Collections.Generic;
using BrineTro.Models;

namespace BrineTro.Public_Classes
{
    /// <summary>
    ///  Class zur Ermittlung der IDs und Nummern zu den jeweiligen Orders und Items
    /// </summary>
    public class Omni_Class_GetProduceIDsAndNumbers
    {
        /// <summary>
        /// Returns 0 when the trimmed result is blank or does not parse, since TryParse writes 0 on
        /// failure. Example: " 17 " trims to "17" and gives 17.
        /// </summary>
        public int GetItemID(int OrderItemID)
        {
            int intItemID = 0;
            List<MySQLParameter> List_Parameters = new List<MySQLParameter>();
            List_Parameters.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = OrderItemID });
            string str_JobResult = new Omni_Class_MySQL().ExecuteReader("Dorlefen", List_Parameters, "SELECT `Item_ID` FROM `o_production_order_item_relation` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Order_Item_ID` = @Order_Item_ID)");
            if (str_JobResult.Trim() != "")
            {
                Int32.TryParse(str_JobResult.Trim(), out intItemID);
            }
            
            return intItemID;
        }

        /// <summary>
        /// Same parsing as GetItemID(int), reading Order_ID from the same relation row instead.
        /// Text that fails to parse gives 0.
        /// </summary>
        public int GetOrderID(int OrderItemID)
        {
            int intOrderID = 0;
            List<MySQLParameter> List_Parameters = new List<MySQLParameter>();
            List_Parameters.Add(new MySQLParameter { ParameterName = "@Order_Item_ID", ParameterValue = OrderItemID });
            string str_JobResult = new Omni_Class_MySQL().ExecuteReader("Dorlefen", List_Parameters, "SELECT `Order_ID` FROM `o_production_order_item_relation` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Order_Item_ID` = @Order_Item_ID)");
            if (str_JobResult.Trim() != "")
            {
                Int32.TryParse(str_JobResult.Trim(), out intOrderID);
            }

            return intOrderID;
        }

        /// <summary>
        /// Unlike the same-named method in Omni_Class_GetOrderItemRelation, no try block surrounds
        /// the call, so database exceptions reach the caller.
        /// </summary>
        public string GetOrderNumber(int OrderID)
        {
            List<MySQLParameter> List_Parameters = new List<MySQLParameter>();
            List_Parameters.Add(new MySQLParameter { ParameterName = "@Order_ID", ParameterValue = OrderID });
            return new Omni_Class_MySQL().ExecuteReader("Dorlefen", List_Parameters, "SELECT `Order_Number` FROM `o_production_order` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Order_ID` = @Order_ID)"); 
        }

        public string GetItemNumber(int ItemID)
        {
            List<MySQLParameter> List_Parameters = new List<MySQLParameter>();
            List_Parameters.Add(new MySQLParameter { ParameterName = "@Item_ID", ParameterValue = ItemID });
            return new Omni_Class_MySQL().ExecuteReader("Dorlefen", List_Parameters, "SELECT `Item_Number` FROM `o_base_item` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Item_ID` = @Item_ID)");
        }

        /// <summary>
        /// Same lookup as GetItemNumber, but returns the Item_Number_Customer column.
        /// </summary>
        public string GetItemCustomerNumber(int ItemID)
        {
            List<MySQLParameter> List_Parameters = new List<MySQLParameter>();
            List_Parameters.Add(new MySQLParameter { ParameterName = "@Item_ID", ParameterValue = ItemID });
            return new Omni_Class_MySQL().ExecuteReader("Dorlefen", List_Parameters, "SELECT `Item_Number_Customer` FROM `o_base_item` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Item_ID` = @Item_ID)");
        }

        /// <summary>
        /// Does the reverse of GetItemNumber: it finds Item_ID by Item_Number, with the number
        /// bound as a parameter. TryParse leaves 0 when the text does not parse, and its default
        /// number style already accepts surrounding whitespace.
        /// </summary>
        public int GetItemID(string ItemNumber)
        {
            int intItemID = 0;
            List<MySQLParameter> List_Parameters = new List<MySQLParameter>();
            List_Parameters.Add(new MySQLParameter { ParameterName = "@Item_Number", ParameterValue = ItemNumber });
            Int32.TryParse(new Omni_Class_MySQL().ExecuteReader("Dorlefen", List_Parameters, "SELECT `Item_ID` FROM `o_base_item` WHERE (`Active` = 1) AND (`Delete` = 0) AND (`Item_Number` = @Item_Number)"), out intItemID);
            return intItemID;
        }

    }
}
