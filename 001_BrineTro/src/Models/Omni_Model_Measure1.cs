/*
 * Holds a measurement record with the same string fields and integer item ID as
 * Omni_Model_Measure, except for the measure type, and does nothing beyond storing and returning
 * them. All values are plain text, including the measured numbers and the date-time, so any
 * conversion happens in the code that fills or reads the object.
 */
namespace BrineTro.Models
{
    /// <summary>
    /// This class declares no base type or interface shared with Omni_Model_Measure, so moving data
    /// between the two means copying each property by hand, and pub_str_MeasureType has nowhere to
    /// go.
    /// </summary>
    public class Omni_Model_Measure1
    {
        /// <summary>
        /// Defaults to 0 until set, so an unassigned item ID reads as 0.
        /// </summary>
        int pri_int_ItemID;
        /// <summary>
        /// String fields start empty, so a new instance never returns null, but a setter passed
        /// null stores null.
        /// </summary>
        string pri_str_Message = "";
        string pri_str_Connection = "";
        string pri_str_Name = "";
        string pri_str_Content = "";
        /// <summary>
        /// Measured values are text with no range or number check; whatever string is set comes
        /// back unchanged.
        /// </summary>
        string pri_str_Measure = "";
        string pri_str_Measure1 = "";
        /// <summary>
        /// The numbered fail and deviation pairs are separate strings, with no rule linking the
        /// first to the second.
        /// </summary>
        string pri_str_Fail_Value_1 = "";
        string pri_str_Fail_Value_2 = "";
        string pri_str_deviation_Value_1 = "";
        string pri_str_deviation_Value_2 = "";
        string pri_str_SerialNumber = "";
        string pri_str_Referenz = "";
        string pri_str_Titel = "";
        /// <summary>
        /// No date format is enforced here, so comparing records by this field depends on callers
        /// writing a consistent text form.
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
        /// <summary>
        /// Holds the same kind of name value as the other measure models; the getter returns ""
        /// until it is set.
        /// </summary>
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

        /// <summary>
        /// Speed is stored as a string like the other values, so a numeric speed must be formatted
        /// by the caller before it is set.
        /// </summary>
        public string pub_str_Speed { get => pri_str_Speed; set => pri_str_Speed = value; }
    }
}
