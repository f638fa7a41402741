using System;

namespace BrineTro.Public_Static_Classes
{
    /// <summary>
    /// Tolerant conversions of database text (DataRow values after ToString, where NULL gives "").
    /// None of them throws: a value that cannot be read gives 0, "", false or DateTime.MinValue.
    /// </summary>
    public static class Omni_Class_Convert
    {
        /// <summary>
        /// Parses a whole number in the current culture. Null, "", text and values out of range
        /// give 0.
        /// </summary>
        public static int ToInt32(string value)
        {
            int int_Result = 0;
            int.TryParse(value, out int_Result);
            return int_Result;
        }

        /// <summary>
        /// Returns the text unchanged; null gives "".
        /// </summary>
        public static string ToString(string value)
        {
            return value ?? "";
        }

        /// <summary>
        /// Accepts "1" or "true" in any letter case (MySql returns TINYINT(1) as "True"). Anything
        /// else, including null and "", gives false.
        /// </summary>
        public static bool ToBool(string value)
        {
            return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Parses a date and time in the current culture, the form DateTime.ToString writes. Null,
        /// "" and unreadable text give DateTime.MinValue.
        /// </summary>
        public static DateTime ToDateTime(string value)
        {
            DateTime dt_Result = DateTime.MinValue;
            DateTime.TryParse(value, out dt_Result);
            return dt_Result;
        }
    }
}
