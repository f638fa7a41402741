// The small file helpers, text log append (Omni_Class_TextFile_Append) and table to CSV
// (Omni_Class_SetDataTableToCSV), on files of their own in the temp folder.
using System;
using System.Data;
using System.IO;
using BrineTro.Public_Classes;
using Xunit;

namespace BrineTro.Tests
{
    /// <summary>
    /// Each test instance gets its own folder in the temp path, named with a new GUID, created in
    /// the constructor and deleted with its contents in Dispose, which xUnit calls after every
    /// test.
    /// </summary>
    public class FileHelperTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "brinetro-files-" + Guid.NewGuid().ToString("N"));

        public FileHelperTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void Log_append_starts_a_new_file_with_the_date_and_then_adds_timed_lines()
        {
            string log = Path.Combine(folder, "station.log");
            Omni_Class_TextFile_Append append = new Omni_Class_TextFile_Append();

            append.TextFileAppend(log, "Messung gestartet");
            append.TextFileAppend(log, "Messung beendet");

            string[] lines = File.ReadAllLines(log);
            // Two appends give three lines, because the first call on a missing file writes a
            // header line before its timed line.
            Assert.Equal(3, lines.Length);
            Assert.StartsWith("Start ", lines[0]);
            // The header is "Start " (6 characters) followed by a date that parses to today.
            Assert.Equal(DateTime.Today, DateTime.Parse(lines[0].Substring(6)).Date);
            Assert.Matches(@"^\d{1,2}:\d\d:\d\d.*: Messung gestartet$", lines[1]);
            Assert.Matches(@"^\d{1,2}:\d\d:\d\d.*: Messung beendet$", lines[2]);
        }

        [Fact]
        public void Table_to_csv_writes_a_header_and_quoted_rows_and_replaces_the_file()
        {
            string csv = Path.Combine(folder, "results.csv");
            // The old content is longer than the CSV, so any leftover bytes would show if the file
            // were not fully replaced.
            File.WriteAllText(csv, "old content that is longer than the new one\r\nand a second line\r\nand a third line\r\n");
            DataTable table = new DataTable();
            table.Columns.Add("Serial");
            table.Columns.Add("Voltage", typeof(int));
            table.Rows.Add("K0001001", 8);
            table.Rows.Add("K0001002", 7);

            new Omni_Class_SetDataTableToCSV().WriteToCsvFile(table, csv);

            string nl = Environment.NewLine;
            // The header is unquoted, every value is quoted (the int as well), and each line, the
            // last included, ends with Environment.NewLine.
            Assert.Equal("Serial,Voltage" + nl + "\"K0001001\",\"8\"" + nl + "\"K0001002\",\"7\"" + nl, File.ReadAllText(csv));
        }
    }
}
