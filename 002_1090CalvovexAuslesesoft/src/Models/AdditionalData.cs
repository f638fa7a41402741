/*
 * Plain data holders for pack readings. AdditionalModeData keeps cycle counters, capacities and
 * lifetime minimum and maximum arrays as doubles. CycleData and CapacityData pair a name with a
 * whole-number value, and AdditionalData groups them in two lists.
 */
using System.Collections.Generic;

namespace _1090_Calvovex_Auslesesoft.Models
{
    public class AdditionalModeData
    {
        public double DischargeCycles { get; set; }
        public double DischargeLearningCycles { get; set; }
        public double DischargeAfterLearning { get; set; }
        public double CompletedChargeCycles { get; set; }
        public double StartedChargeCycles { get; set; }
        public double UseDischarges { get; set; }
        public double ChargeWithLowTemp { get; set; }
        public double ChargeWithNormalTemp { get; set; }
        public double ChargeWithHighTemp { get; set; }
        public double designCapacity { get; set; }
        public double fullChargeCapacity { get; set; }
        public double remainingCapacity { get; set; }
        public double FullyChargedCounter { get; set; }
        public double[] LifetimeCompensatedCellVoltageMin { get; set; }
        public double[] LifetimeCompensatedCellVoltageMax { get; set; }
        public double[] LifetimeBatteryTemperatureMin { get; set; }
        public double[] LifetimeBatteryTemperatureMax { get; set; }
        public double[] LifetimeCellVoltageMin { get; set; }
        public double[] LifetimeCellVoltageMax { get; set; }

        /// <summary>
        /// Only four arrays are allocated here: 14 slots each for the lifetime cell voltage minimum
        /// and maximum, and 8 each for the battery temperature ones. The two compensated cell
        /// voltage arrays stay null until a caller sets them.
        /// </summary>
        public AdditionalModeData()
        {
            LifetimeCellVoltageMax = new double[14];
            LifetimeCellVoltageMin = new double[14];
            LifetimeBatteryTemperatureMax = new double[8];
            LifetimeBatteryTemperatureMin = new double[8];
        }
    }

    public class CapacityData
    {
        public string CapacityName { get; set; }
        public int Value { get; set; }
    }

    /// <summary>
    /// Like CapacityData, but with a description text next to the name and the value.
    /// </summary>
    public class CycleData
    {
        public string CycleName { get; set; }
        public int Value { get; set; }
        public string CycleDescription { get; set; }
    }

    /// <summary>
    /// Both lists start null, since nothing here creates them.
    /// </summary>
    public class AdditionalData
    {
        public List<CycleData> Cycles { get; set; }
        public List<CapacityData> Capacities { get; set; }
    }
}
