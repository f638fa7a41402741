/*
 * Holds one measurement record as an integer item ID and a set of string properties, with no logic
 * beyond plain get and set. Every value is kept as a string, including the measured values, the
 * paired fail and deviation values and the date-time, so any parsing or formatting is left to the
 * code that fills or reads the object.
 */
namespace BrineTro.Models
{
    /// <summary>
    /// Mutable record with no constructor or validation, so callers can set any property in any
    /// order and read it back unchanged.
    /// </summary>
    public class Omni_Model_Measure
    {
        /// <summary>
        /// Defaults to 0 until pub_int_ItemID is set, so a 0 cannot be told apart from an ID that
        /// was never assigned.
        /// </summary>
        int pri_int_ItemID;
        /// <summary>
        /// Every string field starts as an empty string, so a fresh instance returns "" rather than
        /// null from each getter; a setter given null stores it, and the getter then returns null.
        /// </summary>
        string pri_str_Message = "";
        string pri_str_Name = "";
        string pri_str_Connection = "";
        /// <summary>
        /// Unlike the other string fields, this one is exposed through the expression-bodied
        /// pub_str_MeasureType at the end of the class, and it has no counterpart in
        /// Omni_Model_Measure1 or Omni_Model_Measure2.
        /// </summary>
        string pri_str_MeasureType = "";
        string pri_str_Content = "";
        /// <summary>
        /// Measured values stay as text, so a value such as "12,5" or "12.5" is stored exactly as
        /// given and no numeric range is checked.
        /// </summary>
        string pri_str_Measure = "";
        string pri_str_Measure1 = "";
        /// <summary>
        /// The _1 and _2 fail and deviation values are independent strings; nothing here keeps them
        /// in order or ties one to the other.
        /// </summary>
        string pri_str_Fail_Value_1 = "";
        string pri_str_Fail_Value_2 = "";
        string pri_str_deviation_Value_1 = "";
        string pri_str_deviation_Value_2 = "";
        string pri_str_SerialNumber = "";
        string pri_str_Referenz = "";
        string pri_str_Titel = "";
        /// <summary>
        /// Date and time are kept as a string with no format enforced, so sorting or comparing
        /// instances by this field depends on the text the caller writes.
        /// </summary>
        string pri_str_DateTime = "";
        string pri_str_Omni_Item_Number = "";
        string pri_str_Speed = "";

        public string pub_str_Message
        {
            get
            {
                return pri_str_Message;
            }

            set
            {
                pri_str_Message = value;
            }
        }
        public string pub_str_Name
        {
            get
            {
                return pri_str_Name;
            }

            set
            {
                pri_str_Name = value;
            }
        }
        public string pub_str_Connection
        {
            get
            {
                return pri_str_Connection;
            }

            set
            {
                pri_str_Connection = value;
            }
        }
        public string pub_str_Content
        {
            get
            {
                return pri_str_Content;
            }

            set
            {
                pri_str_Content = value;
            }
        }
        public string pub_str_Measure
        {
            get
            {
                return pri_str_Measure;
            }

            set
            {
                pri_str_Measure = value;
            }
        }
        public string pub_str_Measure1
        {
            get
            {
                return pri_str_Measure1;
            }

            set
            {
                pri_str_Measure1 = value;
            }
        }
        public string pub_str_Fail_Value_1
        {
            get
            {
                return pri_str_Fail_Value_1;
            }

            set
            {
                pri_str_Fail_Value_1 = value;
            }
        }
        public string pub_str_Fail_Value_2
        {
            get
            {
                return pri_str_Fail_Value_2;
            }

            set
            {
                pri_str_Fail_Value_2 = value;
            }
        }
        public string pub_str_deviation_Value_1
        {
            get
            {
                return pri_str_deviation_Value_1;
            }

            set
            {
                pri_str_deviation_Value_1 = value;
            }
        }
        public string pub_str_deviation_Value_2
        {
            get
            {
                return pri_str_deviation_Value_2;
            }

            set
            {
                pri_str_deviation_Value_2 = value;
            }
        }
        public string pub_str_SerialNumber
        {
            get
            {
                return pri_str_SerialNumber;
            }

            set
            {
                pri_str_SerialNumber = value;
            }
        }
        public int pub_int_ItemID
        {
            get
            {
                return pri_int_ItemID;
            }

            set
            {
                pri_int_ItemID = value;
            }
        }
        public string pub_str_Referenz
        {
            get
            {
                return pri_str_Referenz;
            }

            set
            {
                pri_str_Referenz = value;
            }
        }
        public string pub_str_Titel
        {
            get
            {
                return pri_str_Titel;
            }

            set
            {
                pri_str_Titel = value;
            }
        }
        public string pub_str_DateTime
        {
            get
            {
                return pri_str_DateTime;
            }

            set
            {
                pri_str_DateTime = value;
            }
        }
        public string pub_str_Omni_Item_Number
        {
            get
            {
                return pri_str_Omni_Item_Number;
            }

            set
            {
                pri_str_Omni_Item_Number = value;
            }
        }

        public string pub_str_MeasureType { get => pri_str_MeasureType; set => pri_str_MeasureType = value; }
        public string pub_str_Speed { get => pri_str_Speed; set => pri_str_Speed = value; }
    }
}
