// Stand-in for NSPowerSupplyInterface.PowerSupplyInterface, the station's LabVIEW-built power supply
// driver, compiled into BrineTro where the station's driver assemblies are not referenced (see
// README, "Stand-ins (stubs/)"; the rules of all stand-in drivers are in Instrument.cs). Set up by
// a test or the example: PowerSupplyInterface.Device = new Instrument { Devicetype, Interface,
// SerialNumber }.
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
        /// powersupply1serialnumber. It measures nothing.
        /// </summary>
        public static ErrorCluster SearchPowerSupply(string[,] parameters, out string[,] results)
        {
            DriverCall call = new DriverCall(parameters);
            return call.Answer("SearchPowerSupply", new[] { "powersupply1interface", "powersupply1serialnumber" }, () =>
            {
                Instrument device = DriverCall.Search(Device, call.Text("PowerSupplyDevicetype"));
                call.Add("powersupply1interface", "String", device.Interface);
                call.Add("powersupply1serialnumber", "String", device.SerialNumber);
            }, out results);
        }
    }
}
