// The Siemens PLC of a station (Omni_Class_SiemensSPS) through the S7.Net stand-in, whose
// PLCs live in memory by address (stubs/S7.Net). The PLC is always this machine (127.0.0.1): by the
// item's settings of this workstation (o_machine_endtest_relation) or by that address.
using System;
using BrineTro.Public_Classes;
using S7.Net;
using Xunit;

namespace BrineTro.Tests
{
    /// <summary>
    /// Tests Omni_Class_SiemensSPS: set up by item settings or by address, reading and writing data
    /// blocks, and behaviour without a connection.
    /// </summary>
    public class SiemensSPSTests : DatabaseTest
    {
        /// <summary>
        /// The address written into the item settings. Plc.SetDataBlock and Plc.GetDataBlock key
        /// the blocks by this address.
        /// </summary>
        private const string Address = "127.0.0.1";

        /// <summary>An item whose PLC settings on this workstation point at a data block of its own.</summary>
        private static int NewItemWithPLC(out int DataBlock, int ByteStart, int ByteCount)
        {
            int item = TestSettings.UniqueNumber();
            // The item number gives the block number, so parallel items do not share a block.
            DataBlock = 100 + item % 30000;
            foreach (var setting in new[] {
                Tuple.Create("Siemens_SPS_IP", Address), Tuple.Create("Siemens_SPS_CPU", "1200"),
                Tuple.Create("Siemens_SPS_Rack", "0"), Tuple.Create("Siemens_SPS_Slot", "1"),
                Tuple.Create("Siemens_SPS_DataBlock_Number", DataBlock.ToString()),
                Tuple.Create("Siemens_SPS_DataBlock_Byte_Start", ByteStart.ToString()),
                Tuple.Create("Siemens_SPS_DataBlock_Byte_Count", ByteCount.ToString()) })
            {
                // Each setting is one row for this machine with AdditionalDataChoice 1. Type
                // serves as both type and description.
                TestSettings.Exec("INSERT INTO o_machine_endtest_relation (Machine, Item_ID, AdditionalDataType, AdditionalDataDescription, AdditionalDataValue, AdditionalDataChoice) " +
                                  "VALUES (@Machine, @Item_ID, @Type, @Type, @Value, 1)",
                    "@Machine", Environment.MachineName, "@Item_ID", item, "@Type", setting.Item1, "@Value", setting.Item2);
            }
            return item;
        }

        [Fact]
        public void ByItemSettings_ReadsAndWritesItsDataBlock()
        {
            // The settings range is 6 bytes starting at byte 2 of the block.
            int item = NewItemWithPLC(out int db, 2, 6);
            byte[] block = { 0x00, 0x05, 0x00, 0x2A, 0xFF, 0xFE, 0x12, 0x34, 0x56, 0x78, 0x00, 0x00 };
            Plc.SetDataBlock(Address, db, block);

            Omni_Class_SiemensSPS sps = new Omni_Class_SiemensSPS();
            Assert.True(sps.SPS_Init(item));
            Assert.True(sps.SPS_Connected());

            // The range of the settings: 6 bytes from byte 2.
            Assert.Equal(new byte[] { 0x00, 0x2A, 0xFF, 0xFE, 0x12, 0x34 }, sps.SPS_Read());
            // Offsets here are relative to the range start and read big-endian: 00 2A = 42, FF FE
            // = -2, 12 34 = 0x1234.
            var shorts = sps.SPS_Read_ShortIntoDictionary(0, 3);
            Assert.Equal(new short[] { 42, -2, 0x1234 }, new[] { shorts[0], shorts[1], shorts[2] });
            // The four-argument form returns 5 and 42. These are the shorts at block bytes 0–1 and
            // 2–3, so here the offset is not shifted by the range start.
            Assert.Equal(new short[] { 5, 42 }, new[] { sps.SPS_Read_ShortIntoDictionary(0, 4, 0, 2)[0], sps.SPS_Read_ShortIntoDictionary(0, 4, 0, 2)[1] });

            // Word, DWord and bit reads use block offsets: bytes 4–5 give FF FE, bytes 6–9 give 12
            // 34 56 78, and byte 1 (0x05) has bit 0 set and bit 1 clear.
            Assert.Equal((ushort)0xFFFE, sps.SPS_Read_Word(4));
            Assert.Equal(0x12345678u, sps.SPS_Read_DWord(6));
            Assert.True(sps.SPS_Read_Bit(1, 0));
            Assert.False(sps.SPS_Read_Bit(1, 1));

            // The DWord writes 01 02 03 04 into bytes 8–11. The short -3 then overwrites bytes
            // 10–11 with FF FD, and bit 7 turns byte 0 into 0x80.
            Assert.True(sps.SPS_Write_DWord(8, 0x01020304));
            Assert.True(sps.SPS_Write_Short(10, -3));
            Assert.True(sps.SPS_Write_Bit(0, 7, true));
            Assert.Equal(new byte[] { 0x80, 0x05, 0x00, 0x2A, 0xFF, 0xFE, 0x12, 0x34, 0x01, 0x02, 0xFF, 0xFD }, Plc.GetDataBlock(Address, db));

            sps.SPS_Close();
            Assert.False(sps.SPS_Connected());
            // After closing, reads return empty and writes fail.
            Assert.Equal(0, sps.SPS_Read().Length);
            Assert.False(sps.SPS_Write_Bit(0, 7, false));
        }

        [Fact]
        public void ByAddress_UsesDataBlock7()
        {
            byte[] block = new byte[8];
            // Set up by address, the block number is 7. The array itself is checked after the
            // writes, so they go into this same array.
            Plc.SetDataBlock(Address, 7, block);

            Omni_Class_SiemensSPS sps = new Omni_Class_SiemensSPS();
            Assert.True(sps.SPS_Init(Address));
            Assert.True(sps.SPS_Write_Short(2, 5));
            Assert.True(sps.SPS_Write_Bit(0, 1, true));
            // The short 5 lands big-endian in bytes 2–3, and bit 1 makes byte 0 equal to 0x02.
            Assert.Equal(new byte[] { 0x02, 0x00, 0x00, 0x05, 0, 0, 0, 0 }, block);
            Assert.True(sps.SPS_Read_Bit(0, 1));
            Assert.Equal(new byte[] { 0x00, 0x05 }, sps.SPS_Read(2, 2));

            // Outside the block: nothing read, 0, and a failed write.
            Assert.Equal(0, sps.SPS_Read(6, 4).Length);
            Assert.Equal(0u, sps.SPS_Read_DWord(6));
            Assert.False(sps.SPS_Write_DWord(6, 1));
            Assert.Empty(sps.SPS_Read_ShortIntoDictionary(6, 4, 0, 2));
        }

        [Fact]
        public void WithoutSettingsOrConnection_FalseEmptyAndZero()
        {
            Omni_Class_SiemensSPS sps = new Omni_Class_SiemensSPS();
            // Before any set-up there is no connection: reads give empty or 0, and writes give
            // false.
            Assert.False(sps.SPS_Connected());
            Assert.Equal(0, sps.SPS_Read(0, 2).Length);
            Assert.Equal((ushort)0, sps.SPS_Read_Word(0));
            Assert.False(sps.SPS_Write_Short(0, 1));

            // An item without PLC settings on this workstation.
            Assert.False(sps.SPS_Init(TestSettings.UniqueNumber()));
            Assert.False(sps.SPS_Connected());
        }
    }
}
