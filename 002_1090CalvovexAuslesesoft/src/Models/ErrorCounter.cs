/*
 * Pairs an error code, kept as text, with its counter value.
 */
namespace _1090_Calvovex_Auslesesoft.Models
{
    public class ErrorCounter
    {
        public string Errorcode { get; set; }
        public int CounterValue { get; set; }
    }
}
