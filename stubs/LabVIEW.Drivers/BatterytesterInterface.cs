// Stand-in for NSBatterytesterInterface.BatterytesterInterface, the station's LabVIEW-built battery
// tester driver, compiled into BrineTro where the station's driver assemblies are not referenced
// (see README, "Stand-ins (stubs/)"; the rules of all stand-in drivers are in Instrument.cs). Set up
// by a test or the example: BatterytesterInterface.Device = new Instrument { Devicetype, Interface,
// SerialNumber }, Device.Readings["Impedance"] and Device.Readings["Voltage"] = samples on the probes.
using System;
using LabVIEWDriverStandIn;
using NationalInstruments.LabVIEW.Interop;

namespace NSBatterytesterInterface
{
    public static class BatterytesterInterface
    {
        /// <summary>The battery tester on the station; null when there is none.</summary>
        public static Instrument Device;

        /// <summary>
        /// Finds the tester of type BatterytesterDevicetype: batterytester1interface,
        /// batterytester1serialnumber.
        /// </summary>
        public static ErrorCluster SearchBatterytester(string[,] parameters, out string[,] results)
        {
            DriverCall call = new DriverCall(parameters);
            return call.Answer("SearchBatterytester", new[] { "batterytester1interface", "batterytester1serialnumber" }, () => call.Search(Device, "BatterytesterDevicetype", "batterytester1"), out results);
        }

        /// <summary>
        /// Reads impedance (value 1) and voltage (value 2) NumberOfMeasurements times at
        /// BatterytesterInterface, and again with the next samples, up to NumberOfTries tries, until
        /// both means are OK against MaxDeviationFromMeanValue1/2: measuredvalue1/2,
        /// maxcalculateddeviationfrommeanvalue1/2 and meanokvalue1?/2? of the last try.
        /// </summary>
        public static ErrorCluster ConfigureAndReadMeasuredValuesBatterytester(string[,] parameters, out string[,] results)
        {
            DriverCall call = new DriverCall(parameters);
            return call.Answer("ConfigureAndReadMeasuredValuesBatterytester", new[] { "measuredvalue1", "measuredvalue2", "maxcalculateddeviationfrommeanvalue1", "maxcalculateddeviationfrommeanvalue2", "meanokvalue1?", "meanokvalue2?" }, () =>
            {
                Instrument device = DriverCall.Connect(Device, call.Text("BatterytesterInterface"));
                int count = Math.Max(1, (int)call.Number("NumberOfMeasurements", 1));
                int tries = Math.Max(1, (int)call.Number("NumberOfTries", 1));
                double limit1 = call.Number("MaxDeviationFromMeanValue1", 0);
                double limit2 = call.Number("MaxDeviationFromMeanValue2", 0);
                double impedance = 0, voltage = 0, deviation1 = 0, deviation2 = 0;
                for (int t = 0; t < tries; t++)
                {
                    impedance = DriverCall.Measure(device, "Impedance", t * count, count, out deviation1);
                    voltage = DriverCall.Measure(device, "Voltage", t * count, count, out deviation2);
                    if (deviation1 <= limit1 && deviation2 <= limit2)
                    {
                        break;
                    }
                }
                call.Add("measuredvalue1", impedance);
                call.Add("measuredvalue2", voltage);
                call.Add("maxcalculateddeviationfrommeanvalue1", deviation1);
                call.Add("maxcalculateddeviationfrommeanvalue2", deviation2);
                call.Add("meanokvalue1?", deviation1 <= limit1);
                call.Add("meanokvalue2?", deviation2 <= limit2);
            }, out results);
        }
    }
}
