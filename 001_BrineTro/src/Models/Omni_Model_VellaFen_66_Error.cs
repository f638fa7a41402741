/*
 * Holds one error entry made of a code, an attempt number and a timestamp; the timestamp is
 * DateTime.MinValue unless set, and the entry holds no reference to any pack.
 */
using System;

namespace BrineTro.Models
{
    public class Omni_Model_VellaFen_66_Error
    {
        int pri_int_Error_Code;
        public int pub_int_Error_Code
        { set { pri_int_Error_Code = value; } get { return pri_int_Error_Code; } }

        int pri_int_Error_Attempt;
        public int pub_int_Error_Attempt
        { set { pri_int_Error_Attempt = value; } get { return pri_int_Error_Attempt; } }

        DateTime pri_Error_DateTime;
        public DateTime pub_Error_DateTime
        { set { pri_Error_DateTime = value; } get { return pri_Error_DateTime; } }
    }
}
