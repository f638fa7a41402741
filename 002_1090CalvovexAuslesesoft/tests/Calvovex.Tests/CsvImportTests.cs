/*
 * Tests CsvCreator.ImportDataFromCSV on a semicolon-separated export written to a temporary
 * directory, which Dispose deletes. The import must fill cell voltages and total voltage, leave
 * current and SOC at 0 and return no error data. It must parse dot decimals also under a culture
 * with a decimal comma.
 */
using System.Globalization;
using _1032_LabTestCaps.CSV;
using Xunit;

namespace Calvovex.Tests
{
    public class CsvImportTests : IDisposable
    {
        private readonly string dir = Directory.CreateTempSubdirectory("calvovex-csv-").FullName;

        public void Dispose() => Directory.Delete(dir, true);

        private string WriteExport()
        {
            string path = Path.Combine(dir, "export.csv");
            File.WriteAllText(path,
                "Parameter;Value;Unit\n" +
                "Cell Voltage 1;3.712;V\n" +
                "Cell Voltage 2;3.700;V\n" +
                "Total Voltage;51.80;V\n" +
                "Current;-1.5;A\n" +
                "SOC;80;%\n");
            return path;
        }

        [Fact]
        public void Import_FillsCellVoltagesAndTotalVoltage_SkipsOtherRows()
        {
            var data = new CsvCreator().ImportDataFromCSV(WriteExport());

            Assert.Equal(new[] { 3.712, 3.7 }, data.EasyData.CellVoltages.Take(2));
            // Only two cell rows exist, so every further cell voltage stays 0.
            Assert.All(data.EasyData.CellVoltages.Skip(2), v => Assert.Equal(0, v));
            Assert.Equal(51.8, data.EasyData.Voltage);
            // The Current and SOC rows are in the file but must not be taken over.
            Assert.Equal(0, data.EasyData.Current);
            Assert.Equal(0, data.EasyData.Soc);
            Assert.NotNull(data.AdditionalData);
            Assert.Empty(data.ErrorData);
        }

        [Fact]
        public void Import_UnderCommaCulture_ReadsDotDecimals()
        {
            string path = WriteExport();
            var culture = CultureInfo.CurrentCulture;
            // With de-DE a culture-dependent parse would misread "3.712". The finally block
            // restores the culture for the other tests.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var data = new CsvCreator().ImportDataFromCSV(path);

                Assert.Equal(3.712, data.EasyData.CellVoltages[0]);
                Assert.Equal(51.8, data.EasyData.Voltage);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
