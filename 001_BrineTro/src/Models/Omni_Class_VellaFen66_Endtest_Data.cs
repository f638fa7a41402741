/*
 * Holds one record: pack, user and order item IDs, a timestamp, a machine name, the
 * SPSN/CPSN/SUSN/CUSN strings, LAN and WLAN MAC IDs and CANID, four batch strings, station, print
 * flag, result server and ID, a test-passed flag and a cup ID. Many property names match
 * Omni_Class_Endtest_Data_Grid, but there are no customer, order number, item description or
 * string cup ID fields here. Each property is a plain get/set wrapper with no validation.
 */
using System;

namespace BrineTro.Models
{
    public class Omni_Class_VellaFen66_Endtest_Data
    {
        private int pri_int_PackID;
        public int pub_int_PackID { 
            get { return pri_int_PackID; } 
            set { pri_int_PackID = value; } 
        }

        /// <summary>
        /// A single user ID, unlike the separate created and changed user IDs in
        /// Omni_Class_Endtest_Data.
        /// </summary>
        private int pri_int_UserID;
        public int pub_int_UserID { 
            get { return pri_int_UserID; } 
            set { pri_int_UserID = value; } 
        }

        /// <summary>
        /// A single timestamp that starts at DateTime.MinValue until assigned.
        /// </summary>
        private DateTime pri_dt_DateTime;
        public DateTime pub_dt_DateTime { 
            get { return pri_dt_DateTime; } 
            set { pri_dt_DateTime = value; } 
        }

        private string pri_str_Machine = "";
        public string pub_str_Machine { 
            get { return pri_str_Machine; } 
            set { pri_str_Machine = value; } 
        }

        /// <summary>
        /// This and the following identifier strings start empty rather than null and are stored
        /// without format checks.
        /// </summary>
        private string pri_str_SPSN = "";
        public string pub_str_SPSN { 
            get { return pri_str_SPSN; } 
            set { pri_str_SPSN = value; } 
        }

        private string pri_str_CPSN = "";
        public string pub_str_CPSN { 
            get { return pri_str_CPSN; } 
            set { pri_str_CPSN = value; } 
        }

        private string pri_str_SUSN = "";
        public string pub_str_SUSN { 
            get { return pri_str_SUSN; } 
            set { pri_str_SUSN = value; } 
        }

        private string pri_str_CUSN = "";
        public string pub_str_CUSN { 
            get { return pri_str_CUSN; } 
            set { pri_str_CUSN = value; } 
        }

        private string pri_str_LAN_MAC_ID = "";
        public string pub_str_LAN_MAC_ID { 
            get { return pri_str_LAN_MAC_ID; } 
            set { pri_str_LAN_MAC_ID = value; } 
        }

        private string pri_str_WLAN_MAC_ID = "";
        public string pub_str_WLAN_MAC_ID { 
            get { return pri_str_WLAN_MAC_ID; } 
            set { pri_str_WLAN_MAC_ID = value; } 
        }

        private string pri_str_CANID = "";
        public string pub_str_CANID { 
            get { return pri_str_CANID; } 
            set { pri_str_CANID = value; } 
        }

        /// <summary>
        /// The four batch strings are independent free-text fields.
        /// </summary>
        private string pri_str_Batch_Cell = "";
        public string pub_str_Batch_Cell { 
            get { return pri_str_Batch_Cell; } 
            set { pri_str_Batch_Cell = value; } 
        }

        private string pri_str_Batch_Bottom = "";
        public string pub_str_Batch_Bottom { 
            get { return pri_str_Batch_Bottom; } 
            set { pri_str_Batch_Bottom = value; } 
        }

        private string pri_str_Batch_Holder = "";
        public string pub_str_Batch_Holder { 
            get { return pri_str_Batch_Holder; } 
            set { pri_str_Batch_Holder = value; } 
        }

        private string pri_str_Batch_Cover = "";
        public string pub_str_Batch_Cover { 
            get { return pri_str_Batch_Cover; } 
            set { pri_str_Batch_Cover = value; } 
        }

        /// <summary>
        /// Named Order_Item_ID as in Omni_Class_Endtest_Data, while Omni_Class_Endtest_Data_Grid
        /// uses pub_int_OrderItemID, so copying by property name will not pair them.
        /// </summary>
        private int pri_int_Order_Item_ID;
        public int pub_int_Order_Item_ID { 
            get { return pri_int_Order_Item_ID; } 
            set { pri_int_Order_Item_ID = value; } 
        }

        /// <summary>
        /// Station is an int here, whereas Omni_Class_Endtest_Data_Grid keeps pub_str_Station as
        /// text.
        /// </summary>
        private int pri_int_Station;
        public int pub_int_Station { 
            get { return pri_int_Station; } 
            set { pri_int_Station = value; } 
        }

        /// <summary>
        /// Starts false and changes only through its setter.
        /// </summary>
        private bool pri_bool_isPrinted;
        public bool pub_bool_isPrinted { 
            get { return pri_bool_isPrinted; } 
            set { pri_bool_isPrinted = value; } 
        }

        private int pri_int_Result_Server;
        public int pub_int_Result_Server { 
            get { return pri_int_Result_Server; } 
            set { pri_int_Result_Server = value; } 
        }

        private int pri_int_Result_ID;
        public int pub_int_Result_ID { 
            get { return pri_int_Result_ID; } 
            set { pri_int_Result_ID = value; } 
        }

        /// <summary>
        /// Stored independently of Result_Server and Result_ID; false until assigned.
        /// </summary>
        private bool pri_bool_BCU_Test_Passed;
        public bool pub_bool_BCU_Test_Passed { 
            get { return pri_bool_BCU_Test_Passed; } 
            set { pri_bool_BCU_Test_Passed = value; } 
        }

        /// <summary>
        /// Int only; there is no string form of the cup ID in this class.
        /// </summary>
        private int pri_int_CupID;
        public int pub_int_CupID { 
            get { return pri_int_CupID; } 
            set { pri_int_CupID = value; } 
        }
    }
}
