namespace BrineTro.Models
{
    /// <summary>
    /// One measured position holding a resistance reading and a voltage reading, each with its own
    /// limits and its own string and pass flag. The fields without suffix belong to the RM Digi
    /// reading and those ending in 1 to the FlukeVolt reading.
    /// </summary>
    public class Omni_Model_Qualavel_Cell_Measure_Result_Sub
    {
        /// <summary>
        /// Defaults to 0, so a position that was never set cannot be told apart from a real
        /// position 0.
        /// </summary>
        private int pri_int_Pos = 0;
        /// <summary>
        /// App/test/position e.g. 1.1
        /// </summary>
        public int pub_int_Pos
        {
            set { pri_int_Pos = value; }
            get { return pri_int_Pos; }
        }

        private string pri_str_Type = "";
        /// <summary>
        /// UI name/type of the test
        /// </summary>
        public string pub_str_Type
        {
            set { pri_str_Type = value; }
            get { return pri_str_Type; }
        }

        private string pri_str_Wait = "";
        /// <summary>
        /// wait variable on the PLC of the position e.g. App01/Tester1/VW_Busy1
        /// </summary>
        public string pub_str_Wait
        {
            set { pri_str_Wait = value; }
            get { return pri_str_Wait; }
        }

        private string pri_str_Description = "";
        /// <summary>
        /// Description of the test to be displayed in the UI
        /// </summary>
        public string pub_str_Description
        {
            set { pri_str_Description = value; }
            get { return pri_str_Description; }
        }

        /// <summary>
        /// All four limits default to 0.0, so an object left unfilled has a zero-width window on
        /// both readings.
        /// </summary>
        private double pri_double_Limit_Min_Ohm = 0.0;
        /// <summary>
        /// Lower limit of the RM Digi value
        /// </summary>
        public double pub_double_Limit_Min_Ohm
        {
            set { pri_double_Limit_Min_Ohm = value; }
            get { return pri_double_Limit_Min_Ohm; }
        }

        private double pri_double_Limit_Max_Ohm = 0.0;
        /// <summary>
        /// Upper limit of the RM Digi value
        /// </summary>
        public double pub_double_Limit_Max_Ohm
        {
            set { pri_double_Limit_Max_Ohm = value; }
            get { return pri_double_Limit_Max_Ohm; }
        }

        private double pri_double_Limit_Min_Volt = 0.0;
        /// <summary>
        /// Lower limit of the FlukeVolt value
        /// </summary>
        public double pub_double_Limit_Min_Volt
        {
            set { pri_double_Limit_Min_Volt = value; }
            get { return pri_double_Limit_Min_Volt; }
        }

        private double pri_double_Limit_Max_Volt = 0.0;
        /// <summary>
        /// Upper limit of the FlukeVolt value
        /// </summary>
        public double pub_double_Limit_Max_Volt
        {
            set { pri_double_Limit_Max_Volt = value; }
            get { return pri_double_Limit_Max_Volt; }
        }

        private double pri_double_Value_Ohm = 0.0;
        /// <summary>
        /// The result of the RM Digi measurement
        /// </summary>
        public double pub_double_Value_Ohm
        {
            set { pri_double_Value_Ohm = value; }
            get { return pri_double_Value_Ohm; }
        }

        private double pri_double_Value_Volt = 0.0;
        /// <summary>
        /// The result of the FlukeVolt measurement
        /// </summary>
        public double pub_double_Value_Volt
        {
            set { pri_double_Value_Volt = value; }
            get { return pri_double_Value_Volt; }
        }

        /// <summary>
        /// A single unit string is shared by both readings, although they are in ohms and volts.
        /// </summary>
        private string pri_str_Unit = "";
        public string pub_str_Unit
        {
            set { pri_str_Unit = value; }
            get { return pri_str_Unit; }
        }


        private string pri_str_Result = "";
        /// <summary>
        /// The Result string of the RM Digi measurement
        /// </summary>
        public string pub_str_Result
        {
            set { pri_str_Result = value; }
            get { return pri_str_Result; }
        }

        private string pri_str_Result1 = "";
        /// <summary>
        /// The Result string of the FlukeVolt measurement
        /// </summary>
        public string pub_str_Result1
        {
            set { pri_str_Result1 = value; }
            get { return pri_str_Result1; }
        }

        /// <summary>
        /// Both pass flags start false, so a reading that was never evaluated counts as failed.
        /// </summary>
        private bool pri_bool_Result = false;
        /// <summary>
        /// The Result of the RM Digi measurement
        /// </summary>
        public bool pub_bool_Result
        {
            set { pri_bool_Result = value; }
            get { return pri_bool_Result; }
        }

        private bool pri_bool_Result1 = false;
        /// <summary>
        /// The Result of the FlukeVolt measurement
        /// </summary>
        public bool pub_bool_Result1
        {
            set { pri_bool_Result1 = value; }
            get { return pri_bool_Result1; }
        }
    }
}
