/*
 * Reads a semicolon-separated CSV of parameter/value rows into an ImportDataModel, filling cell
 * voltages and total voltage of the easy-mode data. Rows matching neither name are skipped, and
 * AdditionalData stays at its freshly created state.
 */
using _1090_Calvovex_Auslesesoft.CSV;
using _1090_Calvovex_Auslesesoft.Models;
using CsvHelper.Configuration;
using CsvHelper;
using System.Globalization;
using System.IO;
using System.Linq;

namespace _1032_LabTestCaps.CSV
{
    public class CsvCreator
    {
        public ImportDataModel ImportDataFromCSV(string filePath)
        {
            // Creating Instance
            var importData = new ImportDataModel
            {
                EasyData = new EasyModeData(),
                AdditionalData = new AdditionalModeData()
            };

            // With invariant culture and semicolon delimiters, a decimal comma inside a value is
            // not accepted, so values must use a dot.
            var config = new CsvConfiguration(CultureInfo.InvariantCulture)
            {
                Delimiter = ";",
                HeaderValidated = null, // Ignore header validation if headers differ
                MissingFieldFound = null
            };

            using (var reader = new StreamReader(filePath))
            using (var csv = new CsvReader(reader, config))
            {
                var records = csv.GetRecords<CsvDataRecord>().ToList();

                foreach (var record in records)
                {
                    // A parameter "Cell Voltage 3" has its suffix "3" parsed and becomes index 2,
                    // so numbering in the file starts at 1; a non-numeric suffix makes int.Parse
                    // throw.
                    if (record.Parameter.StartsWith("Cell Voltage"))
                    {
                        int index = int.Parse(record.Parameter.Replace("Cell Voltage ", "")) - 1;
                        // A value "3.71" is parsed with invariant culture and stored as 3.71.
                        importData.EasyData.CellVoltages[index] = double.Parse(record.Value, CultureInfo.InvariantCulture);
                    }
                    else if (record.Parameter == "Total Voltage")
                    {
                        importData.EasyData.Voltage = double.Parse(record.Value, CultureInfo.InvariantCulture);
                    }
                }
            }

            return importData;
        }
    }

}
