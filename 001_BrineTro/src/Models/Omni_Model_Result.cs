namespace BrineTro.Models
{
    /// <summary>
    /// Outcome of an operation. The flag is true on failure, not success, so a default instance
    /// reports success.
    /// </summary>
    public class Omni_Model_Result
    {
        private bool pri_bool_Result_Fail;
        private string pri_string_Result_Fail_Message = "";
        /// <summary>
        /// Defaults to 0 and has no named codes here.
        /// </summary>
        private int pri_int_Result_Fail_Code;

        /// <summary>
        /// Result of the operation
        /// </summary>
        public bool pub_bool_Result_Fail
        {
            set { pri_bool_Result_Fail = value; }
            get { return pri_bool_Result_Fail; }
        }

        /// <summary>
        /// Result fail message
        /// </summary>
        public string pub_string_Result_Fail_Message
        {
            set { pri_string_Result_Fail_Message = value; }
            get { return pri_string_Result_Fail_Message; }
        }

        /// <summary>
        /// Result fail code (EXAMPLE UPDATE DATA)
        /// lose connection, database changed, unknown
        /// </summary>
        public int pub_int_Result_Fail_Code
        {
            set { pri_int_Result_Fail_Code = value; }
            get { return pri_int_Result_Fail_Code; }
        }
    }
}
