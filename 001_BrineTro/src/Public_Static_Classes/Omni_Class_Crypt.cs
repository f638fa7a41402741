using System;
using System.Text;

namespace BrineTro.Public_Static_Classes
{
    /// <summary>
    /// The encoding in which the library stores passwords, PINs and chip keys (registry value
    /// MySQLPassword, o_database_server.Password, o_user.UserPassword / UserPIN / UserChipkey):
    /// the text as UTF-8 bytes, written as standard Base64 (RFC 4648, with '=' padding, no line
    /// breaks). It is an encoding, not an encryption: it only keeps the values from being stored
    /// as plain text. The same input always gives the same output, so an encoded value can be
    /// compared in SQL, and DeserializeBase64Omni undoes SerializeBase64Omni.
    /// Example: "brinetro" is stored as "YnJpbmV0cm8=".
    /// </summary>
    public static class Omni_Class_Crypt
    {
        /// <summary>
        /// Encodes the text for storage. "" gives "". Null throws.
        /// </summary>
        public static string SerializeBase64Omni(string value)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
        }

        /// <summary>
        /// Decodes a stored value back to the text. "" gives "". Null or a value that is not
        /// Base64 throws (FormatException), which the callers catch as a failed connection or
        /// login.
        /// </summary>
        public static string DeserializeBase64Omni(string value)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(value));
        }
    }
}
