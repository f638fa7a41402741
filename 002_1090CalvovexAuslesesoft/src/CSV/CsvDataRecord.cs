/*
 * Holds one parameter row for CSV output: the parameter name, its value and its unit.
 */
using CsvHelper.Configuration.Attributes;

namespace _1090_Calvovex_Auslesesoft.CSV
{
    public class CsvDataRecord
    {
        

        public string Parameter { get; set; }
        public string Value { get; set; }
        public string Unit { get; set; }
    }

}
