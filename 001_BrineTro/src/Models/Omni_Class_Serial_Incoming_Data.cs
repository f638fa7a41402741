/*
 * Holds one incoming batch serial entry: its ID, the ItemID and ItemDataID stored with it, the
 * incoming serial as text, and the creating and changing user IDs with their timestamps. Each
 * property is a plain get/set over its private field, with no checks.
 */
using System;

namespace BrineTro.Models
{
    public class Omni_Class_Serial_Incoming_Data
    {
        /// <summary>
        /// Defaults to 0 until set; no uniqueness or range is enforced here.
        /// </summary>
        private int pri_int_Batch_Serial_Number_ID;
        public int pub_int_Batch_Serial_Number_ID { 
            get { return pri_int_Batch_Serial_Number_ID; } 
            set { pri_int_Batch_Serial_Number_ID = value; } 
        }

        private int pri_int_CreatedUserID;
        public int pub_int_CreatedUserID { 
            get { return pri_int_CreatedUserID; } 
            set { pri_int_CreatedUserID = value; } 
        }

        /// <summary>
        /// Both timestamps start at DateTime.MinValue until assigned.
        /// </summary>
        private DateTime pri_dt_CreatedDateTime;
        public DateTime pub_dt_CreatedDateTime { 
            get { return pri_dt_CreatedDateTime; } 
            set { pri_dt_CreatedDateTime = value; } 
        }

        private int pri_int_ChangedUserID;
        public int pub_int_ChangedUserID { 
            get { return pri_int_ChangedUserID; } 
            set { pri_int_ChangedUserID = value; } 
        }

        private DateTime pri_dt_ChangedDateTime;
        public DateTime pub_dt_ChangedDateTime { 
            get { return pri_dt_ChangedDateTime; } 
            set { pri_dt_ChangedDateTime = value; } 
        }

        private int pri_int_ItemID;
        public int pub_int_ItemID { 
            get { return pri_int_ItemID; } 
            set { pri_int_ItemID = value; } 
        }

        /// <summary>
        /// Starts as an empty string, so reads return "" rather than null until null is assigned;
        /// the text is stored without any format check.
        /// </summary>
        private string pri_str_Batch_Serial_Incoming_Number = "";
        public string pub_str_Batch_Serial_Incoming_Number { 
            get { return pri_str_Batch_Serial_Incoming_Number; } 
            set { pri_str_Batch_Serial_Incoming_Number = value; } 
        }

        private int pri_int_ItemDataID;
        public int pub_int_ItemDataID { 
            get { return pri_int_ItemDataID; } 
            set { pri_int_ItemDataID = value; } 
        }
    }
}
