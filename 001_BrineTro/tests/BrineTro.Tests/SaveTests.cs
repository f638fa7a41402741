// Versioned edit and generic insert of a row (Omni_Class_Save), on the tables its callers use
// (Omni_Class_Label: o_production_item_label; Omni_Class_VI: o_production_item_label_dynamic_field).
using System.Collections.Generic;
using BrineTro.Public_Classes;
using Xunit;

namespace BrineTro.Tests
{
    /// <summary>
    /// Tests versioned edits of a row (the old row is kept inactive or replaced) and the generic
    /// insert, all through Omni_Class_Save.
    /// </summary>
    public class SaveTests : DatabaseTest
    {
        /// <summary>
        /// Active and ChangedUserID are left to their column defaults. Rows shows a NULL
        /// ChangedUserID as "-".
        /// </summary>
        private static void Label(int itemID, int choice, int heat)
        {
            TestSettings.Exec("INSERT INTO o_production_item_label (ItemID, CreatedUserID, Choice, Content, Heat, Speed) " +
                              "VALUES (@ItemID, 1, @Choice, '^XA^XZ', @Heat, 4)", "@ItemID", itemID, "@Choice", choice, "@Heat", heat);
        }

        /// <summary>The label rows of an item as "Choice/Heat/Active/ChangedUserID", oldest first.</summary>
        private static List<string> Rows(int itemID)
        {
            // Content and Speed are checked on every row, so an edit that fails to copy the other
            // columns fails here.
            List<string> rows = new List<string>();
            foreach (Dictionary<string, string> row in new Omni_Class_MySQL().ExecuteReaderAllResultAllColumnsWithParameters("Dorlefen",
                         TestSettings.Parameters("@ItemID", itemID),
                         "SELECT Choice, Heat, Active, IFNULL(ChangedUserID, '-') AS Changed, Content, Speed FROM o_production_item_label WHERE ItemID = @ItemID ORDER BY ID"))
            {
                Assert.Equal("^XA^XZ", row["Content"]);
                Assert.Equal("4", row["Speed"]);
                rows.Add(row["Choice"] + "/" + row["Heat"] + "/" + row["Active"] + "/" + row["Changed"]);
            }
            return rows;
        }

        [Fact]
        public void Edit_keeps_the_old_row_inactive_and_writes_the_value_into_a_copy()
        {
            int itemID = TestSettings.UniqueNumber();
            Label(itemID, 1, 10);

            // User 5 sets Heat to 20: "1/10/1/-" becomes "1/10/0/-", and a new active copy
            // "1/20/1/5" is added.
            Assert.True(new Omni_Class_Save().UpdateOneValue(5, "o_production_item_label", "ItemID", itemID, false, "Heat", 20));

            Assert.Equal(new[] { "1/10/0/-", "1/20/1/5" }, Rows(itemID));
        }

        [Fact]
        public void Edit_as_new_replaces_the_row_and_the_choice_overload_touches_only_that_choice()
        {
            int itemID = TestSettings.UniqueNumber();
            Label(itemID, 1, 10);
            Label(itemID, 2, 12);

            // The choice overload with true changes only the choice-2 row. Only two rows remain,
            // so no inactive copy of that row is left.
            Assert.True(new Omni_Class_Save().UpdateOneValue(5, "o_production_item_label", "ItemID", itemID, "Choice", 2, true, "Heat", 25));

            Assert.Equal(new[] { "1/10/1/-", "2/25/1/5" }, Rows(itemID));
        }

        [Fact]
        public void Edit_without_an_active_row_or_of_an_unknown_table_gives_false_and_writes_nothing()
        {
            int itemID = TestSettings.UniqueNumber();
            Label(itemID, 1, 10);
            // Deactivating the only row leaves nothing for the edit to find.
            TestSettings.Exec("UPDATE o_production_item_label SET Active = 0 WHERE ItemID = @ItemID", "@ItemID", itemID);
            Omni_Class_Save save = new Omni_Class_Save();

            Assert.False(save.UpdateOneValue(5, "o_production_item_label", "ItemID", itemID, false, "Heat", 20));
            Assert.False(save.UpdateOneValue(5, "o_no_such_table", "ItemID", itemID, false, "Heat", 20));

            // After both failed calls the single row is unchanged.
            Assert.Equal(new[] { "1/10/0/-" }, Rows(itemID));
        }

        [Fact]
        public void Insert_fills_keys_values_and_audit_columns()
        {
            int itemID = TestSettings.UniqueNumber();

            // Two key columns and two value columns are given, and user 5 is written as both
            // creator and last changer.
            Assert.True(new Omni_Class_Save().InsertTwoValues(5, "o_production_item_label_dynamic_field", "ItemID", itemID, "ChoiceID", 3, false,
                "Dynamic_Field_Name", "Charge", "Dynamic_Field_Value", "A-77"));

            // The last field is 1 when CreatedDateTime is set and equal to ChangedDateTime. Active
            // 1 and Delete 0 are expected as well.
            Assert.Equal("3|Charge|A-77|5|5|1|0|1", TestSettings.Scalar(
                "SELECT CONCAT_WS('|', ChoiceID, Dynamic_Field_Name, Dynamic_Field_Value, CreatedUserID, ChangedUserID, Active, `Delete`, " +
                "CreatedDateTime IS NOT NULL AND CreatedDateTime = ChangedDateTime) FROM o_production_item_label_dynamic_field WHERE ItemID = @ItemID",
                "@ItemID", itemID));
        }
    }
}
