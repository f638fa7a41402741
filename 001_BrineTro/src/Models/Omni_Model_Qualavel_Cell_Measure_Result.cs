/*
 * Holds one result header (type, bar code, manufacturing date, pack and uC serials, order number)
 * with an array of Omni_Model_Qualavel_Cell_Measure_Result_Sub entries, an overall pass flag and
 * an error description. The layout mirrors Omni_Model_Endtest_Corepack_Result, but the entry type
 * differs, so the two classes cannot be swapped for each other.
 */
using System;

namespace BrineTro.Models
{
    public class Omni_Model_Qualavel_Cell_Measure_Result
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
        /// Starts as a zero-length array, so loops over it run zero times rather than throwing
        /// until null is assigned; the getter returns this same array and the setter replaces it
        /// whole.
        /// </summary>
        private Omni_Model_Qualavel_Cell_Measure_Result_Sub[] pri_dic_Results = new Omni_Model_Qualavel_Cell_Measure_Result_Sub[0];

        public Omni_Model_Qualavel_Cell_Measure_Result_Sub[] pub_dic_Results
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
        /// Starts true and is not derived from the entries, so it reads as a pass until a caller
        /// sets it false.
        /// </summary>
        private bool pri_bool_OverallPass = true;
        public bool pub_bool_OverallPass
        {
            get { return pri_bool_OverallPass; }
            set { pri_bool_OverallPass = value; }
        }

        /// <summary>
        /// Empty by default and independent of the pass flag.
        /// </summary>
        private string pri_str_ErrorDescription = "";

        public string pub_str_ErrorDescription
        {
            get { return pri_str_ErrorDescription; }
            set { pri_str_ErrorDescription = value; }
        }
    }
}
