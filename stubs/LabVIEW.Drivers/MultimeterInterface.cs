// Stand-in for NSMultimeterInterface.MultimeterInterface, the station's LabVIEW-built multimeter
// driver, compiled into BrineTro where the station's driver assemblies are not referenced (see
// README, "Stand-ins (stubs/)"; the rules of all stand-in drivers are in Instrument.cs). Set up by
// a test or the example: MultimeterInterface.Device = new Instrument { Devicetype, Interface,
// SerialNumber }, and Device.Readings[measuring function, e.g. "VDC"] = samples on the probes.
using LabVIEWDriverStandIn;
using NationalInstruments.LabVIEW.Interop;

namespace NSMultimeterInterface
{
    public static class MultimeterInterface
    {
        /// <summary>The multimeter on the station; null when there is none.</summary>
        public static Instrument Device;

        /// <summary>
        /// Finds the multimeter of type MultimeterDevicetype: multimeter1interface,
        /// multimeter1serialnumber.
        /// </summary>
        public static ErrorCluster SearchMultimeter(string[,] parameters, out string[,] results)
        {
            DriverCall call = new DriverCall(parameters);
            return call.Answer("SearchMultimeter", new[] { "multimeter1interface", "multimeter1serialnumber" }, () => call.Search(Device, "MultimeterDevicetype", "multimeter1"), out results);
        }

        /// <summary>
        /// Reads MeasuringFunction NumberOfMeasurements times (once when not sent) at
        /// MultimeterInterface: measuredvalue1 is the mean, in the row right after errorcode.
        /// </summary>
        public static ErrorCluster ConfigureAndReadMeasuredValues(string[,] parameters, out string[,] results)
        {
            DriverCall call = new DriverCall(parameters);
            return call.Answer("ConfigureAndReadMeasuredValues", new[] { "measuredvalue1" }, () =>
            {
                Instrument device = DriverCall.Connect(Device, call.Text("MultimeterInterface"));
                int count = (int)call.Number("NumberOfMeasurements", 1);
                call.Add("measuredvalue1", DriverCall.Measure(device, call.Text("MeasuringFunction"), 0, count, out double deviation));
            }, out results);
        }
    }
}
