// Stand-in for NSPowerSupplyInterface.PowerSupplyInterface, the station's LabVIEW-built power supply
// driver, compiled into BrineTro where the station's driver assemblies are not referenced (see
// README, "Stand-ins (stubs/)"; the rules of all stand-in drivers are in Instrument.cs). Set up by
// a test or the example: PowerSupplyInterface.Device = new Instrument { Devicetype, Interface,
// SerialNumber }, Device.Readings["Voltage"] = samples of the battery voltage while it is supplied
// and, only where the current is not to be the one asked for, Device.Readings["Current"].
using System;
using LabVIEWDriverStandIn;
using NationalInstruments.LabVIEW.Interop;

namespace NSPowerSupplyInterface
{
    public static class PowerSupplyInterface
    {
        /// <summary>The power supply on the station; null when there is none.</summary>
        public static Instrument Device;

        /// <summary>
        /// Finds the power supply of type PowerSupplyDevicetype: powersupply1interface,
        /// powersupply1serialnumber. Sent with PowerSupplyInterface (Omni_Class_Measure.Powersupply),
        /// it supplies DischarchingCurrent for DischarchingTime seconds there, one sample a second (without
        /// waiting): measuredvalue1 is the mean current (the one asked for unless Readings["Current"]
        /// is set), measuredvalue2 the mean voltage, meanokvalue1? and meanokvalue2? whether they held
        /// steady (see Instrument.cs).
        /// </summary>
        public static ErrorCluster SearchPowerSupply(string[,] parameters, out string[,] results)
        {
            DriverCall call = new DriverCall(parameters);
            if (call.Parameters.ContainsKey("PowerSupplyInterface"))
            {
                return call.Answer("SearchPowerSupply", new[] { "measuredvalue1", "measuredvalue2", "meanokvalue1?", "meanokvalue2?" }, () => call.CurrentAndVoltage(Device, "PowerSupplyInterface", "DischarchingCurrent", "DischarchingTime"), out results);
            }
            return call.Answer("SearchPowerSupply", new[] { "powersupply1interface", "powersupply1serialnumber" }, () => call.Search(Device, "PowerSupplyDevicetype", "powersupply1"), out results);
        }
    }
}
