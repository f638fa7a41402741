// Stand-in for NSLabelPrint.LabelPrint, the station's LabVIEW-built label printer driver, compiled
// into BrineTro where the station's driver assemblies are not referenced (see README, "Stand-ins
// (stubs/)"; the table rules are in Instrument.cs). No printer is reached: a test or the example
// puts a LabelPrinter on the network (LabelPrint.Printer = new LabelPrinter { Address = ... }), sets
// its state (PoweredOn, ErrorCode/ErrorDescription) and reads back what it was sent: Loaded (by
// Init), Printed (one entry per Print), Designed (by Desgin).
using System;
using System.Collections.Generic;
using LabVIEWDriverStandIn;
using NationalInstruments.LabVIEW.Interop;

namespace NSLabelPrint
{
    /// <summary>
    /// A label printer on the network. Each label it is sent is kept as its parameters by name
    /// (IPLabelPrinter, LabelPrinterType, HeatSetting, PrintSpeed, ContentLabel and the dynamic
    /// fields).
    /// </summary>
    public class LabelPrinter
    {
        public string Address = "";

        public bool PoweredOn = true;

        /// <summary>A fault the printer reports (e.g. out of labels); 0 when it is ready.</summary>
        public int ErrorCode = 0;

        public string ErrorDescription = "";

        public Dictionary<string, string> Loaded;

        public List<Dictionary<string, string>> Printed = new List<Dictionary<string, string>>();

        public Dictionary<string, string> Designed;
    }

    public static class LabelPrint
    {
        /// <summary>The label printer on the network; null when there is none.</summary>
        public static LabelPrinter Printer;

        /// <summary>Loads template and settings into the printer at IPLabelPrinter.</summary>
        public static ErrorCluster Init(string[,] parameters, out string[,] results)
        {
            DriverCall call = new DriverCall(parameters);
            return call.Answer("Init", new string[0], () => Reach(call).Loaded = Copy(call), out results);
        }

        /// <summary>Prints one label on the printer at IPLabelPrinter.</summary>
        public static ErrorCluster Print(string[,] parameters, out string[,] results)
        {
            DriverCall call = new DriverCall(parameters);
            return call.Answer("Print", new string[0], () => Reach(call).Printed.Add(Copy(call)), out results);
        }

        /// <summary>Opens the label with its fields in the printer's designer (spelling as called).</summary>
        public static ErrorCluster Desgin(string[,] parameters, out string[,] results)
        {
            DriverCall call = new DriverCall(parameters);
            return call.Answer("Desgin", new string[0], () => Reach(call).Designed = Copy(call), out results);
        }

        // The printer at IPLabelPrinter when it is on and ready; else error 56 or its own fault.
        static LabelPrinter Reach(DriverCall call)
        {
            LabelPrinter printer = Printer;
            if (printer == null || !printer.PoweredOn || printer.Address == "" || printer.Address != call.Text("IPLabelPrinter"))
            {
                throw new DriverException(56, "No printer answers at " + call.Text("IPLabelPrinter") + ".");
            }
            if (printer.ErrorCode != 0)
            {
                throw new DriverException(printer.ErrorCode, printer.ErrorDescription);
            }
            return printer;
        }

        static Dictionary<string, string> Copy(DriverCall call)
        {
            return new Dictionary<string, string>(call.Parameters, StringComparer.OrdinalIgnoreCase);
        }
    }
}
