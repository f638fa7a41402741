/*
 * Carries the data for one label: a message, printer address and type, heat and speed settings,
 * and the text fields to be printed, such as content, DataMatrix, reference, title, date-time and
 * item number. Every string starts empty and the item ID starts at 0. Values are stored as given,
 * with no parsing or range checks.
 */
namespace BrineTro.Models
{
    public class Omni_Model_Label
    {
        /// <summary>
        /// The only numeric field; it has no initializer but still reads 0 by default.
        /// </summary>
        private int pri_int_ItemID;
        private string pri_str_Message = "";
        private string pri_str_IPAddress = "";
        private string pri_str_LabelPrinterType = "";
        /// <summary>
        /// Heat and speed are kept as text, so their format and range are left to whoever sets and
        /// reads them.
        /// </summary>
        private string pri_str_HeatSetting = "";
        private string pri_str_PrintSpeed = "";
        private string pri_str_Content = "";
        private string pri_str_DataMatrix = "";
        private string pri_str_Referenz = "";
        private string pri_str_Titel = "";
        /// <summary>
        /// The date-time is stored as text, so its formatting is fixed by the caller, not here.
        /// </summary>
        private string pri_str_DateTime = "";
        private string pri_str_Omni_Item_Number = "";

        public string pub_str_Message { get => pri_str_Message; set => pri_str_Message = value; }
        public string pub_str_IPAddress { get => pri_str_IPAddress; set => pri_str_IPAddress = value; }
        public string pub_str_Content { get => pri_str_Content; set => pri_str_Content = value; }
        public string pub_str_DataMatrix { get => pri_str_DataMatrix; set => pri_str_DataMatrix = value; }
        public int pub_int_ItemID { get => pri_int_ItemID; set => pri_int_ItemID = value; }
        public string pub_str_Referenz { get => pri_str_Referenz; set => pri_str_Referenz = value; }
        public string pub_str_Titel { get => pri_str_Titel; set => pri_str_Titel = value; }
        public string pub_str_DateTime { get => pri_str_DateTime; set => pri_str_DateTime = value; }
        public string pub_str_Omni_Item_Number { get => pri_str_Omni_Item_Number; set => pri_str_Omni_Item_Number = value; }
        public string pub_str_PrintSpeed { get => pri_str_PrintSpeed; set => pri_str_PrintSpeed = value; }
        public string pub_str_HeatSetting { get => pri_str_HeatSetting; set => pri_str_HeatSetting = value; }
        public string pub_str_LabelPrinterType { get => pri_str_LabelPrinterType; set => pri_str_LabelPrinterType = value; }
    }
}
