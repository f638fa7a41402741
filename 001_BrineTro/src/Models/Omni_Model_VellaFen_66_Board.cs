 
/*
 * Describes one board record with an ID and a description, plus settings grouped as Master,
 * AccuLink UART, AccuLink virtual COM ports, AccuLink SSID file, path and WLAN netmask, and
 * Display. Each value is a plain get/set property. Nothing in the class checks one setting against
 * another or limits the range of any value, so keeping them consistent is up to whoever fills the
 * object.
 */
namespace BrineTro.Models
{ 
    public class Omni_Model_VellaFen_66_Board
    {
        private int pri_int_Board_ID;
        /// <summary>
        /// Unlike the other models, the string fields here have no initialiser, so they read back
        /// null until assigned; callers that concatenate or compare them must allow for null.
        /// </summary>
        private string pri_str_Description;

        private string pri_str_Master_MAC;
        private string pri_str_Master_IP;
        private string pri_str_Master_Version;
        /// <summary>
        /// Active flags default to false, so a freshly built board reports each part as inactive
        /// until set.
        /// </summary>
        private bool pri_bool_Master_Active; 

        private string pri_str_AccuLink_UART_MAC;
        private string pri_str_AccuLink_UART_IP;
        private string pri_str_AccuLink_UART_Version;
        /// <summary>
        /// The port and ID integers are set to 0 explicitly, the same value an int field would get
        /// anyway, so 0 is what an unconfigured board reports.
        /// </summary>
        private int pri_int_AccuLink_UART_COM_Port = 0;
        private bool pri_bool_AccuLink_UART_Active;

        /// <summary>
        /// Two separate virtual port numbers are kept, one named for AccuLink and one for OIP; each
        /// defaults to 0 and the two are never compared here.
        /// </summary>
        private int pri_int_AccuLink_Virtual_COM_Port_AccuLink = 0;
        private int pri_int_AccuLink_Virtual_COM_Port_OIP = 0;

        private string pri_str_AccuLink_SSID_File;
        private string pri_str_AccuLink_Path;
        private string pri_str_AccuLink_WLAN_NetMask;

        /// <summary>
        /// The display ID defaults to 0 like the port fields.
        /// </summary>
        private int pri_int_Display_I2C_ID = 0;
        private string pri_str_Display_Version;
        private bool pri_bool_Display_Active;

        public int pub_int_Board_ID
        {
            get { return pri_int_Board_ID; }
            set { pri_int_Board_ID = value; }
        }

        public string pub_str_Description
        {
            get { return pri_str_Description; }
            set { pri_str_Description = value; }
        }


        public string pub_str_Master_MAC
        {
            get { return pri_str_Master_MAC; }
            set { pri_str_Master_MAC = value; }
        }

        public string pub_str_Master_IP
        {
            get { return pri_str_Master_IP; }
            set { pri_str_Master_IP = value; }
        }

        public string pub_str_Master_Version
        {
            get { return pri_str_Master_Version; }
            set { pri_str_Master_Version = value; }
        }

        public bool pub_bool_Master_Active
        {
            get { return pri_bool_Master_Active; }
            set { pri_bool_Master_Active = value; }
        }

        public string pub_str_AccuLink_UART_MAC
        {
            get { return pri_str_AccuLink_UART_MAC; }
            set { pri_str_AccuLink_UART_MAC = value; }
        }

        public string pub_str_AccuLink_UART_IP
        {
            get { return pri_str_AccuLink_UART_IP; }
            set { pri_str_AccuLink_UART_IP = value; }
        }

        public string pub_str_AccuLink_UART_Version
        {
            get { return pri_str_AccuLink_UART_Version; }
            set { pri_str_AccuLink_UART_Version = value; }
        }

        /// <summary>
        /// The setter accepts any int, including 0 and negative values; no range is enforced.
        /// </summary>
        public int pub_int_AccuLink_UART_COM_Port
        {
            get { return pri_int_AccuLink_UART_COM_Port; }
            set { pri_int_AccuLink_UART_COM_Port = value; }
        }

        public bool pub_bool_AccuLink_UART_Active
        {
            get { return pri_bool_AccuLink_UART_Active; }
            set { pri_bool_AccuLink_UART_Active = value; }
        }


        public int pub_int_AccuLink_Virtual_COM_Port_AccuLink
        {
            get { return pri_int_AccuLink_Virtual_COM_Port_AccuLink; }
            set { pri_int_AccuLink_Virtual_COM_Port_AccuLink = value; }
        }

        public int pub_int_AccuLink_Virtual_COM_Port_OIP
        {
            get { return pri_int_AccuLink_Virtual_COM_Port_OIP; }
            set { pri_int_AccuLink_Virtual_COM_Port_OIP = value; }
        }

        public string pub_str_AccuLink_SSID_File
        {
            get { return pri_str_AccuLink_SSID_File; }
            set { pri_str_AccuLink_SSID_File = value; }
        }

        public string pub_str_AccuLink_Path
        {
            get { return pri_str_AccuLink_Path; }
            set { pri_str_AccuLink_Path = value; }
        }

        public string pub_str_AccuLink_WLAN_NetMask
        {
            get { return pri_str_AccuLink_WLAN_NetMask; }
            set { pri_str_AccuLink_WLAN_NetMask = value; }
        }
        public int pub_int_Display_I2C_ID
        {
            get { return pri_int_Display_I2C_ID; }
            set { pri_int_Display_I2C_ID = value; }
        }

        public string pub_str_Display_Version
        {
            get { return pri_str_Display_Version; }
            set { pri_str_Display_Version = value; }
        }

        public bool pub_bool_Display_Active
        {
            get { return pri_bool_Display_Active; }
            set { pri_bool_Display_Active = value; }
        }
    }
}
