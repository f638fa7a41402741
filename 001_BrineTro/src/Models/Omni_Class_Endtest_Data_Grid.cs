/*
 * Holds one record's pack, batch serial, customer, order and item fields, the SPSN/CPSN/SUSN/CUSN,
 * MAC and CANID strings, four batch strings, station, result and cup values, each a private field
 * behind a get/set property. An instance is filled either through the parameterless constructor
 * plus setters, or all at once through the 34-argument constructor. Clone builds a copy by passing
 * the current field values back through that constructor. Nothing validates the fields or keeps
 * related ones in step.
 */
using System;

namespace BrineTro.Models
{
    public class Omni_Class_Endtest_Data_Grid
    {
        /// <summary>
        /// Leaves the fields at their initializers: strings empty, numbers zero, bools false and
        /// the DateTime at DateTime.MinValue, so string properties can be read without null checks
        /// until a caller assigns null.
        /// </summary>
        public Omni_Class_Endtest_Data_Grid()
        {
            
        }

        /// <summary>
        /// Copies each argument into its field without checks, so a null string argument replaces
        /// the empty-string default. Eight parameters are int (ID, PackID, Batch_Serial_Number_ID,
        /// OrderItemID, ItemID, Result_Server, Result_ID, CupID) and most others are string, so
        /// swapped arguments compile silently; callers and Clone must keep this exact order, where
        /// PackID is second and the long outgoing serial third.
        /// </summary>
        public Omni_Class_Endtest_Data_Grid(
            int ID,
            int PackID,
            long Batch_Serial_Number_Outgoing,
            int Batch_Serial_Number_ID,
            string CreatedUser,
            DateTime CreatedDateTime,
            string Batch_Serial_Number_Outgoing_String,
            string Batch_Serial_Number_Incoming,
            string Machine,
            string CustomerNumber,
            string CustomerName,
            string ProjectNumber,
            string OrderNumber,
            string ItemNumber,
            string ItemDescription,
            int OrderItemID,
            int ItemID,
            string SPSN,
            string CPSN,
            string SUSN,
            string CUSN,
            string LAN_MAC_ID,
            string WLAN_MAC_ID,
            string CANID,
            string Batch_Cell,
            string Batch_Bottom,
            string Batch_Holder,
            string Batch_Cover,
            string Station,
            int Result_Server,
            int Result_ID,
            bool BCU_Test_Passed,
            int CupID,
            string str_CupID)
        {
            // The assignments are grouped differently from the parameter list, for example PackID
            // is the second argument but is stored after ItemID; the order of these lines has no
            // effect because each writes its own field.
            this.pri_int_ID = ID;
            this.pri_int_Batch_Serial_Number_ID = Batch_Serial_Number_ID;
            this.pri_str_CreatedUser = CreatedUser;
            this.pri_dt_CreatedDateTime = CreatedDateTime;
            this.pri_long_Batch_Serial_Number_Outgoing = Batch_Serial_Number_Outgoing;
            this.pri_str_Batch_Serial_Number_Outgoing_String = Batch_Serial_Number_Outgoing_String;
            this.pri_str_Batch_Serial_Number_Incoming = Batch_Serial_Number_Incoming;
            this.pri_str_Machine = Machine;

            this.pri_str_CustomerNumber = CustomerNumber;
            this.pri_str_CustomerName = CustomerName;
            this.pri_str_ProjectNumber = ProjectNumber;
            this.pri_str_OrderNumber = OrderNumber;
            this.pri_str_ItemNumber = ItemNumber;
            this.pri_str_ItemDescription = ItemDescription;
            this.pri_int_OrderItemID = OrderItemID;
            this.pri_int_ItemID = ItemID;
            this.pri_int_PackID = PackID;

            // The seven identifier strings are stored as given, with no format check on the MAC or
            // CANID values.
            this.pri_str_SPSN = SPSN;
            this.pri_str_CPSN = CPSN;
            this.pri_str_SUSN = SUSN;
            this.pri_str_CUSN = CUSN;
            this.pri_str_LAN_MAC_ID = LAN_MAC_ID;
            this.pri_str_WLAN_MAC_ID = WLAN_MAC_ID;
            this.pri_str_CANID = CANID;

            // The four batch strings are copied unchanged; an empty or null argument is kept as
            // is.
            this.pri_str_Batch_Cell = Batch_Cell;
            this.pri_str_Batch_Bottom = Batch_Bottom;
            this.pri_str_Batch_Holder = Batch_Holder;
            this.pri_str_Batch_Cover = Batch_Cover;

            this.pri_str_Station = Station;
            this.pri_int_Result_Server = Result_Server;
            this.pri_int_Result_ID = Result_ID;
            // Stored as given; nothing in this class derives it from Result_Server or Result_ID.
            this.pri_bool_BCU_Test_Passed = BCU_Test_Passed;
            // The int CupID and the string str_CupID are stored separately, so the two can
            // disagree.
            this.pri_int_CupID = CupID;
            this.pri_str_CupID = str_CupID;
        }

        /// <summary>
        /// Builds a separate instance by passing the current field values back through the full
        /// constructor. Value-type fields such as the ints, long, bool and DateTime are copied, and
        /// string fields share references, but because strings are immutable, setting a property on
        /// either instance does not change the other.
        /// </summary>
        public Omni_Class_Endtest_Data_Grid Clone()
        {
            // Argument order must match the constructor's signature exactly: for instance the
            // third argument is the long outgoing serial and the fourth the int
            // Batch_Serial_Number_ID, and swapping two int or two string arguments here would
            // compile without error.
            return new Omni_Class_Endtest_Data_Grid(
                pri_int_ID,
                pri_int_PackID,
                pri_long_Batch_Serial_Number_Outgoing,
                pri_int_Batch_Serial_Number_ID,
                pri_str_CreatedUser,
                pri_dt_CreatedDateTime,
                pri_str_Batch_Serial_Number_Outgoing_String,
                pri_str_Batch_Serial_Number_Incoming,
                pri_str_Machine,

                pri_str_CustomerNumber,
                pri_str_CustomerName,
                pri_str_ProjectNumber,
                pri_str_OrderNumber,
                pri_str_ItemNumber,
                pri_str_ItemDescription,
                pri_int_OrderItemID,
                pri_int_ItemID,

                pri_str_SPSN,
                pri_str_CPSN,
                pri_str_SUSN,
                pri_str_CUSN,
                pri_str_LAN_MAC_ID,
                pri_str_WLAN_MAC_ID,
                pri_str_CANID,

                pri_str_Batch_Cell,
                pri_str_Batch_Bottom,
                pri_str_Batch_Holder,
                pri_str_Batch_Cover,

                pri_str_Station,
                pri_int_Result_Server,
                pri_int_Result_ID,
                pri_bool_BCU_Test_Passed,
                pri_int_CupID,
                pri_str_CupID);

        }

        /// <summary>
        /// This and the following field/property pairs are plain pass-throughs: no validation and
        /// no change notification, and a set value is read back unchanged.
        /// </summary>
        private int pri_int_ID;
        public int pub_int_ID
        {
            get { return pri_int_ID; }
            set { pri_int_ID = value; }
        }

        private int pri_int_PackID;
        public int pub_int_PackID
        {
            get { return pri_int_PackID; }
            set { pri_int_PackID = value; }
        }

        private int pri_int_Batch_Serial_Number_ID;
        public int pub_int_Batch_Serial_Number_ID
        {
            get { return pri_int_Batch_Serial_Number_ID; }
            set { pri_int_Batch_Serial_Number_ID = value; }
        }

        /// <summary>
        /// The creating user is kept as text here, whereas Omni_Class_Endtest_Data stores
        /// pub_int_CreatedUserID as an int.
        /// </summary>
        private string pri_str_CreatedUser = "";
        public string pub_str_CreatedUser
        {
            get { return pri_str_CreatedUser; }
            set { pri_str_CreatedUser = value; }
        }

        /// <summary>
        /// DateTime.MinValue until the full constructor or the setter assigns it.
        /// </summary>
        private DateTime pri_dt_CreatedDateTime;
        public DateTime pub_dt_CreatedDateTime
        {
            get { return pri_dt_CreatedDateTime; }
            set { pri_dt_CreatedDateTime = value; }
        }

        /// <summary>
        /// The long outgoing serial and its string counterpart below are separate fields, so code
        /// that changes one has to update the other to keep them equal.
        /// </summary>
        private long pri_long_Batch_Serial_Number_Outgoing;

        public long pub_long_Batch_Serial_Number_Outgoing
        {
            get { return pri_long_Batch_Serial_Number_Outgoing; }
            set { pri_long_Batch_Serial_Number_Outgoing = value; }
        }

        private string pri_str_Batch_Serial_Number_Outgoing_String = "";

        public string pub_str_Batch_Serial_Number_Outgoing_String
        {
            get { return pri_str_Batch_Serial_Number_Outgoing_String; }
            set { pri_str_Batch_Serial_Number_Outgoing_String = value; }
        }

        /// <summary>
        /// Incoming serial as text; there is no numeric counterpart in this class.
        /// </summary>
        private string pri_str_Batch_Serial_Number_Incoming = "";

        public string pub_str_Batch_Serial_Number_Incoming
        {
            get { return pri_str_Batch_Serial_Number_Incoming; }
            set { pri_str_Batch_Serial_Number_Incoming = value; }
        }

        private string pri_str_Machine = "";

        public string pub_str_Machine
        {
            get { return pri_str_Machine; }
            set { pri_str_Machine = value; }
        }

        /// <summary>
        /// The customer, project, order and item text fields start empty and change only through
        /// the constructor or their setters.
        /// </summary>
        private string pri_str_CustomerNumber = "";

        public string pub_str_CustomerNumber
        {
            get { return pri_str_CustomerNumber; }
            set { pri_str_CustomerNumber = value; }
        }

        private string pri_str_CustomerName = "";

        public string pub_str_CustomerName
        {
            get { return pri_str_CustomerName; }
            set { pri_str_CustomerName = value; }
        }

        private string pri_str_ProjectNumber = "";

        public string pub_str_ProjectNumber
        {
            get { return pri_str_ProjectNumber; }
            set { pri_str_ProjectNumber = value; }
        }

        private string pri_str_OrderNumber = "";

        public string pub_str_OrderNumber
        {
            get { return pri_str_OrderNumber; }
            set { pri_str_OrderNumber = value; }
        }

        private string pri_str_ItemNumber = "";

        public string pub_str_ItemNumber
        {
            get { return pri_str_ItemNumber; }
            set { pri_str_ItemNumber = value; }
        }

        private string pri_str_ItemDescription = "";

        public string pub_str_ItemDescription
        {
            get { return pri_str_ItemDescription; }
            set { pri_str_ItemDescription = value; }
        }

        /// <summary>
        /// OrderItemID and ItemID default to 0 when the parameterless constructor is used.
        /// </summary>
        private int pri_int_OrderItemID;

        public int pub_int_OrderItemID
        {
            get { return pri_int_OrderItemID; }
            set { pri_int_OrderItemID = value; }
        }

        private int pri_int_ItemID;

        public int pub_int_ItemID
        {
            get { return pri_int_ItemID; }
            set { pri_int_ItemID = value; }
        }

        /// <summary>
        /// Not a constructor parameter, so it is 0 after either constructor unless this property is
        /// set afterwards.
        /// </summary>
        private int pri_int_StationID;
        public int pub_int_StationID
        {
            get { return pri_int_StationID; }
            set { pri_int_StationID = value; }
        }

        private string pri_str_SPSN = "";

        public string pub_str_SPSN
        {
            get { return pri_str_SPSN; }
            set { pri_str_SPSN = value; }
        }

        private string pri_str_CPSN = "";

        public string pub_str_CPSN
        {
            get { return pri_str_CPSN; }
            set { pri_str_CPSN = value; }
        }

        private string pri_str_SUSN = "";

        public string pub_str_SUSN
        {
            get { return pri_str_SUSN; }
            set { pri_str_SUSN = value; }
        }

        private string pri_str_CUSN = "";

        public string pub_str_CUSN
        {
            get { return pri_str_CUSN; }
            set { pri_str_CUSN = value; }
        }

        private string pri_str_LAN_MAC_ID = "";

        public string pub_str_LAN_MAC_ID
        {
            get { return pri_str_LAN_MAC_ID; }
            set { pri_str_LAN_MAC_ID = value; }
        }

        private string pri_str_WLAN_MAC_ID = "";

        public string pub_str_WLAN_MAC_ID
        {
            get { return pri_str_WLAN_MAC_ID; }
            set { pri_str_WLAN_MAC_ID = value; }
        }

        private string pri_str_CANID = "";

        public string pub_str_CANID
        {
            get { return pri_str_CANID; }
            set { pri_str_CANID = value; }
        }

        private string pri_str_Batch_Cell = "";

        public string pub_str_Batch_Cell
        {
            get { return pri_str_Batch_Cell; }
            set { pri_str_Batch_Cell = value; }
        }

        private string pri_str_Batch_Bottom = "";

        public string pub_str_Batch_Bottom
        {
            get { return pri_str_Batch_Bottom; }
            set { pri_str_Batch_Bottom = value; }
        }

        private string pri_str_Batch_Holder = "";

        public string pub_str_Batch_Holder
        {
            get { return pri_str_Batch_Holder; }
            set { pri_str_Batch_Holder = value; }
        }

        private string pri_str_Batch_Cover = "";

        public string pub_str_Batch_Cover
        {
            get { return pri_str_Batch_Cover; }
            set { pri_str_Batch_Cover = value; }
        }
        
        /// <summary>
        /// Not a constructor parameter, so it starts false after either constructor and changes
        /// only through this setter.
        /// </summary>
        private bool pri_bool_isPrinted;

        public bool pub_bool_isPrinted
        {
            get { return pri_bool_isPrinted; }
            set { pri_bool_isPrinted = value; }
        }
        
        private bool pri_bool_BCU_Test_Passed;

        public bool pub_bool_BCU_Test_Passed
        {
            get { return pri_bool_BCU_Test_Passed; }
            set { pri_bool_BCU_Test_Passed = value; }
        }

        /// <summary>
        /// Station is held as text here, while Omni_Class_VellaFen66_Endtest_Data keeps
        /// pub_int_Station as an int, so moving a value between them needs a conversion.
        /// </summary>
        private string pri_str_Station = "";

        public string pub_str_Station
        {
            get { return pri_str_Station; }
            set { pri_str_Station = value; }
        }

        /// <summary>
        /// Result_Server and Result_ID are stored independently and default to 0.
        /// </summary>
        private int pri_int_Result_Server;
        public int pub_int_Result_Server
        {
            get { return pri_int_Result_Server; }
            set { pri_int_Result_Server = value; }
        }

        private int pri_int_Result_ID;
        public int pub_int_Result_ID
        {
            get { return pri_int_Result_ID; }
            set { pri_int_Result_ID = value; }
        }

        /// <summary>
        /// Nothing keeps pub_str_CupID in step with this int, so code that changes one must set the
        /// other too.
        /// </summary>
        private int pri_int_CupID;
        public int pub_int_CupID
        {
            get { return pri_int_CupID; }
            set { pri_int_CupID = value; }
        }

        private string pri_str_CupID = "";
        public string pub_str_CupID
        {
            get { return pri_str_CupID; }
            set { pri_str_CupID = value; }
        }

    }
}
