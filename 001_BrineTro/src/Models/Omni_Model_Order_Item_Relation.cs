using System;

namespace BrineTro.Models
{
    /// <summary>
    /// Links an order item to its item and order and carries the same production state as the
    /// end-test produce model, without item and order numbers.
    /// </summary>
    public class Omni_Model_Order_Item_Relation
    {
        private int pri_int_OrderItemID = 0;
        /// <summary>
        /// ID of OrderItem
        /// </summary>
        public int pub_int_OrderItemID
        {
            set { pri_int_OrderItemID = value; }
            get { return pri_int_OrderItemID; }
        }

        private int pri_int_ItemID = 0;
        /// <summary>
        /// ID of Item
        /// </summary>
        public int pub_int_ItemID
        {
            set { pri_int_ItemID = value; }
            get { return pri_int_ItemID; }
        }

        private int pri_int_OrderID = 0;
        /// <summary>
        /// ID of Order
        /// </summary>
        public int pub_int_OrderID
        {
            set { pri_int_OrderID = value; }
            get { return pri_int_OrderID; }
        }

        private bool pri_bool_CanProduce = false;
        /// <summary>
        /// Flag if the item can be produced on the machine (all required station running?)
        /// </summary>
        public bool pub_bool_CanProduce
        {
            set { pri_bool_CanProduce = value; }
            get { return pri_bool_CanProduce; }
        }

        /// <summary>
        /// No check ties start and stop together or to the quantity.
        /// </summary>
        private long pri_long_SerialStart = 0;
        /// <summary>
        /// Start serial number
        /// </summary>
        public long pub_long_SerialStart
        {
            set { pri_long_SerialStart = value; }
            get { return pri_long_SerialStart; }
        }

        private long pri_long_SerialStop = 0;
        /// <summary>
        /// Stop serial number
        /// </summary>
        public long pub_long_SerialStop
        {
            set { pri_long_SerialStop = value; }
            get { return pri_long_SerialStop; }
        }

        private bool pri_bool_StartProduce = false;
        /// <summary>
        /// Flag for stop or start
        /// true start
        /// false stop
        /// </summary>
        public bool pub_bool_StartProduce
        {
            set { pri_bool_StartProduce = value; }
            get { return pri_bool_StartProduce; }
        }

        /// <summary>
        /// DateTime.MinValue stands for not yet started.
        /// </summary>
        private DateTime pri_datetime_StartProduce = new DateTime();
        /// <summary>
        /// Date when produce is started
        /// </summary>
        public DateTime pub_datetime_StartProduce
        {
            set { pri_datetime_StartProduce = value; }
            get { return pri_datetime_StartProduce; }
        }

        private bool pri_bool_EndProduce = false;
        /// <summary>
        /// Flag for producing ended
        /// true === end
        /// false === not ended
        /// </summary>
        public bool pub_bool_EndProduce
        {
            set { pri_bool_EndProduce = value; }
            get { return pri_bool_EndProduce; }
        }

        /// <summary>
        /// DateTime.MinValue stands for not yet ended.
        /// </summary>
        private DateTime pri_datetime_EndProduce = new DateTime();
        /// <summary>
        /// Date when produce is ended
        /// </summary>
        public DateTime pub_datetime_EndProduce
        {
            set { pri_datetime_EndProduce = value; }
            get { return pri_datetime_EndProduce; }
        }

        private int pri_int_QuantityOpen = 0;
        /// <summary>
        /// Quantity of open items to produce
        /// </summary>
        public int pub_int_QuantityOpen
        {
            set { pri_int_QuantityOpen = value; }
            get { return pri_int_QuantityOpen; }
        }

        private int pri_int_Quantity = 0;
        /// <summary>
        /// Quantity of items to produce
        /// </summary>
        public int pub_int_Quantity
        {
            set { pri_int_Quantity = value; }
            get { return pri_int_Quantity; }
        }
    }
}
