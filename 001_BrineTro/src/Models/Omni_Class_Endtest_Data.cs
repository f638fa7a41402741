/*
 * Holds one record's ID, the creating and changing user IDs with their timestamps, an outgoing
 * batch serial as both a number and text, an order item ID and a machine name. Each value sits in
 * a private field behind a get/set property with no checks, and nothing links the properties, so
 * callers keep related values consistent themselves.
 */
using System;

namespace BrineTro.Models
{
    public class Omni_Class_Endtest_Data
    {
        private int pri_int_ItemDataID;
        public int pub_int_ItemDataID { 
            get { return pri_int_ItemDataID; } 
            set { pri_int_ItemDataID = value; } 
        }

        private int pri_int_CreatedUserID;
        public int pub_int_CreatedUserID { 
            get { return pri_int_CreatedUserID; } 
            set { pri_int_CreatedUserID = value; } 
        }

        /// <summary>
        /// Both DateTime fields start as default(DateTime), which is DateTime.MinValue, until a
        /// caller assigns them.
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

        /// <summary>
        /// The long serial and its string form below are separate fields, so setting one leaves the
        /// other unchanged and both must be set to keep them equal.
        /// </summary>
        private long pri_long_Batch_Serial_Number_Outgoing;
        public long pub_long_Batch_Serial_Number_Outgoing { 
            get { return pri_long_Batch_Serial_Number_Outgoing; } 
            set { pri_long_Batch_Serial_Number_Outgoing = value; } 
        }
        
        private string pri_str_Batch_Serial_Number_Outgoing_String = "";
        public string pub_str_Batch_Serial_Number_Outgoing_String { 
            get { return pri_str_Batch_Serial_Number_Outgoing_String; } 
            set { pri_str_Batch_Serial_Number_Outgoing_String = value; } 
        }

        private int pri_int_Order_Item_ID;
        public int pub_int_Order_Item_ID { 
            get { return pri_int_Order_Item_ID; } 
            set { pri_int_Order_Item_ID = value; } 
        }


        /// <summary>
        /// Starts as an empty string, so reads return "" rather than null unless null is assigned.
        /// </summary>
        private string pri_str_Machine = "";
        public string pub_str_Machine { 
            get { return pri_str_Machine; } 
            set { pri_str_Machine = value; } 
        }
    }
}
