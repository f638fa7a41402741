/*
 * Tests CanCom against a simulated pack node that PCANBasic's static calls set up for each test.
 * Reset clears the bus and PlugAdapter adds an adapter; SetObject fills the node's object
 * dictionary by index and subindex. SendFromNode queues node frames, and LeaveUnanswered holds
 * back answers. Each test then calls CanCom readers and checks the scaled, signed or merged
 * results. ConnectionLost events are counted throughout.
 */
using System.Data;
using _1090_Calvovex_Auslesesoft.Communication;
using Peak.Can.Basic;
using Xunit;

// The PCAN stand-in holds one bus for the whole process, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Calvovex.Tests
{
    /// <summary>CanCom against the pack's node held by the PCAN stand-in, over channel PCAN_USBBUS1.</summary>
    public class CanComTests : IDisposable
    {
        private readonly CanCom can = new CanCom();
        /// <summary>
        /// Raised count of CanCom.ConnectionLost for this test; tests that expect a stable link
        /// assert it stays 0.
        /// </summary>
        private int connectionLost;

        public CanComTests()
        {
            // Reset comes before PlugAdapter, so each test starts with only the USBBUS1 adapter
            // and an empty object dictionary.
            PCANBasic.Reset();
            PCANBasic.PlugAdapter(PCANBasic.PCAN_USBBUS1, "PCAN-USB\nDevice 1");
            can.ConnectionLost += () => connectionLost++;
        }

        public void Dispose() => PCANBasic.Reset();

        /// <summary>
        /// Every test that reads from the node calls this first, after the constructor has plugged
        /// the adapter.
        /// </summary>
        private void Connect() => Assert.True(can.InitializeConnection(PCANBasic.PCAN_USBBUS1));

        // Error memory 0x2018 (sub 0 = number of slots, slots 1..16) and counters 0x201A (sub n = count of code n).
        private static void SetErrorLog(Dictionary<int, int> slots, Dictionary<int, int> counters)
        {
            // Subindex 0 holds the slot count (16) and each slot a code. An absent dictionary key
            // gives 0, an empty slot.
            PCANBasic.SetObject(0x2018, 0, 16);
            for (int sub = 1; sub <= 16; sub++) PCANBasic.SetObject(0x2018, sub, (uint)slots.GetValueOrDefault(sub));
            // The counter object has 65 entries, one per code 1..65; codes not in the dictionary
            // get a count of 0.
            PCANBasic.SetObject(0x201A, 0, 65);
            for (int code = 1; code <= 65; code++) PCANBasic.SetObject(0x201A, code, (uint)counters.GetValueOrDefault(code));
        }

        /// <summary>
        /// Keeps only rows with a nonzero counter, keyed by the code as text, so unlisted codes
        /// drop out of the comparison.
        /// </summary>
        private static Dictionary<string, (int Counter, bool Active)> ShownRows(DataTable merged) =>
            merged.AsEnumerable().Where(r => (int)r["CounterValue"] > 0)
                .ToDictionary(r => (string)r["Errorcode"], r => ((int)r["CounterValue"], (bool)r["IsActive"]));

        [Fact]
        public void Connect_ListsFreeChannels_ReadsRevision_DisconnectIsSeenByHandshake()
        {
            // A second CanCom takes USBBUS2, so GetAvailableCanDevices should list only the free
            // USBBUS1 channel.
            PCANBasic.PlugAdapter(PCANBasic.PCAN_USBBUS2, "PCAN-USB\nDevice 2");
            Assert.True(new CanCom().InitializeConnection(PCANBasic.PCAN_USBBUS2));
            // The expected revision "7" is the upper 16 bits of 0x00070003.
            PCANBasic.SetObject(0x1018, 3, 0x00070003); // revision 7.3

            var devices = can.GetAvailableCanDevices();
            var device = Assert.Single(devices);
            Assert.Equal("PCAN-USB (PCAN_USBBUS1)", device.Key);
            Assert.True(can.InitializeConnection(device.Value));
            Assert.Equal("7", can.GetSoftwareRevision());
            Assert.True(can.HandshakeCan());

            // After Disconnect the handshake must fail and raise ConnectionLost once, through the
            // handler added in the constructor.
            can.Disconnect(device.Value);

            Assert.False(can.HandshakeCan());
            Assert.Equal(1, connectionLost);
        }

        [Fact]
        public void SdoReads_AreScaledByIndex()
        {
            Connect();
            // i = 1 stores 3650, read back as 3.65 V. Cell voltages are divided by 1000, while
            // temperatures (251, 312, 101) are divided by 10.
            for (int i = 1; i <= 3; i++) PCANBasic.SetObject(0x2100, i, (uint)(3640 + i * 10));
            for (int i = 1; i <= 6; i++) PCANBasic.SetObject(0x2500, i, (uint)(250 + i));
            PCANBasic.SetObject(0x2400, 1, 312);
            PCANBasic.SetObject(0x2400, 2, 305);
            PCANBasic.SetObject(0x2900, 1, 123);
            for (int i = 1; i <= 14; i++) PCANBasic.SetObject(0x3405, i, 2950);
            for (int i = 1; i <= 8; i++) PCANBasic.SetObject(0x3403, i, 101);

            Assert.Equal(new[] { 3.65, 3.66, 3.67 }, can.GetCellVoltages(3));
            Assert.Equal(new[] { 25.1, 25.2, 25.3, 25.4, 25.5, 25.6 }, can.GetCellTemperatures());
            Assert.Equal(new[] { 31.2, 30.5 }, can.GetFetTemperatures());
            Assert.Equal(123, can.GetDischargeCycles());
            Assert.All(can.GetLifetimeCellVoltageMin(), v => Assert.Equal(2.95, v));
            Assert.All(can.GetLifetimeBatteryTemperatureMin(), v => Assert.Equal(10.1, v));
            Assert.Equal(0, connectionLost);
        }

        [Fact]
        public void SignedReads_BelowZero_StayNegative()
        {
            Connect();
            // 0xFFFFFFCE is -50 as a signed 32-bit value, so it only reads as -5.0 °C if CanCom
            // sign-extends before dividing by 10.
            for (int i = 1; i <= 6; i++) PCANBasic.SetObject(0x2500, i, 0xFFFFFFCE); // -5.0 °C
            PCANBasic.SetObject(0x2400, 1, 0xFFFFFF9C);                               // -10.0 °C
            PCANBasic.SetObject(0x2400, 2, 0xFFFFFF9C);
            PCANBasic.SetObject(0x2300, 1, 0xFFFFFC18);                               // -1000
            for (int i = 1; i <= 8; i++) PCANBasic.SetObject(0x3403, i, 0xFFFFFF38);  // -20.0 °C

            Assert.All(can.GetCellTemperatures(), v => Assert.Equal(-5.0, v));
            Assert.Equal(new[] { -10.0, -10.0 }, can.GetFetTemperatures());
            Assert.Equal(-1000, can.GetFastCurrent());
            Assert.All(can.GetLifetimeBatteryTemperatureMin(), v => Assert.Equal(-20.0, v));
        }

        [Fact]
        public void NodeFrames_PassingDuringARead_SetLiveValues()
        {
            Connect();
            PCANBasic.SetObject(0x2900, 1, 5);
            // Little-endian: 0xC210 = 49680 gives 49.68 V, and 0xFFFFFC18 = -1000 gives -1.0 A.
            PCANBasic.SendFromNode(0x181, 0x10, 0xC2, 0x00, 0x00, 0x18, 0xFC, 0xFF, 0xFF); // 49.68 V, -1.0 A
            // 0xB540 = 46400, 0xAFC8 = 45000 and 0x57E4 = 22500, each divided by 1000.
            PCANBasic.SendFromNode(0x381, 0x40, 0xB5, 0xC8, 0xAF, 0xE4, 0x57, 0x00, 0x00); // 46.4 / 45.0 / 22.5 Ah
            PCANBasic.SendFromNode(0x481, 0x44, 0x00, 0x00, 0x00, 0x00, 0x40, 0x00, 0x00); // charging, full; module fault

            // This SDO read is only the occasion; the live values asserted below must come from
            // the queued node frames that CanCom takes in while it waits for the answer.
            can.GetDischargeCycles();

            Assert.Equal(49.68, can.GetVoltage());
            Assert.Equal(-1.0, can.GetCurrent());
            Assert.Equal(46.4, can.GetDesignCapacity());
            Assert.Equal(45.0, can.GetFullChargeCapacity());
            Assert.Equal(22.5, can.GetRemainingCapacity());
            Assert.True(can.GetIsCharging());
            Assert.False(can.GetIsDischarging());
            Assert.True(can.GetIsFull());
            Assert.True(can.GetIsModuleFault());
        }

        [Fact]
        public void Read_SkipsStaleAnswers_AndTakesAMatchOnTheLastTry()
        {
            Connect();
            PCANBasic.SetObject(0x2900, 4, 77);
            // 299 answers for index 0x2100 subindex 9 sit ahead of the real one. The matching
            // answer is thus the 300th frame seen, and per the test name that is the last try.
            for (int i = 0; i < 299; i++) PCANBasic.SendFromNode(0x581, 0x43, 0x00, 0x21, 0x09, 0x11, 0x22, 0, 0);

            // The index is passed as the two bytes 0x29, 0x00 and then subindex 4, matching
            // SetObject(0x2900, 4, 77).
            Assert.Equal(77, can.CAN_Read(0x29, 0x00, 0x04));
            Assert.Equal(0, connectionLost);
        }

        [Fact]
        public void ErrorLog_ReadsSlots1To16_AndMergesCounters()
        {
            Connect();
            // Codes 9 (slots 1 and 2) and 22 (slot 16) are in the error memory, so they are
            // active. Codes 16 and 40 only have counters and are inactive. The duplicate code 9
            // still gives one row, and the last slot, 16, must be read.
            SetErrorLog(new() { [1] = 9, [2] = 9, [16] = 22 }, new() { [9] = 3, [16] = 2, [22] = 1, [40] = 5 });

            DataTable merged = can.MergeErrorData();

            var rows = ShownRows(merged);
            Assert.Equal(4, rows.Count);
            Assert.Equal((3, true), rows["9"]);
            Assert.Equal((1, true), rows["22"]);
            Assert.Equal((2, false), rows["16"]);
            Assert.Equal((5, false), rows["40"]);
            Assert.Equal("Measured module voltage too low", merged.AsEnumerable().Single(r => (string)r["Errorcode"] == "16")["Beschreibung"]);
        }

        [Fact]
        public async Task ErrorLog_AdapterGoneDuringTheRead_EndsTheRead()
        {
            Connect();
            SetErrorLog(new() { [1] = 9 }, new() { [9] = 3 });
            // Holds back the slot-1 answer, so the read is still waiting when Reset removes the
            // adapter.
            PCANBasic.LeaveUnanswered(0x2018, 1, 1000);

            Task<DataTable> read = Task.Run(() => can.CAN_error_memory());
            Thread.Sleep(300);
            PCANBasic.Reset(); // adapter unplugged: Read answers with an error status

            await read.WaitAsync(TimeSpan.FromSeconds(10)); // TimeoutException: the read hangs
        }

        [Fact]
        public void ClearErrorMemory_EmptiesTheSlots_ReReadKeepsCountersInactive()
        {
            Connect();
            SetErrorLog(new() { [1] = 9, [16] = 22 }, new() { [9] = 3, [16] = 2, [22] = 1 });
            // The first merge runs before clearing, so the later merge shows what clearing
            // changed.
            can.MergeErrorData();

            can.ClearErrorMemory();

            for (int sub = 1; sub <= 16; sub++)
            {
                Assert.True(PCANBasic.TryGetObject(0x2018, sub, out uint slot));
                Assert.Equal(0u, slot);
            }
            var rows = ShownRows(can.MergeErrorData());
            Assert.Equal(3, rows.Count);
            // Counters survive the clear, but with every slot 0 no code is active any more.
            Assert.Equal((3, false), rows["9"]);
            Assert.Equal((2, false), rows["16"]);
            Assert.Equal((1, false), rows["22"]);
        }

        [Fact]
        public void LifetimeTemperatures_RetryAnUnansweredRead()
        {
            Connect();
            for (int i = 1; i <= 8; i++)
            {
                PCANBasic.SetObject(0x3403, i, 253);
                PCANBasic.SetObject(0x3404, i, 301);
            }
            // One unanswered read per object; every value still arriving shows that CanCom repeats
            // the read.
            PCANBasic.LeaveUnanswered(0x3403, 1, 1);
            PCANBasic.LeaveUnanswered(0x3404, 8, 1);

            Assert.All(can.GetLifetimeBatteryTemperatureMin(), v => Assert.Equal(25.3, v));
            Assert.All(can.GetLifetimeBatteryTemperatureMax(), v => Assert.Equal(30.1, v));
        }
    }
}
