/*
 * Holds one history entry of status, type, text value and change time, with no logic; the text
 * starts as "", the numbers at 0 and the time at DateTime.MinValue.
 */
using System;

namespace BrineTro.Models
{
    public class Omni_Model_VellaFen_66_History
    {
        int pri_int_Status;
        public int pub_int_Status
        { set { pri_int_Status = value; } get { return pri_int_Status; } }
        string pri_str_Value = "";
        DateTime pri_dt_Changed;
        public DateTime pub_dt_Changed
        { set { pri_dt_Changed = value; } get { return pri_dt_Changed; } }
        int pri_int_Type;
        public int pub_int_Type
        { set { pri_int_Type = value; } get { return pri_int_Type; } }

        public string pub_str_Value
        { set { pri_str_Value = value; } get { return pri_str_Value; } }
    }
}
