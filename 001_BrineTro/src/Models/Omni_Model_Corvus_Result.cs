/*
 * Holds one test record for a pack: its type, manufacturing date, serial and order numbers, an
 * array of per-measurement sub results, an overall pass flag and error text. Every property is a
 * plain pass-through to its field, with no checks or derived values.
 */
using System;

namespace BrineTro.Models
{
    public class Omni_Model_Corvus_Result
    {
        private string pri_str_Type = "";
        public string pub_str_Type
        {
            set { pri_str_Type = value; }
            get { return pri_str_Type; }
        }

        /// <summary>
        /// new DateTime() is DateTime.MinValue, so this is what a record holds until a date is
        /// assigned.
        /// </summary>
        private DateTime pri_dt_ManufacturingDate = new DateTime();
        public DateTime pub_dt_ManufacturingDate
        {
            set { pri_dt_ManufacturingDate = value; }
            get { return pri_dt_ManufacturingDate; }
        }

        private string pri_str_SerialNumberPack = "";
        public string pub_str_SerialNumberPack
        {
            set { pri_str_SerialNumberPack = value; }
            get { return pri_str_SerialNumberPack; }
        }

        /// <summary>
        /// Starts as an empty array rather than null, so a fresh record can be looped over with no
        /// results.
        /// </summary>
        private Omni_Model_Corvus_Result_Sub[] pri_dic_Results = new Omni_Model_Corvus_Result_Sub[0];
        public Omni_Model_Corvus_Result_Sub[] pub_dic_Results
        {
            set { pri_dic_Results = value; }
            get { return pri_dic_Results; }
        }

        private string pri_str_OrderNumber = "";
        public string pub_str_OrderNumber
        {
            set { pri_str_OrderNumber = value; }
            get { return pri_str_OrderNumber; }
        }

        /// <summary>
        /// Starts true, so a record reads as passed until something sets it false.
        /// </summary>
        private bool pri_bool_OverallPass = true;
        public bool pub_bool_OverallPass
        {
            set { pri_bool_OverallPass = value; }
            get { return pri_bool_OverallPass; }
        }

        private string pri_str_ErrorDescription = "";
        public string pub_str_ErrorDescription
        {
            set { pri_str_ErrorDescription = value; }
            get { return pri_str_ErrorDescription; }
        }

    }
}
