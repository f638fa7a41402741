/*
 * Holds one measured step: position, description, lower and upper limit, value, unit, the outcome
 * as text and as a bool, and a tolerance. Every property is a plain get/set wrapper, and nothing
 * in the class checks the value against the limits or the tolerance.
 */
namespace BrineTro.Models
{
    public class Omni_Model_Endtest_Sub_Result
    {
        private int pri_int_Pos;
        public int pub_int_Pos
        {
            get { return pri_int_Pos; }
            set { pri_int_Pos = value; }
        }
        
        private string pri_str_Description = "";
        public string pub_str_Description
        {
            get { return pri_str_Description; }
            set { pri_str_Description = value; }
        }
        
        /// <summary>
        /// Limits and value all default to 0.0, so an unset entry has min = max = value = 0.
        /// </summary>
        private double pri_double_Limit_Min;
        public double pub_double_Limit_Min
        {
            get { return pri_double_Limit_Min; }
            set { pri_double_Limit_Min = value; }
        }
        
        private double pri_double_Limit_Max;
        public double pub_double_Limit_Max
        {
            get { return pri_double_Limit_Max; }
            set { pri_double_Limit_Max = value; }
        }
        
        private double pri_double_Value;
        public double pub_double_Value
        {
            get { return pri_double_Value; }
            set { pri_double_Value = value; }
        }
        
        private string pri_str_Unit = "";
        public string pub_str_Unit
        {
            get { return pri_str_Unit; }
            set { pri_str_Unit = value; }
        }

        private string pri_str_Result = "";
        public string pub_str_Result
        {
            get { return pri_str_Result; }
            set { pri_str_Result = value; }
        }

        /// <summary>
        /// Defaults to false independently of pub_str_Result, which starts empty; the two can
        /// disagree.
        /// </summary>
        private bool pri_bool_Result;
        public bool pub_bool_Result
        {
            get { return pri_bool_Result; }
            set { pri_bool_Result = value; }
        }

        /// <summary>
        /// Stored next to the limits, but nothing here combines it with them; it defaults to 0.0.
        /// </summary>
        private double pri_double_Tolerance;

        public double pub_double_Tolerance
        {
            get { return pri_double_Tolerance; }
            set { pri_double_Tolerance = value; }
        }

    }
}
