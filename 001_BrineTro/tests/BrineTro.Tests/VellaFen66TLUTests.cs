// The test racks of line 66 (Omni_Class_VellaFen_66_TLU): racks, boards and cups from the
// tlu_* tables of the line's server (server 1), and the IDs that pack rack, board and cup.
using System.Collections.Generic;
using BrineTro.Models;
using BrineTro.Public_Classes;
using Xunit;

namespace BrineTro.Tests
{
    public class VellaFen66TLUTests : DatabaseTest
    {
        private readonly Omni_Class_VellaFen_66_TLU tlu = new Omni_Class_VellaFen_66_TLU();
        private readonly Omni_Model_MySQLServer server;

        public VellaFen66TLUTests()
        {
            // Server 1 points back at the local test database, where TestSettings.Exec writes the
            // rows.
            server = new Omni_Class_MySQL().Get_SQLServer(1);
        }

        /// <summary>A rack number of this test's own (1..250), its old rows removed.</summary>
        private int NewRack()
        {
            // Maps the unique number into 1..250, so a number ending in 000 gives rack 1. Racks
            // can repeat across runs, which is why old rows are removed first.
            int rack = TestSettings.UniqueNumber() % 250 + 1;
            TestSettings.Exec("DELETE FROM tlu_rack WHERE Rack_ID = @Rack", "@Rack", rack);
            // These deletes assume the rack sits above the low 8 bits of a board ID and above the
            // low 16 bits of a cup ID.
            TestSettings.Exec("DELETE FROM tlu_board WHERE Board_ID >> 8 = @Rack", "@Rack", rack);
            TestSettings.Exec("DELETE FROM tlu_cup WHERE Cup_ID >> 16 = @Rack", "@Rack", rack);
            return rack;
        }

        [Fact]
        public void RackBoardAndCups_ReadByTheirPackedIDs()
        {
            int rack = NewRack();
            int boardID = tlu.Get_BoardID(rack, 2);
            int cup1 = tlu.Get_CupID(rack, 2, 1);
            int cup2 = tlu.Get_CupID(rack, 2, 2);
            // The inserts fill columns by position, so the values follow each table's column
            // order.
            TestSettings.Exec("INSERT INTO tlu_rack VALUES (@ID, 'Rack', '00:11', '10.0.0.1', '1.2', 1, '00:12', '10.0.0.2', '1.3', 0)", "@ID", rack);
            TestSettings.Exec("INSERT INTO tlu_board VALUES (@ID, 'Board 2', '00:21', '10.0.1.1', '2.0', 1, '00:22', '10.0.1.2', '2.1', 7, 1, 60, 'D1', 0)", "@ID", boardID);
            TestSettings.Exec("INSERT INTO tlu_cup VALUES (@ID, 'Cup 1', 11, 'A1', 'E1', 1, 3, '2024-03-14 10:15:00')", "@ID", cup1);
            TestSettings.Exec("INSERT INTO tlu_cup VALUES (@ID, 'Cup 2', 12, 'A1', 'E1', 0, 0, NULL)", "@ID", cup2);

            // Get_Racks returns a dictionary keyed by rack ID.
            Omni_Model_VellaFen_66_Rack r = tlu.Get_Racks(server)[rack];
            Assert.Equal("10.0.0.1", r.pub_str_Master_IP);
            Assert.True(r.pub_bool_Master_Active);
            Assert.Equal("1.3", r.pub_str_Control_Version);
            // The last rack column is 0 here, so Control_Active reads false.
            Assert.False(r.pub_bool_Control_Active);

            Omni_Model_VellaFen_66_Board b = tlu.Get_Boards(server)[boardID];
            Assert.Equal(7, b.pub_int_AccuLink_UART_COM_Port);
            Assert.Equal(60, b.pub_int_Display_I2C_ID);
            Assert.Equal(rack, tlu.Get_IDsFromBoardID(boardID).pub_int_Rack);
            // Unpacking the packed board ID gives back the rack and board numbers it was built
            // from.
            Assert.Equal(2, tlu.Get_IDsFromBoardID(boardID).pub_int_Board);

            Dictionary<int, Omni_Model_VellaFen_66_Cup> all = tlu.Get_Cups(server);
            Assert.True(all.ContainsKey(cup1) && all.ContainsKey(cup2));

            // One cup by its ID: only that cup.
            Dictionary<int, Omni_Model_VellaFen_66_Cup> one = tlu.Get_Cups(server, cup2);
            Assert.Equal(new[] { cup2 }, one.Keys);
            // No column of the row holds 2, so Pos comes from the cup number packed into cup2's
            // ID.
            Assert.Equal(2, one[cup2].pub_byte_Pos);
            Assert.False(one[cup2].pub_bool_Cup_Active);
            Assert.Equal(3, all[cup1].pub_int_Cup_Status);
            // The DATETIME text is expected back as the same local DateTime.
            Assert.Equal(new System.DateTime(2024, 3, 14, 10, 15, 0), all[cup1].pub_dt_iDummy_Last_Test);

            Omni_Model_VellaFen_66_Rack_Board_Cup ids = tlu.Get_IDsFromCupID(cup2);
            Assert.Equal(new[] { rack, 2, 2 }, new[] { ids.pub_int_Rack, ids.pub_int_Board, ids.pub_int_Cup });
        }

        /// <summary>
        /// A column group with any member NULL is expected to be emptied as a whole.
        /// </summary>
        [Fact]
        public void ColumnGroups_CountOnlyWhenComplete()
        {
            int rack = NewRack();
            int boardID = tlu.Get_BoardID(rack, 1);
            int cup = tlu.Get_CupID(rack, 1, 1);
            // Control group without its IP; board UART group without its COM port; cup without its EEPROM version.
            TestSettings.Exec("INSERT INTO tlu_rack VALUES (@ID, NULL, '00:11', '10.0.0.1', '1.2', 1, '00:12', NULL, '1.3', 1)", "@ID", rack);
            TestSettings.Exec("INSERT INTO tlu_board VALUES (@ID, NULL, '00:21', '10.0.1.1', '2.0', 0, '00:22', '10.0.1.2', '2.1', NULL, 1, NULL, NULL, NULL)", "@ID", boardID);
            TestSettings.Exec("INSERT INTO tlu_cup VALUES (@ID, NULL, 11, 'A1', NULL, NULL, NULL, NULL)", "@ID", cup);

            Omni_Model_VellaFen_66_Rack r = tlu.Get_Racks(server)[rack];
            Assert.Equal("", r.pub_str_Description);
            Assert.Equal("00:11", r.pub_str_Master_MAC);
            Assert.Equal("", r.pub_str_Control_MAC);
            // The control active column is 1, yet it reads false because its group is incomplete.
            Assert.False(r.pub_bool_Control_Active);

            Omni_Model_VellaFen_66_Board b = tlu.Get_Boards(server)[boardID];
            Assert.Equal("10.0.1.1", b.pub_str_Master_IP);
            // The board's master group stays filled, while the UART group, which lacks its COM
            // port, reads as empty and inactive.
            Assert.Equal("", b.pub_str_AccuLink_UART_IP);
            Assert.False(b.pub_bool_AccuLink_UART_Active);

            Omni_Model_VellaFen_66_Cup c = tlu.Get_Cups(server, cup)[cup];
            // With the EEPROM version NULL, both the I2C ID and the app version of the same group
            // read as defaults, although they were stored.
            Assert.Equal(0, c.pub_byte_Cup_I2C_ID);
            Assert.Equal("", c.pub_str_Cup_App_Version);
        }
    }
}
