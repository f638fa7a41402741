// End-of-line results stored and read back as XML, in the item data and in result_eol_test
// (linked from pack_ids).
using System;
using System.IO;
using System.Xml.Serialization;
using BrineTro.Models;
using BrineTro.Public_Classes;
using OmniModel;
using Xunit;
using static BrineTro.Tests.ProductionRows;
using static BrineTro.Tests.TestSettings;

namespace BrineTro.Tests
{
    /// <summary>
    /// Builds its database rows through the statically imported ProductionRows and TestSettings
    /// helpers, with IDs and serials from UniqueNumber, so each test works on rows of its own.
    /// </summary>
    public class EndtestResultTests : DatabaseTest
    {
        /// <summary>
        /// The tests compare objects by their XmlSerializer output, so a round trip counts as equal
        /// only if every serialized public member comes back the same.
        /// </summary>
        private static string Xml<T>(T value)
        {
            StringWriter writer = new StringWriter();
            new XmlSerializer(typeof(T)).Serialize(writer, value);
            return writer.ToString();
        }

        /// <summary>
        /// link is the pack's result link as PackLink returns it, a string of two numbers split by
        /// a space (for example "3 1"); the second number is the Result_ID. The column name is
        /// written straight into the SQL, so only column names from the tests go in.
        /// </summary>
        private static string Result(string link, string column)
        {
            return Scalar("SELECT `" + column + "` FROM result_eol_test WHERE Result_ID = @ID", "@ID", int.Parse(link.Split(' ')[1]));
        }

        [Fact]
        public void StoresAndReadsTheResultsOfAnItemAsXml()
        {
            // Item data for this test lives in the table with the "_p7" suffix, and the result
            // calls below get the same suffix to reach it.
            string suffix = SuffixTable("_p7");
            int item = Item("I-" + UniqueNumber());
            int orderItem = OrderItem(Order(0, "A-" + UniqueNumber()), item, 10);
            // The results are addressed by order item and serial number 1001, which is why this
            // item data row is created first.
            int itemData = ItemData(orderItem, item, 1001, suffix);
            var results = new Omni_Class_Endtest_Result();
            // One sub-result has every field set and the other only a few, so the round trip
            // covers both filled and default members.
            var model = new Omni_Model_Endtest_Result
            {
                pub_str_Type = "EOL", pub_str_BarCode = "K001001", pub_dt_ManufacturingDate = new DateTime(2024, 3, 14, 10, 15, 0),
                pub_bool_OverallPass = false, pub_str_ErrorDescription = "U zu klein",
                pub_dic_Results = new[]
                {
                    new Omni_Model_Endtest_Sub_Result { pub_int_Pos = 1, pub_str_Description = "Spannung", pub_double_Limit_Min = 8.0, pub_double_Limit_Max = 8.4, pub_double_Value = 7.9, pub_str_Unit = "V", pub_str_Result = "FAIL" },
                    new Omni_Model_Endtest_Sub_Result { pub_int_Pos = 2, pub_str_Description = "Strom", pub_double_Value = 0.25, pub_bool_Result = true },
                },
            };

            Assert.True(results.SetResult(orderItem, 1001, model, suffix));
            var read = results.GetResult(orderItem, 1001, suffix);
            // The whole model, sub-results included, has to read back unchanged.
            Assert.Equal(Xml(model), Xml(read));
            Assert.Equal(7.9, read.pub_dic_Results[0].pub_double_Value);
            // Without the suffix the call looks in the table where serial 1001 has no data, and it
            // returns a model with an empty bar code rather than null.
            Assert.Equal("", results.GetResult(orderItem, 1001).pub_str_BarCode);
            // Serial 1002 has no item data row, so nothing can be stored and the call reports
            // false.
            Assert.False(results.SetResult(orderItem, 1002, model, suffix));

            model.pub_bool_OverallPass = true;
            // This overload takes the ItemDataID; reading back by order item and serial shows
            // OverallPass as true, so both overloads write the same record.
            Assert.True(results.SetResult(itemData, model, suffix));
            Assert.True(results.GetResult(orderItem, 1001, suffix).pub_bool_OverallPass);

            var preparation = new Omni_Model_Preparation_Result
            {
                pub_str_SerialNumberPack = "K001001",
                pub_dic_Results = new[] { new Omni_Model_Preparation_Sub_Result { pub_int_Pos = 1, pub_str_Description = "Kleben", pub_bool_Result = true, pub_int_UserID = 5, pub_str_User = "Max", pub_dt_TestDateTime = new DateTime(2024, 3, 14) } },
            };
            // Preparation results follow the same pattern: store and read by order item and
            // serial, then overwrite by ItemDataID.
            Assert.True(results.SetPreparationResult(orderItem, 1001, preparation, suffix));
            Assert.Equal(Xml(preparation), Xml(results.GetPreparationResult(orderItem, 1001, suffix)));
            preparation.pub_str_ErrorDescription = "nachgearbeitet";
            Assert.True(results.SetPreparationResult(itemData, preparation, suffix));
            Assert.Equal("nachgearbeitet", results.GetPreparationResult(orderItem, 1001, suffix).pub_str_ErrorDescription);

            var serializer = new Omni_Class_XML_Serialize();
            var corepack = new Omni_Model_Endtest_Corepack_Result { pub_str_BarCode = "CP1", pub_dic_Results = new[] { new Omni_Model_Endtest_Corepack_Result_Sub { pub_str_Wait = "500", pub_double_Value = 3.7 } } };
            // Endtest_XML_Serialize followed by Endtest_XML_Deserialize_Compact_Plus has to give
            // back a corepack result equal in XML to the original.
            Assert.Equal(Xml(corepack), Xml(serializer.Endtest_XML_Deserialize_Compact_Plus(serializer.Endtest_XML_Serialize(corepack))));
        }

        [Fact]
        public void ReadsTheLine66ResultsOfAPack()
        {
            int result = UniqueNumber();
            var pack = new VellaFen_66_AccuPack_Long { pub_int_Cup_ID = 66051, pub_str_CAN_ID = "1A", pub_double_Voltage = 8.1 };
            var history = new VellaFen_66_AccuPack_List_History { new Omni_Model_VellaFen_66_History { pub_int_Status = 3, pub_str_Value = "geladen" }, new Omni_Model_VellaFen_66_History { pub_int_Type = 2 } };
            var errors = new VellaFen_66_AccuPack_List_Error { new Omni_Model_VellaFen_66_Error { pub_int_Error_Code = 207, pub_int_Error_Attempt = 2 } };
            // The row is written directly with XML in the BCU columns and Passed_BCU = 1, so the
            // getters below are tested on reading alone.
            Exec("INSERT INTO result_eol_test (Result_ID, Result_BCU, Requirements_BCU, History_BCU, Error_BCU, Passed_BCU) VALUES (@ID, @R, @Q, @H, @E, 1)",
                 "@ID", result, "@R", Xml(pack), "@Q", Xml(new VellaFen_66_AccuPack_Requirements()), "@H", Xml(history), "@E", Xml(errors));
            var results = new Omni_Class_Endtest_Result();

            // With 3 as the first argument every getter reads the BCU columns of the row.
            Assert.Equal(Xml(pack), Xml(results.GetResult66_Results(3, result)));
            Assert.True(results.GetResult66_Passed(3, result));
            Assert.NotNull(results.GetResult66_Requirements(3, result));
            Assert.Equal(Xml(history), Xml(results.GetResult66_History(3, result)));
            Assert.Equal(207, results.GetResult66_Error(3, result)[0].pub_int_Error_Code);

            // With 0 as the first argument the getters return a default pack (Cup_ID 0) and false,
            // not the values stored in the row.
            Assert.Equal(0, results.GetResult66_Results(0, result).pub_int_Cup_ID);
            Assert.False(results.GetResult66_Passed(0, result));
            // An unknown Result_ID gives an empty history list, not null.
            Assert.Empty(results.GetResult66_History(3, UniqueNumber()));
        }

        [Fact]
        public void StoresMeasureResultsOnTheResultServerLinkedFromThePack()
        {
            int n = UniqueNumber();
            var measure = new Omni_Class_Measure();
            Pack("SPSN", "S" + n);

            // The first store on a pack with no link creates a result row and writes the link into
            // the pack, which PackLink then reads.
            Assert.True(measure.SetResult_Measure(7, "S" + n, 5, "<a/>"));
            string link = PackLink("SPSN", "S" + n);
            Assert.Equal("<a/>", measure.GetResult_Measure(7, "S" + n));
            Assert.True(measure.SetResult_Measure(7, "S" + n, 5, "<b/>"));
            // A second store on the same pack keeps its link and updates the linked row in place.
            Assert.Equal(link, PackLink("SPSN", "S" + n));
            Assert.Equal("<b/>", measure.GetResult_Measure(7, "S" + n));
            // Passed_CP of the linked row is set to 1.
            Assert.Equal("1", Result(link, "Passed_CP"));

            Pack("SN", "N" + n);
            // On a pack found by its SN column, SetResult_Measure_New writes Result_SN and
            // Passed_SN.
            Assert.True(measure.SetResult_Measure_New(7, "N" + n, 5, 5, "<c/>"));
            Assert.Equal("<c/>", Result(PackLink("SN", "N" + n), "Result_SN"));
            Assert.Equal("1", Result(PackLink("SN", "N" + n), "Passed_SN"));
            Pack("SN", "M" + n);
            // The overload with one more argument, called on an SN pack, writes Result_CP.
            Assert.True(measure.SetResult_Measure(7, "M" + n, 5, "<d/>", 7));
            Assert.Equal("<d/>", Result(PackLink("SN", "M" + n), "Result_CP"));

            // A serial with no pack stores nothing, reports false and reads back as an empty
            // string.
            Assert.False(measure.SetResult_Measure(7, "unknown" + n, 5, "<e/>"));
            Assert.Equal("", measure.GetResult_Measure(7, "unknown" + n));
        }

        [Fact]
        public void StoresTheSpace2MeasureResultOnServer3AndUpdatesItThroughThePackOnServer1()
        {
            int n = UniqueNumber();
            // The finally block flags both packs as deleted in pack_ids even when an assertion
            // fails.
            try
            {
                // SecondDatabase(3) connects to server 3's database and is disposed when the using
                // block ends.
                using (var server3 = new SecondDatabase(3))
                {
                    // The tan row seeds the ID counter of result_eol_test on server 3; the new
                    // result for pack T gets ID 2 below.
                    server3.Exec("INSERT INTO tan (TableName, IDValue) VALUES ('ID_result_eol_test', 1)");
                    server3.Exec("INSERT INTO result_eol_test (Result_ID, Log) VALUES (1, 'Nacharbeit')");
                    // Pack S already links to result 1 on server 3; pack T has no link yet.
                    Pack("SPSN", "S" + n, "Result_Server", 3, "Result_ID", 1);
                    Pack("SPSN", "T" + n);
                    var measure = new Omni_Class_Measure();

                    Assert.True(measure.SetResult_Measure(7, "S" + n, 5, "<a/>", true));
                    Assert.Equal("3 1", PackLink("SPSN", "S" + n));
                    // The update writes Result_CP and keeps the existing Log, so the row is
                    // changed, not replaced.
                    Assert.Equal("<a/> Nacharbeit", server3.Scalar("SELECT CONCAT_WS(' ', Result_CP, Log) FROM result_eol_test WHERE Result_ID = 1"));
                    // The log is reached through the pack's link to server 3.
                    Assert.Equal("Nacharbeit", new Omni_Class_Production_Item_Log().GetLog_VellaFen_66(7, "S" + n));

                    Assert.True(measure.SetResult_Measure(7, "T" + n, 5, "<b/>", true));
                    // The second call for T reuses the row the first one created: the link stays
                    // "3 2", the content is the newer one and server 3 holds two results in all.
                    Assert.True(measure.SetResult_Measure(7, "T" + n, 5, "<c/>", true));
                    Assert.Equal("3 2", PackLink("SPSN", "T" + n));
                    Assert.Equal("<c/>", measure.GetResult_Measure(7, "T" + n));
                    Assert.Equal("2", server3.Scalar("SELECT COUNT(*) FROM result_eol_test"));
                }
            }
            finally
            {
                Exec("UPDATE pack_ids SET `Delete` = 1 WHERE SPSN IN (@S, @T)", "@S", "S" + n, "@T", "T" + n);
            }
        }
    }
}
