/*
 * Groups an item ID and image ID with a value named Cell_CenterTap_NTC and with column, row, span,
 * thickness and margin integers. There is no logic or validation; each property is a plain field
 * wrapper.
 */
namespace BrineTro.Models
{
    public class Omni_Model_Cell_CenterTap_NTC
    {
        /// <summary>
        /// new int() is 0, so every property here, spans included, reads 0 until assigned; a span
        /// stays 0 unless a caller sets it.
        /// </summary>
        private int pri_int_ItemID = new int();
        private int pri_int_ImageID = new int();
        private int pri_int_Cell_CenterTap_NTC = new int();
        private int pri_int_Column = new int();
        private int pri_int_ColumnSpan = new int();
        private int pri_int_Row = new int();
        private int pri_int_RowSpan = new int();
        private int pri_int_Thickness = new int();
        private int pri_int_Margin = new int();

        public int pub_int_ItemID { get => pri_int_ItemID; set => pri_int_ItemID = value; }
        public int pub_int_ImageID { get => pri_int_ImageID; set => pri_int_ImageID = value; }
        public int pub_int_Cell_CenterTap_NTC { get => pri_int_Cell_CenterTap_NTC; set => pri_int_Cell_CenterTap_NTC = value; }
        public int pub_int_Column { get => pri_int_Column; set => pri_int_Column = value; }
        public int pub_int_ColumnSpan { get => pri_int_ColumnSpan; set => pri_int_ColumnSpan = value; }
        public int pub_int_Row { get => pri_int_Row; set => pri_int_Row = value; }
        public int pub_int_RowSpan { get => pri_int_RowSpan; set => pri_int_RowSpan = value; }
        public int pub_int_Thickness { get => pri_int_Thickness; set => pri_int_Thickness = value; }
        public int pub_int_Margin { get => pri_int_Margin; set => pri_int_Margin = value; }
    }
}
