// The instruments of a test station (Omni_Class_Measure): multimeter, electronic load, power
// supply and battery tester, each found by its *_Init and then read, through the stand-in drivers in
// stubs/LabVIEW.Drivers (an Instrument attached to the driver, with what its probes read).
using System.Collections.Generic;
using BrineTro.Models;
using BrineTro.Public_Classes;
using LabVIEWDriverStandIn;
using NSBatterytesterInterface;
using NSElectronicloadInterface;
using NSMultimeterInterface;
using NSPowerSupplyInterface;
using Xunit;

namespace BrineTro.Tests
{
    /// <summary>
    /// The tests do not touch the database; each one attaches an Instrument to a driver's static
    /// Device, calls the matching *_Init and then reads through the returned model.
    /// </summary>
    public class MeasureTests
    {
        private readonly Omni_Class_Measure measure = new Omni_Class_Measure();

        /// <summary>
        /// Builds a spec holding one step: keys sit at even positions and their values at the next
        /// position. For example, Spec(1, "Unit", "VDC") gives {1: {Unit: VDC}}. An odd count of
        /// strings throws at i + 1, and a repeated key keeps its last value.
        /// </summary>
        private static Dictionary<int, Dictionary<string, string>> Spec(int step, params string[] keyValuePairs)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            for (int i = 0; i < keyValuePairs.Length; i += 2)
            {
                values[keyValuePairs[i]] = keyValuePairs[i + 1];
            }
            return new Dictionary<int, Dictionary<string, string>> { { step, values } };
        }

        [Fact]
        public void Multimeter_FoundThenRead_GivesTheVoltageOnTheProbes()
        {
            Instrument fluke = new Instrument { Devicetype = "Fluke8808A", Interface = "USB0::0x0F7E::1", SerialNumber = "FL-4711" };
            fluke.Readings["VDC"] = new[] { 8.102 };
            // Device is static and shared by every test in this class; xUnit runs a class's tests
            // one after another, and each test sets Device before calling Init.
            MultimeterInterface.Device = fluke;

            Omni_Model_Measure mm = measure.Measure_Init(5, 7, 1, "Fluke8808A");
            Assert.Equal("", mm.pub_str_Message);
            Assert.Equal("USB0::0x0F7E::1", mm.pub_str_Connection);
            Assert.Equal("FL-4711", mm.pub_str_SerialNumber);

            // Step 0 reads spec key 1.
            mm = measure.Measure(mm, 0, Spec(1, "Unit", "VDC", "ExpectedMeasuredValue", "8.1"));
            Assert.Equal("", mm.pub_str_Message);
            // The reading is returned as the meter gives it, not rounded to the expected 8.1.
            Assert.Equal("8.102", mm.pub_str_Measure);

            // RaldaBex: autorange, no expected value needed.
            fluke.Readings["Ohm"] = new[] { 120.5 };
            // As in the step above, the spec key is the step plus one.
            mm = measure.Measure_RaldaBex(mm, 2, Spec(3, "Unit", "Ohm"));
            Assert.Equal("", mm.pub_str_Message);
            Assert.Equal("120.5", mm.pub_str_Measure);
        }

        [Fact]
        public void Multimeter_NotFoundOffOrBadSpec_MessageAndNoValue()
        {
            MultimeterInterface.Device = null;
            // With no meter attached, Init leaves the connection empty and puts the error code
            // text into the message.
            Omni_Model_Measure missing = measure.Measure_Init(5, 7, 1, "Fluke8808A");
            Assert.Equal("", missing.pub_str_Connection);
            Assert.Contains("Fehler-Code: 56", missing.pub_str_Message);

            // Without a connection the meter is not called at all.
            missing.pub_str_Measure = "old";
            // The message is also reset to empty here.
            missing = measure.Measure(missing, 0, Spec(1, "Unit", "VDC", "ExpectedMeasuredValue", "8.1"));
            Assert.Equal("", missing.pub_str_Message);
            Assert.Equal("old", missing.pub_str_Measure);

            Instrument fluke = new Instrument { Devicetype = "Fluke8808A", Interface = "USB0::1", SerialNumber = "FL-1" };
            fluke.Readings["VDC"] = new[] { 8.1 };
            MultimeterInterface.Device = fluke;
            // Init without a device type still finds the attached meter.
            Omni_Model_Measure mm = measure.Measure_Init(5, 7, 1);
            // The meter is switched off after Init, so the reading fails: the value becomes empty
            // and the message contains "nicht eingeschaltet".
            fluke.PoweredOn = false;
            mm = measure.Measure(mm, 0, Spec(1, "Unit", "VDC", "ExpectedMeasuredValue", "8.1"));
            Assert.Equal("", mm.pub_str_Measure);
            Assert.Contains("nicht eingeschaltet", mm.pub_str_Message);

            // A spec step without its keys: the exception text, no value.
            fluke.PoweredOn = true;
            // ExpectedMeasuredValue is missing from this step, so Measure catches the failure,
            // returns its text as the message and leaves the value empty.
            mm = measure.Measure(mm, 0, Spec(1, "Unit", "VDC"));
            Assert.Equal("", mm.pub_str_Measure);
            Assert.NotEqual("", mm.pub_str_Message);
        }

        [Fact]
        public void ElectronicLoad_FoundThenDischarge_GivesCurrentAndVoltage()
        {
            Instrument load = new Instrument { Devicetype = "EL9080", Interface = "TCPIP::load", SerialNumber = "EL-1" };
            load.Readings["Voltage"] = new[] { 8.1, 8.0, 7.9 };
            ElectronicloadInterface.Device = load;

            Omni_Model_Measure1 el = measure.Load_Init(5, 7, 1, "EL9080");
            Assert.Equal("TCPIP::load", el.pub_str_Connection);
            Assert.Equal("EL-1", el.pub_str_SerialNumber);

            // The current is the spec's 1_Value, echoed back as "2.5". The voltage readings 8.1,
            // 8.0 and 7.9 come back as "8", which is both their mean and their middle value.
            el = measure.Load(el, 0, Spec(1, "1_Value", "2.5", "TimeSpan_s", "3"));
            Assert.Equal("", el.pub_str_Message);
            Assert.Equal("2.5", el.pub_str_Measure);
            Assert.Equal("8", el.pub_str_Measure1);
            Assert.Equal("True", el.pub_str_Fail_Value_1);
            Assert.Equal("False", el.pub_str_Fail_Value_2);
        }

        [Fact]
        public void PowerSupply_FoundThenSupply_GivesCurrentAndVoltage()
        {
            Instrument supply = new Instrument { Devicetype = "EA-PS2042", Interface = "ASRL4::INSTR", SerialNumber = "PS-7" };
            supply.Readings["Voltage"] = new[] { 8.3, 8.3 };
            PowerSupplyInterface.Device = supply;

            Omni_Model_Measure2 ps = measure.Powersupply_Init(5, 7, 1, "EA-PS2042");
            Assert.Equal("ASRL4::INSTR", ps.pub_str_Connection);
            Assert.Equal("PS-7", ps.pub_str_SerialNumber);

            // As with the load, the current is echoed from 1_Value, and the voltage is the one
            // repeated reading, 8.3.
            ps = measure.Powersupply(ps, 0, Spec(1, "1_Value", "1.5", "TimeSpan_s", "2"));
            Assert.Equal("", ps.pub_str_Message);
            Assert.Equal("1.5", ps.pub_str_Measure);
            Assert.Equal("8.3", ps.pub_str_Measure1);
            Assert.Equal("True", ps.pub_str_Fail_Value_2);
        }

        [Fact]
        public void BatteryTester_QualavelAndCorvus_GiveImpedanceAndVoltage()
        {
            Instrument tester = new Instrument { Devicetype = "ST2523A", Interface = "ASRL7::INSTR", SerialNumber = "ST-3" };
            // With two samples per try, the first try gives 0.050 and 0.060, mean 0.055, where
            // 0.050 lies about 9 % off, beyond the 5 % allowed. The second try gives 0.052 twice,
            // which deviates by 0 and matches the asserted "0.052" and "0".
            tester.Readings["Impedance"] = new[] { 0.050, 0.060, 0.052, 0.052 };
            tester.Readings["Voltage"] = new[] { 4.1, 4.1, 4.1, 4.1 };
            BatterytesterInterface.Device = tester;

            // Qualavel: the step key is m itself; two samples per try, up to two tries, 5 % allowed.
            Omni_Model_Measure bt = measure.Measure_Init_Qualavel(5, 7, 1);
            Assert.Equal("ASRL7::INSTR", bt.pub_str_Connection);
            bt = measure.Measure_Qualavel(bt, 1, Spec(1, "Unit", "Ohm", "ImpedanceExpectedMeasuredValue", "0.05",
                "VoltageExpectedMeasuredValue", "4.1", "Measurements", "2", "TimeSpan_ms", "0", "NumberOfTries", "2",
                "MaxDeviationFromMeanValue1 in %", "5", "MaxDeviationFromMeanValue2 in %", "5"));
            Assert.Equal("", bt.pub_str_Message);
            Assert.Equal("0.052", bt.pub_str_Measure);
            Assert.Equal("4.1", bt.pub_str_Measure1);
            Assert.Equal("0", bt.pub_str_deviation_Value_1);
            Assert.Equal("True", bt.pub_str_Fail_Value_1);

            // Corvus: one sample, limits of 100 %.
            Omni_Model_Measure corvus = measure.Measure_Init_Corvus(5, 7, 1);
            Assert.Equal("ST-3", corvus.pub_str_SerialNumber);
            // For Corvus the spec key equals the step, as it does for Qualavel.
            corvus = measure.Measure_Corvus(corvus, 4, Spec(4, "Unit", "Ohm", "ImpedanceExpectedMeasuredValue", "0.05", "VoltageExpectedMeasuredValue", "4.1"));
            Assert.Equal("", corvus.pub_str_Message);
            Assert.Equal("0.05", corvus.pub_str_Measure);
            Assert.Equal("4.1", corvus.pub_str_Measure1);

            // The tester is switched off, so a new Init fails with the same error code text as a
            // missing device.
            tester.PoweredOn = false;
            Assert.Contains("Fehler-Code: 56", measure.Measure_Init_Corvus(5, 7, 1).pub_str_Message);
        }
    }
}
