/*
 * Tests IniHandle against a config file in a temporary directory that Dispose deletes. A missing
 * file must be written with defaults: three packs, a 1 percent tolerance and a default password.
 * An existing file must be read as it stands, without changes, and its dot decimals must be parsed
 * correctly under de-DE. The culture is set around the read and restored in finally.
 */
using System.Globalization;
using _1090_Calvovex_Auslesesoft.IniConfig;
using Xunit;

namespace Calvovex.Tests
{
    public class IniHandleTests : IDisposable
    {
        private readonly string dir = Directory.CreateTempSubdirectory("calvovex-ini-").FullName;

        public void Dispose() => Directory.Delete(dir, true);

        [Fact]
        public void MissingFile_WritesDefaultFileAndReadsItsPacks()
        {
            string path = Path.Combine(dir, "config.ini");

            var ini = new IniHandle(path);

            Assert.True(File.Exists(path));
            var packs = ini.GetPackConfigs();
            // The default packs come back in this order, so the default file's section order
            // matters.
            Assert.Equal(new[] { "14S16P", "12S6P", "12S6P_Bluetooth" }, packs.Keys);
            Assert.Equal(14, packs["14S16P"].CellCount);
            Assert.Equal(46.4, packs["14S16P"].DesignCapacity);
            Assert.Equal(-150, packs["14S16P"].CurrentMin);
            Assert.Equal("Akku71.01-OS12P6", packs["12S6P_Bluetooth"].DeviceName);
            Assert.Equal(1.0, ini.TolerancePercent);
            // A 1.0 percent tolerance of 46.4 is 0.464, compared to 6 decimals to avoid
            // floating-point noise.
            Assert.Equal(0.464, ini.GetToleranceForCapacity(46.4), 6);
            Assert.Equal("Calvovex", ini.ClearErrorPassword);
        }

        [Fact]
        public void ExistingFile_IsKeptAndReadWithDotDecimalsUnderCommaCulture()
        {
            string path = Path.Combine(dir, "config.ini");
            string text = "[General]\nTolerance=2.5\nClearErrorPassword=Werkstatt\n\n[15S4P]\nDeviceName=Akku-15S4P\nCellCount=15\nDesignCapacity=9.6\nVoltageCellMax=4.2\n";
            File.WriteAllText(path, text);
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var ini = new IniHandle(path);

                // Only the file's own section is read; no default packs are added when the file
                // exists.
                var pack = Assert.Single(ini.GetPackConfigs());
                Assert.Equal("15S4P", pack.Key);
                Assert.Equal("Akku-15S4P", pack.Value.DeviceName);
                Assert.Equal(15, pack.Value.CellCount);
                Assert.Equal(9.6, pack.Value.DesignCapacity);
                Assert.Equal(4.2, pack.Value.VoltageCellMax);
                Assert.Equal(2.5, ini.TolerancePercent);
                Assert.Equal("Werkstatt", ini.ClearErrorPassword);
                // The constructor must leave an existing file byte-for-byte unchanged, newlines
                // included.
                Assert.Equal(text, File.ReadAllText(path));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
