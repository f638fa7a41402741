namespace BrineTro.Models
{
    /// <summary>
    /// Additional data item entered at the end test. The value is kept as a string and read
    /// according to the type.
    /// </summary>
    public class Omni_Model_Machine_Endtest_Item
    {
        private int pri_int_ItemID = 0;
        /// <summary>
        /// ID of Item
        /// </summary>
        public int pub_int_ItemID
        {
            set { pri_int_ItemID = value; }
            get { return pri_int_ItemID; }
        }

        /// <summary>
        /// Zero based, so 0 is a real first choice as well as the default.
        /// </summary>
        private int pri_int_AdditionalDataChoice = 0;
        /// <summary>
        /// Selected Choice Zero Based Count
        /// </summary>
        public int pub_int_AdditionalDataChoice
        {
            set { pri_int_AdditionalDataChoice = value; }
            get { return pri_int_AdditionalDataChoice; }
        }

        /// <summary>
        /// DNS name of the machine this entry belongs to.
        /// </summary>
        private string pri_str_MachineDNSName = "";
        public string pub_str_MachineDNSName
        {
            set { pri_str_MachineDNSName = value; }
            get { return pri_str_MachineDNSName; }
        }

        /// <summary>
        /// The type is stored as a string although the documented codes are numbers; compare
        /// against the form that is actually written.
        /// </summary>
        private string pri_str_AdditionalDataType = "";
        /// <summary>
        /// Type of Additional Data
        /// String (0),Integer (1),Comma(2),GDIN (3),CountryCode (4)
        /// </summary>
        public string pub_str_AdditionalDataType
        {
            set { pri_str_AdditionalDataType = value; }
            get { return pri_str_AdditionalDataType; }
        }

        private string pri_str_AdditionalDataDescription = "";
        /// <summary>
        /// Description of Additional Data
        /// </summary>
        public string pub_str_AdditionalDataDescription
        {
            set { pri_str_AdditionalDataDescription = value; }
            get { return pri_str_AdditionalDataDescription; }
        }

        private string pri_str_AdditionalDataValue = "";
        /// <summary>
        /// Value of Additional Data
        /// Dependents on the type of data
        /// </summary>
        public string pub_str_AdditionalDataValue
        {
            set { pri_str_AdditionalDataValue = value; }
            get { return pri_str_AdditionalDataValue; }
        }
    }
}
