/*
 * Holds one result header (type, bar code, item customer number, manufacturing date, pack and uC
 * serials, order number) with an array of Omni_Model_Endtest_Sub_Result entries, an overall pass
 * flag and an error description. It matches Omni_Model_Endtest_Corepack_Result except for the
 * extra pub_str_ItemCustomerNumber and a different entry type, so code cannot pass one where the
 * other is expected.
 */
using System;

namespace BrineTro.Models
{
    public class Omni_Model_Endtest_Result
    {
        private string pri_str_Type = "";
        public string pub_str_Type
        {
            get { return pri_str_Type; }
            set { pri_str_Type = value; }
        }
        
        private string pri_str_BarCode = "";
        public string pub_str_BarCode
        {
            get { return pri_str_BarCode; }
            set { pri_str_BarCode = value; }
        }

        private string pri_str_ItemCustomerNumber = "";
        public string pub_str_ItemCustomerNumber
        {
            get { return pri_str_ItemCustomerNumber; }
            set { pri_str_ItemCustomerNumber = value; }
        }
        
        /// <summary>
        /// DateTime.MinValue until assigned.
        /// </summary>
        private DateTime pri_dt_ManufacturingDate;
        public DateTime pub_dt_ManufacturingDate
        {
            get { return pri_dt_ManufacturingDate; }
            set { pri_dt_ManufacturingDate = value; }
        }

        private string pri_str_SerialNumberPack = "";
        public string pub_str_SerialNumberPack
        {
            get { return pri_str_SerialNumberPack; }
            set { pri_str_SerialNumberPack = value; }
        }


        private string pri_str_SerialNumberuC = "";
        public string pub_str_SerialNumberuC
        {
            get { return pri_str_SerialNumberuC; }
            set { pri_str_SerialNumberuC = value; }
        }

        /// <summary>
        /// Starts as a zero-length array so iteration needs no null check until null is assigned;
        /// the getter shares this array with callers and the setter swaps it out whole.
        /// </summary>
        private Omni_Model_Endtest_Sub_Result[] pri_dic_Results = new Omni_Model_Endtest_Sub_Result[0];

        public Omni_Model_Endtest_Sub_Result[] pub_dic_Results
        {
            get { return pri_dic_Results; }
            set { pri_dic_Results = value; }
        }

        private string pri_str_OrderNumber = "";

        public string pub_str_OrderNumber
        {
            get { return pri_str_OrderNumber; }
            set { pri_str_OrderNumber = value; }
        }


        /// <summary>
        /// Starts true; nothing here sets it from the entries' pub_bool_Result values, so it stays
        /// true until a caller sets it false.
        /// </summary>
        private bool pri_bool_OverallPass = true;
        public bool pub_bool_OverallPass
        {
            get { return pri_bool_OverallPass; }
            set { pri_bool_OverallPass = value; }
        }

        /// <summary>
        /// Empty until set; it is independent of the pass flag.
        /// </summary>
        private string pri_str_ErrorDescription = "";

        public string pub_str_ErrorDescription
        {
            get { return pri_str_ErrorDescription; }
            set { pri_str_ErrorDescription = value; }
        }
    }
}
