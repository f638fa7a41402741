// Job 2: table IDs and sequence numbers (Omni_Class_NewID.GetNewID, Omni_Class_TAN.GetSetTan) in
// o_tan of the registry database and in `tan` of a server from o_database_server.
using BrineTro.Public_Classes;
using Xunit;

namespace BrineTro.Tests
{
    public class NewIDAndTanTests : DatabaseTest
    {
        [Fact]
        public void GetNewID_StartsAtOne_ThenCountsUpAndStores()
        {
            string table = "t_newid_" + TestSettings.UniqueNumber();

            Assert.Equal(1, new Omni_Class_NewID().GetNewID(table));
            Assert.Equal(2, new Omni_Class_NewID().GetNewID(table));
            Assert.Equal("2", TestSettings.Scalar("SELECT IDValue FROM o_tan WHERE TableName = @TableName", "@TableName", "ID_" + table));
        }

        [Fact]
        public void GetSetTan_CountsOnTheSameKeysAsGetNewID()
        {
            string table = "t_tan_" + TestSettings.UniqueNumber();
            TestSettings.Exec("INSERT INTO o_tan (TableName, IDValue) VALUES (@TableName, 41)", "@TableName", "ID_" + table);

            Assert.Equal(42, new Omni_Class_TAN().GetSetTan(table));
            Assert.Equal(43, new Omni_Class_NewID().GetNewID(table));
            Assert.Equal(1, new Omni_Class_TAN().GetSetTan(table + "_new"));
        }

        [Fact]
        public void GetSetTan_OnAServer_UsesItsTanTable()
        {
            string table = "t_servertan_" + TestSettings.UniqueNumber();
            Omni_Class_TAN tan = new Omni_Class_TAN();

            Assert.Equal(1, tan.GetSetTan(table, 3));
            Assert.Equal(2, tan.GetSetTan(table, new Omni_Class_MySQL().Get_SQLServer(3)));
            Assert.Equal("2", TestSettings.Scalar("SELECT IDValue FROM tan WHERE TableName = @TableName", "@TableName", "ID_" + table));
            Assert.Equal("", TestSettings.Scalar("SELECT IDValue FROM o_tan WHERE TableName = @TableName", "@TableName", "ID_" + table));
        }
    }
}
