namespace BrineTro.Models
{
    /// <summary>
    /// User account with its right and display settings.
    /// </summary>
    public class UserData
    {
        private int pri_int_ID = 0;
        /// <summary>
        /// ID Of the User
        /// </summary>
        public int pub_int_ID
        {
            set { pri_int_ID = value; }
            get { return pri_int_ID; }
        }

        /// <summary>
        /// Name strings have no initializer and start as null, unlike UserOnlineData where they
        /// start empty.
        /// </summary>
        private string pri_str_Name;
        /// <summary>
        /// Username
        /// </summary>
        public string pub_str_Name
        {
            set { pri_str_Name = value; }
            get { return pri_str_Name; }
        }

        private string pri_str_Forename;
        /// <summary>
        /// Forename of user
        /// </summary>
        public string pub_str_Forename
        {
            set { pri_str_Forename = value; }
            get { return pri_str_Forename; }
        }

        private string pri_str_Surname;
        /// <summary>
        /// Surname of User
        /// </summary>
        public string pub_str_Surname
        {
            set { pri_str_Surname = value; }
            get { return pri_str_Surname; }
        }

        /// <summary>
        /// Refers to a UserRightParameter by ID, while pub_str_RightName carries its name
        /// alongside.
        /// </summary>
        private int pri_int_UserRightsID = 0;
        /// <summary>
        /// ID of UserRight
        /// </summary>
        public int pub_int_UserRightsID
        {
            set { pri_int_UserRightsID = value; }
            get { return pri_int_UserRightsID; }
        }

        /// <summary>
        /// Null until an image is set.
        /// </summary>
        private byte[] pri_bytes_UserImage;
        /// <summary>
        /// Image of User
        /// </summary>
        public byte[] pub_bytes_UserImage
        {
            set { pri_bytes_UserImage = value; }
            get { return pri_bytes_UserImage; }
        }

        private string pri_str_RightName;
        /// <summary>
        /// Name of UserRight
        /// </summary>
        public string pub_str_RightName
        {
            set { pri_str_RightName = value; }
            get { return pri_str_RightName; }
        }

        private bool pri_bool_DisplayTopMost;
        /// <summary>
        /// Settings of the user to display the windows topmost
        /// </summary>
        public bool pub_bool_DisplayTopMost
        {
            set { pri_bool_DisplayTopMost = value; }
            get { return pri_bool_DisplayTopMost; }
        }

        private bool pri_bool_DisplayStartFullScreen;
        /// <summary>
        /// Settings of the user to display on start in full screen
        /// </summary>
        public bool pub_bool_DisplayStartFullScreen
        {
            set { pri_bool_DisplayStartFullScreen = value; }
            get { return pri_bool_DisplayStartFullScreen; }
        }
    }
}
