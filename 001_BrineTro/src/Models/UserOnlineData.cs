namespace BrineTro.Models
{
    /// <summary>
    /// Entry for a user currently logged in on a device.
    /// </summary>
    public class UserOnlineData
    {
        /// <summary>
        /// ID of this online entry, distinct from pub_int_UserID.
        /// </summary>
        private int pri_int_ID = 0;
        /// <summary>
        /// ID of Online User
        /// </summary>
        public int pub_int_ID
        {
            set { pri_int_ID = value; }
            get { return pri_int_ID; }
        }

        private int pri_int_UserID = 0;
        /// <summary>
        /// ID of User
        /// </summary>
        public int pub_int_UserID
        {
            set { pri_int_UserID = value; }
            get { return pri_int_UserID; }
        }

        private string pri_str_UserName = "";
        /// <summary>
        /// Username of User
        /// </summary>
        public string pub_str_UserName
        {
            set { pri_str_UserName = value; }
            get { return pri_str_UserName; }
        }

        private string pri_str_DisplayUserName = "";
        /// <summary>
        /// Display Username of User
        /// </summary>
        public string pub_str_DisplayUserName
        {
            set { pri_str_DisplayUserName = value; }
            get { return pri_str_DisplayUserName; }
        }

        private string pri_str_DeviceName = "";
        /// <summary>
        /// Devicename of User
        /// </summary>
        public string pub_str_DeviceName
        {
            set { pri_str_DeviceName = value; }
            get { return pri_str_DeviceName; }
        }

        private string pri_str_DisplayDeviceName = "";
        /// <summary>
        /// Display devicename of User
        /// </summary>
        public string pub_str_DisplayDeviceName
        {
            set { pri_str_DisplayDeviceName = value; }
            get { return pri_str_DisplayDeviceName; }
        }

        private byte[] pri_bytes_UserImage;
        /// <summary>
        /// Image of User
        /// </summary>
        public byte[] pub_bytes_UserImage
        {
            set { pri_bytes_UserImage = value; }
            get { return pri_bytes_UserImage; }
        }

        private string pri_str_Position = "";
        /// <summary>
        /// Current logged in Position of User
        /// </summary>
        public string pub_str_Position
        {
            set { pri_str_Position = value; }
            get { return pri_str_Position; }
        }

        private bool pri_bool_MessageButton_Visible = false;
        /// <summary>
        /// New Message for User from admin
        /// </summary>
        public bool pub_bool_MessageButton_Visible
        {
            set { pri_bool_MessageButton_Visible = value; }
            get { return pri_bool_MessageButton_Visible; }
        }

        /// <summary>
        /// Starts false; entries still inactive are the ones to find and remove.
        /// </summary>
        private bool pri_bool_Active = false;
        /// <summary>
        /// Active Flag Information to find und remove inactive user
        /// </summary>
        public bool pub_bool_Active
        {
            set { pri_bool_Active = value; }
            get { return pri_bool_Active; }
        }
    }
}
