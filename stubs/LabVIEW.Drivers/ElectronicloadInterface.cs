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
            return call.Answer("SearchElectronicLoad", new[] { "electronicload1interface", "electronicload1serialnumber" }, () => call.Search(Device, "ElectronicLoadDevicetype", "electronicload1"), out results);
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
            return call.Answer("DischarchingTest", new[] { "measuredvalue1", "measuredvalue2", "meanokvalue1?", "meanokvalue2?" }, () => call.CurrentAndVoltage(Device, "ElectronicLoadInterface", "DischargingCurrent", "DischargingTime"), out results);
        }
    }
}
