/*
 * Keeps an in-memory set of records, one dictionary per record type, each keyed by an integer ID:
 * customers, projects, orders, order-item relations, items, end tests, pack end tests and incoming
 * serials. Each Add method inserts or updates. An unknown key creates a record with created and
 * changed audit fields. A known key is compared field by field and rewritten, with a new changed
 * user and time, only when a compared value differs. Records refer to each other only through
 * plain integer IDs, and no method checks that a referenced record exists, so records can be added
 * in any order. The public dictionary properties hand out and replace the same dictionaries the
 * Add methods write into.
 */
using System;
using System.Collections.Generic;

namespace BrineTro.Models
{
    // Main object contains data separated
    public class Omni_Class_Customer_Project_Order_Item_Data
    {
        /// <summary>
        /// Container for all record types. Every dictionary starts empty and is keyed by the domain
        /// ID passed to the matching Add method, not by the stored object's pub_int_ID. Customers
        /// are keyed by Customer_ID, so a second call with the same ID updates the record instead
        /// of adding another.
        /// </summary>
        private Dictionary<int, Omni_Class_Customer_Data> pri_dic_Customer_Data = new Dictionary<int, Omni_Class_Customer_Data>();
        /// <summary>
        /// Keyed by Project_ID. Each value carries the Customer_ID it belongs to, and there is no
        /// reverse index from customer to projects, so finding a customer's projects means scanning
        /// the values.
        /// </summary>
        private Dictionary<int, Omni_Class_Project_Data_Depending_Customer> pri_dic_Project_Data = new Dictionary<int, Omni_Class_Project_Data_Depending_Customer>();
        /// <summary>
        /// Keyed by Order_ID. Each value carries its Project_ID as a plain integer.
        /// </summary>
        private Dictionary<int, Omni_Class_Order_Data_Depending_Project> pri_dic_Order_Data = new Dictionary<int, Omni_Class_Order_Data_Depending_Project>();
        /// <summary>
        /// Keyed by Order_Item_ID. The stored object has no field for that ID, so the key is the
        /// only place it is kept. Each value holds the Item_ID and Order_ID it links.
        /// </summary>
        private Dictionary<int, Omni_Class_Item_Data_Depending_Order> pri_dic_Order_Item_Relation_Data = new Dictionary<int, Omni_Class_Item_Data_Depending_Order>();
        /// <summary>
        /// Item master data keyed by Item_ID, the ID that order-item relations hold in
        /// pub_int_Item_ID.
        /// </summary>
        private Dictionary<int, Omni_Model_Item> pri_dic_Item_Data = new Dictionary<int, Omni_Model_Item>();

        /// <summary>
        /// End-test records keyed by ItemDataID. Unlike the dictionaries above, their audit user
        /// and time come from the caller.
        /// </summary>
        private Dictionary<int, Omni_Class_Endtest_Data> pri_dic_Endtest_Data = new Dictionary<int, Omni_Class_Endtest_Data>();

        /// <summary>
        /// Pack end-test records keyed by PackID, with a single user and time pair per record.
        /// </summary>
        private Dictionary<int, Omni_Class_VellaFen66_Endtest_Data> pri_dic_VellaFen66_Endtest_Data = new Dictionary<int, Omni_Class_VellaFen66_Endtest_Data>();

        /// <summary>
        /// Incoming serial records keyed by Batch_Serial_Number_ID.
        /// </summary>
        private Dictionary<int, Omni_Class_Serial_Incoming_Data> pri_dic_Serial_Incoming_Data = new Dictionary<int, Omni_Class_Serial_Incoming_Data>();

        /// <summary>
        /// The getter returns the live dictionary, so entries a caller adds or removes through it
        /// are seen by AddCustomer. The setter swaps in another dictionary, and later Add calls
        /// write into that one instead. Assigning null makes the next AddCustomer throw on
        /// ContainsKey. The other dictionary properties below behave the same way.
        /// </summary>
        public Dictionary<int, Omni_Class_Customer_Data> pub_dic_Customer_Data
        {
            get { return pri_dic_Customer_Data; }
            set { pri_dic_Customer_Data = value; }
        }
        public Dictionary<int, Omni_Class_Project_Data_Depending_Customer> pub_dic_Project_Data_Depending_Customer
        {
            get { return pri_dic_Project_Data; }
            set { pri_dic_Project_Data = value; }
        }
        public Dictionary<int, Omni_Class_Order_Data_Depending_Project> pub_dic_Order_Data_Depending_Project
        {
            get { return pri_dic_Order_Data; }
            set { pri_dic_Order_Data = value; }
        }
        /// <summary>
        /// The property name differs from the field name, but both refer to the order-item relation
        /// dictionary filled by AddOrderItemRelation.
        /// </summary>
        public Dictionary<int, Omni_Class_Item_Data_Depending_Order> pub_dic_Item_Data_Depending_Order
        {
            get { return pri_dic_Order_Item_Relation_Data; }
            set { pri_dic_Order_Item_Relation_Data = value; }
        }
        public Dictionary<int, Omni_Model_Item> pub_dic_Item_Data
        {
            get { return pri_dic_Item_Data; }
            set { pri_dic_Item_Data = value; }
        }
        public Dictionary<int, Omni_Class_Endtest_Data> pub_dic_Endtest_Data
        {
            get { return pri_dic_Endtest_Data; }
            set { pri_dic_Endtest_Data = value; }
        }
        public Dictionary<int, Omni_Class_VellaFen66_Endtest_Data> pub_dic_VellaFen66_Endtest_Data
        {
            get { return pri_dic_VellaFen66_Endtest_Data; }
            set { pri_dic_VellaFen66_Endtest_Data = value; }
        }
        public Dictionary<int, Omni_Class_Serial_Incoming_Data> pub_dic_Serial_Incoming_Data
        {
            get { return pri_dic_Serial_Incoming_Data; }
            set { pri_dic_Serial_Incoming_Data = value; }
        }

        /// <summary>
        /// Inserts or updates one customer. A new ID gets a record whose creator and changer are
        /// both User_ID. An existing ID keeps its created fields and is only touched when at least
        /// one of the eight name and address strings differs. Example: stored City "Hamburg",
        /// incoming "hamburg", everything else equal: the check is true, so all eight strings are
        /// overwritten and the changed user and time move to this call. Repeating a call with
        /// identical values changes nothing, not even the changed time.
        /// </summary>
        public void AddCustomer(int User_ID, int Customer_ID, string Customer_Number, string Customer_Name1, string Customer_Name2, string Customer_Street, string Customer_Street_Number, string Customer_ZIP, string Customer_City, string Customer_Country)
        {
            //neue Customer
            if (!pri_dic_Customer_Data.ContainsKey(Customer_ID))
            {
                Omni_Class_Customer_Data pub_CustomerData = new Omni_Class_Customer_Data();
                pub_CustomerData.pub_int_CreatedUserID = User_ID;
                // DateTime.Now is read separately for the created and changed times, so the two
                // values on a new record can differ by a few ticks.
                pub_CustomerData.pub_dt_CreatedDateTime = DateTime.Now;
                pub_CustomerData.pub_int_ChangedUserID = User_ID;
                pub_CustomerData.pub_dt_ChangedDateTime = DateTime.Now;

                pub_CustomerData.pub_int_Customer_ID = Customer_ID;
                pub_CustomerData.pub_str_Customer_Number = Customer_Number;
                pub_CustomerData.pub_str_Customer_Name1 = Customer_Name1;
                pub_CustomerData.pub_str_Customer_Name2 = Customer_Name2;
                pub_CustomerData.pub_str_Street = Customer_Street;
                pub_CustomerData.pub_str_Street_Number = Customer_Street_Number;
                pub_CustomerData.pub_str_ZIP = Customer_ZIP;
                pub_CustomerData.pub_str_City = Customer_City;
                pub_CustomerData.pub_str_Country = Customer_Country;

                // Dictionary.Add throws ArgumentException on an existing key; the ContainsKey
                // branch above keeps this line from being reached with one.
                pri_dic_Customer_Data.Add(Customer_ID, pub_CustomerData);
            }
            //alte customer checken ob sich was geändert hat
            else
            {
                // String == is an ordinal, case-sensitive comparison, and null does not equal the
                // empty string. The record's string fields start as "", but the insert branch
                // stores whatever is passed. So a customer created with null for Name2 and later
                // sent with "" counts as changed.
                if (
                    !(pri_dic_Customer_Data[Customer_ID].pub_str_Customer_Number == Customer_Number) ||
                    !(pri_dic_Customer_Data[Customer_ID].pub_str_Customer_Name1 == Customer_Name1) ||
                    !(pri_dic_Customer_Data[Customer_ID].pub_str_Customer_Name2 == Customer_Name2) ||
                    !(pri_dic_Customer_Data[Customer_ID].pub_str_Street == Customer_Street) ||
                    !(pri_dic_Customer_Data[Customer_ID].pub_str_Street_Number == Customer_Street_Number) ||
                    !(pri_dic_Customer_Data[Customer_ID].pub_str_ZIP == Customer_ZIP) ||
                    !(pri_dic_Customer_Data[Customer_ID].pub_str_City == Customer_City) ||
                    !(pri_dic_Customer_Data[Customer_ID].pub_str_Country == Customer_Country)
                    )
                {
                    // Omni_Class_Customer_Data is a class, so this variable refers to the stored
                    // object itself, and the property writes below change the dictionary entry
                    // directly.
                    Omni_Class_Customer_Data Temp_Customer_Data_For_Reassign = pri_dic_Customer_Data[Customer_ID];
                    Temp_Customer_Data_For_Reassign.pub_int_ChangedUserID = User_ID;
                    Temp_Customer_Data_For_Reassign.pub_dt_ChangedDateTime = DateTime.Now;
                    Temp_Customer_Data_For_Reassign.pub_str_Customer_Number = Customer_Number;
                    Temp_Customer_Data_For_Reassign.pub_str_Customer_Name1 = Customer_Name1;
                    Temp_Customer_Data_For_Reassign.pub_str_Customer_Name2 = Customer_Name2;
                    Temp_Customer_Data_For_Reassign.pub_str_Street = Customer_Street;
                    Temp_Customer_Data_For_Reassign.pub_str_Street_Number = Customer_Street_Number;
                    Temp_Customer_Data_For_Reassign.pub_str_ZIP = Customer_ZIP;
                    Temp_Customer_Data_For_Reassign.pub_str_City = Customer_City;
                    Temp_Customer_Data_For_Reassign.pub_str_Country = Customer_Country;
                    pri_dic_Customer_Data[Customer_ID] = Temp_Customer_Data_For_Reassign;
                }
            }
        }

        /// <summary>
        /// Inserts or updates one project. Customer_ID is stored as given, with no lookup in the
        /// customer dictionary, so a project may reference a customer added later or never. Moving
        /// a project to another customer is just an update that happens when the same Project_ID
        /// arrives with a new Customer_ID.
        /// </summary>
        public void AddProject(int User_ID, int Project_ID, string Project_Number, int Customer_ID, DateTime Project_Date)
        {
            //neues Project
            if (!pri_dic_Project_Data.ContainsKey(Project_ID))
            {
                Omni_Class_Project_Data_Depending_Customer pub_ProjectData = new Omni_Class_Project_Data_Depending_Customer();
                pub_ProjectData.pub_int_CreatedUserID = User_ID;
                pub_ProjectData.pub_dt_CreatedDateTime = DateTime.Now;
                pub_ProjectData.pub_int_ChangedUserID = User_ID;
                // Like customers, orders, relations and items, a new project is stamped with
                // User_ID and the current clock for both audit pairs.
                pub_ProjectData.pub_dt_ChangedDateTime = DateTime.Now;

                pub_ProjectData.pub_int_Project_ID = Project_ID;
                pub_ProjectData.pub_str_Project_Number = Project_Number;
                pub_ProjectData.pub_int_Customer_ID = Customer_ID;
                pub_ProjectData.pub_datetime_Project_Date = Project_Date;

                pri_dic_Project_Data.Add(Project_ID, pub_ProjectData);
            }
            //alten Project checken ob sich was geändert hat
            else
            {
                // Project_Date is compared with DateTime ==, which compares ticks and ignores
                // Kind. A local and a UTC value with the same reading count as equal, while two
                // readings one millisecond apart count as a change.
                if (
                    !(pri_dic_Project_Data[Project_ID].pub_str_Project_Number == Project_Number) ||
                    !(pri_dic_Project_Data[Project_ID].pub_int_Customer_ID == Customer_ID) ||
                    !(pri_dic_Project_Data[Project_ID].pub_datetime_Project_Date == Project_Date)
                    )
                {
                    // Only the compared fields and the changer pair are rewritten; the created
                    // user and time keep the values from the first call for this Project_ID.
                    Omni_Class_Project_Data_Depending_Customer Temp_Project_Data_For_Reassign = pri_dic_Project_Data[Project_ID];
                    Temp_Project_Data_For_Reassign.pub_int_ChangedUserID = User_ID;
                    Temp_Project_Data_For_Reassign.pub_dt_ChangedDateTime = DateTime.Now;
                    Temp_Project_Data_For_Reassign.pub_str_Project_Number = Project_Number;
                    Temp_Project_Data_For_Reassign.pub_int_Customer_ID = Customer_ID;
                    Temp_Project_Data_For_Reassign.pub_datetime_Project_Date = Project_Date;
                    pri_dic_Project_Data[Project_ID] = Temp_Project_Data_For_Reassign;
                }
            }
        }

        /// <summary>
        /// Inserts or updates one order linked to a project by Project_ID, without checking that
        /// the project exists. Example: AddOrder(7, 100, "A-1", 5) then AddOrder(8, 100, "A-1", 6)
        /// leaves one entry under key 100 with Project_ID 6, created user 7 and changed user 8.
        /// </summary>
        public void AddOrder(int User_ID, int Order_ID, string Order_Number, int Project_ID)
        {
            //neuer Auftrag
            if (!pri_dic_Order_Data.ContainsKey(Order_ID))
            {
                Omni_Class_Order_Data_Depending_Project pub_OrderData = new Omni_Class_Order_Data_Depending_Project();
                pub_OrderData.pub_int_CreatedUserID = User_ID;
                pub_OrderData.pub_dt_CreatedDateTime = DateTime.Now;
                pub_OrderData.pub_int_ChangedUserID = User_ID;
                pub_OrderData.pub_dt_ChangedDateTime = DateTime.Now;

                pub_OrderData.pub_int_Order_ID = Order_ID;
                pub_OrderData.pub_str_Order_Number = Order_Number;
                pub_OrderData.pub_int_Project_ID = Project_ID;

                pri_dic_Order_Data.Add(Order_ID, pub_OrderData);
            }
            //alten Auftrag checken ob sich was geändert hat
            else
            {
                // Only Order_Number and Project_ID decide whether an update happens. A call with a
                // different User_ID but the same values leaves the record and its changed user as
                // they were.
                if (
                    !(pri_dic_Order_Data[Order_ID].pub_str_Order_Number == Order_Number) ||
                    !(pri_dic_Order_Data[Order_ID].pub_int_Project_ID == Project_ID)
                    )
                {
                    Omni_Class_Order_Data_Depending_Project Temp_Order_Data_For_Reassign = pri_dic_Order_Data[Order_ID];
                    // The created fields are not written here, so within this method they keep the
                    // values from the call that first inserted this Order_ID.
                    Temp_Order_Data_For_Reassign.pub_int_ChangedUserID = User_ID;
                    Temp_Order_Data_For_Reassign.pub_dt_ChangedDateTime = DateTime.Now;

                    Temp_Order_Data_For_Reassign.pub_str_Order_Number = Order_Number;
                    Temp_Order_Data_For_Reassign.pub_int_Project_ID = Project_ID;
                    pri_dic_Order_Data[Order_ID] = Temp_Order_Data_For_Reassign;
                }
            }
        }
        /// <summary>
        /// Inserts or updates the link between an item and an order, stored under Order_Item_ID.
        /// Because the key is the relation ID and not the item/order pair, the same Item_ID and
        /// Order_ID pair can appear in several entries. Calling again with new IDs repoints an
        /// existing relation to another item or order.
        /// </summary>
        public void AddOrderItemRelation(int User_ID, int Order_Item_ID, int Item_ID, int Order_ID)
        {
            //neue Relation
            if (!pri_dic_Order_Item_Relation_Data.ContainsKey(Order_Item_ID))
            {
                Omni_Class_Item_Data_Depending_Order pub_ItemData = new Omni_Class_Item_Data_Depending_Order();
                pub_ItemData.pub_int_CreatedUserID = User_ID;
                pub_ItemData.pub_dt_CreatedDateTime = DateTime.Now;
                pub_ItemData.pub_int_ChangedUserID = User_ID;
                pub_ItemData.pub_dt_ChangedDateTime = DateTime.Now;

                pub_ItemData.pub_int_Item_ID = Item_ID;
                pub_ItemData.pub_int_Order_ID = Order_ID;

                pri_dic_Order_Item_Relation_Data.Add(Order_Item_ID, pub_ItemData);
            }
            //alte Relation checken ob sich was geändert hat
            else
            {
                // Both IDs are ints, so equality is exact. A change in either rewrites both and
                // refreshes the changer fields.
                if (
                    !(pri_dic_Order_Item_Relation_Data[Order_Item_ID].pub_int_Item_ID == Item_ID) ||
                    !(pri_dic_Order_Item_Relation_Data[Order_Item_ID].pub_int_Order_ID == Order_ID)
                    )
                {
                    Omni_Class_Item_Data_Depending_Order Temp_Order_Item_Relation_Data_For_Reassign = pri_dic_Order_Item_Relation_Data[Order_Item_ID];
                    Temp_Order_Item_Relation_Data_For_Reassign.pub_int_ChangedUserID = User_ID;
                    Temp_Order_Item_Relation_Data_For_Reassign.pub_dt_ChangedDateTime = DateTime.Now;

                    Temp_Order_Item_Relation_Data_For_Reassign.pub_int_Item_ID = Item_ID;
                    Temp_Order_Item_Relation_Data_For_Reassign.pub_int_Order_ID = Order_ID;
                    pri_dic_Order_Item_Relation_Data[Order_Item_ID] = Temp_Order_Item_Relation_Data_For_Reassign;
                }
            }
        }
        /// <summary>
        /// Inserts or updates item master data under Item_ID, following the same insert-or-compare
        /// flow as customers. Three strings are compared ordinally and case-sensitively, and any
        /// difference rewrites all three and the changer pair.
        /// </summary>
        public void AddItem(int User_ID, int Item_ID, string Item_Number, string Item_Number_Customer, string Item_Description)
        {
            //neues Item
            if (!pri_dic_Item_Data.ContainsKey(Item_ID))
            {
                Omni_Model_Item pub_ItemData = new Omni_Model_Item();
                pub_ItemData.pub_int_CreatedUserID = User_ID;
                pub_ItemData.pub_dt_CreatedDateTime = DateTime.Now;
                pub_ItemData.pub_int_ChangedUserID = User_ID;
                pub_ItemData.pub_dt_ChangedDateTime = DateTime.Now;

                pub_ItemData.pub_int_Item_ID = Item_ID;
                pub_ItemData.pub_str_Item_Number = Item_Number;
                pub_ItemData.pub_str_Item_Number_Customer = Item_Number_Customer;
                pub_ItemData.pub_str_Item_Description = Item_Description;

                pri_dic_Item_Data.Add(Item_ID, pub_ItemData);
            }
            //altes Item checken ob sich was geändert hat
            else
            {
                // A null Item_Number_Customer and an empty one compare as different, so switching
                // between the two counts as a change.
                if (
                    !(pri_dic_Item_Data[Item_ID].pub_str_Item_Number == Item_Number) ||
                    !(pri_dic_Item_Data[Item_ID].pub_str_Item_Number_Customer == Item_Number_Customer) ||
                    !(pri_dic_Item_Data[Item_ID].pub_str_Item_Description == Item_Description)
                    )
                {
                    // If Omni_Model_Item is a value type, the reassignment below is what stores
                    // these writes; if it is a reference type, the writes already reach the stored
                    // object.
                    Omni_Model_Item Temp_Item_Data_For_Reassign = pri_dic_Item_Data[Item_ID];
                    Temp_Item_Data_For_Reassign.pub_int_ChangedUserID = User_ID;
                    Temp_Item_Data_For_Reassign.pub_dt_ChangedDateTime = DateTime.Now;

                    Temp_Item_Data_For_Reassign.pub_str_Item_Number = Item_Number;
                    Temp_Item_Data_For_Reassign.pub_str_Item_Number_Customer = Item_Number_Customer;
                    Temp_Item_Data_For_Reassign.pub_str_Item_Description = Item_Description;
                    pri_dic_Item_Data[Item_ID] = Temp_Item_Data_For_Reassign;
                }
            }
        }

        /// <summary>
        /// Inserts or updates an end-test record keyed by ItemDataID. Unlike the methods above,
        /// both audit pairs come from the caller instead of DateTime.Now, so the stored times are
        /// exactly what the caller supplies. The created values are used only when the key is new.
        /// </summary>
        public void AddEndtest(
            int CreatedUserID,
            DateTime CreatedDateTime,
            int ChangedUserID,
            DateTime ChangedDateTime,
            int ItemDataID,
            long Batch_Serial_Number_Outgoing,
            string Batch_Serial_Number_Outgoing_String,
            int Order_Item_ID,
            string Machine)
        {
            //NEU
            if (!pri_dic_Endtest_Data.ContainsKey(ItemDataID))
            {
                Omni_Class_Endtest_Data Temp_Data = new Omni_Class_Endtest_Data();
                Temp_Data.pub_int_CreatedUserID = CreatedUserID;
                Temp_Data.pub_dt_CreatedDateTime = CreatedDateTime;
                Temp_Data.pub_int_ChangedUserID = ChangedUserID;
                Temp_Data.pub_dt_ChangedDateTime = ChangedDateTime;

                Temp_Data.pub_int_ItemDataID = ItemDataID;
                // The outgoing serial is stored both as a long and as a string. Neither is derived
                // from the other here, so the two can disagree if the caller passes values that
                // disagree.
                Temp_Data.pub_long_Batch_Serial_Number_Outgoing = Batch_Serial_Number_Outgoing;
                Temp_Data.pub_str_Batch_Serial_Number_Outgoing_String = Batch_Serial_Number_Outgoing_String;

                Temp_Data.pub_int_Order_Item_ID = Order_Item_ID;
                Temp_Data.pub_str_Machine = Machine;
                pri_dic_Endtest_Data.Add(ItemDataID, Temp_Data);
            }
            //AKTUALISIERT
            else
            {
                // ChangedUserID and ChangedDateTime are not part of this comparison. A call that
                // differs only in them leaves the record untouched; they are written only when one
                // of these four fields differs.
                if (
                    !(pri_dic_Endtest_Data[ItemDataID].pub_long_Batch_Serial_Number_Outgoing == Batch_Serial_Number_Outgoing) ||
                    !(pri_dic_Endtest_Data[ItemDataID].pub_str_Batch_Serial_Number_Outgoing_String == Batch_Serial_Number_Outgoing_String) ||
                    !(pri_dic_Endtest_Data[ItemDataID].pub_int_Order_Item_ID == Order_Item_ID) ||
                    !(pri_dic_Endtest_Data[ItemDataID].pub_str_Machine == Machine)
                    )
                {
                    Omni_Class_Endtest_Data Temp_Data_For_Reassign = pri_dic_Endtest_Data[ItemDataID];
                    Temp_Data_For_Reassign.pub_int_ChangedUserID = ChangedUserID;
                    Temp_Data_For_Reassign.pub_dt_ChangedDateTime = ChangedDateTime;

                    Temp_Data_For_Reassign.pub_long_Batch_Serial_Number_Outgoing = Batch_Serial_Number_Outgoing;
                    Temp_Data_For_Reassign.pub_str_Batch_Serial_Number_Outgoing_String = Batch_Serial_Number_Outgoing_String;

                    Temp_Data_For_Reassign.pub_int_Order_Item_ID = Order_Item_ID;
                    Temp_Data_For_Reassign.pub_str_Machine = Machine;
                    pri_dic_Endtest_Data[ItemDataID] = Temp_Data_For_Reassign;
                }
            }
        }

        /// <summary>
        /// Inserts or updates a pack end-test record keyed by PackID. This record type has a single
        /// user and time pair instead of created and changed pairs. That pair is set only when the
        /// PackID is new: the update branch neither compares nor rewrites UserID or dateTime, so
        /// they keep the first caller's values.
        /// </summary>
        public void AddVellaFen66Endtest(
            int PackID,
            int Station,
            int Result_Server,
            int Result_ID,
            string SPSN,
            string CPSN,
            string SUSN,
            string CUSN,
            string LAN_MAC_ID,
            string WLAN_MAC_ID,
            string CANID,
            string Batch_Bottom,
            string Batch_Cell,
            string Batch_Cover,
            string Batch_Holder,
            int Order_Item_ID,
            int UserID,
            DateTime dateTime,
            string Machine,
            bool isPrinted,
            bool BCU_Test_Passed,
            int CupID)
        {
            //NEU
            if (!pri_dic_VellaFen66_Endtest_Data.ContainsKey(PackID))
            {
                Omni_Class_VellaFen66_Endtest_Data Temp_Data = new Omni_Class_VellaFen66_Endtest_Data();

                Temp_Data.pub_int_UserID = UserID;
                Temp_Data.pub_dt_DateTime = dateTime;
                Temp_Data.pub_int_PackID = PackID;
                Temp_Data.pub_int_Station = Station;
                Temp_Data.pub_int_Result_Server = Result_Server;
                Temp_Data.pub_int_Result_ID = Result_ID;
                Temp_Data.pub_int_Order_Item_ID = Order_Item_ID;
                Temp_Data.pub_str_Machine = Machine;
                // isPrinted is stored with the record, so a later call for the same PackID that
                // flips it from false to true is enough on its own to trigger the update branch.
                Temp_Data.pub_bool_isPrinted = isPrinted;

                Temp_Data.pub_str_SPSN = SPSN;
                Temp_Data.pub_str_CPSN = CPSN;
                Temp_Data.pub_str_SUSN = SUSN;
                Temp_Data.pub_str_CUSN = CUSN;
                Temp_Data.pub_str_LAN_MAC_ID = LAN_MAC_ID;
                Temp_Data.pub_str_WLAN_MAC_ID = WLAN_MAC_ID;
                Temp_Data.pub_str_CANID = CANID;
                Temp_Data.pub_str_Batch_Bottom = Batch_Bottom;
                Temp_Data.pub_str_Batch_Cell = Batch_Cell;
                Temp_Data.pub_str_Batch_Cover = Batch_Cover;
                Temp_Data.pub_str_Batch_Holder = Batch_Holder;
                Temp_Data.pub_bool_BCU_Test_Passed = BCU_Test_Passed;
                Temp_Data.pub_int_CupID = CupID;

                // PackID is both the dictionary key and the stored pub_int_PackID. The update
                // branch does not write pub_int_PackID, so it stays equal to the key.
                pri_dic_VellaFen66_Endtest_Data.Add(PackID, Temp_Data);
            }
            //AKTUALISIERT
            else
            {
                // Nineteen fields are compared: every field the insert branch sets except PackID,
                // UserID and the time. Any single difference rewrites all nineteen. Example: a
                // repeat call where only CupID goes from 3 to 4 writes all incoming values, with
                // the unchanged ones written back as they were.
                if (
                    !(pri_dic_VellaFen66_Endtest_Data[PackID].pub_int_Station == Station) ||
                    !(pri_dic_VellaFen66_Endtest_Data[PackID].pub_int_Order_Item_ID == Order_Item_ID) ||
                    !(pri_dic_VellaFen66_Endtest_Data[PackID].pub_str_Machine == Machine) ||
                    !(pri_dic_VellaFen66_Endtest_Data[PackID].pub_bool_isPrinted == isPrinted) ||
                    !(pri_dic_VellaFen66_Endtest_Data[PackID].pub_str_SPSN == SPSN) ||
                    !(pri_dic_VellaFen66_Endtest_Data[PackID].pub_str_CPSN == CPSN) ||
                    !(pri_dic_VellaFen66_Endtest_Data[PackID].pub_str_SUSN == SUSN) ||
                    !(pri_dic_VellaFen66_Endtest_Data[PackID].pub_str_CUSN == CUSN) ||
                    !(pri_dic_VellaFen66_Endtest_Data[PackID].pub_str_LAN_MAC_ID == LAN_MAC_ID) ||
                    !(pri_dic_VellaFen66_Endtest_Data[PackID].pub_str_WLAN_MAC_ID == WLAN_MAC_ID) ||
                    !(pri_dic_VellaFen66_Endtest_Data[PackID].pub_str_CANID == CANID) ||
                    !(pri_dic_VellaFen66_Endtest_Data[PackID].pub_str_Batch_Bottom == Batch_Bottom) ||
                    !(pri_dic_VellaFen66_Endtest_Data[PackID].pub_str_Batch_Cell == Batch_Cell) ||
                    !(pri_dic_VellaFen66_Endtest_Data[PackID].pub_str_Batch_Cover == Batch_Cover) ||
                    !(pri_dic_VellaFen66_Endtest_Data[PackID].pub_str_Batch_Holder == Batch_Holder) ||
                    !(pri_dic_VellaFen66_Endtest_Data[PackID].pub_int_Result_Server == Result_Server) ||
                    !(pri_dic_VellaFen66_Endtest_Data[PackID].pub_int_Result_ID == Result_ID) ||
                    !(pri_dic_VellaFen66_Endtest_Data[PackID].pub_bool_BCU_Test_Passed == BCU_Test_Passed) ||
                    !(pri_dic_VellaFen66_Endtest_Data[PackID].pub_int_CupID == CupID)
                    )
                {
                    // Every compared field is overwritten from the arguments, including ones that
                    // did not differ, so the stored record ends up equal to the incoming call in
                    // all nineteen fields.
                    Omni_Class_VellaFen66_Endtest_Data Temp_Data_For_Reassign = pri_dic_VellaFen66_Endtest_Data[PackID];

                    Temp_Data_For_Reassign.pub_int_Station = Station;
                    Temp_Data_For_Reassign.pub_int_Result_Server = Result_Server;
                    Temp_Data_For_Reassign.pub_int_Result_ID = Result_ID;
                    Temp_Data_For_Reassign.pub_int_Order_Item_ID = Order_Item_ID;
                    Temp_Data_For_Reassign.pub_str_Machine = Machine;
                    Temp_Data_For_Reassign.pub_bool_isPrinted = isPrinted;

                    Temp_Data_For_Reassign.pub_str_SPSN = SPSN;
                    Temp_Data_For_Reassign.pub_str_CPSN = CPSN;
                    Temp_Data_For_Reassign.pub_str_SUSN = SUSN;
                    Temp_Data_For_Reassign.pub_str_CUSN = CUSN;
                    Temp_Data_For_Reassign.pub_str_LAN_MAC_ID = LAN_MAC_ID;
                    Temp_Data_For_Reassign.pub_str_WLAN_MAC_ID = WLAN_MAC_ID;
                    Temp_Data_For_Reassign.pub_str_CANID = CANID;
                    Temp_Data_For_Reassign.pub_str_Batch_Bottom = Batch_Bottom;
                    Temp_Data_For_Reassign.pub_str_Batch_Cell = Batch_Cell;
                    Temp_Data_For_Reassign.pub_str_Batch_Cover = Batch_Cover;
                    Temp_Data_For_Reassign.pub_str_Batch_Holder = Batch_Holder;
                    Temp_Data_For_Reassign.pub_bool_BCU_Test_Passed = BCU_Test_Passed;
                    Temp_Data_For_Reassign.pub_int_CupID = CupID;

                    pri_dic_VellaFen66_Endtest_Data[PackID] = Temp_Data_For_Reassign;
                }
            }
        }

        /// <summary>
        /// Inserts or updates an incoming serial record keyed by Batch_Serial_Number_ID, taking
        /// both audit pairs from the caller as AddEndtest does. ItemDataID and ItemID are stored as
        /// given and are not checked against the end-test or item dictionaries.
        /// </summary>
        public void AddSerialIncomingData(
            int CreatedUserID,
            DateTime CreatedDateTime,
            int ChangedUserID,
            DateTime ChangedDateTime,
            int Batch_Serial_Number_ID,
            int ItemDataID,
            string Batch_Serial_Incoming_Number,
            int ItemID)
        {
            //NEU
            if (!pri_dic_Serial_Incoming_Data.ContainsKey(Batch_Serial_Number_ID))
            {
                Omni_Class_Serial_Incoming_Data Temp_Data = new Omni_Class_Serial_Incoming_Data();
                Temp_Data.pub_int_CreatedUserID = CreatedUserID;
                Temp_Data.pub_dt_CreatedDateTime = CreatedDateTime;
                Temp_Data.pub_int_ChangedUserID = ChangedUserID;
                Temp_Data.pub_dt_ChangedDateTime = ChangedDateTime;

                Temp_Data.pub_int_Batch_Serial_Number_ID = Batch_Serial_Number_ID;
                Temp_Data.pub_int_ItemDataID = ItemDataID;
                Temp_Data.pub_str_Batch_Serial_Incoming_Number = Batch_Serial_Incoming_Number;
                Temp_Data.pub_int_ItemID = ItemID;

                pri_dic_Serial_Incoming_Data.Add(Batch_Serial_Number_ID, Temp_Data);
            }
            //AKTUALISIERT
            else
            {
                // Three fields decide the update. As in AddEndtest, a call that differs only in
                // the changed user or time does not refresh them.
                if (
                    !(pri_dic_Serial_Incoming_Data[Batch_Serial_Number_ID].pub_int_ItemDataID == ItemDataID) ||
                    !(pri_dic_Serial_Incoming_Data[Batch_Serial_Number_ID].pub_str_Batch_Serial_Incoming_Number == Batch_Serial_Incoming_Number) ||
                    !(pri_dic_Serial_Incoming_Data[Batch_Serial_Number_ID].pub_int_ItemID == ItemID)
                    )
                {
                    Omni_Class_Serial_Incoming_Data Temp_Data_For_Reassign = pri_dic_Serial_Incoming_Data[Batch_Serial_Number_ID];
                    Temp_Data_For_Reassign.pub_int_ChangedUserID = ChangedUserID;
                    Temp_Data_For_Reassign.pub_dt_ChangedDateTime = ChangedDateTime;

                    Temp_Data_For_Reassign.pub_int_ItemDataID = ItemDataID;
                    Temp_Data_For_Reassign.pub_str_Batch_Serial_Incoming_Number = Batch_Serial_Incoming_Number;
                    Temp_Data_For_Reassign.pub_int_ItemID = ItemID;

                    pri_dic_Serial_Incoming_Data[Batch_Serial_Number_ID] = Temp_Data_For_Reassign;
                }
            }
        }
    }
    //Customer
    public class Omni_Class_Customer_Data
    {
        /// <summary>
        /// Customer record with created and changed audit pairs plus name and address strings. The
        /// string fields start as "", not null, so a default-constructed record compares equal to a
        /// call passing "" for every field. pub_int_ID is separate from pub_int_Customer_ID, and
        /// AddCustomer sets only the latter.
        /// </summary>
        private int pri_int_ID;
        private int pri_int_CreatedUserID;
        private DateTime pri_dt_CreatedDateTime;
        private int pri_int_ChangedUserID;
        private DateTime pri_dt_ChangedDateTime;

        private int pri_int_Customer_ID;
        private string pri_str_Customer_Number = "";
        private string pri_str_Customer_Name1 = "";
        private string pri_str_Customer_Name2 = "";
        private string pri_str_Street = "";
        private string pri_str_Street_Number = "";
        private string pri_str_ZIP = "";
        private string pri_str_City = "";
        private string pri_str_Country = "";

        public int pub_int_ID { get { return pri_int_ID; } set { pri_int_ID = value; } }
        public int pub_int_CreatedUserID { get { return pri_int_CreatedUserID; } set { pri_int_CreatedUserID = value; } }
        public DateTime pub_dt_CreatedDateTime { get { return pri_dt_CreatedDateTime; } set { pri_dt_CreatedDateTime = value; } }
        public int pub_int_ChangedUserID { get { return pri_int_ChangedUserID; } set { pri_int_ChangedUserID = value; } }
        public DateTime pub_dt_ChangedDateTime { get { return pri_dt_ChangedDateTime; } set { pri_dt_ChangedDateTime = value; } }

        public int pub_int_Customer_ID { get { return pri_int_Customer_ID; } set { pri_int_Customer_ID = value; } }
        public string pub_str_Customer_Number { get { return pri_str_Customer_Number; } set { pri_str_Customer_Number = value; } }
        public string pub_str_Customer_Name1 { get { return pri_str_Customer_Name1; } set { pri_str_Customer_Name1 = value; } }
        public string pub_str_Customer_Name2 { get { return pri_str_Customer_Name2; } set { pri_str_Customer_Name2 = value; } }
        public string pub_str_Street { get { return pri_str_Street; } set { pri_str_Street = value; } }
        public string pub_str_Street_Number { get { return pri_str_Street_Number; } set { pri_str_Street_Number = value; } }
        public string pub_str_ZIP { get { return pri_str_ZIP; } set { pri_str_ZIP = value; } }
        public string pub_str_City { get { return pri_str_City; } set { pri_str_City = value; } }
        public string pub_str_Country { get { return pri_str_Country; } set { pri_str_Country = value; } }
    }
    //Project
    public class Omni_Class_Project_Data_Depending_Customer
    {
        /// <summary>
        /// Project record linked to its customer only through pub_int_Customer_ID. Its DateTime
        /// fields hold DateTime.MinValue until set.
        /// </summary>
        private int pri_int_ID;
        private int pri_int_CreatedUserID;
        private DateTime pri_dt_CreatedDateTime;
        private int pri_int_ChangedUserID;
        private DateTime pri_dt_ChangedDateTime;

        private int pri_int_Project_ID;
        private string pri_str_Project_Number = "";
        private int pri_int_Customer_ID;
        private DateTime pri_datetime_Project_Date;

        public int pub_int_ID { get { return pri_int_ID; } set { pri_int_ID = value; } }
        public int pub_int_CreatedUserID { get { return pri_int_CreatedUserID; } set { pri_int_CreatedUserID = value; } }
        public DateTime pub_dt_CreatedDateTime { get { return pri_dt_CreatedDateTime; } set { pri_dt_CreatedDateTime = value; } }
        public int pub_int_ChangedUserID { get { return pri_int_ChangedUserID; } set { pri_int_ChangedUserID = value; } }
        public DateTime pub_dt_ChangedDateTime { get { return pri_dt_ChangedDateTime; } set { pri_dt_ChangedDateTime = value; } }

        public int pub_int_Project_ID { get { return pri_int_Project_ID; } set { pri_int_Project_ID = value; } }
        public string pub_str_Project_Number { get { return pri_str_Project_Number; } set { pri_str_Project_Number = value; } }
        public int pub_int_Customer_ID { get { return pri_int_Customer_ID; } set { pri_int_Customer_ID = value; } }
        public DateTime pub_datetime_Project_Date { get { return pri_datetime_Project_Date; } set { pri_datetime_Project_Date = value; } }

    }
    //Order
    public class Omni_Class_Order_Data_Depending_Project
    {
        /// <summary>
        /// Order record linked to its project only through pub_int_Project_ID. AddOrder fills the
        /// order ID, number and project link alongside the audit pairs.
        /// </summary>
        private int pri_int_ID;
        private int pri_int_CreatedUserID;
        private DateTime pri_dt_CreatedDateTime;
        private int pri_int_ChangedUserID;
        private DateTime pri_dt_ChangedDateTime;

        private int pri_int_Order_ID;
        private string pri_str_Order_Number = "";
        private int pri_int_Project_ID;

        public int pub_int_ID { get { return pri_int_ID; } set { pri_int_ID = value; } }
        public int pub_int_CreatedUserID { get { return pri_int_CreatedUserID; } set { pri_int_CreatedUserID = value; } }
        public DateTime pub_dt_CreatedDateTime { get { return pri_dt_CreatedDateTime; } set { pri_dt_CreatedDateTime = value; } }
        public int pub_int_ChangedUserID { get { return pri_int_ChangedUserID; } set { pri_int_ChangedUserID = value; } }
        public DateTime pub_dt_ChangedDateTime { get { return pri_dt_ChangedDateTime; } set { pri_dt_ChangedDateTime = value; } }

        public int pub_int_Order_ID { get { return pri_int_Order_ID; } set { pri_int_Order_ID = value; } }
        public string pub_str_Order_Number { get { return pri_str_Order_Number; } set { pri_str_Order_Number = value; } }
        public int pub_int_Project_ID { get { return pri_int_Project_ID; } set { pri_int_Project_ID = value; } }
    }
    //Order Item Relation
    public class Omni_Class_Item_Data_Depending_Order
    {
        /// <summary>
        /// Order-item relation record holding only the two linked IDs and the audit pairs. Its own
        /// relation ID exists only as the dictionary key used by AddOrderItemRelation.
        /// </summary>
        private int pri_int_ID;
        private int pri_int_CreatedUserID;
        private DateTime pri_dt_CreatedDateTime;
        private int pri_int_ChangedUserID;
        private DateTime pri_dt_ChangedDateTime;

        private int pri_int_Item_ID;
        private int pri_int_Order_ID;

        public int pub_int_ID { get { return pri_int_ID; } set { pri_int_ID = value; } }
        public int pub_int_CreatedUserID { get { return pri_int_CreatedUserID; } set { pri_int_CreatedUserID = value; } }
        public DateTime pub_dt_CreatedDateTime { get { return pri_dt_CreatedDateTime; } set { pri_dt_CreatedDateTime = value; } }
        public int pub_int_ChangedUserID { get { return pri_int_ChangedUserID; } set { pri_int_ChangedUserID = value; } }
        public DateTime pub_dt_ChangedDateTime { get { return pri_dt_ChangedDateTime; } set { pri_dt_ChangedDateTime = value; } }

        public int pub_int_Item_ID { get { return pri_int_Item_ID; } set { pri_int_Item_ID = value; } }
        public int pub_int_Order_ID { get { return pri_int_Order_ID; } set { pri_int_Order_ID = value; } }
    }
}
