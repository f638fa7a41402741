// State of charge from a voltage (Omni_Class_SoC.GetStateOfCharge over o_production_item_soc).
using BrineTro.Public_Classes;
using Xunit;

namespace BrineTro.Tests
{
    /// <summary>
    /// Tests Omni_Class_SoC.GetStateOfCharge against voltage/capacity tables made for each test.
    /// </summary>
    public class StateOfChargeTests : DatabaseTest
    {
        /// <summary>Makes an item of its own with one table row per (voltage, capacity) pair.</summary>
        private static int ItemWithRows(params double[] voltageCapacity)
        {
            // The arguments alternate voltage and capacity. An odd count throws at
            // voltageCapacity[i + 1].
            int itemID = TestSettings.UniqueNumber();
            for (int i = 0; i < voltageCapacity.Length; i += 2)
            {
                TestSettings.Exec("INSERT INTO o_production_item_soc (ItemID, Voltage, Capacity) VALUES (@ItemID, @Voltage, @Capacity)",
                    "@ItemID", itemID, "@Voltage", voltageCapacity[i], "@Capacity", voltageCapacity[i + 1]);
            }
            return itemID;
        }

        [Fact]
        public void Voltage_gives_the_capacity_of_the_nearest_row()
        {
            int itemID = ItemWithRows(4.2, 100, 4.0, 80, 3.8, 40);

            // 3.95 is 0.05 from 4.0 and 0.15 from 3.8, so the result is 80.
            Assert.Equal(80, new Omni_Class_SoC().GetStateOfCharge(itemID, 3.95));
        }

        [Fact]
        public void Nearest_lower_row_wins_and_a_tie_goes_to_the_upper_row()
        {
            int itemID = ItemWithRows(4.0, 90, 3.5, 50, 3.0, 10);
            Omni_Class_SoC soc = new Omni_Class_SoC();

            // 3.6 is 0.1 from 3.5 and 0.4 from 4.0, giving 50. 3.75 is exactly 0.25 from both 3.5
            // and 4.0, and the upper row's 90 wins.
            Assert.Equal(50, soc.GetStateOfCharge(itemID, 3.6));
            Assert.Equal(90, soc.GetStateOfCharge(itemID, 3.75));
        }

        [Fact]
        public void Voltage_outside_the_table_gives_the_nearest_end_row()
        {
            int itemID = ItemWithRows(4.2, 100, 4.0, 80, 3.8, 40);
            Omni_Class_SoC soc = new Omni_Class_SoC();

            // 4.35 is above the highest row and 3.1 below the lowest, so the end rows' 100 and 40
            // are returned.
            Assert.Equal(100, soc.GetStateOfCharge(itemID, 4.35));
            Assert.Equal(40, soc.GetStateOfCharge(itemID, 3.1));
        }

        [Fact]
        public void Item_without_rows_gives_0()
        {
            // A fresh unique item has no rows, so the result is 0.
            Assert.Equal(0, new Omni_Class_SoC().GetStateOfCharge(TestSettings.UniqueNumber(), 3.9));
        }
    }
}
