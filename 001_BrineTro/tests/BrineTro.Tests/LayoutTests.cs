// A user's grid layout saved and restored (Omni_Class_Layout, o_user_layout), through the
// GridControl stand-in.
using System.Linq;
using BrineTro.Public_Classes;
using DevExpress.Xpf.Grid;
using Xunit;

namespace BrineTro.Tests
{
    /// <summary>
    /// The test class inherits DatabaseTest, and each test creates a fresh user ID, so the saved
    /// layouts are keyed to a user that no other test writes to.
    /// </summary>
    public class LayoutTests : DatabaseTest
    {
        [Fact]
        public void Layout_SavedThenRestoredOnANewGrid_AndASecondSaveReplacesIt()
        {
            int user = UserMachineRows.NewUser(out _);
            // The int width 120 is widened to double by the tuple parameter, which is why the
            // assertion below compares against 120.0.
            GridControl grid = Grid(("SerialNumber", 120), ("Result", 80.5));
            Omni_Class_Layout layout = new Omni_Class_Layout();

            layout.SetGridControlLayout(user, "Endtest", grid);
            // The grid to restore into starts with a different column, so the check that follows
            // shows the stored column set replaces the grid's columns rather than being merged
            // into them.
            GridControl restored = Grid(("Other", 10));
            layout.GetGridControlLayout(user, "Endtest", restored);
            // Comparing the ordered sequence of name and width pairs checks the column order as
            // well as the widths.
            Assert.Equal(new[] { ("SerialNumber", 120.0), ("Result", 80.5) }, restored.Columns.Select(c => (c.FieldName, c.Width)));

            // Saving again under the same user and grid name must replace the first layout: only
            // one column comes back, and the table still holds exactly one row for this user.
            layout.SetGridControlLayout(user, "Endtest", Grid(("Result", 200)));
            layout.GetGridControlLayout(user, "Endtest", restored);
            Assert.Equal(new[] { ("Result", 200.0) }, restored.Columns.Select(c => (c.FieldName, c.Width)));
            // Scalar returns its result as a string, hence the "1".
            Assert.Equal("1", TestSettings.Scalar("SELECT COUNT(*) FROM o_user_layout WHERE UserID = @UserID", "@UserID", user));
        }

        [Fact]
        public void Layout_NoneSaved_LeavesTheGridAsItIs()
        {
            int user = UserMachineRows.NewUser(out _);
            GridControl grid = Grid(("SerialNumber", 120));

            // Nothing is stored for this user, so the call must leave the existing column
            // untouched; Single would also fail if a column had been added.
            new Omni_Class_Layout().GetGridControlLayout(user, "Endtest", grid);
            Assert.Equal("SerialNumber", grid.Columns.Single().FieldName);
        }

        /// <summary>
        /// Builds a grid from name and width pairs in the given order, for both the saved grids and
        /// the grids restored into.
        /// </summary>
        private static GridControl Grid(params (string FieldName, double Width)[] columns)
        {
            GridControl grid = new GridControl();
            grid.Columns.AddRange(columns.Select(c => new GridColumn { FieldName = c.FieldName, Width = c.Width }));
            return grid;
        }
    }
}
