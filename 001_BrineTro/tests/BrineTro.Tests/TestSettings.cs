// Shared setup of the library's tests: the settings that a station's setup writes (the registry address that
// Omni_Class_RegistryReadWrite.MySQLAddressRead("Dorlefen") reads, and the o_database_server rows), pointing at
// the MariaDB that .ci/run started on this machine (port BRINETRO_DB_PORT, default 3306).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrineTro.Models;
using BrineTro.Public_Classes;
using BrineTro.Public_Static_Classes;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrineTro.Tests
{
    public static class TestSettings
    {
        public const string Password = "brinetro";
        public static readonly uint Port = uint.Parse(Environment.GetEnvironmentVariable("BRINETRO_DB_PORT") ?? "3306");
        public static readonly string AppServer = Path.Combine(Path.GetTempPath(), "brinetro-appserver");
        /// <summary>The servers the library names by key; each points back at the local dorlefen database.</summary>
        public static readonly int[] ServerIDs = { 1, 3, 5, 7, 9 };
        private static bool applied;

        public static void Apply()
        {
            if (applied) return;
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\BrineTro\MySQL\dorlefen"))
            {
                key.SetValue("AppServer", AppServer);
                key.SetValue("MySQLServer", "127.0.0.1");
                key.SetValue("MySQLDatabase", "dorlefen");
                key.SetValue("MySQLPort", (int)Port, RegistryValueKind.DWord);
                key.SetValue("MySQLUser", "brinetro");
                key.SetValue("MySQLPassword", Omni_Class_Crypt.SerializeBase64Omni(Password));
                key.SetValue("XMLFile", "");
            }
            foreach (int id in ServerIDs)
            {
                Exec("DELETE FROM o_database_server WHERE Server_ID = @Server_ID", "@Server_ID", id);
                Exec("INSERT INTO o_database_server (Server_ID, Description, `Database`, IP, Port, User, Password) " +
                     "VALUES (@Server_ID, @Description, 'dorlefen', '127.0.0.1', @Port, 'brinetro', @Password)",
                     "@Server_ID", id, "@Description", "Server " + id, "@Port", Port,
                     "@Password", Omni_Class_Crypt.SerializeBase64Omni(Password));
            }
            applied = true;
        }

        /// <summary>Runs one statement on the registry database, with name/value pairs as parameters.</summary>
        public static int Exec(string sql, params object[] nameValuePairs)
        {
            return new Omni_Class_MySQL().ExecuteNonQuery("Dorlefen", Parameters(nameValuePairs), sql);
        }

        /// <summary>First column of the first row of a query on the registry database ("" when none).</summary>
        public static string Scalar(string sql, params object[] nameValuePairs)
        {
            return new Omni_Class_MySQL().ExecuteReaderFirstResultFirstColumnWithParameters("Dorlefen", Parameters(nameValuePairs), sql);
        }

        public static List<MySQLParameter> Parameters(params object[] nameValuePairs)
        {
            return Enumerable.Range(0, nameValuePairs.Length / 2)
                .Select(i => new MySQLParameter { ParameterName = (string)nameValuePairs[2 * i], ParameterValue = nameValuePairs[2 * i + 1] })
                .ToList();
        }

        /// <summary>A number no other test run has used yet, for the rows a test makes.</summary>
        public static int UniqueNumber()
        {
            return (int)(DateTime.UtcNow.Ticks / 10000 % 1000000000) + System.Threading.Interlocked.Increment(ref counter);
        }
        private static int counter;
    }

    /// <summary>Base of the tests that work on the database: applies the settings first.</summary>
    public abstract class DatabaseTest
    {
        protected DatabaseTest()
        {
            TestSettings.Apply();
        }
    }
}
