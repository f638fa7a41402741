namespace BrineTro.Models
{
    /// <summary>
    /// Quantity counters of one order item. Every field is a plain int that no code here derives
    /// from the others.
    /// </summary>
    public class Omni_Model_Item_Quantities
    {
        private int pri_int_Order_Item_ID = 0;
        /// <summary>
        /// Number of the orderitem id
        /// </summary>
        public int pub_int_Order_Item_ID
        {
            set { pri_int_Order_Item_ID = value; }
            get { return pri_int_Order_Item_ID; }
        }

        private int pri_int_Order_Item_Order_Quantity = 0;
        /// <summary>
        /// Number of orderd orderitems
        /// </summary>
        public int pub_int_Order_Item_Order_Quantity
        {
            set { pri_int_Order_Item_Order_Quantity = value; }
            get { return pri_int_Order_Item_Order_Quantity; }
        }

        private int pri_int_Order_Item_Produce_Quantity = 0;
        /// <summary>
        /// Number of produced orderitems
        /// </summary>
        public int pub_int_Order_Item_Produce_Quantity
        {
            set { pri_int_Order_Item_Produce_Quantity = value; }
            get { return pri_int_Order_Item_Produce_Quantity; }
        }

        /// <summary>
        /// Not computed from the order and produced quantities; whoever fills the object must keep
        /// it consistent, for example 100 ordered and 40 produced giving 60 open.
        /// </summary>
        private int pri_int_Order_Item_Open_Quantity = 0;
        /// <summary>
        /// Number of open orderitems
        /// </summary>
        public int pub_int_Order_Item_Open_Quantity
        {
            set { pri_int_Order_Item_Open_Quantity = value; }
            get { return pri_int_Order_Item_Open_Quantity; }
        }

        /// <summary>
        /// The backing field name drops "Per" while the property keeps it; serializers and mappers
        /// see only the property name.
        /// </summary>
        private int pri_int_Order_Item_User_Quantity = 0;
        /// <summary>
        /// Number of open orderitems per user
        /// </summary>
        public int pub_int_Order_Item_Per_User_Quantity
        {
            set { pri_int_Order_Item_User_Quantity = value; }
            get { return pri_int_Order_Item_User_Quantity; }
        }

        /// <summary>
        /// As with the user count, the field name and the property name differ.
        /// </summary>
        private int pri_int_Order_Item_Machine_Quantity = 0;
        /// <summary>
        /// Number of open orderitems per machine
        /// </summary>
        public int pub_int_Order_Item_Per_Machine_Quantity
        {
            set { pri_int_Order_Item_Machine_Quantity = value; }
            get { return pri_int_Order_Item_Machine_Quantity; }
        }

        private int pri_int_Order_Item_Per_Day_Quantity = 0;
        /// <summary>
        /// Number of quantity per day of orderitems
        /// </summary>
        public int pub_int_Order_Item_Per_Day_Quantity
        {
            set { pri_int_Order_Item_Per_Day_Quantity = value; }
            get { return pri_int_Order_Item_Per_Day_Quantity; }
        }

        /// <summary>
        /// Sums all users, whereas pub_int_Order_Item_Per_Day_Quantity counts just this item's day
        /// total.
        /// </summary>
        private int pri_int_Order_Items_Per_Day_Overall_Quantity = 0;
        /// <summary>
        /// Number of overall (all user) quantity per day
        /// </summary>
        public int pub_int_Order_Items_Per_Day_Overall_Quantity
        {
            set { pri_int_Order_Items_Per_Day_Overall_Quantity = value; }
            get { return pri_int_Order_Items_Per_Day_Overall_Quantity; }
        }
    }
}
