/*
 * One row of the error grid, whose RowColor ErrorMode sets to red or gray.
 */
using System.Drawing;

namespace _1090_Calvovex_Auslesesoft.Models
{
    public class ErrorDisplayItem
    {
        public int ErrorCode { get; set; }
        public string Description { get; set; }
        public int Counter { get; set; }
        public string Status { get; set; }
        public System.Drawing.Brush RowColor { get; set; }
    }
}
