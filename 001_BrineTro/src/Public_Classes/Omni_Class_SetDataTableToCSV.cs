using System.Text;
using System.IO;
using System.Data;
namespace BrineTro.Public_Classes
{
    public class Omni_Class_SetDataTableToCSV
    {
        /// <summary>
        /// Writes the column names as a header line, then one line per row with every value wrapped
        /// in double quotes (a quote inside doubled) and separated by commas. The file is
        /// overwritten, not appended.
        /// </summary>
        public void WriteToCsvFile(DataTable dataTable, string filePath)
        {
            StringBuilder fileContent = new StringBuilder();

            foreach (var col in dataTable.Columns)
            {
                fileContent.Append(col.ToString() + ",");
            }

            // Turns the trailing comma of the header into a line break. With zero columns the
            // builder is empty and Length - 1 is -1, so this call throws.
            fileContent.Replace(",", System.Environment.NewLine, fileContent.Length - 1, 1);

            foreach (DataRow dr in dataTable.Rows)
            {
                foreach (var column in dr.ItemArray)
                {
                    fileContent.Append("\"" + column.ToString().Replace("\"", "\"\"") + "\",");
                }

                // Turns the row's trailing comma into a line break. A row with no items has no
                // trailing comma of its own, so this would replace the line break already written
                // instead.
                fileContent.Replace(",", System.Environment.NewLine, fileContent.Length - 1, 1);
            }

            File.WriteAllText(filePath, fileContent.ToString());
        }
    }
}
