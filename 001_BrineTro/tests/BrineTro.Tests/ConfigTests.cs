// Key/value configuration, local (o_config) and per server (config), and the old variant.
using BrineTro.Public_Classes;
using Xunit;

namespace BrineTro.Tests
{
    /// <summary>
    /// Each test uses its own property name, so rows left by earlier runs cannot affect it.
    /// </summary>
    public class ConfigTests : DatabaseTest
    {
        [Fact]
        public void Local_MissingKeyWritesItsDefault_ThenTheStoredValueWins()
        {
            string property = "cfg_" + TestSettings.UniqueNumber();
            Omni_Class_Config config = new Omni_Class_Config();

            // A missing key returns the default and stores it, as the next line checks.
            Assert.Equal("3", config.GetConfigValue(property, "3"));
            Assert.Equal("3", TestSettings.Scalar("SELECT Value FROM o_config WHERE Property = @Property", "@Property", property));
            Assert.True(config.SetConfigValue(property, "5"));
            Assert.Equal("5", config.GetConfigValue(property, "3"));
            // Without a default, a missing key gives "" and no row is written.
            Assert.Equal("", config.GetConfigValue(property + "_none"));
            Assert.Equal("0", TestSettings.Scalar("SELECT COUNT(*) FROM o_config WHERE Property = @Property", "@Property", property + "_none"));
        }

        [Fact]
        public void PerServer_MissingKeyWritesItsDefaultIntoThatServersConfig()
        {
            string property = "cfg_server_" + TestSettings.UniqueNumber();
            Omni_Class_Config config = new Omni_Class_Config();

            // The overload with server 1 writes the default into config, not o_config. The helper
            // gives "" where no row exists.
            Assert.Equal("3", config.GetConfigValue(property, 1, "3"));
            Assert.Equal("3", TestSettings.Scalar("SELECT Value FROM config WHERE Property = @Property", "@Property", property));
            Assert.Equal("", TestSettings.Scalar("SELECT Value FROM o_config WHERE Property = @Property", "@Property", property));
            // The setter takes the server after the value; the getter takes it before the default.
            Assert.True(config.SetConfigValue(property, "7", 1));
            Assert.Equal("7", config.GetConfigValue(property, 1, "3"));
        }

        [Fact]
        public void DuplicateKey_IsNotWritten()
        {
            string property = "cfg_dup_" + TestSettings.UniqueNumber();
            // Each table gets two rows with the same property.
            TestSettings.Exec("INSERT INTO o_config (Property, Value) VALUES (@Property, 'a'), (@Property, 'b')", "@Property", property);
            TestSettings.Exec("INSERT INTO config (Property, Value) VALUES (@Property, 'a'), (@Property, 'b')", "@Property", property);

            // With the property stored twice, both setters report false and the value c is not
            // written.
            Assert.False(new Omni_Class_Config().SetConfigValue(property, "c"));
            Assert.False(new Omni_Class_Config().SetConfigValue(property, "c", 3));
            Assert.Equal("0", TestSettings.Scalar("SELECT COUNT(*) FROM o_config WHERE Property = @Property AND Value = 'c'", "@Property", property));
        }

        [Fact]
        public void Old_SetsAndReads_WithoutDefault()
        {
            string property = "cfg_old_" + TestSettings.UniqueNumber();
            Omni_Class_Config_Old config = new Omni_Class_Config_Old();

            // The old variant has no default, so a missing key gives "".
            Assert.Equal("", config.GetConfigValue(property));
            Assert.True(config.SetConfigValue(property, "1"));
            Assert.True(config.SetConfigValue(property, "2"));
            Assert.Equal("2", config.GetConfigValue(property));
            // The second set replaced the first value instead of adding a row.
            Assert.Equal("1", TestSettings.Scalar("SELECT COUNT(*) FROM o_config WHERE Property = @Property", "@Property", property));
        }
    }
}
