/*
 * Per-device pack settings: cell count, design capacity, voltage, temperature and current limits,
 * and tolerances for FET, cell voltage and cell temperature. Nothing here checks that a minimum
 * lies below its maximum.
 */
namespace _1090_Calvovex_Auslesesoft.Models
{
    public class PackConfig
    {
        public string DeviceName { get; set; }
        public int CellCount { get; set; }
        public double DesignCapacity { get; set; }
        public double VoltageCellMin { get; set; }
        public double VoltageCellMax { get; set; }
        public double MaxChargeVoltage { get; set; }
        public double MinChargeVoltage { get; set; }
        public double TemperatureMin { get; set; }
        public double TemperatureMax { get; set; }
        public double CurrentMin { get; set; }
        public double CurrentMax { get; set; }
        public double ToleranceFet { get; set; }
        public double ToleranceCellVoltage { get; set; }
        public double ToleranceCellTemp { get; set; }
    }
}
