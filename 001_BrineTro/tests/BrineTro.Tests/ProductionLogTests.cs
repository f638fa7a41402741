// Production notes of an item (o_production_item_user_log) and of a pack (the Log of its
// result in result_eol_test, linked from pack_ids).
using System;
using BrineTro.Public_Classes;
using Xunit;
using static BrineTro.Tests.ProductionRows;
using static BrineTro.Tests.TestSettings;

namespace BrineTro.Tests
{
    /// <summary>
    /// Tests writing and reading notes through Omni_Class_Production_Item_Log: the item log is kept
    /// per order item and item, and the pack log is kept in the pack's result row.
    /// </summary>
    public class ProductionLogTests : DatabaseTest
    {
        /// <summary>
        /// Builds the prefix expected before an item note: short time, short date, the writer's
        /// name, then ": ". An empty name (user 0) gives "time date : ". Both parts follow the
        /// current culture.
        /// </summary>
        private static string Stamp(DateTime time, string name)
        {
            return time.ToShortTimeString() + " " + time.ToShortDateString() + " " + name + ": ";
        }

        [Fact]
        public void KeepsTheNotesOfAnItemNewestFirst()
        {
            int user = UserMachineRows.NewUser(out _, "Max", "Muster");
            int orderItem = UniqueNumber();
            var log = new Omni_Class_Production_Item_Log();

            // The first two notes share item 1001 and the third goes to 1002, so reading item 1001
            // must leave the "anderes Teil" note out.
            log.SetLog(orderItem, 1001, user, "Rework");
            log.SetLog(orderItem, 1001, 0, "Geprüft");
            log.SetLog(orderItem, 1002, user, "anderes Teil");

            // The stored CreatedDateTime is read back so that the expected stamps come from the
            // database's time and not from the test clock.
            DateTime first = DateTime.Parse(Scalar("SELECT CreatedDateTime FROM o_production_item_user_log WHERE Order_Item_ID = @O AND Log = 'Rework'", "@O", orderItem));
            DateTime second = DateTime.Parse(Scalar("SELECT CreatedDateTime FROM o_production_item_user_log WHERE Order_Item_ID = @O AND Log = 'Geprüft'", "@O", orderItem));
            // Newest note first, each ending in \r\n, and the user-0 note carries an empty name.
            Assert.Equal(Stamp(second, "") + "Geprüft\r\n" + Stamp(first, "Max Muster") + "Rework\r\n", log.GetLog(orderItem, 1001));
            Assert.Equal("", log.GetLog(orderItem, 1003));
        }

        [Fact]
        public void KeepsTheNotesOfAPackInItsResult()
        {
            int n = UniqueNumber();
            int user = UserMachineRows.NewUser(out _, "Max", "Muster");
            // The packs "900000123-A", "900000123" and "P123" (for n = 123) share digits, so each
            // lookup must match the exact SPSN text.
            long spsn = 900000000L + n;
            Pack("SPSN", spsn + "-A");
            Pack("SPSN", spsn.ToString());
            Pack("SPSN", "P" + n);
            var log = new Omni_Class_Production_Item_Log();

            Assert.True(log.SetLog_VellaFen_66(7, spsn, user, "Rework"));
            // Stamp keeps only hour and minute, so this clock reading matches the first note's
            // stored time while both fall in the same minute.
            DateTime noted = DateTime.Now;
            Assert.True(log.SetLog_VellaFen_66(7, spsn, 0, "Geprüft"));
            string[] link = PackLink("SPSN", spsn.ToString()).Split(' ');
            string notes = log.GetLog_VellaFen_66(7, spsn);
            // Unlike the item log, the newest note comes first with no trailing \r\n, and the
            // user-0 note has no stamp at all.
            Assert.Equal("Geprüft\r\n" + Stamp(noted, "Max Muster") + "Rework", notes);
            Assert.Equal(notes, log.GetLog_VellaFen_66(7, spsn.ToString()));
            // PackLink returns "Result_Server Result_ID", so reading by those two ids gives the
            // same text.
            Assert.Equal(notes, log.GetLog_VellaFen_66(int.Parse(link[0]), int.Parse(link[1]), true));
            Assert.Equal("", log.GetLog_VellaFen_66(0, int.Parse(link[1]), true));
            // With no pack for the serial the call returns false.
            Assert.False(log.SetLog_VellaFen_66(7, spsn + 1, 0, "kein Pack"));

            Pack("SN", "N" + n);
            Assert.True(log.SetLog("N" + n, 0, "erste", 5));
            Assert.True(log.SetLog("N" + n, 0, "zweite", 5));
            link = PackLink("SN", "N" + n).Split(' ');
            // Only "zweite" is left: this path replaces the note instead of adding a line.
            Assert.Equal("zweite", log.GetLog_VellaFen_66(int.Parse(link[0]), int.Parse(link[1]), true));

            Assert.True(log.SetLog1("P" + n, 0, "erste", 1));
            Assert.True(log.SetLog1("P" + n, 0, "zweite", 1));
            Assert.Equal("zweite", log.GetLog_VellaFen_66(7, "P" + n));
            Assert.False(log.SetLog1("Q" + n, 0, "kein Pack", 1));
        }

        [Fact]
        public void KeepsTheNotesOfALinePackOnTheResultServerItsConfigNames()
        {
            long spsn = 800000000L + UniqueNumber();
            int resultServer = int.Parse(new Omni_Class_Config().GetConfigValue("Current_Item_Result_Server", 1, "3"));
            try
            {
                // Points the configured result server's row at a fresh database for the duration
                // of the block, so the pack's result is written there.
                using (var results = new SecondDatabase(resultServer))
                {
                    Pack("SPSN", spsn.ToString());
                    var log = new Omni_Class_Production_Item_Log();

                    Assert.True(log.SetLog_VellaFen_66(7, spsn, 0, "Rework"));
                    Assert.True(log.SetLog_VellaFen_66(7, spsn, 0, "Geprüft"));

                    Assert.Equal(resultServer + " 1", PackLink("SPSN", spsn.ToString()));
                    // Read directly on the second database, which proves where the notes were
                    // stored.
                    Assert.Equal("Geprüft\r\nRework", results.Scalar("SELECT Log FROM result_eol_test WHERE Result_ID = 1"));
                    Assert.Equal("Geprüft\r\nRework", log.GetLog_VellaFen_66(7, spsn));
                }
            }
            finally
            {
                // Runs even when an assertion fails; the pack's result row was in the second
                // database, which Dispose drops.
                Exec("UPDATE pack_ids SET `Delete` = 1 WHERE SPSN = @S", "@S", spsn.ToString());
            }
        }
    }
}
