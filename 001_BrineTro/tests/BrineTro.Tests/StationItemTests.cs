// Per-station item settings (Omni_Class_MachineData.GetMachineItem*, o_machine_endtest_relation)
// and station identity (Omni_Class_Station.GetStationName on server 1, Omni_Class_Item_Quantity.Get_Station_ID).
using System;
using System.Collections.Generic;
using System.Linq;
using BrineTro.Models;
using BrineTro.Public_Classes;
using Xunit;

namespace BrineTro.Tests
{
    /// <summary>
    /// Checks the per-station item settings stored in o_machine_endtest_relation, and the station
    /// name and station ID of this computer.
    /// </summary>
    public class StationItemTests : DatabaseTest
    {
        [Fact]
        public void MachineItemSettings_ItemsAndTheirValuesPerStation()
        {
            // A fresh machine name per run keeps the rows of earlier runs out of the lists this
            // test counts.
            string machine = "ST-" + TestSettings.UniqueNumber();
            int item = TestSettings.UniqueNumber(), otherItem = item + 1;
            Relation(machine, item, "", "AvailableEndtest", "", null);
            Relation(machine, item, "Printer", "IP", "192.168.5.20", null);
            Relation(machine, item, "Printer", "IP", "192.168.5.21", 2);
            Relation(machine, item, "PrinterType", "Zebra", "ZT410", null);
            Relation(machine, otherItem, "Printer", "IP", "192.168.5.30", null);
            Omni_Class_MachineData machineData = new Omni_Class_MachineData();

            // Expects exactly one entry: item is listed once despite its four rows, and otherItem,
            // which has no AvailableEndtest row, is not listed.
            Assert.Equal(new[] { item }, machineData.GetMachineItemData(machine).Select(i => i.pub_int_ItemID));
            // Assert.Subset takes the superset first: the list over all machines must contain both
            // items.
            Assert.Subset(new HashSet<int>(machineData.GetAllMachineItemData().Select(i => i.pub_int_ItemID)), new HashSet<int> { item, otherItem });
            List<Omni_Model_Machine_Endtest_Item> settings = machineData.GetMachineItemAdditionalDatas(item, machine);
            Assert.Equal(4, settings.Count);
            // The four rows of item come back in the order they were inserted, and a NULL choice
            // is read as 1.
            Assert.Equal(new[] { 1, 1, 2, 1 }, settings.Select(s => s.pub_int_AdditionalDataChoice));

            // Type and description match regardless of case: "printer"/"ip" finds the
            // "Printer"/"IP" row stored with a NULL choice.
            Assert.Equal("192.168.5.20", machineData.GetMachineItemAdditionalData(item, "printer", "ip", machine, 1));
            Assert.Equal("192.168.5.21", machineData.GetMachineItemAdditionalData(item, "Printer", "IP", machine, 2));
            // This overload matches by type alone, so the "Zebra" description of the row is not
            // needed.
            Assert.Equal("ZT410", machineData.GetMachineItemAdditionalData(item, "PrinterType", machine, 1));
            // A choice with no row gives an empty string rather than null or an exception.
            Assert.Equal("", machineData.GetMachineItemAdditionalData(item, "Printer", "IP", machine, 3));
            Assert.Equal("192.168.5.30", machineData.GetMachineItemAdditionalData(otherItem, "Printer", machine, 1));
        }

        [Fact]
        public void MachineItemSettings_WithoutMachineName_AreThoseOfThisComputer()
        {
            int item = TestSettings.UniqueNumber();
            // Rows stored under Environment.MachineName are what the overloads without a machine
            // argument read.
            Relation(Environment.MachineName, item, "", "AvailableEndtest", "", null);
            Relation(Environment.MachineName, item, "Printer", "IP", "10.0.0.9", null);
            Omni_Class_MachineData machineData = new Omni_Class_MachineData();

            Assert.Contains(item, machineData.GetMachineItemData().Select(i => i.pub_int_ItemID));
            Assert.Equal("10.0.0.9", machineData.GetMachineItemAdditionalData(item, "Printer"));
        }

        [Fact]
        public void StationName_FromServer1_AndThisComputersStationID()
        {
            int station = TestSettings.UniqueNumber();
            // Server 1 points back at the local dorlefen database, so this row lands where
            // GetStationName reads it.
            new Omni_Class_MySQL().ExecuteNonQuery(new Omni_Class_MySQL().Get_SQLServer(1), TestSettings.Parameters("@StationID", station),
                "INSERT INTO Station (StationID, Description) VALUES (@StationID, 'Endtest 66')");
            Assert.Equal("Endtest 66", new Omni_Class_Station().GetStationName(station));
            // A negative ID was never inserted, so the expected name is an empty string.
            Assert.Equal("", new Omni_Class_Station().GetStationName(-station));

            // Makes sure this computer has its o_machine row, so the UPDATE below has a row to
            // change.
            int id = UserMachineRows.ThisMachineID();
            TestSettings.Exec("UPDATE o_machine SET Station = @Station WHERE Machine = @Machine", "@Station", station, "@Machine", Environment.MachineName);
            Assert.Equal(station, new Omni_Class_Item_Quantity().Get_Station_ID());
            // A NULL station is expected to read as 0.
            TestSettings.Exec("UPDATE o_machine SET Station = NULL WHERE Machine = @Machine", "@Machine", Environment.MachineName);
            Assert.Equal(0, new Omni_Class_Item_Quantity().Get_Station_ID());
        }

        /// <summary>
        /// Inserts one settings row; a null choice is stored as SQL NULL.
        /// </summary>
        private static void Relation(string machine, int item, string type, string description, string value, int? choice)
        {
            // The (object) cast lets ?? put DBNull.Value where the boxed int? is null.
            TestSettings.Exec("INSERT INTO o_machine_endtest_relation (Machine, Item_ID, AdditionalDataType, AdditionalDataDescription, AdditionalDataValue, AdditionalDataChoice) " +
                              "VALUES (@Machine, @Item_ID, @Type, @Description, @Value, @Choice)",
                "@Machine", machine, "@Item_ID", item, "@Type", type, "@Description", description, "@Value", value, "@Choice", (object)choice ?? DBNull.Value);
        }
    }
}
