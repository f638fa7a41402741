/*
 * Reads customer projects for display and writes new ones to `o_production_project`.
 * GetAvailableProjects loads data through Omni_Class_Customer_Project_Order_Item. It then flattens
 * each project entry, together with its customer's number and first name line, into
 * Omni_Model_Customer_Project objects. SetNewProject takes an ID from Omni_Class_NewID and inserts
 * an active, undeleted project row built from such a model.
 */
using BrineTro.Models;
using System;
using System.Collections.Generic;

namespace BrineTro.Public_Classes
{
    public class Omni_Class_Project
    {
        /// <summary>
        /// Builds a new list on each call, and applies no filter here. The list order follows the
        /// enumeration order of the values in pub_dic_Project_Data_Depending_Customer.
        /// </summary>
        public List<Omni_Model_Customer_Project> GetAvailableProjects()
        {
            List<Omni_Model_Customer_Project> ls_omni_Model_Customer_Project = new List<Omni_Model_Customer_Project>();
            Omni_Class_Customer_Project_Order_Item omni_Class_Customer_Project_Order_Item = new Omni_Class_Customer_Project_Order_Item();
            // This call runs on the same instance before the loop reads its
            // pub_omni_Class_Customer_Project_Order_Item_Data.
            omni_Class_Customer_Project_Order_Item.Get_Customer_Project();
            foreach (Omni_Class_Project_Data_Depending_Customer omni_Class_Project_Data_Depending_Customer in omni_Class_Customer_Project_Order_Item.pub_omni_Class_Customer_Project_Order_Item_Data.pub_dic_Project_Data_Depending_Customer.Values)
            {
                Omni_Model_Customer_Project omni_Model_Customer_Project = new Omni_Model_Customer_Project();
                omni_Model_Customer_Project.pub_int_CustomerID = omni_Class_Project_Data_Depending_Customer.pub_int_Customer_ID;
                // The customer is looked up in pub_dic_Customer_Data by the project's customer ID,
                // so each project needs a matching customer entry there.
                omni_Model_Customer_Project.pub_str_CustomerNumber = omni_Class_Customer_Project_Order_Item.pub_omni_Class_Customer_Project_Order_Item_Data.pub_dic_Customer_Data[omni_Class_Project_Data_Depending_Customer.pub_int_Customer_ID].pub_str_Customer_Number;
                // Only pub_str_Customer_Name1 is copied as the customer name.
                omni_Model_Customer_Project.pub_str_CustomerName = omni_Class_Customer_Project_Order_Item.pub_omni_Class_Customer_Project_Order_Item_Data.pub_dic_Customer_Data[omni_Class_Project_Data_Depending_Customer.pub_int_Customer_ID].pub_str_Customer_Name1;
                omni_Model_Customer_Project.pub_int_ProjectID = omni_Class_Project_Data_Depending_Customer.pub_int_Project_ID;
                omni_Model_Customer_Project.pub_str_ProjectNumber = omni_Class_Project_Data_Depending_Customer.pub_str_Project_Number;
                omni_Model_Customer_Project.pub_datetime_Project_Date = omni_Class_Project_Data_Depending_Customer.pub_datetime_Project_Date;
                ls_omni_Model_Customer_Project.Add(omni_Model_Customer_Project);
            }
            return ls_omni_Model_Customer_Project;
        }

        /// <summary>
        /// Unlike SetNewOrder, no duplicate check runs on Project_Number, so two calls with the
        /// same model create two rows. Only whether the insert wrote a row is returned, not the new
        /// Project_ID.
        /// </summary>
        public bool SetNewProject(int int_UserID, Omni_Model_Customer_Project omni_Model_Customer_Project)
        {
            bool ReturnValue = false;
            // The ID is fetched before the insert. pub_int_ProjectID on the passed model is
            // neither read nor updated, so the caller does not learn the new ID from this call.
            int int_NewID = new Omni_Class_NewID().GetNewID("o_production_project");
            List<MySQLParameter> ls_mySQLParameter = new List<MySQLParameter>();
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Project_ID", ParameterValue = int_NewID });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@UserID", ParameterValue = int_UserID });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@DateTimeNow", ParameterValue = DateTime.Now });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Project_Number", ParameterValue = omni_Model_Customer_Project.pub_str_ProjectNumber });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Project_Date", ParameterValue = omni_Model_Customer_Project.pub_datetime_Project_Date });
            ls_mySQLParameter.Add(new MySQLParameter { ParameterName = "@Customer_ID", ParameterValue = omni_Model_Customer_Project.pub_int_CustomerID });
            // Creator and changer fields both take int_UserID and the same timestamp. A result of
            // zero affected rows returns false.
            if (new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", ls_mySQLParameter, "INSERT INTO `o_production_project` (`Project_ID`, `CreatedUserID`, `CreatedDateTime`, `ChangedUserID`, `ChangedDateTime`, `Active`, `Delete`, `Project_Number`, `Project_Date`, `Customer_ID`) VALUES (@Project_ID, @UserID, @DateTimeNow, @UserID, @DateTimeNow, 1, 0, @Project_Number, @Project_Date, @Customer_ID)") > 0)
            {
                ReturnValue = true;
            }
            return ReturnValue;
        }
    }
}
