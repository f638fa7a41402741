// Stand-in for NSElectronicloadInterface.ElectronicloadInterface, the station's LabVIEW-built
// electronic load driver, compiled into BrineTro where the station's driver assemblies are not
// referenced (see README, "Stand-ins (stubs/)"; the rules of all stand-in drivers are in
// Instrument.cs). Set up by a test or the example: ElectronicloadInterface.Device = new Instrument
// { Devicetype, Interface, SerialNumber }, Device.Readings["Voltage"] = samples of the battery
// voltage during a discharge and, only where the current is not to be the one asked for,
// Device.Readings["Current"].
using System;
using LabVIEWDriverStandIn;
using NationalInstruments.LabVIEW.Interop;

namespace NSElectronicloadInterface
{
    public static class ElectronicloadInterface
    {
        /// <summary>The electronic load on the station; null when there is none.</summary>
        public static Instrument Device;

        /// <summary>
        /// Finds the load of type ElectronicLoadDevicetype: electronicload1interface,
        /// electronicload1serialnumber.
        /// </summary>
        public static ErrorCluster SearchElectronicLoad(string[,] parameters, out string[,] results)
        {
            DriverCall call = new DriverCall(parameters);
            return call.Answer("SearchElectronicLoad", new[] { "electronicload1interface", "electronicload1serialnumber" }, () =>
            {
                Instrument device = DriverCall.Search(Device, call.Text("ElectronicLoadDevicetype"));
                call.Add("electronicload1interface", "String", device.Interface);
                call.Add("electronicload1serialnumber", "String", device.SerialNumber);
            }, out results);
        }

        /// <summary>
        /// Discharges with DischargingCurrent for DischargingTime seconds at ElectronicLoadInterface,
        /// one sample a second (without waiting): measuredvalue1 is the mean current (the one asked
        /// for unless Readings["Current"] is set), measuredvalue2 the mean voltage, meanokvalue1? and
        /// meanokvalue2? whether they held steady (see Instrument.cs).
        /// </summary>
        public static ErrorCluster DischarchingTest(string[,] parameters, out string[,] results)
        {
            DriverCall call = new DriverCall(parameters);
            return call.Answer("DischarchingTest", new[] { "measuredvalue1", "measuredvalue2", "meanokvalue1?", "meanokvalue2?" }, () =>
            {
                Instrument device = DriverCall.Connect(Device, call.Text("ElectronicLoadInterface"));
                double current = call.Number("DischargingCurrent");
                int count = Math.Max(1, (int)Math.Ceiling(call.Number("DischargingTime")));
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
    }
}
