// Table IDs and sequence numbers (Omni_Class_NewID.GetNewID, Omni_Class_TAN.GetSetTan) in
// o_tan of the registry database and in `tan` of a server from o_database_server.
using System;
using System.Threading;
using BrineTro.Public_Classes;
using MySql.Data.MySqlClient;
using Xunit;

namespace BrineTro.Tests
{
    /// <summary>
    /// GetNewID and GetSetTan both count on the row whose TableName is "ID_" plus the given table.
    /// </summary>
    public class NewIDAndTanTests : DatabaseTest
    {
        [Fact]
        public void GetNewID_StartsAtOne_ThenCountsUpAndStores()
        {
            string table = "t_newid_" + TestSettings.UniqueNumber();

            // The first call for an unknown key returns 1 and creates the row. The next call
            // counts on from that row.
            Assert.Equal(1, new Omni_Class_NewID().GetNewID(table));
            Assert.Equal(2, new Omni_Class_NewID().GetNewID(table));
            // The row holds the last number handed out. Scalar returns it as text.
            Assert.Equal("2", TestSettings.Scalar("SELECT IDValue FROM o_tan WHERE TableName = @TableName", "@TableName", "ID_" + table));
        }

        [Fact]
        public void GetSetTan_CountsOnTheSameKeysAsGetNewID()
        {
            string table = "t_tan_" + TestSettings.UniqueNumber();
            // The row is seeded at 41, so GetSetTan returns 42 and GetNewID then 43 from the same
            // row.
            TestSettings.Exec("INSERT INTO o_tan (TableName, IDValue) VALUES (@TableName, 41)", "@TableName", "ID_" + table);

            Assert.Equal(42, new Omni_Class_TAN().GetSetTan(table));
            Assert.Equal(43, new Omni_Class_NewID().GetNewID(table));
            // A key with no row starts at 1.
            Assert.Equal(1, new Omni_Class_TAN().GetSetTan(table + "_new"));
        }

        [Fact]
        public void GetSetTan_OnAServer_UsesItsTanTable()
        {
            string table = "t_servertan_" + TestSettings.UniqueNumber();
            Omni_Class_TAN tan = new Omni_Class_TAN();

            // Both server overloads, by ID 3 and by model, count on one row in `tan` of that
            // server.
            Assert.Equal(1, tan.GetSetTan(table, 3));
            Assert.Equal(2, tan.GetSetTan(table, new Omni_Class_MySQL().Get_SQLServer(3)));
            Assert.Equal("2", TestSettings.Scalar("SELECT IDValue FROM tan WHERE TableName = @TableName", "@TableName", "ID_" + table));
            // Scalar gives an empty string when no row is found, so o_tan was left untouched.
            Assert.Equal("", TestSettings.Scalar("SELECT IDValue FROM o_tan WHERE TableName = @TableName", "@TableName", "ID_" + table));
        }

        [Fact]
        public void ANumberAnotherClientIsTaking_IsNotHandedOutAgain()
        {
            string table = "t_busy_" + TestSettings.UniqueNumber();
            TestSettings.Exec("INSERT INTO o_tan (TableName, IDValue) VALUES (@TableName, 1)", "@TableName", "ID_" + table);
            TestSettings.Exec("INSERT INTO tan (TableName, IDValue) VALUES (@TableName, 1)", "@TableName", "ID_" + table);
            // Both tables start the key at 1. Each case below lets the other client raise the
            // count by one before the call returns.
            string countUp = "UPDATE {0} SET IDValue = IDValue + 1 WHERE TableName = @TableName";

            // The other client's uncommitted update takes the row to 2. GetNewID must wait for the
            // commit and return 3, not 2.
            Assert.Equal(3, WhileAnotherClientWrites(string.Format(countUp, "o_tan"), table, () => new Omni_Class_NewID().GetNewID(table)));
            // The row is now 3 in o_tan. The other client makes it 4, so GetSetTan returns 5.
            Assert.Equal(5, WhileAnotherClientWrites(string.Format(countUp, "o_tan"), table, () => new Omni_Class_TAN().GetSetTan(table)));
            Assert.Equal(3, WhileAnotherClientWrites(string.Format(countUp, "tan"), table, () => new Omni_Class_TAN().GetSetTan(table, 3)));
            // The other client inserts the new key at 1. The call is expected to return 2 by
            // counting on the committed row instead of starting its own row at 1.
            Assert.Equal(2, WhileAnotherClientWrites("INSERT INTO o_tan (TableName, IDValue) VALUES (@TableName, 1)", table + "_new", () => new Omni_Class_TAN().GetSetTan(table + "_new")));
        }

        /// <summary>Runs call while another client's transaction has written the row of the key, and commits that one meanwhile.</summary>
        private static int WhileAnotherClientWrites(string sql, string table, Func<int> call)
        {
            using (MySqlConnection other = new MySqlConnection("server=127.0.0.1;port=" + TestSettings.Port + ";database=dorlefen;uid=brinetro;pwd=" + TestSettings.Password))
            {
                other.Open();
                // The write inside the open transaction holds the row's lock until the commit.
                MySqlTransaction transaction = other.BeginTransaction();
                MySqlCommand command = new MySqlCommand(sql, other, transaction);
                command.Parameters.AddWithValue("@TableName", "ID_" + table);
                command.ExecuteNonQuery();
                int result = 0;
                // The call runs on its own thread because it blocks on that lock.
                Thread caller = new Thread(() => result = call());
                caller.Start();
                // The pause lets the call reach the locked row before the commit. Without it the
                // call could run after the commit and the waiting would go untested.
                Thread.Sleep(300);
                transaction.Commit();
                // Join makes sure result is set before it is returned.
                caller.Join();
                return result;
            }
        }
    }
}
