/*
 * Carries one message as unchecked get/set properties: numeric sender and recipient IDs, their
 * display names, machine names and machine display names for both ends, the content, a read flag
 * and a timestamp.
 */
using System; 

namespace BrineTro.Models
{ 
    public class MessageData
    {
        /// <summary>
        /// The IDs stay 0 unless assigned; nothing here checks them against anything.
        /// </summary>
        private int pri_int_MessageID; 
        private int pri_int_UserID_From; 
        private int pri_int_UserID_To; 
        /// <summary>
        /// Every string field starts as "", so an unfilled message reads back empty strings, not
        /// null.
        /// </summary>
        private string pri_str_UserDisplayName_From = ""; 
        private string pri_str_UserDisplayName_To = ""; 
        /// <summary>
        /// Defaults to false, so a newly built message counts as unread until this is set.
        /// </summary>
        private bool pri_bool_Readed; 
        /// <summary>
        /// Initialised from DateTime.Now, the local clock, at construction, so a message given no
        /// explicit time carries the moment the object was created rather than DateTime.MinValue.
        /// </summary>
        private DateTime pri_dt_MessageDateTime = DateTime.Now; 
        private string pri_str_MessageContent = ""; 
        /// <summary>
        /// Machine names are kept apart from the user fields, so each end of a message can be
        /// recorded by machine as well as by user.
        /// </summary>
        private string pri_str_Machine_From = ""; 
        private string pri_str_Machine_To = "";
        private string pri_str_MachineDisplayName_From = "";
        private string pri_str_MachineDisplayName_To = "";

        public int pub_int_MessageID
        {
            get { return pri_int_MessageID; }
            set { pri_int_MessageID = value; }
        }

        public int pub_int_UserID_From
        {
            get { return pri_int_UserID_From; }
            set { pri_int_UserID_From = value; }
        }

        public int pub_int_UserID_To
        {
            get { return pri_int_UserID_To; }
            set { pri_int_UserID_To = value; }
        }

        public string pub_str_UserDisplayName_From
        {
            get { return pri_str_UserDisplayName_From; }
            set { pri_str_UserDisplayName_From = value; }
        }

        public string pub_str_UserDisplayName_To
        {
            get { return pri_str_UserDisplayName_To; }
            set { pri_str_UserDisplayName_To = value; }
        }

        public bool pub_bool_Readed
        {
            get { return pri_bool_Readed; }
            set { pri_bool_Readed = value; }
        }

        public DateTime pub_dt_MessageDateTime
        {
            get { return pri_dt_MessageDateTime; }
            set { pri_dt_MessageDateTime = value; }
        }

        public string pub_str_MessageContent
        {
            get { return pri_str_MessageContent; }
            set { pri_str_MessageContent = value; }
        }

        public string pub_str_Machine_From
        {
            get { return pri_str_Machine_From; }
            set { pri_str_Machine_From = value; }
        }

        public string pub_str_Machine_To
        {
            get { return pri_str_Machine_To; }
            set { pri_str_Machine_To = value; }
        }

        public string pub_str_MachineDisplayName_From
        {
            get { return pri_str_MachineDisplayName_From; }
            set { pri_str_MachineDisplayName_From = value; }
        }

        public string pub_str_MachineDisplayName_To
        {
            get { return pri_str_MachineDisplayName_To; }
            set { pri_str_MachineDisplayName_To = value; }
        }

    }
}
