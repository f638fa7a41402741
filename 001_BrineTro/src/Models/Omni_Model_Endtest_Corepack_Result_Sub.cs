/*
 * Holds one step of a result: position, type, two wait values, description, lower and upper limit,
 * measured value, unit, and the outcome both as text and as a bool. The wait values are plain
 * strings that nothing here parses, and nothing compares the value with the limits, so both
 * outcome fields must be set by whatever fills this object.
 */
namespace BrineTro.Models
{
    public class Omni_Model_Endtest_Corepack_Result_Sub
    {
        /// <summary>
        /// Defaults to 0, so entries left unnumbered all share position 0.
        /// </summary>
        private int pri_int_Pos;
        public int pub_int_Pos
        {
            get { return pri_int_Pos; }
            set { pri_int_Pos = value; }
        }

        private string pri_str_Type = "";
        public string pub_str_Type
        {
            get { return pri_str_Type; }
            set { pri_str_Type = value; }
        }
        
        /// <summary>
        /// Free text with no unit or number format enforced here.
        /// </summary>
        private string pri_str_Wait = "";
        public string pub_str_Wait
        {
            get { return pri_str_Wait; }
            set { pri_str_Wait = value; }
        }

        private string pri_str_Wait_Between_Measurements = "";
        public string pub_str_Wait_Between_Measurements
        {
            get { return pri_str_Wait_Between_Measurements; }
            set { pri_str_Wait_Between_Measurements = value; }
        }
        
        private string pri_str_Description = "";
        public string pub_str_Description
        {
            get { return pri_str_Description; }
            set { pri_str_Description = value; }
        }
        
        /// <summary>
        /// Both limits and the value default to 0.0, so on an unset entry min, max and value are
        /// all 0, which passes an inclusive range check (0 ≥ 0 and 0 ≤ 0) although nothing was
        /// measured.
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
        /// Defaults to false while pub_str_Result defaults to empty; the two are set separately and
        /// can disagree.
        /// </summary>
        private bool pri_bool_Result;
        public bool pub_bool_Result
        {
            get { return pri_bool_Result; }
            set { pri_bool_Result = value; }
        }

    }
}
