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
                return call.Answer("SearchPowerSupply", new[] { "measuredvalue1", "measuredvalue2", "meanokvalue1?", "meanokvalue2?" }, () =>
                {
                    Instrument device = DriverCall.Connect(Device, call.Text("PowerSupplyInterface"));
                    double current = call.Number("DischarchingCurrent");
                    int count = Math.Max(1, (int)Math.Ceiling(call.Number("DischarchingTime")));
                    double deviation1 = 0;
                    if (device.Readings.ContainsKey("Current"))
                    {
                        current = DriverCall.Measure(device, "Current", 0, count, out deviation1);
                    }
                    double voltage = DriverCall.Measure(device, "Voltage", 0, count, out double deviation2);
                    call.Add("measuredvalue1", current);
                    call.Add("measuredvalue2", voltage);
                    call.Add("meanokvalue1?", deviation1 <= call.Number("MaxDeviationFromMeanValue1", 0));
                    call.Add("meanokvalue2?", deviation2 <= call.Number("MaxDeviationFromMeanValue2", 0));
                }, out results);
            }
            return call.Answer("SearchPowerSupply", new[] { "powersupply1interface", "powersupply1serialnumber" }, () =>
            {
                Instrument device = DriverCall.Search(Device, call.Text("PowerSupplyDevicetype"));
                call.Add("powersupply1interface", "String", device.Interface);
                call.Add("powersupply1serialnumber", "String", device.SerialNumber);
            }, out results);
        }
    }
}
