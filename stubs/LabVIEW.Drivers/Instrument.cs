// Shared part of the stand-ins for the station's LabVIEW-built drivers (NSMultimeterInterface,
// NSElectronicloadInterface, NSPowerSupplyInterface, NSBatterytesterInterface, NSLabelPrint), compiled
// into BrineTro where the station's driver assemblies are not referenced (see README, "Stand-ins
// (stubs/)"). Not the drivers: no instrument is reached. A test or the example attaches an
// Instrument to a driver class and sets what its probes read; the drivers answer from that and from
// the parameters they are sent.
//
// Tables, both ways: rows of {name, type, value, length of value}, as
// Omni_Class_VI_Parameter_StringArray2Dim builds them. Every answer holds an "errorcode" row first
// ("0" = no error) and an "errordescription" row last. Error codes of the stand-ins: 56 = no
// instrument of that type or at that interface answers (none attached, or switched off), 1 = a
// parameter the driver needs is missing or not a number, 5000 = nothing is set to read for the
// quantity asked for. The error cluster is set whenever the error code is not 0.
//
// A measurement of n samples takes the samples set for its quantity one after the other (repeating
// them when more are taken than set), without waiting between them. Its value is their mean; its
// deviation is the largest distance of a sample from the mean in percent of the mean; the mean is
// OK when that deviation is not above the limit sent (MaxDeviationFromMeanValue1/2 in percent, 0 when
// the caller sends none). Numbers are written with a decimal point.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NationalInstruments.LabVIEW.Interop;

namespace LabVIEWDriverStandIn
{
    /// <summary>
    /// One instrument on the station, as a test or the example sets it up.
    /// </summary>
    public class Instrument
    {
        /// <summary>Device type a search finds it by, e.g. "Fluke8808A".</summary>
        public string Devicetype = "";

        /// <summary>Interface a search reports; the measuring calls must send it back.</summary>
        public string Interface = "";

        public string SerialNumber = "";

        public bool PoweredOn = true;

        /// <summary>
        /// What the probes read per quantity (each driver names its quantities), as the samples
        /// that one reading after the other gives.
        /// </summary>
        public Dictionary<string, double[]> Readings = new Dictionary<string, double[]>(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// A failure the stand-in driver reports in its answer table.
    /// </summary>
    class DriverException : Exception
    {
        public DriverException(int code, string message) : base(message)
        {
            Code = code;
        }

        public int Code { get; }
    }

    /// <summary>
    /// The parameter table a driver is sent, read by name, and the answer it builds.
    /// </summary>
    class DriverCall
    {
        readonly Dictionary<string, string> pri_dic_Parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly List<string[]> pri_list_Rows = new List<string[]>();

        public DriverCall(string[,] parameters)
        {
            for (int i = 0; parameters != null && i < parameters.GetLength(0); i++)
            {
                pri_dic_Parameters[parameters[i, 0] ?? ""] = parameters[i, 2] ?? "";
            }
        }

        public IDictionary<string, string> Parameters => pri_dic_Parameters;

        public string Text(string name)
        {
            return pri_dic_Parameters.TryGetValue(name, out string value) ? value : "";
        }

        public double Number(string name, double missing)
        {
            if (!pri_dic_Parameters.TryGetValue(name, out string value))
            {
                return missing;
            }
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
            {
                throw new DriverException(1, "Parameter " + name + " is not a number: " + value);
            }
            return number;
        }

        public double Number(string name)
        {
            if (!pri_dic_Parameters.ContainsKey(name))
            {
                throw new DriverException(1, "Parameter " + name + " is missing.");
            }
            return Number(name, 0);
        }

        public void Add(string name, string type, string value)
        {
            pri_list_Rows.Add(new[] { name, type, value, value.Length.ToString(CultureInfo.InvariantCulture) });
        }

        public void Add(string name, double value)
        {
            Add(name, "Double", Math.Round(value, 6).ToString("R", CultureInfo.InvariantCulture));
        }

        public void Add(string name, bool value)
        {
            Add(name, "Bits", value.ToString());
        }

        /// <summary>
        /// Runs the driver's work and turns it into the answer table: the errorcode row, the rows
        /// the work added (or, after a failure, the given rows with empty values) and the
        /// errordescription row.
        /// </summary>
        public ErrorCluster Answer(string source, string[] rowsOnFailure, Action work, out string[,] results)
        {
            int code = 0;
            string description = "";
            try
            {
                work();
            }
            catch (DriverException ex)
            {
                code = ex.Code;
                description = ex.Message;
                pri_list_Rows.Clear();
                foreach (string row in rowsOnFailure)
                {
                    Add(row, "String", "");
                }
            }
            pri_list_Rows.Insert(0, new[] { "errorcode", "Integer", code.ToString(CultureInfo.InvariantCulture), code.ToString(CultureInfo.InvariantCulture).Length.ToString(CultureInfo.InvariantCulture) });
            Add("errordescription", "String", description);
            results = new string[pri_list_Rows.Count, 4];
            for (int i = 0; i < pri_list_Rows.Count; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    results[i, j] = pri_list_Rows[i][j];
                }
            }
            return new ErrorCluster(code != 0, code, code != 0 ? source + ": " + description : "");
        }

        /// <summary>
        /// Answers a search: the attached instrument of the type sent in devicetypeParameter,
        /// switched on, reported as &lt;resultPrefix&gt;interface and &lt;resultPrefix&gt;serialnumber;
        /// else error 56.
        /// </summary>
        public void Search(Instrument device, string devicetypeParameter, string resultPrefix)
        {
            string devicetype = Text(devicetypeParameter);
            if (device == null || !device.PoweredOn || device.Devicetype == "" || !string.Equals(device.Devicetype, devicetype, StringComparison.OrdinalIgnoreCase))
            {
                throw new DriverException(56, "No instrument of type " + devicetype + " answers.");
            }
            Add(resultPrefix + "interface", "String", device.Interface);
            Add(resultPrefix + "serialnumber", "String", device.SerialNumber);
        }

        /// <summary>
        /// The attached instrument at the given interface, switched on; else error 56.
        /// </summary>
        public static Instrument Connect(Instrument device, string interfaceName)
        {
            if (device == null || !device.PoweredOn || device.Interface == "" || device.Interface != interfaceName)
            {
                throw new DriverException(56, "No instrument answers at " + interfaceName + ".");
            }
            return device;
        }

        /// <summary>
        /// Drives the current named by currentParameter for timeParameter seconds through the instrument
        /// at interfaceParameter, one sample a second (without waiting): measuredvalue1 is the mean
        /// current (the one asked for unless Readings["Current"] is set), measuredvalue2 the mean
        /// voltage, meanokvalue1? and meanokvalue2? whether they held steady.
        /// </summary>
        public void CurrentAndVoltage(Instrument attached, string interfaceParameter, string currentParameter, string timeParameter)
        {
            Instrument device = Connect(attached, Text(interfaceParameter));
            double current = Number(currentParameter);
            int count = Math.Max(1, (int)Math.Ceiling(Number(timeParameter)));
            double deviation1 = 0;
            if (device.Readings.ContainsKey("Current"))
            {
                current = Measure(device, "Current", 0, count, out deviation1);
            }
            double voltage = Measure(device, "Voltage", 0, count, out double deviation2);
            Add("measuredvalue1", current);
            Add("measuredvalue2", voltage);
            Add("meanokvalue1?", deviation1 <= Number("MaxDeviationFromMeanValue1", 0));
            Add("meanokvalue2?", deviation2 <= Number("MaxDeviationFromMeanValue2", 0));
        }

        /// <summary>
        /// Takes count samples of a quantity, from sample first on, and gives their mean and their
        /// largest deviation from it in percent.
        /// </summary>
        public static double Measure(Instrument device, string quantity, int first, int count, out double deviation)
        {
            if (!device.Readings.TryGetValue(quantity, out double[] samples) || samples == null || samples.Length == 0)
            {
                throw new DriverException(5000, "Nothing to read for " + quantity + ".");
            }
            double[] taken = Enumerable.Range(first, Math.Max(count, 1)).Select(i => samples[i % samples.Length]).ToArray();
            double mean = taken.Average();
            double distance = taken.Max(v => Math.Abs(v - mean));
            deviation = distance == 0 ? 0 : (mean == 0 ? 100 : distance / Math.Abs(mean) * 100);
            return mean;
        }
    }
}
