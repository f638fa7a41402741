/*
 * Collects the results for one pack: its serial number, an error description and an array of
 * sub-results.
 */
namespace BrineTro.Models
{
    public class Omni_Model_Preparation_Result
    {
        private string pri_str_SerialNumberPack = "";
        private string pri_str_ErrorDescription = "";
        /// <summary>
        /// Starts as a zero-length array, so a foreach over the results runs zero times instead of
        /// throwing until a caller assigns null.
        /// </summary>
        private Omni_Model_Preparation_Sub_Result[] pri_dic_Results = new Omni_Model_Preparation_Sub_Result[0];

        public string pub_str_SerialNumberPack { get => pri_str_SerialNumberPack; set => pri_str_SerialNumberPack = value; }
        public Omni_Model_Preparation_Sub_Result[] pub_dic_Results { get => pri_dic_Results; set => pri_dic_Results = value; }
        public string pub_str_ErrorDescription { get => pri_str_ErrorDescription; set => pri_str_ErrorDescription = value; }
    }
}
