/*
 * Describes one item: its ID, its own and customer item numbers, a description, and who created
 * and last changed it and when. The properties only store values; nothing keeps changed times
 * after created times or ties user IDs to users.
 */
using System;

namespace BrineTro.Models
{
    public class Omni_Model_Item
    {
        private int pri_int_Item_ID = new int();
        private int pri_int_CreatedUserID = new int();
        /// <summary>
        /// new DateTime() is DateTime.MinValue, which is how an unset created or changed time
        /// reads.
        /// </summary>
        private DateTime pri_dt_CreatedDateTime = new DateTime();
        private int pri_int_ChangedUserID = new int();
        private DateTime pri_dt_ChangedDateTime = new DateTime();
        /// <summary>
        /// The text fields start empty rather than null, so callers can concatenate or compare them
        /// without a null check.
        /// </summary>
        private string pri_str_Item_Number = "";
        private string pri_str_Item_Number_Customer = "";
        private string pri_str_Item_Description = "";

        public int pub_int_Item_ID { get => pri_int_Item_ID; set => pri_int_Item_ID = value; }
        public int pub_int_CreatedUserID { get => pri_int_CreatedUserID; set => pri_int_CreatedUserID = value; }
        public DateTime pub_dt_CreatedDateTime { get => pri_dt_CreatedDateTime; set => pri_dt_CreatedDateTime = value; }
        public int pub_int_ChangedUserID { get => pri_int_ChangedUserID; set => pri_int_ChangedUserID = value; }
        public DateTime pub_dt_ChangedDateTime { get => pri_dt_ChangedDateTime; set => pri_dt_ChangedDateTime = value; }
        public string pub_str_Item_Number { get => pri_str_Item_Number; set => pri_str_Item_Number = value; }
        public string pub_str_Item_Number_Customer { get => pri_str_Item_Number_Customer; set => pri_str_Item_Number_Customer = value; }
        public string pub_str_Item_Description { get => pri_str_Item_Description; set => pri_str_Item_Description = value; }
    }
}
