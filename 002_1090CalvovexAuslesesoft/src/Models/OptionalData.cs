/*
 * Holds one named double value.
 */
namespace _1090_Calvovex_Auslesesoft.Models
{
    public class OptionalData
    {
        public string Name { get; set; }
        public double Value { get; set; }
    }
        
}
