// The end-test results grid (Omni_Class_DataGrid_Paging.FetchRowsAsync, as the grid's virtual source calls
// it, with Omni_Class_Endtest_Data_GridService, IssueFilter and IssueSortOrder underneath). The rows come from
// the caller's list, so these tests need no database.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using BrineTro.Models;
using BrineTro.Public_Classes;
using DevExpress.Xpf.Data;
using Xunit;

namespace BrineTro.Tests
{
    public class EndtestGridTests
    {
        public EndtestGridTests()
        {
            // The filter values are static fields shared by every grid: start each test with none set.
            foreach (FieldInfo field in typeof(Omni_Class_DataGrid_Paging).GetFields(BindingFlags.Public | BindingFlags.Static)
                         .Where(f => f.Name.StartsWith("pub_stat_str_")))
            {
                field.SetValue(null, "");
            }
            Omni_Class_DataGrid_Paging.pub_stat_dt_CreatedDateTime = default(DateTime);
        }

        private static Omni_Class_Endtest_Data_Grid Row(string serial, long serialNumber, DateTime created, string customerName = "")
        {
            return new Omni_Class_Endtest_Data_Grid
            {
                pub_str_Batch_Serial_Number_Outgoing_String = serial,
                pub_long_Batch_Serial_Number_Outgoing = serialNumber,
                pub_dt_CreatedDateTime = created,
                pub_str_CustomerName = customerName
            };
        }

        private static List<string> Serials(FetchRowsResult result)
        {
            return result.Rows.Cast<Omni_Class_Endtest_Data_Grid>().Select(r => r.pub_str_Batch_Serial_Number_Outgoing_String).ToList();
        }

        private static FetchRowsResult Fetch(List<Omni_Class_Endtest_Data_Grid> list, int skip, int? take, int rowsCount, params SortDefinition[] sort)
        {
            return Omni_Class_DataGrid_Paging.FetchRowsAsync(new FetchRowsAsyncEventArgs(skip, take, sort, null), list, rowsCount).Result;
        }

        [Fact]
        public void Pack_serial_filter_gives_matching_rows_newest_day_first_and_the_count()
        {
            // A fixed date keeps the day grouping of the rows the same on every run.
            DateTime day = new DateTime(2024, 3, 14);
            // K00011 and k00014 fall on the 14th (18:00 and 07:00), K00012 and X00013 on the 15th,
            // so the expected order has to come from the day first and the serial second.
            List<Omni_Class_Endtest_Data_Grid> list = new List<Omni_Class_Endtest_Data_Grid>
            {
                Row("K00011", 11, day.AddHours(18)),
                Row("K00012", 12, day.AddDays(1).AddHours(8)),
                Row("X00013", 13, day.AddDays(1).AddHours(9)),
                Row("k00014", 14, day.AddHours(7))
            };
            // The filter matches the lowercase k00014 as well as K00011 and K00012, so it ignores
            // case, while X00013 drops out and leaves three of four rows.
            Omni_Class_DataGrid_Paging.pub_stat_str_SNPack = "K0001";

            // Take 50 covers all three matches in one page.
            FetchRowsResult result = Fetch(list, 0, 50, 50);

            // Newest day first; within a day the higher serial first, whatever the time of day.
            Assert.Equal(new[] { "K00012", "k00014", "K00011" }, Serials(result));
            // Trace: K00012 is on the newer day; on the 14th serial 14 (07:00) comes before serial
            // 11 (18:00). HasMoreRows is false because the page holds fewer rows than Take.
            Assert.False(result.HasMoreRows);
            // Count is a static that the fetch sets to the number of rows left after filtering,
            // here 3 of 4, and not to the page size.
            Assert.Equal(3, Omni_Class_DataGrid_Paging.Count);
        }

        [Fact]
        public void A_new_list_from_the_caller_is_shown_on_the_next_fetch()
        {
            DateTime day = new DateTime(2024, 3, 14);
            // This first fetch hands over a list that the next call replaces, so the assertions
            // below show that rows from an earlier call are not kept.
            Fetch(new List<Omni_Class_Endtest_Data_Grid> { Row("OLD-1", 1, day) }, 0, 50, 50);

            FetchRowsResult result = Fetch(new List<Omni_Class_Endtest_Data_Grid> { Row("NEW-1", 1, day), Row("NEW-2", 2, day) }, 0, 50, 50);

            // Both rows share a day, so the higher serial NEW-2 comes first.
            Assert.Equal(new[] { "NEW-2", "NEW-1" }, Serials(result));
            Assert.Equal(2, Omni_Class_DataGrid_Paging.Count);
        }

        [Fact]
        public void Grid_column_sort_is_applied_and_an_unknown_column_keeps_the_default_order()
        {
            DateTime day = new DateTime(2024, 3, 14);
            // All rows fall on one day with serials 1 to 3, so the default order would be S3, S2,
            // S1, and the customer names are in a different order.
            List<Omni_Class_Endtest_Data_Grid> list = new List<Omni_Class_Endtest_Data_Grid>
            {
                Row("S1", 1, day, "Berta"), Row("S2", 2, day, "Anton"), Row("S3", 3, day, "Carl")
            };

            // Descending by name gives Carl (S3), Berta (S1), Anton (S2); ascending reverses that.
            Assert.Equal(new[] { "S3", "S1", "S2" },
                Serials(Fetch(list, 0, 50, 50, new SortDefinition("pub_str_CustomerName", ListSortDirection.Descending))));
            Assert.Equal(new[] { "S2", "S1", "S3" },
                Serials(Fetch(list, 0, 50, 50, new SortDefinition("pub_str_CustomerName", ListSortDirection.Ascending))));
            // Sorting on pub_bool_isPrinted gives S3, S2, S1, the same as the default
            // day-then-serial order.
            Assert.Equal(new[] { "S3", "S2", "S1" },
                Serials(Fetch(list, 0, 50, 50, new SortDefinition("pub_bool_isPrinted", ListSortDirection.Ascending))));
            // Only one sort column is supported.
            Assert.Throws<AggregateException>(() => Fetch(list, 0, 50, 50,
                new SortDefinition("pub_str_CustomerName", ListSortDirection.Ascending), new SortDefinition("pub_int_PackID", ListSortDirection.Ascending)));
        }

        [Fact]
        public void Pages_count_matching_rows_and_a_short_page_ends_the_grid()
        {
            DateTime day = new DateTime(2024, 3, 14);
            // Six rows on one day, P1 to P6, except row 3, which is X3, so five rows match the
            // filter below.
            List<Omni_Class_Endtest_Data_Grid> list = Enumerable.Range(1, 6)
                .Select(i => Row((i == 3 ? "X" : "P") + i, i, day)).ToList();
            // A lowercase "p" still matches the uppercase serials.
            Omni_Class_DataGrid_Paging.pub_stat_str_SNPack = "p";

            // The default order is P6, P5, P4, P2, P1; skip 2 and take 2 give P4 and P2, and P1 is
            // still left over, hence HasMoreRows.
            FetchRowsResult page2 = Fetch(list, 2, 2, 50);
            Assert.Equal(new[] { "P4", "P2" }, Serials(page2));
            Assert.True(page2.HasMoreRows);
            // Count stays at the full match count of 5, whatever page was asked for.
            Assert.Equal(5, Omni_Class_DataGrid_Paging.Count);

            // Without a Take from the grid the page size is RowsCount.
            FetchRowsResult page3 = Fetch(list, 4, null, 2);
            // Skip 4 with a page size of 2 leaves only P1; that short page ends the grid.
            Assert.Equal(new[] { "P1" }, Serials(page3));
            Assert.False(page3.HasMoreRows);
        }

        [Fact]
        public void Day_filter_takes_the_whole_calendar_day_and_all_set_filters_must_match()
        {
            DateTime day = new DateTime(2024, 3, 14);
            // D1 is at 00:00 and D2 at 23:59 on the 14th, D3 is at midnight of the 15th, D4 is one
            // second before the 14th, and D5 is on the 14th with another customer.
            List<Omni_Class_Endtest_Data_Grid> list = new List<Omni_Class_Endtest_Data_Grid>
            {
                Row("D1", 1, day, "Mustermann GmbH"),
                Row("D2", 2, day.AddHours(23).AddMinutes(59), "MUSTERMANN AG"),
                Row("D3", 3, day.AddDays(1), "Mustermann GmbH"),
                Row("D4", 4, day.AddSeconds(-1), "Mustermann GmbH"),
                Row("D5", 5, day.AddHours(12), "Beispiel KG")
            };
            // The filter time of 14:30 still lets both ends of the 14th through, so only the
            // calendar date is compared.
            Omni_Class_DataGrid_Paging.pub_stat_dt_CreatedDateTime = day.AddHours(14).AddMinutes(30);
            // "muster" matches both spellings of the name regardless of case; D5 is on the right
            // day but fails this filter, so a row must pass every filter that is set.
            Omni_Class_DataGrid_Paging.pub_stat_str_CustomerName = "muster";

            // D1 and D2 share a day, so the higher serial D2 comes first.
            Assert.Equal(new[] { "D2", "D1" }, Serials(Fetch(list, 0, 50, 50)));
            Assert.Equal(2, Omni_Class_DataGrid_Paging.Count);
        }
    }
}
