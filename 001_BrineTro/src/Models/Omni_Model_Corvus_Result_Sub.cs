namespace BrineTro.Models
{
    /// <summary>
    /// Same layout as the Qualavel sub result, minus position and wait variable. Plain fields are
    /// the RM Digi reading and fields ending in 1 the FlukeVolt reading.
    /// </summary>
    public class Omni_Model_Corvus_Result_Sub
    {
        private string pri_str_Type = "";
        public string pub_str_Type
        {
            set { pri_str_Type = value; }
            get { return pri_str_Type; }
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
        /// Limits default to 0.0 and are not checked against each other, so min may exceed max.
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
        /// One unit string covers both the ohm and the volt reading.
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
        /// Pass flags default to false, so a reading that was never evaluated reads as failed.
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
