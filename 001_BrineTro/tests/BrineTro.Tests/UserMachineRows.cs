// Rows that the user, message and workstation tests make for themselves, each with a
// number of its own (TestSettings.UniqueNumber).
using System;
using System.Net;
using System.Net.Sockets;
using BrineTro.Public_Classes;
using BrineTro.Public_Static_Classes;
using Microsoft.Win32;

namespace BrineTro.Tests
{
    internal static class UserMachineRows
    {
        /// <summary>An o_user row; password, PIN and chip key are stored encoded as the library stores them.</summary>
        public static int NewUser(out string UserName, string Forename = "Max", string Surname = "Muster",
            string Password = null, string PIN = null, string ChipKey = null, int RightsID = 0)
        {
            int id = TestSettings.UniqueNumber();
            UserName = "user" + id;
            TestSettings.Exec("INSERT INTO o_user (UserID, UserName, UserForename, UserSurname, UserPassword, UserPIN, UserChipkey, UserRightsID) " +
                              "VALUES (@UserID, @UserName, @UserForename, @UserSurname, @UserPassword, @UserPIN, @UserChipkey, @UserRightsID)",
                "@UserID", id, "@UserName", UserName,
                "@UserForename", (object)Forename ?? DBNull.Value, "@UserSurname", (object)Surname ?? DBNull.Value,
                "@UserPassword", Encoded(Password), "@UserPIN", Encoded(PIN), "@UserChipkey", Encoded(ChipKey),
                "@UserRightsID", RightsID == 0 ? (object)DBNull.Value : RightsID);
            return id;
        }

        /// <summary>An o_user_rights row (its right columns stay at their default).</summary>
        public static int NewRights(string RightsName)
        {
            int id = TestSettings.UniqueNumber();
            TestSettings.Exec("INSERT INTO o_user_rights (RightsID, RightsName) VALUES (@RightsID, @RightsName)",
                "@RightsID", id, "@RightsName", RightsName);
            return id;
        }

        /// <summary>An o_machine row of another workstation, by name.</summary>
        public static int NewMachine(out string Machine, string DisplayName)
        {
            Machine = "ST-" + TestSettings.UniqueNumber();
            TestSettings.Exec("INSERT INTO o_machine (Machine, DisplayName) VALUES (@Machine, @DisplayName)",
                "@Machine", Machine, "@DisplayName", DisplayName);
            return Convert.ToInt32(TestSettings.Scalar("SELECT ID FROM o_machine WHERE Machine = @Machine", "@Machine", Machine));
        }

        /// <summary>
        /// The row of this computer (Environment.MachineName), made the way a station makes it on its
        /// first start when it is missing.
        /// </summary>
        public static int ThisMachineID()
        {
            new Omni_Class_MachineData().InternetAccessWriteFirstTime(true);
            return Convert.ToInt32(TestSettings.Scalar("SELECT MIN(ID) FROM o_machine WHERE Machine = @Machine",
                "@Machine", Environment.MachineName));
        }

        /// <summary>A local port that nothing listens on.</summary>
        public static uint ClosedPort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            uint port = (uint)((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Registry settings of a database key whose server is this machine on a closed port.</summary>
        public static string ClosedRegistryDatabase()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\BrineTro\MySQL\closedport"))
            {
                key.SetValue("AppServer", TestSettings.AppServer);
                key.SetValue("MySQLServer", "127.0.0.1");
                key.SetValue("MySQLDatabase", "dorlefen");
                key.SetValue("MySQLPort", (int)ClosedPort(), RegistryValueKind.DWord);
                key.SetValue("MySQLUser", "brinetro");
                key.SetValue("MySQLPassword", Omni_Class_Crypt.SerializeBase64Omni(TestSettings.Password));
                key.SetValue("XMLFile", "");
            }
            return "ClosedPort";
        }

        private static object Encoded(string value)
        {
            return value == null ? (object)DBNull.Value : Omni_Class_Crypt.SerializeBase64Omni(value);
        }
    }
}
