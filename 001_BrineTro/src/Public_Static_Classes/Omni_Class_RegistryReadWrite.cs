using System;
using Microsoft.Win32;
using BrineTro.Models;

namespace BrineTro.Public_Static_Classes
{
    /// <summary>
    /// Reads the connection settings of the library from the registry of the current user, under
    /// HKEY_CURRENT_USER\Software\BrineTro\MySQL\&lt;database key in lower case&gt;.
    /// </summary>
    public static class Omni_Class_RegistryReadWrite
    {
        private const string pri_const_str_MySQLKey = @"Software\BrineTro\MySQL\";

        /// <summary>
        /// Returns the values AppServer, MySQLServer, MySQLDatabase, MySQLPort (DWORD), MySQLUser,
        /// MySQLPassword and XMLFile of the given database key. The key is lower-cased first, so
        /// "Dorlefen" and "dorlefen" read the same settings. The password comes back as stored,
        /// that is encoded with Omni_Class_Crypt.SerializeBase64Omni. A missing value stays null
        /// (the port 0). A missing key throws, and so does a value of the wrong kind: the callers
        /// let that failure reach their own callers.
        /// </summary>
        public static Omni_Class_MySQLAddress MySQLAddressRead(string Database)
        {
            string str_Key = pri_const_str_MySQLKey + Database.ToLowerInvariant();

            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(str_Key))
            {
                if (key == null)
                {
                    throw new InvalidOperationException("Registry key HKEY_CURRENT_USER\\" + str_Key + " not found.");
                }

                Omni_Class_MySQLAddress MySQLAddress = new Omni_Class_MySQLAddress();
                MySQLAddress.pub_str_AppServer = (string)key.GetValue("AppServer");
                MySQLAddress.pub_str_MySQLServer = (string)key.GetValue("MySQLServer");
                MySQLAddress.pub_str_MySQLDatabase = (string)key.GetValue("MySQLDatabase");
                MySQLAddress.pub_uint_MySQLPort = Convert.ToUInt32(key.GetValue("MySQLPort"));
                MySQLAddress.pub_str_MySQLUser = (string)key.GetValue("MySQLUser");
                MySQLAddress.pub_str_MySQLPassword = (string)key.GetValue("MySQLPassword");
                MySQLAddress.pub_str_XMLFile = (string)key.GetValue("XMLFile");
                return MySQLAddress;
            }
        }
    }
}
