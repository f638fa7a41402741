/*
 * Carries one customer together with one of its projects: IDs, numbers, the customer name and a
 * project date. Every property simply stores and returns its field, and nothing ties the customer
 * and project values together or checks them.
 */
using System;

namespace BrineTro.Models
{
    public class Omni_Model_Customer_Project
    {
        /// <summary>
        /// Both ID fields start at 0, so a new instance reports 0 until an ID is assigned.
        /// </summary>
        private int pri_int_CustomerID = 0;
        /// <summary>
        /// ID of Customer
        /// </summary>
        public int pub_int_CustomerID
        {
            set { pri_int_CustomerID = value; }
            get { return pri_int_CustomerID; }
        }

        /// <summary>
        /// The number and name strings start empty rather than null.
        /// </summary>
        private string pri_str_CustomerNumber = "";
        /// <summary>
        /// Number of Customer
        /// </summary>
        public string pub_str_CustomerNumber
        {
            set { pri_str_CustomerNumber = value; }
            get { return pri_str_CustomerNumber; }
        }

        private string pri_str_CustomerName = "";
        /// <summary>
        /// Name of Customer
        /// </summary>
        public string pub_str_CustomerName
        {
            set { pri_str_CustomerName = value; }
            get { return pri_str_CustomerName; }
        }

        private int pri_int_ProjectID = 0;
        /// <summary>
        /// ID of Project
        /// </summary>
        public int pub_int_ProjectID
        {
            set { pri_int_ProjectID = value; }
            get { return pri_int_ProjectID; }
        }

        private string pri_str_ProjectNumber = "";
        /// <summary>
        /// Number of Project
        /// </summary>
        public string pub_str_ProjectNumber
        {
            set { pri_str_ProjectNumber = value; }
            get { return pri_str_ProjectNumber; }
        }

        /// <summary>
        /// With no initializer this is default(DateTime), which is DateTime.MinValue until set.
        /// </summary>
        private DateTime pri_datetime_Project_Date;
        /// <summary>
        /// Date of project, project order
        /// </summary>
        public DateTime pub_datetime_Project_Date
        {
            set { pri_datetime_Project_Date = value; }
            get { return pri_datetime_Project_Date; }
        }
    }
}
