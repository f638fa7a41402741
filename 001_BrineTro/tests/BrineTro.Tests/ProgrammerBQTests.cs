// The catalogue of the BQ chip programmer (Omni_Class_Programmer_BQ.Get_Programmer_BQ_Datas).
using System.Collections.Generic;
using System.Linq;
using BrineTro.Models;
using BrineTro.Public_Classes;
using Xunit;

namespace BrineTro.Tests
{
    /// <summary>
    /// Builds a chip type with two firmwares and two file types, then checks how
    /// Get_Programmer_BQ_Datas nests them.
    /// </summary>
    public class ProgrammerBQTests : DatabaseTest
    {
        /// <summary>
        /// Reads MAX(ID) of the table named by the third space-separated word of the statement. The
        /// SQL must start exactly with "INSERT INTO table", and no other insert may run in between.
        /// </summary>
        private static int Insert(string sql, params object[] nameValuePairs)
        {
            TestSettings.Exec(sql, nameValuePairs);
            return int.Parse(TestSettings.Scalar("SELECT MAX(ID) FROM " + sql.Split(' ')[2]));
        }

        [Fact]
        public void Catalogue_groups_firmware_and_file_types_under_their_chip_type()
        {
            // The suffix makes every name unique, so the checks are not affected by rows from
            // other runs.
            string n = TestSettings.UniqueNumber().ToString();
            int type = Insert("INSERT INTO o_programmer_bq_type (BQ_Type) VALUES (@Name)", "@Name", "BQ40Z50-" + n);
            int firmware1 = Insert("INSERT INTO o_programmer_bq_firmware (BQ_Firmware) VALUES (@Name)", "@Name", "FW1-" + n);
            int firmware2 = Insert("INSERT INTO o_programmer_bq_firmware (BQ_Firmware) VALUES (@Name)", "@Name", "FW2-" + n);
            int srec = Insert("INSERT INTO o_programmer_bq_file_type (BQ_File_Type, BQ_File_Type_Extension) VALUES (@Name, '.srec')", "@Name", "SREC-" + n);
            int bqfs = Insert("INSERT INTO o_programmer_bq_file_type (BQ_File_Type, BQ_File_Type_Extension) VALUES (@Name, '.bq.fs')", "@Name", "BQFS-" + n);
            // The firmware2 relation goes in first, so the firmware1-before-firmware2 key order
            // checked below does not come from the order of the relations.
            foreach (int[] relation in new[] { new[] { firmware2, srec }, new[] { firmware1, bqfs }, new[] { firmware1, srec } })
            {
                TestSettings.Exec("INSERT INTO o_programmer_bq_relation (ID_BQ_Type, ID_BQ_Firmware, ID_BQ_FileType) VALUES (@Type, @Firmware, @FileType)",
                    "@Type", type, "@Firmware", relation[0], "@FileType", relation[1]);
            }

            // The catalogue is keyed by chip type id. Each entry holds its firmwares, and each
            // firmware holds the file types related to it.
            Dictionary<int, Omni_Class_Programmer_BQ_Parameter> catalogue = new Omni_Class_Programmer_BQ().Get_Programmer_BQ_Datas();

            Omni_Class_Programmer_BQ_Parameter chip = catalogue[type];
            Assert.Equal(type, chip.pub_int_BQ_Type_ID);
            Assert.Equal("BQ40Z50-" + n, chip.pub_str_BQ_Type_Name);
            Assert.Equal(new[] { firmware1, firmware2 }, chip.pub_dic_BQ_Firmware.Keys.ToArray());
            Assert.Equal("FW1-" + n, chip.pub_dic_BQ_Firmware[firmware1].pub_str_BQ_Firmware_Name);
            // The file types are sorted as text before comparing, so only the set is checked and
            // not the order.
            Assert.Equal(new[] { "BQFS-" + n + " .bq.fs", "SREC-" + n + " .srec" },
                chip.pub_dic_BQ_Firmware[firmware1].pub_dic_BQ_FileType.Values.Select(f => f.pub_str_BQ_FileType_Name + " " + f.pub_str_BQ_FileType_Extension).OrderBy(s => s));
            // Firmware2 has only the srec relation, so only that file type appears under it.
            Assert.Equal(new[] { srec }, chip.pub_dic_BQ_Firmware[firmware2].pub_dic_BQ_FileType.Keys.ToArray());
        }
    }
}
