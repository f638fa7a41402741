/*
 * Snapshot of live pack readings: cell voltages and temperatures, FET temperatures, pack voltage
 * and current, capacities, state of charge and health, and cycle count.
 */
namespace _1090_Calvovex_Auslesesoft.Models
{
    public class EasyModeData
    {
        public double[] CellVoltages { get; set; }
        public double[] CellTemperatures { get; set; }
        public double[] FetTemperatures { get; set; }
        public double MinVoltage { get; set; }
        public double MaxVoltage { get; set; }
        public double Voltage { get; set; }
        public double Current { get; set; }
        public double FastCurrent { get; set; }
        public bool isModuleDefect { get; set; }
        public double IntegratedCurrent { get; set; }
        public double DesignCapacity { get; set; }
        public double FullChargeCapacity { get; set; }
        public double RemainingCapacity { get; set; }
        public double Soc { get; set; }
        public double Soh { get; set; }
        public int ChargeCycles { get; set; }
        public double LifetimeCurrent { get; set; }

        /// <summary>
        /// Sizes the arrays to 14 cell voltages, 6 cell temperatures and 2 FET temperatures. An
        /// index beyond these throws unless a caller replaces the array.
        /// </summary>
        public EasyModeData()
        {
            CellVoltages = new double[14];
            CellTemperatures = new double[6];
            FetTemperatures = new double[2];
        }
    }
}
