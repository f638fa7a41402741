/*
 * Records one step of a result: position, description, result text and pass flag, user ID and
 * name, test time, an image choice and an image change interval. Strings start empty, numbers 0,
 * the flag false and the time DateTime.MinValue. The one exception is the interval, which starts
 * at 1000.
 */
using System;

namespace BrineTro.Models
{
    public class Omni_Model_Preparation_Sub_Result
    {
        private int pri_int_Pos = new int();
        private string pri_str_Description = "";
        private string pri_str_Result = "";
        private int pri_int_UserID = new int();
        private DateTime pri_dt_TestDateTime = new DateTime();
        /// <summary>
        /// Defaults to false, so a step whose outcome was never set reads as not passed.
        /// </summary>
        private bool pri_bool_Result = new bool();
        private int pri_int_ImageChoice = new int();
        /// <summary>
        /// The only field with a non-zero default; it stays 1000 milliseconds unless a caller sets
        /// it.
        /// </summary>
        private int pri_int_ImageChangeMilliSecond = 1000;
        private string pri_str_User = "";

        public int pub_int_Pos { get => pri_int_Pos; set => pri_int_Pos = value; }
        public string pub_str_Description { get => pri_str_Description; set => pri_str_Description = value; }
        public string pub_str_Result { get => pri_str_Result; set => pri_str_Result = value; }
        public bool pub_bool_Result { get => pri_bool_Result; set => pri_bool_Result = value; }
        public int pub_int_UserID { get => pri_int_UserID; set => pri_int_UserID = value; }
        public DateTime pub_dt_TestDateTime { get => pri_dt_TestDateTime; set => pri_dt_TestDateTime = value; }
        public int pub_int_ImageChoice { get => pri_int_ImageChoice; set => pri_int_ImageChoice = value; }
        public int pub_int_ImageChangeMilliSecond { get => pri_int_ImageChangeMilliSecond; set => pri_int_ImageChangeMilliSecond = value; }
        public string pub_str_User { get => pri_str_User; set => pri_str_User = value; }
    }
}
